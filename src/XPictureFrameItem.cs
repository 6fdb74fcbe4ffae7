/*
 * One cell of a picture-frame list. SetInfo stores the item row, wires the cell's button and shows
 * the frame's sprite. A click fills the shared XUIPictureFrame detail view with this frame and
 * points its Use button at this cell. Use posts the player's profile with the new frame. On a zero
 * reply it writes the new head into the local user info and refreshes the active window.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XPictureFrameItem : MonoBehaviour
{
    [SerializeField]
    private Image imageBackground;
    [SerializeField]
    private Text textLabel;
    [SerializeField]
    private Button buttonItem;


    private ItemTables pictureFrameItem;

    public void SetInfo(ItemTables pictureFrameItem)
    {
        this.pictureFrameItem = pictureFrameItem;
        buttonItem.onClick.AddListener(ButtonItemListener);
        imageBackground.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(pictureFrameItem.id));
    }


    private void ButtonItemListener()
    {
        XUIPictureFrame.Instance.imagePictureFrame.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(pictureFrameItem.id));
        XUIPictureFrame.Instance.uITextName.text = pictureFrameItem.ItemName;
        XUIPictureFrame.Instance.uITextUseTime.text = pictureFrameItem.ItemTime + string.Empty;
        XUIPictureFrame.Instance.uITextContent.text = pictureFrameItem.ItemDescribe;
        // Clearing first leaves only the last picked cell's handler on the shared button, so one
        // press sends one request, for the frame shown.
        XUIPictureFrame.Instance.buttonUse.onClick.RemoveAllListeners();
        XUIPictureFrame.Instance.buttonUse.onClick.AddListener(ButtonUseListener);
    }

    private void ButtonUseListener()
    {
        Debug.Log(pictureFrameItem.id);
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_UserName_Or_Head"), (b) =>
        {
            // The reply's first int is the result: 0 is success, and any other value is failure.
            int state = MessageData.CreateMessage(b).GetInt();

            if (state == 0)
            {
                string[] head = XUserInfoManager.XUserInfo.head.Split(',');
                // The head is comma-separated. Its first part is kept and this frame's sprite name
                // becomes the second part, so "a,b" becomes "a," plus the sprite name. A head with
                // no comma keeps the whole head as its first part.
                string newHead = head[0] + "," + XUtilitys.ItemTablesSprite(pictureFrameItem.id);
                UITipsWindow.Instance.ShowDialog("修改成功！", true);
                XUserInfoManager.XUserInfo.head = newHead;
                HWindowManager.Instance.RefirshActiveWindow();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("修改失败！", true);
            }
            UITipsWindow.Instance.Shut();

        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            // This builds the head the same way the success branch stores it. The message fields
            // go in order: id, username, new head, then playSynopais.
            string[] head = XUserInfoManager.XUserInfo.head.Split(',');
            string newHead = head[0] + "," + XUtilitys.ItemTablesSprite(pictureFrameItem.id);
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddString(XUserInfoManager.XUserInfo.username);
            messageData.AddString(newHead);
            messageData.AddString(XUserInfoManager.XUserInfo.playSynopais);
            return messageData;
        });


    }

}
