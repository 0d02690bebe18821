using System;
using UnityEngine;

/// <summary>
/// The supply run: six reward slots with chances from the core values, won one at a time (a won
/// slot is not won again until the run resets), and a free run every SupplyRunInterval minutes.
/// The scene object holds the scanner and the dropsites the salvage team is sent to.
/// </summary>
public class SupplyRun : MonoBehaviour
{
	[SerializeField] private SupplyRunRewardDef[] m_rewardDefs = new SupplyRunRewardDef[0];
	[SerializeField] private SupplyRunScaner m_scaner;

	/// <summary>
	/// The free run is due: its timer has run out.
	/// </summary>
	public static bool IsFreeSalvageAvailable()
	{
		return GetLeftTime() == TimeSpan.Zero;
	}

	public static TimeSpan GetLeftTime()
	{
		DateTime next = GameData.GetInstance().GetPlayerData().GetNextFreeSupplyRun();
		DateTime now = PTAntiCheatTime.GetDeviceDateTimeUTC();
		return (next > now) ? next - now : TimeSpan.Zero;
	}

	public static bool IsCollectedAllRewards()
	{
		return Array.TrueForAll(GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected(), claimed => claimed);
	}

	/// <summary>
	/// The run can start afresh once the free run is due again and something was won.
	/// </summary>
	public static bool CanReset()
	{
		return IsFreeSalvageAvailable() && Array.Exists(GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected(), claimed => claimed);
	}

	/// <summary>
	/// Every slot can be won again, with a new seed for the picked items.
	/// </summary>
	public void Reset()
	{
		GameData.GetInstance().GetPlayerData().ResetSupplyRun(UnityEngine.Random.Range(0, int.MaxValue));
		GameData.GetInstance().RequestSaveGame();
	}

	public void SetNextFreeSalvage()
	{
		GameData.GetInstance().GetPlayerData().SetNextFreeSupplyRun(PTAntiCheatTime.GetDeviceDateTimeUTC().AddMinutes(CoreValues.Get().SupplyRunInterval));
	}

	public void HideDropsites()
	{
		foreach (GameObject dropsite in GetDropsites())
		{
			dropsite.SetActive(false);
		}
	}

	public GameObject[] GetDropsites()
	{
		SupplyRunDropsite[] dropsites = GetComponentsInChildren<SupplyRunDropsite>(true);
		return Array.ConvertAll(dropsites, dropsite => dropsite.gameObject);
	}

	public void StartScanning()
	{
		m_scaner.gameObject.SetActive(true);
		m_scaner.StartScan();
	}

	public SupplyRunScaner GetScaner()
	{
		return m_scaner;
	}

	/// <summary>
	/// The reward of a slot; a seed of -1 takes the slot's first item, another seed picks one.
	/// </summary>
	public RewardInstance GetReward(int slot, int seed)
	{
		SupplyRunRewardDef def = m_rewardDefs[slot];
		def.m_weight = CoreValues.Get().SupplyRunChances[slot];
		string itemName = null;
		if (def.m_itemNames.Count > 0)
		{
			itemName = def.m_itemNames[(seed < 0) ? 0 : new System.Random(seed).Next(def.m_itemNames.Count)];
		}
		return new RewardInstance(def, itemName);
	}

	/// <summary>
	/// The summed weight of the slots not yet won.
	/// </summary>
	public float GetRewardsTotalWeight(UISupplyRunReward[] rewards)
	{
		bool[] claimed = GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected();
		float total = 0.0f;
		for (int i = 0; i < rewards.Length; i++)
		{
			if (!claimed[i])
			{
				total += rewards[i].RewardInstance.GetRewardDef().GetWeight();
			}
		}
		return total;
	}

	/// <summary>
	/// The chance in per cent.
	/// </summary>
	public float GetChanceOfGettingItem(float weight, float totalWeight)
	{
		return (totalWeight > 0.0f) ? weight / totalWeight * 100.0f : 0.0f;
	}

	/// <summary>
	/// A slot picked by weight among those not yet won.
	/// </summary>
	public int GetRandomRewardIndex(RewardInstance[] rewards)
	{
		bool[] claimed = GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected();
		float[] weights = new float[rewards.Length];
		for (int i = 0; i < rewards.Length; i++)
		{
			weights[i] = claimed[i] ? 0.0f : rewards[i].GetRewardDef().GetWeight();
		}
		return PTProbability.Random(weights);
	}
}
