/// <summary>
/// How much an enemy of one level scales its damage and hit points.
/// </summary>
public class EnemyLevelScaling
{
	public float fDamageScale = 1.0f;
	public float fHPScale = 1.0f;
}
