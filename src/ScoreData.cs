using UnityEngine;

/// <summary>
/// The mission's score; its multiplier is held still while a cutscene runs.
/// </summary>
public class ScoreData
{
	private static ScoreData s_instance;

	private int m_iMultiplierFrozenFrame = -1;
	private int m_iTotalScore = 0;

	public static ScoreData GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new ScoreData();
		}
		return s_instance;
	}

	/// <summary>
	/// Holds the multiplier for this frame.
	/// </summary>
	public void FreezeMultiplierForCutscene()
	{
		m_iMultiplierFrozenFrame = Time.frameCount;
	}

	/// <summary>
	/// A time left as "hh:mm:ss" (or "hh:mm" without seconds), with the days first when there are
	/// any: "2d 03:04:05".
	/// </summary>
	public static string FormatTimeSpan(System.TimeSpan span, bool bShowSeconds)
	{
		string time = bShowSeconds ? GameText.GetHoursMinsSecs(span.Hours, span.Minutes, span.Seconds) : string.Format("{0:00}:{1:00}", span.Hours, span.Minutes);
		return (span.Days > 0) ? span.Days + "d " + time : time;
	}

	public void AddScore(int iPoints)
	{
		m_iTotalScore += iPoints;
	}

	/// <summary>
	/// The mission's results so far.
	/// </summary>
	public ScoreDataResults GetResults()
	{
		ScoreDataResults results = new ScoreDataResults();
		results.m_totalScore = m_iTotalScore;
		return results;
	}

	public bool IsMultiplierFrozen()
	{
		return m_iMultiplierFrozenFrame == Time.frameCount;
	}
}

/// <summary>
/// A mission's results.
/// </summary>
public class ScoreDataResults
{
	public int m_totalScore;
}
