using UnityEngine;

/// <summary>
/// The behaviour of a panel: its panel calls these when it is created, opened, refreshed and shut.
/// </summary>
public class UIPanelExtension : MonoBehaviour
{
    public UIPanel BasePanel;

    public virtual void OnPanelCreate()
    {
    }

    public virtual void OnPanelDisplay()
    {
    }

    public virtual void OnPanelDisplay(object data)
    {
    }

    public virtual void OnPanelRefersh()
    {
    }

    public virtual void OnPanelShut()
    {
    }

    public void Shut()
    {
        BasePanel.Shut();
    }
}
