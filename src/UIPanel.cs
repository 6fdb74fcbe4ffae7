using UnityEngine;

/// <summary>
/// A panel of a window: opens, shuts and refreshes, and passes each of these to its extensions. An exclusive
/// panel shuts its exclusive siblings when it opens (tabs).
/// </summary>
public class UIPanel : MonoBehaviour
{
    public HWindowBase windowParent;
    /// <summary>
    /// An exclusive panel shuts its exclusive siblings when it opens.
    /// </summary>
    public bool exclusive;
    /// <summary>
    /// The data (as text) of the window's Display(data) that opens this panel.
    /// </summary>
    public string openWith = string.Empty;
    [System.NonSerialized]
    public bool shown;
    private bool created;

    private void Awake()
    {
        Create();
    }

    /// <summary>
    /// Joins the panel to its window and its extensions to the panel.
    /// </summary>
    public void Bind(HWindowBase window)
    {
        windowParent = window;
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.BasePanel = this;
        }
    }

    /// <summary>
    /// Creates the panel once, when it first becomes active: OnCreate, then the extensions' OnPanelCreate.
    /// </summary>
    public void Create()
    {
        if (created)
        {
            return;
        }
        created = true;
        if (windowParent == null)
        {
            Bind(GetComponentInParent<HWindowBase>());
        }
        OnCreate();
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.OnPanelCreate();
        }
    }

    protected virtual void OnCreate()
    {
    }

    /// <summary>
    /// Shows the panel.
    /// </summary>
    protected virtual void OnDisplay()
    {
        gameObject.SetActive(true);
        shown = true;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Hides the panel.
    /// </summary>
    public virtual void OnShut()
    {
        shown = false;
        gameObject.SetActive(false);
    }

    public void Display()
    {
        if (exclusive && transform.parent != null)
        {
            foreach (Transform sibling in transform.parent)
            {
                UIPanel other = sibling.GetComponent<UIPanel>();
                if (other != null && other != this && other.exclusive && other.gameObject.activeSelf)
                {
                    other.Shut();
                }
            }
        }
        OnDisplay();
        Create();
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.OnPanelDisplay();
        }
    }

    /// <summary>
    /// Opens the panel, then hands the data to its extensions.
    /// </summary>
    public virtual void Display(object data)
    {
        Display();
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.OnPanelDisplay(data);
        }
    }

    public void Shut()
    {
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.OnPanelShut();
        }
        OnShut();
    }

    public void OnRefersh()
    {
        foreach (UIPanelExtension extension in GetComponents<UIPanelExtension>())
        {
            extension.OnPanelRefersh();
        }
    }

    /// <summary>
    /// Opens the sibling panel of that name.
    /// </summary>
    public void StartPanel(string name)
    {
        Transform sibling = transform.parent == null ? null : transform.parent.Find(name);
        UIPanel panel = sibling == null ? windowParent.GetChildPanel(name) : sibling.GetComponent<UIPanel>();
        panel.Display();
    }
}
