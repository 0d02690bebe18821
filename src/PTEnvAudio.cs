/*
 * Ambient sound emitter whose trigger sphere has radius distance. When an object tagged MainCamera
 * enters, the sound plays through PTAudio on this transform. Looping sounds stop when the camera
 * leaves, and one-shots with repeat set replay after random gaps counted down in Update while the
 * camera stays inside. Awake clears repeat for looping sounds, so the two modes never both run.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[RequireComponent (typeof (SphereCollider))]
public class PTEnvAudio : MonoBehaviour
{
	public const float k_handleSize = 0.75f;		// The size of the handles used to show spacing.
	public const float k_handleSpacing = 0.35f;	// The amount of space between the handles.

	public static Color k_gizmoCol = new Color( 0.4f, 0.0f, 1.0f, 0.3f ); 
	public static Color k_gizmoColBold = new Color( 0.4f, 0.0f, 1.0f, 1.0f ); 

	public string envAudioID;
	public bool playImmediately;
	public bool looping = true;
	public float volume = 1.0f;
	public float distance = 40.0f;
	public bool repeat = true;
	public float minRepeatGap = 5.0f;
	public float maxRepeatGap = 10.0f;

	SphereCollider trigger;
	AudioSource audioSrc;
	AudioBankSetup aBS;
	float repeatTimer;
	bool repeatActive;
	
    #region UNITY
	void Awake() 
	{
		trigger = GetComponent<SphereCollider>();
		aBS = GetComponent<AudioBankSetup>();
		if(aBS != null) {
			aBS.Initialize();
		}

		trigger.isTrigger = true;
		// Dividing by the x scale keeps the world radius at distance under uniform scaling:
		// distance 40 with a scale of 2 gives a radius of 20.
		trigger.radius = distance / transform.localScale.x;
		// The Ignore Raycast layer keeps this large trigger out of default raycasts.
		gameObject.layer = LayerHelper.GetIgnoreRaycastLayer();
		repeatActive = false;
		if(looping) {
			repeat = false;
		}

		if(repeat) {
			repeatTimer = Random.Range(minRepeatGap, maxRepeatGap);
		}
	}

	void Start() 
	{
		if(playImmediately) {
			audioSrc = PTAudio.GetInstance().Play(envAudioID, Vector3.zero, volume, looping, transform, false);
			if(audioSrc != null) {
				if(looping) {
					audioSrc.maxDistance = distance;
				}
				else if(repeat) {
					repeatActive = true;
				}
			}
		}
	}

	void Update() 
	{
		if(repeatActive) {
			repeatTimer -= Time.deltaTime;
			// The gap is rerolled after each replay, and the timer is not reset on exit, so
			// leftover time carries into the next visit.
			if(repeatTimer <= 0) {
				audioSrc = PTAudio.GetInstance().Play(envAudioID, Vector3.zero, volume, looping, transform, false);
				repeatTimer = Random.Range(minRepeatGap, maxRepeatGap);
			}
		}
	}

	void OnTriggerEnter(Collider col) 
	{
		// A loop already playing (started by playImmediately) is not started twice.
		if(col.gameObject.tag == "MainCamera" && !(looping && audioSrc != null)) {
			audioSrc = PTAudio.GetInstance().Play(envAudioID, Vector3.zero, volume, looping, transform, false);
			if(audioSrc != null) {
				if(looping) {
					audioSrc.maxDistance = distance;
				}
				else if(repeat) {
					repeatActive = true;
				}
			}
		}
	}

	void OnTriggerExit(Collider col) 
	{
		if(col.gameObject.tag == "MainCamera" && audioSrc != null) { 
			if(looping) {
				PTAudio.GetInstance().StopLoopingSound(audioSrc);
				audioSrc = null;
			}
			else if(repeat) {
				// Only further repeats stop; a one-shot already playing is left to finish.
				repeatActive = false;
			}
		}
	}
    #endregion
}
