/*
 * Main panel extension. On creation it wires the lock, avatar and settings buttons, then fills in
 * the player's name and avatar from XUserInfoManager. The same refresh step unlocks the challenge
 * button once officialNum reaches 2.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainExtension : UIPanelExtension
{

    public Text textName;
    public Button buttonLock;
    public Button buttonChallenge;
    public Button buttonSetting;
    public GameObject imgLock;

    public Image avatar;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        // The locked-mode button only shows a notice, and its confirm callback is empty.
        buttonLock.onClick.AddListener(delegate ()
        {
            UITipsWindow.Instance.ShowDialog("您需要完成冒险模式新手关卡后才可解锁此模式", () =>
            {

            }, string.Empty);


        });

        // The listener goes on the Button found on the avatar or one of its parents. It opens the
        // self-information panel with -1 as its data.
        avatar.GetComponentInParent<Button>().onClick.AddListener(delegate
        {
            BasePanel.windowParent.GetChildPanelExtension<UIPanelSelfInfomation>().BasePanel.Display(-1);
        });


        buttonSetting.onClick.AddListener(delegate
        {
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelSetting>().BasePanel.Display();
        });

        // Sets the name, avatar and lock state right after the listeners are wired.
        OnPanelRefersh();
    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
    }

    public override void OnPanelRefersh()
    {

        var playerName = XUserInfoManager.XUserInfo.username;
        // The head field is a numeric string used as an index into avatars. The avatar name is
        // both the sprite key and the file name under Texture/2019/UI/.
        var playerAvatar = XUserInfoManager.avatars[LuaUtils.StringToInt(XUserInfoManager.XUserInfo.head)];
        textName.text = playerName;
        avatar.sprite = AssetManager.Instance.LoadSprite(playerAvatar, $"Texture/2019/UI/{playerAvatar}");

        var officialNum = XUserInfoManager.XUserInfo.officialNum;

        Debug.Log("名字：" + XUserInfoManager.XUserInfo.username);
        Debug.Log(officialNum);

        // Example: officialNum 2 enables buttonChallenge and hides imgLock. At 1, nothing here
        // changes either of them.
        if (officialNum >= 2)
        {
            buttonChallenge.interactable = true;
            imgLock.SetActive(false);
        }
    }
}
