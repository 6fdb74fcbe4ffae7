/*
 * An empty panel type; all its behaviour comes from UIPanel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPanelLevel : UIPanel
{
	
}
