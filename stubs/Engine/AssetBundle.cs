// Stand-in for the Unity engine's AssetBundle: every asset asked for is a blank placeholder of the
// asked type, named after the asset (a Texture2D, AudioClip, TextAsset, or a prefab GameObject).
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(64, 64) { name = name };
			if (type == typeof(AudioClip) || type == typeof(Material) || type == typeof(TextAsset))
			{
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			return new GameObject(name, true);
		}

		public Object Load(string name) { return Load(name, typeof(GameObject)); }

		public bool Contains(string name) { return true; }

		public void Unload(bool unloadAllLoadedObjects) { }

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
	}
}
