/*
 * A lever that flips its state whenever something enters its trigger and rotates 90 degrees each
 * way. It passes the new state to a linked partner and plays that partner's sound.
 */
using UnityEngine;

/// <summary>
/// 门
/// </summary>
public class SwitchOneItem : TwinItem
{
    public Transform gan;

    public SceneItemCollider mCollider;

    bool isSwitch = false;

    public Animator animator_flower;

    bool isPlay = true;
    // Start is called before the first frame update
    void Start()
    {

        mCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
    }

    private void OnTriggerOtherEnter(GameObject other)
    {
        // isPlay lets at most one flip through per 0.6 seconds, so repeated entries within that
        // window are ignored.
        if (isPlay)
        {
            isPlay = false;
            Switch(!isTrigger);
            StartCoroutine(HTimer.Timing(0.6f, () =>
            {
                isPlay = true;
            }));
        }


    }

    void OnTriggerOtherExit(GameObject other)
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        isSwitch = false;
        isPlay = true;
    }


    public override void HoldOn()
    {
        base.HoldOn();
        // Holding resets the lever to off and clears the cooldown.
        Switch(false);
        isPlay = true;
    }
    protected override void SwitchOFF()
    {
        base.SwitchOFF();

        this.gan.transform.Rotate(Vector3.forward, 90f, Space.Self);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        this.gan.transform.Rotate(Vector3.back, 90f, Space.Self);
    }

    public override void Switch(bool b)
    {
        base.Switch(b);
        // Unity's bool conversion also treats a destroyed partner as absent.
        if (otherTwinItem)
        {
            otherTwinItem.Switch(b);
            (otherTwinItem as DodgeGate).PlayAudio();
        }
    }
}
