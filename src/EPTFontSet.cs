/// <summary>
/// The font sets a text style can define: one per group of languages.
/// </summary>
public enum EPTFontSet
{
	Latin,
	Cyrillic,
	CJK,
}
