/*
 * An empty panel type that adds nothing to UIPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelShare : UIPanel
{
}
