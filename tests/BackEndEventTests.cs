using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class BackEndEventTests : TestScene
{
	readonly List<string> m_log = new List<string>();

	public BackEndEventTests()
	{
		Application.logMessageReceived += (text, stack, type) => m_log.Add(text);
	}

	[Fact]
	public void EnteringHomeGrantsAPendingRewardOnceAndClaimsItWithoutBackEndFailures()
	{
		BootFrontEnd();
		EngineHost.Frames(2, 0.1f);
		string player = BackEnd.GetInstance().GetUserID();
		GSServer.PendingRewards[player] = new List<GSData> { new GSObject("Reward").AddString("rewardId", "r1").AddString("currency", "Hard").AddNumber("amount", 30) };
		for (int i = 0; i < 2; i++)
		{
			PTUIScreenManager.ActivateScreen("Home", PTUIScreenActivate.Normal, true);
			EngineHost.Frames(3, 0.1f);
		}
		Assert.Equal(30, GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Hard));
		Assert.Empty(GSServer.PendingRewards[player]);
		Assert.DoesNotContain(m_log, line => line.StartsWith("BackEnd:") && line.EndsWith("failed"));
	}

	[Fact]
	public void ARenameReachesTheServersDisplayName()
	{
		BootFrontEnd();
		EngineHost.Frames(2, 0.1f);
		UIScreen_EnterName.SetIsRenaming();
		PTUIScreenManager.ActivateScreen("EnterName", PTUIScreenActivate.Normal, true);
		UIScreen_EnterName screen = (UIScreen_EnterName)PTUIScreenManager.GetInstance().GetCurrentScreen();
		screen.transform.Find("NameInput").GetComponent<KnightNameInput>().OnEndEdit("Sir Renamed");
		screen.AcceptRename();
		EngineHost.Frames(3, 0.1f);
		Assert.NotEqual("EnterName", PTUIScreenManager.GetInstance().GetCurrentScreen().GetName());
		Assert.Equal("Sir Renamed", GSServer.DisplayNames[BackEnd.GetInstance().GetUserID()]);
	}

	[Fact]
	public void PostingAScoreToAChallengeWithoutRewardsGivesARankAndNoTier()
	{
		long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		GSServer.PeriodicChallenges.Add(new Dictionary<string, object>
		{
			{ "challengeId", "daily" },
			{ "state", new Dictionary<string, object> { { "challengeIndex", 1L }, { "leaderboardId", "daily.number.day_1" }, { "startDate", now }, { "endDate", now + 86400000L }, { "active", true } } },
			{ "definition", new Dictionary<string, object> { { "retryCosts", new List<object> { 10L } } } },
		});
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "savegame.txt"), "Player.Level\t6\n");
		Boot();
		EngineHost.Frame(0.1f);
		GameDataPeriodicChallengeBase daily = GameData.GetInstance().GetPeriodicChallenges().GetPCByID("daily");
		ScoreData.GetInstance().AddScore(500);
		daily.OnChallengeEnded(true);
		Assert.Equal(1, daily.m_playerRank);
		Assert.Equal(-1, daily.GetLBRankTier());
	}
}
