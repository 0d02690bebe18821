/*
 * Runs the purchase and restore flow for the IAP collection as a lazily created singleton.
 * InitialiseIAPs registers PurchaseResult and PurchaseInProg with the store manager and calls Init
 * on every item; Load and Save need it to have run first. Update must be called each frame: it
 * retries store data requests, simulates in-game purchases, and releases failures held back in the
 * PurchaseEnding state. Restore results are queued as matching event and item pairs, which callers
 * drain with GetNextRestoreEvent. Only draining a process event ends the restore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PTIAPs
{
	/// <summary>
	/// Game-time seconds that a failed or cancelled result is held, so that a later success for the
	/// same purchase can replace it.
	/// </summary>
	const float c_timeToWaitForSuccessAfterFailure = 2.5f;

    
    const float c_FakeImplWaits = 1.0f;// seconds
    /// <summary>
    /// Marks the expected restore transaction count as not yet known. This holds until
    /// RestoreProcessSuccess or RestoreProcessFailure sets it.
    /// </summary>
    const int c_UnresolvedTransactionCount = -1; //-1 Means not resolved yet

    /// <summary>
    /// Minimum realtime seconds between repeated store data requests while product data is missing.
    /// </summary>
    const float c_storeQueryCooldown = 3f;
	
    #region internals
	static PTIAPs m_Singleton = null;
	
	static PTModuleLog s_Log = PTModuleLog.Create( "PTIAPs" );
	
	/// <summary>
	/// Normal store flow: Idle, then Purchasing, then AwaitingConfirmation, then back to Idle. A
	/// failure passes through PurchaseEnding for the hold time before returning to Idle.
	/// </summary>
	EPurchasingState m_State = EPurchasingState.Idle;
	
	static private IIAPCollection m_IAPs = null;
	PTIAPItem m_PurchasingThisItem = null;
    
    float m_fFakeImplementationTimer = 0.0f;

	bool m_APurchaseHasBeenMade = false;
	ERestoringState m_RestoreState = ERestoringState.Idle;
	int m_CountOfPreviousTransactions = 0;
	/// <summary>
	/// float.MaxValue means no failure is being held, so the timeout test in Update can never pass.
	/// </summary>
	float m_gameTimeOfFirstPurchaseResponse = float.MaxValue;

	CachedPurchaseResponse m_cachedPurchaseResponse = new CachedPurchaseResponse();
	
	DateTime m_lastPurchaseMadeDate = DateTime.MinValue;
	#endregion

	#region public API
	public static PTIAPs GetInstance()
	{
		if( m_Singleton == null )
		{
			m_Singleton = new PTIAPs();
		}

		return( m_Singleton );
	}
		
	/// <summary>
	/// Items must receive Init here before Load, because Init can change the base ID that forms
	/// their persistence keys.
	/// </summary>
	public void InitialiseIAPs( IIAPCollection collection )
	{
		PTStoreManager.GetInstance().Initialise( PurchaseResult, PurchaseInProg );
        
		m_IAPs = collection;
		
		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			item.Init();
		}
	}
	
	/// <summary>
	/// Starts at the lowest float, so the first Update that finds product data missing sends a
	/// request at once.
	/// </summary>
	float m_lastStoreQueryRealtime = -float.MaxValue;
    public void Update()
	{
		if( m_IAPs == null )
		{
			return;
		}
		
		// Requests repeat every c_storeQueryCooldown realtime seconds until the data state leaves
		// NotRequested and Unavailable.
		if( PTStoreManager.GetInstance().GetProductDataState() == PTStoreManager.EProductDataState.NotRequested ||
				PTStoreManager.GetInstance().GetProductDataState() == PTStoreManager.EProductDataState.Unavailable )
		{
			if( RealTime.time >= m_lastStoreQueryRealtime + c_storeQueryCooldown )
			{
				RequestStoreData();
				m_lastStoreQueryRealtime = RealTime.time;
			}
		}
		
		if ( m_PurchasingThisItem != null && m_PurchasingThisItem.InGamePurchase )
		{
			HandleInGamePurchase();
		}
		
		// Once the hold time has passed with no success, the cached failure is delivered as the
		// final result.
		if( m_State == EPurchasingState.PurchaseEnding && Time.time > m_gameTimeOfFirstPurchaseResponse + c_timeToWaitForSuccessAfterFailure )
		{
			FinishPurchase( m_cachedPurchaseResponse.Result, m_cachedPurchaseResponse.Message, m_cachedPurchaseResponse.TransactionId, m_cachedPurchaseResponse.Receipt, m_cachedPurchaseResponse.ReceiptSig, m_cachedPurchaseResponse.ProductID );
		}
	}
	
	/// <summary>
	/// Simulates the store for in-game purchases. On the first frame PurchaseInProg moves the state
	/// to AwaitingConfirmation; once m_fFakeImplementationTimer runs out, success is reported using
	/// the item's stored transaction fields. The timer is reset to c_FakeImplWaits, so later
	/// purchases wait about one second.
	/// </summary>
	void HandleInGamePurchase()
	{
		if ( m_State == EPurchasingState.Purchasing )
		{
			PurchaseInProg(); // In-Game Purchases return to normal after the first delegate call
			m_fFakeImplementationTimer -= RealTime.deltaTime;
			if ( m_fFakeImplementationTimer <= 0.0f )
			{
				m_State = EPurchasingState.AwaitingConfirmation;
				m_fFakeImplementationTimer = c_FakeImplWaits; // To allow to fake the confirmation
			}
		}
		else if ( m_State == EPurchasingState.AwaitingConfirmation )
		{
			m_fFakeImplementationTimer -= RealTime.deltaTime;
			if ( m_fFakeImplementationTimer <= 0.0f )
			{
				PurchaseResult( EPurchaseResult.Succeeded, 
							    "In-game purchase successful",
							    m_PurchasingThisItem.TransactionID,
							    m_PurchasingThisItem.TransactionReceipt,
				               m_PurchasingThisItem.TransactionReceiptSignature, 
				               m_PurchasingThisItem.StoreConnectID );
				
				// In-Game purchases are performed multiple times
				m_fFakeImplementationTimer = c_FakeImplWaits;
			}	
		}
	}
	
	/// <summary>
	/// Requests every sale-variant ID of each non-in-game item, and only while connected.
	/// </summary>
	public void RequestStoreData()
	{   
        if ( PTInternet.IsConnected() == true )
        {
			string[] storeConnectIDs = GetAllStoreConnectIDs( false );

			if( storeConnectIDs != null )
			{
	            PTStoreManager.GetInstance().RequestStoreProductData( storeConnectIDs );
			}
        }
    }

	/// <summary>
	/// Needs InitialiseIAPs to have run first, since m_IAPs is used without a null check.
	/// </summary>
	public void Load( PTKeyValueStore kvs )
	{
		m_APurchaseHasBeenMade = kvs.GetBool( "PTIAPs.APurchaseHasBeenMade", false );
		m_lastPurchaseMadeDate = kvs.GetDateTime( "PTIAPs.ALastPurchaseDate", DateTime.MinValue );
		
		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			item.LoadIAPData( kvs );
		}
		
		// Runs after every item has loaded. It calls ExpireIAP again for items whose load-time
		// tamper check expired them, and clears their one-shot flag.
		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			if ( item.HasJustExpired() )
			{
				item.ExpireIAP();
			}
		}
	}
	
	public void Save( PTKeyValueStore kvs )
	{
		kvs.SetBool( "PTIAPs.APurchaseHasBeenMade", m_APurchaseHasBeenMade );
		kvs.SetDateTime( "PTIAPs.ALastPurchaseDate", m_lastPurchaseMadeDate );
		
		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			item.SaveIAPData( kvs );
		}
	}
		
	public void DumpAll()
	{
		if( m_IAPs == null )
		{
			return;
		}
		
		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			item.Dump( s_Log );
		}
	}
	
	// Returns base item maybe should go in shopManager ?
	public PTIAPItem GetItem( string StoreConnectID )
	{
		// Matching ignores case and compares against each item's current StoreConnectID. For an
		// item with sales this is a suffixed variant ID such as "gems_base", not the raw base ID.
		if( m_IAPs == null )
		{
			return null;
		}

		for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
		{
			PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			
			if( item != null && item.StoreConnectID != null && StoreConnectID != null && ( item.StoreConnectID.ToLower() == StoreConnectID.ToLower() ) )
			{
				return item;
			}
		}
		
		return null;
	}
    
    public bool IsProductConsumable( string StoreConnectID )
    {
        PTIAPItem item = GetItem( StoreConnectID );
        return ( item != null && item.Consumable );
    }
	
	/// <summary>
	/// Returns null before initialisation. Otherwise it returns the flattened variant IDs of the
	/// items, leaving out in-game purchases when asked.
	/// </summary>
	string[] GetAllStoreConnectIDs( bool includeInGamePurchases = true )
	{
        if( m_IAPs == null )
        {
            return null;
        }
        
		List<string> storeConnectIDsList = new List<string>();

    	for( int i = 0; i < m_IAPs.GetNumItems(); i++ )
    	{
    		PTIAPItem item = m_IAPs.GetPTIAPItem(i);
			
			if( includeInGamePurchases == false && item.InGamePurchase )
			{
				continue;
			}
			
			storeConnectIDsList.AddRange( item.GetAllStoreIDVariants() );
    	}
    	
    	return storeConnectIDsList.ToArray();
    }	
	
	public bool APurchaseHasBeenMade()
	{
		return m_APurchaseHasBeenMade;
	}
	
	public DateTime GetLastPurchaseDate()
	{
		return m_lastPurchaseMadeDate;
	}
	
	/// <summary>
	/// Only true when idle, connected, and the store manager also allows purchases.
	/// </summary>
	public bool CanPurchase( )
	{
		if( m_State == EPurchasingState.Idle )
		{
			if ( PTInternet.IsConnected() == false )
			{
				return false;
			}
			return PTStoreManager.GetInstance().CanPurchase();
		}

		return false;
	}

	/// <summary>
	/// Refused while restoring, when the item has no ID, when not idle, or when a store purchase is
	/// currently impossible. In-game purchases skip the connection and store check.
	/// </summary>
	public bool PurchaseProduct( PTIAPItem item, PTStoreManager.PurchaseEndedDelegate purchaseEnded = null, PTStoreManager.SimplePurchaseDelegate purchaseInProg = null )
	{
		if( m_RestoreState != ERestoringState.Idle )
		{
			return false;
		}
		
		if( item.StoreConnectID == null )
		{
			return false;
		}
		
		if ( m_State != EPurchasingState.Idle )
		{
			return false;
		}
		
		if( item.InGamePurchase == false && CanPurchase() == false )
		{
			return false;
		}
		
		// The callbacks are stored statically on the store manager and replace any earlier ones.
		// FinishPurchase invokes the ended callback.
		PTStoreManager.s_PurchaseInProgDelegate = purchaseInProg;
		PTStoreManager.s_PurchaseEndedDelegate = purchaseEnded;
		
		m_State = EPurchasingState.Purchasing;
		m_PurchasingThisItem = item;

		// Always record, need to record if failed
		Analytics.GetCastedInstance().RecordEvent_PurchaseStarted( m_PurchasingThisItem, m_RestoreState );
		
		if( item.InGamePurchase == false )
		{
			PTStoreManager.GetInstance().purchaseProduct( item.StoreConnectID, 1 /* quantity */ );
		}
		
		return true;
	}
	
	/// <summary>
	/// Receives results both from the store and from the in-game simulation. While a restore is
	/// busy, results feed the restore queues; otherwise they conclude the purchase in progress.
	/// </summary>
	void PurchaseResult( EPurchaseResult result, string strMessage, string strTransactionId, string strReceipt, string strRecieptSignature, string productID )
	{
		// Perform restore state duty and return if restoring
		if ( m_RestoreState == ERestoringState.Busy ) 
		{
			// Results for unknown product IDs are dropped without queuing anything. The two queues
			// always gain one entry each, so they stay paired.
			PTIAPItem returnitem = GetItem( productID );
			if ( returnitem == null )
			{
				return;
			}

			//Add the event to the list
			if ( result == EPurchaseResult.Succeeded )
			{
				m_RestoreEventStates.Enqueue( ERestoreEvent.ItemSuccess );
			}
			else
			{
				m_RestoreEventStates.Enqueue( ERestoreEvent.ItemFailure );
			}
			returnitem.TransactionReceipt = strReceipt;
			returnitem.TransactionReceiptSignature = strRecieptSignature;
			returnitem.TransactionID = strTransactionId;
			
			m_RestoreEventItems.Enqueue( returnitem );
			++m_CountOfRestoredTransactions;

			// Counts the items received, not the events still queued, which the caller may already
			// have taken.
			if( m_CountOfRestoredTransactions >= m_CountOfSavedTransactions && m_CountOfSavedTransactions != c_UnresolvedTransactionCount ) 
			{
				// Ends the queued sequence with a ProcessSuccess paired with a null item, once the
				// expected count is known and has been reached.
				m_RestoreEventStates.Enqueue( ERestoreEvent.ProcessSuccess );
				m_RestoreEventItems.Enqueue( null );
			}
			
			Analytics.GetCastedInstance().RecordEvent_PurchaseEnded( returnitem, m_RestoreState );
			return;
		}
			
		
		
		// We might have Success or Failed purchases here
	
		// We might have had an outstanding Failure buffered, and we've just
		// received the Success. NOTE: Never receiving the Success would be bad.
		
		// Cancel buffered failure
		
		
		if ( m_PurchasingThisItem == null )
		{
			return;
		}

		// Failure or cancellation is buffered rather than finished at once.
		if ( result == EPurchaseResult.Cancelled || result == EPurchaseResult.Failed )
		{
			OnReceiveNONSuccessResponse( result, strMessage, strTransactionId, strReceipt, strRecieptSignature, productID );
		}
		else if( productID.ToLower() != m_PurchasingThisItem.StoreConnectID.ToLower() )
		{
			// A success for a different product than the one being bought is handled as a
			// non-success, so the purchase ends without awarding content.
			OnReceiveNONSuccessResponse( result, strMessage, strTransactionId, strReceipt, strRecieptSignature, productID );
		}
		else
		{
			OnReceiveSuccessResponse( result, strMessage, strTransactionId, strReceipt, strRecieptSignature, productID );
		}
	}
	
	/// <summary>
	/// Only the first non-success is cached. Once the state is PurchaseEnding, further failures are
	/// ignored until FinishPurchase runs.
	/// </summary>
	void OnReceiveNONSuccessResponse( EPurchaseResult result, string message, string transactionId, string receipt, string receiptSignature, string productID )
	{
		// The store may have reported the purchase in progress before it fails or is cancelled.
		if ( m_State == EPurchasingState.Purchasing || m_State == EPurchasingState.AwaitingConfirmation )
		{
			m_State = EPurchasingState.PurchaseEnding;
			m_gameTimeOfFirstPurchaseResponse = Time.time;
			m_cachedPurchaseResponse = new CachedPurchaseResponse(){ Result = result, Message = message, TransactionId = transactionId, Receipt = receipt, ReceiptSig = receiptSignature, ProductID = productID };
		}
	}
	
	/// <summary>
	/// The global purchase flag and date are recorded before awarding. AwardIAPContent then does
	/// nothing for an owned non-consumable.
	/// </summary>
	void OnReceiveSuccessResponse( EPurchaseResult result, string message, string transactionId, string receipt, string receiptSignature, string productID )
	{
		// If purchase was success
		// 1. we've bought the product, show that we've got the product, 
		// 2. NOW Save purchased
		m_APurchaseHasBeenMade = true;
		m_lastPurchaseMadeDate = PTAntiCheatTime.GetDeviceDateTimeUTC();

		if( m_PurchasingThisItem != null )
		{
			m_PurchasingThisItem.TransactionReceipt = receipt;
			m_PurchasingThisItem.TransactionReceiptSignature = receiptSignature;
			m_PurchasingThisItem.AwardIAPContent();
		}
		
		FinishPurchase( result, message, transactionId, receipt, receiptSignature, productID );
	}
	
	/// <summary>
	/// Both the success path and the expired failure hold end here. The state stays non-idle while
	/// the ended callback runs, so a PurchaseProduct call made from inside that callback is
	/// refused.
	/// </summary>
	void FinishPurchase( EPurchaseResult result, string strMessage, string strTransactionId, string strReceipt, string strRecieptSignature, string productID )
	{
		// Clearing the hold marker here stops Update from finishing the same purchase a second
		// time.
		m_gameTimeOfFirstPurchaseResponse = float.MaxValue;
		m_cachedPurchaseResponse = new CachedPurchaseResponse();
		
		if ( PTStoreManager.s_PurchaseEndedDelegate != null )
		{
			PTStoreManager.s_PurchaseEndedDelegate.Invoke( result, strMessage, strTransactionId, strReceipt, strRecieptSignature, productID );
		}
		
		Analytics.GetCastedInstance().RecordEvent_PurchaseEnded( m_PurchasingThisItem, m_RestoreState );
		
		m_State = EPurchasingState.Idle;
		
		m_PurchasingThisItem = null;
	}
	
    /// <summary>
    /// While a restore is busy, in-progress notices are ignored, so the purchase state is left
    /// alone.
    /// </summary>
    void PurchaseInProg()
    {
        if ( m_RestoreState != ERestoringState.Busy )
		{
			m_State = EPurchasingState.AwaitingConfirmation;
			if ( PTStoreManager.s_PurchaseInProgDelegate != null )
			{
				PTStoreManager.s_PurchaseInProgDelegate.Invoke();	
			}
		}
    }
	
	
	
	/// <summary>
	/// Refused while a restore or a purchase is running. Leftover events from an earlier restore
	/// are discarded. The store's current saved-transaction count is recorded so that only
	/// transactions added by this restore are counted.
	/// </summary>
	public bool RestoreCompletedTransactions()
	{
		if( m_RestoreState == ERestoringState.Busy )
		{
			return false;
		}
		
		// If we're busy
		if ( m_State != EPurchasingState.Idle )
		{
			return false;
		}
		
		if ( m_RestoreEventStates.Count > 0 || m_RestoreEventItems.Count > 0 )
		{
			m_RestoreEventStates.Clear();
			m_RestoreEventItems.Clear();
		}
		
		m_RestoreState = ERestoringState.Busy;
	        
		// The callbacks are cleared because restore results are delivered through the queues, not
		// the purchase callbacks.
		PTStoreManager.s_PurchaseInProgDelegate = null;
		PTStoreManager.s_PurchaseEndedDelegate = null;

		m_CountOfSavedTransactions = c_UnresolvedTransactionCount;
		m_CountOfRestoredTransactions = 0;
		m_CountOfPreviousTransactions = PTStoreManager.GetInstance().GetSavedTransactionsCount();

		PTStoreManager.GetInstance().RestoreCompletedTransactions( RestoreProcessSuccess, RestoreProcessFailure );
		
		return true;
	}
	
	public bool IsRestoring()
	{
		return ( m_RestoreState == ERestoringState.Busy );
	}
	
	Queue<ERestoreEvent> m_RestoreEventStates = new Queue<ERestoreEvent>();
	Queue<PTIAPItem> m_RestoreEventItems = new Queue<PTIAPItem>();
	
	public enum ERestoreEvent
	{
		None,
		ProcessFailure,
		ProcessSuccess,
		ItemFailure,
		ItemSuccess
	};
	
	public enum ERestoringState
	{
		Idle,
		Busy,
		Success,
		Failure,
	};

	enum EPurchasingState
    {
        Idle,
        Purchasing,
		PurchaseEnding,
        AwaitingConfirmation,
        RestoringPreviousTransactions,
        Suspended,
    }
	
	int m_CountOfSavedTransactions = c_UnresolvedTransactionCount;
	int m_CountOfRestoredTransactions = 0;

	/// <summary>
	/// Returns false only when the queue is empty. An ItemSuccess awards content, but an item that
	/// could not normally be bought again is reported as None with a null item, even though the
	/// call returns true. Drawing a ProcessSuccess or ProcessFailure sets the restore state back to
	/// Idle, so callers must keep draining until one appears.
	/// </summary>
	public bool GetNextRestoreEvent( out ERestoreEvent restoreEvent, out PTIAPItem item )
	{
		if( m_RestoreEventStates.Count == 0 )
		{
			restoreEvent = ERestoreEvent.None;
			item = null;
			return false;
		}

		restoreEvent = m_RestoreEventStates.Dequeue();
		item = m_RestoreEventItems.Dequeue();

		if( restoreEvent == ERestoreEvent.ItemSuccess )
		{
			m_APurchaseHasBeenMade = true;
			m_lastPurchaseMadeDate = PTAntiCheatTime.GetDeviceDateTimeUTC();
			
			bool wouldNotBeAwardedOnNormalPurchase = !( item.CouldBePurchased() );
			
			item.AwardIAPContent();
			
			if( wouldNotBeAwardedOnNormalPurchase )
			{
				restoreEvent = ERestoreEvent.None;
				item = null;
			}
		}
		else if( restoreEvent == ERestoreEvent.ProcessFailure || restoreEvent == ERestoreEvent.ProcessSuccess )
		{
			// Signal to the caller that we've finished our restore attempt
			m_RestoreState = ERestoringState.Idle;
		}

		return true;
	}

	#endregion

	/// <summary>
	/// Defaults to Failed with empty strings, which is the state FinishPurchase resets it to.
	/// </summary>
	private class CachedPurchaseResponse
	{
		public EPurchaseResult Result = EPurchaseResult.Failed;
		public string Message = string.Empty;
		public string TransactionId = string.Empty;
		public string Receipt = string.Empty;
		public string ReceiptSig = string.Empty;
		public string ProductID = string.Empty;
	}

	#region restore handlers
	/// <summary>
	/// The expected count is the store's saved-transaction count minus the count recorded when the
	/// restore started. When it is zero, completion is queued at once, because no item results will
	/// follow.
	/// </summary>
	void RestoreProcessSuccess( )
	{
		m_CountOfSavedTransactions = PTStoreManager.GetInstance().GetSavedTransactionsCount() - m_CountOfPreviousTransactions;

		if( m_CountOfSavedTransactions == 0 )
		{
			m_RestoreEventStates.Enqueue( ERestoreEvent.ProcessSuccess );
			m_RestoreEventItems.Enqueue( null );
		}
	}

	/// <summary>
	/// Sets the expected count to zero and queues a ProcessFailure, which ends the restore once the
	/// caller draws it.
	/// </summary>
	void RestoreProcessFailure( )
	{
		m_CountOfSavedTransactions = 0;
		m_RestoreEventStates.Enqueue( ERestoreEvent.ProcessFailure );
		m_RestoreEventItems.Enqueue( null );
	}
	#endregion
}
