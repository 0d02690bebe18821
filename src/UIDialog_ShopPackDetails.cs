using UnityEngine;

/// <summary>
/// The dialog showing one pack in full, with its purchase button.
/// </summary>
public class UIDialog_ShopPackDetails : PTUIDialogBase
{
	[SerializeField] private UIShopPackPanel m_packPanel;

	public void SetUp(FB_IAPItem item)
	{
		m_packPanel.SetUp(item);
	}

	public void SetPurchaseFunction(UIShopPanel.PurchaseFunction purchaseFunction)
	{
		m_packPanel.SetPurchaseFunction(purchaseFunction);
	}

	public void Purchase()
	{
		Close();
		m_packPanel.Purchase();
	}
}
