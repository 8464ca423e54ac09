// Stand-in for the Unity engine's GameObject: a named node of components (a Transform first),
// active flags, component look-up, SendMessage and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		string objectName;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			objectName = name;
			isAsset = asset;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			if (!asset) PlayerLoop.objects.Add(this);
		}

		public override string name { get { return objectName; } set { objectName = value; } }

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return active && !destroyed && ((object)p == null ? !isAsset : p.gameObject.activeInHierarchy);
			}
		}

		public string tag = "Untagged";

		public int layer;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Scene.Refresh(this);
		}

		public Component AddComponent(Type type) { return Scene.AddComponent(this, type, null); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return Scene.BuiltIn(this, type);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public Component GetComponentInChildren(Type type)
		{
			Component found = FindInChildren(type);
			return (object)found != null ? found : Scene.BuiltIn(this, type);
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		Component FindInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			foreach (Transform child in transform.children)
			{
				Component found = child.gameObject.FindInChildren(type);
				if ((object)found != null) return found;
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName) { Scene.Send(this, methodName, false, null); }

		public void SendMessage(string methodName, object value) { Scene.Send(this, methodName, true, value); }

		/// <summary>
		/// options is ignored here, while Unity uses it to decide whether a missing receiver is an
		/// error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Scene.Send(this, methodName, true, value); }

		/// <summary>
		/// The options argument has no effect in this stub either.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Scene.Send(this, methodName, false, null); }

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }

		public void BroadcastMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			Scene.Send(this, methodName, value != null, value);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (go.objectName != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i > 0 && (object)t.parent != null && t.parent.name == path[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || (object)t.parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in PlayerLoop.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
