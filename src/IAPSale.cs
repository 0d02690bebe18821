/*
 * Represents one sale: a slash-separated item filter, a sale level, an optional theme and a UTC
 * end time. Building one with values resolves the filter to matching shop items, whose prices
 * ApplySaleToShopItems and ClearSaleFromShopItems then change. Save, RemoveFromSave and TryLoad
 * persist the four fields under keys prefixed by the save ID. Callers read TimeRemaining to decide
 * expiry, both when loading and while running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

//example TSON for a special sale
//ItemFilter:gold_small/gold_med/gold_large
//SaleType:HalfPrice
//EndDate:2016-12-07 22:06:00
//ThemeRef:

public class IAPSale
{
    private PTIAPItem.SaleLevels m_saleLevel; //aka SaleType
    private string m_itemCode = string.Empty; //aka ItemFilter
    private string m_themeRef = string.Empty;
    private DateTime m_utcEndTime = DateTime.MinValue;
    /// <summary>
    /// Prefix for the four stored keys: SaleB gives SaleB_itemfilter and so on. When empty, Save
    /// writes nothing.
    /// </summary>
    private string m_uniqueSaveID = string.Empty;

    private List<PTIAPItem> m_saleItems = new List<PTIAPItem>();

    public IAPSale() { }

    public IAPSale(string uniqueID, string itemCode, PTIAPItem.SaleLevels saleLevel, string themeRef, DateTime endTimeUTC)
    {
        m_uniqueSaveID = uniqueID;
        // Null filter and theme become empty strings, so Split, Equals and IsThemed can read them.
        m_itemCode = itemCode ?? string.Empty;
        m_saleLevel = saleLevel;
        m_themeRef = themeRef ?? string.Empty;
        m_utcEndTime = endTimeUTC;
        RefreshSaleItems();
    }

    /// <summary>
    /// Never negative: zero once the end time is at or before now. An end at 22:06 read at 22:00
    /// gives six minutes.
    /// </summary>
    public TimeSpan TimeRemaining { get { return m_utcEndTime <= PTAntiCheatTime.GetDeviceDateTimeUTC() ? TimeSpan.Zero : m_utcEndTime - PTAntiCheatTime.GetDeviceDateTimeUTC(); } }
    public DateTime UTCEndTime { get { return m_utcEndTime; } }
    public int SaleItemCount { get { return m_saleItems.Count; } }
    public List<PTIAPItem> SaleItems { get { return m_saleItems; } }
    public bool IsThemed { get { return !string.IsNullOrEmpty(m_themeRef); } }
    public string ThemeRef { get { return m_themeRef; } }
    public string DEV_GetItemCode { get { return m_itemCode;  } }
    public string DEV_GetSaveID { get { return m_uniqueSaveID; } }

    public void ApplySaleToShopItems()
    {
        foreach (var actualItem in m_saleItems)
        {
            // The cast holds because RefreshSaleItems only adds entries from the shop's FB_IAPItem
            // list.
            FB_IAPItem iapItem = (FB_IAPItem) actualItem;
            iapItem.SetSaleTypeOrClosest(m_saleLevel, m_utcEndTime);
        }
    }
    public void ClearSaleFromShopItems()
    {
        foreach (var actualItem in m_saleItems)
        {
            FB_IAPItem iapItem = (FB_IAPItem)actualItem;
            iapItem.ClearSale();
        }
    }
        
    /// <summary>
    /// Each filter segment is a substring test against the unsuffixed store ID, skipping in-game
    /// purchases. For example, gold_medium/ore_large picks items whose ID contains either text. An
    /// item matching two segments is added once per match, and an empty segment matches every such
    /// item.
    /// </summary>
    private void RefreshSaleItems()
    {
        m_saleItems.Clear();
        List<FB_IAPItem> shopList = GameData.GetInstance().IAPCollection.IAPList;

        //Split up the filter value
        string[] filterSegments = m_itemCode.Split(new char[] { '/' });

        if (filterSegments.Length > 0)
        {
            for (int i = 0; i < filterSegments.Length; i++)
            {
                string filter = filterSegments[i];
                
                //search for filtered item
                foreach (FB_IAPItem itemInShop in shopList)
                {
                    if (!itemInShop.InGamePurchase && itemInShop.GetUnSuffixedStoreID.Contains(filter))
                    {
                        m_saleItems.Add(itemInShop);
                    }
                }
            }//filters split loop  
        }
    }

    /// <summary>
    /// Returns 0 when there are no items or none is discounted.
    /// </summary>
    public int GetHighestSalePercentage()
    {
        int retPercent = 0;
        foreach (PTIAPItem item in m_saleItems)
        {
            int thisPercent = item.GetSalePercentOff();
            if (thisPercent > retPercent)
            {
                retPercent = thisPercent;
            }
        }
        return retPercent;
    }

    public void Save(PTKeyValueStore kvs)
    {
        if (string.IsNullOrEmpty(m_uniqueSaveID)) { return; }

        kvs.SetString(m_uniqueSaveID + "_itemfilter", this.m_itemCode);
        kvs.SetEnum<PTIAPItem.SaleLevels>(m_uniqueSaveID + "_saletype", this.m_saleLevel);
        kvs.SetString(m_uniqueSaveID + "_themeref", this.m_themeRef);
        kvs.SetDateTime(m_uniqueSaveID + "_enddate", this.m_utcEndTime);
    }
    public void RemoveFromSave(PTKeyValueStore kvs)
    {
        kvs.Remove(m_uniqueSaveID + "_itemfilter");
        kvs.Remove(m_uniqueSaveID + "_saletype");
        kvs.Remove(m_uniqueSaveID + "_themeref");
        kvs.Remove(m_uniqueSaveID + "_enddate");
    }

    /// <summary>
    /// loadedSale is always a new object, even on failure. A missing key marks failure, but the
    /// other fields still load.
    /// </summary>
    public static bool TryLoad(PTKeyValueStore kvs, string saveID, out IAPSale loadedSale)
    {
        bool loadedOK = true;
        loadedSale = new IAPSale();

        if (string.IsNullOrEmpty(saveID)) { return false; }
        loadedSale.m_uniqueSaveID = saveID;

        if (kvs.ContainsKey(saveID + "_itemfilter"))
        {
            loadedSale.m_itemCode = kvs.GetString(saveID + "_itemfilter", string.Empty);
        }
        else
        {
            loadedOK = false;
        }

        if (kvs.ContainsKey(saveID + "_saletype"))
        {
            loadedSale.m_saleLevel = kvs.GetEnum<PTIAPItem.SaleLevels>(saveID + "_saletype", PTIAPItem.SaleLevels.None);
        } 
        else
        {
            loadedOK = false;
        }

        if (kvs.ContainsKey(saveID + "_themeref"))
        {
            loadedSale.m_themeRef = kvs.GetString(saveID + "_themeref", string.Empty);
        }
        else
        {
            loadedOK = false;
        }

        if (kvs.ContainsKey(saveID + "_enddate"))
        {
            loadedSale.m_utcEndTime = kvs.GetDateTime(saveID + "_enddate", DateTime.MinValue);
        }
        else
        {
            loadedOK = false;
        }

        // A missing enddate leaves DateTime.MinValue, which reads as expired. Incomplete or
        // expired entries therefore have their keys removed and are not found again.
        if (loadedSale.TimeRemaining.TotalSeconds <= 0)
        {
            loadedSale.RemoveFromSave(kvs);
            loadedOK = false;
        }

        // Shop items are resolved only for a fully valid, unexpired sale.
        if (loadedOK) { loadedSale.RefreshSaleItems(); }

        return loadedOK;
    }

    /// <summary>
    /// Compares the four sale fields only, not the save ID or the resolved items.
    /// </summary>
    public bool Equals(IAPSale other)
    {
        return m_itemCode.Equals(other.m_itemCode) &&
            m_saleLevel == other.m_saleLevel &&
            m_themeRef.Equals(other.m_themeRef) &&
            m_utcEndTime == other.m_utcEndTime;
    }

    public string DEBUG_LogString {  get
        {
            return  " > Item Code = " + m_itemCode + "\n" +
                    " > Sale Level = " + m_saleLevel + "\n" +
                    " > UI Ref = " + m_themeRef + "\n" +
                    " > End Date = " + m_utcEndTime + "\n" +
                    " > Time Remaining = " + TimeRemaining;
        }
    }
}
