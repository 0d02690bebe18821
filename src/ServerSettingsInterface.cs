using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings the game downloads from its S3 bucket ("settings.json", a flat JSON object),
/// fetched again every ten minutes, or half a minute after a failure.
/// </summary>
public class ServerSettingsInterface : MonoBehaviour
{
	private const string c_settingsFile = "settings.json";
	private const float c_fRefreshSeconds = 600.0f;
	private const float c_fRetrySeconds = 30.0f;

	private static ServerSettingsInterface s_instance;

	private Dictionary<string, object> m_settings = new Dictionary<string, object>();
	private float m_fNextDownloadTime = 0.0f;
	private bool m_bDownloading = false;

	/// <summary>
	/// Made on first use, on an object of its own that also carries the S3 retriever.
	/// </summary>
	public static ServerSettingsInterface GetInstance()
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("ServerSettings");
			DontDestroyOnLoad(go);
			go.AddComponent<PTS3FileRetriever>();
			s_instance = go.AddComponent<ServerSettingsInterface>();
		}
		return s_instance;
	}

	public void DownloadIfDue()
	{
		if (!m_bDownloading && RealTime.time >= m_fNextDownloadTime)
		{
			m_bDownloading = true;
			GetComponent<PTS3FileRetriever>().S3Request_GET(c_settingsFile, PTS3FileRetriever.S3AuthType.SigV2, "OnSettingsDownloaded");
		}
	}

	void OnSettingsDownloaded(S3ResponseRecievedMessageArgs args)
	{
		m_bDownloading = false;
		bool bOK = args.Response != null && string.IsNullOrEmpty(args.Response.error);
		if (bOK)
		{
			Dictionary<string, object> settings = Facebook.MiniJSON.Json.Deserialize(args.Response.text) as Dictionary<string, object>;
			bOK = settings != null;
			if (bOK)
			{
				m_settings = settings;
			}
		}
		m_fNextDownloadTime = RealTime.time + (bOK ? c_fRefreshSeconds : c_fRetrySeconds);
	}

	public int GetInt(string key, int defaultValue)
	{
		return PTJSONUtil.GetInt(m_settings, key, defaultValue);
	}
}
