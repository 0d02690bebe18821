// Stand-in for the device's local notifications: records what is scheduled and drops what is
// cancelled; nothing is shown.
using System;
using System.Collections.Generic;

public class PTNotifications
{
	public class Scheduled
	{
		public string ID, Message;
		public DateTime FireTime;
		public Dictionary<string, string> Payload;
	}

	static PTNotifications s_instance;

	public readonly List<Scheduled> ScheduledNotifications = new List<Scheduled>();

	public static PTNotifications GetInstance() { return s_instance ?? (s_instance = new PTNotifications()); }

	public void ScheduleNotification(string id, string title, string message, DateTime fireTime, Dictionary<string, string> payload)
	{
		ScheduledNotifications.Add(new Scheduled { ID = id, Message = message, FireTime = fireTime, Payload = payload });
	}

	/// <summary>Cancels the notification with that id (and, when given, that payload value).</summary>
	public void CancelNotification(string id, string payloadValue)
	{
		ScheduledNotifications.RemoveAll(n => n.ID == id && (payloadValue == null || n.Payload == null || n.Payload.ContainsValue(payloadValue)));
	}
}
