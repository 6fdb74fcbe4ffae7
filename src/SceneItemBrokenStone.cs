/*
 * A breakable stone that is hidden while switched on and shown while switched off; entering or
 * leaving hold forces it off.
 */
using UnityEngine;

public class SceneItemBrokenStone : SceneItemBase {


    protected override void Init() {
        base.Init();

    }

    public override void HoldOff() {
        base.HoldOff();
        base.Switch(false);
    }


    public override void HoldOn() {
        base.HoldOn();
        base.Switch(false);
    }
    protected override void SwitchOFF() {
        base.SwitchOFF();
        gameObject.SetActive(true);

    }

    protected override void SwitchON() {
        base.SwitchON();
        gameObject.SetActive(false);
    }


}
