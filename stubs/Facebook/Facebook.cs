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
	/// <summary>Permission name to "granted" or "declined", as me/permissions reports it.</summary>
	public readonly Dictionary<string, string> Permissions = new Dictionary<string, string>();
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
			Answer(callback, Json("cancelled", true), null, null);
			return;
		}
		User.Permissions["public_profile"] = "granted";
		foreach (string permission in scope.Split(','))
			if (permission.Trim() != "")
				User.Permissions[permission.Trim()] = "granted";
		if (!IsLoggedIn)
			s_accessToken = Guid.NewGuid().ToString("N");
		List<string> granted = new List<string>();
		foreach (KeyValuePair<string, string> p in User.Permissions)
			if (p.Value == "granted")
				granted.Add(p.Key);
		Answer(callback, Json("user_id", User.Id, "access_token", s_accessToken, "granted_permissions", granted), null, null);
	}

	public static void Logout()
	{
		CheckInit();
		s_accessToken = "";
	}

	/// <summary>
	/// Graph queries, with or without a version prefix: GET me or an id (fields id, name), GET
	/// me/permissions, GET id/picture (a texture), POST me/scores
	/// (needs publish_actions). An access_token argument must be the session's.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		CheckInit();
		int q = query.IndexOf('?');
		Dictionary<string, string> args = new Dictionary<string, string>();
		if (q >= 0)
			foreach (string pair in query.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				args[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		if (formData != null)
			foreach (KeyValuePair<string, string> pair in formData)
				args[pair.Key] = pair.Value;
		List<string> path = new List<string>((q < 0 ? query : query.Substring(0, q)).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
		if (path.Count > 0 && path[0].StartsWith("v") && path[0].Contains("."))
			path.RemoveAt(0);

		string token;
		if (!args.TryGetValue("access_token", out token))
			token = s_accessToken;
		if (token == "")
		{
			Fail(callback, "not signed in");
			return;
		}
		if (token != s_accessToken)
		{
			Fail(callback, "not this session's access token");
			return;
		}
		FBUser node = path.Count == 0 ? null : path[0] == "me" ? User : FindUser(path[0]);
		if (node == null)
		{
			Fail(callback, "no such user");
			return;
		}
		string edge = path.Count > 1 ? path[1] : "";
		if (edge == "" && method == Facebook.HttpMethod.GET)
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			string wanted;
			foreach (string field in (args.TryGetValue("fields", out wanted) ? wanted : "id,name").Split(','))
			{
				if (field == "id")
					fields["id"] = node.Id;
				else if (field == "name")
					fields["name"] = node.Name;
				else
				{
					Fail(callback, "no field " + field);
					return;
				}
			}
			Answer(callback, JsonSerializer.Serialize(fields), null, null);
		}
		else if (edge == "permissions" && method == Facebook.HttpMethod.GET && node == User)
		{
			List<object> data = new List<object>();
			foreach (KeyValuePair<string, string> p in User.Permissions)
				data.Add(new Dictionary<string, object> { { "permission", p.Key }, { "status", p.Value } });
			Answer(callback, Json("data", data), null, null);
		}
		else if (edge == "picture" && method == Facebook.HttpMethod.GET)
			Answer(callback, "", null, new Texture2D());
		else if (edge == "scores" && method == Facebook.HttpMethod.POST && node == User)
		{
			string scoreText;
			long score;
			string status;
			if (!User.Permissions.TryGetValue("publish_actions", out status) || status != "granted")
				Fail(callback, "publish_actions not granted");
			else if (!args.TryGetValue("score", out scoreText) || !long.TryParse(scoreText, out score))
				Fail(callback, "the score is not a number");
			else
				Answer(callback, Json("success", true), null, null);
		}
		else
			Fail(callback, "not answered here: " + method + " " + query);
	}

	/// <summary>The request dialog: the user sends it to all friends; with no friends it is cancelled.</summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		CheckInit();
		if (!IsLoggedIn || string.IsNullOrEmpty(message))
		{
			Fail(callback, IsLoggedIn ? "no message" : "not signed in");
			return;
		}
		List<string> ids = new List<string>();
		foreach (FBUser friend in User.Friends)
			ids.Add(friend.Id);
		if (ids.Count == 0)
		{
			Answer(callback, Json("cancelled", true), null, null);
			return;
		}
		Answer(callback, Json("request", NextId(), "to", ids), null, null);
	}

	/// <summary>The feed dialog: the user posts it.</summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
	{
		CheckInit();
		if (!IsLoggedIn)
		{
			Fail(callback, "not signed in");
			return;
		}
		Answer(callback, Json("id", User.Id + "_" + NextId()), null, null);
	}

	static void CheckInit()
	{
		if (!s_initialized)
			throw new InvalidOperationException("FB.Init was not called");
	}

	static FBUser FindUser(string id)
	{
		if (id == User.Id)
			return User;
		return User.Friends.Find(f => f.Id == id);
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
		Answer(callback, Json("error", message), message, null);
	}

	static void Answer(Facebook.FacebookDelegate callback, string text, string error, Texture2D texture)
	{
		if (callback != null)
			callback(new FBResult(text, error, texture));
	}
}
