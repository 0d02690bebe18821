using UnityEngine;

/// <summary>
/// The levelling tables: each enemy level above 1 adds a tenth to its damage and hit points.
/// </summary>
public class GameDataLevelling
{
	private const float c_fScalePerLevel = 0.1f;
	private const float c_fPlayerBaseHP = 1000.0f;
	private const int c_iPlayerLevelCap = 30;

	public static int GetPlayerLevelCap()
	{
		return c_iPlayerLevelCap;
	}

	public EnemyLevelScaling GetEnemyScalingData(int iLevel)
	{
		EnemyLevelScaling scaling = new EnemyLevelScaling();
		scaling.fDamageScale = 1.0f + c_fScalePerLevel * (Mathf.Max(iLevel, 1) - 1);
		scaling.fHPScale = scaling.fDamageScale;
		return scaling;
	}

	public float GetPlayerBaseHP()
	{
		return c_fPlayerBaseHP;
	}
}
