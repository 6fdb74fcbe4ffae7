/*
 * Builds a property panel for the selected scene items from the SceneItemMeta rows whose item_id
 * matches the first item. Start loads the table. ShowDynamicWindow clears old controls, creates
 * one control per matching row, appends an OK button, sizes the root and fills the controls from
 * the first item's saved values. OK checks the input fields and then writes every control's value
 * to every selected item, while a scrollbar control writes its value as it moves. Disabling the
 * window clears the controls and the selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;

public class UIDynamicWindow : HWindowBase
{
    /// <summary>
    /// Holds every SceneItemMeta row, loaded once in Start, so ShowDynamicWindow needs Start to
    /// have run first.
    /// </summary>
    List<SceneItemMeta> itemMetas;
    public Transform root;


    private List<SceneItemBase> currentItems = new List<SceneItemBase>();  //当前选择的序列（只会有多选）

    private List<UIDynamicBase> uidynamicBases = new List<UIDynamicBase>();  //这些值对应 currentItems 里的sceneItemInfos里的键值对，文字对应它的值

    // Use this for initialization
    void Start()
    {
        itemMetas = TableFileReader.Instance.LoadToBean<SceneItemMeta>(typeof(SceneItemMeta));
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
    }

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
        // Because the window clears on disable, each opening starts empty and builds again from
        // the new selection.
        ClearWindow();
    }

    private void ClearWindow()
    {
        // Removes the object holding the first Button found under root, then every generated
        // control. The null check covers a root with no Button.
        if (root.GetComponentInChildren<Button>() != null)
            Destroy(root.GetComponentInChildren<Button>().transform.parent.gameObject);
        for (int i = 0; i < uidynamicBases.Count; i++)
        {
            Destroy(uidynamicBases[i].gameObject);
        }
        uidynamicBases.Clear();
        currentItems.Clear();
    }

    public void ShowDynamicWindow(List<SceneItemBase> selection)
    {

        // Display runs before the empty check, so a null or empty selection still clears the old
        // controls before the window shuts.
        Display();
        ClearWindow();

        if (selection == null || selection.Count == 0)
        {
            Shut();
            return;
        }

        string id = selection[0].ID;
        // Rows are matched on the first selected item's ID only, and the other items get whatever
        // controls that ID defines.
        List<SceneItemMeta> metas = itemMetas.FindAll((SceneItemMeta v1) => { return v1.item_id == id; });

        for (int i = 0; i < metas.Count; i++)
        {
            // Controls are created in table order, which is also their order in the grid and in
            // uidynamicBases.
            DynamicCreate(metas[i]);
        }

        // The OK button is added after the controls, so it comes last in the grid.
        AddEndButton();
        GridLayoutGroup glg = root.GetComponent<GridLayoutGroup>();//字格布局里面自动获取宽和高；
        float height = glg.cellSize.y;//子格布局子格的长和宽
        int count = uidynamicBases.Count + 1;//控件和确定按钮的个数
        RectTransform rt = root.GetComponent<RectTransform>();  //根据自己底下有多少个子物体。计算宽和高；
        // Height grows to one cell per control, the OK button included; controls that ClearWindow
        // destroyed stay children until the frame ends, so they are not counted.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height * count);

        // Copying into an array and then into a new list keeps currentItems separate from the
        // caller's list. Later changes to that list do not change which items OK writes to.
        SceneItemBase[] items = new SceneItemBase[selection.Count];
        selection.CopyTo(items);
        currentItems = items.ToList<SceneItemBase>();
        // Only the first item's saved values fill the controls. A control whose tag matches no
        // saved entry keeps its default, and saved entries with no matching control are skipped.
        List<MetaValue> mvalues = currentItems[0].sceneItemInfos.metas;
        for (int j = 0; mvalues != null && j < mvalues.Count; j++)
        {
            // Matches by tag, which DynamicCreate sets to meta_key, so each saved entry pairs with
            // the control built from the row with that key.
            UIDynamicBase control = uidynamicBases.Find((UIDynamicBase v1) => { return v1.GetTag() == mvalues[j].tag; });

            if (control != null)
            {

                control.SetValue(mvalues[j].value);
            }
        }

        Debug.Log(currentItems.Count + "==");
    }

    private void AddEndButton()
    {

        GameObject endbutton = GameObject.Instantiate(Resources.Load("UI/Button/Button_OK") as GameObject);
        RectTransform rt = endbutton.GetComponent<RectTransform>();
        rt.transform.SetParent(root);

        rt.localPosition = Vector3.zero;
        rt.localScale = Vector3.one;

        endbutton.GetComponentInChildren<Button>().onClick.AddListener(OnButtonClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Picks the control type by a substring of meta_key, checked in the order toggle, slider,
    /// input, select, choice, scrollbar. The first match wins, and a key with none of them creates
    /// nothing. Each branch parents the new control under root, resets its local position and
    /// scale, takes its title from meta_value2 and its tag from meta_key.
    /// </summary>
    private void DynamicCreate(SceneItemMeta meta)
    {
        if (meta.meta_key.Contains("toggle"))
        {
            UIDynamicToggle toggle = GameObject.Instantiate(Resources.Load("UI/UIDynamicToggle") as GameObject).GetComponent<UIDynamicToggle>();
            toggle.transform.SetParent(root);
            RectTransform rt = toggle.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;

            ITableAnalystd tableAna = TableFileReader.Instance.GetCurrentAnalystd();
            // meta_value holds the toggle entries, each a label tag with a numeric value string
            // that is parsed to float.
            List<MetaValue> toggleNums = tableAna.Convert2List(typeof(List<MetaValue>), meta.meta_value) as List<MetaValue>;
            //装入子物体
            for (int i = 0; i < toggleNums.Count; i++)
            {
                toggle.AddToggle(toggleNums[i].tag, float.Parse(toggleNums[i].value));
            }
            toggle.SetTag(meta.meta_value2);
            toggle.itemTag = meta.meta_key;
            uidynamicBases.Add(toggle);
        }
        else if (meta.meta_key.Contains("slider"))
        {  
            UIDynamicSlider slider = GameObject.Instantiate(Resources.Load("UI/DynamicSlider") as GameObject).GetComponent<UIDynamicSlider>();
            slider.transform.SetParent(root);
            RectTransform rt = slider.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;

            ITableAnalystd tableAna = TableFileReader.Instance.GetCurrentAnalystd();
            // For a slider, meta_value is the full list of selectable numbers, one stop per entry.
            List<float> sliderNums = tableAna.Convert2List(typeof(List<float>), meta.meta_value) as List<float>;

            for (int i = 0; i < sliderNums.Count; i++)
            {
                slider.AddItem(sliderNums[i]);
            }
            slider.SetTag(meta.meta_value2);
            slider.itemTag = meta.meta_key;
            uidynamicBases.Add(slider);
        }
        else if (meta.meta_key.Contains("input"))
        {
            UIDynamicInput input = GameObject.Instantiate(Resources.Load("UI/DynamicInput") as GameObject).GetComponent<UIDynamicInput>();
            input.transform.SetParent(root);
            RectTransform rt = input.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;
            input.text_title.text = meta.meta_value2;
            input.itemTag = meta.meta_key;
            uidynamicBases.Add(input);
        }
        else if (meta.meta_key.Contains("select"))
        {
            UIDynamicSelect select = GameObject.Instantiate(Resources.Load("UI/DynamicSelect") as GameObject).GetComponent<UIDynamicSelect>();
            select.transform.SetParent(root);

            RectTransform rt = select.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;

            ITableAnalystd tableAna = TableFileReader.Instance.GetCurrentAnalystd();
            // meta_value must hold at least three numbers, read in order as min, max and step.
            List<float> selectNums = tableAna.Convert2List(typeof(List<float>), meta.meta_value) as List<float>;

            select.setMinMaxVlalue(selectNums[0], selectNums[1], selectNums[2]); ;
            select.SetTag(meta.meta_value2);
            select.itemTag = meta.meta_key;
            uidynamicBases.Add(select);
        }
        else if (meta.meta_key.Contains("choice"))
        {
            UIDynamicChoice choice = GameObject.Instantiate(Resources.Load("UI/DynamicChoice") as GameObject).GetComponent<UIDynamicChoice>();
            choice.transform.SetParent(root);
            RectTransform rt = choice.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;



            ITableAnalystd tableAna = TableFileReader.Instance.GetCurrentAnalystd();
            // Uses the same layout as the toggle rows: a label tag plus a numeric value string.
            List<MetaValue> choiceNums = tableAna.Convert2List(typeof(List<MetaValue>), meta.meta_value) as List<MetaValue>;

            for (int i = 0; i < choiceNums.Count; i++)
            {
                choice.PutValue(choiceNums[i].tag, float.Parse(choiceNums[i].value));
            }
            choice.SetTag(meta.meta_value2);
            choice.itemTag = meta.meta_key;
            uidynamicBases.Add(choice);
        }

        else if (meta.meta_key.Contains("scrollbar"))
        {
            UIDynamicScrollbar scrollbar = GameObject.Instantiate(Resources.Load("UI/DynamicScrollBar") as GameObject).GetComponent<UIDynamicScrollbar>();
            scrollbar.transform.SetParent(root);
            RectTransform rt = scrollbar.GetComponent<RectTransform>();
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;

            ITableAnalystd tableAna = TableFileReader.Instance.GetCurrentAnalystd();
            // meta_value must hold at least two numbers, read in order as min and max.
            List<float> sliderNums = tableAna.Convert2List(typeof(List<float>), meta.meta_value) as List<float>;
            scrollbar.InitValues(sliderNums[0], sliderNums[1]);
            scrollbar.SetTitle(meta.meta_value2);
            scrollbar.itemTag = meta.meta_key;
            uidynamicBases.Add(scrollbar);
            

            // Unlike the other controls, the scrollbar pushes its value to every selected item on
            // each change instead of waiting for OK.
            scrollbar.slider.onValueChanged.AddListener((float b) =>
            {
                for (int i = 0; i < currentItems.Count; i++)
                {
                    currentItems[i].PutItemMeta(scrollbar.GetTag(), "" + scrollbar.GetSelectValue());
                }
            });
        }
    }

    private void OnButtonClick()
    {

        // All input fields are checked before anything is written, so one invalid entry shows a
        // dialog and leaves every item unchanged.
        foreach (UIDynamicBase uidb in uidynamicBases)
        {
            if (uidb is UIDynamicInput && !GameUtils.StrCheck((uidb as UIDynamicInput).input.text))
            {
                UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
                return;
            }
        }
        // Every control's value goes to every selected item, keyed by the control's tag. For
        // example, two controls and three items make six PutItemMeta calls.
        for (int i = 0; i < uidynamicBases.Count; i++)
        {
            for (int j = 0; j < currentItems.Count; j++)
            {
                currentItems[j].PutItemMeta(uidynamicBases[i].GetTag(), "" + uidynamicBases[i].GetSelectValue());

            }
        }
        Shut();
    }
}
