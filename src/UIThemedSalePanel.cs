using UnityEngine;

/// <summary>
/// The special offer's panel for a themed sale: its saving and time left, and a button to the
/// themed sale screen.
/// </summary>
public class UIThemedSalePanel : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_savingText;
	[SerializeField] private PTTextMeshPro m_timerText;

	private IAPSale m_sale;

	public void SetUp(IAPSale sale)
	{
		m_sale = sale;
		m_savingText.text = string.Format(GameText.Get("STR_SHOP_PERCENTAGE_OFFSAVE"), sale.GetHighestSalePercentage());
		m_timerText.text = ScoreData.FormatTimeSpan(sale.TimeRemaining, true);
	}

	public void ViewSale()
	{
		IAPSaleManager.GetInstance().ShowInterstitialForThemedSale(m_sale);
	}
}
