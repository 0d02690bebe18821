/// <summary>
/// The game's connection to GameSparks, made at boot; signed in once the back end is.
/// </summary>
public class GSManager
{
	private static GSManager s_instance;

	public static bool IsInstantiated()
	{
		return s_instance != null;
	}

	public static GSManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new GSManager();
		}
		return s_instance;
	}

	public bool IsLoggedIn()
	{
		return BackEnd.GetInstance().IsGameSparksLoggedIn;
	}
}
