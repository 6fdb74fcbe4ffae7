/*
 * A checkpoint that becomes the single active rebirth point when a Player-tagged object touches
 * it. Other items with the same ID at other positions are deactivated first. This item then
 * registers itself with CharacterManager as the player life-cycle listener and plays its
 * activation animation and sound. When asked to revive a character, it freezes control, sets the
 * idle clip, moves the character onto the checkpoint, closes the tips window and resets the
 * player.
 */
using UnityEngine;

public class ReBirthItem : SceneItemBase, IPlayerLifeCycleListener {


    public SceneItemCollider itemcollider;
    private bool isAcitve;
    AudioClip audioClip;
    public HSkeletonAnimation hSkeletonAnimation;
    public Spine.Unity.SkeletonAnimation skeletonAnimation;
    public bool IsAcitve {
        get {
            return isAcitve;
        }

        set {
            if (value) {
                CharacterManager.Instance.SetPlayerLifeCycleListner(this);

                hSkeletonAnimation.GotoAndPlayByFrame("active", 1, 0);
                skeletonAnimation.state.AddAnimation(0, "idle", true, 0);
                AudioManager.Instance.PlayAudioClip(audioClip);


            }
            else {
                CharacterManager.Instance.SetPlayerLifeCycleListner(null);
                hSkeletonAnimation.GotoAndPlayByFrame("inactive", 0, 0);

            }
            isAcitve = value;
        }
    }



    protected override void Init() {
        base.Init();
        itemcollider.SetTriggerEnterEvent((g) => {
            if (g.CompareTag("Player")) {
                if (!isAcitve) {
                    var otherItems = EditMesh.Instance.GetAllSceneItem().FindAll((v) => {
                        return v.ID == ID && v.mScenePos != mScenePos;
                    });
                    // The others are deactivated before this one activates, because each
                    // deactivation sets the listener to null and would otherwise undo the
                    // registration that follows.
                    for (int i = 0; i < otherItems.Count; i++) {
                        (otherItems[i] as ReBirthItem).IsAcitve = false;

                    }
                    IsAcitve = true;
                }



            }
        });

        audioClip = AssetManager.Instance.LoadAudioClip("Audio-resurgence-sound", string.Empty);
    }

    public override void Switch(bool b) {
        base.Switch(b);
    }

    public override void HoldOff() {
        base.HoldOff();


    }

    public override void HoldOn() {
        base.HoldOn();
        // Going back to hold also unregisters this item as the listener.
        IsAcitve = false;

    }

    public void OnPlayerDead() {

    }

    public bool OnCheckPlayerRebirth(CharacterBase character) {
        character.mHContoller.ControlFrostON();
        character.mHContoller.ChangeAnimatorClip("idle");
        character.transform.position = transform.position;
        UITipsWindow.Instance.Shut();
        character.PlayerReset();
        return true;

    }
}
