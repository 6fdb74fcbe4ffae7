using UnityEngine;

/// <summary>
/// An item clip's effect on a part: entering the state shows or hides the named child (a door's leaf
/// with its collider).
/// </summary>
public class ItemPartState : StateMachineBehaviour
{
    public string part;
    public bool show;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Transform target = animator.transform.Find(part);
        if (target != null)
        {
            target.gameObject.SetActive(show);
        }
    }
}
