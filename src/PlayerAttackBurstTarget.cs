/// <summary>
/// A target to attack and the number of bursts to fire at it.
/// </summary>
public class PlayerAttackBurstTarget
{
	public AttackableObjectReference AttackRef;
	public int NumBursts;

	public PlayerAttackBurstTarget(AttackableObjectReference attackRef, int numBursts)
	{
		AttackRef = attackRef;
		NumBursts = numBursts;
	}
}
