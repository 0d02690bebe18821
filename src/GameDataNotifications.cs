using System;
using System.Collections.Generic;

/// <summary>
/// The game's notifications: local ones scheduled on the device, and soft ones shown in the game.
/// </summary>
public class GameDataNotifications
{
	public enum SoftNotificationMessage
	{
		None,
		SupplyRun,
		Patrol,
	}

	/// <summary>
	/// Schedules a local notification; a soft message other than None is also shown in the game now.
	/// </summary>
	public void CreateNotification(string id, string title, string message, string action, DateTime fireTime, Dictionary<string, string> payload, SoftNotificationMessage softMessage)
	{
		PTNotifications.GetInstance().ScheduleNotification(id, title, message, fireTime, payload);
		DoSoftNotificationRequest(softMessage);
	}

	public void DoSoftNotificationRequest(SoftNotificationMessage message)
	{
		if (message != SoftNotificationMessage.None)
		{
			ShowSoftNotification(GameText.Get("STR_SOFT_NOTIFICATION_" + message.ToString().ToUpper()), GameText.Get("STR_SOFT_NOTIFICATION_" + message.ToString().ToUpper() + "_DESC"));
		}
	}

	/// <summary>
	/// Queues the simple in-game notification (when the scene has one).
	/// </summary>
	public void ShowSoftNotification(string title, string message)
	{
		UINotificationSimple notification = PTUINotificationManager.GetListedNotification("UISimpleNotification") as UINotificationSimple;
		if (notification != null)
		{
			PTUINotificationManager.QueueEntry(new UISimpleNotificationData(notification, title, message));
		}
	}
}
