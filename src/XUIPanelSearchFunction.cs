/*
 * Drives the level search popup. A toggle picks name search (index 0) or ID search (index 1) and
 * sets the input's content type. Confirm validates the input and posts search_level, and a hit
 * fills the all-levels list, switches the visible list and closes the popup. The same toggle index
 * decides both the check and the request payload, so the two stay in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelSearchFunction : MonoBehaviour
{
    /// <summary>
    /// Leaves only goAllList active of the four list objects. It runs only once a search result has
    /// arrived, so a failed search keeps the current list visible.
    /// </summary>
    private void GoSwitch()
    {
        goRecommendedLevels.SetActive(false);
        goAllList.SetActive(true);
        goAttentionList.SetActive(false);
        goShareList.SetActive(false);
    }
    public Button buttonRetrun;
    public Button buttonConfirm;
    public UIToggleRoot uIToggleRoot;
    public InputField inputFieldContent;
    public UIListView uIListViewAll;
    [SerializeField] private GameObject goRecommendedLevels;
    [SerializeField] private GameObject goAllList;
    [SerializeField] private GameObject goAttentionList;
    [SerializeField] private GameObject goShareList;
    private void Start()
    {
        buttonRetrun.onClick.AddListener(ButtonRetrunListener);
        buttonConfirm.onClick.AddListener(() =>
        {
            StartSearchFunction();
        });

        // The input type follows the toggle so an ID search takes only digits and a minus; what
        // int.Parse below cannot read is stopped in StartSearchFunction.
        uIToggleRoot.SetToggleSelect((index) =>
        {
            if (index == 0)
            {
                //文本模式
                inputFieldContent.contentType = InputField.ContentType.Standard;
            }
            if (index == 1)
            {
                //整数
                inputFieldContent.contentType = InputField.ContentType.IntegerNumber;
            }
        });
    }
    private void StartSearchFunction()
    {
        // Empty input, or in ID mode no whole number (a name typed before the switch, a lone minus,
        // too many digits), is stopped here, before any request, with a hint that fits the mode.
        if (uIToggleRoot.GetSelectIndex() == 0 && inputFieldContent.text == string.Empty)
        {
            UITipsWindow.Instance.ShowDialog("请输入关卡名字", true);
            return;
        }
        if (uIToggleRoot.GetSelectIndex() == 1 && !int.TryParse(inputFieldContent.text, out _))
        {
            UITipsWindow.Instance.ShowDialog("请输入关卡ID", true);
            return;
        }
       UITipsWindow.Instance.ShowDialogLoading($"loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("search_level"), (b) =>
        {
            List<XUserLevelVo> levelVos = new List<XUserLevelVo>();
            // A leading int of 0 means no match, and the panel, list and input are then left as
            // they were.
            int StateCode = MessageData.CreateMessage(b).GetInt();

            if (StateCode == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有查询到此关卡", true);
                return;
            }

            uIListViewAll.DestroyAllItems();

            GoSwitch();//切换面板放在请求数据成功处

            // A fresh message is built from the same bytes for the list, apart from the one whose
            // first int was read as the status.
            MessageData.CreateMessage(b).Pakcet2Object(levelVos);
            //切换列表则需要归零
            XUIPanelChallengeMode.Instance.uIToggleRootTitleBar.SetToggleIndex(5);
            XUIPanelChallengeMode.Instance.uIToggleRootScreen.SetToggleIndex(0);

            for (int i = 0; i < levelVos.Count; i++)
            {
                // Items are numbered from 1, so the first result gets rank 1.
                uIListViewAll.AddItem<XUILoadItem>().setInfo(levelVos[i], uIListViewAll, i + 1);
            }

            UITipsWindow.Instance.Shut();

            // Closing after a hit also empties the input.
            ButtonRetrunListener();
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog("搜索关卡失败", true);
        }, () =>
        {
            MessageData messageData = new MessageData();

            // Name search sends 0, user id, 1, name; ID search sends 1, user id, parsed id, empty
            // string. Example: ID "42" sends 1, user id, 42, "".
            if (uIToggleRoot.GetSelectIndex() == 0)
            {
                messageData.AddInt(0);
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(1);
                messageData.AddString(inputFieldContent.text);
            }
            else if (uIToggleRoot.GetSelectIndex() == 1)
            {
                messageData.AddInt(1);
                messageData.AddInt(XUserInfoManager.XUserInfo.id);
                messageData.AddInt(int.Parse(inputFieldContent.text));
                messageData.AddString(string.Empty);
            }  
            return messageData;
        });
       
    }
    /// <summary>
    /// Hides the popup and clears the input, so the next open starts blank.
    /// </summary>
    private void ButtonRetrunListener()
    {
        gameObject.SetActive(false);
        inputFieldContent.text = string.Empty;
    }
}
