using UnityEngine;

/// <summary>
/// A UI element dragged by the first touch: it follows the touch and is highlighted over a drop
/// receiver; when the touch is released over one it responds to the drop, and the drag ends.
/// </summary>
public class PTUIDraggable : MonoBehaviour
{
	private bool m_bDragging = false;
	private PTUIDragReceiver m_receiverUnder = null;

	public void ActivateAndBeginDrag()
	{
		gameObject.SetActive(true);
		m_bDragging = true;
		m_receiverUnder = null;
		Highlight(false);
	}

	public virtual void End()
	{
		m_bDragging = false;
		gameObject.SetActive(false);
	}

	public virtual void Highlight(bool highlight)
	{
	}

	/// <summary>
	/// The base has nothing to do on a drop; subclasses act on it.
	/// </summary>
	public virtual void RespondToDrop(PTUIDragReceiver receiver)
	{
	}

	void Update()
	{
		if (!m_bDragging)
		{
			return;
		}
		bool released = true;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			transform.position = new Vector3(touch.position.x, touch.position.y, transform.position.z);
			PTUIDragReceiver receiver = PTUIDragReceiver.FindAt(touch.position);
			if (receiver != m_receiverUnder)
			{
				m_receiverUnder = receiver;
				Highlight(receiver != null);
			}
			released = (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
		}
		if (released)
		{
			if (m_receiverUnder != null)
			{
				RespondToDrop(m_receiverUnder);
			}
			End();
		}
	}
}
