/*
 * Keeps per-event counts for analytics. Keys are created lazily: an absent key reads as 0, so the
 * first Count of a key stores 1.
 */
using System.Collections.Generic;

/// <summary>
/// Counts what the player does, for the analytics events.
/// </summary>
public class AnalyticsStatsTracker : PTStatsTracker
{
	public enum ECount
	{
		CarapaceUses,
		TutorialsStarted,
		TutorialsCompleted,
	}

	private Dictionary<ECount, int> m_counts = new Dictionary<ECount, int>();

	public void Count(ECount what)
	{
		m_counts[what] = GetCount(what) + 1;
	}

	public void OnTutorialStarted()
	{
		Count(ECount.TutorialsStarted);
	}

	public void OnTutorialCompleted()
	{
		Count(ECount.TutorialsCompleted);
	}

	public int GetCount(ECount what)
	{
		int count;
		return m_counts.TryGetValue(what, out count) ? count : 0;
	}
}
