/*
 * Ties a queued notification to a SetUpNotification hook, which the manager calls right after
 * opening it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PTUINotificationData
{
    private PTUINotification m_notification;

    public PTUINotificationData(PTUINotification notification)
    {
        m_notification = notification;
    }

    public PTUINotification GetNotification()
    {
        return m_notification;
    }

    public virtual void SetUpNotification()
    {

    }
}
