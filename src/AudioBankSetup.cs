/*
 * Loads each serialized audio bank into PTAudio on Initialize and unloads the same banks on
 * Uninitialize; a null array makes both calls do nothing.
 */
using UnityEngine;


public class AudioBankSetup : MonoBehaviour
{
	[SerializeField]
	private PTAudioBank[] m_audioBanks;

	public void Initialize()
	{
		if(m_audioBanks!=null)
		{
			foreach(PTAudioBank audioBank in m_audioBanks)
			{
				PTAudio.GetInstance().LoadAudioBank(audioBank);
			}
		}
	}

	public void Uninitialize()
	{
		if(m_audioBanks!=null)
		{
			foreach(PTAudioBank audioBank in m_audioBanks)
			{
				PTAudio.GetInstance().UnloadAudioBank(audioBank);
			}
		}
	}
}
