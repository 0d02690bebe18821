/// <summary>
/// Destructible scenery: destroyed when triggered (by an animation event or an attack).
/// </summary>
public class AttackableSceneryItem : AttackableObject
{
	public void Trigger(AttackInfo attack)
	{
		Kill();
	}

	/// <summary>
	/// Dead scenery goes out of the scene.
	/// </summary>
	protected override void Kill()
	{
		base.Kill();
		Destroy(gameObject);
	}
}
