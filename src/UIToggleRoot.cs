using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toggles under it, by index: one is selected at a time (first the one that its view sets on), and selecting one
/// calls the select callback.
/// </summary>
public class UIToggleRoot : MonoBehaviour
{
    private Toggle[] toggles;
    private Action<int> onSelect;
    private int selectIndex = -1;
    private bool quiet;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (toggles != null)
        {
            return;
        }
        toggles = GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            int index = i;
            toggles[i].onValueChanged.AddListener(on => OnToggle(index, on));
            if (toggles[i].isOn && selectIndex == -1)
            {
                selectIndex = i;
            }
        }
    }

    private void OnToggle(int index, bool on)
    {
        if (quiet)
        {
            return;
        }
        if (on && index != selectIndex)
        {
            SelectToggle(index);
        }
        else if (!on && index == selectIndex)
        {
            toggles[index].SetIsOnWithoutNotify(true);
        }
    }

    public void SetToggleSelect(Action<int> callback)
    {
        Init();
        onSelect = callback;
    }

    /// <summary>
    /// Selects the toggle and calls the select callback.
    /// </summary>
    public void SelectToggle(int index)
    {
        SetToggleIndex(index);
        if (onSelect != null)
        {
            onSelect(index);
        }
    }

    /// <summary>
    /// Selects the toggle without calling back.
    /// </summary>
    public void SetToggleIndex(int index)
    {
        Init();
        selectIndex = index;
        quiet = true;
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = i == index;
        }
        quiet = false;
    }

    public int GetSelectIndex()
    {
        return selectIndex;
    }

    /// <summary>
    /// The first toggle that is shown and may be chosen (a living character); -1 when there is none.
    /// </summary>
    public int GetFreeToggleIndex()
    {
        Init();
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].interactable && toggles[i].gameObject.activeInHierarchy)
            {
                return i;
            }
        }
        return -1;
    }
}
