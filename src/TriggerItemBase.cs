/*
 * A switchable item that announces its on/off status to the edit mesh under a trigger ID. The ID
 * comes from the select_triggerid meta. Each switch broadcasts the new status, and creation by
 * drag or at the end of loading sends an off status first, so listeners start from false.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 接收一个触点信息

/// </summary>
public class TriggerItemBase:SceneItemBase, IItemTriggerListener
{
    public int TriggerID { get; set; }
    public bool Status { get; set; }

    protected override void  SwitchON()
    {
        base.SwitchON();
        this.Status = true;
        EditMesh.Instance.BroadCastTrigger(this.TriggerID, Status);
    }
    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        this.Status = false;
        EditMesh.Instance.BroadCastTrigger(this.TriggerID, Status);
    }
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue triggerIdValue = values.Find(v => v.tag == "select_triggerid");
        if (triggerIdValue != null)
        {
            // With no select_triggerid meta the ID keeps its previous value, which is 0 until
            // first set.
            TriggerID = int.Parse(triggerIdValue.value);
        }
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        EditMesh.Instance.SendCastTrigger(TriggerID, false);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        EditMesh.Instance.BroadCastTrigger(TriggerID, false);
        return true;
    }
}
