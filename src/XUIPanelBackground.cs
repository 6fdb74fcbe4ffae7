using UnityEngine;

/// <summary>
/// The main menu's background, holding the share popup.
/// </summary>
public class XUIPanelBackground : MonoBehaviour
{
    public static XUIPanelBackground Instance;
    public GameObject goUIShare;

    private void Awake()
    {
        Instance = this;
    }
}
