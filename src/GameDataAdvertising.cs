/// <summary>
/// The player's advert history, kept in the save.
/// </summary>
public class GameDataAdvertising
{
	private int m_iOfferwallVisits = 0;
	private int m_iOfferwallSuccesses = 0;
	private bool m_bDebug = false;
	private string m_debugAdProvider = "Default";
	private bool m_bFreeSalvageAvailable = true;

	/// <summary>
	/// A video advert may pay for a salvage run (once per free run used).
	/// </summary>
	public bool IsFreeSalvageAvailable()
	{
		return m_bFreeSalvageAvailable;
	}

	public void SetFreeSalvageAvailable(bool bAvailable)
	{
		m_bFreeSalvageAvailable = bAvailable;
	}

	public bool IsDebug()
	{
		return m_bDebug;
	}

	public void SetIsDebug(bool bDebug)
	{
		m_bDebug = bDebug;
	}

	/// <summary>
	/// The ad network to use from the next launch, in debug builds.
	/// </summary>
	public void SetDebugAdProvider(string provider)
	{
		m_debugAdProvider = provider;
	}

	public void IncrementOfferwallSuccessCount()
	{
		m_iOfferwallSuccesses++;
	}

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
		m_bDebug = kvs.GetBool("Advertising.Debug", false);
		m_debugAdProvider = kvs.GetString("Advertising.DebugProvider", "Default");
		m_bFreeSalvageAvailable = kvs.GetBool("Advertising.FreeSalvage", true);
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetInt("Advertising.OfferwallVisits", m_iOfferwallVisits);
		kvs.SetInt("Advertising.OfferwallSuccesses", m_iOfferwallSuccesses);
		kvs.SetBool("Advertising.Debug", m_bDebug);
		kvs.SetString("Advertising.DebugProvider", m_debugAdProvider);
		kvs.SetBool("Advertising.FreeSalvage", m_bFreeSalvageAvailable);
	}
}
