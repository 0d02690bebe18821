/// <summary>
/// The gender an adjective agrees with.
/// </summary>
public enum EGrammaticalGender
{
	Masculine,
	Feminine,
	Neuter,
}
