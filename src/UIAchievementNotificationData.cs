/*
 * Holds an achievement for a queued notification and, when set up, passes it to that notification
 * cast as UIAchievementNotification.
 */
using UnityEngine;

public class UIAchievementNotificationData : PTUINotificationData
{
	private Achievement m_achievement;

	public UIAchievementNotificationData(PTUINotification notification, Achievement achievement) : base(notification)
	{
		m_achievement = achievement;
	}

	public override void SetUpNotification()
	{
		UIAchievementNotification achievementNotification = GetNotification() as UIAchievementNotification;
		achievementNotification.SetUp(m_achievement);
	}
}
