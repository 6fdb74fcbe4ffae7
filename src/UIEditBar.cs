/*
 * Shows the scene-item palette for the scene editor. AddAndShow picks an item type, filters the
 * loaded SceneItemChart rows by it, and fills the list view either directly or through a sub-type
 * toggle bar. Clicking an item forwards it to the edit-button listener, highlights it and dims the
 * rest. OnCreate must run first, since it loads the chart rows and wires the toggle callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIEditBar : UIPanel
{
    public GameObject item;
    public Transform content;
    public RectTransform contentRect;
    public UIListView list;
    public Color selectColor;
    public Color disableColor;
    /// <summary>
    /// Holds all scene item rows, replaced by ChartManager data in InitData. current is the type on
    /// show, and -1 before any type is shown.
    /// </summary>
    private List<SceneItemChart> charts=new List<SceneItemChart>();
    private int current = -1;
    private IEditButtonListener editButtonListener;
    private Vector2 defaultSize;

    private UIToggleRoot toggleRoot;
    #region 

    protected override void OnCreate()
    {
        base.OnCreate();
        toggleRoot= GetComponentInChildren<UIToggleRoot>();
        // A sub-type toggle refills the list with rows of the current type whose subType equals
        // the toggle index, so toggle 0 lists subType 0.
        toggleRoot.SetToggleSelect((index) =>
        {
            list.ClearItems();
            var  allItems=charts.FindAll((v1) =>{ return v1.type == current; });
            var  subItems=allItems.FindAll((v1) =>{ return v1.subType == index; });
            for (int i = 0; i < subItems.Count; i++)
            {
                AddItem(subItems[i]);
            }
           
        });
        
        
        
        toggleRoot.Init();
        HideSubType();
        InitData();
        selectColor=new Color(126f/255, 126f/255, 140f/255);
    }

    protected override void OnDisplay()
    {
        base.OnDisplay();
       

    }
    public void SetEditButtonListener(IEditButtonListener listener)
    {
        editButtonListener = listener;
    }

   

    #endregion

    #region Ui 互动
    /// <summary>
    /// 隐藏子菜单
    /// </summary>
    private void HideSubType()
    {
        toggleRoot.gameObject.SetActive(false);
    }

    private void ShowSubType()
    {
        toggleRoot.gameObject.SetActive(true);
    }
    private void InitData()
    {
        charts =ChartManager.Instance.GetSceneItemChart();
        defaultSize = contentRect.sizeDelta;
        list.Init();

    
    }

    public void AddAndShow(int intType)
    {
        SceneEditController.status=EditStatus.SelectWindow; 
        // Asking again for the type already shown returns early and keeps the list. A new type
        // cancels the editor's current selection first.
        if (intType != current)
        {
            current = intType;
            SceneEditController.Instance.CancleSelectItem();
        }
        else
        {
            return;
        }

        list.ClearItems();
        Display();
        var allItems=charts.FindAll((v1) =>{ return v1.type == intType; });
        var  subItems=allItems.FindAll((v1) =>{ return v1.subType == 1; });
        // If any row of this type has subType 1, the sub-type bar is shown and toggle 0 is
        // selected, which fills the list through the toggle callback. Otherwise every row of the
        // type is listed directly.
        if (subItems.Count>0)
        {
            ShowSubType();
            toggleRoot.SelectToggle(0);
            Debug.LogError(intType);
        }
        else
        {
            HideSubType();
            for (int i = 0; i < allItems.Count; i++)
            {
                AddItem(allItems[i]);
            }
        }
       
    }

    /// <summary>
    /// 添加场景物体
    /// </summary>
    /// <param name="info"></param>
    private void AddItem(SceneItemChart info)
    {
        // Rows of type 0 are never listed.
        if (info.type==0)
        {
            return; 
        }
        // New items start in the dim color, and OnButtonClick becomes their pointer-down callback.
        UISceneItem sceneItem = list.AddItem().GetComponent<UISceneItem>();
        sceneItem.SetItemInfo(info);
        sceneItem.onPointDownEvent = OnButtonClick;
        sceneItem.GetComponent<Image>().color=disableColor;
    }

    /// <summary>
    /// 物体点击回调
    /// </summary>
    /// <param name="sceneItem"></param>
    public void OnButtonClick(UISceneItem sceneItem)
    {
        // With no listener set, a click changes nothing, not even the colors.
        if (editButtonListener != null)
        {
            editButtonListener.OnUISceneItemClick(sceneItem);
            sceneItem.GetComponent<Image>().color = selectColor;
            // Every other row is dimmed and its isClick cleared, so only the clicked item stays
            // highlighted.
            foreach (var go in list.Tolist())
            {
                var rowItem = go.GetComponent<UISceneItem>();
                if (sceneItem != rowItem)
                {
                    rowItem.GetComponent<Image>().color = disableColor;
                    rowItem.isClick = false;
                }
            }
        }
    }

    /// <summary>
    /// 清除所有物体状态
    /// </summary>
    public  void ClearSelectStatus()
    {
        // Dims every listed row and clears its isClick, leaving no item highlighted.
        foreach (var go in list.Tolist())
        {
            var rowItem = go.GetComponent<UISceneItem>();
            rowItem.GetComponent<Image>().color = disableColor;
            rowItem.isClick = false;
        }
    }

  

    #endregion
}
