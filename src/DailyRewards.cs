using System;
using UnityEngine;

/// <summary>
/// The daily login reward: the first trigger point of each UTC day moves to the next day of the
/// schedule and grants its reward. The day reached and the last day rewarded are kept in the save.
/// </summary>
public class DailyRewards
{
	private static DailyRewards s_instance;

	private int m_iDayIndex = 0;
	private DateTime m_lastRewardDate = DateTime.MinValue;

	public static DailyRewards GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new DailyRewards();
			GameData.GetInstance().RegisterSaveGameHandlers(s_instance.Load, s_instance.Save);
		}
		return s_instance;
	}

	public int GetDayIndex()
	{
		return m_iDayIndex;
	}

	public void OnHitTriggerPoint()
	{
		DateTime today = PTAntiCheatTime.GetDeviceDateTimeUTC().Date;
		if (today <= m_lastRewardDate)
		{
			return;
		}
		m_lastRewardDate = today;
		m_iDayIndex++;
		DailyRewardsDef def = (DailyRewardsDef)PTXmlResources.Instance.Find("DailyRewardsDef");
		PTDailyRewardsList.DailyRewardInfo reward = def.Rewards.GetTodaysReward(m_iDayIndex);
		string[] parts = reward.RewardID.Split(':');
		ECurrencyType currency = (ECurrencyType)Enum.Parse(typeof(ECurrencyType), parts[0]);
		GameData.GetInstance().GetPlayerData().AddCurrency(int.Parse(parts[1]), currency);
		GameData.GetInstance().RequestSaveGame();
		Debug.Log("DailyRewards: day " + m_iDayIndex + " gives " + reward.RewardID);
	}

	private void Load(PTKeyValueStore kvs)
	{
		m_iDayIndex = kvs.GetInt("DailyRewards.Day", 0);
		m_lastRewardDate = kvs.GetDateTime("DailyRewards.LastDate", DateTime.MinValue);
	}

	private void Save(PTKeyValueStore kvs)
	{
		kvs.SetInt("DailyRewards.Day", m_iDayIndex);
		kvs.SetDateTime("DailyRewards.LastDate", m_lastRewardDate);
	}
}
