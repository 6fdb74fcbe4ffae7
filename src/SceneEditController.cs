/*
 * Turns mouse input in edit mode into placing, selecting and moving scene items on an integer
 * grid. EditMesh records which cells are taken, and UIEditMainWindow shows the selection. Update
 * acts only while GameCenter reports Edit status and a main camera exists. A press on an item
 * starts a drag, each held frame snaps its transform to the cell under the cursor, and release
 * either commits the move through EditMesh or restores the start cell. The static status is shared
 * by all code that reads it and is reset in Awake, so every load of the scene starts at None.
 */
using UnityEngine;

/// <summary>
/// The editor's hand: a palette click places the item at the free cell nearest the view's centre; a press on a
/// placed item selects it, and dragging moves it to the cell where it is let go (back where it was when that
/// cell is taken).
/// </summary>
public class SceneEditController : MonoBehaviour, IEditButtonListener
{
    public static SceneEditController Instance;
    public static EditStatus status = EditStatus.None;

    public SceneItemBase selectItem;
    /// <summary>
    /// The item's cell at the press, restored when the drop cell is refused.
    /// </summary>
    private Vector2 dragStart;
    private bool dragging;

    private void Awake()
    {
        Instance = this;
        status = EditStatus.None;
    }

    private static Vector2 CellUnderMouse()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Rounding maps world points to cells: world (2.6, -0.4) gives cell (3, 0).
        return new Vector2(Mathf.RoundToInt(world.x), Mathf.RoundToInt(world.y));
    }

    private void Update()
    {
        if (GameCenter.Instance.GameStatus != GameStatus.Edit || Camera.main == null)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A press on an empty cell does nothing here, so the current selection stays.
            SceneItemBase item = EditMesh.Instance.GetSceneItemOne(CellUnderMouse());
            if (item != null)
            {
                Select(item);
                dragStart = item.mScenePos;
                dragging = true;
                status = EditStatus.Drag;
            }
        }
        if (dragging && selectItem != null && Input.GetMouseButton(0))
        {
            // Only the transform follows the cursor while dragging; EditMesh is told of the move
            // only on release.
            selectItem.transform.position = CellUnderMouse();
        }
        if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
            status = EditStatus.SelectItem;
            if (selectItem == null)
            {
                return;
            }
            Vector2 cell = CellUnderMouse();
            // A drop on the starting cell asks nothing of EditMesh; otherwise a refused
            // MoveSceneItem snaps the item back to dragStart and shows a tip.
            if (cell != dragStart && !EditMesh.Instance.MoveSceneItem(selectItem, cell))
            {
                selectItem.transform.position = dragStart;
                UITipsWindow.Instance.ShowDialog("这里放不下");
            }
            // Re-selecting refreshes the window's label with the item's final position.
            Select(selectItem);
        }
    }

    public void Select(SceneItemBase item)
    {
        selectItem = item;
        status = EditStatus.SelectItem;
        UIEditMainWindow window = HWindowManager.Instance.GetWindow<UIEditMainWindow>();
        if (window != null)
        {
            window.ShowSelected(item);
        }
    }

    public void CancleSelectItem()
    {
        // status is left as it was; only the selection, the drag flag and the label are cleared.
        selectItem = null;
        dragging = false;
        UIEditMainWindow window = HWindowManager.Instance.GetWindow<UIEditMainWindow>();
        if (window != null)
        {
            window.ShowSelected(null);
        }
    }

    /// <summary>
    /// Places the palette's item at the free cell nearest the centre of the view with the parameter values that
    /// its property window shows first, and selects it; both halves of a pair show their number, as after loading.
    /// </summary>
    public void OnUISceneItemClick(UISceneItem sceneItem)
    {
        // The chart's id is both the Resources path of the prefab and the item's ID.
        GameObject view = Resources.Load<GameObject>(sceneItem.chart.id);
        if (view == null)
        {
            UITipsWindow.Instance.ShowDialog("没有这个物体");
            return;
        }
        // With no main camera the search starts at the origin.
        Vector3 centre = Camera.main == null ? Vector3.zero : Camera.main.transform.position;
        SceneItemBase item = Instantiate(view).GetComponent<SceneItemBase>();
        item.ID = sceneItem.chart.id;
        item.SceneItemInfo = sceneItem.chart;
        Vector2? cell = FreeCellNear(item, new Vector2(Mathf.RoundToInt(centre.x), Mathf.RoundToInt(centre.y)));
        if (cell == null)
        {
            // No free cell in range: the new instance is destroyed before EditMesh ever records
            // it.
            Destroy(item.gameObject);
            UITipsWindow.Instance.ShowDialog("没有空位了");
            return;
        }
        item.SetPos(cell.Value);
        EditMesh.Instance.PutSceneItem(item);
        // When OnDragCreate returns false, the selection is cleared instead of the item being
        // selected.
        if (item.OnDragCreate())
        {
            foreach (SceneItemMeta meta in TableFileReader.Instance.LoadToBean<SceneItemMeta>().FindAll(m => m.item_id == item.ID))
            {
                // Keys containing "input" get an empty value; others take the first '|' option and
                // its text after the first ':', so "left:1|right:2" puts "1". An option with no
                // colon is kept whole, because IndexOf returns -1 and Substring(0) is the whole
                // string.
                string first = meta.meta_key.Contains("input") ? string.Empty : meta.meta_value.Split('|')[0];
                item.PutItemMeta(meta.meta_key, first.Substring(first.IndexOf(':') + 1));
            }
            if (item is TwinItem && (item as TwinItem).otherTwinItem != null)
            {
                HWindowManager.Instance.GetWindow<UIEditMainWindow>().ChangeCodeText((item as TwinItem).otherTwinItem);
                HWindowManager.Instance.GetWindow<UIEditMainWindow>().ChangeCodeText(item as TwinItem);
            }
            Select(item);
        }
        else
        {
            CancleSelectItem();
        }
    }

    private static Vector2? FreeCellNear(SceneItemBase item, Vector2 centre)
    {
        // Searches square rings of radius r from 0 to 39: r=0 is the centre, r=1 the eight cells
        // around it. Within a ring, rows go from dy=-r upward and cells left to right, and the
        // first cell CanPut accepts wins; null comes back after the 81x81 square is exhausted.
        for (int r = 0; r < 40; r++)
        {
            for (int dy = -r; dy <= r; dy++)
            {
                for (int dx = -r; dx <= r; dx++)
                {
                    // Skips cells inside the ring, which earlier radii already tried.
                    if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) != r)
                    {
                        continue;
                    }
                    Vector2 cell = centre + new Vector2(dx, dy);
                    if (EditMesh.Instance.CanPut(item, cell))
                    {
                        return cell;
                    }
                }
            }
        }
        return null;
    }
}
