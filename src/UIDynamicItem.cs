/*
 * Fills one row of the homepage list from a GameUserVo. It clears the name, shows num, and loads
 * the avatar named by XUserInfoManager.avatars.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动态列表
/// </summary>
public class UIDynamicItem : MonoBehaviour
{

	[SerializeField] private UIText uiName;

	[SerializeField] private UIText uploadLevelText;

	[SerializeField] private UIText statementsText;

	[SerializeField] private UIText verbalContentText;

	[SerializeField] private Image uiImage;

	public void SetInfo(GameUserVo gameUser)
	{
		uiName.text = string.Empty;													//用户名称
		verbalContentText.text = gameUser.num.ToString();					
		// heard must parse to an int inside the avatars range. The same avatar name serves as both
		// the key and the file name under the UI texture folder.
		uiImage.sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(gameUser.heard)],
				"Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(gameUser.heard)]);
	}

}
