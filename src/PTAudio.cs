using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects of the loaded audio banks by id, on a pool of audio sources kept under
/// this object. A sound that follows a transform is moved with it by a coroutine, which stops when
/// the sound ends or the transform's object is destroyed.
/// </summary>
public class PTAudio : MonoBehaviour
{
	public enum EUIButtonAudio
	{
		None = 0,
		Default,
		HardCurrencySpent,
	}

	private static PTAudio s_instance;

	private Dictionary<string, PTSoundEffect> m_sounds = new Dictionary<string, PTSoundEffect>();
	private List<TaggedAudioSource> m_sources = new List<TaggedAudioSource>();
	private List<PTStoredAudioValues> m_followers = new List<PTStoredAudioValues>();

	public static PTAudio GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	public void LoadAudioBank(PTAudioBank bank)
	{
		foreach (PTSoundEffect sound in bank.m_Sounds)
		{
			m_sounds[sound.m_ID] = sound;
		}
	}

	public void UnloadAudioBank(PTAudioBank bank)
	{
		foreach (PTSoundEffect sound in bank.m_Sounds)
		{
			PTSoundEffect loaded;
			if (m_sounds.TryGetValue(sound.m_ID, out loaded) && loaded == sound)
			{
				m_sounds.Remove(sound.m_ID);
			}
		}
	}

	/// <summary>
	/// Plays a one-shot at a position.
	/// </summary>
	public AudioSource Play(string id, Vector3 pos, bool bIgnorePause)
	{
		return Play(id, pos, 1.0f, false, null, bIgnorePause);
	}

	/// <summary>
	/// Plays without position (a 2D sound).
	/// </summary>
	public AudioSource Play2D(string id, float volume)
	{
		AudioSource src = Play(id, Vector3.zero, volume, false, null, true);
		if (src != null)
		{
			src.spatialBlend = 0.0f;
		}
		return src;
	}

	/// <summary>
	/// Plays a sound at pos, or at pos from the followed transform while it plays. Returns the
	/// source, or null for an unknown id.
	/// </summary>
	public AudioSource Play(string id, Vector3 pos, float volume, bool loop, Transform follow, bool bIgnorePause)
	{
		PTSoundEffect sound;
		if (string.IsNullOrEmpty(id) || !m_sounds.TryGetValue(id, out sound))
		{
			return null;
		}

		TaggedAudioSource tagged = GetFreeSource();
		tagged.Tag = id;
		AudioSource src = tagged.src;
		src.clip = sound.PickClip();
		src.volume = sound.m_fVolume * volume;
		src.pitch = 1.0f;
		src.loop = loop;
		src.maxDistance = sound.m_fMaxDistance;
		src.spatialBlend = 1.0f;
		src.ignoreListenerPause = bIgnorePause;
		src.transform.position = (follow != null) ? follow.position + pos : pos;
		src.Play();

		if (follow != null)
		{
			PTStoredAudioValues stored = new PTStoredAudioValues();
			stored.audioSrc = src;
			stored.volume = src.volume;
			stored.pitch = src.pitch;
			stored.iEnum = FollowTransform(src, follow, pos);
			m_followers.Add(stored);
			StartCoroutine(stored.iEnum);

			PTAudioStopCoroutineOnDestroy stopper = follow.gameObject.GetComponent<PTAudioStopCoroutineOnDestroy>();
			if (stopper == null)
			{
				stopper = follow.gameObject.AddComponent<PTAudioStopCoroutineOnDestroy>();
			}
			stopper.Setup(src);
		}
		return src;
	}

	public void PlayUIButtonSound(EUIButtonAudio buttonAudio)
	{
		if (buttonAudio != EUIButtonAudio.None)
		{
			Play2D("UI_" + buttonAudio, 1.0f);
		}
	}

	public void StopLoopingSound(AudioSource src)
	{
		src.loop = false;
		src.Stop();
		StopFollowing(src);
	}

	/// <summary>
	/// The followed object is going: the sound stops following it, and a looping sound stops.
	/// </summary>
	public void StopCoroutineOnAudioSourceDestroy(AudioSource src)
	{
		if (src.loop)
		{
			src.Stop();
		}
		StopFollowing(src);
	}

	private void StopFollowing(AudioSource src)
	{
		for (int i = m_followers.Count - 1; i >= 0; --i)
		{
			if (m_followers[i].audioSrc == src)
			{
				StopCoroutine(m_followers[i].iEnum);
				m_followers.RemoveAt(i);
			}
		}
	}

	private IEnumerator FollowTransform(AudioSource src, Transform follow, Vector3 offset)
	{
		while (src.isPlaying && follow != null)
		{
			src.transform.position = follow.position + offset;
			yield return null;
		}
		StopFollowing(src);
	}

	private TaggedAudioSource GetFreeSource()
	{
		foreach (TaggedAudioSource tagged in m_sources)
		{
			if (!tagged.src.isPlaying)
			{
				return tagged;
			}
		}
		GameObject go = new GameObject("AudioSource " + m_sources.Count);
		go.transform.SetParent(transform, false);
		TaggedAudioSource added = new TaggedAudioSource();
		added.src = go.AddComponent<AudioSource>();
		m_sources.Add(added);
		return added;
	}
}
