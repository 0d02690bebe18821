/*
 * Keeps at most one broad and one targeted sale, each also listed in m_activeSales.
 * ProcessSaleParams turns a parsed TSON dictionary into a sale, picks the slot by whether it
 * carries an end date or a duration, and applies it to shop items. Init registers OnLoad and
 * OnSave with the game's save system, which restore and store both slots. KillSale removes a
 * sale's stored keys, clears its prices and nulls its slot. Expired sales are pruned at the start
 * of ProcessSaleParams and after loading or killing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class IAPSaleManager
{
    /// <summary>
    /// Keys are lowercase because callers lowercase the whole TSON text before parsing it.
    /// </summary>
    public const string c_param_itemCode = "itemfilter";
    public const string c_param_saleType = "saletype";
    public const string c_param_themeRef = "themeref";
    public const string c_param_endDate = "enddate";
    public const string c_param_duration = "durationmins";

    private const string c_themedSaleInterstitialScreenName = "ThemedSale";
    /// <summary>
    /// Save-key prefixes; they also fix which slot a loaded sale goes into.
    /// </summary>
    private const string c_saveID_Broad = "SaleB";
    private const string c_saveID_Targeted = "SaleT";

    private static PTModuleLog s_Log = PTModuleLog.Create("IAPSaleManager");

    private static IAPSaleManager s_instance = null;
    private IAPSale m_currentBroadSale;
    private IAPSale m_currentTargetedSale;
    /// <summary>
    /// Mirrors the two slots so GetNextEndingSale can scan them; KillSale and the add sites keep it
    /// in step.
    /// </summary>
    private List<IAPSale> m_activeSales = new List<IAPSale>();

    public static IAPSaleManager GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new IAPSaleManager();
        }

        return s_instance;
    }

    /// <summary>
    /// Must run before the save game loads for saved sales to come back; DDNACampaignManager.Init
    /// calls it.
    /// </summary>
    public void Init()
    {
        GameData.GetInstance().RegisterSaveGameHandlers(OnLoad, OnSave);
    }

    //when going in/our of loading, used to main sure we kill/start sales at the right utc times
    public void RefreshLoadedSales()
    {
        RemoveExpiredSales();
    }

    private void RemoveExpiredSales()
    {
        RemoveSaleIfExpired(ref m_currentTargetedSale);
        RemoveSaleIfExpired(ref m_currentBroadSale);
    }

    /// <summary>
    /// Passed by ref so KillSale can null the caller's field, freeing that slot.
    /// </summary>
    private void RemoveSaleIfExpired(ref IAPSale ref_saleBeingChecked)
    {
        if (ref_saleBeingChecked == null) { return; }

        if (ref_saleBeingChecked != null)
        {
            if (ref_saleBeingChecked.TimeRemaining.TotalSeconds <= 0)
            {
                KillSale(ref ref_saleBeingChecked);
            }
        }
    }

    /// <summary>
    /// Stored keys are removed because OnSave skips null slots; without this, the old sale would be
    /// loaded again next time.
    /// </summary>
    private void KillSale(ref IAPSale ref_saleToKill)
    {
        if (ref_saleToKill == null) { return;  }

        ref_saleToKill.RemoveFromSave(GameData.GetInstance().GetSaveData());
        ref_saleToKill.ClearSaleFromShopItems();
        if (m_activeSales.Contains(ref_saleToKill))
        {
            m_activeSales.Remove(ref_saleToKill);
        }
        ref_saleToKill = null;
    }

    [System.Diagnostics.Conditional("PT_DEBUG")]
    public void DEBUG_GenerateFakeSales()
    {
        // This is 23:59 on the current UTC date, the next midnight minus one minute.
        DateTime tonightMidnightUTC = PTAntiCheatTime.GetDeviceDateTimeUTC().Date.AddDays(1).AddMinutes(-1);
        string testDateTime = tonightMidnightUTC.ToString(DDNACampaignManager.c_dateFormat);

        // An end date makes this a broad sale. The second message uses a two-minute duration, so
        // it becomes a targeted sale that expires two minutes later.
        var testMessage = "SaleType:BigSale\nItemFilter:pack_cos\nEndDate:" + testDateTime + "\nThemeRef:gw_customisation";
        testMessage = testMessage.ToLower();
        Dictionary<string, string> outDict;
        if (DDNACampaignManager.TryParseTSON(testMessage, out outDict))
        {
            ProcessSaleParams(outDict);
        }

        var testMessage2 = "SaleType:MegaSale\nItemFilter:gold_medium/gold_extralarge/ore_large\nDurationMins:2";
        testMessage2 = testMessage2.ToLower();
        if (DDNACampaignManager.TryParseTSON(testMessage2, out outDict))
        {
            ProcessSaleParams(outDict);
        }
    }

    /// <summary>
    /// Exactly one of enddate and durationmins must be present: an end date makes a broad sale, a
    /// duration makes a targeted sale. The filter and sale type are required. A second sale of the
    /// same kind is logged, and neither stored nor applied.
    /// </summary>
    public void ProcessSaleParams(Dictionary<string, string> saleDetails)
    {
        // Pruning first frees the slot of an expired sale, so a new sale of that kind can take it
        // below.
        RemoveExpiredSales();

        if (saleDetails == null) { return; }
        bool isTargeted = false;
        
        try
        {
            bool badMessageDetected = false;
            string message_itemFilter = TryGetSaleParam(saleDetails, c_param_itemCode, true);
            string message_saleType = TryGetSaleParam(saleDetails, c_param_saleType, true);
            string message_themeRef = TryGetSaleParam(saleDetails, c_param_themeRef, false); //optional, not all sales need art
            string message_endDate = TryGetSaleParam(saleDetails, c_param_endDate, false);  //one of these two should
            string message_duration = TryGetSaleParam(saleDetails, c_param_duration, false); //be supplied instead.

            PTIAPItem.SaleLevels sale = PTIAPItem.SaleLevels.None;
            bool saleLevelWasParsed = false;
            if (!string.IsNullOrEmpty(message_saleType))
            {
                try
                {
                    sale = (PTIAPItem.SaleLevels)System.Enum.Parse(typeof(PTIAPItem.SaleLevels), message_saleType, true);
                    saleLevelWasParsed = true;
                }
                catch
                {
                    saleLevelWasParsed = false;
                }
            }

            if (!saleLevelWasParsed) { badMessageDetected = true; }

            DateTime endDateTime = DateTime.MinValue;
            // True only when exactly one of the two is given; both or neither makes a bad message.
            if (!string.IsNullOrEmpty(message_endDate) != !string.IsNullOrEmpty(message_duration))
            {
                if (!string.IsNullOrEmpty(message_endDate))
                {
                    isTargeted = false;

                    if (!DDNACampaignManager.TryParseDateTime(message_endDate, out endDateTime))
                    {
                        badMessageDetected = true;
                    }
                }
                else
                {
                    isTargeted = true;

                    int durationMins = 0;
                    if (int.TryParse(message_duration, out durationMins))
                    {
                        // The duration counts from the device clock now: durationmins:90 ends
                        // ninety minutes after the message is processed.
                        endDateTime = PTAntiCheatTime.GetDeviceDateTimeUTC().AddMinutes(durationMins);
                    }
                    else
                    {
                        badMessageDetected = true;
                    }
                }
            }
            else
            {
                badMessageDetected = true;
            }

            // A non-empty filter, a parsed sale level and one valid end are all required before a
            // sale is built.
            badMessageDetected = badMessageDetected || string.IsNullOrEmpty(message_itemFilter);

            if (badMessageDetected == false)
            {
                string saveID = isTargeted ? c_saveID_Targeted : c_saveID_Broad;

                // Construction already resolves the filter against the shop list, which gives
                // SaleItemCount for the check below.
                IAPSale parsedSale = new IAPSale(saveID, message_itemFilter, sale, message_themeRef, endDateTime);

                // The log fires for a past end date, yet such a sale has zero time remaining and
                // is turned away by the next check.
                if (endDateTime <= PTAntiCheatTime.GetDeviceDateTimeUTC())
                {
                    s_Log.ErrorLog(() => "Sales have a EndDate that has already passed. Starting sale anyways for testing purposes, but were gonna be playing catchup very soon.");
                }

                // A filter that matches no shop item is rejected just like an expired sale.
                if (parsedSale.TimeRemaining.TotalSeconds > 0 && parsedSale.SaleItemCount > 0)
                {
                    if (isTargeted)
                    {
                        if (m_currentTargetedSale != null)
                        {
                            s_Log.ErrorLog(() => "Trying to set a targeted sale using a campaign manager message, when one already exists.");
                        }
                        else
                        {
                            m_currentTargetedSale = parsedSale;
                            m_activeSales.Add(m_currentTargetedSale);
                            parsedSale.ApplySaleToShopItems();
                        }
                    }
                    else
                    {
                        if (m_currentBroadSale != null)
                        {
                            s_Log.ErrorLog(() => "Trying to set a broad sale using a campaign manager message, when one already exists.");
                        }
                        else
                        {
                            m_currentBroadSale = parsedSale;
                            m_activeSales.Add(m_currentBroadSale);
                            parsedSale.ApplySaleToShopItems();
                        }
                    }
                }
                else
                {
                    s_Log.ErrorLog(() => "can't start a sale that's either expired, or has 0 items to use it on.");
                }
            }
            else
            {
                s_Log.ErrorLog(() => "Problem while parsing sale info from delta.");
            }
        }
        catch (Exception)
        {
            s_Log.ErrorLog(() => "Error while trying to read sales from message");
        }
    }
    /// <summary>
    /// Missing keys return null; callers test with IsNullOrEmpty, so null and empty values are
    /// treated alike. Only required keys are logged.
    /// </summary>
    private string TryGetSaleParam(Dictionary<string, string> saleParams, string key, bool ErrorIfMissing)
    {
        if (saleParams.ContainsKey(key))
        {
            return saleParams[key];
        }
        if (ErrorIfMissing )
        {
            s_Log.ErrorLog(() => "IAP Sale tried get param for: " + key + " ,but it's missing.");
        }
        return null;
    }

    /// <summary>
    /// Shows the themed-sale screen only when no dialog is open and the current screen is active;
    /// otherwise it shows nothing and returns false.
    /// </summary>
    public bool ShowInterstitialForThemedSale(IAPSale sale)
    {
        if (PTUIDialogManager.IsDialogActive() == false && PTUIScreenManager.GetInstance().GetCurrentScreen().GetState() == PTUIScreenState.Active)
        {
            UIScreen_ThemedSale.Init(sale);
            PTUIScreenManager.ActivateScreen(c_themedSaleInterstitialScreenName, PTUIScreenActivate.Normal, false, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The earliest end time wins; on a tie, the sale found first is kept because the test is
    /// strict. For example, a broad sale ending at 23:59 and a targeted sale ending in two minutes
    /// gives the targeted one. Returns false when no sale is active.
    /// </summary>
    public bool GetNextEndingSale(out IAPSale outSale)
    {
        IAPSale foundSale = null;
        DateTime nextEndTime = DateTime.MaxValue;
        foreach (var activeSale in m_activeSales)
        {
            if (activeSale != null && activeSale.UTCEndTime < nextEndTime)
            {
                nextEndTime = activeSale.UTCEndTime;
                foundSale = activeSale;
            }
        }

        outSale = foundSale;

        return foundSale != null;
    }

    public bool GetCurrentBroadSale(out IAPSale outSale)
    {
        outSale = m_currentBroadSale;
        return outSale != null;
    }
    public bool GetCurrentTargetedSale(out IAPSale outSale)
    {
        outSale = m_currentTargetedSale;
        return outSale != null;
    }

    /// <summary>
    /// TryLoad already drops expired or incomplete saves, so only valid sales are applied. The
    /// broad slot is filled before the targeted one.
    /// </summary>
    public void OnLoad(PTKeyValueStore kvs)
    {
        IAPSale loadedSale;
        if (IAPSale.TryLoad(kvs, c_saveID_Broad, out loadedSale))
        {
            m_currentBroadSale = loadedSale;
            m_activeSales.Add(m_currentBroadSale);
            m_currentBroadSale.ApplySaleToShopItems();
        }

        if (IAPSale.TryLoad(kvs, c_saveID_Targeted, out loadedSale))
        {
            m_currentTargetedSale = loadedSale;
            m_activeSales.Add(m_currentTargetedSale);
            m_currentTargetedSale.ApplySaleToShopItems();
        }

        RefreshLoadedSales();
    }
    /// <summary>
    /// Only filled slots are written; a killed sale's keys were removed when it was killed.
    /// </summary>
    public void OnSave(PTKeyValueStore kvs)
    {
        if (m_currentBroadSale != null)
        {
            m_currentBroadSale.Save(kvs);
        }
        if (m_currentTargetedSale != null)
        {
            m_currentTargetedSale.Save(kvs);
        }
    }

    /// <summary>
    /// saveImmediately writes the save at once, so the removed keys are persisted without waiting
    /// for the next save.
    /// </summary>
    public void KillAllSales(bool saveImmediately = false)
    {
        if (m_currentBroadSale != null)
        {
            KillSale(ref m_currentBroadSale);
        }

        if (m_currentTargetedSale != null)
        {
            KillSale(ref m_currentTargetedSale);
        }

        if (saveImmediately)
            GameData.GetInstance().SaveGameNow();

        RefreshLoadedSales();
    }

    /// <summary>
    /// Builds a text summary of both slots for debug display, or a placeholder when neither is set.
    /// </summary>
    public string DEBUG_GetStateString()
    {
        string retString = string.Empty;

        if (m_currentBroadSale != null)
        {
            retString += "Broad Sale Currently Active:\n" + m_currentBroadSale.DEBUG_LogString + "\n" + "------------------------------------------------------" + "\n"; 
        }

        if (m_currentTargetedSale != null)
        {
            retString += "Targeted Sale Currently Active:\n" + m_currentTargetedSale.DEBUG_LogString + "\n" + "------------------------------------------------------" + "\n";
        }
        if (retString == string.Empty)
        {
            retString = "(no sales currently active)";
        }

        retString = " IAP SALES STATE:\n" + "==========================" + "\n" + retString;
        return retString;
    }
}
