using UnityEngine;

/// <summary>
/// A window: the root of a screen and of its panels. It binds all its panels, open or not, when it is created, and
/// creates them as the prefab holds them, active: the panels that stand shut are shown for it, then hidden again.
/// </summary>
public class HWindowBase : MonoBehaviour
{
    private bool created;

    private void Awake()
    {
        Create();
    }

    public void Create()
    {
        if (created)
        {
            return;
        }
        created = true;
        HWindowManager.Instance.Register(this);
        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        UIPanel[] shut = System.Array.FindAll(panels, p => !p.gameObject.activeSelf);
        foreach (UIPanel panel in panels)
        {
            panel.Bind(this);
        }
        foreach (UIPanel panel in shut)
        {
            panel.gameObject.SetActive(true);
        }
        System.Array.Reverse(shut);
        foreach (UIPanel panel in shut)
        {
            panel.gameObject.SetActive(false);
        }
        OnCreate();
    }

    private void OnEnable()
    {
        HWindowManager.Instance.Register(this);
        OnWindowEnable();
        StartCoroutine(HTimer.FrameNext(OpenPanels));
    }

    private void OnDisable()
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            panel.shown = false;
        }
        OnWindowDisable();
    }

    /// <summary>
    /// Displays the panels that stand open in the window and were not displayed since it opened.
    /// </summary>
    private void OpenPanels()
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
        {
            if (!panel.shown && panel.gameObject.activeInHierarchy)
            {
                panel.Display();
            }
        }
    }

    protected virtual void OnCreate()
    {
    }

    protected virtual void OnWindowEnable()
    {
    }

    protected virtual void OnWindowDisable()
    {
    }

    public void Display()
    {
        gameObject.SetActive(true);
        HWindowManager.Instance.Register(this);
    }

    /// <summary>
    /// Opens the window and displays with the data the panels that open with it (openWith), or else its open
    /// panels.
    /// </summary>
    public void Display(object data)
    {
        Display();
        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        bool chosen = System.Array.Exists(panels, p => p.openWith != string.Empty);
        foreach (UIPanel panel in panels)
        {
            if (chosen ? panel.openWith == data + string.Empty : panel.gameObject.activeInHierarchy)
            {
                panel.Display(data);
            }
        }
    }

    public void Shut()
    {
        gameObject.SetActive(false);
    }

    public UIPanel GetChildPanel(string name)
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            if (panel.gameObject.name == name)
            {
                return panel;
            }
        }
        return null;
    }

    public T GetChildPanelExtension<T>() where T : UIPanelExtension
    {
        Create();
        return GetComponentInChildren<T>(true);
    }

    public void OpenChildPanel(string name)
    {
        GetChildPanel(name).Display();
    }

    public void OpenPanel(string name)
    {
        OpenChildPanel(name);
    }

    /// <summary>
    /// Calls the refresh of every open panel.
    /// </summary>
    public void RefreshPanels()
    {
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
        {
            panel.OnRefersh();
        }
    }
}
