/// <summary>
/// Word forms in the string table. An adjective may start with a grammar tag, "[A]" when it goes
/// after its noun or "[B]" when before; its forms are "singular|plural". A counted noun's forms are
/// "one|many".
/// </summary>
public static class GrammarHelper
{
	/// <summary>
	/// The tag letter of a tagged string, or empty.
	/// </summary>
	public static string GetGrammarTag(string text)
	{
		if (text.Length >= 3 && text[0] == '[' && text[2] == ']')
		{
			return text.Substring(1, 1);
		}
		return string.Empty;
	}

	public static bool IsAfterNounFromAdjectiveString(string tag)
	{
		return tag == "A";
	}

	/// <summary>
	/// The adjective without its tag, in the singular or plural form (the gender does not change
	/// the form in English).
	/// </summary>
	public static string GetAdjective(string adjective, bool bPlural, EGrammaticalGender gender, bool bRemoveTag)
	{
		if (bRemoveTag && GetGrammarTag(adjective) != string.Empty)
		{
			adjective = adjective.Substring(3);
		}
		string[] forms = adjective.Split('|');
		return (bPlural && forms.Length > 1) ? forms[1] : forms[0];
	}

	public static string GetCountedNoun(string stringID, int count)
	{
		string[] forms = GameText.Get(stringID).Split('|');
		return (count != 1 && forms.Length > 1) ? forms[1] : forms[0];
	}
}
