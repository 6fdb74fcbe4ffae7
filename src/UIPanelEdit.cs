/*
 * Shows the player's levels in two tabs. Tab 0 lists maps read locally through ChartManager as
 * edit items. Any other tab asks the server for the player's uploaded challenge levels and lists
 * them as upload items. The toggle group callback stores the chosen tab and rebuilds the list.
 * Display selects toggle 0 and rebuilds, and refresh rebuilds the current tab. The panel is
 * exposed through a static Instance set on creation. CreateLevel clears the selected map and opens
 * the edit scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIPanelEdit : UIPanelExtension
{
	public GameObject[] Centers;

	public UIListView unLoadList;
	public UIToggleRoot toggleGroup;
	public static UIPanelEdit Instance;
	public GameObject shareRoot;
	public Text shareText;

    /// <summary>
    /// Current tab. 0 means local maps and any other value means uploaded levels. InitLevelList
    /// branches on this field, not on its type argument.
    /// </summary>
    int selectIndex = 0;
	public void InitLevelList (int type)
	{
		// Old rows are destroyed before the template is swapped, so rows built from the previous
		// tab's prefab never mix with the new one.
		unLoadList.DestroyAllItems ();
        unLoadList.listItem = selectIndex == 0?AssetManager.Instance.LoadGameObject("UIEditItem","UI/Item/UIEditItem") : AssetManager.Instance.LoadGameObject("UIUpLoadItem", "UI/Item/UIUpLoadItem");
        if (selectIndex == 0 )
        {
            List<SceneMapList> levelList = ChartManager.Instance.ReadMapList();
            if (levelList != null)
            {
                for (int i = 0; i < levelList.Count; i++)
                {
                    // Each local map gets one appended row. A null row is skipped rather than
                    // aborting the loop.
                    GameObject item = unLoadList.AddItem(-1, false, -1);
                    if (item != null)
                    {
                        item.GetComponent<XUIUnloadItem>().SetInfo(levelList[i]);
                    }
                }
                // Scrolls once after the whole list is filled, not once per row.
                unLoadList.MoveEnd();
            }
        }
        else
        {
            // The loading dialog is closed in the success callback; the error callback shows the
            // error dialog instead.
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_uploadchallenge_levellist"),
            (byte[] b) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                List<XUserLevelVo> levels = new List<XUserLevelVo>();
                // Decodes the reply bytes into the list. The loop then adds one upload row per
                // level, numbered from 1.
                MessageData.CreateMessage(b).Pakcet2Object(levels);
                for(int i=0;i<levels.Count;i++)
                {
                    unLoadList.AddItem<XUILoadItem>(-1, false).setInfo(levels[i], unLoadList, i + 1);
                }
            },
            (string e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);

            },
            () =>
            {
                // The request body is only the player's id.
                return XUserInfoManager.XUserInfo.id ;
            }
             );
        }
	}
	public override void OnPanelRefersh ()
	{
		base.OnPanelRefersh ();
		InitLevelList (selectIndex);
	}
	public override void OnPanelCreate ()
	{
		base.OnPanelCreate ();
		Instance = this;
		// Centers[1] is deactivated and then activated again after Centers[0] is hidden, which
		// leaves only the second center visible.
		Centers [0].SetActive (false);
		Centers [1].SetActive (false);
		Centers [1].SetActive (true);

		// These lookups replace any inspector-assigned list view and toggle root with the ones
		// under Centers[1].
		unLoadList = Centers [1].GetComponentInChildren<UIListView> ();
		toggleGroup = Centers [1].GetComponentInChildren<UIToggleRoot> ();


		unLoadList.Init ();

	
		// Each toggle change stores its index and rebuilds the list from scratch.
		toggleGroup.SetToggleSelect((int index)=>{
            selectIndex = index;

			InitLevelList (selectIndex);
		});
	}

	public override void OnPanelDisplay ()
	{
		base.OnPanelDisplay ();
        // The first tab is selected each time the panel is shown, and the list is rebuilt for
        // selectIndex.
        toggleGroup.SelectToggle(0);
		InitLevelList (selectIndex);
	}
	public override void OnPanelShut ()
	{
		base.OnPanelShut ();
	}

	public void CreateLevel ()
	{
		// Clears the selected edit map before switching to Edit status and loading EditScene.
		ChartManager.selectEditMap = string.Empty;
		GameCenter.Instance.GameStatus = GameStatus.Edit;
		GameCenter.Instance.LoadSceneAsync ("EditScene");
	}
	/// <summary>
	/// Opens the share popup with the share text and the level's name.
	/// </summary>
	public void UIPanelShare (string text, string levelName)
	{
		// The two strings are joined with no separator.
		shareText.text = text + levelName;
		shareRoot.SetActive (true);
	}
	public void RemoveUnLoadItem (GameObject item)
	{
		unLoadList.RemoveItem (item);
	}

}
