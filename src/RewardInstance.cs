using UnityEngine;

/// <summary>
/// A reward of a supply-run slot as it will be given (with its item picked).
/// </summary>
public class RewardInstance
{
	private SupplyRunRewardDef m_def;
	private string m_itemName;

	public RewardInstance(SupplyRunRewardDef def, string itemName)
	{
		m_def = def;
		m_itemName = itemName;
	}

	public SupplyRunRewardDef GetRewardDef()
	{
		return m_def;
	}

	public string GetItemName()
	{
		return m_itemName;
	}

	/// <summary>
	/// What it gives, for the screen and the analytics.
	/// </summary>
	public string GetDescription()
	{
		switch (m_def.m_type)
		{
			case SupplyRunRewardDef.ERewardType.Item:
				return GameText.Get(m_itemName + "_FULLNAME");
			case SupplyRunRewardDef.ERewardType.Crate:
				return m_def.m_amount + " x " + GameText.Get("STR_SALVAGE_CRATE");
			default:
				return GameText.GetCurrencyString(m_def.m_currency, m_def.m_amount);
		}
	}

	/// <summary>
	/// Gives the reward to the player: currency, the item, or crates of that type.
	/// </summary>
	public void Award(ItemCrateType crateType)
	{
		GameData gameData = GameData.GetInstance();
		switch (m_def.m_type)
		{
			case SupplyRunRewardDef.ERewardType.Item:
				gameData.GetInventory().AddItem(gameData.GetItemGenerator().GenerateNamedItem(m_itemName, m_def.m_itemLevel, true, null));
				break;
			case SupplyRunRewardDef.ERewardType.Crate:
				for (int i = 0; i < m_def.m_amount; i++)
				{
					gameData.GetInventory().AddCrate(crateType);
				}
				break;
			default:
				gameData.GetPlayerData().AddCurrency(m_def.m_amount, m_def.m_currency);
				break;
		}
		Debug.Log("Reward given: " + GetDescription());
	}
}
