/*
 * Panel fields for a user image, a name text and a nickname button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelUserInfo : UIPanel
{
    public Image img_user;
    public Text txt_user;
    public Button btn_changenickname;
}
