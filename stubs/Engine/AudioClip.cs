// Stand-in for the Unity engine's AudioClip: a blank sound known by its name.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}
}
