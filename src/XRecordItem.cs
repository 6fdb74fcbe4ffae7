/*
 * Fills one record row from a value object: its head string holds an avatar index and, after a
 * comma, a frame sprite name, and a head with no comma gets the default frame through an empty
 * name.
 */
using UnityEngine.UI;
using UnityEngine;

public class XRecordItem : MonoBehaviour
{
    public Image imageHead;//自己的头像
    public UIText uITextUserName;
    public UIText uITextTime;
    public Image imageUser;//自己外部的框

    private string[] avatars = new string[6] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };

    public void Setinfo(XLevelRecordVo xLevelRecordVo)
    {
        string[] headParts = xLevelRecordVo.head.Split(',');
        if (!System.Text.RegularExpressions.Regex.IsMatch(xLevelRecordVo.head, ","))
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage(string.Empty);
        }
        else
        {
            imageUser.sprite = XResourcesUtils.ResourcesImage(headParts[1]);
        }


        // The first head field must parse as an int from 0 to 5 or this throws; "2,frameA" picks
        // ui_avatar3 and frame "frameA".
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(headParts[0])], "Texture/2019/UI/" + avatars[int.Parse(headParts[0])]);
        uITextUserName.text = xLevelRecordVo.username;
        uITextTime.text = GameUtils.IntToTiemrStr(xLevelRecordVo.playTime);
    }
}
