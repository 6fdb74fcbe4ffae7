/*
 * Binds a visitor account to a username and password. Each display clears both inputs. The bind
 * button checks the lengths, then posts the current user id with the credentials. On success it
 * reloads XUserInfo from the reply and opens Panel_wsxy.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetBindAccount : UIPanel
{
    public InputField input_username;
    public InputField input_password;

    public Button btn_bind;

    protected override void OnDisplay()
    {
        base.OnDisplay();

        // Cleared on every display, so a reopened panel starts empty.
        input_username.text = string.Empty;
        input_password.text = string.Empty;
    }

    protected override void OnCreate()
    {
        base.OnCreate();

        btn_bind.onClick.AddListener(delegate ()
        {
            // The accepted ranges are inclusive: username 4 to 10 characters, password 6 to 16.
            // For example, a 3-character username or a 17-character password shows text 100502 and
            // sends nothing.
            if (input_username.text.Length < 4 || input_username.text.Length > 10 || input_password.text.Length < 6 || input_password.text.Length > 16)
            {
                UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("100502").content, true);
                return;
            }

            UITipsWindow.Instance.ShowDialog("loading..", true);

            BerryNetObj.Instance.HttpPostBytes(HttpUrls.BindVisitorAccount, delegate (Byte[] bytes)
                {
                    UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("1200102").content, true);

                    // The reply is unpacked into XUserInfoManager.XUserInfo before the next panel
                    // opens.
                    MessageData.CreateMessage(bytes).Pakcet2Object(XUserInfoManager.XUserInfo);

                    windowParent.OpenPanel("Panel_wsxy");



                },
                delegate (String error)
                {
                    UITipsWindow.Instance.ShowDialog(error, true);
                },

                delegate ()
                {
                    // The body fields go in this order: user id, username, password.
                    MessageData msg = new MessageData();
                    msg.AddInt(XUserInfoManager.XUserInfo.id);
                    msg.AddString(input_username.text);
                    msg.AddString(input_password.text);
                    return msg;
                });
        });
    }




}
