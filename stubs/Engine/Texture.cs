// Stand-in for the Unity engine's Texture: a blank image of a given size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}
}
