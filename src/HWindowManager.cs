using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the windows of the scene by name or type; the window displayed last is the active one.
/// </summary>
public class HWindowManager
{
    private static HWindowManager instance;
    private readonly List<HWindowBase> windows = new List<HWindowBase>();

    public static HWindowManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HWindowManager();
            }
            return instance;
        }
    }

    public void Register(HWindowBase window)
    {
        windows.Remove(window);
        windows.Add(window);
    }

    private IEnumerable<HWindowBase> Live()
    {
        windows.RemoveAll(w => w == null);
        return windows;
    }

    public HWindowBase GetWindow(string name)
    {
        foreach (HWindowBase window in Live())
        {
            if (window.gameObject.name == name)
            {
                return window;
            }
        }
        Debug.LogError("No window " + name);
        return null;
    }

    public T GetWindow<T>() where T : HWindowBase
    {
        foreach (HWindowBase window in Live())
        {
            if (window is T)
            {
                return (T)window;
            }
        }
        return null;
    }

    /// <summary>
    /// The active window displayed last.
    /// </summary>
    public object GetActiveSingleWindow()
    {
        List<HWindowBase> live = new List<HWindowBase>(Live());
        for (int i = live.Count - 1; i >= 0; i--)
        {
            if (live[i].gameObject.activeInHierarchy)
            {
                return live[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Refreshes the open panels of the active window.
    /// </summary>
    public void RefirshActiveWindow()
    {
        HWindowBase window = GetActiveSingleWindow() as HWindowBase;
        if (window != null)
        {
            window.RefreshPanels();
        }
    }
}
