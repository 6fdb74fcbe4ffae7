/*
 * Drives a fish's skeleton animations from three collider callbacks and PlayBomb. A Player landing
 * on the fish plays fish_hit, and a Player leaving its trigger plays fish_appear. In both the
 * trigger-exit case and the bomb-collider case, fish_idle is queued afterwards through
 * HTimer.Timing coroutines.
 */
using UnityEngine;

public class FishBomb : MonoBehaviour
{
    public SceneItemCollider itemCollider;

    public HSkeletonAnimation skeletonAnimation;

    public SceneItemCollider itemBombCollider;
    // Start is called before the first frame update
    void Start()
    {
        itemCollider.SetCollisonEnterEvent((g) => {
            if (g.CompareTag("Player"))
            {
                // Only downward-moving players count; a Player-tagged object without a Rigidbody2D
                // throws here.
                if (g.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    skeletonAnimation.GotoAndPlayByFrame("fish_hit",0);
                }
            }
        });

        itemBombCollider.SetCollisonEnterEvent((g) => {

            if (g.CompareTag("Player"))
            {
                // A falling Player is ignored, so any other contact, including non-Player objects,
                // leads to the idle animation.
                if (g.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    return;
                }
            }
            Debug.Log("play --- fish idle");
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                skeletonAnimation.GotoAndPlayByFrame("fish_idle", 0);
            }));
        });
        
        itemCollider.SetTriggerExitEvent((g) =>
        {
            if (g.CompareTag("Player"))
            {
                // Unparents the player as it leaves the trigger.
                g.transform.SetParent(null);
                skeletonAnimation.GotoAndPlayByFrame("fish_appear", 0,10);

                StartCoroutine(HTimer.Timing(0.5f, () =>
                {
                    skeletonAnimation.GotoAndPlayByFrame("fish_idle", 0);
                }));
            }
        });
    }

    public void PlayBomb()
    {
        skeletonAnimation.GotoAndPlayByFrame("fish_boom", 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
