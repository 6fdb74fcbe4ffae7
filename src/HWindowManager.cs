using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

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

    /// <summary>
    /// The windows of the scene, shut ones too (they are set up when first found).
    /// </summary>
    private IEnumerable<HWindowBase> Live()
    {
        windows.RemoveAll(w => w == null);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (HWindowBase window in root.GetComponentsInChildren<HWindowBase>(true))
            {
                if (!windows.Contains(window))
                {
                    windows.Insert(0, window);
                    window.Create();
                }
            }
        }
        return windows.ToArray();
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
