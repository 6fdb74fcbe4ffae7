/*
 * Shows the player's current avatar and picture frame and lists the frames the player owns. The
 * frames are the ItemTables rows with ItemType 3, loaded once at creation. The player's head
 * string holds an avatar index and, after a comma, a frame picture name. Each display decodes that
 * string, then asks the server for the player's goods and adds one row per table frame whose id
 * appears among them.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPictureFrame : UIPanelExtension
{
    /// <summary>
    /// 实例
    /// </summary>
    public static XUIPictureFrame Instance;

    [SerializeField]
    private UIListView uIListView_PictureFrame;

    [SerializeField]
    private Button buttonClose;

    [SerializeField]
    private Image imageUserHead;
    public Image imagePictureFrame;
    public UIText uITextName;
    public Button buttonUse;
    public UIText uITextUseTime;
    public UIText uITextContent;

    /// <summary>
    /// 头像
    /// </summary>
    private string[] avatars = new string[]
       {
            "ui_avatar1",
            "ui_avatar2",
            "ui_avatar3",
            "ui_avatar4",
            "ui_avatar5",
            "ui_avatar6"
       };

    private List<ItemTables> pictureFrameItems = new List<ItemTables>();
    private List<ItemTables> itemTables = new List<ItemTables>();

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonClose.onClick.AddListener(()=> {
            BasePanel.Shut();
        });
        Instance = this;
        // The frames are loaded only while the list is still empty, so the table is not re-read or
        // re-filtered afterwards.
        if (pictureFrameItems.Count == 0)
        {
            itemTables = TableFileReader.Instance.LoadToBean<ItemTables>();
            if (itemTables.FindAll(v => v.ItemType == 3) != null)
            {
                pictureFrameItems = itemTables.FindAll(v => v.ItemType == 3);
            }
        }
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        // For example, a head of "2,frameA" gives head[0] "2", which selects avatars[2],
        // "ui_avatar3", and frame picture "frameA". A non-numeric first part makes int.Parse
        // throw.
        string[] head = XUserInfoManager.XUserInfo.head.Split(',');
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(head[0])], $"Texture/2019/UI/{avatars[int.Parse(head[0])]}");

        // A head string with no comma has no frame part, so the default frame name is shown.
        if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(string.Empty);
            uITextName.text = "默认头像框";
        }
        else
        {
            imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(head[1]);
            // Sets the name from every frame whose picture matches. If none matches, the label
            // keeps its earlier text.
            for (int j = 0; j < pictureFrameItems.Count; j++)
            {
                if (pictureFrameItems[j].ItemPicture == head[1])
                {
                    uITextName.text = pictureFrameItems[j].ItemName;
                    continue;
                }
            }
        }

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_goods"), (b) =>
        {
            uIListView_PictureFrame.DestroyAllItems();
            List<XUserGoodsVo> xUserGoodsVos = new List<XUserGoodsVo>();
            MessageData.CreateMessage(b).Pakcet2Object(xUserGoodsVos);

            // Rows follow table order, and only frames whose id equals some owned good's gid are
            // added.
            for (int i = 0; i < pictureFrameItems.Count; i++)
            {
                if (xUserGoodsVos.Find(v => v.gid == pictureFrameItems[i].id) != null)
                {
                    uIListView_PictureFrame.AddItem<XPictureFrameItem>().SetInfo(pictureFrameItems[i]);
                }
            }
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // The body is the user id followed by 3.
            messageData.AddInt(3);
            return messageData;
        });
    }

}
