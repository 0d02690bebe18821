/// <summary>
/// The size of the hole in the tutorial background.
/// </summary>
public enum ETutorialBackgroundHoleScale
{
	Small,
	Big,
	Giant,
}
