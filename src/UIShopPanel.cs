/*
 * Base behaviour for one shop panel: SetUp binds an IAP item and fills the name, price, image,
 * percentage badge and sale visuals. An expiring item is treated as a deal, and its pre-deal price
 * comes from the item under StoreConnectIDExpired. Any other item may be on a timed sale. When a
 * timer label exists, Update refreshes the countdown each frame, but the text is only rewritten
 * when the whole-second value changes. Purchase sends the bound item to a custom callback if one
 * is set, or else to the default shop purchase action.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIShopPanel : MonoBehaviour
{
	public delegate void PurchaseFunction( FB_IAPItem item );
	
	[SerializeField]
	protected PTTextMeshPro m_nameText;

	[SerializeField]
	protected Text m_nameText_Fallback;
	
	[SerializeField]
	protected PTTextMeshPro m_priceText;
	
	[SerializeField]
	protected Text m_priceText_Fallback;
	
	[SerializeField] 
	protected RawImage m_image;
	
	[SerializeField]
	protected PTTextMeshPro m_vipTokens;
	
	[SerializeField]
	protected GameObject m_percentagePanel;
	
	[SerializeField]
	protected PTTextMeshPro m_percentageText;
	
	[SerializeField]
	protected string m_percentageStringID;
	
	[SerializeField]
	protected GameObject[] m_saleObjects;
	
	[SerializeField]
	protected PTTextMeshPro m_saleTitleText;
	
	[SerializeField]
	protected PTTextMeshPro m_saleSavingText;
	
	[SerializeField]
	protected PTTextMeshPro m_preSalePriceText;

	[SerializeField]
	protected Text m_preSalePriceText_Fallback;

	[SerializeField]
	protected PTTextMeshPro m_saleTimer;
	
	/// <summary>
	/// Subclasses read this item after base SetUp has stored it.
	/// </summary>
	protected FB_IAPItem	m_IAPItem;

	protected PurchaseFunction m_purchaseFunction;
	
	protected enum TimerTypes
	{
		None,
		DealExpiry,
		SaleEnd
	};
	
	protected TimerTypes m_timerType;
	DateTime 	m_saleEndTime 		= DateTime.MinValue;
	
	/// <summary>
	/// Last whole-second value written to the timer label. It is reset to int.MinValue before the
	/// first update so that the first call writes its text.
	/// </summary>
	int m_lastTimerSeconds = int.MinValue;
	
	public virtual void	SetUp( FB_IAPItem item )
	{
		m_IAPItem = item;
		// no countdown unless this item has a deal or a sale
		m_timerType = TimerTypes.None;
		
		SetTMProStringOrDynamicFallback( m_nameText, m_nameText_Fallback, item.GetProductTitle() );
		SetTMProStringOrDynamicFallback( m_priceText, m_priceText_Fallback, item.GetProductFormattedPrice() );
		
		bool hasSale = false;

		if( m_IAPItem.Expires )
		{
			hasSale = true;

			FB_IAPItem saleItem = PTIAPs.GetInstance().GetItem( item.StoreConnectIDExpired ) as FB_IAPItem;

			if( m_preSalePriceText != null && saleItem != null )
			{
				SetTMProStringOrDynamicFallback( m_preSalePriceText, m_preSalePriceText_Fallback, saleItem.GetProductFormattedPrice() );
			}
			
			if( m_saleSavingText != null )
			{
				m_saleSavingText.text = string.Format( GameText.Get( m_percentageStringID ), item.GetSavePercentage() );
			}
			
			if( m_saleTitleText != null )
			{
				m_saleTitleText.text = GameText.Get( "STR_SPECIAL_DEAL" );
			}
			
			if( m_saleTimer != null )
			{
				m_timerType = TimerTypes.DealExpiry;
				
				m_lastTimerSeconds = int.MinValue;
				UpdateSaleTimerString();
			}
		}
		else
		{
			string preSalePriceString;
			string salePriceString;
			string saleSavingString;
			
			DateTime saleEndTime;
			
			// The out values are only read when the item is on sale. For a sale, the saving text
			// is already formatted, while a deal formats its save percentage with
			// m_percentageStringID.
			if( item.IsCurrentlyOnSale( out preSalePriceString, out salePriceString, out saleSavingString, out saleEndTime ) )
			{
				hasSale = true;

				if( m_preSalePriceText != null )
				{
					SetTMProStringOrDynamicFallback( m_preSalePriceText, m_preSalePriceText_Fallback, preSalePriceString );
				}
				
				if( m_saleSavingText != null )
				{
					m_saleSavingText.text = saleSavingString;
				}
				
				if( m_saleTitleText != null )
				{
					m_saleTitleText.text = GameText.Get( "STR_SALE" );
				}
				
				m_saleEndTime = saleEndTime;
				
				if( m_saleTimer != null )
				{
					m_timerType = TimerTypes.SaleEnd;
					
					m_lastTimerSeconds = int.MinValue;
					UpdateSaleTimerString();
				}
			}
		}

		// Every sale object is set to match hasSale, so a reused panel hides the sale visuals of
		// an earlier item.
		if( m_saleObjects != null )
		{
			foreach( GameObject saleObject in m_saleObjects )
			{
				saleObject.SetActive( hasSale );
			}
		}
		
		if( m_percentageText != null )
		{
			// The separate percentage panel is toggled if one is assigned; otherwise the text's
			// own GameObject is toggled.
			if( item.Percentage > 0 )
			{
				( m_percentagePanel != null ? m_percentagePanel : m_percentageText.gameObject ).SetActive( true );
				m_percentageText.text = string.Format( GameText.Get( m_percentageStringID ),  item.Percentage.ToString() );
			}
			else
			{
				( m_percentagePanel != null ? m_percentagePanel : m_percentageText.gameObject ).SetActive( false );
			}
		}

		// ImageReferences is a Resources path, and the loaded texture replaces whatever was shown
		// before.
		Texture2D tex = (Texture2D)Resources.Load( item.ImageReferences, typeof(Texture2D) );
		m_image.texture = tex;
	}
	
	public void Purchase()
	{
		if( m_purchaseFunction != null )
		{
			m_purchaseFunction( m_IAPItem );
		}
		else
		{
			UIActions.GetInstance().ShopPurchase( m_IAPItem );
		}
	}

	public FB_IAPItem GetIAPItem()
	{
		return m_IAPItem;
	}
	
	public void SetPurchaseFunction( PurchaseFunction purchaseFunction )
	{
		m_purchaseFunction = purchaseFunction;
	}
	
	void UpdateSaleTimerString()
	{
		var timeLeftSpan = new TimeSpan();

		if (m_timerType == TimerTypes.SaleEnd)
		{
			timeLeftSpan = m_saleEndTime - PTAntiCheatTime.GetDeviceDateTimeUTC();
		}
		else if( (m_timerType == TimerTypes.DealExpiry) && (m_IAPItem != null) )
		{
			timeLeftSpan = m_IAPItem.GetLeftExpiryTime();
		}
		
		// The comparison uses the raw whole seconds before clamping. A negative remaining time is
		// then shown as zero.
		if( (int) timeLeftSpan.TotalSeconds == m_lastTimerSeconds )
			return;
		
		if( timeLeftSpan.TotalSeconds < 0 )
			timeLeftSpan = new TimeSpan();

		m_saleTimer.text = ScoreData.FormatTimeSpan( timeLeftSpan, true );

		m_lastTimerSeconds = (int)timeLeftSpan.TotalSeconds;
	}
	
	protected virtual void Update()
	{
		if( m_timerType != TimerTypes.None )
		{
			UpdateSaleTimerString();
		}
	}

	protected void SetTMProStringOrDynamicFallback( PTTextMeshPro tmproText, Text dynamicFallbackText, string text )
	{
		// The TMPro label is used unless a fallback exists and TMPro reports missing glyphs for
		// this text. Exactly one of the two labels is left active, and tmproText must be non-null
		// because both branches use it.
		if( ( dynamicFallbackText == null ) || ( tmproText.CheckForMissingCharacters( text ) == false ) )
		{
			tmproText.text = text;
			tmproText.gameObject.SetActive( true );
			
			if( dynamicFallbackText != null )
				dynamicFallbackText.gameObject.SetActive( false );
		}
		else
		{
			dynamicFallbackText.text = text;
			tmproText.gameObject.SetActive( false );
			dynamicFallbackText.gameObject.SetActive( true );
		}
	}
}
