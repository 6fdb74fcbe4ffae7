/*
 * Lets the user change their display name and avatar. On display, the avatar toggle and the name
 * field are filled from XUserInfo. Submit checks the name locally, posts the id, name and avatar
 * index, and on state 0 writes the new values into XUserInfo and refreshes the active window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChangeInfo : UIPanelExtension {

    public UIToggleRoot toggleGroup;

    public InputField inputField;

    public Button btnSubmint;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btnSubmint.onClick.AddListener(ModifyInfo);
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // head starts with the avatar index, optionally followed by a comma and more text, and
        // only that first part picks the toggle. For example, "3,xyz" selects 3, and saving avatar
        // 5 later turns it into "5,xyz".
        toggleGroup.SetToggleIndex(Int32.Parse(XUserInfoManager.XUserInfo.head.Split(',')[0]));
        inputField.text = XUserInfoManager.XUserInfo.username;
        transform.GetChild(0).localScale = Vector3.one;
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    private void ModifyInfo()
    {
        // Lengths from 2 to 15 pass, while 1 or 16 characters are rejected before any request is
        // made.
        if (inputField.text.Length < 2 || inputField.text.Length >= 16)
        {
            UITipsWindow.Instance.ShowDialog("名字的长度范围为2~15个字符", true);
            return;
        }
        // GameUtils.StrCheck decides whether the text is acceptable, and a false result stops the
        // submit.
        if (!GameUtils.StrCheck(inputField.text))
        {
            UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
            return;
        }
        // The values as sent (the body below is built now), kept for when the server has saved them.
        string name = inputField.text;
        int avatar = toggleGroup.GetSelectIndex();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_nameAndhead"), (b) => 
        {
        
            MessageData messageData = MessageData.CreateMessage(b);
            int state = messageData.GetInt();
            // Any state other than 0 leaves XUserInfo unchanged and shows a failure notice.
            if(state == 0)
            {
                UITipsWindow.Instance.ShowDialog("修改成功！", true);
                // Local user info is only updated after the server returns state 0, using the
                // values sent.
                XUserInfoManager.XUserInfo.head = avatar + (XUserInfoManager.XUserInfo.head.Contains(",") ? XUserInfoManager.XUserInfo.head.Substring(XUserInfoManager.XUserInfo.head.IndexOf(',')) : String.Empty);
                XUserInfoManager.XUserInfo.username = name + String.Empty;
                Debug.Log(HWindowManager.Instance.GetActiveSingleWindow());
                HWindowManager.Instance.RefirshActiveWindow();
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("修改失败！", true);
            }
        }, (e) => 
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () => 
        {
            MessageData data = new MessageData();
            data.AddInt(XUserInfoManager.XUserInfo.id);
            data.AddString(inputField.text);
            data.AddString(toggleGroup.GetSelectIndex() + String.Empty);
            return data;
        });
    }

    private void Update()
    {
      
    }
}
