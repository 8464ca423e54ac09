// Stand-in for the App360 SDK entry point: initialize always fails (next frame), as there is no
// App360 service here.
using System;
using UnityEngine;

namespace App360SDK.Api
{
	public class App360SDK
	{
		public event EventHandler onInitSuccess;
		public event EventHandler<global::App360SDK.Model.App360ErrorEventArgs> onInitFailure;

		public void initialize(string appId, string clientKey)
		{
			PlayerLoop.Later(() =>
			{
				if (onInitFailure != null) onInitFailure(this, new global::App360SDK.Model.App360ErrorEventArgs(-1));
			});
		}
	}
}
