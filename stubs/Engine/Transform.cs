// Stand-in for the Unity engine's Transform: local position/rotation/scale, the parent and
// children. World position = parent's world position + parent's lossy scale * local position
// (parent rotation is not applied to positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Scene.Refresh(gameObject);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if ((object)parentTransform == null) { localPosition = value; return; }
				Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Transform root { get { return (object)parentTransform == null ? this : parentTransform.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform p) { return (object)this == p || ((object)parentTransform != null && parentTransform.IsChildOf(p)); }

		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

		/// <summary>
		/// A root always gives 0 in this stub. Unity instead gives the root's place among the
		/// scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return (object)parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }

		/// <summary>
		/// Both Translate overloads add the offset along world axes here. Unity's default,
		/// Space.Self, moves along the transform's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }

		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
