// Stand-in for the Unity engine's Object: names, Instantiate, Destroy, DontDestroyOnLoad and
// Unity's "destroyed objects compare equal to null".
using System.Collections.Generic;

#pragma warning disable 660, 661 // == follows Unity (destroyed counts as null); Equals stays by reference for the engine's lists

namespace UnityEngine
{
	public class Object
	{
		string assetName;
		internal bool destroyed;

		public virtual string name { get { return assetName; } set { assetName = value; } }

		public static Object Instantiate(Object original) { return Scene.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Scene.Clone(original);
			Transform t = Scene.GameObjectOf(copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Scene.Clone(original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = Scene.GameObjectOf(target);
			// Unity keeps only root objects and logs a warning for a child; here the child's root
			// is marked as kept instead, so the whole hierarchy survives scene loads.
			if ((object)go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(System.Type type)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}
}
