/*
 * A clickable sprite that marks where the edit mesh can grow into the next screen. SetNextPos
 * stores that target and registers the button in the edit mesh's lookup by position. A mouse press
 * notifies subscribers and, for the Show type, asks for confirmation before enlarging the mesh
 * toward the stored position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpriteButton : MonoBehaviour
{
    public delegate void OnSpriteButtonDown(SpriteButton btn);
    public event OnSpriteButtonDown onSpriteButtonDown;
    Position2 nextStartPos;//下一屏的位置
    SButtonType buttonType;
    public DirectionType direction;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNextPos(Position2 pos)
    {
        nextStartPos = pos;
        // Key is x and y joined with a comma, so (1,23) and (12,3) stay apart.
        if (!UIEditController.Instance.editMesh.allSpriteButtons.ContainsKey("" + pos.x + "," + pos.y))
        {
            // If a button is already registered for this position, the first one keeps the slot.
            UIEditController.Instance.editMesh.allSpriteButtons.Add("" + pos.x + "," + pos.y, this);
        }
    }
    private void OnMouseDown()
    {
        InputController.Instance.CheckParry();
        // CheckParry runs first, and any nonzero clickCount after it cancels the press before
        // subscribers are notified.
        if (InputController.Instance.clickCount != 0)
            return;
        if (onSpriteButtonDown != null)
        {
            onSpriteButtonDown(this);
        }
        if (buttonType == SButtonType.Show)
        {
            UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("300116").content, () =>
            {
                UITipsWindow.Instance.Shut();
                UIEditController.Instance.editMesh.EnlargeMesh(nextStartPos, this);
            }, () =>
            {
                UITipsWindow.Instance.Shut();
            }, TipWindowType.Dialog);
        }


    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
