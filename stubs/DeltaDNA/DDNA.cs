// Stand-in for the DeltaDNA SDK (the campaign server): an engagement at a decision point is answered
// with the response set for that decision point (by the start or a test), or an empty one.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
	public class DDNA
	{
		static DDNA s_instance;
		readonly Dictionary<string, Dictionary<string, object>> m_responses = new Dictionary<string, Dictionary<string, object>>();

		public static DDNA Instance { get { return s_instance ?? (s_instance = new DDNA()); } }

		public bool IsInitialised { get { return true; } }

		/// <summary>What the campaign server answers at a decision point from now on (null: nothing set).</summary>
		public void SetEngagementResponse(string decisionPoint, Dictionary<string, object> response)
		{
			if (response == null)
				m_responses.Remove(decisionPoint);
			else
				m_responses[decisionPoint] = response;
		}

		public void RequestEngagement(string decisionPoint, Dictionary<string, object> parameters, Action<Dictionary<string, object>> callback)
		{
			Dictionary<string, object> response;
			callback(m_responses.TryGetValue(decisionPoint, out response) ? new Dictionary<string, object>(response) : new Dictionary<string, object>());
		}
	}
}
