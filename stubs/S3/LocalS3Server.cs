// Stand-in for Amazon S3 and the game's time server: a small HTTP server on 127.0.0.1 (HttpListener)
// that serves GET /<bucket>/<key> from <folder>/<bucket>/<key>, checking AWS Signature Version 2
// (dated by x-amz-date, as the game signs) when the request is signed, and the time JSON at /time.php, both from its own clock (this machine's
// UTC plus ClockOffset). Point the code at it with RouteHosts, which sets WWW.HostOverrides.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

namespace S3
{
	public sealed class LocalS3Server
	{
		static readonly TimeSpan MaxSkew = TimeSpan.FromMinutes(15);

		HttpListener m_listener;
		string m_folder;
		string m_accessKeyId;
		string m_secretKey;
		readonly List<string> m_requests = new List<string>();

		/// <summary>"127.0.0.1:PORT", the value for WWW.HostOverrides.</summary>
		string m_address;
		/// <summary>Whether unsigned requests are served (a public bucket); signed ones are always checked.</summary>
		bool m_isPublic;
		/// <summary>How far the server's clock is from this machine's.</summary>
		public TimeSpan ClockOffset { get; set; }
		DateTime UtcNow { get { return DateTime.UtcNow + ClockOffset; } }

		/// <summary>Each request handled, as "GET /path?query 200".</summary>
		public string[] Requests { get { lock (m_requests) return m_requests.ToArray(); } }

		/// <summary>Starts listening on a free port.</summary>
		public void Start(string folder, string accessKeyId, string secretKey, bool isPublic = false)
		{
			m_folder = Path.GetFullPath(folder);
			m_accessKeyId = accessKeyId;
			m_secretKey = secretKey;
			m_isPublic = isPublic;
			for (int attempt = 0; m_listener == null; attempt++)
			{
				m_address = "127.0.0.1:" + FreePort();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://" + m_address + "/");
				try
				{
					listener.Start();
					m_listener = listener;
				}
				catch (HttpListenerException) when (attempt < 10)
				{
					listener.Close();
				}
			}
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start(m_listener);
		}

		public void Stop()
		{
			if (m_listener != null)
				m_listener.Close();
			m_listener = null;
		}

		/// <summary>Points the given host names (e.g. "s3.amazonaws.com", "timeserver.example") at this server.</summary>
		public void RouteHosts(params string[] hosts)
		{
			foreach (string host in hosts)
				WWW.HostOverrides[host] = m_address;
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Serve(object state)
		{
			HttpListener listener = (HttpListener)state;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context.Request, context.Response);
				}
				catch (Exception e)
				{
					Console.WriteLine("[LocalS3Server] " + e);
				}
				finally
				{
					// the body is chunked, so the client has it only now, after the request is recorded
					context.Response.Close();
				}
			}
		}

		void Handle(HttpListenerRequest request, HttpListenerResponse response)
		{
			string rawPath = request.RawUrl;
			int q = rawPath.IndexOf('?');
			if (q >= 0)
				rawPath = rawPath.Substring(0, q);
			int status;
			if (rawPath == "/time.php")
			{
				DateTime now = UtcNow;
				status = Send(response, "application/json", Encoding.UTF8.GetBytes(string.Format("{{\"year\":{0},\"month\":{1},\"day\":{2},\"hour\":{3},\"minute\":{4},\"second\":{5}}}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second)));
			}
			else
				status = GetObject(request, response, rawPath);
			lock (m_requests)
				m_requests.Add(request.HttpMethod + " " + request.RawUrl + " " + status);
		}

		int GetObject(HttpListenerRequest request, HttpListenerResponse response, string rawPath)
		{
			string authorization = request.Headers["Authorization"];
			if (authorization == null)
			{
				if (!m_isPublic)
					return Error(response, 403);
			}
			else
			{
				DateTime sent;
				if (authorization != "AWS " + m_accessKeyId + ":" + Sign(StringToSign(request, rawPath))
					|| !DateTime.TryParseExact(request.Headers["x-amz-date"], "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out sent)
					|| (sent - UtcNow).Duration() > MaxSkew)
					return Error(response, 403);
			}
			string file = Path.Combine(m_folder, Uri.UnescapeDataString(rawPath).TrimStart('/'));
			if (!File.Exists(file))
				return Error(response, 404);
			return Send(response, "application/octet-stream", File.ReadAllBytes(file));
		}

		/// <summary>
		/// "GET\n\n\n\n" (no body, and the Date line blank as x-amz-date is sent), then each x-amz-*
		/// header as "name:value\n" by name, then the resource: the request path as sent.
		/// </summary>
		static string StringToSign(HttpListenerRequest request, string rawPath)
		{
			StringBuilder s = new StringBuilder("GET\n\n\n\n");
			SortedDictionary<string, string> amz = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (string name in request.Headers.AllKeys)
				if (name.StartsWith("x-amz-", StringComparison.OrdinalIgnoreCase))
				{
					string[] values = request.Headers.GetValues(name);
					for (int i = 0; i < values.Length; i++)
						values[i] = values[i].Trim();
					amz[name.ToLowerInvariant()] = string.Join(",", values);
				}
			foreach (KeyValuePair<string, string> header in amz)
				s.Append(header.Key).Append(':').Append(header.Value).Append('\n');
			return s.Append(rawPath).ToString();
		}

		string Sign(string stringToSign)
		{
			using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(m_secretKey)))
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
		}

		static int Send(HttpListenerResponse response, string contentType, byte[] body)
		{
			response.StatusCode = 200;
			response.ContentType = contentType;
			response.OutputStream.Write(body, 0, body.Length);
			return 200;
		}

		/// <summary>A refusal: the status alone, which is what the game reads.</summary>
		static int Error(HttpListenerResponse response, int status)
		{
			response.StatusCode = status;
			return status;
		}
	}
}
