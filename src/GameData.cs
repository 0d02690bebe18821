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

	private static GameData s_instance;

	private List<SaveGameHandler> m_loadHandlers = new List<SaveGameHandler>();
	private List<SaveGameHandler> m_saveHandlers = new List<SaveGameHandler>();
	private PTKeyValueStore m_saveData;
	private GameDataSettings m_settings = new GameDataSettings();
	private GameDataLevelling m_levelling = new GameDataLevelling();
	private GameDataPlayer m_player = new GameDataPlayer();
	private KnightState m_activeKnight = new KnightState();
	private ChallengeDef m_selectedChallenge = new ChallengeDef();
	private bool m_bSaveRequested = false;

	public static GameData GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Boot: a new GameData that reads the save file, or starts from defaults when there is none.
	/// </summary>
	public static void Init()
	{
		s_instance = new GameData();
		s_instance.RegisterSaveGameHandlers(s_instance.m_settings.Load, s_instance.m_settings.Save);
		s_instance.LoadSaveGame();
	}

	private static string GetSaveFilePath()
	{
		return Path.Combine(Application.persistentDataPath, SaveFileName);
	}

	/// <summary>
	/// A handler registered after the save was read is given the loaded data at once.
	/// </summary>
	public void RegisterSaveGameHandlers(SaveGameHandler load, SaveGameHandler save)
	{
		m_loadHandlers.Add(load);
		m_saveHandlers.Add(save);
		if (m_saveData != null)
		{
			load(m_saveData);
		}
	}

	public GameDataSettings GetSettings()
	{
		return m_settings;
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

	public PTKeyValueStore GetSaveData()
	{
		return m_saveData;
	}

	private void LoadSaveGame()
	{
		string path = GetSaveFilePath();
		m_saveData = File.Exists(path) ? PTKeyValueStore.FromText(File.ReadAllText(path)) : new PTKeyValueStore();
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
		File.WriteAllText(GetSaveFilePath(), m_saveData.ToText());
	}

	/// <summary>
	/// The end-of-frame pump: writes a requested save.
	/// </summary>
	public void Update()
	{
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
		m_saveData = new PTKeyValueStore();
		CallHandlers(m_loadHandlers);
		SaveGameNow();
	}
}
