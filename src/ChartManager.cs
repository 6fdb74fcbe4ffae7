using System;
using System.Collections.Generic;

/// <summary>
/// Text ids and their texts.
/// </summary>
public class TextInfo
{
    public string id;
    public string content;
}

/// <summary>
/// Audio ids and the clip path of each.
/// </summary>
public class AudioInfo
{
    public int id;
    public string Audiopath;
}

/// <summary>
/// An item of the encyclopedia, as the old panels read it; the rows are the ItemTables rows.
/// </summary>
public class ItemInfo
{
    public string itemID;
    public int type;
    public string itemName;
    public string texture;
    public string itemDes;
}

/// <summary>
/// A level of the old adventure map: its chapter (1000, 2000…), cost and rewards (coin type 0 gold, else diamond).
/// </summary>
public class LevelData
{
    public int LevelID;
    public int LevelSections;
    public string LevelName;
    public int NeedCoinType;
    public int NeedCoinNum;
    public int FirstRewardCoinType;
    public int FirstRewardCoinNum;
    public int NormalRewardCoinType;
    public int NormalRewardCoinNum;
}

/// <summary>
/// A scene item kind: its id (the view loaded for it), palette type and sub type (0 hidden) and sound.
/// </summary>
public class SceneItemChart
{
    public string id;
    public string name;
    public int type;
    public int subType;
    public string audioPath;
}

/// <summary>
/// A playable role.
/// </summary>
public class RoleInfo
{
    public int id;
    public string name;
}

/// <summary>
/// The game's charts (texts, audio, items, old adventure levels, scene items), the local settings and the
/// locally saved levels. Settings live in userSet.xbc, the level list in mapList.xbc and each level in
/// map_&lt;id&gt;.xbc, all in the data folder and all in the MessageData format.
/// </summary>
public class ChartManager
{
    private const string SettingFile = "userSet.xbc";
    private const string MapListFile = "mapList.xbc";

    private static ChartManager instance;

    /// <summary>
    /// The saved level the edit scene opens; empty for a new level.
    /// </summary>
    public static string selectEditMap = string.Empty;

    /// <summary>
    /// The jackpot of each value of a level's set_jiangchi setting.
    /// </summary>
    public static Dictionary<string, int> JiangchiMap = new Dictionary<string, int>
    {
        { "0", 0 }, { "1", 1000 }, { "2", 3000 }, { "3", 5000 }, { "4", 8000 }
    };

    private List<MetaValue> userSet;
    private readonly string folder = AssetPath.filepath;
    private readonly FileIO fileIO = new FileIO(AssetPath.filepath);

    public static ChartManager Instance
    {
        get
        {
            if (instance == null || instance.folder != AssetPath.filepath)
            {
                instance = new ChartManager();
            }
            return instance;
        }
    }

    private List<MetaValue> UserSet
    {
        get
        {
            if (userSet == null)
            {
                userSet = new List<MetaValue>();
                if (fileIO.HasFile(SettingFile))
                {
                    MessageData.CreateMessage(fileIO.ReadFile(SettingFile)).Pakcet2Object(userSet);
                }
            }
            return userSet;
        }
    }

    /// <summary>
    /// The local setting, or "" when it was never set.
    /// </summary>
    public string GetSetingValue(string key)
    {
        MetaValue meta = UserSet.Find(v => v.tag == key);
        return meta == null ? string.Empty : meta.value;
    }

    public void PutSetingValue(string key, string value)
    {
        MetaValue meta = UserSet.Find(v => v.tag == key);
        if (meta == null)
        {
            UserSet.Add(new MetaValue(key, value));
        }
        else
        {
            meta.value = value;
        }
    }

    public void PutAndSaveSetingValue(string key, string value)
    {
        PutSetingValue(key, value);
        SaveUserLoaclSet();
    }

    public void SaveUserLoaclSet()
    {
        MessageData data = new MessageData();
        data.AddObject(UserSet);
        fileIO.SaveFile(SettingFile, data.ToDataBytes());
    }

    public TextInfo GetTextInfoByID(string id)
    {
        return TableFileReader.Instance.LoadToBean<TextInfo>().Find(v => v.id == id) ?? new TextInfo { id = id, content = string.Empty };
    }

    public AudioInfo FindAudioInfoByID(int id)
    {
        return TableFileReader.Instance.LoadToBean<AudioInfo>().Find(v => v.id == id) ?? new AudioInfo { id = id, Audiopath = string.Empty };
    }

    public List<ItemInfo> GetItemInfo()
    {
        return TableFileReader.Instance.LoadToBean<ItemTables>().ConvertAll(v => new ItemInfo
        {
            itemID = v.id.ToString(), type = v.ItemType, itemName = v.ItemName, texture = v.ItemPicture, itemDes = v.ItemDescribe
        });
    }

    public ItemInfo GetItemInfoByID(string id)
    {
        return GetItemInfo().Find(v => v.itemID == id);
    }

    public List<LevelData> GetLevelData()
    {
        return TableFileReader.Instance.LoadToBean<LevelData>();
    }

    public List<SceneItemChart> GetSceneItemChart()
    {
        return TableFileReader.Instance.LoadToBean<SceneItemChart>();
    }

    public SceneItemChart FindSceneItemChart(string id)
    {
        return GetSceneItemChart().Find(v => v.id == id);
    }

    /// <summary>
    /// The locally saved levels, oldest first.
    /// </summary>
    public List<SceneMapList> ReadMapList()
    {
        List<SceneMapList> list = new List<SceneMapList>();
        if (fileIO.HasFile(MapListFile))
        {
            MessageData.CreateMessage(fileIO.ReadFile(MapListFile)).Pakcet2Object(list);
        }
        return list;
    }

    private void SaveMapList(List<SceneMapList> list)
    {
        MessageData data = new MessageData();
        data.AddObject(list);
        fileIO.SaveFile(MapListFile, data.ToDataBytes());
    }

    /// <summary>
    /// The saved level's bytes; empty when there is no such level.
    /// </summary>
    public byte[] ReadSceneOfBytes(string id)
    {
        string file = "map_" + id + ".xbc";
        return fileIO.HasFile(file) ? fileIO.ReadFile(file) : new byte[0];
    }

    public EditSceneInfo ReadScene(string id)
    {
        EditSceneInfo info = new EditSceneInfo();
        MessageData.CreateMessage(ReadSceneOfBytes(id)).Pakcet2Object(info);
        return info;
    }

    /// <summary>
    /// Saves a level under its id and lists it (named by its set_name setting), or updates its entry.
    /// </summary>
    public void SaveScene(string id, EditSceneInfo info)
    {
        MessageData data = new MessageData();
        data.AddObject(info);
        fileIO.SaveFile("map_" + id + ".xbc", data.ToDataBytes());
        List<SceneMapList> list = ReadMapList();
        SceneMapList entry = list.Find(v => v.mapID == id);
        if (entry == null)
        {
            entry = new SceneMapList { mapID = id, isUpLoad = true };
            list.Add(entry);
        }
        entry.mapName = info.GetMetaValue("set_name");
        entry.mapDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        SaveMapList(list);
    }

    /// <summary>
    /// Takes a level off the local list: after it was uploaded, or when the player deletes it.
    /// </summary>
    public void ChangeMapListUpLoad(string id)
    {
        List<SceneMapList> list = ReadMapList();
        list.RemoveAll(v => v.mapID == id);
        SaveMapList(list);
    }
}
