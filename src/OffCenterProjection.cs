using UnityEngine;

/// <summary>
/// The camera's zoom: a zoom factor and the off-centre offsets of the zoomed view, applied to its
/// camera's projection before the camera renders. The view scales by Zoom about the screen point at
/// fraction f across when XOfs is (Zoom - 1) * (f - 0.5), as the camera manager sets it (YOfs alike).
/// </summary>
public class OffCenterProjection : MonoBehaviour
{
	public float XOfs = 0.0f;
	public float YOfs = 0.0f;
	public float Zoom = 1.0f;

	void OnPreCull()
	{
		Camera cam = GetComponent<Camera>();
		cam.ResetProjectionMatrix();
		Matrix4x4 m = cam.projectionMatrix;
		for (int c = 0; c < 4; c++)
		{
			m[0, c] = Zoom * m[0, c] - 2.0f * XOfs * m[3, c];
			m[1, c] = Zoom * m[1, c] - 2.0f * YOfs * m[3, c];
		}
		cam.projectionMatrix = m;
	}
}
