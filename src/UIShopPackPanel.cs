/*
 * Shows a shop panel for a bundle pack on top of the shared shop panel setup. It fills a one-line
 * description, VIP tokens, a hard or soft currency line with matching icon, a revives line and an
 * item summary, and widens the item grid cells for the current aspect. ViewDetails opens the
 * details dialog for the same item and passes on this panel's purchase callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPackPanel : UIShopPanel
{
	[SerializeField]
	PTTextMeshPro m_currency;

	[SerializeField]
	PTTextMeshPro m_revives;
	
	[SerializeField]
	GameObject m_revivesPanel;

	[SerializeField]
	GameObject m_softCurrencyIcon;

	[SerializeField]
	GameObject m_hardCurrencyIcon;

	[SerializeField]
	GameObject m_currencyPanel;

	[SerializeField]
	PTTextMeshPro m_itemsCount;

	[SerializeField]
	GridLayoutGroup m_itemsGrid;

	[SerializeField]
	PTTextMeshPro m_descriptionText;
	
	/// <summary>
	/// Zero means the grid's authored cell size has not been captured yet. It is read once and
	/// reused, so repeated SetUp calls don't keep widening the cells.
	/// </summary>
	Vector2 m_originalGridCellSize = Vector2.zero;

	public override void	SetUp( FB_IAPItem item )
	{
		base.SetUp (item);

		if( m_descriptionText != null )
		{
			string desc = GameText.Get( m_IAPItem.Description );
			// The search is for the two characters backslash and n inside the localized text, not
			// for a newline. Only the text before the first such pair is kept.
			int lineBreak = desc.IndexOf( "\\n" );
			if( lineBreak >= 0 )
				desc = desc.Substring( 0, lineBreak );
			m_descriptionText.text = desc;
		}

		if( m_vipTokens != null )
		{
			m_vipTokens.text = string.Format( GameText.Get( "STR_SHOP_PACK_VIP_TOKENS" ), item.VIPTokens );	
		}

		// Hard currency wins when both amounts are set; with neither, the whole currency panel is
		// hidden. A reused panel shows it again first.
		if( m_currencyPanel != null )
			m_currencyPanel.SetActive( true );

		if( m_IAPItem.HardCurrency > 0 )
		{
			if( m_currency != null )
			{
				if( m_softCurrencyIcon != null )
					m_softCurrencyIcon.SetActive( false );

				if( m_hardCurrencyIcon != null )
					m_hardCurrencyIcon.SetActive( true );

				m_currency.text = GameText.GetHardCurrencyColorString() + string.Format( 
					GameText.Get( "STR_SHOP_PACK_HARD_CURRENCY" ), m_IAPItem.HardCurrency );
			}
		}
		else if( m_IAPItem.SoftCurrency > 0 )
		{
			if( m_currency != null )
			{
				if( m_softCurrencyIcon != null )
					m_softCurrencyIcon.SetActive( true );

				if( m_hardCurrencyIcon != null )
					m_hardCurrencyIcon.SetActive( false );

				m_currency.text = GameText.GetSoftCurrencyColorString() + string.Format( 
					GameText.Get( "STR_SHOP_PACK_SOFT_CURRENCY" ), m_IAPItem.SoftCurrency );
			}
		}
		else
		{
			if( m_currencyPanel != null )
				m_currencyPanel.SetActive( false );
		}

		if( m_revivesPanel != null )
			m_revivesPanel.SetActive( true );

		// The Revives string needs a special hack in for the blessings pack to make it "1", not "1 REVIVE"
		if( m_IAPItem.Revives > 0 &&
		    m_IAPItem.StoreConnectID != "W40kFreeBlade_Blessings_Pack" )
		{
			if( m_revives != null )
				m_revives.text = string.Format( GameText.Get( "STR_SHOP_PACK_REVIVES" ), item.Revives );
		}
		else
		{
			if( m_revivesPanel != null )
				m_revivesPanel.SetActive( false );
		}

		if( m_itemsCount != null )
		{
			// The summary shows when the pack has items or a special description. This also means
			// GetItemsCountString always has at least one item whenever it falls back to the item
			// database. A PackName key, when set, replaces the generated summary.
			if( m_IAPItem.Items.Count > 0 || !string.IsNullOrEmpty( m_IAPItem.SpecialItemDesc ) )
			{
				m_itemsCount.gameObject.SetActive( true );

				if( string.IsNullOrEmpty( m_IAPItem.PackName ) == true )
				{
					m_itemsCount.text = GetItemsCountString(m_IAPItem);
				}
				else
				{
					m_itemsCount.text = GameText.Get( m_IAPItem.PackName );
				}
			}
			else
			{
				m_itemsCount.gameObject.SetActive( false );
			}
		}

		if( m_itemsGrid != null )
		{
			if( m_originalGridCellSize == Vector2.zero )
				m_originalGridCellSize = m_itemsGrid.cellSize;

			Vector2 cellSize = m_originalGridCellSize;

			// Each cell grows by (width + spacing - height), scaled by one minus the aspect
			// modifier. For cells 100x80, spacing 10 and modifier 0.5: 100 + (100 + 10 - 80) * 0.5
			// = 115. A modifier of 1 leaves the width unchanged.
			cellSize.x = cellSize.x + ((cellSize.x + m_itemsGrid.spacing.x - cellSize.y) * (1-FrontEnd.GetAspectModifier()));

			m_itemsGrid.cellSize = cellSize;
		}
	}

	public static string GetItemsCountString( FB_IAPItem item )
	{

		// A special description key overrides the generated text. Otherwise the default quality of
		// the first item's database entry stands for the whole pack, and Items must not be empty.
		if( !string.IsNullOrEmpty( item.SpecialItemDesc ) )
		{
			return GameText.Get( item.SpecialItemDesc );
		}
		else
		{
			ItemDatabase itemDatabase = GameData.GetInstance().GetItemGenerator().GetItemDatabase();
			ItemDatabaseItem dbItem = itemDatabase.FindItem( item.Items[ 0 ].ID );
			ItemQuality quality = dbItem.GetDefaultQuality();
	
			string qualityString = InventoryItem.GetTMProColor( InventoryItem.GetQualityColor( quality ) );
			
			string qualityDescKey = string.Format( "STRI_QUALITY_ADJECTIVE_Q{0}", (int)quality );
			
			int itemCount = item.Items.Count;
			
			EGrammaticalGender grammarGender = EGrammaticalGender.Masculine;
			
			string qualityDesc = GameText.Get( qualityDescKey );
			
			// The adjective's grammar tag decides whether it goes after the noun. The adjective is
			// inflected as masculine, and as plural when more than one item is counted.
			bool qualityAfter = GrammarHelper.IsAfterNounFromAdjectiveString( GrammarHelper.GetGrammarTag( qualityDesc ) );
			
			qualityDesc = GrammarHelper.GetAdjective( qualityDesc, itemCount > 1, grammarGender, true );
			
			string coloredQualityDesc = qualityString + qualityDesc.ToUpper();
			
			string itemsCountString = GrammarHelper.GetCountedNoun( "STR_SHOP_PACK_ITEMS", itemCount );
			
			string itemDesc = null;
			
			// Both word orders close the color tag right after the adjective. The item count is
			// added in front of either order.
			if( qualityAfter )
			{
				itemDesc = itemsCountString + " " + coloredQualityDesc + " </color>";
			}
			else
			{
				itemDesc = coloredQualityDesc + " </color>" + itemsCountString;
			}
			
			return itemCount + " " + itemDesc;
		}
	}
	
	public void ViewDetails()
	{
		UIDialog_ShopPackDetails dialog = (UIDialog_ShopPackDetails)PTUIDialogManager.GetListedDialog("UIDialog_ShopPackDetails");
		
		PTUIDialogManager.QueueDialog(dialog, PTUIDialogManager.BackgroundMode.Blur, 0.0f);
		
		dialog.SetUp( m_IAPItem );
		dialog.SetPurchaseFunction( m_purchaseFunction );
	}
	
	void SetUpPackContent()
	{
	}
}
