// Stand-in for the Unity engine's WWW: there is no network here, so every request is done at
// once with an error; text is empty, texture blank, assetBundle null.
namespace UnityEngine
{
	public class WWW : System.IDisposable
	{
		public WWW(string url) { this.url = url; }

		public WWW(string url, byte[] postData) : this(url) { }

		public WWW(string url, WWWForm form) : this(url) { }

		public string url { get; private set; }

		public bool isDone { get { return true; } }

		public float progress { get { return 1f; } }

		public string error { get { return "No network: " + url; } }

		public string text { get { return string.Empty; } }

		public byte[] bytes { get { return new byte[0]; } }

		public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }

		public AssetBundle assetBundle { get { return null; } }

		public void LoadImageIntoTexture(Texture2D tex) { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public static string EscapeURL(string s) { return System.Uri.EscapeDataString(s); }

		public void Dispose() { }
	}
}
