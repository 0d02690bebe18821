/*
 * Plain holder grouping a coroutine enumerator with an AudioSource and its pitch and volume.
 */
using UnityEngine;
using System.Collections;

public class PTStoredAudioValues
{
	public IEnumerator iEnum;
	public AudioSource audioSrc;
	public float pitch = 1.0f;
	public float volume = 1.0f;
}
