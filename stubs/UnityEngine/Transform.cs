// Stand-in for Unity's Transform and RectTransform: a hierarchy with real local/world maths and real
// rect maths, only as far as the game's scripts call them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Puts another transform (a RectTransform) in this one's place on its object.</summary>
		internal void ReplaceWith(Transform t)
		{
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
			t.m_parent = m_parent;
			if (m_parent != null)
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
			t.m_children = m_children;
			foreach (Transform child in m_children)
				child.m_parent = t;
			GameObject go = m_gameObject;
			go.m_components[go.m_components.IndexOf(this)] = t;
			go.m_transform = t;
			m_destroyed = true;
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
		public void SetSiblingIndex(int index) { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this); } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null)
				newParent.m_children.Add(this);
			if (worldPositionStays)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				// Scale is kept here by dividing each axis by the new parent's lossy scale,
				// ignoring the parent's rotation, and an axis whose parent scale is zero keeps its
				// world value. Unity instead fits the local scale through the whole parent matrix,
				// so under a rotated, non-uniformly scaled parent the two give different results.
				localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
			}
			EngineHost.Sync(m_gameObject);
		}

		/// <summary>A child by name, or by a path of names.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.name == part && !child.m_destroyed)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}

	/// <summary>
	/// A transform with an anchored rect: its size comes from the parent rect between the anchors plus
	/// sizeDelta, and its rect is placed around the pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y) - AnchorReference(); }
			set { Vector2 p = value + AnchorReference(); localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}

		/// <summary>The point between the anchors, relative to the parent's pivot.</summary>
		Vector2 AnchorReference()
		{
			RectTransform p = m_parent as RectTransform;
			if (p == null)
				return Vector2.zero;
			Rect pr = p.rect;
			Vector2 anchor = Vector2.Lerp(anchorMin, anchorMax, pivot);
			return new Vector2(pr.x + pr.width * anchor.x, pr.y + pr.height * anchor.y);
		}

		Vector2 ParentSize()
		{
			RectTransform p = m_parent as RectTransform;
			if (p != null)
				return p.rect.size;
			return new Vector2(Screen.width, Screen.height);
		}

		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize();
				float w = ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
				float h = ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}
	}

	/// <summary>
	/// Screen points against rect transforms; the stand-in's canvases are screen-space overlays, so a
	/// screen point is a world point and the camera is not used.
	/// </summary>
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(p.x, p.y);
			// This always returns true, whereas Unity's version returns false when the ray from
			// the screen point misses the rect's plane.
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 localPoint;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint) && rect.rect.Contains(localPoint);
		}
	}
}
