/*
 * A self-timing notification: Open activates it and resets its timer. Update adds up time, and
 * once the timer reaches m_duration it calls OnExpiry, marks itself closed and deactivates its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PTUINotification : MonoBehaviour
{
    protected bool m_open;
    protected float m_timer;

    [SerializeField] protected float m_duration = 2.0f;

    public virtual void Open()
    {
        m_open = true;
        m_timer = 0.0f;

        this.gameObject.SetActive(true);
    }

    public bool IsOpen()
    {
        return m_open;
    }

    public bool IsExpired()
    {
        // Stays true after closing, because the timer is only reset by Open.
        return m_timer >= m_duration;
    }

    public virtual void Update()
    {
        m_timer += RealTime.deltaTime;

        if (IsExpired())
        {
            OnExpiry();

            m_open = false;

            this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// A hook for subclasses; it runs before the object is deactivated.
    /// </summary>
    public virtual void OnExpiry()
    {

    }
}
