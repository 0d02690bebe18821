/// <summary>
/// The rendering resolutions the player can choose, from full HD to the screen's own.
/// </summary>
public enum EUserResolutionLevels
{
	Full,
	High,
	Native,
}
