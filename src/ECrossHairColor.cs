/// <summary>
/// The tutorial crosshair's colour.
/// </summary>
public enum ECrossHairColor
{
	Original,
	Grey,
}
