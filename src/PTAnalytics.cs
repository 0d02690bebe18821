using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The analytics events: each is written to the log as its name and parameters. The instance is the
/// game's Analytics.
/// </summary>
public class PTAnalytics
{
	private static PTAnalytics s_instance;

	public static PTAnalytics GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new Analytics();
		}
		return s_instance;
	}

	public void RecordEvent(string eventName, Dictionary<string, object> parameters)
	{
		StringBuilder sb = new StringBuilder("Analytics event: ").Append(eventName);
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> pair in parameters)
			{
				sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
			}
		}
		Debug.Log(sb.ToString());
	}

	/// <summary>
	/// Tags a notification's payload so its opening can be reported.
	/// </summary>
	public void AddAnalyticsToInfoDict(Dictionary<string, string> payload, string notificationName)
	{
		payload["analyticsNotificationName"] = notificationName;
	}

	public void RecordEvent_Intervention(string interventionID)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["interventionID"] = interventionID;
		RecordEvent("intervention", parameters);
	}
}
