/// <summary>
/// The physics layers the game uses.
/// </summary>
public static class LayerHelper
{
	/// <summary>
	/// Unity's built-in "Ignore Raycast" layer.
	/// </summary>
	public static int GetIgnoreRaycastLayer()
	{
		return 2;
	}
}
