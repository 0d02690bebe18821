// Stand-in for Unity's WWW: real HTTP through the framework's HttpClient, run in the background from
// the constructor; a coroutine yields it until it is done. Only hosts named in HostOverrides are reached,
// as plain http on this machine; any other host fails at once (there is no outside network).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		/// <summary>Host the code names (e.g. "s3.amazonaws.com") to "127.0.0.1:PORT" on this machine.</summary>
		public static readonly Dictionary<string, string> HostOverrides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { UseProxy = false });

		volatile bool m_isDone;
		string m_error;
		byte[] m_bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }

		/// <summary>A GET (the game posts nothing); headers are sent as they are.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri;
			string target;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !HostOverrides.TryGetValue(uri.Host, out target))
			{
				Finish("Cannot resolve destination host");
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "http://" + target + uri.PathAndQuery);
			if (headers != null)
				foreach (KeyValuePair<string, string> header in headers)
					request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			Task.Run(() => Fetch(request));
		}

		void Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = s_client.Send(request))
				{
					m_bytes = response.Content.ReadAsByteArrayAsync().Result;
					Finish(response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(e.GetBaseException().Message);
			}
		}

		void Finish(string error)
		{
			m_error = error;
			m_isDone = true;
		}

		public override bool keepWaiting { get { return !m_isDone; } }
		/// <summary>Null when the request succeeded; the HTTP status ("403 Forbidden") or the failure otherwise.</summary>
		public string error { get { return m_isDone ? m_error : null; } }
		public string text { get { return m_isDone ? new System.Text.UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF') : ""; } }
	}
}
