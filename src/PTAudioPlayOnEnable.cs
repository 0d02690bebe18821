/*
 * Plays one sound through the PTAudio singleton, attached to this transform, a set delay after
 * each enable. OnEnable rearms the countdown in Update, counter tracks how many plays happened,
 * and a looping sound is stopped on destroy.
 */
using UnityEngine;

public class PTAudioPlayOnEnable : MonoBehaviour 
{
	public string audioID;
	public bool looping;
	public float delay;
	public float volume = 1.0f;
	public int playCount;

	AudioSource audioSrc;
	AudioBankSetup aBS;
	float timer;
	bool audioPlayed;
	int counter;

    #region UNITY

	void Awake() 
	{
		aBS = GetComponent<AudioBankSetup>();
		if(aBS != null) {
			aBS.Initialize();
		}
		counter = 0;
	}
	
	void Update ()
	{
		if(!audioPlayed) {
			timer += Time.deltaTime;
			// The test is strict, so even a delay of 0 waits for an Update with a positive frame
			// time.
			if(timer > delay) {
				audioSrc = PTAudio.GetInstance().Play(audioID, Vector3.zero, volume, looping, transform, false);
				counter++;
				audioPlayed = true;
			}
		}
	}

	void OnEnable() 
	{
		//only reset the timer for all the audio plays ...
		if(playCount == 0 || counter < playCount) {
			// With playCount 2 the first two enables play; on the third the counter is 2, nothing
			// is rearmed and audioPlayed stays true, so no sound.
			Reset();
		}
	}

	void OnDestroy()
	{
		if(PTAudio.GetInstance() != null && audioSrc != null && looping) {
			PTAudio.GetInstance().StopLoopingSound(audioSrc);
		}
	}
    #endregion


	void Reset() 
	{
		timer = 0;
		audioPlayed = false;
	}
}
