// Stand-in for the Unity engine's Debug: one line per message, Log/LogWarning on standard output,
// LogError/LogException on standard error. Thread-safe (network threads log too).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object gate = new object();

		static void Write(System.IO.TextWriter w, string level, object message)
		{
			// Line breaks become spaces so each message is one line. Unity's console keeps them.
			string text = (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' ');
			lock (gate) w.WriteLine(level + text);
		}

		public static void Log(object message) { Write(Console.Out, "", message); }

		public static void Log(object message, Object context) { Log(message); }

		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

		public static void LogWarning(object message) { Write(Console.Out, "Warning: ", message); }

		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Write(Console.Error, "Error: ", message); }

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		public static void LogException(Exception exception)
		{
			// Only the first stack frame is kept, unlike Unity, which logs the whole trace.
			string at = exception.StackTrace == null ? "" : " " + exception.StackTrace.Trim().Split('\n')[0].Trim();
			Write(Console.Error, "Exception: ", exception.GetType().Name + ": " + exception.Message + at);
		}

		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
