using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene: the tests run one at a time, each on an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		ForgetSingletons();
		// online, as the connection check of a running game has found (it is static, so it would
		// otherwise carry over from the test before)
		typeof(PTInternet).GetField("isConnected_flag", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		PTInterventionSystem.ClearIntervention();
		PTInterventionSystem.Init(new PTUIIInterventionData());
		PTStoreManager.ResetForTest();
		PTCloudFile.SetRetrievedCloudSave(null);
		FB.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		Prime31.EtceteraAndroid.Calls.Clear();
		WWW.HostOverrides.Clear();
		PTAdvertisingOfferwall.SetAvailableForTest(false);
		PTAdvertisingRewardedVideo.SetAvailableForTest(false);
		PTNotifications.GetInstance().ScheduledNotifications.Clear();
		GameSparks.Core.GSServer.PeriodicChallenges.Clear();
		GameSparks.Core.GSServer.Leaderboards.Clear();
		foreach (string decisionPoint in Enum.GetNames(typeof(DDNACampaignManager.DecisionPoints)))
			DeltaDNA.DDNA.Instance.SetEngagementResponse(decisionPoint, null);
	}

	/// <summary>
	/// A new program run: the game's lazily made singletons (static fields holding an instance of
	/// their own class) start again.
	/// </summary>
	static void ForgetSingletons()
	{
		foreach (Type type in typeof(Global).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.FieldType == type && !field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
	}

	/// <summary>The boot scene's "[Global]", which loads the game data and the save.</summary>
	protected static void Boot()
	{
		new GameObject("[Global]").AddComponent<Global>();
	}

	/// <summary>The save file.</summary>
	protected static string SavePath { get { return Path.Combine(Application.persistentDataPath, "savegame.txt"); } }

	/// <summary>The text of the label at path under component.</summary>
	protected static string Label(Component component, string path)
	{
		return component.transform.Find(path).GetComponent<PTTextMeshPro>().text;
	}

	/// <summary>Goes to the named screen at once.</summary>
	protected static void Activate(string screen)
	{
		PTUIScreenManager.ActivateScreen(screen, PTUIScreenActivate.Normal, true);
	}

	/// <summary>The screen shown, and its name.</summary>
	protected static PTUIScreen Shown { get { return PTUIScreenManager.GetInstance().GetCurrentScreen(); } }

	protected static string CurrentScreen()
	{
		return Shown.GetName();
	}

	/// <summary>The dialog manager's default dialog.</summary>
	protected static PTUIDefaultDialog DefaultDialog { get { return PTUIDialogManager.GetDefaultDialog(); } }

	/// <summary>The S3 and time-server replacement serving the bucket's settings.json, the game's hosts pointed at it.</summary>
	protected static S3.LocalS3Server S3Server(string settings, bool isPublic)
	{
		string folder = Path.Combine(EngineHost.PersistentDataPath, "s3");
		Directory.CreateDirectory(Path.Combine(folder, PTServerSettings.AWSBucketName));
		File.WriteAllText(Path.Combine(folder, PTServerSettings.AWSBucketName, "settings.json"), settings);
		S3.LocalS3Server server = new S3.LocalS3Server();
		server.Start(folder, PTServerSettings.AWSAccessKeyID, PTServerSettings.AWSSecretAccessKey, isPublic);
		server.RouteHosts("s3.amazonaws.com", "timeserver.example");
		return server;
	}

	/// <summary>The start's front end (with more screens), run for a frame.</summary>
	protected static void BootFrontEnd(params PTUIScreen[] more)
	{
		Boot();
		FrontEndScene(more);
	}

	/// <summary>The rest of the start's scene, after "[Global]", run for a frame.</summary>
	protected static void FrontEndScene(params PTUIScreen[] more)
	{
		Scene.Audio();
		Scene.UICommon();
		new GameObject("[CurrencyBar]").AddComponent<UICurrencyBar>();
		Scene.Dialogs();
		Scene.CloudSave();
		Scene.Notifications();
		Scene.PurchaseHelper();
		Scene.FrontEnd(more);
		EngineHost.Frame(0.1f);
	}
}
