/*
 * A panel whose create, display and Display(data) overrides only call the base versions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRankLevels : UIPanel
{
    protected override void OnCreate()
    {
        base.OnCreate();

    }

    protected override void OnDisplay()
    {
        base.OnDisplay();

    }

    public override void Display(object data)
    {
        base.Display(data);
    }
}
