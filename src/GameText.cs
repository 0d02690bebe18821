using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings by id, from the "Text/English" string table resource (one "ID=Text" line
/// each; "\n" in a text is a line break).
/// </summary>
public static class GameText
{
	private static Dictionary<string, string> s_strings;

	/// <summary>
	/// An id with no entry is returned as it is.
	/// </summary>
	public static string Get(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return string.Empty;
		}
		if (s_strings == null)
		{
			Load();
		}
		string text;
		return s_strings.TryGetValue(id, out text) ? text : id;
	}

	/// <summary>
	/// An amount of a currency, e.g. "5,000 Ore".
	/// </summary>
	public static string GetCurrencyString(ECurrencyType type, int amount)
	{
		return string.Format(Get(type == ECurrencyType.Hard ? "STR_CURRENCY_HARD" : "STR_CURRENCY_SOFT"), amount.ToString("N0", System.Globalization.CultureInfo.InvariantCulture));
	}

	public static string GetHardCurrencyColorString()
	{
		return GetTMProColorTag(new Color(1.0f, 0.84f, 0.0f));
	}

	public static string GetSoftCurrencyColorString()
	{
		return GetTMProColorTag(new Color(0.75f, 0.75f, 0.75f));
	}

	public static string GetTMProColorTag(Color color)
	{
		return InventoryItem.GetTMProColor(color);
	}

	public static string GetHoursMinsSecs(int hours, int minutes, int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
	}

	/// <summary>
	/// A time span as hours (all of them, past a day too), minutes and seconds.
	/// </summary>
	public static string GetHoursMinsSecs(System.TimeSpan span)
	{
		return GetHoursMinsSecs((int)span.TotalHours, span.Minutes, span.Seconds);
	}

	public static string GetDays(int days)
	{
		return string.Format(Get("STR_DAYS"), days);
	}

	public static string GetGearScoreString(int gearScore)
	{
		return string.Format(Get("STR_GEAR_SCORE"), gearScore);
	}

	private static void Load()
	{
		s_strings = new Dictionary<string, string>();
		TextAsset table = Resources.Load<TextAsset>("Text/English");
		if (table == null)
		{
			Debug.LogError("GameText: no string table");
			return;
		}
		foreach (string line in table.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				s_strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
