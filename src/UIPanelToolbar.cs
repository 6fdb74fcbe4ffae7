/*
 * Toolbar panel that records the selected toggle index, which other code can read through the
 * static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelToolbar : UIPanelExtension {
	// 类
	[SerializeField] UIToggleRoot uiToggleRoot;
	// 单例
	public static UIPanelToolbar interest;
	public int indexNumber;

	public void Awake()
	{
		// Each Awake replaces the reference, so it points at the toolbar that woke last.
		interest = this;
	}

	public override void OnPanelCreate ()
	{
		base.OnPanelCreate ();

		uiToggleRoot.SetToggleSelect (index => {
			MessageDisplay(index);
		});
	}

	void MessageDisplay(int number)
	{
		// Stored for any index, including ones the switch does not list.
		indexNumber = number;
		switch (indexNumber) {
		case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
		}
		
		List<SceneItemChart> props = ChartManager.Instance.GetSceneItemChart().FindAll(v1 => v1.type == 4);
		
	}

}
