using UnityEngine;

/// <summary>
/// The knight's footstep sounds; their volume drops in quiet moments.
/// </summary>
public class PlayerFootStepAudio : MonoBehaviour
{
	[SerializeField] private float m_fMaxVolume = 1.0f;

	private float m_fVolume = 1.0f;

	public void ResetAudioToMax()
	{
		m_fVolume = m_fMaxVolume;
	}
}
