using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the panel on one click and shuts it on the next. num holds 0 when the panel is shut and 1
/// when it is shown.
/// </summary>
public class UIPanelHeadingImage : UIPanel
{
    [SerializeField]
    Button headButton;

    int num;
    public void UserClicksButton()
    {
        if (num == 0)
        {
            OnDisplay();
            num++;
        }
        else
        {
            OnShut();
            num = 0;
        }
    }
}
