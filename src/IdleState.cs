/*
 * On state entry, plays the first name in actionName through the character controller.
 */
using UnityEngine;

public class IdleState : StateMachineBehaviour
{
    public string[] actionName;
    float count = 0;
    string currentAction;
    int index = 0;
    int changeTime = 0;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // actionName needs at least one element; an empty or unassigned array throws here.
        animator.GetComponent<HCharacterController>().PlayAnimation(actionName[0],0, 0);
     
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
