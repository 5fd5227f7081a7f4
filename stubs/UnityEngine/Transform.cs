// Stand-in for Unity's Transform and RectTransform: a parent/children tree with local values and
// world values worked out from the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World position and rotation are worked out on each read by walking the parents; SetParent
	/// and the sibling methods edit the child lists directly, while CopyFrom, SetParentQuietly and
	/// Detach change the tree without the activation update that SetParent makes.
	/// </summary>
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal List<Transform> Children { get { return children; } }

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			parentTransform = other.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			children.AddRange(other.children);
			foreach (Transform child in children) child.parentTransform = this;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetAsLastSibling() { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }
		public void SetSiblingIndex(int index) { if (parentTransform != null) { parentTransform.children.Remove(this); parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this); } }

		/// <summary>
		/// The child of the name, or the descendant down a path of names split by '/'.
		/// </summary>
		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found.children.Find(child => child.gameObject.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			Vector3 world = position;
			List<GameObject> before = EngineLoop.ActiveSubtree(gameObject);
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			// Only the world position is kept here; Unity keeps the world rotation and scale too
			// when worldPositionStays is true.
			if (worldPositionStays) position = world;
			EngineLoop.ApplyActivation(gameObject, before);
		}

		internal void SetParentQuietly(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = parentTransform; p != null; p = p.parentTransform) s = Vector3.Scale(s, p.localScale);
				return s;
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
		}
	}

	/// <summary>
	/// A UI transform: anchored position and size, with its rect worked out from the size and pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5F, 0.5F);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		/// <summary>
		/// Anchors are not modelled, so the rect size is always sizeDelta; in Unity that holds only
		/// when the anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
