/*
 * These tests step the notification manager frame by frame on a test scene and check a listed
 * notification's position, text, queue count and active state as time passes. Listed must run
 * before anything is queued, because it is the call that builds the scene's notifications. It also
 * shortens the display to one second, so each check below lands at a known tenth of a second.
 */
using UnityEngine;
using Xunit;

public class NotificationTests : TestScene
{
	/// <summary>The start's notification manager; its listed notification named name, shown for a second.</summary>
	static T Listed<T>(string name) where T : UINotification
	{
		Scene.Notifications();
		T n = (T)PTUINotificationManager.GetListedNotification(name);
		// The private duration is set to one second. The timings asserted later assume this value,
		// so changing it moves every check.
		EngineHost.Set(n, "m_duration", 1f);
		return n;
	}

	[Fact]
	public void SimpleNotificationsDropInHoldAndLeaveInTurn()
	{
		UINotificationSimple simple = Listed<UINotificationSimple>("UISimpleNotification");
		RectTransform rt = simple.GetComponent<RectTransform>();

		// Both entries use the same notification object. After the first is queued, the second
		// waits until the first has left the screen.
		PTUINotificationManager.QueueEntry(new UISimpleNotificationData(simple, "Restored", "Pack one"));
		PTUINotificationManager.QueueEntry(new UISimpleNotificationData(simple, "Restored", "Pack two"));
		EngineHost.Frame(0.1f);
		Assert.True(PTUINotificationManager.IsNotificationActive());
		Assert.Equal("Restored", Label(simple, "Title"));
		EngineHost.Frame(0.1f);
		// At 0.2 seconds the first entry is still dropping in, with its y between 200 and 300.
		Assert.InRange(rt.anchoredPosition.y, 200f, 300f);
		EngineHost.Frames(4, 0.1f);
		// Four more frames bring the time to 0.6 seconds, and the notification is at rest at y 0.
		Assert.Equal(0f, rt.anchoredPosition.y, 3);
		EngineHost.Frames(4, 0.1f);
		// At 1.0 seconds the notification is moving away from y 0, and the second entry is still
		// queued.
		Assert.InRange(rt.anchoredPosition.y, 1f, 300f);
		Assert.Equal(1, PTUINotificationManager.GetQueuedNotificationCount());
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(0, PTUINotificationManager.GetQueuedNotificationCount());
		// By 1.2 seconds the queue is empty and the second entry's message is showing.
		Assert.Equal("Pack two", Label(simple, "Message"));
		// Twelve more frames carry the second entry through its second on screen and out again, so
		// the manager goes idle and the object is switched off.
		EngineHost.Frames(12, 0.1f);
		Assert.False(PTUINotificationManager.IsNotificationActive());
		Assert.False(simple.gameObject.activeSelf);
	}

	[Fact]
	public void AchievementNotificationsFollowEachOther()
	{
		UIAchievementNotification note = Listed<UIAchievementNotification>("AchievementNotification");

		Achievement.Display(new Achievement { Name = "STR_ACH_FIRST_BLOOD", Description = "STR_ACH_FIRST_BLOOD_DESC" });
		// The second achievement is not counted as queued while the first one is shown. After
		// twelve frames it replaces the first, with its name string turned into display text.
		Achievement.Display(new Achievement { Name = "STR_OK", Description = "STR_OK" });
		EngineHost.Frame(0.1f);
		Assert.Equal("First Blood", Label(note, "m_achievementTitle"));
		Assert.Equal(0, PTUINotificationManager.GetQueuedNotificationCount());
		EngineHost.Frames(12, 0.1f);
		Assert.Equal("OK", Label(note, "m_achievementTitle"));
		EngineHost.Frames(11, 0.1f);
		Assert.False(PTUINotificationManager.IsNotificationActive());
	}
}
