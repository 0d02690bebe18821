using UnityEngine;

/// <summary>
/// The front-end controller.
/// </summary>
public class FrontEnd : MonoBehaviour
{
	private const float c_fWideAspect = 16.0f / 9.0f;

	/// <summary>
	/// 1 on a 16:9 screen or wider, less on narrower screens (0.75 at 4:3).
	/// </summary>
	public static float GetAspectModifier()
	{
		return Mathf.Clamp01(((float)Screen.width / Screen.height) / c_fWideAspect);
	}
}
