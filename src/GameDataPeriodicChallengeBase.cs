/*
 * Tracks the player's state for each periodic challenge the backend offers and keeps it across
 * saves. PeriodicChallengeCollection asks the backend for all available challenges, at most once
 * every ten minutes when throttled. It wraps each one in a GameDataPeriodicChallengeBase keyed by
 * challenge ID, refreshes existing entries in place, loads saved counters for new ones, then
 * notifies subscribers. Each challenge object decides whether it can be entered, charges hard
 * currency or counts an advert for each attempt, and resets its counters when the challenge index
 * changes or the cost-reset time passes. It also builds the knight to use, and posts scores or
 * requests rank with a two-minute throttle. Save and Load store each challenge's counters in the
 * key-value store under its ID plus a suffix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class GameDataPeriodicChallengeBase
{
	/// <summary>
	/// Level gap at or above which ShouldWarnPlayerAboutLevel returns true.
	/// </summary>
	protected const int PLAYER_LEVEL_WARN_THRESHOLD = 15;
	/// <summary>
	/// Leaderboard IDs of runs that ended in success, pruned to those still in the challenge
	/// history and persisted by the collection.
	/// </summary>
	private List<string> m_recentlyEnteredEvents = new List<string>();

	/// <summary>
	/// Set by Init and replaced on every refresh; most members dereference it without a null check,
	/// so Init must run first.
	/// </summary>
	protected PeriodicChallengeData m_challengeData;
	protected Action<string> m_onPCRefreshed;

	public int Seed					{ get { return m_challengeData.m_ChallengeState.Seed; } }
	public int Level				{ get { return m_challengeData.m_ChallengeKnight.Level;} }
	public ItemQuality ItemQuality	{ get { return m_challengeData.m_ChallengeKnight.Quality;} }
	public string Livery			{ get { return m_challengeData.m_ChallengeKnight.Livery;} }

	/// <summary>
	/// Overwritten each time GetReplayCost runs.
	/// </summary>
	protected int m_replayCost = 20000;
	/// <summary>
	/// Either a separate knight built for this challenge, or the very instance from
	/// GetMainKnightState when the challenge uses the player's own knight.
	/// </summary>
	protected KnightState m_knightState = new KnightState();

	/// <summary>
	/// Earliest synced time at which another rank request may go out; the epoch default lets the
	/// first request through.
	/// </summary>
	private DateTime m_nextRankRefreshTime = s_defaultDate;
	private bool m_scorePosted = false;
	public int m_playerRank = -1;
	public int m_playerScore = 0; // This is for the UI display only and should not be used for rank/tier checking
	public int m_totalRanked = 0;
	/// <summary>
	/// Stays -1 until a rank response arrives through OnScorePostSuccess.
	/// </summary>
	public int m_rankTier = -1;


	
	protected static DateTime s_defaultDate = new DateTime(1970, 1, 1);
	/// <summary>
	/// Ten-minute window that isProcessingRewards applies after EndDate, and after StartDate of an
	/// auto-restarted challenge.
	/// </summary>
	protected static TimeSpan s_processingResultsTime = new TimeSpan(0, 10, 0);
	private static TimeSpan s_minTimeBetweenRankRefreshes = new TimeSpan(0,2,0);

	/// <summary>
	/// MinValue makes the first refresh treat the cost-reset time as already passed.
	/// </summary>
	private DateTime	m_nextTimeResetCosts = DateTime.MinValue;
	public bool ScorePosted { get { return m_scorePosted; } }

	/// <summary>
	/// Goes negative once synced time passes EndDate.
	/// </summary>
	public TimeSpan TimeRemaining { get {
		DateTime currentTime = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
		return m_challengeData.m_ChallengeState.EndDate.Subtract(currentTime);
		} }

	public int ChallengeIndex { get { return m_challengeData.m_ChallengeState.ChallengeIndex; } }
	public string LeaderboardID { get { return m_challengeData.m_ChallengeState.LeaderboardID; } }
	
	/// <summary>
	/// Init clears the counters even when the refresh inside did not, so a new object always starts
	/// from zero until the collection loads saved values.
	/// </summary>
	public void Init(PeriodicChallengeData pcData)
	{
		m_challengeData = pcData;
		RefreshPeriodicChallengeData(pcData);
		ResetProgress();
	}

	/// <summary>
	/// Clears only rank results and the rank throttle; attempt counters and m_scorePosted are kept.
	/// </summary>
	public void ResetRanksOnAccountChange()
	{
		m_playerScore = 0;
		m_playerRank = -1;
		m_totalRanked = 0;
		m_rankTier = -1;
		m_nextRankRefreshTime = s_defaultDate;
	}

	public string GetChallengeID()
	{
		return m_challengeData.m_challengeID;
	}

	public PeriodicChallengeData GetChallengeData()
	{
		return m_challengeData;
	}

	public int LastChallengeIndexAvailable
	{
		get { return m_lastChallengeIndexAvailable; }
		set { m_lastChallengeIndexAvailable = value; }
	}

	public DateTime NextTimeResetCosts
	{ 
		get { return m_nextTimeResetCosts; }
		set { m_nextTimeResetCosts = value; }
	}

	public int AttemptCount
	{
		get { return m_attemptCount; }
		set { m_attemptCount = value; }
	}

	public int HardCurrencyAttemptCount 
	{
		get { return m_hardCurrencyAttemptCount; }
		set { m_hardCurrencyAttemptCount = value; }
	}

	public int AdvertAttemptCount
	{
		get { return m_videoAdvertAttemptsCount; }
		set { m_videoAdvertAttemptsCount = value; }
	}

	public List<string> RecentlyEnteredEvents
	{
		get { return m_recentlyEnteredEvents; }
		set { m_recentlyEnteredEvents = value; }
	}

	public string GetFormattedTimeRemaining()
	{
		// Above 36 hours, whole days are shown, truncated: 50 hours gives TotalDays 2.08, so 2. At
		// or below 36 hours, hours, minutes and seconds are shown.
		if(TimeRemaining.TotalHours > 36)
		{
			return GameText.GetDays((int)TimeRemaining.TotalDays);
		}

		return GameText.GetHoursMinsSecs(TimeRemaining);
	}

	public bool ShouldWarnPlayerAboutLevel()
	{
		// Only applies when the player's own knight is used. For example, MaxLevel 40 and player
		// level 25 give a gap of 15, which triggers the warning.
		if(m_challengeData.m_ChallengeKnight.UsePlayerKnight)
		{
			int levelDifference = m_challengeData.m_ChallengeDef.MaxLevel - GameData.GetInstance().GetPlayerData().GetCurrentLevel();
			return levelDifference >= PLAYER_LEVEL_WARN_THRESHOLD;
		}

		return false;
	}

	public void RefreshPeriodicChallengeData(PeriodicChallengeData pcData)
	{
		// Both checks use the stored values from before this refresh. A new index resets every
		// counter and takes priority; otherwise a passed reset time clears only the cost counters.
		bool indexChanged = LastChallengeIndexAvailable != pcData.m_ChallengeState.ChallengeIndex;
		// Uses the device clock, while most other time checks here use the backend's synced time.
		bool challengeHalfDone = NextTimeResetCosts < PTAntiCheatTime.GetDeviceDateTimeUTC();
		m_challengeData = pcData;

		if(indexChanged)
		{
			ResetProgress();
			SetNextTimeResetCost();
		}
		else if(challengeHalfDone)
		{
			ResetCosts();
			SetNextTimeResetCost();
		}

		//set the save here since this will be what is coming back from the backend load of the save data
		m_lastChallengeIndexAvailable = pcData.m_ChallengeState.ChallengeIndex;

		// Rebuilt on every refresh so the knight follows the current seed, level and loadout.
		PopulateKnightState();
	}

	/// <summary>
	/// Steps forward from StartDate in fixed intervals until reaching the first point not earlier
	/// than device time. With a 24-hour interval and the device 50 hours past start, it tries 0, 24
	/// and 48, then stops at 72. It uses 2400 hours when no server settings object exists.
	/// </summary>
	public void SetNextTimeResetCost()
	{
		DateTime TimeToResetCosts = GetChallengeData().m_ChallengeState.StartDate;
		int hoursToAddToTime = 2400;
		if (null != ServerSettingsInterface.GetInstance())
		{
			hoursToAddToTime = ServerSettingsInterface.GetInstance().GetInt("PeriodicChallenge.CostResetEveryXHours", 2400);
		}

		while(TimeToResetCosts < PTAntiCheatTime.GetDeviceDateTimeUTC())
		{
			TimeToResetCosts = TimeToResetCosts.AddHours(hoursToAddToTime);
		}

		NextTimeResetCosts = TimeToResetCosts;
	}

	/// <summary>
	/// ResetCosts below keeps m_attemptCount, so after a cost reset the challenge still counts as
	/// played in GetNumAvailableUnplayedEvents.
	/// </summary>
	public void ResetProgress()
	{
		m_attemptCount = 0;
		m_hardCurrencyAttemptCount = 0;
		m_videoAdvertAttemptsCount = 0;
	}

	public void ResetCosts()
	{
		m_hardCurrencyAttemptCount = 0;
		m_videoAdvertAttemptsCount = 0;
	}

	/// <summary>
	/// Checks run in order: backend login, valid synced time, feature unlocked, state active, time
	/// not past EndDate, and rewards not being processed.
	/// </summary>
	public bool IsChallengeEnterable()
	{
		if(!BackEnd.GetInstance().IsGameSparksLoggedIn)
		{
			return false;
		}
		if(!BackEnd.GetInstance().IsSyncedTimeValid())
		{
			return false;
		}
		if(!GameData.GetInstance().IsFeatureUnlocked(GameData.FeatureAccess.DailyChallenge))
		{
			return false;
		}
		if(m_challengeData.m_ChallengeState.Active)
		{
			DateTime t = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
			if(t <= m_challengeData.m_ChallengeState.EndDate &&
			   !isProcessingRewards())
			{
				// Exactly at EndDate the earlier check passes, but zero seconds remain, so the
				// result is false.
				if(TimeRemaining.TotalSeconds > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void PopulateKnightState()
	{
		// Does nothing while no challenge data is set.
		if(m_challengeData != null)
		{
			if(!m_challengeData.m_ChallengeKnight.UsePlayerKnight)
			{
				// When the current knight is the shared main knight, a fresh instance is made so
				// the generated inventory and livery don't land on the player's own knight.
				if(m_knightState == GameData.GetInstance().GetMainKnightState())
				{
					m_knightState = new KnightState();
				}
				m_knightState.Level = m_challengeData.m_ChallengeKnight.Level;
				Inventory inventory = GameData.GetInstance().GetInventory();
				// The inventory is generated from the challenge knight definition, the seed and
				// the four-slot loadout, and written into m_knightState.
				inventory.GeneratePeriodicChallengeSpecialKnightInventory(m_challengeData.m_ChallengeKnight, m_challengeData.m_ChallengeState.Seed, GetWeaponLoadout(), m_knightState);
				m_knightState.ApplySpecialLivery(Livery);
			}
			else
			{
				m_knightState = GameData.GetInstance().GetMainKnightState();
			}
		}
	}

	public KnightState GetKnightState()
	{
		return m_knightState;
	}

	/// <summary>
	/// Walks the history from newest to oldest and accepts a match only for i up to maxEventsAgo,
	/// so the default checks the newest two. For history [a,b,c] and recent [b]: i=0 sees c with no
	/// match, then i=1 sees b and returns true.
	/// </summary>
	public bool WasRecentlyEntered(int maxEventsAgo = 1)
	{
		List<string> history = m_challengeData.m_ChallengeState.History;

		for (int i = 0; i < history.Count; ++i)
		{
			int historyIndex = history.Count - 1 - i;
			if (i <= maxEventsAgo && m_recentlyEnteredEvents.Contains(history[historyIndex]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps, in order, only entries still present in the history, and builds a new list, so any
	/// reference taken earlier from RecentlyEnteredEvents no longer reflects this object.
	/// </summary>
	public void RemoveOldEntriesFromRecentlyEnteredEvents()
	{
		List<string> oldEntries = m_recentlyEnteredEvents;
		m_recentlyEnteredEvents = new List<string>();
		List<string> history = m_challengeData.m_ChallengeState.History;
		for (int i = 0; i < oldEntries.Count; ++i)
		{
			if (history.Contains(oldEntries[i]))
			{
				m_recentlyEnteredEvents.Add(oldEntries[i]);
			}
		}
	}

	/// <summary>
	/// A failed run changes nothing here. On success it posts the score, starts the rank throttle,
	/// records the leaderboard ID once, prunes the list, and raises the quest event.
	/// </summary>
	public void OnChallengeEnded(bool bSuccess)
	{
		if(bSuccess)
		{
			ScoreDataResults results = ScoreData.GetInstance().GetResults();

			BackEnd.GetInstance().RequestPeriodicChallengeRankAndTierAndParticipantCountAndOptionallyPostScore(m_challengeData.m_challengeID, m_challengeData.m_ChallengeState.ChallengeIndex, OnScorePostSuccess, results.m_totalScore);
			// Stops RequestRankRefresh from sending another request within two minutes of the
			// post.
			m_nextRankRefreshTime = BackEnd.GetInstance().GetCurrentSyncedUTCTime() + s_minTimeBetweenRankRefreshes;

			string leaderboardID = m_challengeData.m_ChallengeState.LeaderboardID;
			if (!this.m_recentlyEnteredEvents.Contains(leaderboardID))
			{
				this.m_recentlyEnteredEvents.Add(leaderboardID);
			}
			// Pruning checks against the current history, so a leaderboard ID just added but
			// absent from History is dropped straight away.
			RemoveOldEntriesFromRecentlyEnteredEvents();

			GameData.GetInstance().GetQuestSystem().HandleQuestEvent(EQuestEvent.PeriodicChallenge, null, null);
		}
	}

	/// <summary>
	/// Sends the same backend request as OnChallengeEnded, but passes -1 where that method passes
	/// the run's total score.
	/// </summary>
	public void RequestRankRefresh()
	{
		if(BackEnd.GetInstance().IsGameSparksLoggedIn)
		{
			DateTime now = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
			// The throttle is advanced before the request, so calls within the next two minutes
			// are ignored whatever the request's outcome.
			if(now > m_nextRankRefreshTime)
			{
				m_nextRankRefreshTime = now + s_minTimeBetweenRankRefreshes;
				BackEnd.GetInstance().RequestPeriodicChallengeRankAndTierAndParticipantCountAndOptionallyPostScore(m_challengeData.m_challengeID, m_challengeData.m_ChallengeState.ChallengeIndex, OnScorePostSuccess, -1);
			}
		}
	}

	/// <summary>
	/// Shared callback for both the post and the refresh path, so a plain rank refresh also sets
	/// m_scorePosted.
	/// </summary>
	private void OnScorePostSuccess(int score, int rank, int tier, int numEntries)
	{
		m_playerRank	= rank;
		m_playerScore	= score;
		m_rankTier		= tier;
		m_totalRanked	= numEntries;
		m_scorePosted	= true;
	}
	
	private void OnScorePostFail(string failReason)
	{
		// Only this failure reason shows a dialog; any other reason is ignored.
		if(failReason == "PostingPastAllowedTime")
		{
			PTUIDialogDefinition dialogDef = PTUIDialogManager.GetListedDialogDef("DialogDef_PeriodicChallengePostedTooLate");
			PTUIDialogManager.QueueDialog(dialogDef, PTUIDialogManager.BackgroundMode.Blur, 0f);
		}
	}
		
	/// <summary>
	/// Compares against the cost of the next hard-currency attempt, which rises with
	/// m_hardCurrencyAttemptCount.
	/// </summary>
	public bool HasEnoughToPayToReplay()
	{
		int hardCurrency = GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Hard);
		return hardCurrency >= GetReplayCost();
	}

	/// <summary>
	/// If an advert was watched, the attempt is counted as an advert attempt and nothing is
	/// charged. Otherwise GetReplayCost is charged before the hard count rises, so the first paid
	/// attempt costs RetryCosts[0]. A save is requested so the counts persist.
	/// </summary>
	public virtual void OnPeriodicChallengeLevelLoaded()
	{
		if(m_watchedAdvertForAttempt)
		{
			++m_videoAdvertAttemptsCount;
		}
		else
		{
			GameData.GetInstance().GetPlayerData().SubtractCurrency(GetReplayCost(), ECurrencyType.Hard);

			// The label uses the hard attempt count before it is incremented.
			PTDeltaDNATransaction transaction = AnalyticsHelper.CreatePurchaseTransaction(Analytics.GetCurrentMissionName(), "Purchased Reattempt - Attempt " + m_hardCurrencyAttemptCount, ECurrencyType.Hard, GetReplayCost(), null);
			Analytics.GetCastedInstance().RecordEvent_Transaction(transaction);

			++m_hardCurrencyAttemptCount;
		}
		++m_attemptCount;
		// Clearing the flag means the next attempt charges currency unless
		// SetWatchedAdvertForAttempt is called again.
		m_watchedAdvertForAttempt = false;
		m_scorePosted = false;
		GameData.GetInstance().RequestSaveGame();
	}

	public int GetReplayCost()
	{
		// The index is clamped to the last entry: with RetryCosts [0,50,100] and 5 paid attempts,
		// min(2,5)=2 gives 100.
		m_replayCost = m_challengeData.m_ChallengeDef.RetryCosts[Math.Min(m_challengeData.m_ChallengeDef.RetryCosts.Count - 1, m_hardCurrencyAttemptCount)];
		return m_replayCost;
	}

	public ItemSubType[] GetWeaponLoadout()
	{
		// Fixed order gun, cannon, carapace, melee, as passed to inventory generation.
		return new ItemSubType[]
		{
			m_challengeData.m_ChallengeKnight.GunSlot,
			m_challengeData.m_ChallengeKnight.CannonSlot,
			m_challengeData.m_ChallengeKnight.CarapaceSlot,
			m_challengeData.m_ChallengeKnight.MeleeSlot
		};

	}

	public string GetEnvironment()
	{
		return m_challengeData.m_ChallengeState.Environment;
	}

	public int GetLBRankTier()
	{
		return m_rankTier;
	}

	public float GetRankPercentage(int iRankIndex)
	{
		return m_challengeData.m_ChallengeRewards.Tiers[iRankIndex];
	}

	public List<float> GetAllRankPercentages()
	{
		return m_challengeData.m_ChallengeRewards.Tiers;
	}

	public string GetCurrentDateInLBFormat()
	{
		return m_challengeData.m_ChallengeState.StartDay;
	}

	public TimeSpan GetDateTimeLeft()
	{
		DateTime currentTime = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
		return m_challengeData.m_ChallengeState.EndDate.Subtract(currentTime);
	}

	public string GetLiveryID()
	{
		return m_challengeData.m_ChallengeKnight.Livery;
	}

	/// <summary>
	/// Two windows count as processing. The first is before StartDate plus ten minutes for an
	/// auto-restarted challenge. The second runs from just after EndDate up to and including
	/// EndDate plus ten minutes.
	/// </summary>
	public bool isProcessingRewards()
	{
		DateTime currentTime = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
		bool processing = ((currentTime < m_challengeData.m_ChallengeState.StartDate + s_processingResultsTime) && m_challengeData.m_ChallengeState.WasAutoRestarted);
		processing |= ( ((currentTime > m_challengeData.m_ChallengeState.EndDate) && (currentTime <= m_challengeData.m_ChallengeState.EndDate + s_processingResultsTime) ));
		return processing;
	}
	
	/// <summary>
	/// Level and total gear score must both lie within the definition's inclusive min and max
	/// bounds.
	/// </summary>
	public bool DoesPlayerMeetRequirements()
	{
		KnightState playerState = GameData.GetInstance().GetMainKnightState();

		int playerLevel = playerState.Level;
		int playerTotalGearScore = playerState.CalcTotalGearScore();
		
		PeriodicChallengeDef pcd = GetChallengeData().m_ChallengeDef;
		
		bool tooHighLevel = playerLevel > pcd.MaxLevel;
		bool tooLowLevel = playerLevel < pcd.MinLevel;
		bool tooHighGear = playerTotalGearScore > pcd.MaxGearRating;
		bool tooLowGear = playerTotalGearScore < pcd.MinGearRating;
		
		return !( tooLowLevel  || tooHighLevel  || tooLowGear || tooHighGear );
	}

	public void PurchaseSuccessful()
	{

	}

	public void SetWatchedAdvertForAttempt()
	{
		m_watchedAdvertForAttempt = true;
	}

	public bool IsAdvertAttemptAvailable()
	{
		return (m_videoAdvertAttemptsCount < m_challengeData.m_ChallengeDef.RetryAttemptsWithAdvert);
	}
	
	public string GetFormattedEventDescription()
	{
		string challengeDescription = string.Empty;
		if (m_challengeData != null)
		{
			challengeDescription = GameText.Get(m_challengeData.m_ChallengeDef.ChallengeDesc);
			if(!m_challengeData.m_ChallengeKnight.UsePlayerKnight)
			{
				// Only for the challenge's own knight is the localized description used as a
				// format string, with Level filling its placeholders.
				challengeDescription = string.Format(challengeDescription, Level);
			}
		}
		return challengeDescription;
	}
	
	public string GetFormattedEventName()
	{
		string challengeName = string.Empty;
		if (m_challengeData != null)
		{
			challengeName = GameText.Get(m_challengeData.m_ChallengeDef.ChallengeName).ToUpper();
		}
		return challengeName;
	}
	
	public string GetFormattedEventInfo()
	{
		string challengeInfo = string.Empty;
		if (m_challengeData != null)
		{
			challengeInfo = GameText.Get(m_challengeData.m_ChallengeDef.ChallengeInfo);
		}
		return challengeInfo;
	}
	
	public string GetFormattedChallengeNumberOrDateString(string leaderboardId, bool shortVersion = false)
	{
		// Leaderboard ID is in the form: "worldevents_01_challenge.date.02072014"
		// These values come from the backend i.e. we make them up
		// They turn into the leaderboard ID in the code by concatenating the values in a certain way
		// We don't know anything about how these strings are generated apart from that this is logically how they are laid out
		// The actual values retrieved from the server are strings that the way they are ordered is totally opaque
		// So, the best way to generate a readable string for this is to parse the value back E.g. here
		// Because there's no way we can immediately reverse engineer the server throwing back a different order, we use 
		// 2 indexOf's to parse the values out.
		int firstSeparatorIndex = leaderboardId.IndexOf(".");
		// The text between the first and second dots selects the branch, and everything after the
		// second dot is the value.
		int secondSeparatorIndex = leaderboardId.IndexOf(".", firstSeparatorIndex+1);
		string dateOrNumber = leaderboardId.Substring(firstSeparatorIndex+1, secondSeparatorIndex - (firstSeparatorIndex + 1));
		string value = leaderboardId.Substring(secondSeparatorIndex + 1);
		
		if(dateOrNumber == "date")
		{
			DateTime dt;
			// Parses the value as day, month, four-digit year; the date is then shown in the
			// current culture's short format.
			if(DateTime.TryParseExact(value, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
			{
				string dateTimeString = dt.ToShortDateString();
				if(shortVersion)
				{
					return dateTimeString;
				}
				else
				{
					return string.Format(GameText.Get("STR_EVENT_DATEEVENT"), dateTimeString);
				}
			}
			else
			{
				// Parse failures return this fixed text, not a localized string.
				return "[Error parsing date!]";
			}
		}
		else
		{
			// Collect the digits that follow the first underscore
			StringBuilder sbNumber = new StringBuilder();
			// Digits count only while exactly one underscore has been seen. For value "ev_07a_3",
			// it collects 0 and 7 and skips 3, giving "07".
			int underScoresFound = 0;
			foreach(char c in value)
			{
				if(c == '_')
				{
					++underScoresFound;
				}
				if(c >= '0' && c <= '9')
				{
					if(underScoresFound == 1)
					{
						sbNumber.Append(c);
					}
				}
			}
			string bareNumberString = sbNumber.ToString();
			return string.Format(GameText.Get("STR_EVENT_NUMBEREDEVENT"), bareNumberString);
		}
	}
	
	public PeriodicChallengeSpecialType GetSpecialType()
	{
		PeriodicChallengeSpecialType specialType = PeriodicChallengeSpecialType.None;
		// Unknown or null SpecialType strings map to None through the default case.
		if (m_challengeData != null && m_challengeData.m_ChallengeDef != null)
		{
			string challengeSpecialType = m_challengeData.m_ChallengeDef.SpecialType;
			
			switch (challengeSpecialType)
			{
			case "Renegade": specialType = PeriodicChallengeSpecialType.Renegade; break;
			case "Multiplayer": specialType = PeriodicChallengeSpecialType.Multiplayer; break;
			default: specialType = PeriodicChallengeSpecialType.None; break;
			}
		}

		return specialType;
	}

	/// <summary>
	/// These counters are persisted through the properties above by the collection;
	/// m_watchedAdvertForAttempt is not saved.
	/// </summary>
	private int m_lastChallengeIndexAvailable = 0;
	private int m_attemptCount = 0;
	private int m_videoAdvertAttemptsCount = 0;
	private int m_hardCurrencyAttemptCount = 0;
	private bool m_watchedAdvertForAttempt = false;
}

/// <summary>
/// Owns all challenge objects keyed by challenge ID and saves their counters.
/// </summary>
public class PeriodicChallengeCollection
{
	/// <summary>
	/// Save keys are the challenge ID plus one of these suffixes, so ID "x" gives "x.AttemptCount".
	/// </summary>
	private const string LAST_INDEX_SUFFIX = ".LastIndexAvailable";
	private const string ATTEMPTS_SUFFIX = ".AttemptCount";
	private const string NEXT_COST_RESET_TIME = ".NextTimeResetCosts";
	private const string HARD_ATTEMPTS_SUFFIX = ".HardAttemptCount";
	private const string ADVERT_ATTEMPTS_SUFFIX = ".AdvertAttemptCount";
	private const string RECENTLY_ENTERED_SUFFIX = ".RecentlyEntered";

	protected static DateTime s_defaultDate = new DateTime(1970, 1, 1);

	public PeriodicChallengeCollection()
	{
		// Load and Save run as part of the game's save and load from construction onward.
		GameData.GetInstance().RegisterSaveGameHandlers(Load, Save);
	}

	public void RefreshPeriodicChallengesIfNeeded()
	{
		// Needs GSManager to exist, the feature unlocked, a login and valid synced time. The next
		// allowed time is set before the request, limiting refreshes to one every ten minutes.
		if(GSManager.IsInstantiated())
		{
			bool gameIsLoaded = GameData.GetInstance().IsFeatureUnlocked(GameData.FeatureAccess.DailyChallenge) && GSManager.GetInstance().IsLoggedIn();
			if(gameIsLoaded && BackEnd.GetInstance().IsSyncedTimeValid())
			{
				DateTime now = BackEnd.GetInstance().GetCurrentSyncedUTCTime();
				if(now > m_nextChallengeCollectionRefreshTime)
				{
					m_nextChallengeCollectionRefreshTime = now + new TimeSpan(0, 10, 0);
					RefreshWithAllAvailablePeriodicChallenges();
				}
			}
		}
	}
	
	public void RefreshWithAllAvailablePeriodicChallenges()
	{
		// Unthrottled; callers bypass the ten-minute check.
		BackEnd.GetInstance().GetAllAvailablePeriodicChallenges(OnAllAvailablePeriodicChallengesReceived);
	}
	
	public List<GameDataPeriodicChallengeBase> GetChallengeList()
	{
		List<GameDataPeriodicChallengeBase> returnList = new List<GameDataPeriodicChallengeBase>();
		if(m_periodicChallengesDict != null)
		{
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> entry in m_periodicChallengesDict)
			{
				returnList.Add(entry.Value);
			}
		}
		return returnList;
	}

	/// <summary>
	/// Challenges missing from the response are never removed. Known IDs are refreshed in place,
	/// keeping counters, while new IDs are created, added and loaded from save. Subscribers are
	/// notified after all entries are processed.
	/// </summary>
	private void OnAllAvailablePeriodicChallengesReceived(List<object> availablePCDataObj)
	{
		// Created lazily on the first response, so callers before then see null.
		if(m_periodicChallengesDict == null)
		{
			m_periodicChallengesDict = new Dictionary<string, GameDataPeriodicChallengeBase>();
		}

		List<PeriodicChallengeData> availablePCData = new List<PeriodicChallengeData>();
		foreach(Dictionary<string, object> entry in availablePCDataObj)
		{
			PeriodicChallengeData pcd = new PeriodicChallengeData();
			pcd.Init(entry);
			availablePCData.Add(pcd);
		}
		
		foreach(PeriodicChallengeData pcd in availablePCData)
		{
			if(m_periodicChallengesDict.ContainsKey(pcd.m_challengeID))
			{
				m_periodicChallengesDict[pcd.m_challengeID].RefreshPeriodicChallengeData(pcd);
				m_periodicChallengesDict[pcd.m_challengeID].RemoveOldEntriesFromRecentlyEnteredEvents();
			}
			else
			{
				GameDataPeriodicChallengeBase newPC = new GameDataPeriodicChallengeBase();
				newPC.Init(pcd);
				m_periodicChallengesDict.Add(pcd.m_challengeID, newPC);
				// Must follow Add because Load searches the dictionary. Init ran before saved
				// values existed, so the saved counters loaded here replace what Init set.
				Load(GameData.GetInstance().GetSaveData(), pcd.m_challengeID);
				m_periodicChallengesDict[pcd.m_challengeID].RemoveOldEntriesFromRecentlyEnteredEvents();
			}
		}
		
		if(m_periodicChallengesHaveBeenRefreshed != null)
		{
			m_periodicChallengesHaveBeenRefreshed();
		}
	}

	public GameDataPeriodicChallengeBase GetPCByID(string pCID)
	{
		if(m_periodicChallengesDict != null && m_periodicChallengesDict.ContainsKey(pCID))
		{
			return m_periodicChallengesDict[pCID];
		}
		return null;
	}
	
	public delegate void OnPeriodicChallengesRefreshed();
	
	public void SubscribeToPCRefreshed(OnPeriodicChallengesRefreshed pcRefreshedDel)
	{
		m_periodicChallengesHaveBeenRefreshed += pcRefreshedDel;
	}
	
	public void UnSubscribeFromPCRefreshed(OnPeriodicChallengesRefreshed pcRefreshedDel)
	{
		m_periodicChallengesHaveBeenRefreshed -= pcRefreshedDel;
	}
	
	public int ChallengeCount()
	{
		if(m_periodicChallengesDict == null)
		{
			return 0;
		}
		return m_periodicChallengesDict.Count;
	}
	
	/// <summary>
	/// Returns TimeSpan.MaxValue when the dictionary is empty, and a fixed fallback span when it
	/// does not exist yet.
	/// </summary>
	public TimeSpan GetLowestTimeRemainingOnAPeriodicChallenge()
	{
		if(m_periodicChallengesDict != null)
		{
			TimeSpan lowestSeenSoFar = TimeSpan.MaxValue;
			
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> keyValPair in m_periodicChallengesDict)
			{
				TimeSpan currentSpan = keyValPair.Value.TimeRemaining;
				if(currentSpan < lowestSeenSoFar)
				{
					lowestSeenSoFar = currentSpan;
				}
			}
			return lowestSeenSoFar;
		}
		return new TimeSpan(0,13,37);
	}
	
	public int GetNumAvailableUnplayedEvents()
	{
		int numAvailable = 0;
		if(m_periodicChallengesDict != null)
		{
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> keyValPair in m_periodicChallengesDict)
			{
				GameDataPeriodicChallengeBase pc = keyValPair.Value;
				// Counts challenges never attempted that are enterable, whose requirements the
				// player meets, and that raise no level warning.
				if(pc.AttemptCount == 0 && pc.IsChallengeEnterable() && pc.DoesPlayerMeetRequirements() && !pc.ShouldWarnPlayerAboutLevel())
				{
					++numAvailable;
				}
			}
		}
		return numAvailable;
	}


	public void ResetRanksOnAccountChange()
	{
		if(m_periodicChallengesDict != null)
		{
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> keyValPair in m_periodicChallengesDict)
			{
				GameDataPeriodicChallengeBase pc = keyValPair.Value;
				pc.ResetRanksOnAccountChange();
			}
		}
	}

	private void Load(PTKeyValueStore kvs)
	{
		// Save-game handler form; a null ID loads every challenge in the dictionary.
		Load(kvs, null);
	}

	private void Load(PTKeyValueStore kvs, string challengeId)
	{
		// Only challenges already in the dictionary are filled, so a load before the first backend
		// response does nothing.
		if(m_periodicChallengesDict != null)
		{
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> keyValPair in m_periodicChallengesDict)
			{
				if (challengeId == null || keyValPair.Value.GetChallengeID() == challengeId)
				{
					keyValPair.Value.LastChallengeIndexAvailable = kvs.GetInt(keyValPair.Value.GetChallengeID() + LAST_INDEX_SUFFIX, 0);
					keyValPair.Value.AttemptCount = kvs.GetInt(keyValPair.Value.GetChallengeID() + ATTEMPTS_SUFFIX, 0);
					keyValPair.Value.NextTimeResetCosts = kvs.GetDateTime(keyValPair.Value.GetChallengeID() + NEXT_COST_RESET_TIME, DateTime.MinValue);
					keyValPair.Value.HardCurrencyAttemptCount = kvs.GetInt(keyValPair.Value.GetChallengeID() + HARD_ATTEMPTS_SUFFIX, 0);
					keyValPair.Value.AdvertAttemptCount = kvs.GetInt(keyValPair.Value.GetChallengeID() + ADVERT_ATTEMPTS_SUFFIX, 0);
					// Replaces the list reference with the one read from the store.
					keyValPair.Value.RecentlyEnteredEvents = kvs.GetStringList(keyValPair.Value.GetChallengeID() + RECENTLY_ENTERED_SUFFIX);
				}
			}
		}
	}

	private void Save(PTKeyValueStore kvs)
	{
		// Writes every known challenge; rank results and the advert flag are not saved.
		if(m_periodicChallengesDict != null)
		{
			foreach(KeyValuePair<string, GameDataPeriodicChallengeBase> keyValPair in m_periodicChallengesDict)
			{
				kvs.SetInt(keyValPair.Value.GetChallengeID() + LAST_INDEX_SUFFIX, keyValPair.Value.LastChallengeIndexAvailable);
				kvs.SetInt(keyValPair.Value.GetChallengeID() + ATTEMPTS_SUFFIX, keyValPair.Value.AttemptCount);
				kvs.SetDateTime(keyValPair.Value.GetChallengeID() + NEXT_COST_RESET_TIME, keyValPair.Value.NextTimeResetCosts);
				kvs.SetInt(keyValPair.Value.GetChallengeID() + HARD_ATTEMPTS_SUFFIX, keyValPair.Value.HardCurrencyAttemptCount);
				kvs.SetInt(keyValPair.Value.GetChallengeID() + ADVERT_ATTEMPTS_SUFFIX, keyValPair.Value.AdvertAttemptCount);
				kvs.SetStringList(keyValPair.Value.GetChallengeID() + RECENTLY_ENTERED_SUFFIX, keyValPair.Value.RecentlyEnteredEvents);
			}
		}
	}

	/// <summary>
	/// Null until the first backend response arrives.
	/// </summary>
	public Dictionary<string, GameDataPeriodicChallengeBase> m_periodicChallengesDict;
	private OnPeriodicChallengesRefreshed m_periodicChallengesHaveBeenRefreshed;

	/// <summary>
	/// The epoch default lets the first throttled refresh run immediately.
	/// </summary>
	private DateTime m_nextChallengeCollectionRefreshTime = s_defaultDate;
}
