/*
 * Shows a shop panel for a pack that grants hard or soft currency, on top of the shared shop panel
 * setup. It adds the currency amount, a title bar sprite picked by currency kind, a VIP token line
 * and an optional description block. The base setup must run first, because this class adds a
 * currency color string to the front of the percentage text that the base setup writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopCurrencyPanel : UIShopPanel
{
	[SerializeField]
	GameObject m_contentPanel;
	[SerializeField]
	PTTextMeshPro m_contentText;

	[SerializeField]
	Transform m_sparklesPosition;

	[SerializeField]
	private PTTextMeshPro m_currencyValueText;
	
	[SerializeField]
	Image m_titleBarImage;
	[SerializeField]
	Sprite m_goldTitleSprite;
	[SerializeField]
	Sprite m_oreTitleSprite;

	public override void SetUp( FB_IAPItem item )
	{
		base.SetUp( item );

		// Hard currency is checked first, so an item with both amounts shows only the hard amount.
		// With neither, the value text, sprite and percentage color keep whatever they held
		// before.
		if( item.HardCurrency > 0 )
		{
			if( m_percentageText != null )
				m_percentageText.text = GameText.GetHardCurrencyColorString() + m_percentageText.text;

			if( m_currencyValueText != null )
				m_currencyValueText.text = GameText.GetCurrencyString( ECurrencyType.Hard, item.HardCurrency );

			if( m_titleBarImage != null )
				m_titleBarImage.sprite = m_goldTitleSprite;
		}
		else if( item.SoftCurrency > 0 )
		{
			if( m_percentageText != null )
				m_percentageText.text = GameText.GetSoftCurrencyColorString() + m_percentageText.text;

			if( m_currencyValueText != null )
				m_currencyValueText.text = GameText.GetCurrencyString( ECurrencyType.Soft, item.SoftCurrency );

			if( m_titleBarImage != null )
				m_titleBarImage.sprite = m_oreTitleSprite;
		}

		if( m_vipTokens != null )
		{
			m_vipTokens.text = string.Format( GameText.Get( "STR_SHOP_PLUS_X_VIP" ), item.VIPTokens );
		}

		// A null description hides the content panel, and any non-null key shows it with the
		// looked-up text.
		if( item.Description != null )
		{
			if( m_contentPanel != null )
				m_contentPanel.SetActive( true );

			if( m_contentText != null )
				m_contentText.text = GameText.Get( item.Description );
		}
		else
		{
			if( m_contentPanel != null )
				m_contentPanel.SetActive( false );
		}
	}

	public Transform GetSparklesPosition()
	{
		return m_sparklesPosition;
	}
}
