// Stand-in for the game's own server scripts on GameSparks, with in-memory state: the server's
// clock, the periodic challenges the server runs (set by the host) and their leaderboards, the
// players' pending rewards and display names.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	public static partial class GSServer
	{
		static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// The periodic challenges running, in the form the game reads ("challengeId", and the
		/// "state", "knight", "definition" and "rewards" dictionaries; dates in ms since 1970).
		/// </summary>
		public static readonly List<Dictionary<string, object>> PeriodicChallenges = new List<Dictionary<string, object>>();

		/// <summary>Best scores by leaderboard ("challengeId.index"), then by player.</summary>
		public static readonly Dictionary<string, Dictionary<string, long>> Leaderboards = new Dictionary<string, Dictionary<string, long>>();

		/// <summary>Rewards waiting for each player (by player id): "rewardId", "currency" and "amount".</summary>
		public static readonly Dictionary<string, List<GSData>> PendingRewards = new Dictionary<string, List<GSData>>();

		/// <summary>Display names by player id.</summary>
		public static readonly Dictionary<string, string> DisplayNames = new Dictionary<string, string>();

		static GSObject HandleGameEvent(string eventKey, GSData request, string player)
		{
			switch (eventKey)
			{
				case "GET_SERVER_TIME":
					return Answer("serverTime", (long)(DateTime.UtcNow - Epoch).TotalMilliseconds);
				case "GET_PERIODIC_CHALLENGES":
					return Answer("challenges", PeriodicChallenges.ConvertAll(challenge => (object)challenge));
				case "PC_RANK":
					return Rank(request, player);
				case "GET_PENDING_REWARDS":
					List<GSData> rewards;
					PendingRewards.TryGetValue(player, out rewards);
					return Answer("rewards", new List<GSData>(rewards ?? new List<GSData>()));
				case "CLAIM_REWARD":
					if (PendingRewards.ContainsKey(player))
						PendingRewards[player].RemoveAll(reward => reward.GetString("rewardId") == request.GetString("rewardId"));
					return Answer();
				case "SET_DISPLAY_NAME":
					DisplayNames[player] = request.GetString("displayName");
					return Answer();
				case "GET_FRIENDS":
					List<string> friends = new List<string>();
					foreach (string other in new HashSet<string>(s_players.Values))
						if (other != player)
							friends.Add(DisplayNames.ContainsKey(other) ? DisplayNames[other] : other);
					return Answer("friends", string.Join(", ", friends));
				case "TEST_EVENT_COMPLETED":
					return Answer();
			}
			return null;
		}

		/// <summary>The script's answer: its data as name, value pairs.</summary>
		static GSObject Answer(params object[] pairs)
		{
			Dictionary<string, object> scriptData = new Dictionary<string, object>();
			for (int i = 0; i < pairs.Length; i += 2)
				scriptData[(string)pairs[i]] = pairs[i + 1];
			return new GSObject("LogEventResponse").AddObject("scriptData", new GSData(scriptData));
		}

		/// <summary>
		/// Posts the score (unless -1) while the run is open, keeping the player's best, then
		/// answers the player's best, rank (1 is top), reward tier (the first whose top percentage
		/// holds the rank; -1 unranked or without rewards) and the number ranked.
		/// </summary>
		static GSObject Rank(GSData request, string player)
		{
			Dictionary<string, object> challenge = PeriodicChallenges.Find(c => (string)c["challengeId"] == request.GetString("challengeId"));
			if (challenge == null)
				return Error("challengeId", "UNKNOWN");
			Dictionary<string, object> state = (Dictionary<string, object>)challenge["state"];
			string board = request.GetString("challengeId") + "." + request.GetLong("challengeIndex");
			Dictionary<string, long> scores;
			if (!Leaderboards.TryGetValue(board, out scores))
				Leaderboards[board] = scores = new Dictionary<string, long>();
			long score = request.GetLong("score").Value;
			if (score >= 0)
			{
				if (DateTime.UtcNow > Epoch.AddMilliseconds(Convert.ToInt64(state["endDate"])))
					return Error("score", "PostingPastAllowedTime");
				long best;
				if (!scores.TryGetValue(player, out best) || score > best)
					scores[player] = score;
			}
			long playerBest;
			int rank = -1, tier = -1;
			if (scores.TryGetValue(player, out playerBest))
			{
				rank = 1;
				foreach (long other in scores.Values)
					if (other > playerBest)
						rank++;
				object rewards;
				if (challenge.TryGetValue("rewards", out rewards))
					tier = ((List<object>)((Dictionary<string, object>)rewards)["tiers"]).FindIndex(percent => rank * 100.0 / scores.Count <= Convert.ToDouble(percent));
			}
			return Answer("score", playerBest, "rank", (long)rank, "tier", (long)tier, "count", (long)scores.Count);
		}

		static GSObject Error(string field, string reason)
		{
			return new GSObject("LogEventResponse").AddObject("error", new GSObject("Error").AddString(field, reason));
		}
	}
}
