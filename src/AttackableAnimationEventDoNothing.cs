using UnityEngine;

//============================================================================

public class AttackableAnimationEventDoNothing : MonoBehaviour
{
    //========================================================================

    void OnAttackAnimFinished()
    {

    }
}
