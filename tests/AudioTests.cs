/*
 * Exercises the sound bank and the audio components built on PTAudio. It covers lookup by ID, a
 * looping sound that follows an object and stops with it, play-on-enable with a delay and a count,
 * ambient zones driven by the camera's distance, and music fades and low-pass sweeps. xUnit builds
 * a new instance for each test, so the constructor registers the bank afresh every time. It
 * activates the banks object only after the bank and its init component are attached.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AudioTests : TestScene
{
	/// <summary>
	/// 44100 samples at 44100 Hz make a 1 s clip.
	/// </summary>
	readonly AudioClip m_boom = AudioClip.Create("Boom", 44100, 1, 44100, false);
	/// <summary>
	/// 441000 samples at 44100 Hz make a 10 s clip, which outlasts every wait below.
	/// </summary>
	readonly AudioClip m_wind = AudioClip.Create("Wind", 441000, 1, 44100, false);
	PTAudio m_audio;

	public AudioTests()
	{
		Scene.Audio();
		m_audio = PTAudio.GetInstance();
		PTAudioBank bank = ScriptableObject.CreateInstance<PTAudioBank>();
		bank.m_Sounds.Add(new PTSoundEffect { m_ID = "Boom", m_Clips = new List<AudioClip> { m_boom }, m_fVolume = 0.5f });
		bank.m_Sounds.Add(new PTSoundEffect { m_ID = "Wind", m_Clips = new List<AudioClip> { m_wind }, m_fMaxDistance = 100f });
		AudioBankSetup setup = Scene.Inactive<AudioBankSetup>("Banks");
		EngineHost.Set(setup, "m_audioBanks", new[] { bank });
		setup.gameObject.AddComponent<AudioBankInit>();
		setup.gameObject.SetActive(true);
	}

	int PlayingCount(AudioClip clip)
	{
		int n = 0;
		foreach (AudioSource src in m_audio.GetComponentsInChildren<AudioSource>())
			if (src.isPlaying && src.clip == clip)
				n++;
		return n;
	}

	[Fact]
	public void BankSoundsPlayByIdAndUnknownIdsPlayNothing()
	{
		AudioSource src = PTAudio.GetInstance().Play("Boom", new Vector3(1, 2, 3), false);
		Assert.True(src.isPlaying);
		Assert.Same(m_boom, src.clip);
		Assert.Equal(0.5f, src.volume);
		Assert.Equal(new Vector3(1, 2, 3), src.transform.position);
		Assert.Null(PTAudio.GetInstance().Play("Missing", Vector3.zero, false));

		// 11 frames take 1.1 s, past the end of the 1 s clip. The idle source is then expected to
		// be reused by Play2D.
		EngineHost.Frames(11, 0.1f);
		Assert.False(src.isPlaying);
		Assert.Same(src, PTAudio.GetInstance().Play2D("Boom", 1f));

		// Removing the banks object is expected to unload its sounds, so "Boom" no longer
		// resolves.
		Object.Destroy(GameObject.Find("Banks"));
		EngineHost.Frame(0.1f);
		Assert.Null(PTAudio.GetInstance().Play("Boom", Vector3.zero, false));
	}

	[Fact]
	public void FollowingLoopStopsWhenItsObjectIsDestroyed()
	{
		GameObject mover = new GameObject("Mover");
		// The source plays at an offset of Vector3.up from the mover. Once the mover reaches
		// (10,0,0), the source is expected at (10,1,0).
		AudioSource src = PTAudio.GetInstance().Play("Wind", Vector3.up, 1f, true, mover.transform, false);
		mover.transform.position = new Vector3(10, 0, 0);
		EngineHost.Frame(0.1f);
		Assert.Equal(new Vector3(10, 1, 0), src.transform.position);
		Object.Destroy(mover);
		EngineHost.Frame(0.1f);
		Assert.False(src.isPlaying);
	}

	[Fact]
	public void PlayOnEnableWaitsForItsDelayAndKeepsToItsCount()
	{
		PTAudioPlayOnEnable play = Scene.Inactive<PTAudioPlayOnEnable>("Alarm");
		GameObject go = play.gameObject;
		play.audioID = "Wind";
		play.delay = 0.5f;
		play.playCount = 1;
		go.SetActive(true);
		// At 0.4 s the 0.5 s delay has not passed. Two more frames reach 0.6 s, and the sound
		// starts.
		EngineHost.Frames(4, 0.1f);
		Assert.Equal(0, PlayingCount(m_wind));
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(1, PlayingCount(m_wind));

		// Re-enabling the object must not start a second copy, because playCount is 1. The first
		// 10 s Wind clip is still playing, so the count stays at 1.
		go.SetActive(false);
		go.SetActive(true);
		EngineHost.Frames(10, 0.1f);
		Assert.Equal(1, PlayingCount(m_wind));
	}

	[Fact]
	public void AmbientZonePlaysWhileTheCameraIsInside()
	{
		PTEnvAudio env = Scene.Inactive<PTEnvAudio>("Zone");
		env.envAudioID = "Wind";
		env.distance = 10f;
		env.gameObject.SetActive(true);

		GameObject cam = new GameObject("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<SphereCollider>();
		cam.AddComponent<Rigidbody>();
		cam.transform.position = new Vector3(50, 0, 0);
		EngineHost.Frame(0.1f);
		Assert.Equal(0, PlayingCount(m_wind));

		// The camera is 5 units from the zone, inside its distance of 10. The source is expected
		// to take the zone's 10 as its max distance, not the bank's 100.
		cam.transform.position = new Vector3(5, 0, 0);
		EngineHost.Frame(0.1f);
		Assert.Equal(1, PlayingCount(m_wind));
		Assert.Equal(10f, m_audio.GetComponentInChildren<AudioSource>().maxDistance);

		cam.transform.position = new Vector3(50, 0, 0);
		EngineHost.Frame(0.1f);
		Assert.Equal(0, PlayingCount(m_wind));

		PTEnvAudio near = Scene.Inactive<PTEnvAudio>("Near");
		near.transform.position = new Vector3(200, 0, 0);
		near.envAudioID = "Wind";
		near.distance = 10f;
		// This zone is expected to play as soon as it is enabled, even though the camera at x=50
		// is 150 units away.
		near.playImmediately = true;
		near.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		Assert.Equal(1, PlayingCount(m_wind));
		// x=205 is 5 units from the zone, so inside; x=250 is 50 units away, so outside. This
		// gives the x < 210 test.
		foreach (float x in new[] { 205f, 250f, 205f })
		{
			cam.transform.position = new Vector3(x, 0, 0);
			EngineHost.Frame(0.1f);
			Assert.Equal(x < 210f ? 1 : 0, PlayingCount(m_wind));
		}
	}

	[Fact]
	public void MusicFadesBetweenClipsAndToSilence()
	{
		AudioClip second = AudioClip.Create("Second", 441000, 2, 44100, false);
		PTMusic music = PTMusic.GetInstance();
		AudioClip first = music.m_lMusics[0].MusicClip;
		AudioSource source = music.GetComponent<AudioSource>();
		AudioLowPassFilter filter = music.GetComponent<AudioLowPassFilter>();
		music.m_lMusics.Add(new PTMusicData { ID = "Second", MusicClip = second });
		PTMusic.SetMasterVolume(0.5f);
		EngineHost.Frame(0.1f);

		// No music ID is given, so the first entry is expected. It should be absent at 0.3 s and
		// set by 0.6 s, with volume 0.8 × master 0.5 = 0.4.
		PTMusic.GetInstance().PlayMusic(null, true, 0.8f, 0.5f);
		EngineHost.Frames(3, 0.1f);
		Assert.Null(source.clip);
		EngineHost.Frames(3, 0.1f);
		Assert.Same(first, source.clip);
		Assert.True(source.isPlaying);
		Assert.Equal(0.4f, source.volume, 4);

		// After 0.4 s the first clip is expected to be fading down from 0.4. By 1.1 s the second
		// clip should play at 1 × 0.5 = 0.5.
		music.PlayMusic("Second", true, 1f, 1f);
		EngineHost.Frames(4, 0.1f);
		Assert.Same(first, source.clip);
		Assert.InRange(source.volume, 0.1f, 0.3f);
		EngineHost.Frames(7, 0.1f);
		Assert.Same(second, source.clip);
		Assert.Equal(0.5f, source.volume, 4);

		music.StopCurrentMusic(0.5f);
		EngineHost.Frames(6, 0.1f);
		Assert.False(source.isPlaying);
		Assert.Equal(0f, source.volume);

		// The cutoff starts at 22000 and sweeps down to 6000. Halfway through, the test expects
		// 12000–15000, and after 1.1 s it expects the full 6000.
		Assert.Equal(22000f, filter.cutoffFrequency);
		music.EnableLowPassFilter();
		EngineHost.Frames(5, 0.1f);
		Assert.InRange(filter.cutoffFrequency, 12000f, 15000f);
		EngineHost.Frames(6, 0.1f);
		Assert.Equal(6000f, filter.cutoffFrequency);

		// The filter is disabled for only 0.2 s before being enabled again. It is expected back at
		// 6000 within 0.5 s, so the sweep must resume from the partly raised value, not from
		// 22000.
		music.DisableLowPassFilter();
		EngineHost.Frames(2, 0.1f);
		music.EnableLowPassFilter();
		EngineHost.Frames(5, 0.1f);
		Assert.Equal(6000f, filter.cutoffFrequency);
	}
}
