/// <summary>
/// The side an attacker fights for.
/// </summary>
public enum FactionType
{
	Ork,
}
