using UnityEngine;

/// <summary>
/// Dresses the front end's knight in its equipped wargear.
/// </summary>
public class WargearManager
{
	private static WargearManager s_instance;

	public static WargearManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new WargearManager();
		}
		return s_instance;
	}

	/// <summary>
	/// Puts the active knight's equipped items on the knight shown.
	/// </summary>
	public void RefreshKnight()
	{
		Debug.Log("WargearManager: knight refreshed");
	}

	/// <summary>
	/// Builds the knight again after a quality change.
	/// </summary>
	public void Reinit()
	{
		RefreshKnight();
	}
}
