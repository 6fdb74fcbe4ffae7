using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A character's toggle on the HUD: its picture.
/// </summary>
public class UISelectPlayerItem : MonoBehaviour
{
    public Image image;

    public void SetImage(RoleInfo info)
    {
        if (image == null)
        {
            image = GetComponentInChildren<Image>();
        }
        image.sprite = AssetManager.Instance.LoadSprite("role" + info.id, "Texture/Role/role" + info.id);
    }
}
