// Stand-in for the Facebook SDK for Unity (FB, FBResult, the delegates, HttpMethod): a plain sign-in
// with an in-memory user (FB.User). Login, the Graph queries the game makes and the request and feed
// dialogs are answered at once from that user, as the JSON text the SDK hands back. The user accepts
// every prompt, unless FB.CancelNextLogin is set, which cancels the next login.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);
	public enum HttpMethod { GET, POST }
}

/// <summary>A user of the in-memory sign-in, with what Facebook keeps for them.</summary>
public class FBUser
{
	public readonly string Id;
	public readonly string Name;
	/// <summary>The permissions granted (the user grants every one asked).</summary>
	public readonly List<string> Permissions = new List<string>();
	public readonly List<FBUser> Friends = new List<FBUser>();

	public FBUser(string id, string name)
	{
		Id = id;
		Name = name;
	}
}

public class FBResult
{
	public FBResult(string text, string error, Texture2D texture)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }
	/// <summary>Null on success.</summary>
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

public static class FB
{
	static bool s_initialized;
	static string s_accessToken = "";
	static int s_lastId;

	/// <summary>The user who signs in.</summary>
	public static FBUser User = NewUser();
	/// <summary>Set by a test: the next login is cancelled by the user (then it clears).</summary>
	public static bool CancelNextLogin;

	public static bool IsLoggedIn { get { return s_accessToken != ""; } }
	public static string UserId { get { return IsLoggedIn ? User.Id : ""; } }
	public static string AccessToken { get { return s_accessToken; } }

	/// <summary>Not part of the SDK: back to a fresh, uninitialised SDK and a new default user.</summary>
	public static void Reset()
	{
		s_initialized = false;
		s_accessToken = "";
		CancelNextLogin = false;
		User = NewUser();
	}

	static FBUser NewUser()
	{
		FBUser user = new FBUser("100000000000001", "Test User");
		user.Friends.Add(new FBUser("100000000000002", "Friend One"));
		user.Friends.Add(new FBUser("100000000000003", "Friend Two"));
		return user;
	}

	public static void Init(Facebook.InitDelegate onInitComplete)
	{
		s_initialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>scope: comma-separated permissions; the user grants them all, or cancels.</summary>
	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		CheckInit();
		if (CancelNextLogin)
		{
			CancelNextLogin = false;
			Answer(callback, Json("cancelled", true));
			return;
		}
		foreach (string permission in ("public_profile," + scope).Split(','))
			if (permission.Trim() != "" && !User.Permissions.Contains(permission.Trim()))
				User.Permissions.Add(permission.Trim());
		if (!IsLoggedIn)
			s_accessToken = Guid.NewGuid().ToString("N");
		Answer(callback, Json("user_id", User.Id, "access_token", s_accessToken, "granted_permissions", User.Permissions));
	}

	public static void Logout()
	{
		CheckInit();
		s_accessToken = "";
	}

	/// <summary>
	/// Graph queries, with or without a version prefix: GET me or an id (id and name), GET
	/// me/permissions, GET id/picture (a texture), POST me/scores (needs publish_actions).
	/// An access_token argument must be the session's.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		CheckInit();
		int q = query.IndexOf('?');
		string token = s_accessToken;
		if (q >= 0)
			foreach (string pair in query.Substring(q + 1).Split('&'))
				if (pair.StartsWith("access_token="))
					token = Uri.UnescapeDataString(pair.Substring(13));
		List<string> path = new List<string>((q < 0 ? query : query.Substring(0, q)).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
		if (path.Count > 0 && path[0].StartsWith("v") && path[0].Contains("."))
			path.RemoveAt(0);

		FBUser node = path.Count == 0 ? null : FindUser(path[0]);
		string edge = path.Count > 1 ? path[1] : "";
		if (token == "" || token != s_accessToken || node == null)
			Fail(callback, token == "" ? "not signed in" : token != s_accessToken ? "not this session's access token" : "no such user");
		else if (edge == "" && method == Facebook.HttpMethod.GET)
			Answer(callback, Json("id", node.Id, "name", node.Name));
		else if (edge == "permissions" && method == Facebook.HttpMethod.GET && node == User)
			Answer(callback, Json("data", User.Permissions.ConvertAll(p => new Dictionary<string, string> { { "permission", p }, { "status", "granted" } })));
		else if (edge == "picture" && method == Facebook.HttpMethod.GET)
			Answer(callback, "", null, new Texture2D());
		else if (edge == "scores" && method == Facebook.HttpMethod.POST && node == User)
		{
			if (User.Permissions.Contains("publish_actions"))
				Answer(callback, Json("success", true));
			else
				Fail(callback, "publish_actions not granted");
		}
		else
			Fail(callback, "not answered here: " + method + " " + query);
	}

	/// <summary>The request dialog: the user sends it to all friends.</summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		CheckInit();
		if (!IsLoggedIn)
			Fail(callback, "not signed in");
		else
			Answer(callback, Json("request", NextId(), "to", User.Friends.ConvertAll(f => f.Id)));
	}

	/// <summary>The feed dialog: the user posts it.</summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
	{
		CheckInit();
		if (!IsLoggedIn)
			Fail(callback, "not signed in");
		else
			Answer(callback, Json("id", User.Id + "_" + NextId()));
	}

	static void CheckInit()
	{
		if (!s_initialized)
			throw new InvalidOperationException("FB.Init was not called");
	}

	static FBUser FindUser(string id)
	{
		return id == "me" || id == User.Id ? User : User.Friends.Find(f => f.Id == id);
	}

	static string NextId()
	{
		return (++s_lastId + 500000000000000L).ToString();
	}

	static string Json(params object[] pairs)
	{
		Dictionary<string, object> obj = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2)
			obj[(string)pairs[i]] = pairs[i + 1];
		return JsonSerializer.Serialize(obj);
	}

	/// <summary>A failure: Error is set and the text holds it under "error".</summary>
	static void Fail(Facebook.FacebookDelegate callback, string message)
	{
		Answer(callback, Json("error", message), message);
	}

	static void Answer(Facebook.FacebookDelegate callback, string text, string error = null, Texture2D texture = null)
	{
		if (callback != null)
			callback(new FBResult(text, error, texture));
	}
}
