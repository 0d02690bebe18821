/*
 * Holds the player's level, currencies, tokens, medals and supply-run state as fields. GameData's
 * registered Load and Save handlers copy these fields to and from the key-value store under
 * "Player." keys. Spending goes through SubtractCurrency, which checks the balance before it calls
 * AddCurrency with a negative amount. The knight-name, name-entry and sign-in-cancel setters
 * request a save from GameData themselves. The other setters and adders leave saving to whatever
 * next requests or forces it.
 */
using System;

/// <summary>
/// The player's part of the save: level, currencies and loyalty tokens, and the combat stats.
/// </summary>
public class GameDataPlayer
{
	/// <summary>
	/// Neither this class's Load nor its Save touches the stats, so they are not kept in the save
	/// through this class.
	/// </summary>
	private PlayerStats m_stats = new PlayerStats();
	private int m_iLevel = 1;
	private int m_iXP = 0;
	private int m_iSoftCurrency = 0;
	private int m_iHardCurrency = 0;
	private int m_iVIPTokens = 0;
	private string m_knightName = string.Empty;
	private bool m_bHasEverCancelledGPGSLogin = false;
	private bool m_bDoneNameEntry = false;
	/// <summary>
	/// The fake medal fields are not in Load or Save, so they keep their initial values until the
	/// development setter changes them in the running game.
	/// </summary>
	private bool m_bUseFakeMedalCounts = false;
	private int m_iFakeCampaignMedals = 0;
	private int m_iFakePatrolMedals = 0;
	private int m_iPatrolMedals = 0;
	private int m_iSalvageSpinCostIndex = 0;
	private bool m_bUsedSupplyRunBefore = false;
	/// <summary>
	/// Six slots. Load and Save loop over the array's length, which gives the keys
	/// Player.SupplyRunReward0 to Player.SupplyRunReward5.
	/// </summary>
	private bool[] m_supplyRunRewardCollected = new bool[6];
	private int m_iSupplyRunSeed = 0;
	/// <summary>
	/// DateTime.MinValue is the default both here and in Load, and it lies before any real time.
	/// </summary>
	private DateTime m_nextFreeSupplyRun = DateTime.MinValue;

	public int GetSalvageSpinCostIndex()
	{
		return m_iSalvageSpinCostIndex;
	}

	public void SetSalvageSpinCostIndex(int index)
	{
		m_iSalvageSpinCostIndex = index;
	}

	public bool HasUsedSupplyRunBefore()
	{
		return m_bUsedSupplyRunBefore;
	}

	/// <summary>
	/// The live array of the six slots: true for a slot won this run.
	/// </summary>
	public bool[] GetSupplyRunRewardCollected()
	{
		return m_supplyRunRewardCollected;
	}

	public int GetSupplyRunSeed()
	{
		return m_iSupplyRunSeed;
	}

	public DateTime GetNextFreeSupplyRun()
	{
		return m_nextFreeSupplyRun;
	}

	/// <summary>
	/// The free run is used: the next is due then.
	/// </summary>
	public void SetNextFreeSupplyRun(DateTime next)
	{
		m_nextFreeSupplyRun = next;
		// Scheduling the next free run is also what marks the supply run as used, so
		// HasUsedSupplyRunBefore stays false until this is first called.
		m_bUsedSupplyRunBefore = true;
	}

	public void ResetSupplyRun(int seed)
	{
		// Clears only the collected flags and sets the seed. The used flag and the next free time
		// are kept, and no save is requested.
		Array.Clear(m_supplyRunRewardCollected, 0, m_supplyRunRewardCollected.Length);
		m_iSupplyRunSeed = seed;
	}

	public void SetKnightName(string name)
	{
		m_knightName = name;
		GameData.GetInstance().RequestSaveGame();
	}

	public bool HasDoneNameEntry()
	{
		return m_bDoneNameEntry;
	}

	public void SetDoneNameEntry()
	{
		m_bDoneNameEntry = true;
		GameData.GetInstance().RequestSaveGame();
	}

	/// <summary>
	/// Development medal counts used in place of the real ones.
	/// </summary>
	public void SetUseFakeMedalCounts(bool bUseFake, int campaignMedals, int patrolMedals)
	{
		m_bUseFakeMedalCounts = bUseFake;
		m_iFakeCampaignMedals = campaignMedals;
		m_iFakePatrolMedals = patrolMedals;
	}

	public bool GetUseFakeMedalCount()
	{
		return m_bUseFakeMedalCounts;
	}

	public int GetFakeCampaignMedalCount()
	{
		return m_iFakeCampaignMedals;
	}

	public int GetNumPatrolMedals()
	{
		// Only the patrol count switches to its fake value here. The fake campaign count is read
		// separately through GetFakeCampaignMedalCount.
		return m_bUseFakeMedalCounts ? m_iFakePatrolMedals : m_iPatrolMedals;
	}

	public string GetKnightName()
	{
		return m_knightName;
	}

	/// <summary>
	/// Set once the player has cancelled a Play Games sign-in: it is not offered by itself again.
	/// </summary>
	public bool GetHasEverCancelledGPGSLogin()
	{
		return m_bHasEverCancelledGPGSLogin;
	}

	public void SetHasEverCancelledGPGSLogin(bool bCancelled)
	{
		m_bHasEverCancelledGPGSLogin = bCancelled;
		GameData.GetInstance().RequestSaveGame();
	}

	public PlayerStats GetStats()
	{
		return m_stats;
	}

	public int GetCurrentLevel()
	{
		return m_iLevel;
	}

	public int GetCurrentXP()
	{
		return m_iXP;
	}

	public int GetCurrency(ECurrencyType type)
	{
		// Any currency type other than Hard reads, and in AddCurrency changes, the soft balance.
		return (type == ECurrencyType.Hard) ? m_iHardCurrency : m_iSoftCurrency;
	}

	public void AddCurrency(int amount, ECurrencyType type)
	{
		if (type == ECurrencyType.Hard)
		{
			m_iHardCurrency += amount;
		}
		else
		{
			m_iSoftCurrency += amount;
		}
	}

	/// <summary>
	/// False, taking nothing, when the player has less than the amount.
	/// </summary>
	public bool SubtractCurrency(int amount, ECurrencyType type)
	{
		// Example: with 100 soft and an amount of 150, 100 < 150, so it returns false and the
		// balance stays 100. With an amount of 100 it pays and leaves 0.
		if (GetCurrency(type) < amount)
		{
			return false;
		}
		AddCurrency(-amount, type);
		return true;
	}

	public int GetVIPTokens()
	{
		return m_iVIPTokens;
	}

	public void AddVIPTokens(int count)
	{
		m_iVIPTokens += count;
	}

	public void Load(PTKeyValueStore kvs)
	{
		// Each default matches the field's initial value, so an empty store, as ResetToDefaults
		// supplies, gives a new player at level 1 with nothing owned.
		m_iLevel = kvs.GetInt("Player.Level", 1);
		m_iXP = kvs.GetInt("Player.XP", 0);
		// The currency keys keep their "m_" prefix. Changing any key string without also reading
		// the old one would load existing saves as defaults.
		m_iSoftCurrency = kvs.GetInt("Player.m_SoftCurrency", 0);
		m_iHardCurrency = kvs.GetInt("Player.m_HardCurrency", 0);
		m_iVIPTokens = kvs.GetInt("Player.VIPTokens", 0);
		m_knightName = kvs.GetString("Player.KnightName", string.Empty);
		m_bHasEverCancelledGPGSLogin = kvs.GetBool("Player.HasEverCancelledGPGSLogin", false);
		m_bDoneNameEntry = kvs.GetBool("Player.DoneNameEntry", false);
		m_iPatrolMedals = kvs.GetInt("Player.PatrolMedals", 0);
		m_iSalvageSpinCostIndex = kvs.GetInt("Player.SalvageSpinCostIndex", 0);
		m_bUsedSupplyRunBefore = kvs.GetBool("Player.UsedSupplyRun", false);
		m_iSupplyRunSeed = kvs.GetInt("Player.SupplyRunSeed", 0);
		m_nextFreeSupplyRun = kvs.GetDateTime("Player.NextFreeSupplyRun", DateTime.MinValue);
		for (int i = 0; i < m_supplyRunRewardCollected.Length; i++)
		{
			m_supplyRunRewardCollected[i] = kvs.GetBool("Player.SupplyRunReward" + i, false);
		}
	}

	/// <summary>
	/// Writes the same keys Load reads, so loading this output restores every saved field.
	/// </summary>
	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetInt("Player.Level", m_iLevel);
		kvs.SetInt("Player.XP", m_iXP);
		kvs.SetInt("Player.m_SoftCurrency", m_iSoftCurrency);
		kvs.SetInt("Player.m_HardCurrency", m_iHardCurrency);
		kvs.SetInt("Player.VIPTokens", m_iVIPTokens);
		kvs.SetString("Player.KnightName", m_knightName);
		kvs.SetBool("Player.HasEverCancelledGPGSLogin", m_bHasEverCancelledGPGSLogin);
		kvs.SetBool("Player.DoneNameEntry", m_bDoneNameEntry);
		kvs.SetInt("Player.PatrolMedals", m_iPatrolMedals);
		kvs.SetInt("Player.SalvageSpinCostIndex", m_iSalvageSpinCostIndex);
		kvs.SetBool("Player.UsedSupplyRun", m_bUsedSupplyRunBefore);
		kvs.SetInt("Player.SupplyRunSeed", m_iSupplyRunSeed);
		kvs.SetDateTime("Player.NextFreeSupplyRun", m_nextFreeSupplyRun);
		for (int i = 0; i < m_supplyRunRewardCollected.Length; i++)
		{
			kvs.SetBool("Player.SupplyRunReward" + i, m_supplyRunRewardCollected[i]);
		}
	}
}
