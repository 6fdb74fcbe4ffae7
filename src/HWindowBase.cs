using UnityEngine;

/// <summary>
/// A window: the root of a screen and of its panels. It sets up all its panels, open or not, when it is created.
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
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            panel.Create(this);
        }
        OnCreate();
    }

    private void OnEnable()
    {
        HWindowManager.Instance.Register(this);
        OnWindowEnable();
    }

    private void OnDisable()
    {
        OnWindowDisable();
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
    /// Opens the window and hands the data to its open panels.
    /// </summary>
    public void Display(object data)
    {
        Display();
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
        {
            panel.Display(data);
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
