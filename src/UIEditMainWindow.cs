/*
 * Wires the editor window's buttons, inputs and toggles to EditMesh, SceneEditController and
 * GameCenter in OnCreate, and pushes the loaded level's state back into the controls. Level
 * settings are stored as level meta under fixed keys. ShowLevelSettings reads the same keys, so a
 * key changed in one place must change in the other. Save always writes; test and back save first
 * only when SaveIfAuto allows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's window: the palette and toolbar panels, the selected item's buttons (delete, rotate,
/// properties), the level's settings, and save, test and back.
/// </summary>
public class UIEditMainWindow : HWindowBase
{
    public Button buttonSave;
    public Button buttonTest;
    public Button buttonBack;
    public Button buttonDelete;
    public Button buttonRotate;
    public Button buttonProperty;
    public Text text_selected;
    public InputField inputName;
    public InputField inputDescribe;
    public UIToggleRoot toggleTheme;
    public UIToggleRoot toggleDifficulty;
    public UIToggleRoot toggleType;
    public UIToggleRoot toggleJackpot;

    protected override void OnCreate()
    {
        base.OnCreate();
        buttonSave.onClick.AddListener(() =>
        {
            EditMesh.Instance.SaveLevel();
            UITipsWindow.Instance.ShowDialog("保存成功");
        });
        buttonTest.onClick.AddListener(() =>
        {
            SaveIfAuto();
            // The scene info goes to GameCenter before the status changes. The reloaded EditScene
            // reads mEditSceneInfo whenever the status is not Edit, so this is the level it plays.
            GameCenter.Instance.mEditSceneInfo = EditMesh.Instance.GetSceneInfo();
            GameCenter.Instance.GameStatus = GameStatus.Test;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        });
        buttonBack.onClick.AddListener(() =>
        {
            SaveIfAuto();
            GameCenter.Instance.LoadSceneAsync("Main");
        });
        buttonDelete.onClick.AddListener(() =>
        {
            SceneItemBase item = SceneEditController.Instance.selectItem;
            if (item != null)
            {
                // The item is destroyed first and the selection cleared after, so the controller
                // keeps no reference to the removed item.
                item.DestroyItem();
                SceneEditController.Instance.CancleSelectItem();
            }
        });
        buttonRotate.onClick.AddListener(() =>
        {
            SceneItemBase item = SceneEditController.Instance.selectItem;
            if (item != null)
            {
                // Adds 90 degrees to the current z on each click, so from 270 this passes 360.
                // OnRotate runs after the new angle is set.
                item.SetRotate(item.transform.eulerAngles.z + 90);
                item.OnRotate();
            }
        });
        buttonProperty.onClick.AddListener(() =>
        {
            SceneItemBase item = SceneEditController.Instance.selectItem;
            if (item != null)
            {
                // The property window takes a list; here it holds only the selected item.
                HWindowManager.Instance.GetWindow<UIDynamicWindow>().ShowDynamicWindow(new List<SceneItemBase> { item });
            }
        });
        inputName.onEndEdit.AddListener(text => EditMesh.Instance.PutLevelMeta("set_name", text));
        inputDescribe.onEndEdit.AddListener(text => EditMesh.Instance.PutLevelMeta("set_describe", text));
        // Toggle indices are stored as decimal strings, which ShowLevelSettings parses back with
        // LuaUtils.StringToInt.
        toggleTheme.SetToggleSelect(i => EditMesh.Instance.PutLevelMeta("set_zhuti", i.ToString()));
        toggleDifficulty.SetToggleSelect(i => EditMesh.Instance.PutLevelMeta("set_levelDifficulty", i.ToString()));
        toggleType.SetToggleSelect(i => EditMesh.Instance.PutLevelMeta("set_levelType", i.ToString()));
        toggleJackpot.SetToggleSelect(i => EditMesh.Instance.PutLevelMeta("set_jiangchi", i.ToString()));
    }

    private static void SaveIfAuto()
    {
        // Saves only when EditMesh reports unsaved changes and the auto-save setting is not
        // exactly "False"; any other value keeps auto-save on.
        if (EditMesh.Instance.NeedSave && ChartManager.Instance.GetSetingValue("setatuosave") != "False")
        {
            EditMesh.Instance.SaveLevel();
        }
    }

    /// <summary>
    /// Shows the level's settings as they were loaded.
    /// </summary>
    public void ShowLevelSettings()
    {
        inputName.text = EditMesh.Instance.GetLevelMeta("set_name");
        inputDescribe.text = EditMesh.Instance.GetLevelMeta("set_describe");
        toggleTheme.SetToggleIndex(LuaUtils.StringToInt(EditMesh.Instance.GetLevelMeta("set_zhuti")));
        toggleDifficulty.SetToggleIndex(LuaUtils.StringToInt(EditMesh.Instance.GetLevelMeta("set_levelDifficulty")));
        toggleType.SetToggleIndex(LuaUtils.StringToInt(EditMesh.Instance.GetLevelMeta("set_levelType")));
        toggleJackpot.SetToggleIndex(LuaUtils.StringToInt(EditMesh.Instance.GetLevelMeta("set_jiangchi")));
    }

    public void ShowSelected(SceneItemBase item)
    {
        // Reads like "box (3,5)" with the item's grid cell; null clears the label. During a drag
        // it shows the start cell until release.
        text_selected.text = item == null ? string.Empty : item.ID + " (" + item.mScenePos.x + "," + item.mScenePos.y + ")";
    }

    /// <summary>
    /// Shows a pair's number in its colour on the item.
    /// </summary>
    public void ChangeCodeText(TwinItem item)
    {
        // Inactive children are searched too, so the label is found even while hidden.
        TextMesh code = item.GetComponentInChildren<TextMesh>(true);
        if (code != null)
        {
            code.text = item.number.ToString();
            code.color = item.tipColor;
        }
    }
}
