/*
 * Server-controlled variable with a UTC end time: setting the end marks it activated and requests
 * a save, and the event counts as active while activated with time left on the device clock.
 */
using System;

public class ServerTimedEvent : ServerVariable
{
    public ServerTimedEvent(string uniqueID) : this(uniqueID, string.Empty)
    {
        /* Do nothing */
    }

    public ServerTimedEvent(string uniqueID, object defaultValue) : base(uniqueID, defaultValue)
    {
        m_utcEndTime = DateTime.MinValue;
    }

    // Properties
    public bool EventIsActive { get { return HasBeenActivated && TimeRemaining.TotalSeconds > 0; } }
    /// <summary>
    /// Clamped to zero once the end time has passed, so an end time in the past yields a zero span
    /// rather than a negative one.
    /// </summary>
    public TimeSpan TimeRemaining { get { return m_utcEndTime > PTAntiCheatTime.GetDeviceDateTimeUTC() ? m_utcEndTime - PTAntiCheatTime.GetDeviceDateTimeUTC() : TimeSpan.Zero; } }
    public DateTime UTCEndTime { get { return m_utcEndTime; } }

    public void SetEndTimeUTC(DateTime newEndTimeUTC)
    {
        m_utcEndTime = newEndTimeUTC;
        HasBeenActivated = true;

        GameData.GetInstance().RequestSaveGame();
    }

    public void EndEventNow()
    {
        // MinValue makes TimeRemaining zero, but HasBeenActivated stays true so this ended time is
        // still saved.
        SetEndTimeUTC(DateTime.MinValue);
    }

    // Serialisation
    private string SaveID_EndDateUTC { get { return SaveID_Prefix + "EndDate"; } }

    public override void OnLoad(PTKeyValueStore kvs)
    {
        // base.OnLoad must run first, because it sets HasBeenActivated, which decides whether the
        // end date is read.
        base.OnLoad(kvs);

        if(HasBeenActivated == true)
        {
            m_utcEndTime = kvs.GetDateTime(SaveID_EndDateUTC, DateTime.MinValue);
        }
    }

    public override void OnSave(PTKeyValueStore kvs)
    {
        base.OnSave(kvs);

        if(HasBeenActivated == true)
        {
            kvs.SetDateTime(SaveID_EndDateUTC, m_utcEndTime);
        }
        else
        {
            kvs.Remove(SaveID_EndDateUTC);
        }
    }

    // Private
    private DateTime m_utcEndTime = DateTime.MinValue;
}
