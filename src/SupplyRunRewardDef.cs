using System;
using System.Collections.Generic;

/// <summary>
/// What one supply-run slot can give: an amount of a currency, one of its named items (picked by
/// the run's seed), or crates. Its weight comes from the core values.
/// </summary>
[Serializable]
public class SupplyRunRewardDef
{
	public enum ERewardType
	{
		Currency,
		Item,
		Crate,
	}

	public ERewardType m_type = ERewardType.Currency;
	public ECurrencyType m_currency = ECurrencyType.Soft;
	public int m_amount = 1;
	public List<string> m_itemNames = new List<string>();
	public int m_itemLevel = 1;

	[NonSerialized] public float m_weight = 1.0f;

	public float GetWeight()
	{
		return m_weight;
	}
}
