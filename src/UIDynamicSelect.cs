/*
 * Picks a number between min and max in steps of interval using left and right buttons, wrapping
 * at either end. A press steps once right away and resets the hold state. While the button keeps
 * reporting clicks, HoldButton adds up frame time, starts repeating after one second, and speeds
 * up after a few steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicSelect : UIDynamicBase
{
    float min;
    float max;
    float interval;

    /// <summary>
    /// holdTime, handleCount and nextHanldeTime are shared by both buttons and reset on every
    /// press.
    /// </summary>
    float currentValue;
    float holdTime;
    float handleCount = 0;
    float nextHanldeTime = 0.25f;


    public Text textTittle;
    public HUIButton leftButton;
    public HUIButton rightButton;
    public Text textInfo;


    // Use this for initialization
    void Start()
    {

        leftButton.AddOnDownListener(() =>
        {
            HandleLeftButtonEvent();
            nextHanldeTime = 0.25f;
            holdTime = 0;
            handleCount = 0;

        });

        leftButton.AddOnClickListener(()=>
        {

            HoldButton(0);

        });

        rightButton.AddOnDownListener(() =>
        {
            HandleRightButtonEvent();
            nextHanldeTime = 0.25f;
            holdTime = 0;
            handleCount = 0;
        });

        rightButton.AddOnClickListener(() =>
        {
            HoldButton(1);
        });
    }

    private void HandleLeftButtonEvent()
    {
        handleCount++;
        currentValue -= interval;
        // Going below min jumps to max itself. With min 0, max 10 and interval 3, left from 0
        // gives 10.
        currentValue = (currentValue < min) ? max : currentValue;
        textInfo.text = currentValue + "";
    }

    private void HandleRightButtonEvent()
    {
        handleCount++;
        currentValue += interval;
        // Right from 9 with min 0, max 10 and interval 3 reaches 12, which is past max, so it
        // wraps to 0.
        currentValue = (currentValue > max) ? min : currentValue;
        textInfo.text = currentValue + "";
    }


    public void HoldButton(int witch)
    {
        holdTime += Time.deltaTime;
        if (holdTime > 1)
        {
            if (holdTime > nextHanldeTime)
            {
                // Subtracting the period instead of zeroing keeps holdTime just above one second.
                // After the first second a step therefore fires every nextHanldeTime seconds:
                // about 0.25 s at first, then 0.1 s.
                holdTime -= nextHanldeTime;    //清零时间  / 处理逻辑
                if (witch == 0)
                {
                    HandleLeftButtonEvent();
                }
                else
                {
                    HandleRightButtonEvent();
                }
            }

            // The press itself counts as one step, so the faster 0.1 s period starts after the
            // third repeated step. It stays in effect until the next press resets it.
            if (handleCount == 4)
            {

                nextHanldeTime = 0.1f;

            }
        }
    }

    public void HoldRightButton()
    {

    }




    public void HoldUpButton()
    {
        Debug.Log("弹起");
    }
    //初始化最小值 最大值 和间隔 默认显示第一个数值
    public void setMinMaxVlalue(float min, float max, float interval)
    {
        this.min = min;
        this.max = max;
        this.interval = interval;
        // The control starts at min, and SetValue can override that later.
        currentValue = min;
        textInfo.text = min + "";
    }

    public override string GetSelectValue()
    {
        return currentValue + "";
    }

    public void SetTag(string tag)
    {
        textTittle.text = tag;
    }

    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        float v = float.Parse(value);
        // A value outside min to max is ignored, and the current value stays.
        if (v >= min && v <= max)
        {
            currentValue = v;

            textInfo.text = currentValue + "";
        }

    }
}
