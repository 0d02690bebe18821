/// <summary>
/// The player's part of the save.
/// </summary>
public class GameDataPlayer
{
	private PlayerStats m_stats = new PlayerStats();

	public PlayerStats GetStats()
	{
		return m_stats;
	}
}
