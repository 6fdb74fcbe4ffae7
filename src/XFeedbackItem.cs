/*
 * Fills one feedback chat bubble either as the current player's message, with avatar and frame, or
 * as an official reply, which hides the frame and shows a fixed name. Player bubbles take the name
 * and head from the logged-in user rather than from the feedback record.
 */
using UnityEngine;
using UnityEngine.UI;

public class XFeedbackItem : MonoBehaviour
{
    public Image imageHead;
    public Image imageFrame;
    public UIText iTextContent, iTextUserName, iTextTime;

    /// <summary>
    /// The first part of the user's head string indexes this array. The chosen name serves both as
    /// the sprite key and as the last segment of its resource path.
    /// </summary>
    string[] avatars = new string[] { "ui_avatar1" ,
                            "ui_avatar2" ,
                            "ui_avatar3" ,
                            "ui_avatar4" ,
                            "ui_avatar5" ,
                            "ui_avatar6" };
    public void SteInfo(string text)
    {
        imageFrame.transform.gameObject.SetActive(true);
        iTextContent.text = text;
        iTextUserName.text = XUserInfoManager.XUserInfo.username;
        // head holds "avatarIndex[,frameName]". Index 0 picks an entry from avatars, so it must be
        // between 0 and 5; without a frame the empty name loads the default frame.
        string[] headParts = XUserInfoManager.XUserInfo.head.Split(',');
        imageFrame.sprite = XResourcesUtils.ResourcesImage(headParts.Length > 1 ? headParts[1] : string.Empty);
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);
        // SteInfo receives only text with no time, so the time text is cleared rather than left
        // over from an earlier use of this bubble.
        iTextTime.text = "";
    }

    public void SetInfoofficial(XFeedback xFeedback)
    {
        imageFrame.transform.gameObject.SetActive(false);
        iTextContent.text = xFeedback.playerText;
        iTextUserName.text = "官方";
        iTextTime.text = xFeedback.createTime;
    }


    public void SetInfoUser(XFeedback xFeedback)
    {
        imageFrame.transform.gameObject.SetActive(true);
        iTextContent.text = xFeedback.playerText;
        iTextUserName.text = XUserInfoManager.XUserInfo.username;
        // Same head parsing as SteInfo: a non-numeric first part or an index outside 0 to 5 throws
        // here.
        string[] headParts = XUserInfoManager.XUserInfo.head.Split(',');
        imageFrame.sprite = XResourcesUtils.ResourcesImage(headParts.Length > 1 ? headParts[1] : string.Empty);
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);
        iTextTime.text = xFeedback.createTime;
    }
}
