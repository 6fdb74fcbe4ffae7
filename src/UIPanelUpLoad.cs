/*
 * Panel holding a list view. Its display, start and shut overrides only call the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelUpLoad : UIPanel
{
    public UIListView listView;
    protected override void OnDisplay()
    {
        base.OnDisplay();
      
    }

    public override void Start()
    {
        base.Start();
        
    }

    public override void OnShut()
    {
        base.OnShut();
       
    }
}
