using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One entry of an audio bank: an id with the clips it picks from at random, its volume and its
/// hearing distance.
/// </summary>
[Serializable]
public class PTSoundEffect
{
	public string m_ID = string.Empty;
	public List<AudioClip> m_Clips = new List<AudioClip>();
	public float m_fVolume = 1.0f;
	public float m_fMaxDistance = 500.0f;

	public AudioClip PickClip()
	{
		if (m_Clips.Count == 0)
		{
			return null;
		}
		return m_Clips[Random.Range(0, m_Clips.Count)];
	}
}
