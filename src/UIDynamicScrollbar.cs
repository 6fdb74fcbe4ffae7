/*
 * Maps a 0 to 1 slider onto a range set by InitValues. It reports min plus the slider's fraction
 * of the span, and shows the offset from min as a whole-number angle label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicScrollbar : UIDynamicBase
{
    float min;
    float max;
    public Text text;
    public Slider slider;
    public Text textMinValue;
    public Text textMaxValue;

    public Text currentAngleText;

    /// <summary>
    /// 初始化最大最小值 并且显示
    /// </summary>
    /// <param name="min">最小值</param>
    /// <param name="max">最大值</param>
    /// 
    public void InitValues(float min, float max)
    {
        this.min = min;
        this.max = max;
        textMinValue.text = min + "";
        textMaxValue.text = max + "";
        currentAngleText.text = "当前角度：" + 0;

    }

    public override string GetSelectValue()
    {
        // Example: with min 30 and max 90, a slider at 0.5 gives an offset of 30. The label reads
        // 30 and the returned value is "60".
        float angle = slider.value * (max - min);
        currentAngleText.text = "当前角度：" + (int)angle;
        return (min + angle) + "";
    }

    public void SetTitle(string title)
    {
        text.text = title;
    }

    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        // This is the inverse of GetSelectValue: "60" with min 30 and max 90 sets the slider to
        // 0.5, and the label shows the offset 30.
        slider.value = (float.Parse(value) - min) / (max - min);
        currentAngleText.text = "当前角度：" + (int)(float.Parse(value) - min);
    }
}
