// Stand-in for the Unity engine's Collider: an enabled flag (taps on it are SendMessage here).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
