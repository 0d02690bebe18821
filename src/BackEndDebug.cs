/// <summary>
/// The back end's debug overlay.
/// </summary>
public static class BackEndDebug
{
	public static bool ShowBackEndDebug = false;
}
