using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Rewards the server holds for the player (gifts, compensation): fetched from the back end and
/// handed out one at a time, each claimed on the server as it is granted.
/// </summary>
public class ServerRewardManager
{
	private static ServerRewardManager s_instance;

	private List<GSData> m_pendingRewards = new List<GSData>();

	public static ServerRewardManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new ServerRewardManager();
		}
		return s_instance;
	}

	public bool BusyAwardingRewards { get; private set; }

	public void RefreshServerRewards()
	{
		BackEnd.GetInstance().RequestPendingRewards(rewards => m_pendingRewards = rewards ?? new List<GSData>());
	}

	public int GetPendingRewardDataCount()
	{
		return m_pendingRewards.Count;
	}

	/// <summary>
	/// Grants the next reward's currency, claims it on the server and tells the player.
	/// </summary>
	public void StartRewardingProcessNextPendingAward()
	{
		BusyAwardingRewards = true;
		GSData reward = m_pendingRewards[0];
		m_pendingRewards.RemoveAt(0);
		ECurrencyType currency = reward.GetString("currency") == "Hard" ? ECurrencyType.Hard : ECurrencyType.Soft;
		int amount = (int)(reward.GetLong("amount") ?? 0);
		GameData.GetInstance().GetPlayerData().AddCurrency(amount, currency);
		GameData.GetInstance().RequestSaveGame();
		BackEnd.GetInstance().ClaimReward(reward.GetString("rewardId"));
		GameData.GetInstance().GetNotifications().ShowSoftNotification(GameText.Get("STR_SERVER_REWARD_TITLE"), GameText.GetCurrencyString(currency, amount));
		Debug.Log("ServerRewardManager: granted " + amount + " " + currency);
		BusyAwardingRewards = false;
	}
}
