/*
 * A pressure switch whose button sinks while something stays in its trigger and rises when it
 * leaves, passing each state on to a linked partner. Init records the button's rest position and
 * hooks the stay and exit callbacks. SwitchON and SwitchOFF then offset the button from that rest
 * position.
 */
using UnityEngine;

/// <summary>
/// 简单开关
/// </summary>
public class SwitchItem : TwinItem
{
    public GameObject mButton;
    public float mbuttonOffsetY;
    public SceneItemCollider sceneItemCollider;
    private bool isTriggerStay;

    public float offsetY = 0.15f;

    Vector3 startPos;

    bool isMoveOn = true;
    bool isMoveOff = true;

    // Update is called once per frame
    void Update()
    {

    }

    void OnTrigger(GameObject obj)
    {
        this.Switch(true);
        // Each stay re-arms the one-shot exit sound.
        isTriggerStay = false;
    }

    void OnTriggerOver(GameObject obj)
    {
        this.Switch(false);
        // When the partner is a DodgeGate, its sound plays on the first exit after a stay and not
        // on later exits.
        if (!isTriggerStay && otherTwinItem is DodgeGate)
        {
            isTriggerStay = true;
            (otherTwinItem as DodgeGate).PlayAudio();
        }
    }

    public override void Switch(bool b)
    {
        base.Switch(b);
        // Forwarding is skipped when there is no partner, in SwitchON and SwitchOFF too.
        if (otherTwinItem != null && isMoveOn)
        {
            otherTwinItem.Switch(b);
        }
    }

    protected override void Init()
    {
        startPos = mButton.transform.localPosition;
        base.Init();
        if (sceneItemCollider != null)
        {
            sceneItemCollider.SetTriggerStayEvent(OnTrigger);
            sceneItemCollider.SetTriggerExitEvent(OnTriggerOver);
        }
    }

    protected override void SwitchON()
    {
        if (otherTwinItem != null) otherTwinItem.Switch(true);
        // When pressed, the button sits offsetY (0.15 by default) below its rest position.
        mButton.transform.localPosition = startPos + new Vector3(0, -offsetY, 0);
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }
    protected override void SwitchOFF()
    {
        if (otherTwinItem != null) otherTwinItem.Switch(false);
        mButton.transform.localPosition = startPos;
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);

    }
}
