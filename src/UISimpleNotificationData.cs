using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a title and message and passes them to a UINotificationSimple when the manager calls
/// SetUpNotification after opening it.
/// </summary>
public class UISimpleNotificationData: PTUINotificationData
{
    private string m_title;
    private string m_message;

    public UISimpleNotificationData(UINotificationSimple notification, string title, string message) : base(notification)
    {
        m_title = title;
        m_message = message;
    }

    public override void SetUpNotification()
    {
        // The cast relies on the constructor, which accepts only a UINotificationSimple.
        UINotificationSimple notif = GetNotification() as UINotificationSimple;
        notif.SetUp(m_title, m_message);
    }

}
