/*
 * Melee tutorial stage that takes the melee indicator from the parent's attackable object, cast to
 * a large enemy. Process stores the indicator on the parent and succeeds on its first call if one
 * was found, and fails otherwise.
 */
using UnityEngine;

public class MeleeTutorial_FindMeleeIndicator : PTTutorialStage
{
	private HUDThreatIndicator m_ThreatIndicator;

	public override void OnEnter()
	{
		base.OnEnter ();

		m_ThreatIndicator = null;

		if( null != ((FB_BaseTutorial)m_parentTutorial).AttackableObject )
		{
			AttackableLargeEnemy LEN = (AttackableLargeEnemy)((FB_BaseTutorial)m_parentTutorial).AttackableObject;
			m_ThreatIndicator = LEN.GetMeleeIndicator();
		}
	} 

	public override bool Process( float fTimeStep )
	{
		if( null != m_ThreatIndicator )
		{
			((FB_BaseTutorial)m_parentTutorial).ThreatIndicator = m_ThreatIndicator ;
			OnSucceeded();
		}
		else
		{
			OnFailed();
		}

		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();
	}
}
