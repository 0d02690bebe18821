using UnityEngine;

/// <summary>
/// A bone's local pose.
/// </summary>
public class PTKeyframeAnimBoneTranform
{
	public Vector3 vPos = Vector3.zero;
	public Quaternion qOrient = Quaternion.identity;
}
