/*
 * Drives one music AudioSource through a state machine stepped in Update. PlayMusic either fades a
 * clip that is already playing to a new volume, or stages a new clip and fades the current one out
 * before swapping. IncreaseVolume and DecreaseVolume only set requests, which Update takes up
 * while in the Playing state. Every volume write goes through SetAudioSourceVolume, which scales
 * by a static master volume, and while the player is in melee mode the pitch and low-pass cutoff
 * follow the time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PTMusic : MonoBehaviour 
{
	const string k_sDefaultMusicID = "Music 1";
	/// <summary>
	/// Floor for fade times, so the fade rate (volume divided by time) never divides by zero; at
	/// this floor a fade ends within a frame.
	/// </summary>
	const float k_fMinimumFadeOutTime = 0.001f;
	/// <summary>
	/// The low-pass fades move between these two cutoffs, and melee mode scales the disabled one by
	/// the time scale.
	/// </summary>
	const float k_fLowPassCutOffEnabledFrequency = 6000.0f;
	const float k_fLowPassCutOffDisabledFrequency = 22000.0f;

	/// <summary>
	/// Stopped and MAX have no case in Update, so no volume change happens while in them.
	/// </summary>
	enum EMusicPlay
	{
		Stopped= 0, // not playing
		Playing, // playing current clip (May or may not be fading..)
		FadingOutForNewClip, // fading out to play a new clip
		EMusicPlay_FadingOut,
		Increase,
		Decrease,
		FadeCurrentClip, // fading out current clip
		MAX		// not used
	}

	public string m_sDefaultMusicID = string.Empty;
	public List<PTMusicData> m_lMusics = new List<PTMusicData>();

	AudioSource m_aAudioSource;
	AudioLowPassFilter m_aAudioLowPassFilter;

	/// <summary>
	/// s_Instance is the first PTMusic to wake; the master volume and its changed flag are shared
	/// by all instances.
	/// </summary>
	static PTModuleLog s_Log = null;
	static PTMusic s_Instance = null;
	static float s_fMasterVolume = 1.0f;
	static bool s_bMasterVolumeChanged = false;

	EMusicPlay m_eCurrentMusicPlayState = EMusicPlay.Stopped;
	/// <summary>
	/// Target for Increase and Decrease, which ramp at m_fVolumeChangeRate; the three fade states
	/// use m_fFadeOutRate, in volume per second, instead.
	/// </summary>
	float m_fTargetVolume = 1.0f;
	float m_fStoredVolume = 1.0f;

	/// <summary>
	/// Staged by PlayMusic and applied by StartPlayingNewClip once the fade-out reaches zero.
	/// </summary>
	float m_fNextClipVolume = 1.0f;
	string m_sNextClipID = string.Empty;
	bool m_bNextClipLooping = false;
	AudioClip m_aNextClip = null;
	float m_fNextClipProgressTime = 0.0f;
	bool m_bRequestIncrease = false;
	bool m_bRequestDecrease = false;
	bool m_bVolumeChanging = false;
	string m_sCurrentClipID = string.Empty;
	float m_fCurrentClipVolume = 1.0f;
	float m_fNewCurrentClipVolume = 1.0f;
	float m_fFadeOutRate = 1.0f;
	float m_fTimeToFadeOut = 1.0f;
	float m_fVolumeChangeRate = 1.0f;
	
	bool m_bMelee = false;
	float m_fInvMeleeTimeScale = 1.0f;
	
	#region UNITY
    void Awake()
    {
        if(s_Log == null) {
            s_Log = PTModuleLog.Create("PTMusic");
		}
        
        if( s_Instance == null )
            s_Instance = this;
        
        m_bMelee = false;

        ExternalAudioHandler.RegisterUnityExternalAudioCallbackListener();
        // If external audio is already active, music starts muted through the master volume.
        if (ExternalAudioHandler.Active)
        {
            SetMasterVolume(0f);
        }
	}

	// Use this for initialization
	void Start() 
	{
		// The AudioSource and AudioLowPassFilter must both be on this object; until Start runs,
		// PlayMusic returns early on the null source.
		m_aAudioSource = GetComponent<AudioSource>();
		m_aAudioSource.ignoreListenerVolume = true;
		m_aAudioLowPassFilter = GetComponent<AudioLowPassFilter>();

		Reset();
	}

	public void Reset()
	{
		// Stops any low-pass fade coroutine before restoring pitch and cutoff; the play state is
		// left as it is.
		StopAllCoroutines();
		m_aAudioSource.pitch = 1.0f;
		m_aAudioLowPassFilter.cutoffFrequency = k_fLowPassCutOffDisabledFrequency;
	}

	// Update is called once per frame
	void Update ()
	{
		UpdatePitch(Time.timeScale);

		// A master volume change is applied here, on the next frame, to the current clip volume.
		if( s_bMasterVolumeChanged )
		{
			SetAudioSourceVolume(m_fCurrentClipVolume);
			s_bMasterVolumeChanged = false;
		}

		switch( m_eCurrentMusicPlayState )
		{
			case EMusicPlay.Playing:
				if( m_bRequestIncrease ) 
				{
					m_eCurrentMusicPlayState = EMusicPlay.Increase;
					m_bRequestIncrease = false;
				}
							
				// If both requests are pending in the same frame, Decrease is checked second and
				// wins, and both flags are cleared.
				if( m_bRequestDecrease ) 
				{
					m_eCurrentMusicPlayState = EMusicPlay.Decrease;
					m_bRequestDecrease = false;
				}
			break;
			
			case EMusicPlay.Increase:
				if( !m_aAudioSource.isPlaying ) m_aAudioSource.Play();
				Update_IncreaseVolume();
				// Example: going from 0.2 to 1.0 at rate 1 takes about 0.8 seconds, after which
				// the volume is snapped to the target to drop any overshoot.
				if( m_fCurrentClipVolume >= m_fTargetVolume )
				{
					m_fCurrentClipVolume = m_fTargetVolume;
					SetAudioSourceVolume(m_fCurrentClipVolume);
					m_eCurrentMusicPlayState = EMusicPlay.Playing;
					m_bVolumeChanging = false;
				}									
			break;
			case EMusicPlay.Decrease:
				if( !m_aAudioSource.isPlaying ) m_aAudioSource.Play();
				Update_DecreaseVolume();
				if( m_fCurrentClipVolume <= m_fTargetVolume )
				{
					m_fCurrentClipVolume = m_fTargetVolume;
					SetAudioSourceVolume(m_fCurrentClipVolume);
					m_eCurrentMusicPlayState = EMusicPlay.Playing;
					m_bVolumeChanging = false;
				}	
				break;
			case EMusicPlay.FadingOutForNewClip:
				Update_DecreaseVolume(true);
				// Clamp01 in the decrease step makes an exact zero reachable. StartPlayingNewClip
				// may request an increase, which the Playing state takes up on the next frame.
				if( m_fCurrentClipVolume == 0.0f )
				{
					StartPlayingNewClip();

					m_eCurrentMusicPlayState = EMusicPlay.Playing;
					m_fCurrentClipVolume = m_fNextClipVolume;
					m_sCurrentClipID = m_sNextClipID;
					m_bVolumeChanging = false;
				}
				break;
				
			case EMusicPlay.FadeCurrentClip:
				Update_DecreaseVolume(true);
				// Because this fade only steps down, a new volume above the current one passes
				// this check on the first frame and is set at once.
				if( m_fCurrentClipVolume <= m_fNewCurrentClipVolume )
				{
					m_fCurrentClipVolume = m_fNewCurrentClipVolume;
					SetAudioSourceVolume(m_fCurrentClipVolume);
					m_eCurrentMusicPlayState = EMusicPlay.Playing;
					m_bVolumeChanging = false;
				}
				break;

			case EMusicPlay.EMusicPlay_FadingOut:
				// Reaching zero stops the source and leaves the state machine in Stopped.
				Update_DecreaseVolume(true);
				if( m_fCurrentClipVolume == 0.0f )
				{
					m_aAudioSource.Stop();
					m_eCurrentMusicPlayState = EMusicPlay.Stopped;
					m_bVolumeChanging = false;
				}
				break;
		}
	}

	void UpdatePitch(float timeScale)
	{
		if(Game.GetInstance() != null && Game.GetInstance().GetPlayer() != null) {
			bool targetMelee = Game.GetInstance().GetPlayer().IsInMeleeMode();
			if(targetMelee != m_bMelee) {
				// The inverse scale is read only when melee mode changes, and leaving melee
				// restores pitch 1 and the disabled cutoff.
				m_fInvMeleeTimeScale = Game.GetInstance().GetPlayer().InvMeleeTimeScale();
				m_bMelee = targetMelee;
				// Leaving melee gives the music back its normal pitch and cutoff.
				if(!m_bMelee) {
					m_aAudioSource.pitch = 1.0f;
					m_aAudioLowPassFilter.cutoffFrequency = k_fLowPassCutOffDisabledFrequency;
				}
			}
			if(Game.GetInstance().GetPlayer().IsInMeleeMode()) {
				// Example: with timeScale 0.25 and an inverse scale of 4, the pitch stays 1 while
				// the cutoff drops to 5500 Hz. This runs every frame, so it overrides any pitch
				// given to PlayMusic.
				m_aAudioSource.pitch = timeScale * m_fInvMeleeTimeScale;
				m_aAudioLowPassFilter.cutoffFrequency = k_fLowPassCutOffDisabledFrequency * timeScale;
			}
		}
	}
    #endregion

	public static PTMusic GetInstance()
	{
		return s_Instance;
	}

	/// <summary>
	/// An empty ID reruns this method with the default ID, using default progression, storeVolume
	/// and pitch. The current ID while playing or ramping fades to fVolume without a restart. For
	/// the current ID in any other state, the source restarts at once and the code then falls
	/// through, so that clip is also staged behind a fade-out like any other ID.
	/// </summary>
	public void PlayMusic( string sMusicID, bool bLoop, float fVolume, float fTimeToFadeOut, float ClipProgressionTime = 0.0f, bool storeVolume = true, float pitch = 1f )
	{
		if( null == m_aAudioSource )
			return;

		// If the ID is invalid, play the default music instead
		if( string.IsNullOrEmpty( sMusicID ) )
		{
			PlayMusic( string.IsNullOrEmpty( m_sDefaultMusicID ) ? k_sDefaultMusicID : m_sDefaultMusicID, bLoop, fVolume, fTimeToFadeOut );
			return;
		}

		if(sMusicID == m_sCurrentClipID)
		{
			if(m_eCurrentMusicPlayState == EMusicPlay.Playing||
			   m_eCurrentMusicPlayState == EMusicPlay.Increase ||
			   m_eCurrentMusicPlayState == EMusicPlay.Decrease)
			{
				m_fNewCurrentClipVolume = fVolume;
				if(storeVolume)
				{
					m_fStoredVolume = m_fNewCurrentClipVolume;
				}

				m_fTimeToFadeOut = Mathf.Max( fTimeToFadeOut, k_fMinimumFadeOutTime );
				// Example: a current volume of 0.8 and a fade time of 2 give a rate of 0.4 per
				// second.
				m_fFadeOutRate = m_fCurrentClipVolume / m_fTimeToFadeOut;	
				m_eCurrentMusicPlayState = EMusicPlay.FadeCurrentClip;
				m_bVolumeChanging = true;
				return;
			}
			else
			{
				m_fCurrentClipVolume = fVolume;
				if(storeVolume)
				{
					m_fStoredVolume = m_fCurrentClipVolume;
				}

				SetAudioSourceVolume(m_fCurrentClipVolume);
				m_aAudioSource.pitch = pitch;
				m_aAudioSource.Play();
			}
		}

		AudioClip aMusicClip = null;
		// The first entry with a matching ID wins; an unknown ID leaves the state unchanged.
		foreach( PTMusicData musicData in m_lMusics )
		{
			if( musicData.ID == sMusicID )
			{
				aMusicClip = musicData.MusicClip;
				break;
			}
		}

		if( null != aMusicClip )
		{
			m_sNextClipID = sMusicID;
			m_fNextClipProgressTime = ClipProgressionTime;
			m_fNextClipVolume = fVolume;
			if(storeVolume)
			{
				m_fStoredVolume = m_fNextClipVolume;
			}

			m_fTimeToFadeOut = Mathf.Max( fTimeToFadeOut, k_fMinimumFadeOutTime );
			// The rate is relative to the current volume, so any fade lasts m_fTimeToFadeOut; at
			// volume 0 the rate is 0 and the swap happens on the next Update.
			m_fFadeOutRate = m_fCurrentClipVolume / m_fTimeToFadeOut;	
			m_bNextClipLooping = bLoop;
			m_aNextClip = aMusicClip;
			m_eCurrentMusicPlayState = EMusicPlay.FadingOutForNewClip;
			m_bVolumeChanging = true;
		}
	}
	

	void Update_DecreaseVolume(bool fadeOut = false )
	{
		// Time.deltaTime is 0 while the time scale is 0, so a fixed 0.03 s step keeps fades moving
		// during a pause.
		float deltaTime = (Time.deltaTime == 0.0f) ? 0.03f : Time.deltaTime;

		float fVolumeChangeRate = (fadeOut) ? m_fFadeOutRate : m_fVolumeChangeRate;
		m_fCurrentClipVolume -= fVolumeChangeRate * deltaTime;
		m_fCurrentClipVolume = Mathf.Clamp01( m_fCurrentClipVolume );
		SetAudioSourceVolume(m_fCurrentClipVolume);
	}
	
	void Update_IncreaseVolume()
	{
		float deltaTime = (Time.deltaTime == 0.0f) ? 0.03f : Time.deltaTime;

		m_fCurrentClipVolume += m_fVolumeChangeRate * deltaTime;
		m_fCurrentClipVolume = Mathf.Clamp01( m_fCurrentClipVolume );
		SetAudioSourceVolume(m_fCurrentClipVolume);
	}
	
	void StartPlayingNewClip()
	{
		SetAudioSourceVolume(m_fNextClipVolume);
		m_aAudioSource.loop = m_bNextClipLooping;
		m_aAudioSource.clip = m_aNextClip;
		m_aAudioSource.time = m_fNextClipProgressTime;

		if( m_fNextClipProgressTime > 0.0f )
		{
			// A resumed clip requests a ramp to 0.5 in melee mode, or to its own volume otherwise,
			// and the fade rate is rebased to that peak over the same fade time.
			if (Global.IsInGame() && null != Game.GetInstance().GetPlayer() && Game.GetInstance().GetPlayer().IsInMeleeMode())
			{
				IncreaseVolume( 0.5f, 1.0f );
				m_fFadeOutRate = 0.5f / m_fTimeToFadeOut;				
			}
			else
			{
				IncreaseVolume( m_fNextClipVolume, 1.0f );
				m_fFadeOutRate = 1.0f / m_fTimeToFadeOut;
			}
		
		}
		m_aAudioSource.Play();
	}

	
	public void StopCurrentMusic(  )
	{			
		// With no argument the minimum fade time is used, so the music stops within about a frame.
		StopCurrentMusic( 0f );
	}
	
	public void StopCurrentMusic( float fFadeoutTime )
	{
		m_eCurrentMusicPlayState = EMusicPlay.EMusicPlay_FadingOut;
		m_bVolumeChanging = true;
		fFadeoutTime = Mathf.Max( fFadeoutTime, k_fMinimumFadeOutTime );
		m_fFadeOutRate = m_fCurrentClipVolume / fFadeoutTime;	
	}

	void SetAudioSourceVolume(float volume)
	{
		// Example: a clip volume of 0.5 with a master volume of 0.6 sets 0.3 on the source.
		m_aAudioSource.volume = volume * s_fMasterVolume;
	}

	public static void SetMasterVolume( float fVolume )
	{
		s_fMasterVolume = fVolume;
		s_bMasterVolumeChanged = true;
	}

	public static float GetMasterVolume()
	{
		return s_fMasterVolume;
	}

	public void EnableLowPassFilter()
	{
		// stops the opposite fade, if one is running
		StopAllCoroutines();
		StartCoroutine(EnableLowPassFilterFreq());
	}

	public void DisableLowPassFilter()
	{
		StopAllCoroutines();
		StartCoroutine(DisableLowPassFilterFreq());
	}

	/// <summary>
	/// Each call stops the fade the other one started, so only one runs at a time.
	/// </summary>
	IEnumerator EnableLowPassFilterFreq()
	{	
		// At 16000 Hz per second the cutoff moves from 22000 to 6000 in one second of scaled time;
		// with a time scale of 0 the fade stalls.
		float rate = 16000;
		while(m_aAudioLowPassFilter.cutoffFrequency > k_fLowPassCutOffEnabledFrequency)
		{
			m_aAudioLowPassFilter.cutoffFrequency -= rate * Time.deltaTime;
			yield return null;

		}

		m_aAudioLowPassFilter.cutoffFrequency = k_fLowPassCutOffEnabledFrequency;
	}

	
	IEnumerator DisableLowPassFilterFreq()
	{
		float rate = 16000;
		while(m_aAudioLowPassFilter.cutoffFrequency < k_fLowPassCutOffDisabledFrequency)
		{
			m_aAudioLowPassFilter.cutoffFrequency += rate * Time.deltaTime;
			yield return null;
		}

		m_aAudioLowPassFilter.cutoffFrequency = k_fLowPassCutOffDisabledFrequency;
	}
	
	/// <summary>
	/// Only records the request, which Update takes up the next time the state is Playing. Starting
	/// above the target, the first step already passes the check, so the volume snaps straight to
	/// the target.
	/// </summary>
	public void IncreaseVolume( float targetVolume, float volumeChangeRate = 1.0f )
	{
		m_fTargetVolume = targetVolume;
		m_fVolumeChangeRate = volumeChangeRate;
		
		m_bRequestIncrease = true;
		m_bVolumeChanging = true;
	}
	
	public void DecreaseVolume( float targetVolume, float volumeChangeRate = 1.0f )
	{
		m_fTargetVolume = targetVolume;
		m_fVolumeChangeRate = volumeChangeRate;
		
		m_bRequestDecrease = true;
		m_bVolumeChanging = true;
	}

	public float GetCurrentClipTime()
	{
		return m_aAudioSource.time;
	}

	public string GetCurrentClipMusicID()
	{
		return m_sCurrentClipID;
	}

	public float GetStoredVolume()
	{
		return m_fStoredVolume;
	}

	public float GetCurrentPitch()
	{
		return m_aAudioSource.pitch;
	}

	public bool IsMusicPlaying()
	{
		return m_aAudioSource.isPlaying;
	}

	public bool IsVolumeChanging()
	{
		return m_bVolumeChanging;
	}

	/// <summary>
	/// This is the source volume, so it includes the master volume factor.
	/// </summary>
	public float GetCurrentVolume()
	{
		return m_aAudioSource.volume;
	}
	
	/// <summary>
	/// Any message other than "Playing" restores the master volume from the saved music volume
	/// setting.
	/// </summary>
	public void ExternalAudioNotification (string message)
    {
        float musicVolumeLevel = GameData.GetInstance().GetSettings().MusicVolume;
        switch (message)
        {
            case "Playing":
                SetMasterVolume(0f);
                break;
            default:
                SetMasterVolume(musicVolumeLevel);
                break;
        }
    }
}
