/*
 * Implements the Facebook layer on top of the Unity SDK's FB class. Init is deferred while
 * offline, and Update keeps retrying it until FB.Init has been called once. Logins and
 * publish-permission requests share one permission list: InitPermissions resets every status to
 * "declined", then a "me/permissions" query fills in the real statuses through CheckPermissions
 * before DoPostLogin reports the result and records the login. A pending publish-permission
 * callback is stored in m_publishPermissionRequestedDelegate and is invoked and cleared once the
 * login or permission round trip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PTMultiPlatformFacebook : PTFacebookInterface
{

    /// <summary>
    /// Set as soon as Init is requested, even offline, so Update knows a retry is wanted.
    /// </summary>
    private bool m_hasCalledInit;

    /// <summary>
    /// Set only after FB.Init has been invoked, which stops Update from retrying.
    /// </summary>
    private bool m_hasActuallyCalledFBInit;

    /// <summary>
    /// Permissions requested at login. publish_actions is appended at most once, and
    /// m_permissionStatus is always resized together with this array so their indices stay aligned.
    /// </summary>
    private string[] m_permissions = new string[]
    {
        "user_friends",
    };

    private string[] m_permissionStatus = new string[]
    {
        "declined",
    };

    /// <summary>
    /// Comma-joined form of m_permissions passed to FB.Login, rebuilt by InitPermissions.
    /// </summary>
    private string m_permissionString = string.Empty;

    public PTMultiPlatformFacebook()
    {

    }

    public override string UserID
    {
        get
        {
            return FB.UserId;
        }
    }

    public override string AccessToken
    {
        get
        {
            return FB.AccessToken;
        }
    }

    /// <summary>
    /// When offline it returns after only setting m_hasCalledInit, leaving Update to call it again
    /// once connected.
    /// </summary>
    public override void Init()
    {
        m_hasCalledInit = true;

        if (!PTInternet.IsConnected())
        {
            return;
        }

        InitPermissions();

        FB.Init(OnInit);

        m_hasActuallyCalledFBInit = true;
    }

    /// <summary>
    /// Rebuilds the login string and resets every status to "declined" in both the array and the
    /// map. For example, {"user_friends","publish_actions"} gives "user_friends,publish_actions".
    /// It needs a non-empty m_permissions and a status array at least as long. The map is cleared
    /// first, so the Add calls cannot hit an existing key.
    /// </summary>
    private void InitPermissions()
    {
        m_permissionsList.Clear();

        m_permissionString = m_permissions[0];

        m_permissionStatus[0] = "declined";

        m_permissionsList.Add(m_permissions[0], "declined");

        if (m_permissions.Length > 1)
        {
            for (int i = 1; i < m_permissions.Length; i++)
            {
                m_permissionString = m_permissionString + "," + m_permissions[i];

                m_permissionStatus[i] = "declined";

                m_permissionsList.Add(m_permissions[i], "declined");
            }
        }
    }

    private void OnInit()
    {
        OnLoginAttempt();

        if (FB.IsLoggedIn)
        {
            DoPostLogin();
        }
        else
        {
            DoPostLogin();
        }
    }

    /// <summary>
    /// Retries Init each frame only while Init was requested, FB.Init has not run yet and the
    /// connection is back.
    /// </summary>
    public override void Update()
    {
        if (!m_hasActuallyCalledFBInit)
        {
            if (m_hasCalledInit)
            {
                if (PTInternet.IsConnected())
                {
                    Init();
                }
            }
        }
    }

    /// <summary>
    /// When not logged in, it starts an SDK login with the permission string. When already logged
    /// in, it only re-reads the granted permissions, and LoginPermissionCallback then runs
    /// DoPostLogin.
    /// </summary>
    public override void Login()
    {
        if (!IsLoggedIn())
        {
            m_loggingInNow = true;

            InitPermissions();

            FB.Login(m_permissionString, OnLoginCallback);
        }
        else
        {
            InitPermissions();

            FB.API("me/permissions", Facebook.HttpMethod.GET, LoginPermissionCallback);
        }
    }

    /// <summary>
    /// Reports true at once if already logged in, online and granted publish_actions, and reports
    /// false at once when offline. Otherwise it stores the callback and appends publish_actions if
    /// absent. It then either logs in, or logs in again with the wider permission string when a
    /// session exists. The stored callback later gets the outcome from LoginPermissionCallback, or
    /// false from OnLoginCallback.
    /// </summary>
    public override void RequestPublishPermissions(PublishPermissionRequestDelegate callback)
    {
        if (IsLoggedIn() && PTInternet.IsConnected() && HasPublishPermissions())
        {
            callback.Invoke(true);

            return;
        }

        // Not connected - we can't login.
        if (!PTInternet.IsConnected())
        {
            callback.Invoke(false);

            return;
        }

        m_publishPermissionRequestedDelegate = callback;

        string publishString = "publish_actions";

        bool contains = false;

        foreach (string permissionString in m_permissions)
        {
            contains |= (permissionString == publishString);
        }

        if (!contains)
        {
            // The new status slot stays null until the InitPermissions call below sets it to
            // "declined".
            System.Array.Resize(ref m_permissions, m_permissions.Length + 1);

            System.Array.Resize(ref m_permissionStatus, m_permissionStatus.Length + 1);

            m_permissions[m_permissions.Length - 1] = publishString;
        }

        if (!IsLoggedIn())
        {
            Login();
        }
        else
        {
            InitPermissions();

            FB.Login(m_permissionString, OnLoginCallback);
        }
    }

    /// <summary>
    /// Uses the update handlers, which leave the session as it is: only the permission map changes,
    /// unless the query fails and the SDK session is logged out.
    /// </summary>
    public override void ForceUpdatePermissions()
    {
        InitPermissions();

        FB.API("me/permissions", Facebook.HttpMethod.GET, UpdatePermissionCallback);
    }

    private void UpdatePermissionCallback(FBResult result)
    {
        CheckPermissions(result, OnUpdatedDeclinedPermissions, OnUpdatedGrantedPermissions, OnFailedPermissions);
    }

    /// <summary>
    /// Runs CheckPermissions first so HasPublishPermissions reads the freshly parsed statuses. The
    /// stored callback is then cleared so it fires only once.
    /// </summary>
    private void LoginPermissionCallback(FBResult result)
    {
        CheckPermissions(result, OnLoginDeclinedPermissions, OnLoginGrantedPermissions, OnFailedPermissions);

        if (m_publishPermissionRequestedDelegate != null)
        {
            m_publishPermissionRequestedDelegate.Invoke(HasPublishPermissions());

            m_publishPermissionRequestedDelegate = null;
        }
    }

    private delegate void DeclinedPermissionDelegate();

    private delegate void FailedPermissionDelegate();

    private delegate void GrantedPermissionDelegate();

    /// <summary>
    /// On an SDK error it only calls OnFailed. Otherwise it copies the status of each entry in the
    /// response's "data" list whose "permission" matches a requested name. Statuses the response
    /// leaves out stay "declined" from InitPermissions. If any status is "declined", OnDeclined
    /// runs; any other status, including an unknown string, counts toward OnGranted. For example,
    /// data holding only user_friends "granted" while publish_actions is also requested gives
    /// OnDeclined.
    /// </summary>
    private void CheckPermissions(
        FBResult result,
        DeclinedPermissionDelegate OnDeclined,
        GrantedPermissionDelegate OnGranted,
        FailedPermissionDelegate OnFailed)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            if (OnFailed != null)
            {
                OnFailed();
            }
        }
        else
        {
            Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;

            IDictionary responseData = dict;

            foreach (IDictionary permissionEntry in (List<object>)responseData["data"])
            {
                int permissionIndex = 0;

                foreach (string permissionName in m_permissions)
                {
                    if ((string)permissionEntry["permission"] == permissionName)
                    {
                        m_permissionStatus[permissionIndex] = (string)permissionEntry["status"];

                        m_permissionsList[m_permissions[permissionIndex]] = m_permissionStatus[permissionIndex];
                    }

                    permissionIndex++;
                }
            }

            for (int i = 0; i < m_permissionStatus.Length; i++)
            {
                if (m_permissionStatus[i] == "declined")
                {
                    if (OnDeclined != null)
                    {
                        OnDeclined();
                    }

                    return;
                }
            }

            if (OnGranted != null)
            {
                OnGranted();
            }
        }
    }

    /// <summary>
    /// A login continues whether or not every permission was granted; the permission map records
    /// which ones were granted.
    /// </summary>
    private void OnLoginGrantedPermissions()
    {
        DoPostLogin();
    }

    private void OnLoginDeclinedPermissions()
    {
        DoPostLogin();
    }

    private void OnUpdatedGrantedPermissions()
    {
    }

    private void OnUpdatedDeclinedPermissions()
    {
    }

    /// <summary>
    /// A failed permission query ends the SDK session when one exists.
    /// </summary>
    private void OnFailedPermissions()
    {
        if (FB.IsLoggedIn)
        {
            Logout();
        }
    }

    /// <summary>
    /// Clears the in-progress flag whatever the outcome. On failure DoPostLogin is not reached from
    /// here, so LoginCallback is not invoked. Only a pending publish request hears about the
    /// failure, with false.
    /// </summary>
    private void OnLoginCallback(FBResult result)
    {
        m_loggingInNow = false;

        if (FB.IsLoggedIn)
        {
            FB.API("me/permissions", Facebook.HttpMethod.GET, LoginPermissionCallback);
        }
        else
        {
            if (m_publishPermissionRequestedDelegate != null)
            {
                m_publishPermissionRequestedDelegate.Invoke(false);

                m_publishPermissionRequestedDelegate = null;
            }
        }

        OnLoginAttempt();
    }

    /// <summary>
    /// The callback runs before RecordLogin, so isFirstLogin is true for the very first successful
    /// login. If these steps were swapped, it would always be false. RecordLogin(true) is also what
    /// sets m_isLoggedIn, which makes IsLoggedIn return true.
    /// </summary>
    public override void DoPostLogin()
    {
        if (LoginCallback != null)
        {
            LoginCallback(FB.IsLoggedIn, !HasEverLoggedIn);
        }

        if (FB.IsLoggedIn)
        {
            RequestUserName();

            RecordLogin(true);
        }
    }

    /// <summary>
    /// Both the SDK session and the local flag set by RecordLogin must be true.
    /// </summary>
    public override bool IsLoggedIn()
    {
        return FB.IsLoggedIn && m_isLoggedIn;
    }

    /// <summary>
    /// The logout callback receives the SDK state read after FB.Logout. RecordLogin(false) clears
    /// WasLoggedIn and requests a save but keeps HasEverLoggedIn.
    /// </summary>
    public override void Logout()
    {
        FB.Logout();

        m_isLoggedIn = false;

        if (LogoutCallback != null)
        {
            LogoutCallback(FB.IsLoggedIn);
        }

        RecordLogin(false);

        OnLogout();
    }

    protected void RequestUserName()
    {
        FB.API("/v2.0/me?fields=name", Facebook.HttpMethod.GET, OnUserNameRequestCallback);
    }

    /// <summary>
    /// UserName changes only when the reply parses and holds a "name" key; otherwise the earlier
    /// name is kept.
    /// </summary>
    void OnUserNameRequestCallback(FBResult result)
    {
        if (result.Error == null)
        {
            IDictionary dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as IDictionary;

            if (dict.Contains("name"))
            {
                UserName = dict["name"].ToString();
            }
        }
    }

    /// <summary>
    /// Requests a 120 by 120 square picture and caches it under the same friend id. A failed
    /// request leaves the cache unchanged.
    /// </summary>
    public override void GetFriendAvatar(string friendId)
    {
        FB.API("/v2.0/" + friendId + "/picture?type=square&width=120&height=120&access_token=" + AccessToken, Facebook.HttpMethod.GET, (FBResult result) =>
        {
            if (result.Error == null)
            {
                AssignAvatar(friendId, result.Texture);
            }
        });
    }

    /// <summary>
    /// Static, so it reaches state through the singleton. An "error" reply or a "cancelled" reply
    /// yields 0 invites with an empty list, and a "cancelled" reply still records a login. A "to"
    /// list is parsed into ids. InviteCallback is invoked in every case, including a reply with
    /// none of these keys.
    /// </summary>
    private static void OnInviteFriendsCallback(FBResult response)
    {
        int numInvites = 0;

        var responseObject = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;

        object obj;

        List<long> ids = new List<long>();

        if (responseObject.TryGetValue("error", out obj))
        {
        }
        else if (responseObject.TryGetValue("cancelled", out obj))
        {
            PTFacebookInterface.GetInstance().RecordLogin();
        }
        else if (responseObject.TryGetValue("to", out obj))
        {
            ids = ((PTMultiPlatformFacebook)PTFacebookInterface.GetInstance()).ConvertList((List<object>)obj);

            numInvites = ids.Count;

            PTFacebookInterface.GetInstance().RecordLogin();
        }

        if (PTFacebookInterface.GetInstance().InviteCallback != null)
        {
            PTFacebookInterface.GetInstance().InviteCallback(numInvites, ids);
        }
    }

    public override void InviteFriends(string title, string message)
    {
        FB.AppRequest(
            message,                            // Challenge message to friend.
            null,                               // Array of target friend ids.
            null,                               // Array of filter options.
            null,                               // Excluded friends.
            null,                               // Max recipients.
            string.Empty,                       // Data sent between the app and friends.
            title,                              // Title for invite UI.
            OnInviteFriendsCallback
        );
    }

    /// <summary>
    /// Entries that fail to parse as long are skipped silently, so the result can be shorter than
    /// the input. For example, ["123","x"] gives [123].
    /// </summary>
    private List<long> ConvertList(List<object> list)
    {
        List<long> ret = new List<long>();

        foreach (object o in list)
        {
            try
            {
                ret.Add(long.Parse(o.ToString()));
            }
            catch (System.Exception)
            {

            }
        }
        return ret;
    }

    /// <summary>
    /// Both a cancelled share and a posted share with an "id" record a login; a reply with neither
    /// key changes nothing.
    /// </summary>
    private void OnShareLogCallback(FBResult response)
    {
        var responseObject = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;

        object obj;

        if (responseObject.TryGetValue("cancelled", out obj))
        {
            RecordLogin(true);
        }
        else if (responseObject.TryGetValue("id", out obj))
        {
            RecordLogin(true);
        }
    }

    /// <summary>
    /// Only the link, its name, the caption and the image link are filled in; every other Feed
    /// argument is empty or null.
    /// </summary>
    public override void ShareOnFeed(string caption, string linkToImage, string linkName, string link)
    {
        Facebook.FacebookDelegate callback = new Facebook.FacebookDelegate(OnShareLogCallback);

        FB.Feed
        (
            string.Empty,
            link,
            linkName,
            caption,
            string.Empty,
            linkToImage,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            null,
            callback
        );
    }

    /// <summary>
    /// Posts the value as the "score" field; the reply is ignored.
    /// </summary>
    public override void PublishActiveChallenge(int challenge)
    {
        var dict = new Dictionary<string, string>() { { "score", challenge.ToString() } };

        FB.API("/v2.0/me/scores?access_token=" + AccessToken,
            Facebook.HttpMethod.POST, (FBResult result) =>
            {
            }, dict);
    }
}
