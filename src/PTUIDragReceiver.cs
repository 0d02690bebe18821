using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI area a PTUIDraggable can be dropped on; the enabled ones are found by screen point.
/// </summary>
public class PTUIDragReceiver : MonoBehaviour
{
	private static List<PTUIDragReceiver> s_receivers = new List<PTUIDragReceiver>();

	void OnEnable()
	{
		s_receivers.Add(this);
	}

	void OnDisable()
	{
		s_receivers.Remove(this);
	}

	public static PTUIDragReceiver FindAt(Vector2 screenPoint)
	{
		foreach (PTUIDragReceiver receiver in s_receivers)
		{
			if (receiver != null && RectTransformUtility.RectangleContainsScreenPoint(receiver.GetComponent<RectTransform>(), screenPoint, null))
			{
				return receiver;
			}
		}
		return null;
	}
}
