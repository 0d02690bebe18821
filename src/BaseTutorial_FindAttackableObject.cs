/*
 * Tutorial stage that gives the parent tutorial its target attackable object. The object is either
 * one injected through SetAttackableObject or the first active object registered under UnitID.
 * Process succeeds once the parent holds an object and fails once the timeout elapses.
 */
using UnityEngine;

public class BaseTutorial_FindAttackableObject : PTTutorialStage
{
	private float m_fTimeoutTimer;
	[SerializeField]
	private string		UnitID = string.Empty;
	private AttackableObject m_atkObj = null;
	[SerializeField]
	private float		fTimeOut = 10.0f;

	public override void OnEnter()
	{
		base.OnEnter ();

		m_fTimeoutTimer = 0f;

		if( null == m_atkObj )
		{
			AttackableObjectReference Ref = AttackableObjectManager.GetFirstActiveObjectRefWithID( UnitID );
			if( null != Ref &&
				true == Ref.IsValid() )
			{
				FB_BaseTutorial Tut = (FB_BaseTutorial)m_parentTutorial;
				Tut.AttackableObject = Ref.Attackable;
			}
			else
			{
				// When no valid object has that ID, the stage fails at entry instead of waiting
				// out the timeout.
				OnFailed();
			}
		}
		else
		{
			FB_BaseTutorial Tut = (FB_BaseTutorial)m_parentTutorial;
			Tut.AttackableObject = m_atkObj;
		}
	} 

	public override bool Process( float fTimeStep )
	{
		m_fTimeoutTimer += fTimeStep;

		FB_BaseTutorial Tut = (FB_BaseTutorial)m_parentTutorial;

		if( null != Tut.AttackableObject )
		{
			OnSucceeded();
		}

		else if( m_fTimeoutTimer >= fTimeOut )
		{
			OnFailed();
		}

		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();
	}

	public void SetAttackableObjectID( string id )
	{
		UnitID = id;
	}
	public void SetAttackableObject( AttackableObject ao )
	{
		m_atkObj = ao;
	}
}
