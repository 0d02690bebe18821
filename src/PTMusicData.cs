/*
 * Serializable pair of a music ID and its clip; PTMusic picks entries from its list by ID.
 */
using System;
using UnityEngine;

[Serializable]
public class PTMusicData
{
	public string ID;
	public AudioClip MusicClip;
}
