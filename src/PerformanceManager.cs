using UnityEngine;

/// <summary>
/// The graphics settings: quality level, output resolution, bloom and colour grading. Bloom and
/// grading are allowed from the High level up.
/// </summary>
public static class PerformanceManager
{
	private static EPerformanceLevel s_ePerformance = EPerformanceLevel.High;
	private static EUserResolutionLevels s_eResolution = EUserResolutionLevels.Full;
	private static bool s_bBloom = true;
	private static bool s_bColorGrading = true;

	public static EPerformanceLevel GetPerformanceLevel()
	{
		return s_ePerformance;
	}

	public static void SetPerformanceLevel(EPerformanceLevel ePerformance)
	{
		s_ePerformance = ePerformance;
	}

	public static EUserResolutionLevels GetOutputResolution()
	{
		return s_eResolution;
	}

	public static void SetOutputResolution(EUserResolutionLevels eResolution)
	{
		s_eResolution = eResolution;
	}

	/// <summary>
	/// The player's choice; with bCheckLevel, only where the quality level allows it.
	/// </summary>
	public static bool BloomEnabled(bool bCheckLevel)
	{
		return s_bBloom && (!bCheckLevel || s_ePerformance >= EPerformanceLevel.High);
	}

	public static void SetBloomEnabled(bool bEnabled)
	{
		s_bBloom = bEnabled;
	}

	public static bool ColorGradingEnabled(bool bCheckLevel)
	{
		return s_bColorGrading && (!bCheckLevel || s_ePerformance >= EPerformanceLevel.High);
	}

	public static void SetColorGradingEnabled(bool bEnabled)
	{
		s_bColorGrading = bEnabled;
	}

	public static void ApplyPerformanceSettings()
	{
		Debug.Log("PerformanceManager: " + s_ePerformance + ", " + s_eResolution + ", bloom " + BloomEnabled(true) + ", grading " + ColorGradingEnabled(true));
	}
}
