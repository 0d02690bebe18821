using UnityEngine;

/// <summary>
/// The screen where salvage crates are opened; it returns to the screen it was entered from.
/// </summary>
public class UIScreen_OpenSalvage : UIFrontEndScreen
{
	private static UIScreen_OpenSalvage s_instance;

	private string m_returnScreenID;
	private string m_crateID;

	public static UIScreen_OpenSalvage GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Opens the screen for a crate (null: the next crate held);
	/// leaving goes back to returnScreenID, or the previous screen when that is null.
	/// </summary>
	public void EnterSalvageScreen(string returnScreenID, string crateID, string source)
	{
		m_returnScreenID = returnScreenID;
		m_crateID = crateID;
		PTUIScreenManager.ActivateScreen(GetName());
	}

	/// <summary>
	/// Opens the crate: takes it from the inventory and gives its items, at the player's level.
	/// </summary>
	public override void Enter()
	{
		GameData gameData = GameData.GetInstance();
		Inventory inventory = gameData.GetInventory();
		ItemCrateType crateType;
		if (inventory.RemoveCrate(m_crateID, out crateType))
		{
			foreach (InventoryItem item in gameData.GetItemGenerator().GenerateCrateItems(crateType, gameData.GetPlayerData().GetCurrentLevel()))
			{
				inventory.AddItem(item);
				Debug.Log("Crate opened: " + item.GetName());
			}
			gameData.RequestSaveGame();
		}
	}

	public void Leave()
	{
		if (string.IsNullOrEmpty(m_returnScreenID))
		{
			PTUIScreenManager.GoBackToPreviousScreen();
		}
		else
		{
			PTUIScreenManager.ActivateScreen(m_returnScreenID);
		}
	}
}
