// Stand-in for the Unity engine's Application: scene loading (done at the end of the current
// frame, or at the start of the next Tick when asked from outside a frame), the data folder,
// the platform and URLs asked to be opened (recorded only).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "standin-persistent");

		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>Settable by the host: the folder PlayerPrefs and the client's files live in.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		/// <summary>Settable by the host; the stand-in runs as a Linux player.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>URLs the client asked to open, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		/// <summary>True once the client asked to quit.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void Quit() { QuitRequested = true; }
	}
}
