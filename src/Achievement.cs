using System.Collections.Generic;

/// <summary>
/// An achievement (its name and description are string ids). Unlocked achievements are shown one
/// at a time in the "AchievementNotification" notification; each display's end shows the next.
/// </summary>
public class Achievement
{
	public string Name;
	public string Description;

	private static Queue<Achievement> s_pending = new Queue<Achievement>();
	private static bool s_bDisplaying = false;

	public static void Display(Achievement achievement)
	{
		s_pending.Enqueue(achievement);
		if (!s_bDisplaying)
		{
			ShowNext();
		}
	}

	public static void DisplayFinishedCallback()
	{
		s_bDisplaying = false;
		ShowNext();
	}

	private static void ShowNext()
	{
		PTUINotification notification = PTUINotificationManager.GetListedNotification("AchievementNotification");
		if (s_pending.Count > 0 && notification != null)
		{
			s_bDisplaying = true;
			PTUINotificationManager.QueueEntry(new UIAchievementNotificationData(notification, s_pending.Dequeue()));
		}
	}
}
