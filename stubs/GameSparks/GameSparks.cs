// Stand-in for the GameSparks SDK (the game's server): the request and data classes the game's code
// builds on, answered at once by GSServer, a small in-memory server state.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	/// <summary>A bag of named values, as requests and responses carry them.</summary>
	public class GSData
	{
		protected readonly Dictionary<string, object> m_data;

		public GSData() { m_data = new Dictionary<string, object>(); }
		public GSData(Dictionary<string, object> data) { m_data = data; }

		public IDictionary<string, object> BaseData { get { return m_data; } }
		public string GetString(string name) { object v; return m_data.TryGetValue(name, out v) && v != null ? v.ToString() : null; }
		public bool? GetBoolean(string name) { object v; return m_data.TryGetValue(name, out v) && v is bool ? (bool?)v : null; }
		public GSData GetGSData(string name) { object v; return m_data.TryGetValue(name, out v) ? v as GSData : null; }
		public long? GetLong(string name) { object v; return m_data.TryGetValue(name, out v) && v is long ? (long?)v : null; }
		public List<GSData> GetGSDataList(string name) { object v; return m_data.TryGetValue(name, out v) ? v as List<GSData> : null; }
	}

	public class GSObject : GSData
	{
		public GSObject(string type) { m_data["@class"] = type; }
		public string Type { get { return GetString("@class"); } }
		public GSObject AddString(string name, string value) { m_data[name] = value; return this; }
		public GSObject AddBoolean(string name, bool value) { m_data[name] = value; return this; }
		public GSObject AddObject(string name, GSData value) { m_data[name] = value; return this; }
		public GSObject AddNumber(string name, long value) { m_data[name] = value; return this; }
	}

	public class GSRequest : GSObject
	{
		public GSRequest(string type) : base(type) { }
	}

	public class GSTypedResponse
	{
		protected readonly GSData response;
		public GSTypedResponse(GSData response) { this.response = response; }
		public GSData Errors { get { return response.GetGSData("error"); } }
		public bool HasErrors { get { return Errors != null; } }
	}

	/// <summary>A request of one type whose answer is read as TResponse by the request's BuildResponse.</summary>
	public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
	{
		protected readonly GSRequest request;

		protected GSTypedRequest(string requestType) { request = new GSRequest(requestType); }

		protected abstract GSTypedResponse BuildResponse(GSObject response);

		public void Send(Action<TResponse> callback)
		{
			TResponse answer = (TResponse)BuildResponse(GSServer.Handle(request));
			if (callback != null)
				callback(answer);
		}
	}

	/// <summary>
	/// The in-memory server: players by device id or by the Play Games player an auth code was
	/// issued for. A Play Games player it does not know yet is linked to the player signed in, a
	/// known one signs in to its own account, and with nobody signed in a new account is made,
	/// named by the sign-in's display name. A LogEventRequest is answered by the game's server
	/// scripts (GSServerGame.cs).
	/// </summary>
	public static partial class GSServer
	{
		static readonly Dictionary<string, string> s_players = new Dictionary<string, string>();
		static string s_currentPlayer;

		public static GSObject Handle(GSRequest request)
		{
			if (request.Type == "LogEventRequest")
			{
				GSObject gameAnswer = s_currentPlayer != null ? HandleGameEvent(request.GetString("eventKey"), request, s_currentPlayer) : null;
				return gameAnswer ?? Error("eventKey", s_currentPlayer == null ? "NOTAUTHENTICATED" : "INVALID");
			}
			// a device or Google sign-in
			GSObject answer = new GSObject(request.Type.Replace("Request", "Response"));
			string key = request.GetString("deviceId");
			if (request.Type == "GooglePlusConnectRequest")
				GooglePlayGames.PlayGamesPlatform.ServerAuthCodes.TryGetValue(request.GetString("code") ?? "", out key);
			if (key == null)
				return answer.AddObject("error", new GSObject("Error").AddString("authentication", "NOTAUTHORIZED"));
			key = request.Type + ":" + key;
			string userId;
			bool newPlayer = !s_players.TryGetValue(key, out userId);
			if (newPlayer && request.Type == "GooglePlusConnectRequest" && s_currentPlayer != null)
			{
				s_players[key] = userId = s_currentPlayer;
				newPlayer = false;
			}
			else if (newPlayer)
			{
				userId = "player-" + (s_players.Count + 1);
				s_players[key] = userId;
				if (!string.IsNullOrEmpty(request.GetString("displayName")))
					DisplayNames[userId] = request.GetString("displayName");
			}
			s_currentPlayer = userId;
			return answer.AddString("userId", userId).AddBoolean("newPlayer", newPlayer);
		}
	}
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GameSparks.Core.GSTypedResponse
	{
		public AuthenticationResponse(GameSparks.Core.GSData data) : base(data) { }
		public string UserId { get { return response.GetString("userId"); } }
		public bool? NewPlayer { get { return response.GetBoolean("newPlayer"); } }
	}
}

namespace GameSparks.Api.Requests
{
	/// <summary>Sends an event to the server's cloud code by its key, with attributes.</summary>
	public class LogEventRequest : GameSparks.Core.GSTypedRequest<LogEventRequest, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest") { }
		public LogEventRequest SetEventKey(string key) { request.AddString("eventKey", key); return this; }
		public LogEventRequest SetEventAttribute(string name, string value) { request.AddString(name, value); return this; }
		public LogEventRequest SetEventAttribute(string name, long value) { request.AddNumber(name, value); return this; }
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response) { return new GameSparks.Api.Responses.LogEventResponse(response); }
	}
}

namespace GameSparks.Api.Responses
{
	public class LogEventResponse : GameSparks.Core.GSTypedResponse
	{
		public LogEventResponse(GameSparks.Core.GSData data) : base(data) { }
		public GameSparks.Core.GSData ScriptData { get { return response.GetGSData("scriptData"); } }
	}
}

namespace GameSparks.Api.Messages
{
	/// <summary>A message the server pushes (none is pushed by the in-memory server).</summary>
	public class GSMessage { }
}

namespace GameSparks.RT
{
	/// <summary>Real-time sessions: none are opened by the in-memory server.</summary>
	public class GameSparksRTUnity { }
}
