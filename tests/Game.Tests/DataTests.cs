/*
 * Exercises the game's own data layer end to end. MessageData packs ints, strings, objects and
 * lists into bytes and reads them back in write order. User data, list caches, challenge progress
 * and settings are written as files under AssetPath.filepath. Tables answer by id, and small
 * time-text and picture helpers are checked. Tests that touch files or settings call World.Boot
 * first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game's own data layer: message format, local files, tables, settings, banned words.</summary>
public class DataTests
{
    /// <summary>
    /// Holds a scalar, a string, a nested list and a nested object, so one round trip covers each
    /// kind of field.
    /// </summary>
    class Row
    {
        public int id;
        public string name;
        public List<MetaValue> metas = new List<MetaValue>();
        public Position2 inner;
    }

    [Fact]
    public void MessagesReadBackIntsStringsObjectsAndListsInOrder()
    {
        var m = new MessageData();
        m.AddInt(-7);
        m.AddString("关卡");
        m.AddObject(new Row { id = 3, name = "a", metas = { new MetaValue("k", "v") }, inner = new Position2(4, 9) });
        m.AddObject(new List<MetaValue> { new MetaValue("x", "1"), new MetaValue("y", "2") });
        // The reader is built from the serialized bytes, not from m, so the assertions check what
        // actually goes over the wire.
        var r = MessageData.CreateMessage(m.ToDataBytes());
        Assert.Equal(-7, r.GetInt());
        Assert.Equal("关卡", r.GetString());
        var row = new Row();
        // Reads must follow write order: the int, then the string, then this Row, then the list.
        r.Pakcet2Object(row);
        Assert.Equal(3, row.id);
        Assert.Equal("v", row.metas[0].value);
        Assert.Equal(9, row.inner.y);
        var list = new List<MetaValue>();
        r.Pakcet2Object(list);
        Assert.Equal(new[] { "x", "y" }, list.ConvertAll(v => v.tag));
        // Past the last written value, GetInt gives 0.
        Assert.Equal(0, r.GetInt());
    }

    [Fact]
    public void LocalUserStoreSurvivesARestart()
    {
        World.Boot();
        string dir = AssetPath.filepath;
        XUserInfoManager.SaveUserData("userID", "12345");
        Assert.Equal("", XUserInfoManager.GetUserData("missing"));
        // The in-memory map is cleared and then refilled from userData.xbc, so the final value can
        // only have come from the file.
        XUserInfoManager.userMeta.Clear();
        new FileIO(dir);
        MessageData.CreateMessage(File.ReadAllBytes(Path.Combine(dir, "userData.xbc"))).Pakcet2Object(XUserInfoManager.userMeta);
        Assert.Equal("12345", XUserInfoManager.GetUserData("userID"));
    }

    [Fact]
    public void ListCacheFileRefillsTheList()
    {
        World.Boot();
        CacheHelper.DataCaching("levels.cache", new List<XUserLevelVo> { new XUserLevelVo { levelId = 5, levelName = "a" }, new XUserLevelVo { levelId = 6 } });
        var back = new List<XUserLevelVo>();
        CacheHelper.CacheLoading("levels.cache", back);
        Assert.Equal(new[] { 5, 6 }, back.ConvertAll(v => v.levelId));
    }

    [Fact]
    public void ChallengeProgressFileMarksAPassedLevel()
    {
        World.Boot();
        Assert.Null(XUserInfoManager.LoadChallengeData());
        XUserInfoManager.SaveChallengeData(new ChallengeData(new List<XUserLevelVo> { new XUserLevelVo { levelId = 7 }, new XUserLevelVo { levelId = 8 } }));
        XUserInfoManager.ModifyChallengeStatus(8);
        // An id that is not in the saved list is passed too; the result expects only level 8 to be
        // marked, as isPassed 0 then 1.
        XUserInfoManager.ModifyChallengeStatus(99);
        var data = XUserInfoManager.LoadChallengeData();
        Assert.Equal(new[] { 0, 1 }, data.challengeLevels.ConvertAll(v => v.isPassed));
    }

    [Fact]
    public void SettingsAreSavedInTheDataFolderAndEmptyWhenUnset()
    {
        World.Boot();
        // A key that was never saved reads as an empty string, not null.
        Assert.Equal("", ChartManager.Instance.GetSetingValue("Role"));
        ChartManager.Instance.PutAndSaveSetingValue("Role", "1");
        Assert.True(File.Exists(Path.Combine(AssetPath.filepath, "userSet.xbc")));
        Assert.Equal("1", ChartManager.Instance.GetSetingValue("Role"));
    }

    [Fact]
    public void TablesGiveTextsAudioAndNothingForUnknownIds()
    {
        Assert.Equal("两次输入的密码不一致", ChartManager.Instance.GetTextInfoByID("100504").content);
        Assert.Equal("", ChartManager.Instance.GetTextInfoByID("999999").content);
        Assert.Equal("Audio/Audio-jump", ChartManager.Instance.FindAudioInfoByID(30).Audiopath);
        // Entries are split on '|' and each entry on ':', so "右:1" becomes the second entry, with
        // tag 右 and value 1.
        var metas = (List<MetaValue>)TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<MetaValue>), "左:-1|右:1");
        Assert.Equal("右", metas[1].tag);
        Assert.Equal("1", metas[1].value);
    }

    [Fact]
    public void TimeTextIsMinutesAndSeconds()
    {
        // 65 seconds is 1 minute and 5 seconds, and each part is padded to two digits.
        Assert.Equal("01:05", GameUtils.IntToTiemrStr(65));
        Assert.Equal("00:00", GameUtils.IntToTiemrStr(0));
    }

    [Fact]
    public void LabelPicturesComeFromTheirFolders()
    {
        var host = World.SignIn();
        Assert.Equal("LabelPictureFrame2", XResourcesUtils.LabelPictureFrame(2).name);
        // Index 5 gives null, so callers must handle a missing picture.
        Assert.Null(XResourcesUtils.LabelPictureFrame(5));
        var resource = Camera.main.GetComponent<XResource>();
        Assert.Equal("1005", resource.LabelType("1005").name);
    }
}
