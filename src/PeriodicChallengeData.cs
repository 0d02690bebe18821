/*
 * Turns one challenge, received as nested dictionaries of loosely typed values, into typed fields.
 * Init reads the top-level id and four sub-objects through the helpers at the bottom. Get takes a
 * value only when it already is of the requested type, GetInt and GetDate convert whatever is
 * stored, and GetEnum parses a string by member name. A missing sub-object becomes an empty
 * dictionary, so each of its fields falls back to its default.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A periodic challenge as the back end sends it: its id, its current run (state), the knight it is
/// played with, its definition and its reward tiers (the top percentages of the leaderboard).
/// </summary>
public class PeriodicChallengeData
{
	public class ChallengeState
	{
		public int ChallengeIndex;
		public int Seed;
		public string LeaderboardID;
		public string Environment;
		public string StartDay;
		/// <summary>
		/// Init sets both dates in UTC, or to DateTime.MinValue when the key is missing.
		/// </summary>
		public DateTime StartDate;
		public DateTime EndDate;
		public bool Active;
		public bool WasAutoRestarted;
		public List<string> History = new List<string>();
	}

	public class ChallengeKnight
	{
		public bool UsePlayerKnight = true;
		public int Level = 1;
		public ItemQuality Quality = ItemQuality.Common;
		public string Livery = string.Empty;
		public ItemSubType GunSlot;
		public ItemSubType CannonSlot;
		public ItemSubType CarapaceSlot;
		public ItemSubType MeleeSlot;
	}

	public class ChallengeRewards
	{
		public List<float> Tiers = new List<float>();
	}

	public string m_challengeID;
	public ChallengeState m_ChallengeState = new ChallengeState();
	public ChallengeKnight m_ChallengeKnight = new ChallengeKnight();
	public PeriodicChallengeDef m_ChallengeDef = new PeriodicChallengeDef();
	public ChallengeRewards m_ChallengeRewards = new ChallengeRewards();

	/// <summary>
	/// Reads the back end's form: "challengeId", and the "state", "knight", "definition" and
	/// "rewards" objects; dates are milliseconds since 1970 (UTC). Missing values keep their
	/// defaults.
	/// </summary>
	public void Init(Dictionary<string, object> data)
	{
		m_challengeID = Get(data, "challengeId", string.Empty);

		Dictionary<string, object> state = Get(data, "state", new Dictionary<string, object>());
		// GetInt converts any stored type: a double 3.6 gives 4 and a string "7" gives 7, while a
		// non-numeric string throws.
		m_ChallengeState.ChallengeIndex = GetInt(state, "challengeIndex", 0);
		m_ChallengeState.Seed = GetInt(state, "seed", 0);
		m_ChallengeState.LeaderboardID = Get(state, "leaderboardId", string.Empty);
		m_ChallengeState.Environment = Get(state, "environment", string.Empty);
		m_ChallengeState.StartDay = Get(state, "startDay", string.Empty);
		m_ChallengeState.StartDate = GetDate(state, "startDate");
		m_ChallengeState.EndDate = GetDate(state, "endDate");
		// A flag keeps its default unless the stored value is already a bool, so the string "true"
		// or the number 1 is ignored.
		m_ChallengeState.Active = Get(state, "active", false);
		m_ChallengeState.WasAutoRestarted = Get(state, "autoRestarted", false);
		// Each history entry, whatever its type, is kept as its ToString text.
		m_ChallengeState.History = Get(state, "history", new List<object>()).ConvertAll(entry => entry.ToString());

		Dictionary<string, object> knight = Get(data, "knight", new Dictionary<string, object>());
		m_ChallengeKnight.UsePlayerKnight = Get(knight, "usePlayerKnight", true);
		m_ChallengeKnight.Level = GetInt(knight, "level", 1);
		m_ChallengeKnight.Quality = GetEnum(knight, "quality", ItemQuality.Common);
		m_ChallengeKnight.Livery = Get(knight, "livery", string.Empty);
		m_ChallengeKnight.GunSlot = GetEnum(knight, "gun", ItemSubType.None);
		m_ChallengeKnight.CannonSlot = GetEnum(knight, "cannon", ItemSubType.None);
		m_ChallengeKnight.CarapaceSlot = GetEnum(knight, "carapace", ItemSubType.None);
		m_ChallengeKnight.MeleeSlot = GetEnum(knight, "melee", ItemSubType.None);

		Dictionary<string, object> def = Get(data, "definition", new Dictionary<string, object>());
		m_ChallengeDef.ChallengeName = Get(def, "name", string.Empty);
		m_ChallengeDef.ChallengeDesc = Get(def, "desc", string.Empty);
		m_ChallengeDef.ChallengeInfo = Get(def, "info", string.Empty);
		m_ChallengeDef.SpecialType = Get(def, "specialType", string.Empty);
		// The definition's own starting values are the fallbacks, so a missing bound leaves it as
		// it was.
		m_ChallengeDef.MinLevel = GetInt(def, "minLevel", m_ChallengeDef.MinLevel);
		m_ChallengeDef.MaxLevel = GetInt(def, "maxLevel", m_ChallengeDef.MaxLevel);
		m_ChallengeDef.MinGearRating = GetInt(def, "minGearRating", m_ChallengeDef.MinGearRating);
		m_ChallengeDef.MaxGearRating = GetInt(def, "maxGearRating", m_ChallengeDef.MaxGearRating);
		// Every cost goes through Convert.ToInt32, so doubles such as 50.0 and 100.0 become 50 and
		// 100.
		m_ChallengeDef.RetryCosts = Get(def, "retryCosts", new List<object>()).ConvertAll(cost => Convert.ToInt32(cost));
		m_ChallengeDef.RetryAttemptsWithAdvert = GetInt(def, "retryAttemptsWithAdvert", 0);

		Dictionary<string, object> rewards = Get(data, "rewards", new Dictionary<string, object>());
		m_ChallengeRewards.Tiers = Get(rewards, "tiers", new List<object>()).ConvertAll(tier => Convert.ToSingle(tier));
	}

	private static T Get<T>(Dictionary<string, object> data, string key, T defaultValue)
	{
		object value;
		// A null value, or one of a related but different type, gives the default: a List<string>
		// is not a List<object>, so the list fields are read only when the stored list is a
		// List<object>.
		return (data.TryGetValue(key, out value) && value is T) ? (T)value : defaultValue;
	}

	private static int GetInt(Dictionary<string, object> data, string key, int defaultValue)
	{
		object value;
		return data.TryGetValue(key, out value) ? Convert.ToInt32(value) : defaultValue;
	}

	private static DateTime GetDate(Dictionary<string, object> data, string key)
	{
		object value;
		// The value is milliseconds since 1970 UTC: 86400000 gives exactly one day after that
		// epoch.
		return data.TryGetValue(key, out value) ? new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToInt64(value)) : DateTime.MinValue;
	}

	private static T GetEnum<T>(Dictionary<string, object> data, string key, T defaultValue) where T : struct
	{
		T value;
		// A non-string value reads as the empty string and so gives the default; a member name
		// matches only with the same case.
		return Enum.TryParse(Get(data, key, string.Empty), out value) ? value : defaultValue;
	}
}
