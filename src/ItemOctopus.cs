/*
 * Drives a walking creature that patrols left and right. Update calls Move each frame, which first
 * lets CheckIsBorder reverse moveDirection when the ground ahead ends, then moves the item in
 * world space. HoldOff switches it to a moving, dynamic-body state, and HoldOn switches it to a
 * frozen, static one restored to mScenePos. Collider callbacks registered in Init let falling
 * bodies on layers 11 and 12 ride on it and swap the walk and run animations. They also turn it
 * away from anything touching its outer collider and kill the player on contact.
 */
using UnityEngine;

public class ItemOctopus : SceneItemBase, IBombListener
{
    /// <summary>
    /// Gates Move; only HoldOff sets it true and HoldOn clears it.
    /// </summary>
    private bool isMove;
    public GameObject point;
    public SceneItemCollider itemCollider;
    public SceneItemCollider bodyCollider;
    public HSkeletonAnimation skeletonAnimation;
    public Rigidbody2D rigidbody2;
    public float moveSpeed;
    Vector2 moveDirection = Vector2.left;
    bool isRun = true;

    public override void HoldOff()
    {
        base.HoldOff();
        rigidbody2.bodyType = RigidbodyType2D.Dynamic;
        skeletonAnimation.GotoAndPlayByFrame("walk", 0);
        isMove = true;
        skeletonAnimation.TimeScale = 1f;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        skeletonAnimation.TimeScale = 0f;
        rigidbody2.bodyType = RigidbodyType2D.Static;
        SetPos(mScenePos);
        isMove = false;
        transform.rotation = Quaternion.identity;
        // Keeps the facing that matches the direction it will resume walking in, since FlipX is
        // true exactly when moving right.
        skeletonAnimation.FlipX = moveDirection == Vector2.right;
    }

    protected override void Init()
    {
        base.Init();
        skeletonAnimation.TimeScale = 1f;
        skeletonAnimation.FlipX = false;
        bodyCollider.SetTriggerEnterEvent(g =>
        {
            if (g.GetComponent<Rigidbody2D>() != null)
            {
                // Only a body that is falling or resting (velocity.y <= 0) is parented, so it
                // moves with the octopus; bodies still rising are not attached.
                if (g.GetComponent<Rigidbody2D>().velocity.y <= 0)
                {
                    if (g.layer == 12 || g.layer == 11)
                    {
                        g.transform.SetParent(this.transform);
                    }
                }
            }
        });
        bodyCollider.SetTriggerStayEvent(g =>
        {
            if (g.GetComponent<Rigidbody2D>() != null)
            {
                // isRun makes the run animation start once per contact instead of restarting on
                // every frame of the stay event; the exit event sets it back.
                if (g.GetComponent<Rigidbody2D>().velocity.y <= 0 && isRun)
                {
                    skeletonAnimation.GotoAndPlayByFrame("run", 0);
                    isRun = false;
                }
            }
        });
        bodyCollider.SetTriggerExitEvent(g =>
        {
            skeletonAnimation.GotoAndPlayByFrame("walk", 0);
            isRun = true;
            if (g.GetComponent<Rigidbody2D>() != null)
            {
                if (g.layer == 12 || g.layer == 11)
                {
                    Debug.Log("来了");
                    g.transform.SetParent(null);
                }
            }
        });
        itemCollider.SetTriggerStayEvent(g =>
        {
            if (g.name == "1308Body" || g.name == "1308Body1")
                return;

            if (g.name == "Colliderbing")
                return;
            // Turns away from the touching object: for an object at x = 3 and the octopus at x = 1
            // the difference is 2, so it walks left.
            if (g.transform.position.x - transform.position.x > 0)
            {
                moveDirection = Vector2.left;
            }
            else
            {
                moveDirection = Vector2.right;
            }
            skeletonAnimation.FlipX = moveDirection == Vector2.right;

            if (g.CompareTag("Player"))
            {
                g.GetComponent<CharacterBase>().PlayerDead();
            }
        }
);
    }

    public override void OnRotate()
    {
        base.OnRotate();
    }

    public void Move()
    {
        if (isMove)
        {
            CheckIsBorder();
            transform.Translate(moveDirection * moveSpeed * Time.deltaTime, Space.World);
        }
    }

    private void Update()
    {
        Move();
    }

    void CheckIsBorder()
    {
        // Casts 100 units straight down from the point object. It reverses when nothing is hit or
        // the first hit lies farther than 0.95 units away, unless one of the hits is a trigger
        // other than Colliderbing. With no hits the loop is skipped and the walk turns round.
        var hits = Physics2D.RaycastAll(point.transform.position, Vector2.down, 100);
        if (hits.Length == 0 || hits[0].distance > 0.95f)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.isTrigger && hits[i].collider.gameObject.name != "Colliderbing")
                {
                    return;
                }
            }
            moveDirection = -moveDirection;
            skeletonAnimation.FlipX = moveDirection.x > 0;
        }
    }

    public void OnBombTrigger()
    {
    }
}
