using UnityEngine;

/// <summary>
/// A shot in flight.
/// </summary>
public class Projectile : MonoBehaviour
{
	/// <summary>
	/// The attackable a hit object belongs to, or null.
	/// </summary>
	public static AttackableObject GetAttackable(GameObject hitObject)
	{
		return hitObject.GetComponentInParent<AttackableObject>();
	}
}
