/*
 * A windmill whose rotating parts turn only while it is not held, with direction and speed taken
 * from metas. UpdateParameter expects at least two rotate items and keeps them turning opposite
 * ways.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 风车
/// </summary>
public class WhellItem : SceneItemBase
{
    public HRotateItem[] rotateItems;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 设计师回调
    public override void HoldOff()
    {
        base.HoldOff();
        for (int i = 0; i < rotateItems.Length; i++)
        {
            rotateItems[i].IsTrun = true;
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        for (int i = 0; i < rotateItems.Length; i++)
        {
            rotateItems[i].IsTrun = false;
        }

    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        Debug.Log("你好");
        base.UpdateParameter(values);
        MetaValue directionValue = values.Find(v1 => v1.tag == "toggle_direction");
        if (directionValue != null)
        {
            // The two parts spin opposite ways, so a direction of 1 gives the first axis a z of -1
            // and the second a z of 1.
            rotateItems[0].axis.z = -float.Parse(directionValue.value);
            rotateItems[1].axis.z = -rotateItems[0].axis.z;

        }
        MetaValue speedValue = values.Find(v1 => v1.tag == "toggle_speed");
        if (speedValue != null)
        {
            rotateItems[1].speed = float.Parse(speedValue.value);
            // The first part turns at half the second's speed; for example, a speed of 4 gives 4
            // and 2.
            rotateItems[0].speed = rotateItems[1].speed / 2;
        }



    }



    #endregion
}
