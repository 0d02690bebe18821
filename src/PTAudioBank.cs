/*
 * A ScriptableObject asset holding a named list of sound effects, plus a small pairing of an
 * AudioSource with a string tag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class TaggedAudioSource {
	public AudioSource src;
	public string Tag = string.Empty;
}

public class PTAudioBank : ScriptableObject 
{
	public string m_AudioBankName = string.Empty;
	public List<PTSoundEffect> m_Sounds = new List<PTSoundEffect>();
}
