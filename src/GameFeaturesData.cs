/// <summary>
/// Which weapons and abilities the player may use.
/// </summary>
public class GameFeaturesData
{
	public bool BasicWeapon = true;
	public bool CannonWeapon = true;
	public bool CarapaceWeapon = true;
	public bool Zoom = true;

	public GameFeaturesData Copy()
	{
		return (GameFeaturesData)MemberwiseClone();
	}
}
