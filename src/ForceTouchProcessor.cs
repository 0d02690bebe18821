using UnityEngine;

/// <summary>
/// Reads pressure and stylus state from the touches.
/// </summary>
public class ForceTouchProcessor
{
	private static bool s_bPencilInUse = false;

	/// <summary>
	/// True once a stylus touches the screen, until a finger does.
	/// </summary>
	public static bool IsPencilInUse
	{
		get
		{
			Touch[] touches = Input.touches;
			if (touches.Length > 0)
			{
				s_bPencilInUse = touches[0].type == TouchType.Stylus;
			}
			return s_bPencilInUse;
		}
	}
}
