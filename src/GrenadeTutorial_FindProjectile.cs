/*
 * Tutorial stage that waits for the parent's attackable object, cast to a small humanoid, to fire
 * its secondary weapon. It then passes the fired projectile to the parent. It subscribes to the
 * shot event on entry and unsubscribes on exit.
 */
using UnityEngine;

public class GrenadeTutorial_FindProjectile : PTTutorialStage
{
	private Projectile	m_projectile;
	private bool 		m_bProjectileShot = false;

	public override void OnEnter()
	{
		base.OnEnter ();

		if( null != ((FB_BaseTutorial)m_parentTutorial).AttackableObject )
		{
			AttackableSmallHumanoid ASH = (AttackableSmallHumanoid)((FB_BaseTutorial)m_parentTutorial).AttackableObject;
			ASH.SecondaryWeapon.OnProjectileShot += OnShootShell;
		}
		m_bProjectileShot = false;
	} 

	public override bool Process( float fTimeStep )
	{
		// A shot that arrives with a null projectile fails the stage. The parent must be an
		// ArtilleryShellTutorial for the cast below.
		if( true == m_bProjectileShot &&
			null != m_projectile )
		{
			((ArtilleryShellTutorial)m_parentTutorial).Projectile = m_projectile;

			OnSucceeded();
		}
		else if( true == m_bProjectileShot )
		{
			OnFailed();
		}

		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();

		if( null != ((FB_BaseTutorial)m_parentTutorial).AttackableObject )
		{
			((AttackableSmallHumanoid)((FB_BaseTutorial)m_parentTutorial).AttackableObject).SecondaryWeapon.OnProjectileShot -= OnShootShell;
		}
	}

	void OnShootShell( Projectile artilleryShell )
	{
		m_bProjectileShot = true;
		m_projectile = artilleryShell;
	}
}
