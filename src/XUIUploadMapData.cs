/*
 * Plain data classes for levels and players, each with an explicit empty constructor.
 * XUploadMapData is the payload that XUIUnloadItem.OnUpLoadClick fills and posts. The others hold
 * level, play, comment and record fields. Many fields have non-null defaults (empty strings, a
 * head of "0", a uid or lid of -1), so a fresh instance can be read without null checks on those
 * fields.
 */
using System.Collections.Generic;

public class XUploadMapData{
    /// <summary>
    /// Filled with the map's ID from SceneMapList.mapID.
    /// </summary>
    public string LUUID = string.Empty;
    public int uid;
    public string levelName = string.Empty;
    public string description = string.Empty;
    public int playTime;
    public int jackpot;
    /// <summary>
    /// A "difficulty,type" pair with -1 for an unset part, for example "1001,1004" or "-1,-1".
    /// </summary>
    public string levelLabel;
    /// <summary>
    /// Starts as an empty list rather than null; the upload path replaces it with the map's saved
    /// bytes.
    /// </summary>
    public List<byte> mapbytes = new List<byte>();
    /// <summary>
    /// Holds the parsed set_zhuti metadata value.
    /// </summary>
    public int sign;
    public XUploadMapData() { }
}

public class XUserLevelVo {
    public int uid;//创建者id
    public string head;
    public string userName;
    public int levelId;//关卡id
    public string levelName;//关卡名称
    public string levelScreenshotUrl;//关卡截图Url
    public string levelLabel;
    public string levelUrl;
    public int levelPraiseNum;
    public int levelCommentNum;
    public int levelMoneyoneNum;
    public int levelMoneytwoNum;
    public int levelChanllengeNum;
    public int levelPassedNum;//关卡通关人数
    public int isPassed;
    public int isPraise;
    public int isComment;
    public string updateTime;
    public XUserLevelVo() { }
}

public class XLevelSynopsisVo {
    public int lid;
    public int money;
    public int ChallageNum;
    public int passedNum;
    /// <summary>
    /// Created with its owner, so lpv is never null on a new instance.
    /// </summary>
    public XLevelPlayedVo lpv = new XLevelPlayedVo();
    public XLevelSynopsisVo() { }
}

public class XLevelPlayedVo {
    public int lid;
    public int playTime;
    public string head = "0";
    public string username = string.Empty;
    public XLevelPlayedVo() { }
}

public class XLevelDetailsVo {
    public int uid;
    public PlayerVo playerVo;
    public string head;
    public int levelId;//关卡id
    public string userName = string.Empty;//创建者名称
    public string levelName = string.Empty;//关卡名称
    /// <summary>
    /// Defaults to "-1" rather than an empty string.
    /// </summary>
    public string Leveldescribe = "-1";
    public string levelLabel = string.Empty;
    public string levelUrl;
    public int levelPraiseNum;
    public int levelMoneyoneNum;
    public int levelChanllengeNum;
    public int levelPassedNum;//关卡通关人数
    public int isPassed;
    public int isPraise;
    public int isCollect;
    public int isLabel0;
    public string updateTime;
    public int myTime;
    public XLevelDetailsVo() { }
}

public class PlayerVo {
    public int uid = -1;
    public string head = string.Empty;//创建者头像
    public string username = string.Empty;//创建者名称
    public PlayerVo() { }
}

public class XLevelCommentVo {
    public int uid;
    public string head;
    public string username;
    public string text;
    public string createTime;
    public XLevelCommentVo() { }
}

public class XLevelPlayVo {
    public int lid = -1;
    /// <summary>
    /// As in XLevelPlayedVo, head defaults to "0" and lid here to -1.
    /// </summary>
    public string head = "0";
    public string username = string.Empty;
    public int playTime;
    public XLevelPlayVo() { }
}

public class XLevelRecordVo {
    public int uid;
    public string head;
    public string username;
    public int playTime;
    public XLevelRecordVo() { }
}
