using UnityEngine;

/// <summary>
/// Reads pressure and stylus state from the touches.
/// </summary>
public class ForceTouchProcessor
{
	private static bool s_bPencilInUse = false;

	/// <summary>
	/// The device reports touch pressure.
	/// </summary>
	public static bool ForceTouchAvailable
	{
		get { return Input.touchPressureSupported; }
	}

	/// <summary>
	/// The device takes a stylus.
	/// </summary>
	public static bool IsPencilAvailable
	{
		get { return Input.stylusTouchSupported; }
	}

	/// <summary>
	/// Pressure can be used now: the screen reports it, or a stylus is in use.
	/// </summary>
	public static bool ForceTouchActive
	{
		get { return ForceTouchAvailable || IsPencilInUse; }
	}

	/// <summary>
	/// The first touch's pressure as a fraction of the most it can be, or 0.
	/// </summary>
	public static float GetNormForce
	{
		get
		{
			Touch[] touches = Input.touches;
			if (touches.Length == 0 || touches[0].maximumPossiblePressure <= 0.0f)
			{
				return 0.0f;
			}
			return Mathf.Clamp01(touches[0].pressure / touches[0].maximumPossiblePressure);
		}
	}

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
