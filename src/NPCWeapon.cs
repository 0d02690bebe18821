using System;
using UnityEngine;

/// <summary>
/// An enemy's weapon that fires projectiles (shells, grenades) from its projectile prefab.
/// </summary>
public class NPCWeapon : MonoBehaviour
{
	public Action<Projectile> OnProjectileShot;

	[SerializeField] private Projectile m_projectilePrefab;

	public Projectile Fire()
	{
		Projectile shot = Instantiate(m_projectilePrefab, transform.position, transform.rotation);
		if (OnProjectileShot != null)
		{
			OnProjectileShot(shot);
		}
		return shot;
	}
}
