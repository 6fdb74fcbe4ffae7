/*
 * Runs a laser emitter whose delay, cycle times and reach come from editor sliders. HoldOff arms
 * it and, after startTime seconds, sets delayed and activates the kill collider. From then on,
 * Update raycasts every frame along the item's down axis, stretches two particle systems to the
 * beam length and moves the third to the beam end. A player hit while the collider is active is
 * killed. Cycle alternates the collider off and on with chained timers, and HoldOn stops all
 * coroutines and resets every flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserItem : SceneItemBase
{
    public GameObject lineCollier;
    public Transform linePos;
    public ParticleSystem[] partucles;

    private float rayLenght = 2f;

    private float startTime;

    private float intervalTime;

    private float currentIntervalTime;

    private float currentTriggerTime;

    private float triggerTime;

    private bool isTrun = true;

    private bool isCast;

    private bool delayed;

    void Start()
    {
    }

    void Update()
    {
        if (isCast && delayed)
        {
            RaycastHit2D hit2D = Physics2D.Raycast(linePos.position, -transform.up, rayLenght, 7424);
            // A ray that hits nothing returns a zero point, so that case draws the beam at full
            // length.
            if (hit2D.point == Vector2.zero)
            {
                // With rayLenght 2 the end lies 2.16 units along -up from linePos, and both beam
                // scales become 0.43 × 2.16 ≈ 0.93.
                Vector3 beamEnd = (-transform.up.normalized) * (rayLenght + 0.16f) + linePos.position;

                partucles[0].transform.localScale = new Vector3(0.43f * Vector3.Distance(linePos.position, beamEnd), 1, 1);
                partucles[1].transform.localScale = new Vector3(0.43f * Vector3.Distance(linePos.position, beamEnd), 1, 1);
                partucles[2].transform.position = beamEnd;
            }
            else
            {
                if (lineCollier.gameObject.activeSelf)
                {
                    if (hit2D.collider.gameObject.CompareTag("Player"))
                    {
                        OnTriggerPlayer(hit2D.collider.gameObject);
                    }
                }
                partucles[0].transform.localScale = new Vector3(0.43f * Vector3.Distance(linePos.position, hit2D.point), 1, 1);
                partucles[1].transform.localScale = new Vector3(0.43f * Vector3.Distance(linePos.position, hit2D.point), 1, 1);
                partucles[2].transform.position = hit2D.point;
            }

            // A zero interval or trigger time, including the option text parsed as 0 in
            // UpdateParameter, leaves the collider on with no cycling.
            if (intervalTime == 0 || triggerTime == 0)
                return;

            Cycle(!isTrun);
        }
    }

    /// <summary>
    /// The assignment inside the condition makes the body run only when status is false, which
    /// Update passes while isTrun is true.
    /// </summary>
    void Cycle(bool status)
    {
        if (isTrun = !status)
        {
            isTrun = status;
            // Trace from isTrun true: Update passes false, the body runs and isTrun becomes false,
            // so later calls with true skip it. After triggerTime the collider goes off, after
            // intervalTime it comes back on, and isTrun returns to true, letting the next cycle
            // start.
            StartCoroutine(HTimer.Timing(triggerTime, () =>
            {
                lineCollier.gameObject.SetActive(false);
                StartCoroutine(HTimer.Timing(intervalTime, () =>
                {
                    lineCollier.gameObject.SetActive(true);
                    isTrun = !status;

                }, () => isCast == false));
            }, () => isCast == false));
        }
    }

    public override void HoldOff()
    {
        base.HoldOff();
        delayed = false;
        isCast = true;

        StartCoroutine(HTimer.Timing(startTime, () =>
        {
            // Checked again because HoldOn may have cleared isCast during the delay.
            if (isCast)
            {
                delayed = true;
                lineCollier.SetActive(true);
            }
        }, () => isCast == false));
    }

    public override void HoldOn()
    {
        base.HoldOn();
        StopAllCoroutines();
        isTrun = true;
        lineCollier.gameObject.SetActive(false);
        isCast = false;
        delayed = false;
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue delayedMeta = values.Find((v1) => { return v1.tag == "slider_delayed"; });
        if (delayedMeta != null)
        {
            startTime = float.Parse(delayedMeta.value);
        }
        MetaValue intervalMeta = values.Find((v1) => { return v1.tag == "slider_interval"; });
        if (intervalMeta != null)
        {
            intervalTime = float.Parse(intervalMeta.value);
        }
        MetaValue distanceMeta = values.Find((v1) => { return v1.tag == "slider_distance"; });
        if (distanceMeta != null)
        {
            rayLenght = float.Parse(distanceMeta.value);
        }
        MetaValue triggerMeta = values.Find((v1) => { return v1.tag == "slider_trigger"; });
        if (triggerMeta != null)
        {
            // One option text stands for 0 instead of a number, which Update treats as no cycling.
            triggerTime = float.Parse(triggerMeta.value == "永久" ? "0" : triggerMeta.value);
        }
    }

    public void OnTriggerPlayer(GameObject player)
    {
        player.GetComponent<CharacterBase>().PlayerDead();
    }
}
