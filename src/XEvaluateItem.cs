/*
 * Shows one level comment: the commenter's avatar, dress image, name, time and text, all taken
 * from an XLevelCommentVo.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XEvaluateItem : MonoBehaviour
{
    string[] avatars = { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    /// <summary>
    /// 玩家头像
    /// </summary>
    public Image imageUserHead;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public UIText uITextName;
    /// <summary>
    /// 评价时间
    /// </summary>
    public UIText uITextTime;
    /// <summary>
    /// 评价内容
    /// </summary>
    public UIText uITextContent;
    /// <summary>
    /// 玩家装扮
    /// </summary>
    public Image imageUser;
    public void SetInfo(XLevelCommentVo xLevelCommentVo)
    {
        // head holds the avatar index, then a comma, then a dress name; with no comma the dress
        // image is loaded from an empty name and the whole head is parsed as the index.
        string[] substrings = xLevelCommentVo.head.Split(',');
        if (!Regex.IsMatch(xLevelCommentVo.head, ","))
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage(string.Empty);

        }
        else
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage(substrings[1]);

        }
        // The index picks one of the six avatar names, so it must be 0 to 5: "2,abc" loads
        // ui_avatar3 from Texture/2019/UI/ui_avatar3.
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(substrings[0])],"Texture/2019/UI/"+avatars[int.Parse(substrings[0])]);
        uITextName.text = xLevelCommentVo.username;
        uITextTime.text = xLevelCommentVo.createTime;
        uITextContent.text = xLevelCommentVo.text;


    }
}
