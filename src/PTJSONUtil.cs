using System;
using System.Collections.Generic;

/// <summary>
/// Reads values out of parsed JSON objects.
/// </summary>
public static class PTJSONUtil
{
	/// <summary>
	/// The value as an int, or the default when it is missing or not a number.
	/// </summary>
	public static int GetInt(Dictionary<string, object> dict, string key, int defaultValue)
	{
		object value;
		if (dict.TryGetValue(key, out value) && (value is long || value is double || value is int))
		{
			return Convert.ToInt32(value);
		}
		return defaultValue;
	}
}
