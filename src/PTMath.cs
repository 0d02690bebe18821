/// <summary>
/// Easing and interpolation helpers for tweens.
/// </summary>
public static class PTMath
{
	/// <summary>
	/// Starts slow and speeds up: t squared.
	/// </summary>
	public static float EaseIn(float t)
	{
		return t * t;
	}

	/// <summary>
	/// Bounces off the start three times with growing height before settling at 1.
	/// </summary>
	public static float BounceIn(float t)
	{
		return 1.0f - BounceOut(1.0f - t);
	}

	private static float BounceOut(float t)
	{
		if (t < 1.0f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2.0f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	public static float LerpUnclamped(float from, float to, float t)
	{
		return from + (to - from) * t;
	}
}
