// Stand-in for the Unity engine's BoxCollider: size and centre are kept.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}
}
