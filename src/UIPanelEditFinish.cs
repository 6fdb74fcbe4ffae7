/*
 * A panel with back, main and upload buttons whose create and display hooks only call the base
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UIPanelEditFinish : UIPanel
{
	public Button btn_back;
	public Button btn_backmain;
	public Button btn_upload;
	protected override void OnCreate ()
	{
		base.OnCreate ();
        
	}
	protected override void OnDisplay ()
	{
		base.OnDisplay ();
	}
}
