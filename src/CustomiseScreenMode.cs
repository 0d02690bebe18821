/// <summary>
/// How the knight customisation screen may be left.
/// </summary>
public enum CustomiseScreenMode
{
	Normal,
	NoExit,
}
