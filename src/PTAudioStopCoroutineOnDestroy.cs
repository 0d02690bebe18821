/*
 * Holds the AudioSource given to Setup and, on destroy, asks the PTAudio singleton to stop the
 * coroutine tied to that source, if both still exist.
 */
using UnityEngine;

public class PTAudioStopCoroutineOnDestroy : MonoBehaviour 
{
	AudioSource m_AudioSource;

    #region UNITY
	void OnDestroy() 
	{
		PTAudio paudio = PTAudio.GetInstance();
		if(paudio != null && m_AudioSource != null) {
		 	paudio.StopCoroutineOnAudioSourceDestroy(m_AudioSource);
		}
	}
    #endregion

	public void Setup(AudioSource src) 
	{
		m_AudioSource = src;
	}
}
