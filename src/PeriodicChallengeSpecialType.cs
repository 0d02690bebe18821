/// <summary>
/// A periodic challenge with special rules, from its definition's SpecialType.
/// </summary>
public enum PeriodicChallengeSpecialType
{
	None,
	Renegade,
	Multiplayer,
}
