/// <summary>
/// How a screen is brought in.
/// </summary>
public enum PTUIScreenActivate
{
	Normal,
}
