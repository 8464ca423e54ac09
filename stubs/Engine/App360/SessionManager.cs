// Stand-in for the App360 SDK session manager: createSession always fails (next frame).
using System;
using UnityEngine;

namespace App360SDK.Api
{
	public class SessionManager
	{
		public event EventHandler onSessionSuccess;
		public event EventHandler onSessionFailure;

		public void createSession(string userId)
		{
			PlayerLoop.Later(() =>
			{
				if (onSessionFailure != null) onSessionFailure(this, EventArgs.Empty);
			});
		}
	}
}
