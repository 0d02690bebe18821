/*
 * Plays the named clip through PTAudio at this object's current world position.
 */
using UnityEngine;


public class AnimAudio : MonoBehaviour
{
	public void PlayAnimAudio(string audioClip)
	{
		PTAudio.GetInstance().Play(audioClip, transform.position, false);
	}
}
