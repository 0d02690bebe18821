using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NotificationTests : TestScene
{
	static T Notification<T>(string name) where T : UINotification
	{
		T n = Scene.Inactive<T>(name);
		n.gameObject.AddComponent<RectTransform>();
		EngineHost.Set(n, "m_duration", 1f);
		return n;
	}

	static PTUINotificationManager Manager(params PTUINotification[] listed)
	{
		PTUINotificationManager manager = Scene.Inactive<PTUINotificationManager>("[NotificationManager]");
		EngineHost.Set(manager, "m_externallyReferencedNotifications", new List<PTUINotification>(listed));
		manager.gameObject.SetActive(true);
		return manager;
	}

	[Fact]
	public void SimpleNotificationsDropInHoldAndLeaveInTurn()
	{
		UINotificationSimple simple = Notification<UINotificationSimple>("Simple");
		PTTextMeshPro title = Scene.Text("Title", simple.transform);
		EngineHost.Set(simple, "m_titleText", title);
		EngineHost.Set(simple, "m_messageText", Scene.Text("Message", simple.transform));
		RectTransform rt = simple.GetComponent<RectTransform>();
		Manager(simple);

		PTUINotificationManager.QueueEntry(new UISimpleNotificationData(simple, "Restored", "Pack one"));
		PTUINotificationManager.QueueEntry(new UISimpleNotificationData(simple, "Restored", "Pack two"));
		EngineHost.Frame(0.1f);
		Assert.True(PTUINotificationManager.IsNotificationActive());
		Assert.Equal("Restored", title.text);
		EngineHost.Frame(0.1f);
		Assert.InRange(rt.anchoredPosition.y, 200f, 300f);
		EngineHost.Frames(4, 0.1f);
		Assert.Equal(0f, rt.anchoredPosition.y, 3);
		EngineHost.Frames(4, 0.1f);
		Assert.InRange(rt.anchoredPosition.y, 1f, 300f);
		Assert.Equal(1, PTUINotificationManager.GetQueuedNotificationCount());
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(0, PTUINotificationManager.GetQueuedNotificationCount());
		Assert.Equal("Pack two", Label(simple, "Message"));
		EngineHost.Frames(12, 0.1f);
		Assert.False(PTUINotificationManager.IsNotificationActive());
		Assert.False(simple.gameObject.activeSelf);
	}

	[Fact]
	public void AchievementNotificationsFollowEachOther()
	{
		UIAchievementNotification note = Notification<UIAchievementNotification>("AchievementNotification");
		TMPro.TextMeshProUGUI title = Scene.Text("Title", note.transform);
		EngineHost.Set(note, "m_achievementTitle", title);
		EngineHost.Set(note, "m_achievementDescription", Scene.Text("Desc", note.transform));
		Manager(note);

		Achievement.Display(new Achievement { Name = "STR_ACH_FIRST_BLOOD", Description = "STR_ACH_FIRST_BLOOD_DESC" });
		Achievement.Display(new Achievement { Name = "STR_OK", Description = "STR_OK" });
		EngineHost.Frame(0.1f);
		Assert.Equal("First Blood", title.text);
		Assert.Equal(0, PTUINotificationManager.GetQueuedNotificationCount());
		EngineHost.Frames(11, 0.1f);
		Assert.Equal("OK", title.text);
		EngineHost.Frames(12, 0.1f);
		Assert.False(PTUINotificationManager.IsNotificationActive());
	}
}
