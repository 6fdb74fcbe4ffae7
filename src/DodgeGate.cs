using UnityEngine;

/// <summary>
/// The gate of a paired plate or lever: placed with its switch one cell to its left (the switch's view
/// switchId), it opens when its twin switches it on and closes when off, with its sound.
/// </summary>
public class DodgeGate : TwinItem
{
    public Animator anim_Door;
    public string switchId;
    private AudioClip audioClip;

    protected override void Init()
    {
        base.Init();
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath, string.Empty);
    }

    public void PlayAudio()
    {
        AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        anim_Door.Play("shimenOpen");
        anim_Door.Update(0);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        anim_Door.Play("shimenClose");
        anim_Door.Update(0);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Vector2 pos = mScenePos + Vector2.left;
        MeshItem cell = EditMesh.Instance.FindMeshItem(pos);
        if (cell == null || cell.status != MeshItemStatus.Free)
        {
            EditMesh.Instance.RemoveSceneItem(this);
            return false;
        }
        TwinItem item = Instantiate(Resources.Load<GameObject>(switchId)).GetComponent<TwinItem>();
        item.number = number;
        item.tipColor = tipColor;
        otherTwinItem = item;
        item.otherTwinItem = this;
        item.SetPos(pos);
        EditMesh.Instance.PutSceneItem(item);
        return true;
    }
}
