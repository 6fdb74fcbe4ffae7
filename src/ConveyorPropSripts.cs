/*
 * Pushes whatever rests on a conveyor prop and keeps its Spine belt animation in step with the
 * push. Init registers collision stay and exit callbacks on the assigned collider. While the prop
 * is not triggered, each stay frame pushes a player through its controller's outside velocity and
 * any other body through its rigidbody velocity. Exit clears a player's push. Editor parameters
 * set speed and direction, and Update scales or freezes the animation from speed and the trigger
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class ConveyorPropSripts :ReceiverItemBase {
    [SerializeField]
    SceneItemCollider ConveyorCollider;
    [SerializeField]
    BoxCollider2D ConveyorBoxCollider2D;

    /// <summary>
    /// Last object seen by the stay callback, whatever its tag; SwitchON later reads it to clear a
    /// player's push.
    /// </summary>
    Rigidbody2D playerRigidbody2D;

    public HSkeletonAnimation hSkeletonAnimation;

    [SerializeField]
    float speed = 2;
    [SerializeField]
    int direction = -1;

    protected override void Init() {
        base.Init();
        ConveyorCollider.SetCollisonStayEvent((GameObject g)=> {
            if (!isTrigger) {
                playerRigidbody2D = g.GetComponent<Rigidbody2D>();

                // Players are pushed through the controller rather than the rigidbody; for
                // example, direction -1 and speed 2 give (-2, 0).
                if (g.CompareTag("Player")) {

                    Debug.Log("速度：" + speed + "==方向：" + direction);

                    // The move animation follows the player's own input velocity, so standing
                    // still on the belt shows no walk cycle.
                    if (g.GetComponent<CharacterBase>().mHContoller.velocityDelta != Vector2.zero) {
                        g.GetComponent<CharacterBase>().mHContoller.isPlayMoveAnimation = true;
                    } else {
                        g.GetComponent<CharacterBase>().mHContoller.isPlayMoveAnimation = false;
                    }

                    //关键代码                                                             
                    g.GetComponent<CharacterBase>().mHContoller.velocityDeltaOutSide = direction * Vector2.right * speed;
                } else {
                    if (playerRigidbody2D) {
                        // The whole velocity is overwritten on every stay frame, including y, so
                        // the body's own motion is replaced by the push.
                        playerRigidbody2D.velocity = direction * Vector2.right * speed;
                    }
                }
            }
        });
        ConveyorCollider.SetCollisonExitEvent((GameObject k)=> {
            if (k.CompareTag("Player")) {
                // The move animation comes back on only when the cell the belt pushes toward holds
                // no item with this ID, meaning the player left the end of a run of matching
                // pieces.
                if (direction == -1) {
                    SceneItemBase leftItem = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.left);
                    if (leftItem == null || leftItem.ID != ID) {
                        k.GetComponent<CharacterBase>().mHContoller.isPlayMoveAnimation = true;
                    }
                } else {
                    SceneItemBase rightItem = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.right);
                    if (rightItem == null || rightItem.ID != ID) {
                        k.GetComponent<CharacterBase>().mHContoller.isPlayMoveAnimation = true;
                    }
                }
                // Cleared on every player exit; an adjacent belt sets the push again on its own
                // next stay event.
                k.GetComponent<CharacterBase>().mHContoller.velocityDeltaOutSide = Vector2.zero;

            }
        });
        Debug.Log("离开=======速度：" + speed + "==方向：" + direction);
    }

    private void Update() {
        if (!isTrigger) {
            // Reapplied every frame, so the animation resumes at speed/3 once a trigger that froze
            // it is released.
            KinematicVelocity(speed);
        } else {
            hSkeletonAnimation.GetComponent<SkeletonAnimation>().timeScale = 0;
        }
    }

    protected override void UpdateParameter( List<MetaValue> values ) {
        base.UpdateParameter(values);

        // List.Find returns null when a tag is missing, so each parameter is optional; a value
        // that is present but not numeric makes Parse throw.
        MetaValue kinematicVelocity = values.Find(( MetaValue v1 ) =>
        {
            return v1.tag == "toggle_bricktype";
        });
        if (kinematicVelocity != null) {
            KinematicVelocity(float.Parse(kinematicVelocity.value));
        }
        MetaValue movingDirection = values.Find(( MetaValue v1 ) =>
        {
            return v1.tag == "toggle_direction";
        });
        if (movingDirection != null) {
            MovingDirection(int.Parse(movingDirection.value));

        }
    }
    void KinematicVelocity(float newSpeed) {
        speed = newSpeed;
        hSkeletonAnimation.GetComponent<SkeletonAnimation>().timeScale = speed/3;
    }
    void MovingDirection(int newDirection) {
        direction = newDirection;
        Debug.Log(direction);
        hSkeletonAnimation.FlipX = direction == 1;
    }

    protected override void SwitchON() {
        base.SwitchON();
        // Only the most recently touched body is checked; if it is a player, its push is zeroed
        // when the switch turns on.
        if (playerRigidbody2D != null && playerRigidbody2D.CompareTag("Player")) {
            playerRigidbody2D.GetComponent<CharacterBase>().mHContoller.velocityDeltaOutSide = Vector2.zero;
        }
    }

    public override void HoldOff() {
        base.HoldOff();
    }
    public override void HoldOn() {
        base.HoldOn();
    }
}
