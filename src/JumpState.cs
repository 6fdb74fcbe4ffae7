/*
 * On state entry, plays actionName through the character controller, passing 1 and startFrame as
 * the other arguments.
 */
using UnityEngine;

public class JumpState : StateMachineBehaviour
{
    public string actionName = "tiaoyue";

    public uint startFrame = 10;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<HCharacterController>().PlayAnimation(actionName,1,startFrame);
      
    }


}
