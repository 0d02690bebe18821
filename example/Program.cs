using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds the boot scene the game would load and runs the engine stand-in's frames.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 90;

		new GameObject("[Global]").AddComponent<Global>();
		BuildAudio();

		// a pooled piece of debris, thrown by an explosion
		GameObject debris = EngineHost.NewPrefab("Debris");
		debris.AddComponent<ExplosionDebris>();
		PTPoolManager.InitPool(debris, 4);
		GameObject piece = PTPoolManager.AllocExplosionDebisWithCustomAdditionalVelocityFromPool(debris, PTPoolManager.EObjectType.FX, new Vector3(0, 2, 0));

		EngineHost.Frame(1f / 30f);
		PTMusic.GetInstance().PlayMusic(null, true, 1f, 0.5f);
		EngineHost.Frames(frames, 1f / 30f);

		Debug.Log("Example: debris at " + piece.transform.position + " after " + Time.frameCount + " frames; internet " + (PTInternet.IsConnected() ? "reachable" : "not reachable"));
		Debug.Log("Example: music '" + PTMusic.GetInstance().GetCurrentClipMusicID() + "' playing " + PTMusic.GetInstance().IsMusicPlaying() + " at volume " + PTMusic.GetInstance().GetCurrentVolume());
	}

	/// <summary>
	/// PTAudio with the game's sound bank, and the music player; the clips are blank placeholders.
	/// </summary>
	static void BuildAudio()
	{
		new GameObject("[PTAudio]").AddComponent<PTAudio>();
		PTAudioBank bank = ScriptableObject.CreateInstance<PTAudioBank>();
		bank.m_AudioBankName = "Main";
		foreach (string id in new[] { "UI_Default", "UI_HardCurrencySpent", "Player_CarapaceAim", "Player_CarapaceLockOn" })
		{
			bank.m_Sounds.Add(new PTSoundEffect { m_ID = id, m_Clips = new List<AudioClip> { AudioClip.Create(id, 22050, 1, 44100, false) } });
		}
		GameObject banks = new GameObject("[AudioBanks]");
		banks.SetActive(false);
		EngineHost.Set(banks.AddComponent<AudioBankSetup>(), "m_audioBanks", new[] { bank });
		banks.AddComponent<AudioBankInit>();
		banks.SetActive(true);

		GameObject musicObj = new GameObject("[PTMusic]");
		musicObj.AddComponent<AudioSource>();
		musicObj.AddComponent<AudioLowPassFilter>();
		PTMusic music = musicObj.AddComponent<PTMusic>();
		music.m_sDefaultMusicID = "Front End";
		music.m_lMusics.Add(new PTMusicData { ID = "Front End", MusicClip = AudioClip.Create("Front End", 44100 * 120, 2, 44100, false) });
	}
}
