/*
 * Implements a locked door paired with a key through TwinItem. When dragged into the editor grid,
 * it places a key prefab in the free cell just left of itself, linking both with the same number
 * and tip colour. If that cell is taken or missing, it removes itself instead. In play, a player
 * colliding while holding an item with the door's number opens it, hides the key and empties the
 * player's hand.
 */
using UnityEngine;
using UnityEngine.Events;

public class LockDoorItem : TwinItem
{
    public SceneItemCollider itemCollider;
    public SpriteRenderer spriterenderer;
    public GameObject[] sprites;
    public Animator anim_lockDoor;
    public GameObject door;

    AudioClip audioClip;
    void Start()
    {
        itemCollider.SetCollisonEnterEvent(OnTrigger);
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }

    void Update()
    {
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        anim_lockDoor.SetTrigger("open");
        // The key is the twin created in OnDragCreate, so hiding it removes the key that was
        // following the player.
        otherTwinItem.gameObject.SetActive(false);
        AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    public override void HoldOn()
    {
        base.HoldOn();

        anim_lockDoor.Play("KeyDoorClose");
        // Evaluating the animator with zero time applies the closed pose at once instead of on the
        // next animator update.
        anim_lockDoor.Update(0);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Vector2 pos = mScenePos + Vector2.left;
        var item = UIEditController.Instance.editMesh.FindMeshItem(pos);
        // A missing or occupied cell cancels placement, deselects the door and returns false.
        if (item != null && item.status == MeshItemStatus.Free)
        {
            var keyItem = Instantiate(Resources.Load("1017") as GameObject).GetComponent<TwinItem>();
            keyItem.number = number;
            otherTwinItem = keyItem;
            keyItem.otherTwinItem = this;
            keyItem.SetPos(pos);
            keyItem.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(keyItem.ID);
            keyItem.tipColor = tipColor;
            UIEditController.Instance.editMesh.PutSceneItem(keyItem);
        }
        else
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            SceneEditController.Instance.CancleSelectItem();
            return false;
        }
        return true;
    }

    void OnTrigger(GameObject obj)
    {
        if (obj.CompareTag("Player") && obj.GetComponent<PlayerHaveItem>().haveItem != null)
        {
            if (obj.GetComponent<PlayerHaveItem>().haveItem.number == number)
            {
                SwitchON();
                obj.GetComponent<PlayerHaveItem>().haveItem = null;
            }
        }
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
    }
}
