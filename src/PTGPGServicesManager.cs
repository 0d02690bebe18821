/*
 * A lazily created singleton wraps Google Play Games. Initialise builds a configuration with saved
 * games enabled, then signs in unless the player data records an earlier cancelled login. Sign-in
 * results go to playerAuthComplete, which records the attempt, turns immersive mode back on and
 * reports to the stored callback. Achievement, score and UI calls are skipped unless the manager
 * is initialised and signed in. Server auth codes pass through one stored callback that is cleared
 * after its reply.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class PTGPGServicesManager
{
    public delegate void OnGPGSAuthenticateAttempt(bool success);

    private static PTGPGServicesManager s_Instance = null;

    /// <summary>
    /// Set after any finished sign-in attempt, or when one is skipped because of a past cancel; it
    /// blocks further automatic attempts, so only Authenticate(true) retries.
    /// </summary>
    private bool                    m_Initialised = false;
    private bool                    m_bAuthenticationAttempted = false;
    private OnGPGSAuthenticateAttempt m_authCallback;

    private Action<bool, string>    m_authCodeCallback;

    public static PTGPGServicesManager GetInstance()
    {
        if( s_Instance == null )
        {
            s_Instance = new PTGPGServicesManager();
        }
        return s_Instance;
    }

    public void Initialise(OnGPGSAuthenticateAttempt authCallback)
    {
        // The callback is replaced on every call, even when initialisation has already run.
        m_authCallback = authCallback;
        if (!m_Initialised)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
    			.EnableSavedGames()
    			.Build();
            PlayGamesPlatform.InitializeInstance(config);

            m_Initialised = true;

                // A player who once cancelled is not prompted again, and is marked as attempted so
                // that Authenticate without force does nothing.
                bool hasEverCancelledLogin = GameData.GetInstance().GetPlayerData().GetHasEverCancelledGPGSLogin();

                if (!hasEverCancelledLogin)
                {
                    // m_Initialised is already true here, so this call reaches the sign-in branch
                    // instead of looping back into Initialise.
                    Authenticate();
                }
                else
                {
                    UnityEngine.Debug.Log("PTGPGServicesManager.Initialise() NOT AUTHENTICATING (HasEverCancelledLogIn=true)");
                    m_bAuthenticationAttempted = true;
                }
        }
    }

    public void Authenticate(bool force = false)
    {
        if (!m_Initialised)
        {
            // Before initialisation, Authenticate hands over to Initialise, which signs in only if
            // the player never cancelled; force is ignored on this path.
            Initialise(m_authCallback);
        }
        else
        {
            // force skips both checks, so even a signed-in player can be asked again.
            if ((!IsAuthenticated() && !m_bAuthenticationAttempted) || force)
            {
                PlayGamesPlatform.Instance.localUser.Authenticate(playerAuthComplete);
            }
        }
    }

    public void SignOut()
    {
        // The callback hears false only if a user was actually signed in.
        if ( IsAuthenticated() )
        {
            PlayGamesPlatform.Instance.SignOut();

            if( m_authCallback != null )
            {
                // update the GUI
                m_authCallback(false);
            }
        }
   }

    public bool AuthenticationAttempted()
    {
        return m_bAuthenticationAttempted;
    }

    public bool IsAuthenticated()
    {
        // Checking m_Initialised first means PlayGamesPlatform.Instance is not read before
        // InitializeInstance has run.
        return m_Initialised && PlayGamesPlatform.Instance.localUser.authenticated;
    }

    private bool _IsAuthenticatedInternal()
    {
        return m_Initialised && PlayGamesPlatform.Instance.localUser.authenticated;
    }

    public bool IsInitialized()
    {
        return m_Initialised;
    }

    public string GetLocalPlayerName()
    {
        if (!IsAuthenticated())
        {
            // Callers get an empty string, not null, when signed out.
            return string.Empty;
        }

        return PlayGamesPlatform.Instance.localUser.userName;
    }

    public string GetLocalPlayerID()
    {
        if (!_IsAuthenticatedInternal())
        {
            return string.Empty;
        }

        return PlayGamesPlatform.Instance.localUser.id;
    }

    public Texture2D GetLocalPlayerImage() 
    {
         if (!_IsAuthenticatedInternal()){
             return null;
         }

        return PlayGamesPlatform.Instance.localUser.image;
    }

    public void UnlockAchievement(string achievementID)
    {
        if (_IsAuthenticatedInternal())
        {
            // A progress of 100 reports the achievement as complete; the result of the report is
            // ignored.
            PlayGamesPlatform.Instance.ReportProgress(achievementID, 100, (bool success) => {});
        }
    }

    public void IncrementAchievement(string achievementID, int increment)
    {
        if (_IsAuthenticatedInternal())
        {
            PlayGamesPlatform.Instance.IncrementAchievement(achievementID, increment, (bool success) => {});
        }
    }

    public void SubmitScore(string leaderboardID, int score)
    {
        if ( _IsAuthenticatedInternal() )
        {
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (bool success) => {});
        }
    }

    public void ShowAchievements()
    {
        if (_IsAuthenticatedInternal())
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboards()
    {
        if (_IsAuthenticatedInternal())
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void ShowLeaderboard(string leaderboardID)
    {
        if (_IsAuthenticatedInternal())
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
        }
    }

    public void RequestServerAuthCode(Action<bool, string> onGetAuthCode)
    {
        // The callback is stored before the request starts, so a reply that comes at once finds
        // it; only one request can be pending at a time.
        m_authCodeCallback = onGetAuthCode;
        PlayGamesPlatform.Instance.GetServerAuthCode(OnGetServerAuthCode);
    }

    public void OnGetServerAuthCode(CommonStatusCodes status, string code)
    {
        // A reply with no request waiting (a repeat, or one after the callback was cleared) is
        // dropped.
        if (m_authCodeCallback == null)
        {
            return;
        }

        // SuccessCached counts as success, so a code served from cache still reaches the caller.
        if (status == CommonStatusCodes.Success || status == CommonStatusCodes.SuccessCached)
        {
            m_authCodeCallback(true, code);
        }
        else
        {
            m_authCodeCallback(false, null);
        }

        m_authCodeCallback = null;
    }

    // MY PRIVATE METHODS

    private void playerAuthComplete(bool success)
    {
        m_bAuthenticationAttempted = true;
        if (success)
        {
            // Immersive mode is turned back on after either outcome.
            Prime31.EtceteraAndroid.enableImmersiveMode (true);
            if ( m_authCallback != null ) { m_authCallback(true); }
        } 
        else 
        {
            // The cancelled flag is set only when PTInternet reports a connection, so a failure
            // while offline still allows a later automatic sign-in.
            if (PTInternet.IsConnected())
            {
                GameData.GetInstance().GetPlayerData().SetHasEverCancelledGPGSLogin(true);
            }

            Prime31.EtceteraAndroid.enableImmersiveMode (true);
            if ( m_authCallback != null ) { m_authCallback(false); }
        }
    }

}
