using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the panel on one click and shuts it on the next. displayState holds 0 when the panel is shut and 1
/// when it is shown.
/// </summary>
public class UIPanelHeadingImage : UIPanel
{
    [SerializeField]
    Button headButton;

    int displayState;
    public void UserClicksButton()
    {
        if (displayState == 0)
        {
            OnDisplay();
            displayState++;
        }
        else
        {
            OnShut();
            displayState = 0;
        }
    }
}
