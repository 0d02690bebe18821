// Stand-in for Unity UI's scroll rect and the pointer drag events: the host (or a test) delivers the
// drag events; a vertical drag moves the content by the pointer's movement. Nothing is drawn.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position;
		public GameObject selectedObject;
		/// <summary>Null: the stand-in's canvases are screen-space overlays.</summary>
		public Camera enterEventCamera { get { return null; } }
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		Vector2 m_pointerStart;
		Vector2 m_contentStart;

		/// <summary>1 at the top of the content, 0 at its bottom.</summary>
		public float verticalNormalizedPosition
		{
			set { content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * Mathf.Max(0f, content.rect.height - ((RectTransform)transform).rect.height)); }
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			m_pointerStart = eventData.position;
			m_contentStart = content.anchoredPosition;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (enabled)
				content.anchoredPosition = new Vector2(m_contentStart.x, m_contentStart.y + eventData.position.y - m_pointerStart.y);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Lays its active children out from its top edge down, each below the last, in LateUpdate (as
	/// Unity rebuilds layouts before drawing); a child's place is stale until then.
	/// </summary>
	public class VerticalLayoutGroup : EventSystems.UIBehaviour
	{
		void LateUpdate()
		{
			RectTransform rt = (RectTransform)transform;
			float y = rt.rect.yMax;
			for (int i = 0; i < transform.childCount; i++)
			{
				RectTransform child = transform.GetChild(i) as RectTransform;
				if (child == null || !child.gameObject.activeSelf)
					continue;
				child.localPosition = new Vector3(child.localPosition.x, y - child.rect.yMax, child.localPosition.z);
				y -= child.rect.height;
			}
		}
	}
}
