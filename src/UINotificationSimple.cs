/*
 * Notification with a title text and a message text; SetUp sets both at once, and each of the
 * other two setters changes one.
 */
using UnityEngine;

public class UINotificationSimple : UINotification
{
	[SerializeField]
	private PTTextMeshPro m_titleText;

	[SerializeField]
	private PTTextMeshPro m_messageText;

	public void SetTitle(string title)
	{
		m_titleText.text = title;
	}

	public void SetMessage(string message)
	{
		m_messageText.text = message;
	}

	public void SetUp(string title, string message)
	{
		m_titleText.text = title;
		m_messageText.text = message;
	}
}
