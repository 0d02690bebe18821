/// <summary>
/// The player's advert history, kept in the save.
/// </summary>
public class GameDataAdvertising
{
	private int m_iOfferwallVisits = 0;
	private int m_iOfferwallSuccesses = 0;

	public void IncrementOfferwallVisitsCount()
	{
		m_iOfferwallVisits++;
	}

	public int GetOfferwallVisitsCount()
	{
		return m_iOfferwallVisits;
	}

	public int GetOfferwallSuccessCount()
	{
		return m_iOfferwallSuccesses;
	}

	public void Load(PTKeyValueStore kvs)
	{
		m_iOfferwallVisits = kvs.GetInt("Advertising.OfferwallVisits", 0);
		m_iOfferwallSuccesses = kvs.GetInt("Advertising.OfferwallSuccesses", 0);
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetInt("Advertising.OfferwallVisits", m_iOfferwallVisits);
		kvs.SetInt("Advertising.OfferwallSuccesses", m_iOfferwallSuccesses);
	}
}
