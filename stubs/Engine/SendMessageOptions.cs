// Stand-in for the Unity engine's SendMessageOptions (no receiver is never an error here).
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
