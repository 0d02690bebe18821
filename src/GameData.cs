using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The singleton that holds the save. Systems register load and save handlers; the save file under
/// Application.persistentDataPath is read at boot and written when a save is due.
/// </summary>
public class GameData
{
	public delegate void SaveGameHandler(PTKeyValueStore kvs);

	private const string SaveFileName = "savegame.txt";
	private const int c_iSaveVersion = 1;

	private static GameData s_instance;

	private List<SaveGameHandler> m_loadHandlers = new List<SaveGameHandler>();
	private List<SaveGameHandler> m_saveHandlers = new List<SaveGameHandler>();
	private PTCloudSaveKeyValueStore m_saveData;
	private GameDataSettings m_settings = new GameDataSettings();
	private GameDataTutorials m_tutorials = new GameDataTutorials();
	private GameDataLevelling m_levelling = new GameDataLevelling();
	private GameDataPlayer m_player = new GameDataPlayer();
	private KnightState m_activeKnight = new KnightState();
	private ChallengeDef m_selectedChallenge = new ChallengeDef();
	private GameDataConsumables m_consumables = new GameDataConsumables();
	private GameDataAdvertising m_advertising = new GameDataAdvertising();
	private Inventory m_inventory = new Inventory();
	private ItemGenerator m_itemGenerator;
	private UnlockDefs m_unlockDefs;
	private FreebladeIAPs m_IAPCollection;
	private LevelDefs m_levels;
	private GameDataNotifications m_notifications = new GameDataNotifications();
	private QuestSystem m_questSystem = new QuestSystem();
	private PeriodicChallengeCollection m_periodicChallenges;
	private int m_iNewVersionNotified = 0;
	private bool m_bPatrolNotificationShown = false;

	private const int c_iPatrolUnlockLevel = 5;
	private const int c_iDailyChallengeUnlockLevel = 5;

	/// <summary>
	/// The features the player unlocks as they level up.
	/// </summary>
	public enum FeatureAccess
	{
		DailyChallenge,
	}

	// development switches (the dev menu's), kept in the save
	public bool AutoLoadoutEnabled;
	public bool WargearCheatButtonsEnabled;
	public bool InterventionsDisabled;
	public bool HideHUD;
	public bool MeleeDebugTextEnabled;
	public bool PatrolUnitDespawnAssertEnabled;
	public bool ShowFPS;
	public bool FakeMissionsEnabled;
	public bool ShowGameplaySafezone;
	private bool m_bSaveRequested = false;

	public static GameData GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Boot: a new GameData with its parts and their save handlers. The save is read by
	/// LoadSaveGame, once the other systems have registered their handlers too.
	/// </summary>
	public static void Init()
	{
		s_instance = new GameData();
		GameData data = s_instance;
		data.m_itemGenerator = new ItemGenerator((ItemDatabase)PTXmlResources.Instance.Find("ItemDatabase"));
		data.m_unlockDefs = (UnlockDefs)PTXmlResources.Instance.Find("UnlockDefs");
		data.m_IAPCollection = (FreebladeIAPs)PTXmlResources.Instance.Find("FreebladeIAPs");
		data.m_levels = (LevelDefs)PTXmlResources.Instance.Find("LevelDefs");
		data.RegisterSaveGameHandlers(data.m_settings.Load, data.m_settings.Save);
		data.RegisterSaveGameHandlers(data.m_tutorials.Load, data.m_tutorials.Save);
		data.RegisterSaveGameHandlers(data.m_player.Load, data.m_player.Save);
		data.RegisterSaveGameHandlers(data.m_consumables.Load, data.m_consumables.Save);
		data.RegisterSaveGameHandlers(data.m_advertising.Load, data.m_advertising.Save);
		data.RegisterSaveGameHandlers(data.m_unlockDefs.Load, data.m_unlockDefs.Save);
		data.RegisterSaveGameHandlers(data.m_questSystem.Load, data.m_questSystem.Save);
		data.RegisterSaveGameHandlers(data.m_inventory.Load, data.m_inventory.Save);
		data.RegisterSaveGameHandlers(data.m_activeKnight.Load, data.m_activeKnight.Save);
		data.RegisterSaveGameHandlers(data.LoadOwnState, data.SaveOwnState);
		data.m_periodicChallenges = new PeriodicChallengeCollection();
	}

	private static string GetSaveFilePath()
	{
		return Path.Combine(Application.persistentDataPath, SaveFileName);
	}

	public void RegisterSaveGameHandlers(SaveGameHandler load, SaveGameHandler save)
	{
		m_loadHandlers.Add(load);
		m_saveHandlers.Add(save);
	}

	public GameDataSettings GetSettings()
	{
		return m_settings;
	}

	public GameDataTutorials GetTutorials()
	{
		return m_tutorials;
	}

	public GameDataLevelling GetLevellingData()
	{
		return m_levelling;
	}

	public GameDataPlayer GetPlayerData()
	{
		return m_player;
	}

	public KnightState GetActiveKnightState()
	{
		return m_activeKnight;
	}

	public ChallengeDef GetSelectedChallenge()
	{
		return m_selectedChallenge;
	}

	/// <summary>
	/// The knight the player owns first; its level is the player's.
	/// </summary>
	public KnightState GetMainKnightState()
	{
		m_activeKnight.Level = m_player.GetCurrentLevel();
		return m_activeKnight;
	}

	public GameDataConsumables GetConsumables()
	{
		return m_consumables;
	}

	public GameDataAdvertising GetAdvertisingData()
	{
		return m_advertising;
	}

	public QuestSystem GetQuestSystem()
	{
		return m_questSystem;
	}

	public PeriodicChallengeCollection GetPeriodicChallenges()
	{
		return m_periodicChallenges;
	}

	public bool IsFeatureUnlocked(FeatureAccess feature)
	{
		switch (feature)
		{
			case FeatureAccess.DailyChallenge:
				return m_player.GetCurrentLevel() >= c_iDailyChallengeUnlockLevel;
		}
		return true;
	}

	public Inventory GetInventory()
	{
		return m_inventory;
	}

	public ItemGenerator GetItemGenerator()
	{
		return m_itemGenerator;
	}

	public UnlockDefs GetUnlockDefs()
	{
		return m_unlockDefs;
	}

	private void LoadOwnState(PTKeyValueStore kvs)
	{
		AutoLoadoutEnabled = kvs.GetBool("Debug.AutoLoadout", false);
		WargearCheatButtonsEnabled = kvs.GetBool("Debug.WargearCheats", false);
		InterventionsDisabled = kvs.GetBool("Debug.InterventionsDisabled", false);
		HideHUD = kvs.GetBool("Debug.HideHUD", false);
		MeleeDebugTextEnabled = kvs.GetBool("Debug.MeleeDebugText", false);
		PatrolUnitDespawnAssertEnabled = kvs.GetBool("Debug.PatrolUnitDespawnAssert", false);
		ShowFPS = kvs.GetBool("Debug.ShowFPS", false);
		FakeMissionsEnabled = kvs.GetBool("Debug.FakeMissions", false);
		ShowGameplaySafezone = kvs.GetBool("Debug.ShowGameplaySafezone", false);
		m_iNewVersionNotified = kvs.GetInt("NewVersionNotified", 0);
		m_bPatrolNotificationShown = kvs.GetBool("PatrolNotificationShown", false);
		foreach (LevelDef level in m_levels.Levels)
		{
			level.Unlocked = kvs.GetBool("Level." + level.ID + ".Unlocked", level.UnlockedByDefault);
			level.ChallengesUnlocked = kvs.GetBool("Level." + level.ID + ".ChallengesUnlocked", false);
		}
	}

	private void SaveOwnState(PTKeyValueStore kvs)
	{
		kvs.SetBool("Debug.AutoLoadout", AutoLoadoutEnabled);
		kvs.SetBool("Debug.WargearCheats", WargearCheatButtonsEnabled);
		kvs.SetBool("Debug.InterventionsDisabled", InterventionsDisabled);
		kvs.SetBool("Debug.HideHUD", HideHUD);
		kvs.SetBool("Debug.MeleeDebugText", MeleeDebugTextEnabled);
		kvs.SetBool("Debug.PatrolUnitDespawnAssert", PatrolUnitDespawnAssertEnabled);
		kvs.SetBool("Debug.ShowFPS", ShowFPS);
		kvs.SetBool("Debug.FakeMissions", FakeMissionsEnabled);
		kvs.SetBool("Debug.ShowGameplaySafezone", ShowGameplaySafezone);
		kvs.SetInt("NewVersionNotified", m_iNewVersionNotified);
		kvs.SetBool("PatrolNotificationShown", m_bPatrolNotificationShown);
		foreach (LevelDef level in m_levels.Levels)
		{
			kvs.SetBool("Level." + level.ID + ".Unlocked", level.Unlocked);
			kvs.SetBool("Level." + level.ID + ".ChallengesUnlocked", level.ChallengesUnlocked);
		}
	}

	public GameDataNotifications GetNotifications()
	{
		return m_notifications;
	}

	/// <summary>
	/// True when the server settings name a newer version (as PTVersionNumber.ToInt gives it)
	/// than this build and the player has not been told of it yet.
	/// </summary>
	public bool NewVersionNotificationRequired()
	{
		int latest = ServerSettingsInterface.GetInstance().GetInt("LatestVersion", 0);
		return latest > PTVersionNumber.GetCurrentVersionNumber().ToInt() && latest != m_iNewVersionNotified;
	}

	public void NewVersionNotificationDone()
	{
		m_iNewVersionNotified = ServerSettingsInterface.GetInstance().GetInt("LatestVersion", 0);
		RequestSaveGame();
	}

	/// <summary>
	/// Tells the player once that patrols are open, when they reach the patrols' level.
	/// </summary>
	public void DoPatrolSoftNotificationIfNeeded()
	{
		if (!m_bPatrolNotificationShown && m_player.GetCurrentLevel() >= c_iPatrolUnlockLevel)
		{
			m_bPatrolNotificationShown = true;
			m_notifications.DoSoftNotificationRequest(GameDataNotifications.SoftNotificationMessage.Patrol);
			RequestSaveGame();
		}
	}

	/// <summary>
	/// Starts the game over with the prologue as the next mission.
	/// </summary>
	public void BeginPrologue()
	{
		m_settings.PrologueDone = false;
		RequestSaveGame();
	}

	public int GetNumLevels()
	{
		return m_levels.Levels.Count;
	}

	public LevelDef GetLevel(int index)
	{
		return m_levels.Levels[index];
	}

	/// <summary>
	/// The mission with that id, or null.
	/// </summary>
	public LevelDef GetLevelByID(string id)
	{
		return m_levels.Levels.Find(level => level.ID == id);
	}

	/// <summary>
	/// The IAP catalogue.
	/// </summary>
	public FreebladeIAPs IAPCollection
	{
		get { return m_IAPCollection; }
	}

	public PTCloudSaveKeyValueStore GetSaveData()
	{
		return m_saveData;
	}

	public int GetSaveVersion()
	{
		return c_iSaveVersion;
	}

	public bool IsPrologueDone()
	{
		return m_settings.PrologueDone;
	}

	/// <summary>
	/// Settles a conflict with the cloud copy: the cloud copy is loaded in place of the local save,
	/// or the local save is kept; either way the result is saved, and the cloud copy is dropped and
	/// not offered again.
	/// </summary>
	public void OnSetUseCloudData(bool bUseCloud)
	{
		PTKeyValueStore cloud = m_saveData.GetCloudData();
		if (bUseCloud && cloud != null)
		{
			m_saveData.ReadText(cloud.ToText());
			CallHandlers(m_loadHandlers);
		}
		m_saveData.SetCloudDataDecided();
		SaveGameNow();
	}

	/// <summary>
	/// Reads the save file, or starts from defaults when there is none, and hands it to every load
	/// handler.
	/// </summary>
	public void LoadSaveGame()
	{
		string path = GetSaveFilePath();
		m_saveData = new PTCloudSaveKeyValueStore();
		if (File.Exists(path))
		{
			m_saveData.ReadText(File.ReadAllText(path));
		}
		Debug.Log(File.Exists(path) ? "GameData: save loaded" : "GameData: no save yet, starting from defaults");
		CallHandlers(m_loadHandlers);
	}

	private void CallHandlers(List<SaveGameHandler> handlers)
	{
		foreach (SaveGameHandler handler in handlers.ToArray())
		{
			handler(m_saveData);
		}
	}

	/// <summary>
	/// Marks a save due; it is written at the end of the frame.
	/// </summary>
	public void RequestSaveGame()
	{
		m_bSaveRequested = true;
	}

	public void SaveGameNow()
	{
		m_bSaveRequested = false;
		CallHandlers(m_saveHandlers);
		m_saveData.SetInt("SaveVersion", c_iSaveVersion);
		m_saveData.SetString("DeviceName", SystemInfo.deviceName);
		m_saveData.SetLastSuccessfulSave();
		File.WriteAllText(GetSaveFilePath(), m_saveData.ToText());
	}

	/// <summary>
	/// The end-of-frame pump: writes a requested save.
	/// </summary>
	public void Update()
	{
		m_periodicChallenges.RefreshPeriodicChallengesIfNeeded();
		if (m_bSaveRequested)
		{
			SaveGameNow();
		}
	}

	/// <summary>
	/// Drops the save: every load handler is given an empty store, then that is written.
	/// </summary>
	public void ResetToDefaults()
	{
		m_saveData = new PTCloudSaveKeyValueStore();
		CallHandlers(m_loadHandlers);
		SaveGameNow();
	}
}
