using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free-text field; the window checks its text before saving, so the value is returned as typed.
/// </summary>
public class UIDynamicInput : UIDynamicBase
{
    public Text text_title;

    public InputField input;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override string GetSelectValue()
    {
        return input.text;
    }

    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        input.text = value;
    }
}
