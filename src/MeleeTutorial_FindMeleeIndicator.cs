using UnityEngine;

public class MeleeTutorial_FindMeleeIndicator : PTTutorialStage
{
	private HUDThreatIndicator m_TreatIndicator;

	public override void OnEnter()
	{
		base.OnEnter ();

		m_TreatIndicator = null;

		if( null != ((FB_BaseTutorial)m_parentTutorial).AttackableObject )
		{
			// The cast throws if the object is not an AttackableLargeEnemy; a missing object or
			// indicator fails on the first Process.
			AttackableLargeEnemy LEN = (AttackableLargeEnemy)((FB_BaseTutorial)m_parentTutorial).AttackableObject;
			m_TreatIndicator = LEN.GetMeleeIndicator();
		}
	} 

	public override bool Process( float fTimeStep )
	{
		if( null != m_TreatIndicator )
		{
			((FB_BaseTutorial)m_parentTutorial).ThreatIndicator = m_TreatIndicator ;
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
