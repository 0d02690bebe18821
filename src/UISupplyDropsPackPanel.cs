/*
 * Shows a purchasable supply-drop crate: its quality-colored title, description, minimum gear
 * score for the player's level, a price per pack option and a cosmetics hint. SetUp always
 * restores the paid buttons and hides the free one, so SetPackFree must come after it to show the
 * free state. The crate and free flag are kept for callers to read back.
 */
using UnityEngine;

public class UISupplyDropsPackPanel : MonoBehaviour
{
	[SerializeField]
	PTTextMeshPro m_titleText;	

	[SerializeField]
	PTTextMeshPro m_descriptionText;
	
	[SerializeField]
	PTTextMeshPro m_gearScoreText;
	
	[SerializeField]
	PTTextMeshPro[] m_priceText;
	
	[SerializeField]
	GameObject[] m_buttons;
	
	[SerializeField]
	PTTextMeshPro m_freeText;
	
	[SerializeField]
	GameObject m_freeButton;

	[SerializeField]
	GameObject m_itemCosmetics;
	
	PremiumCrate m_premiumPack;
	bool		 m_isFree 		= false;

	public void SetUp( PremiumCrate premiumCrate )
	{
		GameData gameData = GameData.GetInstance();
		GameDataPlayer playerData = gameData.GetPlayerData();
		m_premiumPack = premiumCrate;

		string qualityString = InventoryItem.GetTMProColor( InventoryItem.GetQualityColor( premiumCrate.ItemQuality ) );
		m_titleText.text = SupplyDrop.GetCrateTitle( premiumCrate.ItemQuality );
		m_descriptionText.text = SupplyDrop.GetDescription( premiumCrate.ItemQuality );
		
		// The gear score depends on the player's current level, so a panel that is set up once
		// shows the value for the level at that time.
		int gearScore = InventoryItem.CalcGearScore( playerData.GetCurrentLevel(), premiumCrate.ItemQuality );
		m_gearScoreText.text = string.Format( GameText.Get( "STR_SUPPLY_DROP_MIN_GEARSCORE" ), qualityString, gearScore );
		
		for( int i = 0; i < m_buttons.Length; i++ )
		{
			m_buttons[ i ].SetActive( true );
		}
		
		m_freeButton.SetActive( false );

		// The price labels are matched by index with PremiumPacks, so the crate needs at least as
		// many pack entries as there are labels.
		for( int i = 0; i < m_priceText.Length; i++ )
		{
			m_priceText[ i ].text = GameText.GetCurrencyString( m_premiumPack.CurrencyType, m_premiumPack.PremiumPacks[ i ].Cost );
		}

		// The cosmetics hint stays visible until every item under the premium crate unlock key is
		// unlocked.
		if( gameData.GetUnlockDefs().IsAllItemsUnlocked( "STR_UNLOCK_PREMIUM_CRATE" ) )
		{
			m_itemCosmetics.SetActive( false );
		}
		else
		{
			m_itemCosmetics.SetActive( true );
		}
	}
	
	public void SetPackFree( bool isFree )
	{
		// The flag changes only here; SetUp changes the buttons but not the flag.
		m_isFree = isFree;
		
		if( isFree )
		{
			for(int i=0; i<m_buttons.Length; i++)
			{
				m_buttons[ i ].SetActive(false);
			}
			
			m_freeButton.SetActive(true);
			m_freeText.text = GameText.Get( "STR_SHOP_FREE" );
		}
		else
		{
			m_freeButton.SetActive(false);
			for(int i=0; i<m_buttons.Length; i++)
			{
				m_buttons[ i ].SetActive(true);
			}
		}
	}
	
	public bool IsPackFree()
	{
		return m_isFree;
	}
	
	public PremiumCrate GetPremiumPack()
	{
		return m_premiumPack;
	}
}
