/// <summary>
/// Where a salvage crate came from.
/// </summary>
public enum ItemCrateType
{
	Standard,
	Bonus,
	Premium,
}
