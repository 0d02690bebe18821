/// <summary>
/// A tutorial about artillery shells: it keeps the shell its stages found.
/// </summary>
public class ArtilleryShellTutorial : FB_BaseTutorial
{
	public Projectile Projectile;
}
