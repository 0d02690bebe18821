/// <summary>
/// The actions the UI's buttons and panels ask for: moving between screens, queuing dialogs and
/// shop purchases.
/// </summary>
public class UIActions
{
	private static UIActions s_instance;

	private string m_delayedGoToScreenID = string.Empty;
	private CustomiseScreenMode m_eCustomiseScreenMode = CustomiseScreenMode.Normal;

	public static UIActions GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new UIActions();
		}
		return s_instance;
	}

	public void GoToScreen(string screenID)
	{
		PTUIScreenManager.ActivateScreen(screenID);
	}

	public void GoToPreviousScreen()
	{
		PTUIScreenManager.GoBackToPreviousScreen();
	}

	public string GetDelayedGoToScreenID()
	{
		return m_delayedGoToScreenID;
	}

	public void ClearDelayedGoToScreenID()
	{
		m_delayedGoToScreenID = string.Empty;
	}

	public void SetCustomiseScreenMode(CustomiseScreenMode eMode)
	{
		m_eCustomiseScreenMode = eMode;
	}

	public CustomiseScreenMode GetCustomiseScreenMode()
	{
		return m_eCustomiseScreenMode;
	}

	public void RequestDialog(PTUIDialogDefinition definition)
	{
		PTUIDialogManager.QueueDialog(definition);
	}

	public void RequestDialog(PTUIDialogBase dialog)
	{
		PTUIDialogManager.QueueDialog(dialog);
	}

	public void GoToShopValuePacks()
	{
		UIScreen_ShopPackDetails.SetFilter(FB_IAPItem.IAPType.Deal);
		GoToScreen("Shop");
	}

	public void GoToShopHardCurrency()
	{
		UIScreen_ShopPackDetails.SetFilter(FB_IAPItem.IAPType.HardCurrency);
		GoToScreen("Shop");
	}

	/// <summary>
	/// Spends an amount of a currency on something (titleID names it): with enough currency it is
	/// taken and onSuccess runs; otherwise the shop for that currency opens and onFailure runs.
	/// bConfirm and the five flags shape a confirmation dialog, which is not asked for here.
	/// </summary>
	public void SpendCurrency(string titleID, bool bConfirm, ECurrencyType currency, int amount, System.Action onSuccess, System.Action onFailure, bool bA, bool bB, bool bC, bool bD, bool bE)
	{
		if (GameData.GetInstance().GetPlayerData().SubtractCurrency(amount, currency))
		{
			PTAudio.GetInstance().PlayUIButtonSound(PTAudio.EUIButtonAudio.HardCurrencySpent);
			GameData.GetInstance().RequestSaveGame();
			if (onSuccess != null)
			{
				onSuccess();
			}
			return;
		}
		UIScreen_ShopPackDetails.SetFilter(currency == ECurrencyType.Hard ? FB_IAPItem.IAPType.HardCurrency : FB_IAPItem.IAPType.SoftCurrency);
		GoToScreen("ShopPackDetails");
		if (onFailure != null)
		{
			onFailure();
		}
	}

	/// <summary>
	/// Buys a shop item. An item bought with in-game currency takes the currency first; without
	/// enough of it the shop for that currency opens instead.
	/// </summary>
	public void ShopPurchase(FB_IAPItem item)
	{
		if (item.InGamePurchase && !GameData.GetInstance().GetPlayerData().SubtractCurrency(item.InGameCurrencyCost, item.InGameCurrencyCostType))
		{
			UIScreen_ShopPackDetails.SetFilter(item.InGameCurrencyCostType == ECurrencyType.Hard ? FB_IAPItem.IAPType.HardCurrency : FB_IAPItem.IAPType.SoftCurrency);
			GoToScreen("ShopPackDetails");
			return;
		}
		// StartPurchase takes one post-purchase action off the stack for every purchase.
		UIPurchaseHelper.GetInstance().PushPostPurchaseAction(null, null);
		UIPurchaseHelper.GetInstance().StartPurchase(item);
	}
}
