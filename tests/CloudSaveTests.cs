/*
 * Tests the cloud-save conflict flow against a fake Play Games store, where a copy is placed in
 * PlayGamesPlatform.SavedGames under "savedata.dat" before boot. A copy from another device opens
 * UIDialog_SaveConflict, and its two-step choice loads either side; a copy equal to this device's
 * save opens nothing. The constructor resets the manager's private statics so each test starts
 * like a new run. BootStart followed by EnterHome is the shared path from boot to the point where
 * the cloud copy has been compared.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class CloudSaveTests : TestScene
{
	/// <summary>A new program run: the cloud-save manager's statics start again.</summary>
	public CloudSaveTests()
	{
		foreach (string name in new[] { "s_conflictFlowInProgress", "s_lastCloudRetrievedDateTime" })
		{
			// Activator.CreateInstance gives each field a fresh value of its own type, which is
			// the zero value for a value type, so state from an earlier test does not carry over.
			FieldInfo field = typeof(PTCloudSaveManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
			field.SetValue(null, Activator.CreateInstance(field.FieldType));
		}
	}

	/// <summary>The start's scene, with a local knight "Local" of level 1 holding 5 gold.</summary>
	static void BootStart()
	{
		BootFrontEnd();
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		player.SetKnightName("Local");
		player.AddCurrency(5, ECurrencyType.Hard);
		// Saving at once puts these values in the local save before the cloud copy is compared, so
		// the dialog's local side shows level 1, 5 hard currency and "Local".
		GameData.GetInstance().SaveGameNow();
	}

	static void EnterHome()
	{
		EngineHost.Frames(5, 0.1f);
		Activate("Home");
		EngineHost.Frames(3, 0.1f);
	}

	[Fact]
	public void NoConflictIsReportedBeforeTheSaveIsLoaded()
	{
		GameData.Init();
		Assert.False(PTCloudSaveManager.NeedsResolve());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ACopyFromAnotherDeviceIsOfferedAndTheConfirmedChoiceIsLoaded(bool takeCloud)
	{
		PTKeyValueStore cloud = new PTKeyValueStore();
		cloud.SetInt("SaveVersion", 1);
		cloud.SetString("DeviceName", "Other phone");
		// The stamp matters later: moving it on by one hour makes the same copy count as a new
		// conflict.
		DateTime saved = DateTime.UtcNow.AddDays(-1);
		cloud.SetDateTime("DateTimeStamp", saved);
		cloud.SetInt("Player.Level", 7);
		cloud.SetInt("Player.m_HardCurrency", 250);
		cloud.SetInt("Player.m_SoftCurrency", 9000);
		cloud.SetString("Player.KnightName", "Cloud Knight");
		// The copy is stored before boot, so it is already there when the home screen reads the
		// cloud.
		PlayGamesPlatform.SavedGames["savedata.dat"] = Encoding.UTF8.GetBytes(cloud.ToText());
		BootStart();
		EnterHome();

		UIDialog_SaveConflict dialog = (UIDialog_SaveConflict)PTUIDialogManager.GetListedDialog("UIDialog_SaveConflict");
		Assert.True(dialog.IsOpen());
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		int localSoft = player.GetCurrency(ECurrencyType.Soft);
		// The cloud labels echo the values written above, with the stamp shown in local time in
		// the "g" short date-time format.
		Assert.Equal(new[] { "Other phone", saved.ToLocalTime().ToString("g"), "7", "250", "9000", "Cloud Knight" }, new[] { Label(dialog, "cloudLabels/device"), Label(dialog, "cloudLabels/time"), Label(dialog, "cloudLabels/level"), Label(dialog, "cloudLabels/hardCurrency"), Label(dialog, "cloudLabels/softCurrency"), Label(dialog, "cloudLabels/knightName") });
		Assert.Equal(new[] { SystemInfo.deviceName, "1", "5", localSoft.ToString(), "Local" }, new[] { Label(dialog, "localLabels/device"), Label(dialog, "localLabels/level"), Label(dialog, "localLabels/hardCurrency"), Label(dialog, "localLabels/softCurrency"), Label(dialog, "localLabels/knightName") });

		// The same button is pressed twice. The first press only opens a confirmation, and
		// answering that with B leaves the conflict dialog open for another try.
		UnityEngine.UI.Button take = dialog.transform.Find(takeCloud ? "TakeCloud" : "TakeLocal").GetComponent<UnityEngine.UI.Button>();
		take.onClick.Invoke();
		EngineHost.Frames(2, 0.1f);
		DefaultDialog.PressButtonB();
		EngineHost.Frames(2, 0.1f);
		Assert.True(dialog.IsOpen());
		take.onClick.Invoke();
		EngineHost.Frames(2, 0.1f);
		Assert.False(dialog.IsOpen());
		// The confirmation text depends on the side chosen, and pressing A applies the choice
		// within the next frames.
		Assert.Equal(takeCloud ? "Load the cloud save? Progress on this device will be replaced." : "Keep the progress on this device? The cloud save will not be loaded.", Label(DefaultDialog, "Message"));
		DefaultDialog.PressButtonA();
		EngineHost.Frames(3, 0.1f);

		// Player data is fetched again so the checks read the data in force after the choice.
		player = GameData.GetInstance().GetPlayerData();
		Assert.Equal(takeCloud ? "Cloud Knight" : "Local", player.GetKnightName());
		Assert.Equal(takeCloud ? 7 : 1, player.GetCurrentLevel());
		Assert.Equal(takeCloud ? 250 : 5, player.GetCurrency(ECurrencyType.Hard));
		// Keeping the local side leaves soft currency at the value boot gave, which was recorded
		// before the choice.
		Assert.Equal(takeCloud ? 9000 : localSoft, player.GetCurrency(ECurrencyType.Soft));
		Assert.False(dialog.IsOpen());
		Assert.False(PTCloudSaveManager.NeedsResolveOrResolveInProgress());

		// the copy decided on is not offered again, after a resume or a new load; a later one is
		Resume();
		Assert.False(dialog.IsOpen() || PTCloudSaveManager.NeedsResolveOrResolveInProgress());
		GameData.GetInstance().LoadSaveGame();
		Resume();
		Assert.False(dialog.IsOpen() || PTCloudSaveManager.NeedsResolveOrResolveInProgress());
		cloud.SetDateTime("DateTimeStamp", saved.AddHours(1));
		PlayGamesPlatform.SavedGames["savedata.dat"] = Encoding.UTF8.GetBytes(cloud.ToText());
		Resume();
		Assert.True(dialog.IsOpen());
	}

	static void Resume()
	{
		// A pause followed by an unpause stands for the app going to the background and back, and
		// the three frames let the resume work run.
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		EngineHost.Frames(3, 0.1f);
	}

	[Fact]
	public void ThisDevicesCopyBringsNoDialogAndResumeAsksTheCampaignServerAndTheCloudAgain()
	{
		BootStart();
		// The cloud copy is this device's own save text, so no conflict should be found.
		PlayGamesPlatform.SavedGames["savedata.dat"] = Encoding.UTF8.GetBytes(GameData.GetInstance().GetSaveData().ToText());
		EnterHome();
		Assert.NotNull(PTCloudFile.GetRetrievedCloudSave());
		Assert.False(PTUIDialogManager.GetListedDialog("UIDialog_SaveConflict").IsOpen());
		Assert.False(PTCloudSaveManager.NeedsResolveOrResolveInProgress());
		DateTime firstRead = PTCloudSaveManager.GetLastCloudRetrieval();
		// A value other than DateTime.MinValue shows that a cloud read took place during boot.
		Assert.NotEqual(DateTime.MinValue, firstRead);

		// The campaign reply names the GWPhotoComp timed event and gives an end date one hour from
		// now, written in the manager's c_dateFormat.
		DeltaDNA.DDNA.Instance.SetEngagementResponse("RefreshTimedEvents", new Dictionary<string, object> { { "heading", "Timed event" }, { "message", "EventName:GWPhotoComp\nEndDate:" + DateTime.UtcNow.AddHours(1).ToString(DDNACampaignManager.c_dateFormat) } });
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationPause(false);
		// One frame after the resume is enough for both the timed event to start and a newer cloud
		// read to happen.
		EngineHost.Frame(0.1f);
		Assert.True(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp));
		Assert.True(PTCloudSaveManager.GetLastCloudRetrieval() > firstRead);
	}
}
