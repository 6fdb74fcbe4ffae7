/*
 * Builds a group of mutually exclusive toggles, one per AddToggle call. Their positions in
 * m_Toggles line up with the numbers in values, and the index of the toggle that is on picks the
 * value that GetSelectValue returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIDynamicToggle : UIDynamicBase
{

    public Toggle[] m_Toggles;
    public Transform root;
    public List<float> values = new List<float>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddToggle(string tag,float value)
    {

        Toggle toggle = GameObject.Instantiate(Resources.Load("UI/DynamicToggle") as GameObject).GetComponent<Toggle>();
        // Every toggle joins the ToggleGroup on root, so turning one on turns the others off.
        toggle.group = root.GetComponent<ToggleGroup>();
        toggle.GetComponentInChildren<Text>().text = tag;

        RectTransform rt = toggle.GetComponent<RectTransform>();
        rt.SetParent(root);
        rt.localPosition = Vector3.zero;
        rt.localScale = Vector3.one;
        values.Add(value);
        
        // Only the first toggle added is switched on, which gives the group a default selection.
        if(root.childCount==1)
        {
            toggle.isOn = true;
        }
        // The array is refreshed after every add, so indexes follow the child order under root,
        // which is the same order as values.
        m_Toggles = root.GetComponentsInChildren<Toggle>();
    }

    public void SetTag(string tag)
    {

        GetComponentInChildren<Text>().text = tag;

    }

    public int GetSelectIndex()
    {
        int index = 0;
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            // There is no break, so the last toggle that is on wins; if none is on, index 0 is
            // returned.
            if (m_Toggles[i].isOn)
            {
                index = i;
            }
        }
        return index;
    }

    public override string GetSelectValue()
    {
        return "" + values[GetSelectIndex()];
    }

    public override void SetValue(string value)
    {
        // The number is parsed and found by exact float match, and the matching toggle is switched
        // on; its group then turns the others off.
        int index = values.IndexOf(float.Parse(value));
        m_Toggles[index].isOn = true;
    }

    public override string GetTag()
    {
        return itemTag;
    }
}
