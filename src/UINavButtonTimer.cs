using System;
using UnityEngine;

/// <summary>
/// A countdown shown on a button.
/// </summary>
public class UINavButtonTimer : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_timeText;

	/// <summary>
	/// Shows (or hides) the time left, with or without seconds; bPulse makes it pulse.
	/// </summary>
	public void SetState(bool bVisible, TimeSpan timeLeft, bool bShowSeconds, bool bPulse)
	{
		m_timeText.gameObject.SetActive(bVisible);
		m_timeText.text = ScoreData.FormatTimeSpan(timeLeft, bShowSeconds);
	}
}
