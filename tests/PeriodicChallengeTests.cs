/*
 * These tests cover the periodic challenge collection. Challenge definitions are placed on
 * GSServer, a level 6 save with counters for the "daily" id is written, and the game is booted.
 * The challenge objects are then driven directly, to check their counters, entry rules, attempt
 * costs, leaderboard results, saving and formatted text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class PeriodicChallengeTests : TestScene
{
	/// <summary>A challenge run on the server, played with a special level 12 epic knight.</summary>
	static Dictionary<string, object> Challenge(string id, long index, double hoursAgo, double endsInHours, long minLevel)
	{
		// The start and end dates are Unix milliseconds relative to now; for example, hoursAgo 1
		// and endsInHours 23 give a challenge that is currently running. The leaderboard id and
		// history share one date-form event name. The challenge allows one advert attempt, and
		// paid retries cost 10 and then 20.
		return new Dictionary<string, object>
		{
			{ "challengeId", id },
			{ "state", new Dictionary<string, object> { { "challengeIndex", index }, { "leaderboardId", id + ".date.13122026" }, { "startDate", DateTimeOffset.UtcNow.AddHours(-hoursAgo).ToUnixTimeMilliseconds() }, { "endDate", DateTimeOffset.UtcNow.AddHours(endsInHours).ToUnixTimeMilliseconds() }, { "active", true }, { "history", new List<object> { id + ".date.13122026" } } } },
			{ "knight", new Dictionary<string, object> { { "usePlayerKnight", false }, { "level", 12L }, { "quality", "Epic" }, { "gun", "GatlingCannon" }, { "cannon", "ThermalCannon" } } },
			{ "definition", new Dictionary<string, object> { { "minLevel", minLevel }, { "retryCosts", new List<object> { 10L, 20L } }, { "retryAttemptsWithAdvert", 1L } } },
			{ "rewards", new Dictionary<string, object> { { "tiers", new List<object> { 10.0, 50.0, 100.0 } } } },
		};
	}

	/// <summary>
	/// The collection is filled by BootWithChallenges and read by each test afterwards.
	/// </summary>
	PeriodicChallengeCollection m_challenges;

	/// <summary>A level 6 player (the challenges are open from 5) with saved counters for "daily".</summary>
	void BootWithChallenges(params Dictionary<string, object>[] challenges)
	{
		// The challenges must be on the server before Boot, because the refresh made during boot
		// is what creates them.
		GSServer.PeriodicChallenges.AddRange(challenges);
		Directory.CreateDirectory(Application.persistentDataPath);
		// The counters are saved under the "daily" prefix, so only the challenge with that id
		// picks them up.
		File.WriteAllText(SavePath, "Player.Level\t6\ndaily.LastIndexAvailable\t3\ndaily.AttemptCount\t2\ndaily.HardAttemptCount\t1\n");
		Boot();
		EngineHost.Frame(0.1f);
		m_challenges = GameData.GetInstance().GetPeriodicChallenges();
	}

	[Fact]
	public void ARefreshMakesOneChallengePerIdWithItsSavedCountersAndSpecialKnight()
	{
		BootWithChallenges(Challenge("daily", 3, 1, 23, 1), Challenge("weekly", 1, 24, 72, 1));
		Assert.Equal(2, m_challenges.ChallengeCount());
		GameDataPeriodicChallengeBase daily = m_challenges.GetPCByID("daily");
		Assert.Equal(2, daily.AttemptCount);
		Assert.Equal(1, daily.HardCurrencyAttemptCount);
		Assert.Equal(0, m_challenges.GetPCByID("weekly").AttemptCount);
		// The challenge knight is a level 12 epic with a gun and a cannon, so its gear score is
		// twice that of one such item. Giving the knight its gear adds nothing to the player's
		// inventory.
		Assert.Equal(2 * InventoryItem.CalcGearScore(12, ItemQuality.Epic), daily.GetKnightState().CalcTotalGearScore());
		Assert.Empty(GameData.GetInstance().GetInventory().GetItems());
		Assert.Equal(1, m_challenges.GetNumAvailableUnplayedEvents());
	}

	[Fact]
	public void EntryNeedsTheDatesAndLevelAndEachAttemptIsPaidByTheNextCostOrAnAdvertUntilCostsReset()
	{
		BootWithChallenges(Challenge("daily", 3, 1, 23, 1), Challenge("ended", 1, 24, -1, 1));
		GameDataPeriodicChallengeBase daily = m_challenges.GetPCByID("daily");
		Assert.True(daily.IsChallengeEnterable());
		// "ended" closed an hour ago, so it cannot be entered even though it is marked active.
		Assert.False(m_challenges.GetPCByID("ended").IsChallengeEnterable());

		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		player.AddCurrency(100, ECurrencyType.Hard);
		daily.OnPeriodicChallengeLevelLoaded();
		daily.OnPeriodicChallengeLevelLoaded();
		// With a saved paid-attempt count of 1, each of the two loads costs the second price, 20.
		// So 100 drops to 60, and the attempt count goes from 2 to 4.
		Assert.Equal(60, player.GetCurrency(ECurrencyType.Hard));
		Assert.True(daily.IsAdvertAttemptAvailable());
		// The one advert attempt is used for free. Hard currency stays at 60 and the attempt count
		// reaches 5.
		daily.SetWatchedAdvertForAttempt();
		daily.OnPeriodicChallengeLevelLoaded();
		Assert.Equal(60, player.GetCurrency(ECurrencyType.Hard));
		Assert.False(daily.IsAdvertAttemptAvailable());
		Assert.Equal(5, daily.AttemptCount);

		// A cost reset time in the past makes the refresh clear the paid count and the advert use,
		// keep the attempt count, and set a new reset time in the future.
		daily.NextTimeResetCosts = DateTime.UtcNow.AddMinutes(-1);
		m_challenges.RefreshWithAllAvailablePeriodicChallenges();
		Assert.Equal(0, daily.HardCurrencyAttemptCount);
		Assert.True(daily.IsAdvertAttemptAvailable());
		Assert.Equal(5, daily.AttemptCount);
		Assert.True(daily.NextTimeResetCosts > DateTime.UtcNow);

		((Dictionary<string, object>)GSServer.PeriodicChallenges[0]["state"])["challengeIndex"] = 4L;
		m_challenges.RefreshWithAllAvailablePeriodicChallenges();
		Assert.Equal(0, daily.AttemptCount);
	}

	[Fact]
	public void AnEndedChallengePostsItsScoreHearsRankTierAndCountAndCountsTheQuestEventAndOneWithoutRewardsHasNoTier()
	{
		Dictionary<string, object> plain = Challenge("plain", 1, 1, 23, 1);
		plain.Remove("rewards");
		BootWithChallenges(Challenge("daily", 3, 1, 23, 1), plain);
		// The leaderboard key is the challenge id and index. With rivals at 900, 100 and 300, a
		// score of 500 ranks second of four, which gives tier 1.
		GSServer.Leaderboards["daily.3"] = new Dictionary<string, long> { { "rival-1", 900 }, { "rival-2", 100 }, { "rival-3", 300 } };
		GameDataPeriodicChallengeBase daily = m_challenges.GetPCByID("daily");
		ScoreData.GetInstance().AddScore(500);
		daily.OnChallengeEnded(true);
		Assert.True(daily.ScorePosted);
		Assert.Equal(500, daily.m_playerScore);
		Assert.Equal(2, daily.m_playerRank);
		Assert.Equal(1, daily.GetLBRankTier());
		Assert.Equal(4, daily.m_totalRanked);
		Assert.Equal(1, GameData.GetInstance().GetQuestSystem().GetEventCount(EQuestEvent.PeriodicChallenge));
		Assert.True(daily.WasRecentlyEntered());

		GameDataPeriodicChallengeBase withoutRewards = m_challenges.GetPCByID("plain");
		// "plain" has no leaderboard entries, so its player ranks first. Because it has no rewards
		// section, GetLBRankTier returns -1.
		withoutRewards.OnChallengeEnded(true);
		Assert.Equal(1, withoutRewards.m_playerRank);
		Assert.Equal(-1, withoutRewards.GetLBRankTier());
	}

	[Fact]
	public void CountersSurviveASaveAndLoadAndTheTimeAndEventNamesRead()
	{
		BootWithChallenges(Challenge("daily", 3, 1, 23, 1), Challenge("weekly", 1, 24, 72, 1));
		GameDataPeriodicChallengeBase daily = m_challenges.GetPCByID("daily");
		daily.AdvertAttemptCount = 1;
		daily.RecentlyEnteredEvents = new List<string> { "daily.date.13122026" };
		GameData.GetInstance().SaveGameNow();
		// The values are cleared after saving, so the reload must bring back the saved ones.
		daily.AdvertAttemptCount = 0;
		daily.RecentlyEnteredEvents = new List<string>();
		GameData.GetInstance().LoadSaveGame();
		Assert.Equal(1, daily.AdvertAttemptCount);
		Assert.Equal(new[] { "daily.date.13122026" }, daily.RecentlyEnteredEvents);

		// Daily ends 23 hours after boot, so the clock shows 22 hours and 59 minutes. Weekly's 72
		// hours, less the time already passed, reads as "2 days".
		Assert.StartsWith("22:59:", daily.GetFormattedTimeRemaining());
		Assert.Equal("2 days", m_challenges.GetPCByID("weekly").GetFormattedTimeRemaining());
		// A date-form name is read as day, month and year, and passing true drops the "Event of"
		// prefix. A short date gives the error text, and a number-form name shows its digits.
		Assert.Equal("Event of " + new DateTime(2014, 7, 2).ToShortDateString(), daily.GetFormattedChallengeNumberOrDateString("pc.date.02072014"));
		Assert.Equal(new DateTime(2014, 7, 2).ToShortDateString(), daily.GetFormattedChallengeNumberOrDateString("pc.date.02072014", true));
		Assert.Equal("[Error parsing date!]", daily.GetFormattedChallengeNumberOrDateString("pc.date.2014"));
		Assert.Equal("Event #12", daily.GetFormattedChallengeNumberOrDateString("pc.number.week_12_b"));
	}

	[Fact]
	public void TheMainKnightHasThePlayersLevelForAChallengesMinimum()
	{
		BootWithChallenges(Challenge("daily", 3, 1, 23, 5));
		Assert.True(m_challenges.GetPCByID("daily").DoesPlayerMeetRequirements());
		// Reloading a level 4 save puts the player below the minimum level of 5 set for this
		// challenge.
		File.WriteAllText(SavePath, "Player.Level\t4\n");
		GameData.GetInstance().LoadSaveGame();
		Assert.False(m_challenges.GetPCByID("daily").DoesPlayerMeetRequirements());
	}
}
