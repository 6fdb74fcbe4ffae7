/*
 * Switches itself on and off on a timer while not held, and turns a pointer one full circle per
 * phase. Update switches on once currentTime reaches startTime. It then restarts the clock at
 * -endTime and switches off once the clock passes zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemGaugeTrigger : TriggerItemBase {

    private float startTime = 1.0f;
    private float endTime = 1.0f;
    private float currentTime;

    public Transform point;
    public Sprite[] sprites;


    public SpriteRenderer spriteRenderer;

    protected override void UpdateParameter(List<MetaValue> values) {
        base.UpdateParameter(values);

        var startTimeValue = values.Find((v) => {
            return v.tag == "select_starttime";
        });

        if (startTimeValue != null) {
            startTime = float.Parse(startTimeValue.value);
        }

        var endTimeValue = values.Find((v) => {
            return v.tag == "select_endtime";
        });


        if (endTimeValue != null) {
            endTime = float.Parse(endTimeValue.value);
        }

    }



    private void Update() {
        if (!isHold) {
            currentTime += Time.deltaTime;
            if (currentTime >= startTime) {
                Switch(true);
                // With startTime 1 and endTime 2, the item is off for 1 s and switches on at 1 s
                // with currentTime at -2. It goes off about 2 s later, then comes back on 1 s
                // after that.
                currentTime = -endTime;
            }

            if (currentTime > 0) {
                if (isTrigger) {
                    Switch(false);
                }
            }


        }
    }

    /// <summary>
    /// 计时
    /// </summary>
    private void StartTiming() {

        StartCoroutine(HTimer.InTimingPa(startTime, (t1) => {

            // 360/startTime degrees per second makes one full turn per startTime phase, then one
            // per endTime phase, repeating.
            point.transform.Rotate(Vector3.back, 360 / startTime * Time.deltaTime);
        }, () => {
            StartCoroutine(HTimer.InTimingPa(endTime, (t2) => {
                point.transform.Rotate(Vector3.back, 360 / endTime * Time.deltaTime);

            }, () => {
                StartTiming();
            }));



        }));
    }






    public override void HoldOff() {
        base.HoldOff();
        point.rotation = Quaternion.identity;
        currentTime = 0;
        StartTiming();

    }

    public override void HoldOn() {
        base.HoldOn();
        point.rotation = Quaternion.identity;
        currentTime = 0;
        StopAllCoroutines();
        // Reaches SwitchOFF only if the trigger was on.
        Switch(false);

    }
    protected override void SwitchOFF() {
        base.SwitchOFF();
        spriteRenderer.sprite = sprites[0];


    }

    protected override void SwitchON() {
        base.SwitchON();
        spriteRenderer.sprite = sprites[1];


    }





}
