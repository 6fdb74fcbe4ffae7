/*
 * Holds the current user's profile in memory and persists small pieces of state on disk through
 * FileIO. A static constructor loads key/value pairs from userData.xbc before the manager is first
 * used; SaveUserData rewrites that file on each change, and assigning XUserInfo stores the new id
 * under "userID". Challenge progress lives apart in challengeData.cd and is read back from disk
 * whenever it is loaded or modified.
 */
using System.Collections.Generic;

public class XUserInfoData
{
    public int id;
    public string username;
    public string head;
    /// <summary>
    /// "-1" marks no saved outfit; the cabin panel's Skin then fills in default parts.
    /// </summary>
    public string userSkin = "-1";
    public int money_one;
    public int money_two;
    public string lastLoginTime;
    public int chanllangeNUm;
    public int levelPassed;
    public int uploadNum;
    public int officialNum;
    public int subscribeNum;
    public int fanNum;
    public int praiseNum;
    public int isSub;
    public string playSynopais = string.Empty;
    public int chanllageGrade = 1;
    public int uploadGrade = 1;

}

public class XUserInfoManager
{
    private static XUserInfoData xUserInfo = new XUserInfoData();
    public static string[] avatars = new string[6] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
    private static ChallengeData localchallengeData = null;
    public static List<MetaValue> userMeta = new List<MetaValue>();
    public static FileIO fi;
    public static XUserInfoData XUserInfo
    {
        get { return xUserInfo; }
        // Only assigning a whole object persists the id; changing fields of the current object
        // writes nothing.
        set
        {
            xUserInfo = value;
            SaveUserData("userID", xUserInfo.id + "");
        }
    }
    static XUserInfoManager()
    {
        fi = new FileIO(AssetPath.filepath);
        if (fi.HasFile("userData.xbc"))
        {
            MessageData.CreateMessage(fi.ReadFile("userData.xbc")).Pakcet2Object(userMeta);
        }

    }
    /// <summary>
    /// Updates the first entry with this tag or appends one, then rewrites the whole file.
    /// </summary>
    public static void SaveUserData(string key, string value)
    {

        MetaValue meta = userMeta.Find((v) => v.tag == key);
        if (meta != null)
        {
            meta.value = value;
        }
        else
        {
            userMeta.Add(new MetaValue(key, value));
        }

        MessageData messageData = new MessageData();
        messageData.AddObject(userMeta);
        fi.SaveFile("userData.xbc", messageData.ToDataBytes());
    }
    /// <summary>
    /// A key never saved gives an empty string.
    /// </summary>
    public static string GetUserData(string key)
    {
        string resultValue = string.Empty;
        MetaValue meta = userMeta.Find((v) => v.tag == key);
        if (meta != null)
        {
            resultValue = meta.value;
        }
        return resultValue;
    }

    /// <summary>
    /// 保存闯关数据
    /// </summary>
    /// <param name="challengeData"></param>
    public static void SaveChallengeData(ChallengeData challengeData)
    {
        MessageData messageData = new MessageData();
        messageData.AddObject(challengeData);
        fi.SaveFile("challengeData.cd", messageData.ToDataBytes());
    }
    /// <summary>
    /// 记录闯关数据(根据闯关关卡id)
    /// </summary>
    /// <param name="levelID"></param>
    public static void ModifyChallengeStatus(int levelID)
    {
        // Reads the file anew on each call; with no file nothing changes.
        localchallengeData = LoadChallengeData();
        if (localchallengeData == null)
        {
            return;
        }

        // Marks the first level with this id as passed; an unknown id writes nothing.
        XUserLevelVo xULevelVo = localchallengeData.challengeLevels.Find((v1) => v1.levelId == levelID);
        if (xULevelVo != null)
        {
            xULevelVo.isPassed = 1;
            SaveChallengeData(localchallengeData);
        }
    }
    /// <summary>
    /// 读取闯关关卡数据
    /// </summary>
    public static ChallengeData LoadChallengeData()
    {
        // Null means no file; a loaded result is also kept in localchallengeData.
        ChallengeData challengeData = null;
        if (fi.HasFile("challengeData.cd"))
        {
            challengeData = new ChallengeData();
            MessageData.CreateMessage(fi.ReadFile("challengeData.cd")).Pakcet2Object(challengeData);
            localchallengeData = challengeData;
        }
        return challengeData;
    }
}
