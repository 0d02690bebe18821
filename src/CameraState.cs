using UnityEngine;

/// <summary>
/// Where a camera is, where it looks, its field of view and its roll.
/// </summary>
public struct CameraState
{
	public Vector3 vPos;
	public Quaternion qOrient;
	public float fFoV;
	public float fRoll;
}
