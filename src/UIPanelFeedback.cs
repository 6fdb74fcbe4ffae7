/*
 * Feedback chat between the player and the official side. On display it clears the list and
 * fetches the player's feedback thread. Each entry becomes a bubble, and a local welcome message
 * from the official side is appended last. Submitting text of 2 to 20 characters adds the player's
 * bubble at once and then posts the user id and text. InitItem mirrors a bubble's layout by type,
 * and BugTextVo holds one decoded thread entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIPanelFeedback : UIPanelExtension
{
	public UIListView listView;
	public InputField inputField;
	public Button buttonSubmit;

	public override void OnPanelCreate ()
	{
		base.OnPanelCreate ();
        listView.Init();
        buttonSubmit.onClick.AddListener(() =>
        {
            // The bounds are inclusive: 2 characters pass and 21 are dropped with no message.
            if (inputField.text.Length >= 2 && inputField.text.Length <= 20)
            {
                GameObject item = listView.AddItem(-1, false, -1);
                item.SetActive(true);
                // The avatar index is the first comma-separated field of head. For example, head
                // "3,..." loads avatars[3].
                item.transform.Find("ImageOther").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(XUserInfoManager.XUserInfo.head.Split(',')[0])]);
                item.transform.Find("CommentBody/Text").GetComponent<Text>().text = inputField.text;
                item.transform.Find("CommentBody/TextName").GetComponent<Text>().text = XUserInfoManager.XUserInfo.username;
                item.transform.Find("CommentBody/TextTime").GetComponent<Text>().text = DateTime.Now.ToString();
                // Type 2 lays the player's own bubble out on the right side.
                InitItem(item,2);
                listView.MoveTop();
                // The bubble is already in the list. An empty success callback leaves it, and a
                // failure only shows a dialog without removing it.
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("palyer_bug_text"), (byte[] b) =>
                  {
                      
                  }, (string e) =>
                  {

                      UITipsWindow.Instance.ShowDialog(e, true);

                  }
              , () =>
              {
                  // The body is built from the current text and the field is cleared afterwards,
                  // so the sent message is kept.
                  MessageData message = new MessageData();
                  message.AddInt(XUserInfoManager.XUserInfo.id);
                  message.AddString(inputField.text);

                  inputField.text = string.Empty;
                     return message;
              });
            }

        });
	}
    void InitItem(GameObject item,int type)
    {
        // Type 1 moves the avatar to sibling index 0, before the body. Any other type moves it to
        // index 2, after the body.
        item.transform.Find("ImageOther").SetSiblingIndex(type == 1 ? 0 : 2);
        item.transform.Find("CommentBody/Text").GetComponent<Text>().alignment = type == 1 ? TextAnchor.UpperLeft : TextAnchor.UpperRight;
        item.transform.Find("CommentBody/TextName").GetComponent<Text>().alignment = type == 1 ? TextAnchor.UpperLeft : TextAnchor.UpperRight;

        // The name and time labels swap sides: type 1 puts the name at x = -240 and the time at
        // 240, and any other type the reverse.
        item.transform.Find("CommentBody/TextName").GetComponent<RectTransform>().anchoredPosition = new Vector2(type == 1 ? -240 : 240, 51.34f);
        item.transform.Find("CommentBody/TextTime").GetComponent<RectTransform>().anchoredPosition = new Vector2(type == 1 ? 240 : -240, 51.34f);
    }
	public override void OnPanelDisplay ()
	{
		base.OnPanelDisplay ();
        listView.ClearItems();
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_palyer_bug_text"), (byte[] b) =>
        {
            List<BugTextVo> texts = new List<BugTextVo>();
            MessageData.CreateMessage(b).Pakcet2Object(texts);
            for (int i = 0; i < texts.Count; i++)
            {
                GameObject item = listView.AddItem(-1, false, -1);
                item.SetActive(true);
                // userId 1 marks an official entry. Any other entry shows the current player's
                // avatar, not an avatar looked up for that entry.
                item.transform.Find("ImageOther").GetComponent<Image>().sprite = texts[i].userId != 1 ? Resources.Load<Sprite>("Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(XUserInfoManager.XUserInfo.head.Split(',')[0])]) : Resources.Load<Sprite>("Texture/2019/UI/ui-ico-touxiangguanfang");
                // The official text is shown when it is not empty; otherwise the player's text is
                // shown.
                item.transform.Find("CommentBody/Text").GetComponent<Text>().text = texts[i].officalText == string.Empty ? texts[i].playerText : texts[i].officalText;
                // The entry's userId is passed as the layout type, so official entries (1) sit on
                // the left and all others on the right.
                this.InitItem(item, texts[i].userId);
                item.transform.Find("CommentBody/TextName").GetComponent<Text>().text = texts[i].userId != 1 ? XUserInfoManager.XUserInfo.username : "官方";

             
                item.transform.Find("CommentBody/TextTime").GetComponent<Text>().text = texts[i].updateTime;
                              
            }
            // The welcome bubble is added after the server entries on every successful display and
            // is stamped with the local current time.
            GameObject welcomeItem = listView.AddItem(-1, false, -1);
            welcomeItem.SetActive(true);
            welcomeItem.transform.Find("ImageOther").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/2019/UI/ui-ico-touxiangguanfang");
            this.InitItem(welcomeItem, 1);
            welcomeItem.transform.Find("CommentBody/Text").GetComponent<Text>().text = "您好,感谢您的反馈.邀请您加入官方群,方便玩法交流,有机会获得精美奖品.QQ群:100000000";
            welcomeItem.transform.Find("CommentBody/TextName").GetComponent<Text>().text = "官方";


            welcomeItem.transform.Find("CommentBody/TextTime").GetComponent<Text>().text = DateTime.Now.ToString();
            listView.MoveTop();
              }, (string e) =>
              {

              }
               , () =>
               {
                   // The fetch body is only the player's id.
                   return XUserInfoManager.XUserInfo.id;
               });
    }
	public override void OnPanelShut ()
	{
		base.OnPanelShut ();
	}
	public override void OnPanelRefersh ()
	{
		base.OnPanelRefersh ();
	}
}
/// <summary>
/// One feedback entry decoded from the server reply. userId 1 is treated as official by the display
/// code.
/// </summary>
public class BugTextVo
{
    public int id;
    public int userId;
    public string playerText;
    public string officalText;
    public int bugId;
    public string createTime;
    public string updateTime;
}
