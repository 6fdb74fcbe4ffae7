using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level being edited or played: the grid of cells (one area of AreaWidth×AreaHeight cells, grown by the
/// area buttons), the items placed in it, the routing of senders' states to receivers, and saving and
/// loading it as an EditSceneInfo.
/// </summary>
public class EditMesh : MonoBehaviour
{
    public static EditMesh Instance;
    public const int AreaWidth = 16;
    public const int AreaHeight = 10;
    /// <summary>
    /// The settings a new level starts with.
    /// </summary>
    public static readonly string[] LevelSettings = { "set_name", "set_zhuti", "set_levelDifficulty", "set_levelType", "set_describe", "set_jiangchi", "capture" };

    public Dictionary<string, SpriteButton> allSpriteButtons = new Dictionary<string, SpriteButton>();
    private readonly Dictionary<string, MeshItem> cells = new Dictionary<string, MeshItem>();
    private readonly List<SceneItemBase> items = new List<SceneItemBase>();
    private readonly List<Position2> areas = new List<Position2>();
    private readonly HashSet<SceneItemBase> loading = new HashSet<SceneItemBase>();
    private bool needSave;
    /// <summary>
    /// The settings of the level (name, theme, difficulty, type, description, jackpot, capture).
    /// </summary>
    private EditSceneInfo settings = new EditSceneInfo();

    public bool NeedSave
    {
        get { return needSave; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public static string Key(Vector2 pos)
    {
        return Mathf.RoundToInt(pos.x) + "-" + Mathf.RoundToInt(pos.y);
    }

    public void ChangeNeedSaveStatus(bool status)
    {
        needSave = status;
    }

    /// <summary>
    /// Adds an area of cells whose lower left cell is start, with area buttons on its free sides; its own button hides.
    /// </summary>
    public void EnlargeMesh(Position2 start, SpriteButton button)
    {
        if (button != null || allSpriteButtons.TryGetValue(start.x + "," + start.y, out button))
        {
            button.Hide();
        }
        if (areas.Exists(a => a.x == start.x && a.y == start.y))
        {
            return;
        }
        areas.Add(start);
        for (int x = start.x; x < start.x + AreaWidth; x++)
        {
            for (int y = start.y; y < start.y + AreaHeight; y++)
            {
                string key = x + "-" + y;
                if (!cells.ContainsKey(key))
                {
                    cells[key] = new MeshItem { pos = new Position2(x, y), name = key };
                }
            }
        }
        if (GameCenter.Instance == null || GameCenter.Instance.GameStatus == GameStatus.Edit)
        {
            AddAreaButton(new Position2(start.x + AreaWidth, start.y), DirectionType.Right);
            AddAreaButton(new Position2(start.x - AreaWidth, start.y), DirectionType.Left);
            AddAreaButton(new Position2(start.x, start.y + AreaHeight), DirectionType.Up);
        }
        ChangeNeedSaveStatus(true);
    }

    private void AddAreaButton(Position2 next, DirectionType direction)
    {
        if (areas.Exists(a => a.x == next.x && a.y == next.y) || allSpriteButtons.ContainsKey("" + next.x + "," + next.y))
        {
            return;
        }
        GameObject go = new GameObject("AreaButton" + next.x + "," + next.y);
        go.transform.SetParent(transform);
        go.transform.position = new Vector3(next.x + AreaWidth / 2f, next.y + AreaHeight / 2f, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        SpriteButton button = go.AddComponent<SpriteButton>();
        button.direction = direction;
        button.SetNextPos(next);
    }

    public MeshItem FindMeshItem(Vector2 pos)
    {
        MeshItem cell;
        return cells.TryGetValue(Key(pos), out cell) ? cell : null;
    }

    public SceneItemBase GetSceneItemOne(Vector2 pos)
    {
        MeshItem cell = FindMeshItem(pos);
        return cell == null || cell.item == null ? null : cell.item;
    }

    /// <summary>
    /// The item at a cell written "x-y".
    /// </summary>
    public SceneItemBase GetSceneItemOne(string pos)
    {
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(pos ?? string.Empty, @"^(-?[0-9.]+)-(-?[0-9.]+)$");
        if (!m.Success)
        {
            return null;
        }
        return GetSceneItemOne(new Vector2(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)));
    }

    public List<SceneItemBase> GetAllSceneItem()
    {
        items.RemoveAll(i => i == null);
        return new List<SceneItemBase>(items);
    }

    /// <summary>
    /// The placed items of a kind (while a level loads, those created so far: a pair's number is its order).
    /// </summary>
    public int GetItemCount(string id)
    {
        return GetAllSceneItem().FindAll(i => i.ID == id && !loading.Contains(i)).Count;
    }

    private IEnumerable<Vector2> CellsOf(SceneItemBase item)
    {
        yield return item.mScenePos;
        if (item.mChildBlockPos != null)
        {
            foreach (Vector2 offset in item.mChildBlockPos)
            {
                if (offset != Vector2.zero)
                {
                    yield return item.mScenePos + offset;
                }
            }
        }
    }

    /// <summary>
    /// Whether an item could stand at the cell: all its cells inside the area and free (or its own).
    /// </summary>
    public bool CanPut(SceneItemBase item, Vector2 pos)
    {
        Vector2 old = item.mScenePos;
        item.mScenePos = pos;
        bool ok = true;
        foreach (Vector2 p in CellsOf(item))
        {
            MeshItem cell = FindMeshItem(p);
            if (cell == null || (cell.item != null && cell.item != item))
            {
                ok = false;
            }
        }
        item.mScenePos = old;
        return ok;
    }

    /// <summary>
    /// Registers an item at its cells (it keeps its place).
    /// </summary>
    public void PutSceneItem(SceneItemBase item)
    {
        if (!items.Contains(item))
        {
            items.Add(item);
        }
        item.name = item.ID;
        if (item.SceneItemInfo == null)
        {
            item.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(item.ID);
        }
        item.transform.SetParent(transform, true);
        foreach (Vector2 p in CellsOf(item))
        {
            MeshItem cell = FindMeshItem(p);
            if (cell != null)
            {
                cell.item = item;
                cell.status = MeshItemStatus.Occupied;
            }
        }
        ChangeNeedSaveStatus(true);
    }

    private void FreeCells(SceneItemBase item)
    {
        foreach (MeshItem cell in cells.Values)
        {
            if (cell.item == item)
            {
                cell.item = null;
                cell.status = MeshItemStatus.Free;
            }
        }
    }

    /// <summary>
    /// Moves a placed item to another cell when it fits there, telling it of the change at both places (bricks
    /// retile their neighbours: twice at the old place, as a delete does); false leaves it where it was.
    /// </summary>
    public bool MoveSceneItem(SceneItemBase item, Vector2 pos)
    {
        if (!CanPut(item, pos))
        {
            return false;
        }
        FreeCells(item);
        item.OnChanged();
        item.OnChanged();
        item.SetPos(pos);
        PutSceneItem(item);
        item.OnChanged();
        return true;
    }

    public void RemoveSceneItem(SceneItemBase item)
    {
        if (item == null || !items.Contains(item))
        {
            return;
        }
        items.Remove(item);
        FreeCells(item);
        item.TriggerDestroyEvent();
        Destroy(item.gameObject);
        ChangeNeedSaveStatus(true);
    }

    /// <summary>
    /// A sender's state changed: its receivers take the combined state of their senders.
    /// </summary>
    public void BroadCastTrigger(int id, bool status)
    {
        Route(id, status);
    }

    /// <summary>
    /// Makes the receivers of the id take the combined state of their senders again (status when none is placed).
    /// </summary>
    public void SendCastTrigger(int id, bool status)
    {
        Route(id, status);
    }

    private void Route(int id, bool status)
    {
        List<bool> states = new List<bool>();
        foreach (SceneItemBase item in GetAllSceneItem())
        {
            IItemTriggerListener sender = item as IItemTriggerListener;
            if (sender != null && sender.TriggerID == id)
            {
                states.Add(sender.Status);
            }
        }
        foreach (SceneItemBase item in GetAllSceneItem())
        {
            IItemReceiverListener receiver = item as IItemReceiverListener;
            if (receiver != null && receiver.ReceiveID == id && !ReferenceEquals(receiver, null))
            {
                receiver.ReceiveMessage(id, states.Count == 0 ? status : Combine(receiver.ReceiveStatus, states));
            }
        }
    }

    /// <summary>
    /// Whether a receiver is on, given its senders' states.
    /// </summary>
    public static bool Combine(ReceiveStatus rule, List<bool> states)
    {
        int on = states.FindAll(s => s).Count;
        int off = states.Count - on;
        switch (rule)
        {
            case ReceiveStatus.AllActive: return off == 0;
            case ReceiveStatus.AnyActive: return on > 0;
            case ReceiveStatus.SingleActive: return on == 1;
            case ReceiveStatus.SingleUnactive: return off == 1;
            case ReceiveStatus.AllUnactive: return on == 0;
            default: return off > 0;
        }
    }

    /// <summary>
    /// Puts every item back in its edit state (before a run restarts).
    /// </summary>
    public void ShutDownPhysics()
    {
        foreach (SceneItemBase item in GetAllSceneItem())
        {
            item.HoldOn();
        }
    }

    /// <summary>
    /// Puts every item in play.
    /// </summary>
    public void StartPhysics()
    {
        foreach (SceneItemBase item in GetAllSceneItem())
        {
            item.HoldOff();
        }
    }

    public string GetLevelMeta(string key)
    {
        return settings.GetMetaValue(key);
    }

    public void PutLevelMeta(string key, string value)
    {
        settings.PutMetaValue(key, value);
        ChangeNeedSaveStatus(true);
    }

    /// <summary>
    /// The level as it stands: its settings, areas and items.
    /// </summary>
    public EditSceneInfo GetSceneInfo()
    {
        EditSceneInfo info = new EditSceneInfo();
        foreach (MetaValue meta in settings.metas)
        {
            info.PutMetaValue(meta.tag, meta.value);
        }
        List<string> areaText = areas.ConvertAll(a => a.x + "," + a.y);
        info.PutMetaValue("areas", string.Join(";", areaText.ToArray()));
        foreach (SceneItemBase item in GetAllSceneItem())
        {
            info.items.Add(item.GetSceneItemInfo());
        }
        return info;
    }

    /// <summary>
    /// Saves the level under its id (a new id for a new level) to the local list.
    /// </summary>
    public string SaveLevel()
    {
        if (ChartManager.selectEditMap == string.Empty)
        {
            ChartManager.selectEditMap = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
        ChartManager.Instance.SaveScene(ChartManager.selectEditMap, GetSceneInfo());
        ChangeNeedSaveStatus(false);
        return ChartManager.selectEditMap;
    }

    /// <summary>
    /// Builds a level: its areas, then its items (from their views by id), each given its saved info; then all
    /// are told they are created, and put in edit or in play.
    /// </summary>
    public IEnumerator LoadLevel(EditSceneInfo info, bool play)
    {
        settings = new EditSceneInfo();
        foreach (string key in LevelSettings)
        {
            string value = info.GetMetaValue(key);
            settings.PutMetaValue(key, value == string.Empty && key != "set_name" && key != "set_describe" && key != "capture" ? "0" : value);
        }
        string areaText = info.GetMetaValue("areas");
        if (areaText == string.Empty)
        {
            EnlargeMesh(new Position2(0, 0), null);
        }
        else
        {
            foreach (string area in areaText.Split(';'))
            {
                string[] xy = area.Split(',');
                EnlargeMesh(new Position2(int.Parse(xy[0]), int.Parse(xy[1])), null);
            }
        }
        List<SceneItemBase> created = new List<SceneItemBase>();
        List<SceneItemInfo> infos = new List<SceneItemInfo>();
        foreach (SceneItemInfo itemInfo in info.items)
        {
            GameObject view = Resources.Load<GameObject>(itemInfo.id);
            if (view == null)
            {
                Debug.LogError("No view for scene item " + itemInfo.id);
                continue;
            }
            SceneItemBase item = Instantiate(view).GetComponent<SceneItemBase>();
            item.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(itemInfo.id);
            item.ID = itemInfo.id;
            item.mScenePos = new Vector2(itemInfo.pos.x, itemInfo.pos.y);
            item.SetPos(item.mScenePos);
            PutSceneItem(item);
            loading.Add(item);
            created.Add(item);
            infos.Add(itemInfo);
        }
        // The items start (and find their parts) before they take their saved parameters.
        yield return null;
        for (int i = 0; i < created.Count; i++)
        {
            if (infos[i].metas == null)
            {
                infos[i].metas = new List<MetaValue>();
            }
            created[i].InitSceneItemInfo(infos[i]);
            loading.Remove(created[i]);
            created[i].OnCreate();
        }
        foreach (SceneItemBase item in created)
        {
            item.OnCreateEndAll();
        }
        foreach (SceneItemBase item in created)
        {
            item.HoldOn();
        }
        if (play)
        {
            foreach (SpriteButton button in allSpriteButtons.Values)
            {
                button.Hide();
            }
        }
        ChangeNeedSaveStatus(false);
    }
}
