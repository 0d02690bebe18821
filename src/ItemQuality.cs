/// <summary>
/// An item's quality, lowest first.
/// </summary>
public enum ItemQuality
{
	Common,
	Uncommon,
	Rare,
	Epic,
	Legendary,
}
