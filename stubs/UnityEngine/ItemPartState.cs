// Stand-in for the animation clips of the engine's animator (no clips here): a state of a controller file may name
// this behaviour to give its clip's effect on a part: entering the state shows or hides the named child (a door's
// leaf with its collider).
namespace UnityEngine
{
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
}
