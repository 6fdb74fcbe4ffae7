/*
 * Launches bodies staying in its trigger. For a controllable player, it resets the jump count and
 * takes control away. After sprintT seconds it returns control, plays the jump and sets the body's
 * velocity along the spring's up axis. After a further 0.5 seconds it returns to idle. The
 * slider_height parameter sets speed, which scales launch strength.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class NewSpringItem : SceneItemBase
{
    public SceneItemCollider itemCollider;
    public HSkeletonAnimation skeletonAnimation;


    float speed = 4f;

    float sprintT = 0.25f;

    float offsetScale = 0.3f;

    bool isPressJump;

    protected override void Init()
    {
        base.Init();

        skeletonAnimation.GotoAndPlayByFrame("idle", 0);
        itemCollider.SetTriggerStayEvent(onTriggerItem);
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        Debug.Log("你好");
        MetaValue meta = values.Find((v1) => { return v1.tag == "slider_height"; });
        if (meta != null)
        {
            speed = float.Parse(meta.value);
            Debug.Log(speed);
        }
    }


    public override void HoldOn()
    {
        base.HoldOn();
        itemCollider.isCast = true;
    }

    public override void HoldOff()
    {
        base.HoldOff();
        itemCollider.isCast = true;
    }


    private void onTriggerItem(GameObject obj)
    {
        Rigidbody2D rigid = obj.GetComponent<Rigidbody2D>();
        if (obj.CompareTag("Player"))
        {
            isPressJump = false;
            // A player already out of control returns here without a new launch.
            if (!obj.GetComponent<HCharacterController>().isCrtl) return;
            obj.GetComponent<HCharacterController>().jumpCount = 0;
            obj.GetComponent<HCharacterController>().ControllOFF();
        }

        // isCast stays false from the start of a launch until the idle reset 0.5 seconds after the
        // push.
        itemCollider.isCast = false;
        skeletonAnimation.GotoAndPlayByFrame("jump", 1);
        StartCoroutine(HTimer.InTimingPa(sprintT, (t) =>
        {
        }, () =>
        {
            if (rigid != null)
            {
                // The object is checked again because it may have been destroyed during the wait.
                if (obj != null && obj.CompareTag("Player"))
                {
                    obj.GetComponent<HCharacterController>().ControllON();
                    obj.GetComponent<HCharacterController>().animator.SetTrigger("jump");
                }

                AudioManager.Instance.PlayAudioClip("Audio_Spring");
                // Launch speed is sqrt(gravityScale × 2 × speed × 10.5): with gravityScale 1 and
                // the default speed 4 that is sqrt(84) ≈ 9.2.
                rigid.velocity = new Vector2(transform.up.normalized.x, transform.up.normalized.y) * Mathf.Sqrt(rigid.gravityScale * 2 * speed * 10.5f);
            }
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                skeletonAnimation.GotoAndPlayByFrame("idle", 0);
                itemCollider.isCast = true;
            }));
        }));
    }
}
