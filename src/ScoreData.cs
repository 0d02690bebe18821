using UnityEngine;

/// <summary>
/// The mission's score; its multiplier is held still while a cutscene runs.
/// </summary>
public class ScoreData
{
	private static ScoreData s_instance;

	private int m_iMultiplierFrozenFrame = -1;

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

	public bool IsMultiplierFrozen()
	{
		return m_iMultiplierFrozenFrame == Time.frameCount;
	}
}
