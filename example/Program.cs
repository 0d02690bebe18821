/*
 * Starts a local S3 and time server over a folder under the persistent data path, seeds the
 * in-memory server with a day-long daily challenge, and builds the boot scene's objects through
 * Scene. It then runs one frame, shows the intro tutorial, and runs the requested frames at 1/30 s
 * each, sleeping briefly between them. Finally it logs the state of the game's systems and stops
 * the S3 server.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the boot scene the game would load and runs the engine stand-in's frames.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		// The frame count comes from the first argument, or is 90 (three seconds at 30 frames a
		// second) if there is none; int.Parse throws on text that is not a number.
		int frames = args.Length > 0 ? int.Parse(args[0]) : 90;

		// the S3 and time-server replacement on this machine, serving the bucket's files
		string bucket = Path.Combine(Application.persistentDataPath, "s3", PTServerSettings.AWSBucketName);
		// The bucket folder must exist before settings.json is written into it; CreateDirectory
		// does nothing if the folder is already there.
		Directory.CreateDirectory(bucket);
		File.WriteAllText(Path.Combine(bucket, "settings.json"), "{\"version\":1}");
		S3.LocalS3Server s3 = new S3.LocalS3Server();
		// The server's root is the bucket's parent, the "s3" folder, so the bucket name is the
		// first folder under that root.
		s3.Start(Path.GetDirectoryName(bucket), PTServerSettings.AWSAccessKeyID, PTServerSettings.AWSSecretAccessKey);
		s3.RouteHosts("s3.amazonaws.com", "timeserver.example");

		// a daily challenge the in-memory server runs, open for a day
		long now = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
		GameSparks.Core.GSServer.PeriodicChallenges.Add(new System.Collections.Generic.Dictionary<string, object>
		{
			{ "challengeId", "daily" },
			{ "state", new System.Collections.Generic.Dictionary<string, object> { { "challengeIndex", 1L }, { "leaderboardId", "daily.number.day_1" }, { "startDate", now }, { "endDate", now + 86400000L }, { "active", true } } },
			{ "definition", new System.Collections.Generic.Dictionary<string, object> { { "retryCosts", new System.Collections.Generic.List<object> { 10L } } } },
		});
		// "[Global]" must exist before Scene.FrontEnd, which finds it by name to parent its debug
		// views.
		new GameObject("[Global]").AddComponent<Global>();
		PTMusic music = Scene.Audio();
		Scene.UICommon();
		new GameObject("[CurrencyBar]").AddComponent<UICurrencyBar>();
		Scene.Dialogs();
		Scene.CloudSave();
		Scene.Notifications();
		Scene.PurchaseHelper();
		// UpdateInfo is built inactive; Screens appends it after the other front-end screens and
		// activates it there.
		Scene.FrontEnd(Scene.Inactive<UIScreen_UpdateInfo>("UpdateInfo"));
		Scene.MissionParts mission = Scene.Mission();
		AttackableObject enemy = Scene.Enemy("Trooper", AttackableLockType.GroundTroop, new Vector3(0, 0, 40));
		FB_BaseTutorial tutorial = IntroTutorial();

		EngineHost.Frame(1f / 30f);
		tutorial.Show();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame(1f / 30f);
			// real time passes too, for the game's downloads
			System.Threading.Thread.Sleep(10);
		}

		Debug.Log("Example: " + Time.frameCount + " frames; internet " + (PTInternet.IsConnected() ? "reachable" : "not reachable"));
		Debug.Log("Example: camera at " + mission.Cameras.GetMainCamera().transform.position + ", enemy '" + enemy.UnitID + "' " + (enemy.IsOnScreen() ? "on screen" : "off screen"));
		Debug.Log("Example: tutorial '" + tutorial.name + "' " + (tutorial.IsRunning() ? "running" : "done"));
		GameData data = GameData.GetInstance();
		FreebladeIAPs catalogue = data.IAPCollection;
		Debug.Log("Example: store catalogue of " + catalogue.GetNumItems() + " packs, " + catalogue.GetCurrentAvailableIAPList(FB_IAPItem.IAPType.SoftCurrency | FB_IAPItem.IAPType.HardCurrency | FB_IAPItem.IAPType.Deal).Count + " on offer");
		Debug.Log("Example: back end " + (BackEnd.GetInstance().IsGameSparksLoggedIn ? "signed in as " + BackEnd.GetInstance().GetUserID() : "signed out") + ", Play Games " + (PTGPGServicesManager.GetInstance().IsAuthenticated() ? "signed in" : "signed out"));
		Debug.Log("Example: music '" + music.GetCurrentClipMusicID() + "' playing " + music.IsMusicPlaying() + "; screen '" + PTUIScreenManager.GetInstance().GetCurrentScreen().GetName() + "'");
		Debug.Log("Example: supply run " + (SupplyRun.IsFreeSalvageAvailable() ? "free run due" : "free run in " + SupplyRun.GetLeftTime()) + ", paid run costs " + CoreValues.Get().SupplyRunCosts[data.GetPlayerData().GetSalvageSpinCostIndex()] + " gold");
		// The running count is shown only when the DailyChallenge feature is unlocked; otherwise
		// the count seeded on the server is shown.
		Debug.Log("Example: periodic challenges " + (data.IsFeatureUnlocked(GameData.FeatureAccess.DailyChallenge) ? data.GetPeriodicChallenges().ChallengeCount() + " running" : "locked until level 5 (" + GameSparks.Core.GSServer.PeriodicChallenges.Count + " on the server)"));
		// The server stops only after every log line has been written.
		s3.Stop();
	}

	/// <summary>
	/// The level's intro tutorial: an info box for a second, then it closes.
	/// </summary>
	static FB_BaseTutorial IntroTutorial()
	{
		// The tutorial object stays inactive until Show. Its three steps are child objects created
		// in this order: show the box, wait one second (30 frames at 1/30 s), then hide the box.
		FB_BaseTutorial tutorial = Scene.Inactive<FB_BaseTutorial>("IntroTutorial");
		EngineHost.Set(Scene.Under<BaseTutorial_ToggleLargeCentralInfoBox>("ShowInfo", tutorial.transform), "StringID", "STR_TUT_SHOP_MESSAGE");
		EngineHost.Set(Scene.Under<BaseTutorial_Wait>("Wait", tutorial.transform), "fTimeToWait", 1.0f);
		EngineHost.Set(Scene.Under<BaseTutorial_ToggleLargeCentralInfoBox>("HideInfo", tutorial.transform), "visible", false);
		return tutorial;
	}
}
