/*
 * End-to-end tests of the front end: the popups met on entering Home, name entry and renaming, the
 * developer menu, the mission list and the default music. Each test boots the front end, moves
 * between screens with Activate or with screen buttons, and steps frames so queued work runs. It
 * then checks screens, dialogs, saved text, the fake GameSparks server's tables and the captured
 * log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class FrontEndTests : TestScene
{
	readonly List<string> m_log = new List<string>();

	public FrontEndTests()
	{
		// Every log message is captured, so tests can look for analytics lines and BackEnd
		// failures.
		Application.logMessageReceived += (text, stack, type) => m_log.Add(text);
	}

	[Fact]
	public void FrontEndPopupsCollectCratesHandOutRewardsRestoreAndTellOfANewVersionOnce()
	{
		// A local S3 server answers the version check with LatestVersion 1010000, and the "Update
		// available" dialog follows later in the test.
		S3.LocalS3Server server = S3Server("{\"LatestVersion\":1010000}", false);
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "", 0.99f, "GBP", "£");
		try
		{
			BootFrontEnd();
			EngineHost.Frames(40, 0.1f);
			// The reward is queued on the fake server for this user, and the list is kept so the
			// test can see it emptied once the reward is claimed.
			List<GSData> rewards = GSServer.PendingRewards[BackEnd.GetInstance().GetUserID()] = new List<GSData> { new GSObject("Reward").AddString("rewardId", "r1").AddString("currency", "Hard").AddNumber("amount", 30) };
			// With one crate waiting, entering Home leads to the SupplyDrops screen instead.
			global::FrontEnd.GetInstance().GetSupplyDrops().CratesToCollect = 1;
			Activate("Home");
			EngineHost.Frames(3, 0.1f);
			Assert.Equal("SupplyDrops", CurrentScreen());

			global::FrontEnd.GetInstance().GetSupplyDrops().CratesToCollect = 0;
			Activate("Home");
			EngineHost.Frame(0.1f);
			// On the second entry, the server reward adds its 30 hard currency and a restore of
			// purchases starts.
			Assert.Equal(30, GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Hard));
			Assert.Empty(rewards);
			Assert.DoesNotContain(m_log, line => line.StartsWith("BackEnd:") && line.EndsWith("failed"));
			Assert.True(UIPurchaseHelper.GetInstance().IsRestorePurchasesInProgress());
			// The wait is capped at 300 frames, with a short real sleep in each frame so work that
			// frames do not drive has time to finish.
			for (int i = 0; i < 300 && !PTUIDialogManager.IsDialogActive(); i++)
			{
				EngineHost.Frame(0.05f);
				System.Threading.Thread.Sleep(5);
			}
			Assert.Equal("Update available", Label(DefaultDialog, "Title"));
			DefaultDialog.PressButtonA();
			// Once the update dialog is dismissed, the rest drains: the restore ends, and the
			// daily reward sets day index 1 and gives 500 soft currency.
			EngineHost.Frames(60, 0.05f);
			Assert.False(PTUIDialogManager.IsDialogActiveOrQueued());
			Assert.False(UIPurchaseHelper.GetInstance().IsRestorePurchasesInProgress());
			Assert.Equal(1, DailyRewards.GetInstance().GetDayIndex());
			Assert.Equal(500, GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Soft));
		}
		finally
		{
			// The server is stopped even when an assertion fails.
			server.Stop();
		}
	}

	[Fact]
	public void NameEntryAfterAResetShowsItsFirstVisitPopupThenKeepsTheNameAndARenameIsCancelledOrReachesTheServer()
	{
		BootFrontEnd();
		UIScreen_DevMenu devMenu = (UIScreen_DevMenu)Shown;
		// The first visit to name entry shows its popup, which is dismissed here so the reset
		// below can show it again.
		Activate("EnterName");
		EngineHost.Frames(2, 0.1f);
		DefaultDialog.PressButtonA();
		EngineHost.Frames(2, 0.1f);
		Activate("DevMenu");
		EngineHost.Frames(3, 0.1f);
		// Resetting game data returns to EnterName with the welcome popup, and the screen's hidden
		// elements stay off until that popup is dismissed.
		devMenu.ResetGameData();
		EngineHost.Frames(5, 0.1f);
		UIScreen_EnterName screen = (UIScreen_EnterName)Shown;
		GameObject hidden = screen.transform.Find("hiddenElements").gameObject;
		Assert.True(DefaultDialog.IsOpen());
		Assert.Equal("Welcome, pilot", Label(DefaultDialog, "Title"));
		Assert.False(hidden.activeSelf);
		DefaultDialog.PressButtonA();
		EngineHost.Frames(2, 0.1f);
		Assert.True(hidden.activeSelf);

		// Ending the edit sets the name; going Home then marks name entry as done and logs a
		// nameUpdated analytics event.
		screen.transform.Find("NameInput").GetComponent<KnightNameInput>().OnEndEdit("Sir Test");
		Activate("Home");
		Assert.True(GameData.GetInstance().GetPlayerData().HasDoneNameEntry());
		Assert.Contains("Analytics event: nameUpdated knightName=Sir Test", m_log);
		Assert.Equal(CustomiseScreenMode.NoExit, UIActions.GetInstance().GetCustomiseScreenMode());

		UIScreen_EnterName.SetIsRenaming();
		Activate("EnterName");
		Assert.True(screen.transform.Find("buttonsRename").gameObject.activeSelf);
		screen.transform.Find("NameInput").GetComponent<KnightNameInput>().OnEndEdit("Sir Oops");
		// Cancelling a rename keeps the old name and returns to Home, and the save written a frame
		// later still holds the old name.
		screen.CancelRename();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("Sir Test", GameData.GetInstance().GetPlayerData().GetKnightName());
		Assert.Equal("Home", CurrentScreen());
		EngineHost.Frame(0.1f);
		Assert.Contains("Player.KnightName\tSir Test", File.ReadAllText(SavePath));

		UIScreen_EnterName.SetIsRenaming();
		Activate("EnterName");
		screen.transform.Find("NameInput").GetComponent<KnightNameInput>().OnEndEdit("Sir Renamed");
		screen.AcceptRename();
		EngineHost.Frames(3, 0.1f);
		Assert.NotEqual("EnterName", CurrentScreen());
		// Accepting the rename sends the new name to the server as the display name.
		Assert.Equal("Sir Renamed", GSServer.DisplayNames[BackEnd.GetInstance().GetUserID()]);
	}

	[Fact]
	public void DevMenuFillsItsLabelsAndItsButtonsChangeTheGame()
	{
		BootFrontEnd();
		UIScreen_DevMenu menu = (UIScreen_DevMenu)Shown;
		Assert.Equal("DevMenu", menu.name);
		// The labels are filled from the current settings when the menu first shows.
		Assert.Equal("Auto Loadout: OFF", Label(menu, "m_autoLoadoutButtonText"));
		Assert.Equal("Perf: High", Label(menu, "m_qualityButton"));
		Assert.Equal("Resolution: Full\n", Label(menu, "m_resolutionButton"));
		Assert.Equal("Interventions: ON", Label(menu, "m_interventionsButtonText"));
		Assert.Equal("Unlock 1 Missions", Label(menu, "m_unlockXMissionsText"));
		Assert.Equal("Adverts Debug: Off", Label(menu, "m_toggleAdDebugText"));
		Assert.EndsWith("(no sales currently active)", Label(menu, "m_iapSaleOutput"));
		Assert.Equal("English [en]", Label(menu, "m_languageText"));

		menu.OpenPatrolSeedTestDialogBtnPressed();
		EngineHost.Frames(2, 0.1f);
		PTUIDialogBase seedTest = PTUIDialogManager.GetActiveDialog();
		Assert.Equal("UIDialog_DEVSeededPatrolTest", seedTest.name);
		// The seed-test dialog closes through its own Close button and leaves nothing queued.
		seedTest.transform.Find("Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frames(2, 0.1f);
		Assert.False(seedTest.IsOpen() || PTUIDialogManager.IsDialogActiveOrQueued());

		menu.AddSoftCurrency(100);
		menu.AddHardCurrency(7);
		menu.AddConsumables();
		GameData data = GameData.GetInstance();
		Assert.Equal(7, data.GetPlayerData().GetCurrency(ECurrencyType.Hard));
		// AddConsumables leaves 9001 BoostKnight consumables.
		Assert.Equal(9001, data.GetConsumables().GetConsumableCount(EConsumable.BoostKnight));

		menu.ToggleInterventions();
		menu.ToggleShowFPS();
		menu.WargearCheatsToggle();
		// The toggles update their labels at once, and the debug flags appear in the save file
		// after one frame.
		Assert.Equal("Interventions: OFF", Label(menu, "m_interventionsButtonText"));
		Assert.Equal("Show FPS: ON", Label(menu, "m_showFPSButtonText"));
		EngineHost.Frame(0.1f);
		string save = File.ReadAllText(SavePath);
		Assert.Contains("Debug.InterventionsDisabled\tTrue", save);
		Assert.Contains("Debug.WargearCheats\tTrue", save);

		EngineHost.Frames(16, 0.1f);
		// The first press shows "Perf: Higher" and the second leaves the level at Higher; three
		// resolution presses bring the setting back to Full.
		menu.QualityButtonPressed();
		Assert.Equal("Perf: Higher", Label(menu, "m_qualityButton"));
		menu.QualityButtonPressed();
		Assert.Equal(EPerformanceLevel.Higher, PerformanceManager.GetPerformanceLevel());
		menu.ResolutionButtonPressed();
		menu.ResolutionButtonPressed();
		menu.ResolutionButtonPressed();
		Assert.Equal(EUserResolutionLevels.Full, PerformanceManager.GetOutputResolution());

		menu.CreateFakeSales();
		Assert.Contains("Broad Sale Currently Active", Label(menu, "m_iapSaleOutput"));
		menu.KillActiveSales();
		Assert.Contains("(no sales currently active)", Label(menu, "m_iapSaleOutput"));
		menu.CreateFakeTimedEvent();
		Assert.True(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp));
		menu.CreateLocalNotification();
		Assert.Equal("test", PTNotifications.GetInstance().ScheduledNotifications[0].ID);
		Assert.Equal("TestNotification", PTNotifications.GetInstance().ScheduledNotifications[0].Payload["analyticsNotificationName"]);

		// The reset undoes the unlocking: only M01 stays unlocked, currency and debug flags are
		// cleared, and the screen goes to EnterName.
		menu.UnlockAllMissions();
		menu.ResetGameData();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal(0, data.GetPlayerData().GetCurrency(ECurrencyType.Hard));
		Assert.False(data.InterventionsDisabled);
		Assert.False(data.GetLevelByID("M02").GetUnlocked());
		Assert.True(data.GetLevelByID("M01").GetUnlocked());
		Assert.Equal("EnterName", CurrentScreen());
	}

	[Fact]
	public void DevMissionsListsTheEnabledLevelsAndItsButtonsLeadOn()
	{
		// An Equipment screen is added so the mission list's Equipment button has a screen to
		// open.
		BootFrontEnd(Scene.Inactive<UIScreen>("Equipment"));
		Activate("DevMissions");
		UIScreen_DevMissions screen = (UIScreen_DevMissions)Shown;
		LevelListEntry[] entries = screen.GetComponentsInChildren<LevelListEntry>();
		// Two enabled levels are listed. Pressing M02 selects mission index 1 and starts leaving
		// the front end.
		Assert.Equal(2, entries.Length);
		Assert.Equal("M02", entries[1].GetLevel().ID);
		Assert.Equal("The Refinery", Label(entries[1], "m_nameText"));
		Assert.Equal("Default", global::FrontEnd.GetInstance().GetCameraShot());
		entries[1].Pressed();
		Assert.Equal(1, UIActions_Missions.GetInstance().GetCurrentMission());
		Assert.True(global::FrontEnd.GetInstance().IsExiting());

		screen.EquipmentButtonPressed();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("Equipment", CurrentScreen());
		((UIScreen)Shown).GoToScreen("DevMissions");
		EngineHost.Frames(3, 0.1f);
		// Counting inactive entries as well gives three after the return.
		Assert.Equal(3, screen.GetComponentsInChildren<LevelListEntry>(true).Length);
		screen.DevMenuButtonPressed();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("DevMenu", CurrentScreen());
	}

	[Fact]
	public void TheFrontEndStartsItsDefaultMusic()
	{
		BootFrontEnd();
		// Nineteen frames of 0.1 s give the front end time to start its "Front End" track.
		EngineHost.Frames(19, 0.1f);
		Assert.True(PTMusic.GetInstance().IsMusicPlaying());
		Assert.Equal("Front End", PTMusic.GetInstance().GetCurrentClipMusicID());
	}
}
