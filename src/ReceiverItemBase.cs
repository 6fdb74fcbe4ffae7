/*
 * Base class for items driven by a receive channel. ReceiveMessage hands its value to Switch.
 * Editor metas choose the channel ID and the ReceiveStatus rule. Applying the status meta, and
 * entering HoldOn, both send the mesh a false trigger for ReceiveID.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReceiverItemBase : SceneItemBase, IItemReceiverListener {
    public int receiveID;
    public ReceiveStatus receiveStatus;
    public int ReceiveID {
        get {
            return receiveID;
        }

        set {
            receiveID = value;
        }
    }

    public ReceiveStatus ReceiveStatus {
        get {
            return receiveStatus;
        }

        set {
            receiveStatus = value;
        }
    }

    public void ReceiveMessage(int ReceiveID, bool value) {
        Switch(value);
    }

    protected override void UpdateParameter(List<MetaValue> values) {
        base.UpdateParameter(values);
        MetaValue receiveIdValue = values.Find((v) => {
            return v.tag == "select_receiveid";
        });
        if (receiveIdValue != null) {
            // int.Parse throws a FormatException on a non-numeric value.
            ReceiveID = int.Parse(receiveIdValue.value);
        }
        MetaValue receiveStatusValue = values.Find((v) => {
            return v.tag == "choice_receivestatus";
        });

        if (receiveStatusValue != null) {
            // Values 0 to 5 map in order to AllActive, AnyActive, SingleActive, SingleUnactive,
            // AllUnactive and AnyUnactive. Any other number leaves the status unchanged, but the
            // trigger below is still sent.
            switch (int.Parse(receiveStatusValue.value)) {
                case 0:
                    this.ReceiveStatus = global::ReceiveStatus.AllActive;
                    break;
                case 1:
                    this.ReceiveStatus = global::ReceiveStatus.AnyActive;
                    break;
                case 2:
                    this.ReceiveStatus = global::ReceiveStatus.SingleActive;
                    break;
                case 3:
                    this.ReceiveStatus = global::ReceiveStatus.SingleUnactive;
                    break;
                case 4:
                    this.ReceiveStatus = global::ReceiveStatus.AllUnactive;
                    break;
                case 5:
                    this.ReceiveStatus = global::ReceiveStatus.AnyUnactive;
                    break;
            }
            // Uses ReceiveID as already updated above when its meta was present.
            EditMesh.Instance.SendCastTrigger(ReceiveID, false);

        }


    }

    public override void HoldOn() {
        base.HoldOn();
        EditMesh.Instance.SendCastTrigger(ReceiveID, false);

    }

    public override bool OnDragCreate() {
        return base.OnDragCreate();
    }









}
