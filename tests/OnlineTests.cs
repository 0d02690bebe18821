/*
 * These tests cover the back end, Google Play Games, Facebook, S3 downloads and rating prompts.
 * They work through the scene's GSServer, PlayGamesPlatform, FB and local S3 server classes, whose
 * recorded state (display names, rewards, progress, auth codes, requests) the assertions read
 * back. Many tests call Boot twice, so that the second session shows what the saved game carries
 * over. Static values such as the device identifier and the AWS secret are changed inside try
 * blocks and put back in finally, because the later tests share them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameSparks.Core;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class OnlineTests : TestScene
{
	[Fact]
	public void ANewDeviceAccountIsNamedAndAGoogleSignInKeepsItWithItsRewardsAndAKnownPlayerSignsInToItsOwn()
	{
		string device = SystemInfo.deviceUniqueIdentifier;
		// A fresh device id and a fresh Google player id give this run accounts that no earlier
		// test has linked.
		SystemInfo.deviceUniqueIdentifier = "device-" + Guid.NewGuid().ToString("N");
		PlayGamesPlatform.PlayerId = "g" + Guid.NewGuid().ToString("N");
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		// The save file is seeded before Boot as tab-separated key and value lines, so the new
		// device account gets this knight name as its display name.
		System.IO.File.WriteAllText(SavePath, "Player.KnightName\tSir Device\n");
		try
		{
			Boot();
			string deviceUser = BackEnd.GetInstance().GetUserID();
			Assert.Equal("Sir Device", GSServer.DisplayNames[deviceUser]);
			// The reward list is kept by reference, so a later assertion can check that visiting
			// Home took the reward and emptied it.
			List<GSData> rewards = GSServer.PendingRewards[deviceUser] = new List<GSData> { new GSObject("Reward").AddString("rewardId", "r1").AddString("currency", "Hard").AddNumber("amount", 30) };
			FrontEndScene();
			EngineHost.Frames(3, 0.1f);
			Assert.True(PTGPGServicesManager.GetInstance().IsAuthenticated());
			// Google sign-in keeps the device account's user id, which links the Google player to
			// that account.
			Assert.Equal(deviceUser, BackEnd.GetInstance().GetUserID());
			Activate("Home");
			EngineHost.Frames(3, 0.1f);
			Assert.Empty(rewards);
			Assert.Equal(30, GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Hard));

			// A new device logs in as a new account. Signing in with the same Google player then
			// switches back to the first account, and two server auth codes have been issued by
			// then.
			SystemInfo.deviceUniqueIdentifier = "device-" + Guid.NewGuid().ToString("N");
			BackEnd.GetInstance().Login();
			Assert.NotEqual(deviceUser, BackEnd.GetInstance().GetUserID());
			PTGPGServicesManager.GetInstance().SignOut();
			PTGPGServicesManager.GetInstance().Authenticate(true);
			EngineHost.Frames(3, 0.1f);
			Assert.Equal(2, PlayGamesPlatform.ServerAuthCodes.Count);
			Assert.Equal(deviceUser, BackEnd.GetInstance().GetUserID());
		}
		finally
		{
			SystemInfo.deviceUniqueIdentifier = device;
		}
	}

	[Fact]
	public void FacebookLoginPermissionsLogoutAndSavedState()
	{
		Boot();
		PTFacebookInterface fb = PTFacebookInterface.GetInstance();
		List<string> results = new List<string>();
		// The callback records success and first-login as text. The first login ever is reported
		// as "True/True".
		fb.LoginCallback = (success, first) => results.Add(success + "/" + first);
		fb.Login();
		Assert.Equal(new[] { "True/True" }, results.ToArray());
		Assert.True(fb.IsLoggedIn());
		Assert.False(fb.HasPublishPermissions());
		// Saving here lets the next Boot restore the logged-in state, which it reports as a repeat
		// login, "True/False".
		GameData.GetInstance().SaveGameNow();

		Boot();
		fb = PTFacebookInterface.GetInstance();
		Assert.True(fb.WasLoggedIn && fb.HasEverLoggedIn);
		Assert.Equal("True/False", results[1]);
		fb.Logout();
		Assert.False(fb.IsLoggedIn());
		// A cancelled login leaves the player logged out and adds no callback entry, so the count
		// stays at two.
		FB.CancelNextLogin = true;
		fb.Login();
		Assert.False(fb.IsLoggedIn());
		Assert.Equal(2, results.Count);
	}

	[Fact]
	public void PlayGamesSignInAchievementsScoresAndCancel()
	{
		Boot();
		EngineHost.Frames(2, 0.1f);
		PTGPGServicesManager gpgs = PTGPGServicesManager.GetInstance();
		gpgs.UnlockAchievement("ach_first_blood");
		gpgs.IncrementAchievement("ach_hundred_kills", 3);
		gpgs.SubmitScore("lb_score", 1234);
		string code = null;
		// The callback stores the code, or "failed" if the request fails. It is read after two
		// frames.
		gpgs.RequestServerAuthCode((ok, c) => code = ok ? c : "failed");
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(100.0, PlayGamesPlatform.AchievementProgress["ach_first_blood"]);
		Assert.Equal(3, PlayGamesPlatform.AchievementSteps["ach_hundred_kills"]);
		Assert.Equal(1234, PlayGamesPlatform.Scores["lb_score"]);
		Assert.Equal(PlayGamesPlatform.PlayerId, PlayGamesPlatform.ServerAuthCodes[code]);
		// An auth code that arrives after the request has already been answered must not overwrite
		// the stored code.
		gpgs.OnGetServerAuthCode(GooglePlayGames.BasicApi.CommonStatusCodes.Success, "late");
		Assert.NotEqual("late", code);

		gpgs.SignOut();
		// The cancelled sign-in is written to player data, and the next session tries
		// authentication without signing in.
		PlayGamesPlatform.CancelNextSignIn = true;
		gpgs.Authenticate(true);
		EngineHost.Frames(2, 0.1f);
		Assert.False(gpgs.IsAuthenticated());
		Assert.True(GameData.GetInstance().GetPlayerData().GetHasEverCancelledGPGSLogin());
		EngineHost.Frame(0.1f);

		Boot();
		EngineHost.Frames(2, 0.1f);
		Assert.False(PTGPGServicesManager.GetInstance().IsAuthenticated());
		Assert.True(PTGPGServicesManager.GetInstance().AuthenticationAttempted());
	}

	/// <summary>
	/// The retriever reports back by calling the method named OnFile on the given object, and the
	/// receiver collects each result.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public List<S3ResponseRecievedMessageArgs> Responses = new List<S3ResponseRecievedMessageArgs>();
		void OnFile(S3ResponseRecievedMessageArgs args) { Responses.Add(args); }
	}

	/// <summary>
	/// Download polls frames for up to twenty seconds of wall time, sleeping briefly between frames
	/// so the local server can answer. It returns the body, "error " plus the error text, or null
	/// when the response object itself is null.
	/// </summary>
	static string Download(PTS3FileRetriever retriever, Receiver receiver, PTS3FileRetriever.S3AuthType auth)
	{
		receiver.Responses.Clear();
		retriever.S3Request_GET("settings.json", auth, "OnFile", receiver.gameObject);
		DateTime deadline = DateTime.UtcNow.AddSeconds(20);
		while (receiver.Responses.Count == 0 && DateTime.UtcNow < deadline)
		{
			EngineHost.Frame(0.02f);
			System.Threading.Thread.Sleep(5);
		}
		WWW response = receiver.Responses[0].Response;
		return response == null ? null : (string.IsNullOrEmpty(response.error) ? response.text : "error " + response.error);
	}

	[Fact]
	public void S3DownloadsPublicAndSignedFilesAndRetriesWithTheServerDate()
	{
		S3.LocalS3Server server = S3Server("{\"reward\":5}", true);
		try
		{
			PTS3FileRetriever retriever = new GameObject("S3").AddComponent<PTS3FileRetriever>();
			Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
			Assert.Equal("{\"reward\":5}", Download(retriever, receiver, PTS3FileRetriever.S3AuthType.None));
			Assert.Equal("{\"reward\":5}", Download(retriever, receiver, PTS3FileRetriever.S3AuthType.SigV2));

			// With the server clock three hours off, the signed request first gets a 403. The
			// retriever then retries, and the server records three requests in all for this
			// download.
			server.ClockOffset = TimeSpan.FromHours(3);
			int before = server.Requests.Length;
			Assert.Equal("{\"reward\":5}", Download(retriever, receiver, PTS3FileRetriever.S3AuthType.SigV2));
			Assert.Equal(3, server.Requests.Length - before);
			Assert.Contains(" 403", server.Requests[before]);

			server.ClockOffset = TimeSpan.Zero;
			// A retriever made after the secret has been changed signs with the wrong key, and the
			// download ends in an error text starting with 403.
			PTServerSettings.AWSSecretAccessKey = "wrong";
			PTS3FileRetriever wrongKey = new GameObject("S3Wrong").AddComponent<PTS3FileRetriever>();
			Assert.StartsWith("error 403", Download(wrongKey, receiver, PTS3FileRetriever.S3AuthType.SigV2));

			// With no network reachable, the response is null rather than an error string.
			EngineHost.Reachability = NetworkReachability.NotReachable;
			Assert.Null(Download(retriever, receiver, PTS3FileRetriever.S3AuthType.SigV2));
			// Each UTF-8 byte of the space and the euro sign is percent-encoded. The slash is left
			// as it is when the flag is false.
			Assert.Equal("%20%E2%82%AC/a", PTS3FileRetriever.UriEncode(" €/a", false));
		}
		finally
		{
			// The shared secret is put back so later tests can sign their requests.
			PTServerSettings.AWSSecretAccessKey = "game-content-reader-secret";
			server.Stop();
		}
	}

	[Fact]
	public void RatingMarksRatedOrCountsDeclines()
	{
		Boot();
		GameDataSettings settings = GameData.GetInstance().GetSettings();
		settings.MissionCompletedCountSinceLastReviewGameDialogPrompted = 4;
		// Two declines raise the decline count to two and reset the missions-since-prompt counter
		// from four to zero.
		PTRating.GetInstance().OnUserDeclinedToRate();
		PTRating.GetInstance().OnUserDeclinedToRate();
		Assert.Equal(2, settings.PlayerDeclinedToRateGameCount);
		Assert.Equal(0, settings.MissionCompletedCountSinceLastReviewGameDialogPrompted);
		Assert.False(PTRating.GetInstance().HasUserRatedBefore());
		PTRating.GetInstance().GoToAppStorePage();
		Assert.True(settings.PlayerHasRatedGameBefore);
		// Rating opens the Play Store review page, which the Android plugin records as a call.
		Assert.Contains("openReviewPageInPlayStore(False)", Prime31.EtceteraAndroid.Calls);
		PTRating.GetInstance().OnUserDeclinedToRateForever();
		// One frame is run before the second Boot, which must then read both the rated flag and
		// the declined-forever flag from the save.
		EngineHost.Frame(0.1f);

		Boot();
		Assert.True(PTRating.GetInstance().HasUserRatedBefore());
		Assert.True(GameData.GetInstance().GetSettings().PlayerDeclinedToRateGameForever);
	}
}
