using System;
using System.Collections.Generic;

/// <summary>
/// A grid cell.
/// </summary>
[Serializable]
public class Position2
{
    public int x;
    public int y;

    public Position2()
    {
    }

    public Position2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// A placed scene item as a level stores it: its kind, parameters, cell and z angle.
/// </summary>
[Serializable]
public class SceneItemInfo
{
    public string id;
    public List<MetaValue> metas;
    public Position2 pos = new Position2();
    public float rotate;
}

/// <summary>
/// A level: its settings (name, theme, difficulty, type, description, jackpot, capture) and its items.
/// </summary>
public class EditSceneInfo
{
    public List<MetaValue> metas = new List<MetaValue>();
    public List<SceneItemInfo> items = new List<SceneItemInfo>();

    /// <summary>
    /// The setting's value, or "" when the level has none.
    /// </summary>
    public string GetMetaValue(string key)
    {
        MetaValue meta = metas.Find(v => v.tag == key);
        return meta == null ? string.Empty : meta.value;
    }

    public void PutMetaValue(string key, string value)
    {
        MetaValue meta = metas.Find(v => v.tag == key);
        if (meta == null)
        {
            metas.Add(new MetaValue(key, value));
        }
        else
        {
            meta.value = value;
        }
    }
}

/// <summary>
/// An entry of the local list of saved levels; isUpLoad: the level may be uploaded.
/// </summary>
public class SceneMapList
{
    public string mapID;
    public string mapName;
    public string mapDate;
    public bool isUpLoad;
}
