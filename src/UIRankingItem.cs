using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the old leaderboard: rank, avatar, name and count.
/// </summary>
public class UIRankingItem : MonoBehaviour
{
    public Text textRank;
    public Image imageHead;
    public Text textName;
    public Text textNum;

    public void SetInfo(int rank, int type, GameUserVo user)
    {
        textRank.text = (rank + 1).ToString();
        string avatar = XUserInfoManager.avatars[LuaUtils.StringToInt(user.heard)];
        imageHead.sprite = AssetManager.Instance.LoadSprite(avatar, "Texture/2019/UI/" + avatar);
        textName.text = user.name;
        textNum.text = user.num.ToString();
    }
}
