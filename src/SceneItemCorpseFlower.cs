/*
 * A plant hazard driven by three trigger colliders and a state field. The prepare zone plays
 * attack-begin and attack-idle animations. Touching the attack zone kills the player in Idle or
 * Attack. A controlled player in the outlook zone sets off a one-second Attack. A bomb stuns the
 * flower into Muddle, during which a falling player can trample it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemCorpseFlower : SceneItemBase, IBombListener {




    public enum CorpseFlowerState {
        Idle,
        Muddle,
        Attack,
        Trample1,
        Trample2
    }
    private int direction = 0;
    public SceneItemCollider attackCollider;
    public SceneItemCollider outlookCollider;
    public HSkeletonAnimation skeletonAnimation;
    public SceneItemCollider prepareCollider;
    public Spine.Unity.SkeletonAnimation xskeletonAnimation;
    private CorpseFlowerState corpseFlowerState;

    public CorpseFlowerState FlowerState {
        get {
            return corpseFlowerState;
        }

        // Only Attack and Idle start animations, and Idle also re-enables both colliders; the
        // other states are only stored.
        set {
            switch (value) {
                case CorpseFlowerState.Attack:
                    xskeletonAnimation.state.SetAnimation(0, "attack_attack", false);
                    break;
                case CorpseFlowerState.Idle:
                    skeletonAnimation.GotoAndPlayByFrame("idle", 0, 0);
                    attackCollider.ActiveCollider();
                    outlookCollider.ActiveCollider();
                    break;
            }


            corpseFlowerState = value;
        }
    }

    protected override void Init() {
        base.Init();

        //prepare
        prepareCollider.SetTriggerEnterEvent((g) => {
            if (g.CompareTag("Player")) {

                skeletonAnimation.GotoAndPlayByFrame("attack-begin", 1, 0);

            }
        });



        prepareCollider.SetTriggerStayEvent((g) => {



            if (g.CompareTag("Player")) {

                xskeletonAnimation.state.AddAnimation(0, "attack-idle", true, 0);

            }
        });
        prepareCollider.SetTriggerExitEvent((g) => {
            if (g.CompareTag("Player")) {
                skeletonAnimation.GotoAndPlayByFrame("idle", 0, 0);

            }
        });

        //attack
        attackCollider.SetTriggerEnterEvent((g) => {
            if (g.CompareTag("Player")) {
                if (FlowerState == CorpseFlowerState.Idle || FlowerState == CorpseFlowerState.Attack) {
                    g.GetComponent<CharacterBase>().PlayerDead();
                }

                var velocity = g.GetComponent<CharacterBase>().mHContoller.Velocity;
                // A trample needs downward speed greater than horizontal speed: (3, -5) qualifies
                // because -5 < -3, but (6, -5) does not.
                if (FlowerState == CorpseFlowerState.Muddle && velocity.y < 0 && velocity.y < -Mathf.Abs(velocity.x)) {
                    FlowerState = CorpseFlowerState.Trample1;
                }
            }
        });

        outlookCollider.SetTriggerStayEvent((g) => {
            if (g.CompareTag("Player")) {
                // The Idle check stops a stay event from restarting an attack that is already
                // running.
                if (FlowerState == CorpseFlowerState.Idle && g.GetComponent<HCharacterController>().isCrtl) {
                    FlowerState = CorpseFlowerState.Attack;
                    StartCoroutine(HTimer.Timing(1.0f, () => {
                        FlowerState = CorpseFlowerState.Idle;

                    }));

                }

            }
        });



        transform.Rotate(Vector3.up, 0);
    }

    public override void HoldOff() {
        base.HoldOff();
        FlowerState = CorpseFlowerState.Idle;



    }

    public override void HoldOn() {
        base.HoldOn();
    }

    public override void OnCreate() {
        base.OnCreate();

    }

    protected override void UpdateParameter(List<MetaValue> values) {
        base.UpdateParameter(values);
        var directionValue = values.Find((v) => {
            return v.tag == "toggle_direction";
        });

        if (directionValue != null) {
            direction = int.Parse(directionValue.value);

        }

        transform.rotation = Quaternion.identity;
        if (direction != 0) {
            // Direction 0 keeps the default facing, and 1 turns it 180 degrees about y. The same
            // rotation is applied again after 0.5 s.
            transform.rotation = Quaternion.Euler(0, 180 * direction, 0);
        }

        StartCoroutine(HTimer.Timing(0.5f, () => {

            transform.rotation = Quaternion.identity;
            if (direction != 0) {
                transform.rotation = Quaternion.Euler(0, 180 * direction, 0);
            }


            Debug.Log("direciton:" + direction);


        }));



    }


    public void OnBombTrigger() {
        //播放爆炸砸地上

        StopAllCoroutines();
        // StopAllCoroutines just before this cancels a pending Attack-to-Idle revert that would
        // otherwise end the stun early.
        FlowerState = CorpseFlowerState.Muddle;
        StartCoroutine(HTimer.Timing(2.5f, () => {
            // A trample during the 2.5 s stun advances to Trample2; in every case the flower goes
            // Idle 0.5 s later.
            if (FlowerState == CorpseFlowerState.Trample1) {
                FlowerState = CorpseFlowerState.Trample2;
            }
            StartCoroutine(HTimer.Timing(0.5f, () => {
                FlowerState = CorpseFlowerState.Idle;
                // Runs after the Idle setter re-enables the colliders, so the attack collider
                // stays hidden while the outlook collider is active.
                attackCollider.HideCollider();

            }));
        }));



    }
}
