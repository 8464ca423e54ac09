// Stand-in for the App360 SDK's error event data.
using System;

namespace App360SDK.Model
{
	public class App360ErrorEventArgs : EventArgs
	{
		public App360ErrorEventArgs(int errorCode) { this.errorCode = errorCode; }

		public int errorCode { get; private set; }

		public override string ToString() { return "App360 error " + errorCode; }
	}
}
