/*
 * A door linked to a twin item that plays its open animation when switched on and its close
 * animation when switched off. Destroying it also destroys the linked twin.
 */
using UnityEngine;

public class SceneItemIronDoor : TwinItem {

    public Animator gameObjectDoor;
    public Vector3 startPos, endPos;
    protected override void Init() {
        base.Init();
        isTrigger = true;
    }

    public override void HoldOff() {
        base.HoldOff();
        // Setting isTrigger true first means Switch(false) sees a change, so SwitchOFF runs and
        // the close animation plays.
        isTrigger = true;
        base.Switch(false);


    }

    public override void HoldOn() {
        base.HoldOn();
        isTrigger = true;
        base.Switch(false);

    }

    protected override void SwitchOFF() {
        base.SwitchOFF();
        gameObjectDoor.Play("ironDoorClose");
        Debug.Log(metaKey + "------");


    }

    protected override void SwitchON() {
        base.SwitchON();
        Debug.Log(metaKey + "++++++");
        gameObjectDoor.Play("ironDoorOpen");

    }
    public override void DestroyItem() {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);
        if (otherTwinItem != null) {
            otherTwinItem.DestroyItem();
        }
    }




}
