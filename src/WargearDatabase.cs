using System.Collections.Generic;

/// <summary>
/// The knights' liveries by id.
/// </summary>
public class WargearDatabase
{
	private static WargearDatabase s_instance;

	private Dictionary<string, WargearLiveryData> m_liveries = new Dictionary<string, WargearLiveryData>();

	public static WargearDatabase GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new WargearDatabase();
		}
		return s_instance;
	}

	/// <summary>
	/// Null when there is no livery with that id.
	/// </summary>
	public WargearLiveryData GetLivery(string id)
	{
		WargearLiveryData livery;
		m_liveries.TryGetValue(id, out livery);
		return livery;
	}
}
