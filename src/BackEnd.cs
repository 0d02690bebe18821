using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

/// <summary>
/// The game's server (GameSparks): signs in with the device, and with Google once Play Games is
/// signed in.
/// </summary>
public class BackEnd
{
	private static BackEnd s_instance;

	private string m_userID = string.Empty;
	private string m_sentDisplayName = string.Empty;
	private System.TimeSpan m_serverTimeOffset = System.TimeSpan.Zero;
	private bool m_bSyncedTimeValid = false;

	public static BackEnd GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new BackEnd();
		}
		return s_instance;
	}

	public bool IsGameSparksLoggedIn { get; private set; }

	public string GetUserID()
	{
		return m_userID;
	}

	public void Login()
	{
		new DeviceConnectRequestWithCustomDeviceID()
			.setParam("deviceId", SystemInfo.deviceUniqueIdentifier)
			.setParam("displayName", GameData.GetInstance().GetPlayerData().GetKnightName())
			.Send(OnAuthenticated);
	}

	/// <summary>
	/// Signs in with the Play Games server auth code.
	/// </summary>
	public void LoginWithGoogle()
	{
		PTGPGServicesManager.GetInstance().RequestServerAuthCode((bool success, string code) =>
		{
			if (success)
			{
				new GoogleConnectRequest().setParam("code", code).Send(OnAuthenticated);
			}
		});
	}

	/// <summary>
	/// Signs in again when the server is not signed in (bForce: always).
	/// </summary>
	public void UpdateBackEndSupported(bool bForce, bool bSilent)
	{
		if (bForce || !IsGameSparksLoggedIn)
		{
			Login();
		}
	}

	/// <summary>
	/// Sends the knight's name when it differs from the one last sent (bForce: always).
	/// </summary>
	public void CheckForUserNameUpdate(bool bForce)
	{
		string name = GameData.GetInstance().GetPlayerData().GetKnightName();
		if (IsGameSparksLoggedIn && (bForce || name != m_sentDisplayName))
		{
			SendEvent("SET_DISPLAY_NAME", "displayName", name, response => m_sentDisplayName = name);
		}
	}

	public void TestGetFriends()
	{
		SendEvent("GET_FRIENDS", null, null, response => Debug.Log("BackEnd: friends " + (response.ScriptData != null ? response.ScriptData.GetString("friends") : "none")));
	}

	public void MarkTestEventCompleted()
	{
		SendEvent("TEST_EVENT_COMPLETED", null, null, null);
	}

	/// <summary>
	/// The rewards the server holds for the player: each with its id, currency and amount.
	/// </summary>
	public void RequestPendingRewards(System.Action<System.Collections.Generic.List<GameSparks.Core.GSData>> onRewards)
	{
		SendEvent("GET_PENDING_REWARDS", null, null, response => onRewards(response.ScriptData != null ? response.ScriptData.GetGSDataList("rewards") : new System.Collections.Generic.List<GameSparks.Core.GSData>()));
	}

	public void ClaimReward(string rewardID)
	{
		SendEvent("CLAIM_REWARD", "rewardId", rewardID, null);
	}

	/// <summary>
	/// The server's time has been heard since signing in.
	/// </summary>
	public bool IsSyncedTimeValid()
	{
		return m_bSyncedTimeValid;
	}

	/// <summary>
	/// The device's clock moved to the server's.
	/// </summary>
	public System.DateTime GetCurrentSyncedUTCTime()
	{
		return PTAntiCheatTime.GetDeviceDateTimeUTC() + m_serverTimeOffset;
	}

	/// <summary>
	/// The periodic challenges running now, each in the back end's form (a dictionary).
	/// </summary>
	public void GetAllAvailablePeriodicChallenges(System.Action<System.Collections.Generic.List<object>> onReceived)
	{
		SendEvent("GET_PERIODIC_CHALLENGES", null, null, response => onReceived((System.Collections.Generic.List<object>)response.ScriptData.BaseData["challenges"]));
	}

	/// <summary>
	/// Posts a score to a challenge run's leaderboard (unless it is -1) and hears the player's
	/// score, rank, reward tier and the number of players ranked.
	/// </summary>
	public void RequestPeriodicChallengeRankAndTierAndParticipantCountAndOptionallyPostScore(string challengeID, int challengeIndex, System.Action<int, int, int, int> onSuccess, int score)
	{
		LogEventRequest request = new LogEventRequest().SetEventKey("PC_RANK")
			.SetEventAttribute("challengeId", challengeID)
			.SetEventAttribute("challengeIndex", challengeIndex)
			.SetEventAttribute("score", score);
		Send(request, "PC_RANK", response =>
		{
			GameSparks.Core.GSData data = response.ScriptData;
			onSuccess((int)data.GetLong("score").Value, (int)data.GetLong("rank").Value, (int)data.GetLong("tier").Value, (int)data.GetLong("count").Value);
		});
	}

	/// <summary>
	/// Sends a cloud-code event; the handler hears only answers without errors.
	/// </summary>
	private void SendEvent(string eventKey, string attribute, string value, System.Action<LogEventResponse> onResponse)
	{
		LogEventRequest request = new LogEventRequest().SetEventKey(eventKey);
		if (attribute != null)
		{
			request.SetEventAttribute(attribute, value);
		}
		Send(request, eventKey, onResponse);
	}

	private void Send(LogEventRequest request, string eventKey, System.Action<LogEventResponse> onResponse)
	{
		request.Send(response =>
		{
			if (response.HasErrors)
			{
				Debug.LogWarning("BackEnd: " + eventKey + " failed");
			}
			else if (onResponse != null)
			{
				onResponse(response);
			}
		});
	}

	private void OnAuthenticated(AuthenticationResponse response)
	{
		if (response.HasErrors)
		{
			Debug.LogWarning("BackEnd: sign-in failed");
			return;
		}
		m_userID = response.UserId;
		IsGameSparksLoggedIn = true;
		Debug.Log("BackEnd: signed in as " + m_userID);
		SendEvent("GET_SERVER_TIME", null, null, timeResponse =>
		{
			System.DateTime serverTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(timeResponse.ScriptData.GetLong("serverTime").Value);
			m_serverTimeOffset = serverTime - PTAntiCheatTime.GetDeviceDateTimeUTC();
			m_bSyncedTimeValid = true;
		});
	}
}
