// Stand-in for the Unity engine's Resources: <AppContext.BaseDirectory>/Resources/<path>.txt or
// .bytes load as a TextAsset; anything else is a blank placeholder: a prefab template (not in
// the scene) carrying the asked Component type or the MonoBehaviour class named by the last path
// part (ignoring case), a blank Texture2D/AudioClip/Material, or a blank prefab GameObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found) return found;
			found = Create(path, type);
			if ((object)found != null) cache[key] = found;
			return found;
		}

		static Object Create(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".txt", ".bytes" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				}
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip) || type == typeof(Material))
			{
				Object asset = type == typeof(Texture) ? new Texture2D(64, 64) : (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			Type carried = typeof(Component).IsAssignableFrom(type) ? type : Scene.BehaviourType(name, true);
			if (!type.IsAssignableFrom(typeof(GameObject)) && carried == null) return null;
			GameObject prefab = new GameObject(name, true);
			if (carried == null) return prefab;
			Component c = prefab.GetComponent(carried) ?? prefab.AddComponent(carried);
			return type.IsAssignableFrom(typeof(GameObject)) ? prefab : c;
		}

		public static void UnloadUnusedAssets() { }
	}
}
