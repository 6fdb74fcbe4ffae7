/*
 * Animator state behaviour that, on entering its state, clears the character controller's
 * currentState and then plays downName, passing isloop and frame as the next two arguments.
 */
using UnityEngine;

public class DownState : StateMachineBehaviour
{
    public int isloop;
    public uint frame = 23;
    public  string  downName="tiaoyue";
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Reset states
      
        animator.GetComponent<HCharacterController>().currentState = null;
  
        animator.GetComponent<HCharacterController>().PlayAnimation(downName,isloop, frame);
     
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
