using System;
using UnityEngine;

/// <summary>
/// Where a follow camera sits and looks, relative to the player's facing, with its roll and field
/// of view.
/// </summary>
[Serializable]
public class CameraConfigOffsetFromPlayer
{
	public Vector3 CamOffset = new Vector3(0, 5, -10);
	public Vector3 LookAtOffset = new Vector3(0, 2, 10);
	public float RollAmount = 0.0f;
	public float FOV = 60.0f;

	public void CopyFrom(CameraConfigOffsetFromPlayer other)
	{
		CamOffset = other.CamOffset;
		LookAtOffset = other.LookAtOffset;
		RollAmount = other.RollAmount;
		FOV = other.FOV;
	}

	public void Lerp(CameraConfigOffsetFromPlayer from, CameraConfigOffsetFromPlayer to, float t)
	{
		CamOffset = Vector3.Lerp(from.CamOffset, to.CamOffset, t);
		LookAtOffset = Vector3.Lerp(from.LookAtOffset, to.LookAtOffset, t);
		RollAmount = Mathf.Lerp(from.RollAmount, to.RollAmount, t);
		FOV = Mathf.Lerp(from.FOV, to.FOV, t);
	}
}
