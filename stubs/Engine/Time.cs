// Stand-in for the Unity engine's Time: simulated; PlayerLoop.Tick(dt) moves it on.
namespace UnityEngine
{
	public static class Time
	{
		internal static double elapsed;

		public static float time { get { return (float)elapsed; } }

		public static float deltaTime { get; internal set; }

		public static float realtimeSinceStartup { get { return (float)elapsed; } }

		public static float timeSinceLevelLoad { get { return (float)elapsed; } }

		public static int frameCount { get { return PlayerLoop.FrameCount; } }

		public static float timeScale = 1f;
	}
}
