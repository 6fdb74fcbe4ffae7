/*
 * Makes a pickup key that acts once a player without a held item touches it. It registers itself
 * in that player's PlayerHaveItem, follows one unit above the player each frame and disables its
 * own collider. HoldOn undoes all of this and returns it to defaultPos, which SetPos and HoldOff
 * keep up to date.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyItem : TwinItem
{
    public SceneItemCollider itemCollider;

    public Transform Taget;

    AudioClip audioClip;

    Vector2 defaultPos;
    void Start()
    {
        itemCollider.SetTriggerEnterEvent(OnTrigger);
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }

    void Update()
    {
        if (Taget != null)
        {
            transform.position = Taget.transform.position + Vector3.up;
        }
    }

    public override void HoldOff()
    {
        base.HoldOff();
        defaultPos = mScenePos;
    }

    public override void OnCreate()
    {
    }

    public override void OnCreateEndAll()
    {
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        GetComponent<Collider2D>().enabled = false;
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        GetComponent<Collider2D>().enabled = true;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        SwitchOFF();
        // Reactivates the key because the paired door deactivates its twin when opened.
        gameObject.SetActive(true);
        SetPos(defaultPos, false);
        Taget = null;
    }

    void OnTrigger(GameObject obj)
    {
        // A key already following someone, or a player already holding an item, is ignored.
        if (obj.CompareTag("Player") && Taget == null && obj.GetComponent<PlayerHaveItem>().haveItem == null)
        {
            obj.GetComponent<PlayerHaveItem>().haveItem = this;
            Taget = obj.transform;
            SwitchON();
            AudioManager.Instance.PlayAudioClip(audioClip, mScenePos);
        }
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
        defaultPos = pos;
    }
}
