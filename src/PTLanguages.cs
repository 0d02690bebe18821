using UnityEngine;

/// <summary>
/// The language the game shows: the device's.
/// </summary>
public static class PTLanguages
{
	public static SystemLanguage GetCurrentLanguage()
	{
		return Application.systemLanguage;
	}

	/// <summary>
	/// The culture name for the language, e.g. "en".
	/// </summary>
	public static string GetCurrentCulture()
	{
		switch (GetCurrentLanguage())
		{
			case SystemLanguage.French: return "fr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.Spanish: return "es";
			default: return "en";
		}
	}
}
