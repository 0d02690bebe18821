/// <summary>
/// The mission the player has chosen.
/// </summary>
public class ChallengeDef
{
	public PTMultiPostFXConfig PostFXConfig = null;

	public PTMultiPostFXConfig GetPostFXConfig()
	{
		return PostFXConfig;
	}
}
