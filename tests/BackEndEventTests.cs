using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class BackEndEventTests : TestScene
{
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
