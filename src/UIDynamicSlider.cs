/*
 * Builds a stepped scrollbar from a list of numbers. AddItem adds a label and a value and raises
 * count. Value changes snap the handle through HUIUtils, and the selected entry is read back from
 * the handle position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIDynamicSlider : UIDynamicBase
{
    int count = 0;

    public Scrollbar scrollbar;
    public Text text;

    public Transform textRoot;

    public List<float> Values;

    public delegate void OnSliderValueChange();

    public void SetCount(int count)
    {
        this.count = count;

    }


    // Use this for initialization
    void Start()
    {
        scrollbar.onValueChanged.AddListener(OnValueChangeEvent);
    }
    void OnDisable()
    {
        count = 0;
    }

    void OnValueChangeEvent(float value)
    {
        // count sets how many stops HUIUtils splits the 0 to 1 range into, and the snapped result
        // is written back to the scrollbar.
        float[] valueRange = HUIUtils.SplitNumToRange(count);
        float newValue = HUIUtils.LimitDistence(value, valueRange);
        scrollbar.value = newValue;
    }

    public void SetTag(string title)
    {
        text.text = title;
    }

    public void AddItem(float value)
    {
        count++;
        Text valueText = GameObject.Instantiate(Resources.Load("UI/DynamicText") as GameObject).GetComponent<Text>();
        valueText.transform.SetParent(textRoot);
        RectTransform rt = valueText.GetComponent<RectTransform>();
        rt.localPosition = Vector3.zero;
        rt.localScale = Vector3.one;
        valueText.text = value + "";
        Values.Add(value);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public override string GetSelectValue()
    {
        // Example with 4 values: a handle at 0.5 gives ceil(2) = 2, minus one is index 1. A handle
        // at 0 stays at index 0, and a handle at 1 gives 4 minus one, which is index 3.
        int index = Mathf.CeilToInt(count * scrollbar.value);
        int newIndex = index > 0 ? index - 1 : index;
        return "" + Values[newIndex];
    }

    public override void SetValue(string value)
    {
        float index = Values.IndexOf(float.Parse(value));
        // index is a float, so the division keeps fractions. The third of four values sets 2 / 3 ≈
        // 0.667, which GetSelectValue reads back as ceil(2.67) − 1 = 2.
        scrollbar.value = index / (count - 1);
    }

    public override string GetTag()
    {
        return itemTag;
    }
}
