using UnityEngine;

/// <summary>
/// Time that runs on while the game is paused (unaffected by Time.timeScale).
/// </summary>
public static class RealTime
{
	public static float time
	{
		get { return Time.unscaledTime; }
	}

	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
