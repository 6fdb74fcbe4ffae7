/*
 * Reply thread for one dynamic entry whose id arrives as display data. Display clears the list,
 * posts that id and adds one row per reply with avatar, name, time and content. Submitting
 * non-empty text posts the id, user id and text. Only after success is the player's own row
 * appended and the field cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelComment : UIPanelExtension
{
    public UIListView listView;
    public InputField inputField;
    public Button buttonSubmit;
    /// <summary>
    /// Set from the display data and reused by the submit handler, so submitting before any display
    /// sends the default 0.
    /// </summary>
    int id;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        listView.Init();
        buttonSubmit.onClick.AddListener(() => {
          // Only the exact empty string is rejected; whitespace-only text is posted.
          if(inputField.text!=string.Empty)
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("dynamics_reply"), (byte[] b) => {
                 LuaUIItem item = listView.AddItem<LuaUIItem>(-1, false);
                item.gameObject.SetActive(true);
                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(XUserInfoManager.XUserInfo.head.Split(',')[0])], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(XUserInfoManager.XUserInfo.head.Split(',')[0])]);
                item.GetItem("name").GetComponent<Text>().text = XUserInfoManager.XUserInfo.username;
                item.GetItem("time").GetComponent<Text>().text = DateTime.Now.ToShortDateString();
                item.GetItem("content").GetComponent<Text>().text = inputField.text;
                // Cleared only after success; the body was already built from this text when the
                // request was made.
                inputField.text = string.Empty;
            }, (string e) => {
                
            }, () => {
                MessageData data = new MessageData();
                data.AddInt(id);
                data.AddInt(XUserInfoManager.XUserInfo.id);
                data.AddString(inputField.text);
                return data;
            }
            );
            else
            {
                UITipsWindow.Instance.ShowDialog("评论内容不能为空！", true);
            }});
    }
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        listView.ClearItems();
        // The display data must be a boxed int; any other type or null makes this cast throw.
        id = (int)data;
        Debug.Log(id);
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_level_dynamics_text"), (byte[] b) => {
            List<CommentDyLVo> vos = new List<CommentDyLVo>();
            MessageData.CreateMessage(b).Pakcet2Object(vos);
            for (int i = 0;i<vos.Count;i++)
            {
               
                LuaUIItem item = listView.AddItem<LuaUIItem>(-1, false);
                item.gameObject.SetActive(true);
                // avatar is parsed as an index into XUserInfoManager.avatars, so a non-numeric
                // value throws FormatException.
                item.GetItem("avatar").GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(vos[i].avatar)], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(vos[i].avatar)]);
                item.GetItem("name").GetComponent<Text>().text = vos[i].name;
                item.GetItem("time").GetComponent<Text>().text = vos[i].createTime;
                item.GetItem("content").GetComponent<Text>().text = vos[i].commentText;
            }
            
        }, (string e) => {
            
        }, () => {
            return id;
        }
        ); 
    }
}
