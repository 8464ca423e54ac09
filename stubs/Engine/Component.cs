// Stand-in for the Unity engine's Component: the link to its GameObject and the shortcuts that
// forward to it (look-ups, SendMessage, the legacy renderer/collider/audio properties).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }

		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		/// <summary>
		/// options is ignored here, while Unity uses it to decide whether a missing receiver is an
		/// error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }

		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }

		public Renderer renderer { get { return owner.renderer; } }

		public Collider collider { get { return owner.collider; } }

		public AudioSource audio { get { return owner.audio; } }
	}
}
