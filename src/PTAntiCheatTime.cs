using System;

/// <summary>
/// The game's clock for expiries and timers.
/// </summary>
public static class PTAntiCheatTime
{
	public static DateTime GetDeviceDateTimeUTC()
	{
		return DateTime.UtcNow;
	}
}
