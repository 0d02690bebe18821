/*
 * Tutorial stage that succeeds on entry when the parent tutorial's attackable object is not dead,
 * and fails otherwise.
 */
using UnityEngine;

public class BaseTutorial_CheckAttackableObjectIsAlive : PTTutorialStage
{
    public override void OnEnter()
    {
        base.OnEnter ();

        FB_BaseTutorial Tut = (FB_BaseTutorial)m_parentTutorial;
        if( false == Tut.AttackableObject.IsDead() )
        {
            OnSucceeded();
        }
        else
        {
            OnFailed();
        }
    } 
}
