// Stand-in for Amazon S3 and the game's time server: a small HTTP server on 127.0.0.1 (HttpListener)
// that serves GET /<bucket>/<key> from <folder>/<bucket>/<key>, checking AWS Signature Version 2
// when the request is signed, and the time JSON at /time.php, both from its own clock (this machine's
// UTC plus ClockOffset). Point the code at it with RouteHosts, which sets WWW.HostOverrides.
using System;
using System.Collections.Generic;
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
		long m_offsetTicks;
		readonly List<string> m_requests = new List<string>();

		/// <summary>"127.0.0.1:PORT", the value for WWW.HostOverrides.</summary>
		string m_address;
		/// <summary>Whether unsigned requests are served (a public bucket); signed ones are always checked.</summary>
		bool m_isPublic;
		/// <summary>How far the server's clock is from this machine's.</summary>
		public TimeSpan ClockOffset
		{
			get { return new TimeSpan(Interlocked.Read(ref m_offsetTicks)); }
			set { Interlocked.Exchange(ref m_offsetTicks, value.Ticks); }
		}
		/// <summary>The server's clock, UTC.</summary>
		public DateTime UtcNow { get { return DateTime.UtcNow + ClockOffset; } }

		/// <summary>Each request handled, as "GET /path?query 200".</summary>
		public string[] Requests { get { lock (m_requests) return m_requests.ToArray(); } }

		/// <summary>Starts listening on a free port.</summary>
		public void Start(string folder, string accessKeyId, string secretKey, bool isPublic = false)
		{
			m_folder = Path.GetFullPath(folder);
			m_accessKeyId = accessKeyId;
			m_secretKey = secretKey;
			m_isPublic = isPublic;
			for (int attempt = 0; ; attempt++)
			{
				int tryPort = FreePort();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + tryPort + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					listener.Close();
					if (attempt >= 10)
						throw;
					continue;
				}
				m_listener = listener;
				m_address = "127.0.0.1:" + tryPort;
				break;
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
			if (request.HttpMethod != "GET")
				status = Error(response, 405);
			else if (rawPath == "/time.php")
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
				int colon = authorization.LastIndexOf(':');
				if (!authorization.StartsWith("AWS ") || colon < 0)
					return Error(response, 400);
				if (authorization.Substring(4, colon - 4) != m_accessKeyId)
					return Error(response, 403);
				string amzDate = request.Headers["x-amz-date"];
				DateTime sent;
				if (!TryParseDate(amzDate ?? request.Headers["Date"], out sent))
					return Error(response, 403);
				if ((sent - UtcNow).Duration() > MaxSkew)
					return Error(response, 403);
				string expected = Sign(StringToSign(request, amzDate == null, rawPath));
				if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(authorization.Substring(colon + 1))))
					return Error(response, 403);
			}
			string[] parts = Uri.UnescapeDataString(rawPath).TrimStart('/').Split(new[] { '/' }, 2);
			if (parts.Length < 2 || parts[1] == "")
				return Error(response, 400);
			string bucket = Path.GetFullPath(Path.Combine(m_folder, parts[0]));
			string file = Path.GetFullPath(Path.Combine(bucket, parts[1]));
			if (!Directory.Exists(bucket) || Path.GetDirectoryName(bucket) != m_folder.TrimEnd(Path.DirectorySeparatorChar))
				return Error(response, 404);
			if (!file.StartsWith(bucket + Path.DirectorySeparatorChar) || !File.Exists(file))
				return Error(response, 404);
			return Send(response, "application/octet-stream", File.ReadAllBytes(file));
		}

		/// <summary>
		/// "GET\n" Content-MD5 "\n" Content-Type "\n" Date (blank when x-amz-date is sent) "\n", then
		/// each x-amz-* header as "name:value\n" by name, then the resource: the request path as sent.
		/// </summary>
		static string StringToSign(HttpListenerRequest request, bool useDate, string rawPath)
		{
			StringBuilder s = new StringBuilder();
			s.Append(request.HttpMethod).Append('\n');
			s.Append(request.Headers["Content-MD5"] ?? "").Append('\n');
			s.Append(request.Headers["Content-Type"] ?? "").Append('\n');
			s.Append(useDate ? request.Headers["Date"] : "").Append('\n');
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

		/// <summary>An HTTP date ("Tue, 27 Mar 2007 19:36:42 GMT") or a compact ISO 8601 one ("20070327T193642Z").</summary>
		static bool TryParseDate(string text, out DateTime utc)
		{
			System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal;
			return DateTime.TryParseExact(text, new[] { "r", "yyyyMMdd'T'HHmmss'Z'" }, System.Globalization.CultureInfo.InvariantCulture, styles, out utc);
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
