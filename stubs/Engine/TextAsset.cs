// Stand-in for the Unity engine's TextAsset: a text resource (text and raw bytes).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this(new byte[0]) { }

		internal TextAsset(byte[] data) { this.data = data; }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return data; } }
	}
}
