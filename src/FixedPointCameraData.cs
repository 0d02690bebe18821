using UnityEngine;

public class FixedPointCameraData : MonoBehaviour
{
	public float FOV = 60;

	/// <summary>
	/// The weight ranges from -1 (track away) through 0 (none) to 1 (toward).
	/// </summary>
	public float ActionTrackingWeight = 0.5f; //-1 Track Away, 0 No Track, 1 Track Towards
	public float ActionTrackingRate = 1;
	public float ActionTrackingDelay = 3;
	public bool ActionTrackingHorizOnly = true;
}
