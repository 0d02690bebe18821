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
	}

	public class GSObject : GSData
	{
		public GSObject(string type) { m_data["@class"] = type; }
		public string Type { get { return GetString("@class"); } }
		public GSObject AddString(string name, string value) { m_data[name] = value; return this; }
		public GSObject AddBoolean(string name, bool value) { m_data[name] = value; return this; }
		public GSObject AddObject(string name, GSData value) { m_data[name] = value; return this; }
	}

	public class GSRequest : GSObject
	{
		public GSRequest(string type) : base(type) { }
	}

	public class GSTypedResponse
	{
		protected readonly GSData response;
		public GSTypedResponse(GSData response) { this.response = response; }
		public GSData BaseData { get { return response; } }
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

	/// <summary>The in-memory server: players by device or Google id; other requests answer an error.</summary>
	public static class GSServer
	{
		static readonly Dictionary<string, string> s_players = new Dictionary<string, string>();

		public static GSObject Handle(GSRequest request)
		{
			GSObject answer = new GSObject(request.Type.Replace("Request", "Response"));
			string key = null;
			if (request.Type == "DeviceAuthenticationRequest")
				key = "device:" + request.GetString("deviceId");
			else if (request.Type == "GooglePlusConnectRequest")
				key = "google:" + (request.GetString("code") ?? request.GetString("accessToken"));
			if (key == null || key.EndsWith(":"))
				return answer.AddObject("error", new GSObject("Error").AddString(key == null ? "@class" : "authentication", key == null ? "UNKNOWN_REQUEST" : "NOTAUTHORIZED"));
			string userId;
			bool newPlayer = !s_players.TryGetValue(key, out userId);
			if (newPlayer)
			{
				userId = "player-" + (s_players.Count + 1);
				s_players[key] = userId;
			}
			return answer.AddString("userId", userId).AddBoolean("newPlayer", newPlayer).AddString("authToken", Guid.NewGuid().ToString("N")).AddString("displayName", request.GetString("displayName"));
		}
	}
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GameSparks.Core.GSTypedResponse
	{
		public AuthenticationResponse(GameSparks.Core.GSData data) : base(data) { }
		public string UserId { get { return response.GetString("userId"); } }
		public string AuthToken { get { return response.GetString("authToken"); } }
		public string DisplayName { get { return response.GetString("displayName"); } }
		public bool? NewPlayer { get { return response.GetBoolean("newPlayer"); } }
	}
}

namespace GameSparks.Api.Messages
{
	/// <summary>A message the server pushes (none is pushed by the in-memory server).</summary>
	public class GSMessage : GameSparks.Core.GSTypedResponse
	{
		public GSMessage(GameSparks.Core.GSData data) : base(data) { }
	}
}

namespace GameSparks.RT
{
	/// <summary>Real-time sessions: none are opened by the in-memory server.</summary>
	public class GameSparksRTUnity { }
}
