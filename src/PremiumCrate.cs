using System;
using System.Collections.Generic;

/// <summary>
/// A paid crate of one quality, sold in packs at a cost in one currency.
/// </summary>
public class PremiumCrate
{
	[Serializable]
	public class PremiumPack
	{
		public int Cost = 0;
	}

	public ItemQuality ItemQuality = ItemQuality.Rare;
	public ECurrencyType CurrencyType = ECurrencyType.Hard;
	public List<PremiumPack> PremiumPacks = new List<PremiumPack>();
}
