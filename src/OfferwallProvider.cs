/// <summary>
/// Gold the player earned on the offerwall: credited by the wall, then granted when the player is
/// idle on a front-end screen.
/// </summary>
public class OfferwallProvider
{
	private static OfferwallProvider s_instance;

	private int m_iPendingGold = 0;

	public static OfferwallProvider GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new OfferwallProvider();
			PTAdvertisingOfferwall.OnCredited = s_instance.OnCredited;
		}
		return s_instance;
	}

	public bool AnyPendingAwards
	{
		get { return m_iPendingGold > 0; }
	}

	private void OnCredited(int gold)
	{
		m_iPendingGold += gold;
	}

	public void RewardPendingGold()
	{
		int gold = m_iPendingGold;
		m_iPendingGold = 0;
		GameData.GetInstance().GetPlayerData().AddCurrency(gold, ECurrencyType.Hard);
		GameDataAdvertising advertising = GameData.GetInstance().GetAdvertisingData();
		advertising.IncrementOfferwallSuccessCount();
		GameData.GetInstance().RequestSaveGame();
		Analytics.GetCastedInstance().RecordEvent_OfferwallState(Analytics.EOfferwallType.Reward, "offerwall_home", gold, advertising.GetOfferwallVisitsCount(), advertising.GetOfferwallSuccessCount());
	}
}
