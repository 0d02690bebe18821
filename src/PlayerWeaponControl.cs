using UnityEngine;

/// <summary>
/// The player's weapon controls on the HUD.
/// </summary>
public class PlayerWeaponControl
{
	private static PlayerWeaponControl s_instance;

	public static PlayerWeaponControl GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new PlayerWeaponControl();
		}
		return s_instance;
	}

	public void ForceHideCrosshairs()
	{
		Game.GetInstance().GetHUD().SetCrosshairState(HUD.ECrosshairType.Default, false, Vector3.zero, 0.0f, 0.0f, 0.0f, true);
	}
}
