using System.Collections.Generic;

/// <summary>
/// The loot parameters in the core values: what a salvage crate holds.
/// </summary>
public class LootParams
{
	/// <summary>
	/// The items in a crate.
	/// </summary>
	public int CrateItemCount = 1;

	/// <summary>
	/// The quality of a crate's items, by crate type (Standard, Bonus, Premium).
	/// </summary>
	public List<ItemQuality> CrateQualities = new List<ItemQuality>();
}
