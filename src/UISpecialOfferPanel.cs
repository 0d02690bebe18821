/*
 * Picks and shows a single featured offer: a pack deal, a currency sale, a themed sale, supply
 * drops, or nothing. ChooseNewDeal works through these in order of priority and calls SetNewState.
 * SetNewState enables the matching child panel and sparkle effect, and hides the whole object when
 * no panel applies. The chosen type is kept in a static field, so a later refresh without a deal
 * or sale falls back to the same currency or supply-drop choice. Update re-picks once the shown
 * item expires, and Refresh also sets up the offerwall and video ad buttons.
 */
using UnityEngine;

public class UISpecialOfferPanel : MonoBehaviour
{
	enum EOffer : int
	{
		None = 0,
		Deal,
		SoftCurrency,
		HardCurrency,
		SupplyDrops,
		ThemedSale,
		Count,
	};
		
	[SerializeField]
	private UIShopPackPanel m_valuePackPanel;

	[SerializeField]
	private UIShopCurrencyPanel m_currencyPackPanel;
	
	[SerializeField]
	private UIThemedSalePanel m_themedSalePanel;

	[SerializeField]
	private GameObject m_supplyDropsPanel;
		
	[SerializeField]
	private PTTextMeshPro m_title;

	[SerializeField]
	private GameObject[] m_softCurrencySparkles;
	
	[SerializeField]
	private GameObject[] m_hardCurrencySparkles;

	[SerializeField]
	private UIAdButton m_videoAdButton;
	
	[SerializeField]
	private UIAdButton m_offerwallAdButton;

	private FB_IAPItem m_currentIAPOffer = null;

	/// <summary>
	/// Static, so it is shared by all instances and survives each Refresh. It drives the fallback
	/// branch of ChooseNewDeal.
	/// </summary>
	private static EOffer s_currentOfferType;

	public void Refresh()
	{
		m_currentIAPOffer = null;
		
		IAPPackManager.CheckForUnlockedDeals();
		
		ChooseNewDeal();

		m_offerwallAdButton.SetText( GameText.Get( "STR_OFFERWALL_BUTTON_FREEGOLD" ) );
		m_offerwallAdButton.gameObject.SetActive( true );

		// The offerwall button is first enabled with its label and then hidden again when no
		// offerwall is available.
		if( PTAdvertisingOfferwall.IsOfferwallAvailable() == false )
		{
			m_offerwallAdButton.gameObject.SetActive( false );
		}

		m_videoAdButton.gameObject.SetActive( false );
	}

	void Update()
	{
		// Only states that hold an item can expire this way. Supply drops, themed sales and None
		// stay until the next Refresh.
		if( m_currentIAPOffer != null )
		{
			if( m_currentIAPOffer.HasExpired() )
			{
				ChooseNewDeal();
			}
		}
	}

	void ChooseNewDeal()
	{
		bool isConnected = PTInternet.IsConnected();

		// Holding the 0 or 1 key takes the offline path, so supply drops can be shown while
		// connected.
		bool isDebugForced = ( Input.GetKey( KeyCode.Alpha0 ) || Input.GetKey( KeyCode.Alpha1 ) );
		if( !isConnected || isDebugForced )
		{
			if (SupplyDrop.IsSupplyDropAvailable())
			{
				SetNewState( EOffer.SupplyDrops );
			}
			else
			{
				SetNewState( EOffer.None );
			}
		}
		else
		{
			FB_IAPItem iapPack = IAPPackManager.GetCurrentPackDeal();
			if( iapPack != null )
			{
				// The same deal object is only set up again if the pack panel is not active in the
				// hierarchy, which avoids rebuilding it on every re-pick.
				if( ( m_currentIAPOffer != iapPack ) || !m_valuePackPanel.gameObject.activeInHierarchy )
				{
					SetNewState( EOffer.Deal, iapPack );
				}
			}
			else
			{
				IAPSale saleToDisplay = null;

				bool hasSale = IAPSaleManager.GetInstance().GetNextEndingSale( out saleToDisplay );

				if( hasSale && saleToDisplay != null )
				{
					if( saleToDisplay.IsThemed == true )
					{
						SetNewState( EOffer.ThemedSale, null, saleToDisplay );
					}
					else if( saleToDisplay.SaleItemCount > 0 )
					{
						// Only the first sale item decides the state. A type other than hard or
						// soft currency matches no case, so the panel keeps its previous state.
						FB_IAPItem item = saleToDisplay.SaleItems[ 0 ] as FB_IAPItem;
						
						switch( item.Type )
						{
							case FB_IAPItem.IAPType.HardCurrency:
								SetNewState( EOffer.HardCurrency, item );
								break;
								
							case FB_IAPItem.IAPType.SoftCurrency:
								SetNewState( EOffer.SoftCurrency, item );
								break;
						}
					}
				}
				else
				{
					// With no deal or sale, an earlier currency choice is kept and given that
					// type's default deal. An earlier Deal or None rolls a new random type. An
					// earlier SupplyDrops is kept without checking availability again.
					if( s_currentOfferType == EOffer.HardCurrency )
					{
						iapPack = IAPPackManager.GetDefaultDeal( FB_IAPItem.IAPType.HardCurrency );
					}
					else if( s_currentOfferType == EOffer.SoftCurrency )
					{
						iapPack = IAPPackManager.GetDefaultDeal( FB_IAPItem.IAPType.SoftCurrency );
					}
					else if( s_currentOfferType == EOffer.Deal || s_currentOfferType == EOffer.None )
					{
						s_currentOfferType = GetRandomOffer();
						
						if( s_currentOfferType == EOffer.HardCurrency || s_currentOfferType == EOffer.SoftCurrency )
						{
							if( s_currentOfferType == EOffer.HardCurrency )
								iapPack = IAPPackManager.GetDefaultDeal( FB_IAPItem.IAPType.HardCurrency );
							else
								iapPack = IAPPackManager.GetDefaultDeal( FB_IAPItem.IAPType.SoftCurrency );
						}
					}
					
					// A currency type whose default deal is null falls through to None.
					if( ( s_currentOfferType == EOffer.HardCurrency || s_currentOfferType == EOffer.SoftCurrency ) && iapPack != null )
					{
						SetNewState( s_currentOfferType, iapPack );
					}
					else if( s_currentOfferType == EOffer.SupplyDrops )
					{
						SetNewState( s_currentOfferType );							
					}
					else
					{
						SetNewState( EOffer.None );
					}
				}
			}
		}
	}

	void SetNewState( EOffer newState, FB_IAPItem itemToShow = null, IAPSale themedSale = null )
	{
		s_currentOfferType = newState;

		m_currentIAPOffer = itemToShow;

		// All sparkles are turned off first, so at most one, picked by the item's image, is on
		// afterwards.
		for( int i = 0; i < m_softCurrencySparkles.Length; i++ )
		{
			m_softCurrencySparkles[ i ].SetActive( false );
		}

		for( int i = 0; i < m_hardCurrencySparkles.Length; i++ )
		{
			m_hardCurrencySparkles[ i ].SetActive( false );
		}

		GameObject panelToShow = null;

		string title = GameText.Get( "STR_RECOMMENDED" );

		switch( newState )
		{
			case EOffer.SoftCurrency:
			case EOffer.HardCurrency:
				panelToShow = m_currencyPackPanel.gameObject;
				// Hard and soft offers share one currency panel, and SetUp picks the amount,
				// sprite and color from the item.
				m_currencyPackPanel.SetUp( m_currentIAPOffer );

				GameObject sparklesObject = GetSparklesForImage( m_currentIAPOffer.ImageReferences );

				if( sparklesObject != null )
				{
					sparklesObject.SetActive( true );
				}

				break;

			case EOffer.SupplyDrops:
				panelToShow = m_supplyDropsPanel;
				break;

			case EOffer.Deal:
				panelToShow = m_valuePackPanel.gameObject;
				m_valuePackPanel.SetUp( m_currentIAPOffer );
				// An expiring deal gets the special-offers title, and every other state keeps the
				// recommended title.
				title = GameText.Get( m_currentIAPOffer.Expires ? "STR_SHOP_SPECIAL_OFFERS" : "STR_RECOMMENDED" );
				break;

			case EOffer.ThemedSale:
				// A themed state with no sale leaves panelToShow null, which hides the whole offer
				// panel.
				if( themedSale != null )
				{
					panelToShow = m_themedSalePanel.gameObject;
					m_themedSalePanel.SetUp( themedSale );
				}
				break;
		}

		// Each child is compared to the chosen panel, so exactly one child is active, or none.
		m_currencyPackPanel.gameObject.SetActive( panelToShow == m_currencyPackPanel.gameObject );
		m_valuePackPanel.gameObject.SetActive( panelToShow == m_valuePackPanel.gameObject );
		m_supplyDropsPanel.SetActive( panelToShow == m_supplyDropsPanel );
		m_themedSalePanel.gameObject.SetActive( panelToShow == m_themedSalePanel.gameObject );

		// Once hidden, this object gets no Update calls, so only an outside Refresh can show it
		// again.
		gameObject.SetActive( panelToShow != null );

		m_title.text = title;
	}
	
	void ShowSpecialOfferPanel( GameObject panelObjectToShowOrNull, string title = "" )
	{
	}
	
	public void GoToShop()
	{
		// Needs a current item, which only the currency and deal states set. Any item without hard
		// currency opens the soft currency filter.
		if( m_currentIAPOffer.HardCurrency > 0 )
		{
			UIScreen_ShopPackDetails.SetFilter( FB_IAPItem.IAPType.HardCurrency );
		}
		else
		{
			UIScreen_ShopPackDetails.SetFilter( FB_IAPItem.IAPType.SoftCurrency );
		}

		UIActions.GetInstance().GoToScreen( "ShopPackDetails" );
	}
	
	public void DisplayAdvertDialog()
	{
	}

	public void DisplayOfferwall()
	{
		// Display an offerwall straight away.
		PTAdvertisingOfferwall.DisplayOfferwall();

		GameData gameData = GameData.GetInstance();

		GameDataAdvertising gameDataAdvertising = gameData.GetAdvertisingData ();
		// The visit count is raised before both counts are read, so the analytics event includes
		// this visit.
		gameDataAdvertising.IncrementOfferwallVisitsCount();

		int offerwallVisitCount = gameDataAdvertising.GetOfferwallVisitsCount();
		int offerwallSuccessCount = gameDataAdvertising.GetOfferwallSuccessCount();
		
		Analytics.GetCastedInstance().RecordEvent_OfferwallState( Analytics.EOfferwallType.View, "offerwall_home", 0, offerwallVisitCount, offerwallSuccessCount );
	}
	
	void GoToSalvageScreen()
	{
		UIScreen_OpenSalvage.GetInstance().EnterSalvageScreen( null, null, null );
	}
	
	EOffer GetRandomOffer()
	{
		// Index 0 is supply drops and gets a weight of zero when no drop is available. Indexes 1
		// and 2 are hard and soft currency, and any other outcome gives None.
		float[] weights = new float[ 3 ];

		if (SupplyDrop.IsSupplyDropAvailable())
		{
			weights[ 0 ] = CoreValues.Get().OfferPanelWeights[ 0 ];
		}
		else
		{
			weights[ 0 ] = 0.0f;
		}

		weights[ 1 ] = CoreValues.Get().OfferPanelWeights[ 1 ];
		weights[ 2 ] = CoreValues.Get().OfferPanelWeights[ 2 ];

		int outcome = PTProbability.Random( weights );
		
		switch( outcome )
		{
			case 0:
				return EOffer.SupplyDrops;
				
			case 1:
				return EOffer.HardCurrency;
				
			case 2:
				return EOffer.SoftCurrency;
		}
		
		return EOffer.None;
	}
	
	GameObject GetSparklesForImage( string imageRef )
	{
		// Six soft and six hard image references map to sparkle indexes 0 to 5, so each array
		// needs six entries. Any other reference returns null, and no sparkle is shown.
		switch( imageRef )
		{
			case "ore_40000":
				return m_softCurrencySparkles[ 0 ];
			
			case "ore_96000":
				return m_softCurrencySparkles[ 1 ];
			
			case "ore_168000":
				return m_softCurrencySparkles[ 2 ];
	
			case "ore_342000":
				return m_softCurrencySparkles[ 3 ];
	
			case "ore_860000":
				return m_softCurrencySparkles[ 4 ];
	
			case "ore_1970000":
				return m_softCurrencySparkles[ 5 ];
			
			case "gold_250":
				return m_hardCurrencySparkles[ 0 ];
			
			case "gold_600":
				return m_hardCurrencySparkles[ 1 ];
			
			case "gold_1050":
				return m_hardCurrencySparkles[ 2 ];
	
			case "gold_2140":
				return m_hardCurrencySparkles[ 3 ];
	
			case "gold_5360":
				return m_hardCurrencySparkles[ 4 ];
	
			case "gold_12300":
				return m_hardCurrencySparkles[ 5 ];
		}
		
		return null;
	}
}
