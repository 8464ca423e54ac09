// Stand-in for the Unity engine's Texture2D: a blank image (no pixels are kept).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D() : this(64, 64) { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }

		public void Apply() { }
	}
}
