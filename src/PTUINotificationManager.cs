/*
 * A scene-persistent singleton that shows queued notifications one at a time, in the order queued.
 * Update dequeues the next entry when none is active, opens its notification and then calls the
 * entry's SetUpNotification. It releases the active notification once that notification reports
 * itself expired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PTUINotificationManager : MonoBehaviour
{
    private static PTUINotificationManager s_instance;
    private Queue<PTUINotificationData> m_notificationQueue = new Queue<PTUINotificationData>();

    [SerializeField] private List<PTUINotification> m_externallyReferencedNotifications;

    private PTUINotification m_activeNotification;


    public static bool IsInitialised()
    {
        return s_instance != null;
    }

    public void Awake()
    {
        print("Awaken PTUINotificationManager");

        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }

    }

    void Update()
    {
        if (s_instance != null)
        {
            if (m_activeNotification == null)
            {
                if (m_notificationQueue.Count > 0)
                {
                    PTUINotificationData entry = m_notificationQueue.Dequeue();

                    if (entry != null)
                    {
                        m_activeNotification = entry.GetNotification();

                        // An entry with no notification leaves the slot empty, so the next entry
                        // is taken on the following frame.
                        if (m_activeNotification != null)
                        {
                            // Open runs before SetUpNotification, so the setup hook sees an
                            // active, freshly reset notification.
                            m_activeNotification.Open();

                            entry.SetUpNotification();
                        }
                    }
                }
            }
        
            // check for notification expiry
            if (m_activeNotification != null)
            {
                if (m_activeNotification.IsExpired())
                {
                    m_activeNotification = null;
                }
            }
        }
    }

    public static void QueueEntry(PTUINotificationData entry)
    {       
        // Needs an instance to exist; check IsInitialised first. Unlike the two methods below,
        // this one has no null guard.
        s_instance.m_notificationQueue.Enqueue(entry);          
    }

    public static bool IsNotificationActive()
    {
        return s_instance.m_activeNotification != null && s_instance.m_activeNotification.IsOpen();
    }


    public static PTUINotification GetActiveNotification()
    {
        return s_instance.m_activeNotification;
    }

    public static PTUINotification GetListedNotification(string notificationName)
    {
        // Returns null when there is no instance or no name matches.
        PTUINotification response = null;

        if (s_instance!= null)
            response = s_instance.m_externallyReferencedNotifications.Find(x => x.name == notificationName);

        return response;
    }

    public static int GetQueuedNotificationCount()
    {
        if (s_instance != null)
        {
            return s_instance.m_notificationQueue.Count;
        }

        return 0;
    }
    
}
