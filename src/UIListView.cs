using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list whose rows are clones of a template (listItem), added to the content of its scroll view.
/// </summary>
public class UIListView : MonoBehaviour
{
    [SerializeField]
    private GameObject template;
    public ScrollRect scrollRect;
    private Transform content;
    private readonly List<GameObject> items = new List<GameObject>();

    /// <summary>
    /// The row template; by default the descendant named "listItem".
    /// </summary>
    public GameObject listItem
    {
        get { Init(); return template; }
        set { Init(); template = value; }
    }

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (content != null)
        {
            return;
        }
        if (template == null)
        {
            Transform found = FindDeep(transform, "listItem");
            template = found == null ? null : found.gameObject;
        }
        if (scrollRect == null)
        {
            scrollRect = GetComponentInChildren<ScrollRect>(true) ?? GetComponent<ScrollRect>();
        }
        content = scrollRect != null && scrollRect.content != null ? scrollRect.content
            : template != null && template.transform.parent != null ? template.transform.parent : transform;
        if (template != null && template.transform.parent != null)
        {
            template.SetActive(false);
        }
    }

    private static Transform FindDeep(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDeep(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds a clone of the template (named after it with the count of rows before it) at the index (-1: at the
    /// end) and returns it.
    /// </summary>
    public GameObject AddItem(int index = -1, bool isSelect = false, int siblingIndex = -1)
    {
        Init();
        GameObject item = Instantiate(template, content);
        item.name = template.name + items.Count;
        item.SetActive(true);
        if (index < 0 || index > items.Count)
        {
            index = items.Count;
        }
        items.Insert(index, item);
        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.SetAsLastSibling();
        }
        return item;
    }

    public T AddItem<T>(int index = -1, bool isSelect = false)
    {
        return AddItem(index, isSelect).GetComponent<T>();
    }

    public GameObject GetItem(int index)
    {
        return items[index];
    }

    public int GetLength()
    {
        return items.Count;
    }

    public IEnumerable<GameObject> Tolist()
    {
        return items.ToArray();
    }

    public void RemoveItem(GameObject item)
    {
        items.Remove(item);
        Destroy(item);
    }

    public void ClearItems()
    {
        DestroyAllItems();
    }

    public void DestroyAllItems()
    {
        Init();
        foreach (GameObject item in items)
        {
            item.SetActive(false);
            Destroy(item);
        }
        items.Clear();
    }

    /// <summary>
    /// Scrolls to a place of the list from 0 (its end) to 1 (its top).
    /// </summary>
    public void MoveTo(float place)
    {
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(place);
        }
    }

    /// <summary>
    /// Scrolls to the row of this index (0: the top).
    /// </summary>
    public void MoveTo(int index)
    {
        MoveTo(items.Count <= 1 ? 1f : 1 - (float)index / (items.Count - 1));
    }

    public void MoveTop()
    {
        MoveTo(1f);
    }

    public void MoveEnd()
    {
        MoveTo(0f);
    }

    public void AlignVertical(float height)
    {
    }
}
