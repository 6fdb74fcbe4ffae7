/*
 * Shows a reward popup with a coin spinning each frame and the award sound on display. Closing
 * shuts it and, when XMainScenes reports a new user, displays the novice guide panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelWeiXinAward : UIPanelExtension
{
    public Transform transformOne;
    /// <summary>
    /// Degrees per frame around the z axis, the same spin rate as the other reward popup.
    /// </summary>
    private float speed = 0.1f;


    public Button buttonClose;

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        buttonClose.onClick.AddListener(() => {


            BasePanel.Shut();

            // Checked after Shut, so the guide panel opens once this popup is closed.
            if (XMainScenes.Instance.isNewUser)
            {
                Debug.Log(1111);
                HWindowManager.Instance.
                    GetWindow("Canvas_newMain").
                    GetChildPanelExtension<XUIPanelNoviceGuide>().
                    BasePanel.Display();
            }
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        AudioManager.Instance.PlayAudioClip("Audio-Award");
       
    }
    /// <summary>
    ///更新每一帧道。
    /// </summary>
    void Update()
    {
        transformOne.Rotate(Vector3.forward * speed);
    }
}
