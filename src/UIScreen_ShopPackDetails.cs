using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop screen listing the packs of one type.
/// </summary>
public class UIScreen_ShopPackDetails : UIFrontEndScreen
{
	public enum ShopLayoutModes
	{
		StandardScroll,
		Grid,
	}

	private static FB_IAPItem.IAPType s_filter = FB_IAPItem.IAPType.Deal;

	[SerializeField] private UIShopPackPanel m_packPanelTemplate;
	[SerializeField] private UIShopCurrencyPanel m_currencyPanelTemplate;

	private List<UIShopPanel> m_panels = new List<UIShopPanel>();

	/// <summary>
	/// The type of packs the screen lists next.
	/// </summary>
	public static void SetFilter(FB_IAPItem.IAPType filter)
	{
		s_filter = filter;
	}

	public static FB_IAPItem.IAPType GetFilter()
	{
		return s_filter;
	}

	/// <summary>
	/// Refreshes the catalogue's current list with the server's set, then shows one panel per
	/// available pack of the filter: a currency panel for currency, a pack panel for the rest.
	/// </summary>
	public override void Enter()
	{
		base.Enter();

		foreach (UIShopPanel panel in m_panels)
		{
			panel.gameObject.SetActive(false);
			Destroy(panel.gameObject);
		}
		m_panels.Clear();

		FreebladeIAPs catalogue = GameData.GetInstance().IAPCollection;
		catalogue.RefreshCurrentIAPList();
		foreach (FB_IAPItem item in catalogue.GetCurrentAvailableIAPList(s_filter))
		{
			UIShopPanel template = m_packPanelTemplate;
			if ((item.Type & (FB_IAPItem.IAPType.SoftCurrency | FB_IAPItem.IAPType.HardCurrency)) != 0)
			{
				template = m_currencyPanelTemplate;
			}
			UIShopPanel panel = Instantiate(template, template.transform.parent);
			panel.gameObject.SetActive(true);
			panel.SetUp(item);
			m_panels.Add(panel);
		}
	}
}
