/*
 * Spins rotateObj while the scene runs: HoldOff starts the rotation, and HoldOn stops it and
 * restores the identity rotation. The direction and speed metas scale the spin.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateWoodItem : SceneItemBase {

    public GameObject rotateObj;
    private int rotateDirection = 1;
    private int speed = 1;
    private bool isRotate;

    private void Update() {
        if (isRotate) {
            // Turns at speed*30 degrees per second about Vector3.back times direction; for
            // example, speed 2 and direction -1 give 60 degrees per second about Vector3.forward.
            rotateObj.transform.Rotate(Vector3.back * rotateDirection, speed * 30 * Time.deltaTime);
        }

    }

    protected override void Init() {
        base.Init();
    }

    public override void HoldOff() {
        base.HoldOff();
        isRotate = true;
    }

    public override void HoldOn() {
        base.HoldOn();
        rotateObj.transform.rotation = Quaternion.identity;
        isRotate = false;
    }





    public override void OnCreate() {
        base.OnCreate();
    }





    protected override void UpdateParameter(List<MetaValue> values) {
        base.UpdateParameter(values);
        var directionValue = values.Find(v1 => {
            return v1.tag == "toggle_direction";
        });
        if (directionValue != null) {
            rotateDirection = int.Parse(directionValue.value);
        }

        var speedValue = values.Find(v1 => {
            return v1.tag == "toggle_speed";
        });
        if (speedValue != null) {
            speed = int.Parse(speedValue.value);
        }
    }

}
