// Stand-in for the Unity engine's Renderer: a material and an enabled flag; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public int sortingOrder;

		public Material material
		{
			get { return (object)mat != null ? mat : (mat = new Material { name = name }); }
			set { mat = value; }
		}

		public Material sharedMaterial { get { return material; } set { material = value; } }

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
