/// <summary>
/// Destructible scenery: destroyed when triggered (by an animation event or an attack).
/// </summary>
public class AttackableSceneryItem : AttackableObject
{
	public void Trigger(AttackInfo attack)
	{
		Kill();
	}
}
