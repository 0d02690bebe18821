using UnityEngine;

/// <summary>
/// The camera's zoom: a zoom factor and the off-centre offsets of the zoomed view.
/// </summary>
public class OffCenterProjection : MonoBehaviour
{
	public float XOfs = 0.0f;
	public float YOfs = 0.0f;
	public float Zoom = 1.0f;
}
