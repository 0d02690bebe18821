using UnityEngine;

/// <summary>
/// A follow-camera configuration asset.
/// </summary>
public class CameraDefOffsetFromPlayer : ScriptableObject
{
	public CameraConfigOffsetFromPlayer Config = new CameraConfigOffsetFromPlayer();
}
