/*
 * Shows a reward popup. Each display plays the award sound and adds one XAwardItem for the passed
 * AwardItem, while Update spins a coin. Closing clears the list, shuts the panel and calls
 * XUIPanelAchievement.AllGetAward, which claims the next pending achievement during claim-all.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelReceiveAward : UIPanelExtension
{
    public static XUIPanelReceiveAward instance;
    /// <summary>
    /// 转动的金币
    /// </summary>
    public Transform transformOne;
    /// <summary>
    /// Degrees per frame around the z axis, so the spin depends on frame rate; at 60 fps that is 6
    /// degrees a second.
    /// </summary>
    private float speed = 0.1f;
    /// <summary>
    /// 关闭（点）
    /// </summary>
    public Button buttonClose;

    /// <summary>
    /// 内容列表
    /// </summary>
    public UIListView uIListView;
    /// <summary>
    /// 奖励物品
    /// </summary>
    private AwardItem awardItem;

    void Awake()
    {
        instance = this;
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonClose.onClick.AddListener(() => {
            // Cleared on close so the next display starts with only its own reward.
            uIListView.ClearItems();
            BasePanel.Shut();
            XUIPanelAchievement.Instance.AllGetAward();
           
        });
       
    }

    /// <summary>
    ///更新每一帧道。
    /// </summary>
    void Update()
    {
        transformOne.Rotate(Vector3.forward * speed);
    }
    /// <summary>
    /// 面板显示展示instance
    /// </summary>
    /// <param name="data">Data.</param>
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
      
        AudioManager.Instance.PlayAudioClip("Audio-Award");
        // data must be an AwardItem, or the cast throws InvalidCastException.
        awardItem = (AwardItem)data;
        uIListView.AddItem<XAwardItem>().SetInfo(awardItem);
        
    }

}
