using UnityEngine;

/// <summary>
/// Scraps a list entry's item: shown while the scrap runs, it ends the scrap after its time.
/// </summary>
public class ItemScrapper : MonoBehaviour
{
	[SerializeField] private InventoryItemList m_itemList;
	[SerializeField] private float m_fScrapTime = 1.0f;

	private InventoryItemListEntry m_entry = null;
	private float m_fElapsed = 0.0f;

	public void Begin(InventoryItemListEntry entry)
	{
		m_entry = entry;
		m_fElapsed = 0.0f;
		gameObject.SetActive(true);
	}

	public void End()
	{
		m_entry = null;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (m_entry == null)
		{
			return;
		}
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= m_fScrapTime)
		{
			m_itemList.EndScrapItem(m_entry);
		}
	}
}
