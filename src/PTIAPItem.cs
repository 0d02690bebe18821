/*
 * Defines the abstract in-app purchase item that the purchasing singleton drives. Each item keeps
 * one base store ID and can build suffixed sale-variant IDs from it. It tracks ownership,
 * unlocking by the game and timed expiry, and persists that state under keys built from the base
 * ID. Init must run before LoadIAPData and SaveIAPData, because Init can strip "_base" from the
 * base ID and so changes the keys. Store queries for title, description and price go through the
 * store manager singleton, using the ID for the current sale level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

/// <summary>
/// Subclasses supply the four abstract hooks. The base class decides when each hook is called and
/// which persistence keys it reads and writes before the hook runs.
/// </summary>
public abstract class PTIAPItem
{
	const string c_noSaleSuffix = "_base";

	#region inherited	
	/// <summary>
	/// Purchased is called only from AwardIAPContent, just after PreviouslyPurchased is set.
	/// ExpireIAP is called from CheckHasExpired. Load and Save run last inside LoadIAPData and
	/// SaveIAPData, so subclasses read and write their own keys after the base keys.
	/// </summary>
	public abstract void Purchased();
	protected abstract void Load(PTKeyValueStore kvs);
	protected abstract void Save(PTKeyValueStore kvs);
	public abstract void ExpireIAP();
	#endregion
	
	#region public data
	
	/// <summary>
	/// Raw ID taken from the StoreConnectID setter, with no sale suffix added. Both the persistence
	/// keys and every sale-variant ID are built from this value.
	/// </summary>
	private string m_baseStoreConnectID;
		
	/// <summary>
	/// The getter returns the ID for the current sale level, while the setter stores the base.
	/// Reading the property back can therefore give a different string than the one written, for
	/// example "gems" in and "gems_base" out.
	/// </summary>
	[XmlElementAttribute("StoreID")]
	public string StoreConnectID 
	{ 
		get 
		{
			return GetCurrentStoreID();
		}
		set
		{
			m_baseStoreConnectID = value;
		}
	} 
	public string GetUnSuffixedStoreID{ get{ return m_baseStoreConnectID; }}
	
	private string GetCurrentStoreID()
	{
		if( m_salesAvailable )
		{
			return ProductIDForSaleLevel( m_currentSaleLevel );
		}
		else
		{
			return m_baseStoreConnectID;
		}
	}
	
	/// <summary>
	/// With sales, the list holds the "_base" ID followed by one ID per parsed variant, for example
	/// "gems_base" and "gems_bigsale". Without sales it holds only the base ID. This list is what
	/// gets requested from the store.
	/// </summary>
	public List<string> GetAllStoreIDVariants()
	{
		List<string> listOfIDs = new List<string>();
		if( m_salesAvailable )
		{
			listOfIDs.Add( ProductIDForSaleLevel( SaleLevels.None ) );
			foreach( SaleLevels level in m_saleVariants )
			{
				listOfIDs.Add( ProductIDForSaleLevel( level ) );
			}
		}
		else
		{
			listOfIDs.Add( m_baseStoreConnectID );
		}
		return listOfIDs;
	}
	
	/// <summary>
	/// Without sales the level is ignored. With sales, None gives base + "_base" and any other
	/// level gives base + "_" + the lowercased enum name, so MegaSale gives "gems_megasale".
	/// </summary>
	private string ProductIDForSaleLevel( SaleLevels level )
	{
		if( m_salesAvailable )
		{
			if( level == SaleLevels.None )
			{
				return m_baseStoreConnectID + c_noSaleSuffix;
			}
			else
			{
				return m_baseStoreConnectID + "_" + level.ToString().ToLower();
			}
		}
		else
		{
			return m_baseStoreConnectID;
		}
	}

	public string Supersedes = string.Empty;
	public string SaleVariants = string.Empty;
	public bool Consumable;
	public bool UnlockedAtFirstPlay;
	public bool UnlockedByGame;
	public bool Expires;
	public bool InGamePurchase;		// There is no external/server side stuff for this purchase
	public int ExpiryDuration;		// Duration in hours for entitlement
		
	public virtual void Dump( PTModuleLog Log )
	{
		if ( IsOnTheStore() )
		{
		}
	}
			
	bool PreviouslyPurchased;
	/// <summary>
	/// Ownership also counts if the item named in Supersedes was bought. That item is found through
	/// GetItem, which matches on its current StoreConnectID.
	/// </summary>
	public bool HasBeenPurchased()
	{
		bool previouslyPurchasedResult = PreviouslyPurchased;
		
		if( string.IsNullOrEmpty( Supersedes ) == false )
		{
			PTIAPItem supersedesIAP = PTIAPs.GetInstance().GetItem( Supersedes );
			if( supersedesIAP != null )
			{
				previouslyPurchasedResult |= supersedesIAP.PreviouslyPurchased;
			}
		}
		
		return previouslyPurchasedResult;
	}
	
	/// <summary>
	/// Consumables can always be bought again. Non-consumables can be bought only until
	/// HasBeenPurchased is true.
	/// </summary>
	public bool CouldBePurchased()
	{
		return( ( Consumable == true ) || ( Consumable == false && HasBeenPurchased() == false ) );
	}

	private string LastTransactionReceipt;
	public string TransactionReceipt{ get{ return LastTransactionReceipt; } set{ LastTransactionReceipt = value; } }
	private string LastTransactionReceiptSignature;
	public string TransactionReceiptSignature{ get{ return LastTransactionReceiptSignature; } set{ LastTransactionReceiptSignature = value; } }
	private string LastTransactionId;
	public string TransactionID{ get{ return LastTransactionId; } set{ LastTransactionId = value; } }

	/// <summary>
	/// Store data is treated as present when the store manager returns a non-null title for the
	/// current ID.
	/// </summary>
	public bool IsOnTheStore() { return( GetProductTitle() != null ); }

	/// <summary>
	/// Starts locked and is persisted. It only has an effect when UnlockedByGame is set, because
	/// IsLocked needs both flags.
	/// </summary>
	protected bool LockedByGame = true;
	protected bool Expired = false;
	DateTime ExpiryTime = DateTime.Now;
	private bool JustExpired = false;

	public bool IsLocked()
	{
		return UnlockedByGame && LockedByGame;
	}
	
	/// <summary>
	/// Unlocking does nothing for items that are already owned non-consumables. An expiring item's
	/// timer starts here, ExpiryDuration hours from the device UTC time.
	/// </summary>
	public void Unlock()
	{
		if( IsLocked() && CouldBePurchased() ) 
		{ 
			LockedByGame = false; 
			
			//If we expire start the timer now
			if( Expires ) 
			{
			 ExpiryTime = PTAntiCheatTime.GetDeviceDateTimeUTC().AddHours( ExpiryDuration );
			}
		}
	}
	
	/// <summary>
	/// Must be called before load and save, since it can rewrite the base ID used in persistence
	/// keys.
	/// </summary>
	public void Init()
	{
		//Non-purchase unlockable and expiring items start the expiry timer now
		if( UnlockedAtFirstPlay && Expires ) 
		{
			ExpiryTime = PTAntiCheatTime.GetDeviceDateTimeUTC().AddHours( ExpiryDuration ); 
		}
		
		// The sale setup runs only when SaleVariants is empty or the item does not expire. So an
		// expiring item with variants listed keeps an empty variant list and no sales.
		if( string.IsNullOrEmpty( SaleVariants ) || Expires == false )
		{
			// We are suffixing everything with "_base" for sales and the no-sales variants
			m_saleVariants = ParseSaleVariants( SaleVariants );
			
			m_salesAvailable = m_saleVariants.Count != 0;
			
			if( m_salesAvailable )
			{
				// A configured ID such as "gems_base" becomes "gems" here, and
				// ProductIDForSaleLevel adds "_base" back for the no-sale level. Replace removes
				// every occurrence of "_base" in the ID.
				m_baseStoreConnectID = m_baseStoreConnectID.Replace( c_noSaleSuffix, string.Empty );
			}
		}
	}
	
	private List<SaleLevels> m_saleVariants = new List<SaleLevels>();
	private bool m_salesAvailable = false;
	private SaleLevels m_currentSaleLevel = SaleLevels.None;
	private DateTime m_saleEndTime = DateTime.MinValue;

	/// <summary>
	/// The list is split on commas only. An entry must match a SaleLevels name exactly, case
	/// included and with no surrounding spaces, to pass Enum.IsDefined; any other entry is silently
	/// dropped.
	/// </summary>
	private List<SaleLevels> ParseSaleVariants( string variantsList )
	{
		List<SaleLevels> levels = new List<SaleLevels>();
		
		if( string.IsNullOrEmpty( variantsList ) == false )
		{
			string[] levelStrings = variantsList.Split( ',' );
			foreach( string level in levelStrings ) 
			{
				if( System.Enum.IsDefined( typeof( SaleLevels ), level ) )
				{
					levels.Add( (SaleLevels)System.Enum.Parse( typeof( SaleLevels ), level, true ) );
				}
			}
		}
		
		return levels;
	}
	
	bool IDHasBaseSuffix( string ID )
	{
		string[] components = ID.Split( '_' );
		
		string suffix = components[ components.Length - 1 ];
		
		return "_"+suffix == c_noSaleSuffix;
	}

	public bool HasExpired( ){ return ( Expires == true && Expired == true ); }
	/// <summary>
	/// Expiry only moves one way. The first check at or past ExpiryTime sets both Expired and the
	/// one-shot JustExpired flag, then calls the ExpireIAP hook; later calls do nothing.
	/// </summary>
	public void CheckHasExpired()
	{
		if ( Expired == false && 
		     ExpiryTime <= PTAntiCheatTime.GetDeviceDateTimeUTC() )
		{
			Expired = true;
			JustExpired = true;
			ExpireIAP();
		}
	}
	//One-shot value that returns true if IAP expired since last call
	public bool HasJustExpired( )
	{
		bool returnValue = JustExpired;
		JustExpired = false; //Reset
		return returnValue;
	}

	/// <summary>
	/// An item is available only if it has store data, is not locked by the game, has not expired,
	/// and can still be bought.
	/// </summary>
	public virtual bool IsAvailable()
	{
		if ( IsOnTheStore() == false )
		{
			return false;
		}
		if ( IsLocked() == true )
		{
			return false;
		}
		if ( HasExpired() == true )
		{
			return false;
		}
		if ( CouldBePurchased() == false )
		{
			return false;
		}
			
		return true;
	}
	
	public virtual string GetProductTitle()
	{
		return GetProductTitle( m_currentSaleLevel );
	}
	/// <summary>
	/// The lookup uses the current StoreConnectID, so the title follows m_currentSaleLevel whatever
	/// level is passed in.
	/// </summary>
	protected virtual string GetProductTitle( SaleLevels saleLevel )
	{
		return PTStoreManager.GetInstance().GetProductTitle( StoreConnectID );
	}
	
	public virtual string GetProductDescription()
	{
		return GetProductDescription( m_currentSaleLevel );
	}
	protected virtual string GetProductDescription( SaleLevels saleLevel )
	{
		return PTStoreManager.GetInstance().GetProductDescription( ProductIDForSaleLevel( saleLevel ) );
	}
	
	public virtual string GetProductPriceStr()
	{
		return GetProductPriceStr( m_currentSaleLevel );
	}
	protected virtual string GetProductPriceStr( SaleLevels saleLevel )
	{
		return PTStoreManager.GetInstance().GetProductPrice( ProductIDForSaleLevel( saleLevel ) );
	}
	
	public virtual string GetProductFormattedPrice()
	{
		return GetProductFormattedPrice( m_currentSaleLevel );
	}
	
	public virtual string GetProductFormattedPrice_NoSale()
	{
		return GetProductFormattedPrice( SaleLevels.None );
	}
	
	protected virtual string GetProductFormattedPrice( SaleLevels saleLevel )
	{
		string formattedPrice = PTStoreManager.GetInstance().GetProductFormattedPrice( ProductIDForSaleLevel( saleLevel ) );
		//This is the price formatted with the correct currency symbol, hopefully
		return formattedPrice;
	}

	public virtual float GetProductPrice()
	{
		return GetProductPrice( m_currentSaleLevel );
	}
	
	protected virtual float GetProductPrice( SaleLevels saleLevel )
	{
		// A negative price from the store means the price is unknown, and 99.99 is returned in its
		// place.
		float defaultPrice = 99.99f; //should be obvious that's this is the price couldn't be fetched
		float numPrice = PTStoreManager.GetInstance().GetProductPriceNum( ProductIDForSaleLevel( saleLevel ) );
		if( numPrice >= 0 )
		{
			defaultPrice = numPrice;
		}
		return defaultPrice;
	}

	public virtual string GetCurrencyCode()
	{
		return PTStoreManager.GetInstance().GetProductCurrencyCode( StoreConnectID );
	}
	
	public virtual string GetCurrencySymbol()
	{
		return PTStoreManager.GetInstance().GetProductCurrencySymbol( StoreConnectID );
	}
	
	public DateTime GetExpiryTime()
	{
		return ExpiryTime;
	}
	
	/// <summary>
	/// Reads the purchased and locked flags for every item. The expiry state is only read for
	/// expiring items, and the saved expiry time only for ones that are unexpired, unlocked and
	/// still buyable.
	/// </summary>
	public void LoadIAPData( PTKeyValueStore kvs )
	{
		PreviouslyPurchased = kvs.GetBool( "IAP." + m_baseStoreConnectID + ".PreviouslyPurchased", false );
		LockedByGame = kvs.GetBool( "IAP." + m_baseStoreConnectID + "LockedByGame", true );

		if( Expires == true )
		{
			Expired = kvs.GetBool( "IAP." + m_baseStoreConnectID + ".Expired", false );

			if( Expired == false && IsLocked() == false && CouldBePurchased() )
			{
				string expiryTimeStr = kvs.GetString( "IAP." + m_baseStoreConnectID + ".ExpiryTime", string.Empty );
				
				// A missing saved time gives the default DateTime. That value is already in the
				// past, so the next CheckHasExpired expires the item.
				if ( expiryTimeStr == string.Empty )
				{
					ExpiryTime = new DateTime( );
				}
				else
				{	
					// The saved string is parsed as a long and rebuilt with DateTime.FromBinary.
					// Convert.ToInt64 throws on non-numeric text.
					long temp = Convert.ToInt64( expiryTimeStr );
					ExpiryTime = DateTime.FromBinary( temp );
					
					//Tamper detection
					CheckHasExpired();
					
					// The expiry can never lie further ahead than ExpiryDuration hours from now.
					// With 24 hours and a saved expiry three days away, it is cut back to now plus
					// 24 hours.
					DateTime limitExpirtyDateTime = PTAntiCheatTime.GetDeviceDateTimeUTC().AddHours( ExpiryDuration );
					if( ExpiryTime > limitExpirtyDateTime ) 
					{
						ExpiryTime = limitExpirtyDateTime;
					}
				}
			}
		}
		
		Load( kvs );
	}
	
	public enum SaleLevels : int
	{
		None,
		Sale,
		BigSale,
		MegaSale,
	}
	
	/// <summary>
	/// In-game purchases keep their sale state unchanged. A sale end time that has already passed
	/// clears the sale instead of setting one.
	/// </summary>
	public void SetSaleTypeOrClosest( SaleLevels desiredSaleLevel, DateTime saleEndTime  )
	{
		//Can't sale InGamePurchases
		if( InGamePurchase )
		{
			return;
		}
		
		//Quick check    
		if( PTAntiCheatTime.GetDeviceDateTimeUTC() >= saleEndTime )
		{
			m_currentSaleLevel = SaleLevels.None;
			m_saleEndTime = DateTime.MinValue;
			return;
		}
		
		int desiredSaleLevelInt = (int)desiredSaleLevel;
		// Steps down from the desired level to the nearest level this item has. For example,
		// MegaSale (3) wanted with only Sale parsed tries 3, then 2, then stops at 1; with no
		// variants at all it ends at None (0).
		for( int attemptedLevelInt = desiredSaleLevelInt; attemptedLevelInt >= 0; attemptedLevelInt-- )
		{
			bool isBaseLevel = attemptedLevelInt == 0;
			if( isBaseLevel || m_saleVariants.Contains( (SaleLevels)attemptedLevelInt ) )
			{
				m_currentSaleLevel = (SaleLevels)attemptedLevelInt;
				break;
			}
		}
		m_saleEndTime = saleEndTime;
	}
	
	public void ClearSale()
	{
		m_currentSaleLevel = SaleLevels.None;
		m_saleEndTime = DateTime.MinValue;
	}
	
	public bool IsCurrentlyOnSale()
	{
		return m_currentSaleLevel != SaleLevels.None;
	}

	public bool IsCurrentlyOnSale( out string basePrice, out string salePrice, out string saveXPercentString )
	{
		DateTime endTime;
		return IsCurrentlyOnSale( out basePrice, out salePrice, out saveXPercentString, out endTime );
	}

	/// <summary>
	/// Always fills the out values, even when not on sale. The percentage text comes from the
	/// GameText format string filled with GetSalePercentOff.
	/// </summary>
	public bool IsCurrentlyOnSale( out string basePrice, out string salePrice, out string saveXPercentString, out DateTime saleEndTime )
	{
		basePrice = GetProductFormattedPrice_NoSale();
		salePrice = GetProductFormattedPrice();
		saleEndTime = m_saleEndTime;
		saveXPercentString = string.Format( GameText.Get( "STR_SHOP_PERCENTAGE_OFFSAVE" ), GetSalePercentOff() );
		return m_currentSaleLevel != SaleLevels.None;
	}
	
	public DateTime GetSaleEndTime()
	{
		return m_saleEndTime;
	}

	public int GetSalePercentOff()
	{
		// The result is 1 minus the sale price divided by the no-sale price, times 100, floored. A
		// floored result that leaves remainder 1 when divided by 5, such as 51, is lowered by one
		// to 50; other values such as 52 are kept.
		int percentageDiscountInt = Mathf.FloorToInt( ( 1 - ( GetProductPrice() / GetProductPrice( SaleLevels.None ) ) ) * 100 );
		if( percentageDiscountInt % 5 == 1 ) --percentageDiscountInt;
		return percentageDiscountInt;
	}
	
	/// <summary>
	/// Writes all four base keys for every item, expiring or not. The expiry time is stored as its
	/// Ticks count in text form.
	/// </summary>
	public void SaveIAPData( PTKeyValueStore kvs )
	{
		kvs.SetBool( "IAP." + m_baseStoreConnectID + ".PreviouslyPurchased", PreviouslyPurchased );
		kvs.SetBool( "IAP." + m_baseStoreConnectID + "LockedByGame", LockedByGame );

		kvs.SetBool( "IAP." + m_baseStoreConnectID + ".Expired", Expired );
		kvs.SetString( "IAP." + m_baseStoreConnectID + ".ExpiryTime", ExpiryTime.Ticks.ToString() );
				
		Save( kvs );
	}

	/// <summary>
	/// Content is awarded only while the item can still be bought, so an owned non-consumable does
	/// not get Purchased called again.
	/// </summary>
	public void AwardIAPContent()
	{
		if( CouldBePurchased() )
		{
			PreviouslyPurchased = true;
			Purchased();
		}
	}
		
	#endregion
}
