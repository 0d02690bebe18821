/// <summary>
/// The physics layers the game uses.
/// </summary>
public static class LayerHelper
{
	private const int c_iDefaultLayer = 0;
	private const int c_iIgnoreRaycastLayer = 2;
	private const int c_iWeaponSelectLayer = 8;
	private const int c_iEnemyLayer = 9;
	private const int c_iSceneryLayer = 10;

	/// <summary>
	/// Unity's built-in "Ignore Raycast" layer.
	/// </summary>
	public static int GetIgnoreRaycastLayer()
	{
		return c_iIgnoreRaycastLayer;
	}

	public static int GetWeaponSelectLayer()
	{
		return c_iWeaponSelectLayer;
	}

	public static int GetEnemyLayer()
	{
		return c_iEnemyLayer;
	}

	/// <summary>
	/// What aiming rays hit: the world, enemies and scenery.
	/// </summary>
	public static int AimingLayerMask()
	{
		return (1 << c_iDefaultLayer) | (1 << c_iEnemyLayer) | (1 << c_iSceneryLayer);
	}

	/// <summary>
	/// What the player's shots hit: the same as aiming.
	/// </summary>
	public static int PlayerShotLayerMask()
	{
		return AimingLayerMask();
	}
}
