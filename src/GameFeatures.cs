/// <summary>
/// The weapons and abilities the player may use now; tutorials switch them off and on.
/// </summary>
public class GameFeatures
{
	private static GameFeatures s_instance;

	private GameFeaturesData m_data = new GameFeaturesData();

	public static GameFeatures GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new GameFeatures();
		}
		return s_instance;
	}

	/// <summary>
	/// A copy, so later changes do not alter it.
	/// </summary>
	public GameFeaturesData GetGameFeaturesData()
	{
		return m_data.Copy();
	}

	public void SetWeaponAvailability(SelectedWeaponType weapon, bool bAvailable)
	{
		switch (weapon)
		{
			case SelectedWeaponType.Default:
				m_data.BasicWeapon = bAvailable;
				break;
			case SelectedWeaponType.PrimaryCannon:
				m_data.CannonWeapon = bAvailable;
				break;
			case SelectedWeaponType.CarapaceWeapon:
				m_data.CarapaceWeapon = bAvailable;
				break;
		}
	}

	public void SetZoomAvailability(bool bAvailable)
	{
		m_data.Zoom = bAvailable;
	}
}
