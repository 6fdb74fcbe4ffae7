/*
 * On state entry, plays actioName through the character controller with both extra arguments set
 * to zero.
 */
using UnityEngine;

public class MoveState : StateMachineBehaviour
{
    public string actioName = "zoulu";

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

      animator.GetComponent<HCharacterController>().PlayAnimation(actioName, 0, 0);

    }


}
