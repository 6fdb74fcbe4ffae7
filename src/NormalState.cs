/*
 * On state entry, runs the base handler and then plays actioName through the character controller
 * with both extra arguments set to zero; its update only forwards to the base.
 */
using UnityEngine;

public class NormalState : StateMachineBehaviour
{
    public string actioName = "zoulu";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        animator.GetComponent<HCharacterController>().PlayAnimation(actioName, 0, 0);

    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
    }

}
