/*
 * Panel that listens to a toggle group and passes the selected index on to InstantiateObject.
 */
using UnityEngine;

public class UIPanelScenarioSelection : UIPanelExtension
{
	// 类
	[SerializeField] UIToggleRoot uiToggleRoot;

	public override void OnPanelCreate ()
	{
		base.OnPanelCreate ();
        Debug.Log(321);
		uiToggleRoot.SetToggleSelect (index => {
			MessageDisplay(index);
		});
	}

	void MessageDisplay(int number)
	{
		// Index 0, or any index outside 1–6, leads to no call; indexes 1 to 6 are passed through
		// unchanged.
		if(number==0){
			return;
		}
		switch (number) {
		case 1:
			InstantiateObject (number);
				break;
			case 2:
				InstantiateObject (number);
				break;
			case 3:
				InstantiateObject (number);
				break;
			case 4:
				InstantiateObject (number);
				break;
			case 5:
				InstantiateObject (number);
				break;
			case 6:
				InstantiateObject (number);
				break;
		}
	}

	/// <summary>
	/// 实例化
	/// </summary>
	void InstantiateObject(int number)
	{
    }
}
