/*
 * Shows a themed in-app purchase sale. Init stores the sale in static fields only when it is
 * themed and its lowercased ThemeRef names a ThemedSaleTypes value. Enter fills one shop panel per
 * sale item plus the saving, title and timer texts, or goes back to the previous screen if no sale
 * is stored or the item and panel counts differ. Exit clears the stored sale, so Init must run
 * again before the next visit. ViewDetails opens a shop page chosen by theme.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Core;

public class UIScreen_ThemedSale : UIFrontEndScreen
{
    // PRIVATE - Insert private members here
    [SerializeField] private PTTextMeshPro m_saleTitleText;
    [SerializeField] private PTTextMeshPro m_saleTimerText;
    [SerializeField] private PTTextMeshPro m_saleSavingText;

    [SerializeField] private List<UIShopPanel> m_itemPanels = new List<UIShopPanel>();

    private static IAPSale s_themedSale;
    private static ThemedSaleTypes s_themeType;

    // PUBLIC

    public static void Init(IAPSale themedSale)
    {
        if (themedSale == null ||
            !themedSale.IsThemed)
        {
            return;
        }

        // Enum.IsDefined matches names case-sensitively, hence the ToLower. A ThemeRef of
        // "GW_Customisation" becomes "gw_customisation" and matches.
        if (!Enum.IsDefined(typeof(ThemedSaleTypes), themedSale.ThemeRef.ToLower()))
        {
            return;
        }

        s_themedSale = themedSale;
        s_themeType = (ThemedSaleTypes)Enum.Parse(typeof(ThemedSaleTypes), s_themedSale.ThemeRef.ToLower());
    }

	void Update()
	{
	}



    #region Themed Sales Screen Handlers

    public override void Enter()
    {
        base.Enter();

        if (s_themedSale == null)
        {
            PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, false);
            return;
        }

        List<PTIAPItem> saleItems = s_themedSale.SaleItems;

        // Panels are paired with items by index, so the two counts must be equal.
        if (saleItems.Count != m_itemPanels.Count)
        {
            PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, false);
            return;
        }

        for (int i = 0; i < m_itemPanels.Count; i++)
        {
            UIShopPanel panel = m_itemPanels[i];

            // The cast uses as, so an item that is not an FB_IAPItem reaches SetUp as null.
            panel.SetUp(saleItems[i] as FB_IAPItem);
        }

        if (m_saleSavingText != null)
        {
            m_saleSavingText.text = String.Format(GameText.Get("STR_SHOP_PERCENTAGE_OFFSAVE"), s_themedSale.GetHighestSalePercentage());
        }

        if (m_saleTitleText != null)
        {
            m_saleTitleText.text = GameText.Get("STR_SALE");
        }

        if (m_saleTimerText != null)
        {
            m_saleTimerText.text = ScoreData.FormatTimeSpan(s_themedSale.TimeRemaining, true);
        }
    }

    public override void Process(float fTimeStep)
    {
        base.Process(fTimeStep);
    }

    public override void Exit()
    {
        base.Exit();

        // Clearing the sale on Exit makes a later Enter or ViewDetails without a new Init go
        // straight back.
        s_themedSale = null;
    }

    #endregion

    public void ViewDetails()
    {
        if (s_themedSale == null)
        {
            PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, false);
            return;
        }

        // The previous screen is read before navigating, so Back from the shop returns to the
        // screen that came before this one.
        string previousScreenName = PTUIScreenManager.GetInstance().GetPreviousScreenName();

        switch (s_themeType)
        {

            case ThemedSaleTypes.gw_customisation:
                UIActions.GetInstance().GoToShopValuePacks();
                PTUIScreenManager.GetInstance().SetBackScreen("Shop", previousScreenName);
                break;

			// Every theme other than gw_customisation opens the hard-currency shop.
			default:
				UIActions.GetInstance().GoToShopHardCurrency();
				PTUIScreenManager.GetInstance().SetBackScreen("Shop", previousScreenName);
				break;
        }
    }

    private enum ThemedSaleTypes
    {
        gw_customisation = 0
    }
}
