/*
 * Abstract Facebook session layer whose singleton is created lazily and is always a
 * PTMultiPlatformFacebook. It holds the login flags, the permission-status map, the avatar cache
 * and the callbacks supplied by callers, while subclasses implement the SDK work through the
 * abstract methods. Subclasses write m_isLoggedIn, m_loggingInNow and m_permissionsList directly.
 * RecordLogin updates the persisted flags and asks GameData for a save. Load and Save move only
 * WasLoggedIn and HasEverLoggedIn through a PTKeyValueStore, so the live logged-in flag starts
 * false after a Load until a login is recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PTFacebookInterface
{

    private string m_userName;

    /// <summary>
    /// Default returned by the base UserID; PTMultiPlatformFacebook overrides UserID, so it never
    /// sees this value.
    /// </summary>
    private string m_userId = "NotKnown";

    protected bool m_loggingInNow;

    // Whether the player _is_ logged in. Note we need to check whether we're logged in to Facebook as well.
    protected bool m_isLoggedIn;

    /// <summary>
    /// Mirrors the last value given to RecordLogin and is the flag that is persisted, unlike
    /// m_isLoggedIn.
    /// </summary>
    private bool m_wasLoggedIn;

    /// <summary>
    /// Set to true by a successful RecordLogin and never cleared by a logout; only Load can reset
    /// it.
    /// </summary>
    private bool m_hasEverLoggedIn;

    private FriendsInvitedDelegate m_friendsInvitedCallback;

    private LoggedInDelegate m_facebookLoginCallback;

    private LoggedOutDelegate m_facebookLogoutCallback;

    protected PublishPermissionRequestDelegate m_publishPermissionRequestedDelegate;

    /// <summary>
    /// Avatar cache keyed by friend id, filled asynchronously by subclasses through AssignAvatar.
    /// </summary>
    protected Dictionary<string, Texture2D> m_avatars = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Maps each permission name to its last known status string, such as "declined" or "granted".
    /// </summary>
    protected Dictionary<string, string> m_permissionsList = new Dictionary<string, string>();

    protected PTFacebookInterface()
    {
    }

    public delegate void FriendsInvitedDelegate(int num, List<long> ids);

    public delegate void LoggedInDelegate(bool bSuccess, bool isFirstLogin);

    public delegate void LoggedOutDelegate(bool isLoggedIn);

    public delegate void PublishPermissionRequestDelegate(bool success);

    private static PTFacebookInterface m_instance;

    protected static PTModuleLog s_log = PTModuleLog.Create("FacebookInterface");

    /// <summary>
    /// Always builds the multi-platform implementation, then empties its permission map and clears
    /// all three caller callbacks so a new instance starts with no listeners.
    /// </summary>
    private static void CreateInstance()
    {
        m_instance = new PTMultiPlatformFacebook();

        m_instance.m_permissionsList.Clear();

        m_instance.LoginCallback = null;
        m_instance.LogoutCallback = null;
        m_instance.InviteCallback = null;
    }

    /// <summary>
    /// Lazily creates the single instance on the first call; every later call returns that same
    /// object.
    /// </summary>
    public static PTFacebookInterface GetInstance()
    {
        if (m_instance == null)
        {
            CreateInstance();
        }

        return m_instance;
    }

    public string UserName
    {
        get
        {
            return m_userName;
        }

        set
        {
            m_userName = value;
        }
    }

    public LoggedInDelegate LoginCallback
    {
        get
        {
            return m_facebookLoginCallback;
        }
        set
        {
            m_facebookLoginCallback = value;
        }
    }

    public LoggedOutDelegate LogoutCallback
    {
        get
        {
            return m_facebookLogoutCallback;
        }
        set
        {
            m_facebookLogoutCallback = value;
        }
    }

    public FriendsInvitedDelegate InviteCallback
    {
        get
        {
            return m_friendsInvitedCallback;
        }
        set
        {
            m_friendsInvitedCallback = value;
        }
    }

    /// <summary>
    /// Always empty here and not overridden in the subclass.
    /// </summary>
    public string AppID
    {
        get
        {
            return string.Empty;
        }
    }

    public bool LoggingInNow
    {
        get
        {
            return m_loggingInNow;
        }
    }

    public bool WasLoggedIn
    {
        get
        {
            return m_wasLoggedIn;
        }
    }

    public bool HasEverLoggedIn
    {
        get
        {
            return m_hasEverLoggedIn;
        }
    }

    public virtual string UserID
    {
        get
        {
            return m_userId;
        }
    }

    public virtual string AccessToken
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// True only when the stored status is exactly "granted"; a missing name or any other status
    /// gives false. For example, right after the subclass resets every entry to "declined", this
    /// returns false until a permissions query records "granted".
    /// </summary>
    public bool HasPermission(string permissionName)
    {
        if (m_permissionsList != null)
        {
            if (m_permissionsList.Count > 0)
            {
                if (m_permissionsList.ContainsKey(permissionName))
                {
                    if (m_permissionsList[permissionName] == "granted")
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public bool HasPublishPermissions()
    {
        return HasPermission("publish_actions");
    }

    public abstract void Init();

    public abstract void Update();

    public abstract void Login();

    public abstract void DoPostLogin();

    public abstract void RequestPublishPermissions(PublishPermissionRequestDelegate del);

    public abstract void Logout();

    public abstract bool IsLoggedIn();

    public abstract void GetFriendAvatar(string friendId);

    public abstract void InviteFriends(string title, string message);

    public abstract void ShareOnFeed(string caption, string linkToImage, string linkName, string link);

    public abstract void PublishActiveChallenge(int challenge);

    public abstract void ForceUpdatePermissions();

    protected void OnLoginAttempt()
    {
    }

    protected void OnLogout()
    {
    }

    /// <summary>
    /// Called with true after a successful login and with false on logout. HasEverLoggedIn is only
    /// ever raised here, never lowered, so a later logout keeps the first-login history.
    /// </summary>
    public void RecordLogin(bool login = true)
    {
        m_isLoggedIn = login;

        m_wasLoggedIn = login;

        if (login)
        {
            m_hasEverLoggedIn = true;
        }

        GameData.GetInstance().RequestSaveGame();
    }

    /// <summary>
    /// Missing keys default to false, so a fresh store reads as never logged in.
    /// </summary>
    public void Load(PTKeyValueStore kvs)
    {
        m_wasLoggedIn = kvs.GetBool("Facebook.WasLoggedIn", false);

        m_hasEverLoggedIn = kvs.GetBool("Facebook.HasEverLoggedIn", false);
    }

    public void Save(PTKeyValueStore kvs)
    {
        kvs.SetBool("Facebook.WasLoggedIn", m_wasLoggedIn);

        kvs.SetBool("Facebook.HasEverLoggedIn", m_hasEverLoggedIn);
    }

    /// <summary>
    /// Returns null until a download for that id has finished, or when the download failed.
    /// </summary>
    public Texture2D GetFriendAvatarTexture(string strFacebookID)
    {
        if (m_avatars.ContainsKey(strFacebookID))
        {
            return m_avatars[strFacebookID];
        }

        return null;
    }

    /// <summary>
    /// Overwrites any earlier texture for the same id, so the newest download wins.
    /// </summary>
    protected virtual void AssignAvatar(string friendId, Texture2D avatar)
    {
        m_avatars[friendId] = avatar;
    }

}
