/// <summary>
/// Where a screen is in its life: hidden, on its way in, shown, or on its way out.
/// </summary>
public enum PTUIScreenState
{
	Inactive,
	Entering,
	Active,
	Exiting,
}
