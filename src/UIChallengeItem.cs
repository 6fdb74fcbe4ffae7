/*
 * Fills one challenge-list entry: a passed marker shown only when isPass is 1, the level and
 * author names, and an avatar sprite. The preview texture is set separately.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIChallengeItem : MonoBehaviour
{
    public GameObject isPassObj;

    public RawImage preview;

    public Text textLevelName;
    public Text textAuthorNane;

    public Image imgAvatar;

    string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    public void SetItemInfo(int isPass,string levelName,string authorName,string avatar)
    {
        isPassObj.SetActive(isPass == 1);
        textLevelName.text = levelName;
        textAuthorNane.text = authorName;
        // avatar is a decimal index into the six avatar names, so it must parse to 0 through 5.
        // For example, "2" loads "ui_avatar3" from the UI texture folder under that same name.
        imgAvatar.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar)], string.Concat("Texture/2019/UI/", avatars[int.Parse(avatar)]));

    }

    public void SetTexture(Texture texture)
    {
         preview.texture = texture;
    }
}
