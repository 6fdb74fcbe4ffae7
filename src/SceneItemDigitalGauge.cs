/*
 * A countdown display that counts while its receive channel has it switched on. When a count ends,
 * it flips Status, broadcasts Status on TriggerID and greys the sprite while Status is true. It
 * then either restarts (handle 1) or stays finished until HoldOn or HoldOff resets it. Switching
 * off stops the timer but keeps currentcount, so the next start continues from the last shown
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemDigitalGauge : ReceiverItemBase, IItemTriggerListener {

    private float countdown = 10f;

    public TextMesh textMesh;
    private float currentcount;
    private int handle;  //设置机关的计数类型，0：单次完成，1：重复循环计时
    public SpriteRenderer srenderer;
    public int TriggerID {
        get;
        set;
    }

    public bool Status {
        get;
        set;
    }

    bool isCompleted;

    public override void HoldOff() {
        base.HoldOff();
        textMesh.text = countdown + string.Empty;
        currentcount = countdown;
        isCompleted = false;
        Status = false;
        srenderer.color = Color.white;
        StopAllCoroutines();
    }

    public override void HoldOn() {
        base.HoldOn();
        textMesh.text = countdown + string.Empty;
        currentcount = countdown;
        isCompleted = false;
        Status = false;
        srenderer.color = Color.white;
        StopAllCoroutines();

    }

    protected override void UpdateParameter(List<MetaValue> values) {
        base.UpdateParameter(values);

        var triggerIdValue = values.Find((v) => {
            return v.tag == "select_triggerid";
        });

        if (triggerIdValue != null) {
            TriggerID = int.Parse(triggerIdValue.value);
        }

        var timeValue = values.Find((v) => {
            return v.tag == "select_time";
        });

        if (timeValue != null) {
            // A new time also resets the display and the remaining count.
            countdown = float.Parse(timeValue.value);
            textMesh.text = countdown + string.Empty;
            currentcount = countdown;

        }

        var handleValue = values.Find((v) => {
            return v.tag == "choice_handle";
        });

        if (handleValue != null) {
            handle = int.Parse(handleValue.value);
        }

    }

    protected override void Init() {
        base.Init();

    }



    protected override void SwitchON() {
        base.SwitchON();
        Debug.Log("开始计时");
        // isCompleted blocks restarts once a single-run count has finished.
        if (!isCompleted) {
            CountDown();
        }



    }
    protected override void SwitchOFF() {
        base.SwitchOFF();
        StopAllCoroutines();
    }

    private void CountDown() {
        StopAllCoroutines();
        // Starts from currentcount, not countdown; each tick writes its value to the text and to
        // currentcount.
        StartCoroutine(HTimer.IntervalTiming(currentcount, 1.0f, (t) => {
            textMesh.text = t + string.Empty;
            currentcount = t;
        }, () => {
            CountDownCompleted();
        }));
    }

    private void CountDownCompleted() {

        // Status toggles on each completion, so with handle 1 the broadcast value alternates
        // between true and false every cycle.
        Status = !Status;
        currentcount = countdown;


        EditMesh.Instance.BroadCastTrigger(TriggerID, Status);
        Debug.Log("计时结束" + handle);
        srenderer.color = Status ? Color.gray : Color.white;

        if (handle == 1) {
            CountDown();

        }
        else {
            isCompleted = true;
        }
    }

    public override void OnCreateEndAll() {
        base.OnCreateEndAll();
        // Both creation paths send false on TriggerID.
        EditMesh.Instance.SendCastTrigger(TriggerID, false);
    }

    public override bool OnDragCreate() {
        base.OnDragCreate();
        EditMesh.Instance.BroadCastTrigger(TriggerID, false);
        return true;
    }

}
