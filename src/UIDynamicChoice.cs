/*
 * Steps through a fixed list of labelled numbers with left and right buttons. PutValue appends
 * each label and value to two parallel lists, and count is the shared index into both. The text
 * shows the label and GetSelectValue returns the number.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIDynamicChoice : UIDynamicBase
{
    int count = 0;

    public Text textTittle;
    public HUIButton leftButton;
    public HUIButton rightButton;
    public Text textInfo;

    List<float> values = new List<float>();
    List<string> Keys = new List<string>();

    // Use this for initialization
    void Start()
    {
        leftButton.AddOnDownListener(() =>
        {
            count--;
            // Stepping left from index 0 wraps to the last entry. With three entries, left from 0
            // goes to 2, and right from 2 goes back to 0.
            count = count < 0 ? values.Count - 1 : count;
            textInfo.text = Keys[count];
        });

        rightButton.AddOnDownListener(() =>
        {
            count++;
            count = count >= values.Count ? 0 : count;
            textInfo.text = Keys[count];
        });
    }

    public void SetTag(string title)
    {
        textTittle.text = title;
    }

    public void PutValue(string key, float value)
    {

        Keys.Add(key);
        values.Add(value);
        // Each add shows the first label again, so the display starts at Keys[0] while count stays
        // at 0.
        textInfo.text = Keys[0];
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override string GetSelectValue()
    {
        return "" + values[count];
    }


    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        // The stored string is parsed and found by exact float equality in values, and then its
        // label is shown.
        count = values.IndexOf(float.Parse(value));
        textInfo.text = Keys[count];
    }
}
