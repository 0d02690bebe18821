// Stand-in for the Google Play Games plugin for Unity (PlayGamesPlatform, its client configuration,
// the saved-game client): a plain sign-in with an in-memory player; achievements, scores and saved
// games are kept in memory in PlayGamesPlatform's statics, where tests read and set them. As in the
// plugin, every result reaches its callback on the game thread in a later frame (PlayGamesHelperObject).
// The player accepts sign-in unless a test sets CancelNextSignIn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { SuccessCached = -1, Success = 0, SignInRequired = 4 }
	public enum DataSource { ReadCacheOrNetwork }

	/// <summary>The game always enables saved games, so nothing else is kept.</summary>
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }
	public enum ConflictResolutionStrategy { UseUnmerged }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;

		/// <summary>Set by a test: the player cancels the next sign-in (then it clears).</summary>
		public static bool CancelNextSignIn;
		/// <summary>The player who signs in.</summary>
		public static string PlayerId = "g01234567890123456789";
		/// <summary>Highest progress reported per achievement (100 is unlocked).</summary>
		public static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();
		/// <summary>Steps added per incremental achievement.</summary>
		public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();
		/// <summary>Best score per leaderboard.</summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		/// <summary>Saved games in the cloud, by file name.</summary>
		public static readonly Dictionary<string, byte[]> SavedGames = new Dictionary<string, byte[]>();
		/// <summary>Every server auth code handed out, with the player it was issued for (the game's server resolves it).</summary>
		public static readonly Dictionary<string, string> ServerAuthCodes = new Dictionary<string, string>();

		readonly LocalUser m_localUser = new LocalUser();
		readonly SavedGameClient m_savedGame = new SavedGameClient();

		public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		/// <summary>Not part of the plugin: forgets the platform, the settings and everything kept.</summary>
		public static void Reset()
		{
			s_instance = null;
			CancelNextSignIn = false;
			PlayerId = "g01234567890123456789";
			AchievementProgress.Clear();
			AchievementSteps.Clear();
			Scores.Clear();
			SavedGames.Clear();
			ServerAuthCodes.Clear();
			PlayGamesHelperObject.Clear();
		}

		public ILocalUser localUser { get { return m_localUser; } }
		public ISavedGameClient SavedGame { get { return m_savedGame; } }
		public bool IsAuthenticated() { return m_localUser.authenticated; }
		public void SignOut() { m_localUser.SignOut(); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double old;
			AchievementProgress.TryGetValue(achievementID, out old);
			Report(AchievementProgress, achievementID, Math.Max(old, progress), callback);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			int old;
			AchievementSteps.TryGetValue(achievementID, out old);
			Report(AchievementSteps, achievementID, old + steps, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			Scores.TryGetValue(board, out old);
			Report(Scores, board, Math.Max(old, score), callback);
		}

		/// <summary>Keeps the new value if signed in; the callback hears whether it was.</summary>
		void Report<T>(Dictionary<string, T> kept, string key, T value, Action<bool> callback)
		{
			bool ok = IsAuthenticated();
			if (ok)
				kept[key] = value;
			PlayGamesHelperObject.RunOnGameThread(() => callback(ok));
		}

		/// <summary>Nothing is drawn.</summary>
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void ShowLeaderboardUI(string leaderboardId) { }

		/// <summary>A new one-time code for the signed-in player, for the game's server to exchange.</summary>
		public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
		{
			string code = IsAuthenticated() ? "4/" + Guid.NewGuid().ToString("N") : null;
			if (code != null)
				ServerAuthCodes[code] = m_localUser.id;
			PlayGamesHelperObject.RunOnGameThread(() => callback(code != null ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, code));
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return authenticated ? "Test Player" : null; } }
			public string id { get { return authenticated ? PlayerId : null; } }
			public Texture2D image { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				if (!authenticated && CancelNextSignIn)
					CancelNextSignIn = false;
				else if (!authenticated)
				{
					authenticated = true;
					image = new Texture2D();
				}
				bool ok = authenticated;
				PlayGamesHelperObject.RunOnGameThread(() => callback(ok));
			}

			public void SignOut()
			{
				authenticated = false;
				image = null;
			}
		}

		class Metadata : ISavedGameMetadata
		{
			public string Filename { get; set; }
		}

		class SavedGameClient : ISavedGameClient
		{
			/// <summary>One copy per file is kept, so there is never a conflict to resolve.</summary>
			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				ISavedGameMetadata game = Instance.IsAuthenticated() ? new Metadata { Filename = filename } : null;
				PlayGamesHelperObject.RunOnGameThread(() => callback(Status(game != null), game));
			}

			/// <summary>The file's bytes (a copy); empty for a file never written.</summary>
			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
			{
				byte[] data = null;
				if (Instance.IsAuthenticated())
					data = SavedGames.TryGetValue(metadata.Filename, out data) ? (byte[])data.Clone() : new byte[0];
				PlayGamesHelperObject.RunOnGameThread(() => completedCallback(Status(data != null), data));
			}

			static SavedGameRequestStatus Status(bool ok) { return ok ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError; }
		}
	}
}

namespace GooglePlayGames.OurUtils
{
	/// <summary>Runs the plugin's callbacks on the game thread, in its Update, from the next frame on.</summary>
	public class PlayGamesHelperObject : MonoBehaviour
	{
		static PlayGamesHelperObject s_instance;
		static readonly List<Action> s_queue = new List<Action>();

		public static void RunOnGameThread(Action action)
		{
			if (s_instance == null)
			{
				// A new scene (or none yet): callbacks queued for a destroyed one are dropped.
				s_queue.Clear();
				GameObject go = new GameObject("PlayGamesHelperObject");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<PlayGamesHelperObject>();
			}
			s_queue.Add(action);
		}

		internal static void Clear()
		{
			s_queue.Clear();
		}

		void Update()
		{
			Action[] actions = s_queue.ToArray();
			s_queue.Clear();
			foreach (Action action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
