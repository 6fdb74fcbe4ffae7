using System.Collections.Generic;

// Replies of the old (UI*) screens' requests, field by field in the server's order.

/// <summary>
/// An old adventure level (get_advance_level): where to download it and whether it was cleared before.
/// </summary>
public class UserLevelVo
{
    public int levelId;
    public string levelurl = string.Empty;
    public int isfirstpass;
}

/// <summary>
/// An old profile page (user_home).
/// </summary>
public class UserHomeInfoVo
{
    public int userId;
    public string name = string.Empty;
    public string headid = "0";
    public int fansNum;
    public int followNum;
    public int designNum;
    public int levelpassNum;
    public int isDynamics;
}

/// <summary>
/// A post of the subscriptions feed (user_level_dynamics) or a level of an old profile list; isIndex is the
/// post's id.
/// </summary>
public class LevelDynamicsVo
{
    public int isIndex;
    public int lid;
    public int levelId;
    public string headid = "0";
    public string name = string.Empty;
    public string levelName = string.Empty;
    public int jackpot;
    public int praise;
    public string createTime = string.Empty;
    public int playedcount;
    public int textNum;
    public string levelurl = string.Empty;
}

/// <summary>
/// A comment of the old result screens.
/// </summary>
public class CommentVo
{
    public string name = string.Empty;
    public string commentText = string.Empty;
}

/// <summary>
/// A reply to a post (user_level_dynamics_text).
/// </summary>
public class CommentDyLVo
{
    public string avatar = "0";
    public string name = string.Empty;
    public string createTime = string.Empty;
    public string commentText = string.Empty;
}

/// <summary>
/// The comments of a level after playing it (get_challenge_comments); state 0 none, 1 commented, 2 rated, 3 both.
/// </summary>
public class LevelCommenVo
{
    public int state;
    public int praise;
    public int tread;
    public List<CommentVo> comments = new List<CommentVo>();
}

/// <summary>
/// An uploaded level's result: its level and its details (state 0 pending, 1 jackpot claimable).
/// </summary>
public class UploadItemData
{
    public UploadLevelVo userLevel = new UploadLevelVo();
    public UploadLevelDetailVo levelDetail = new UploadLevelDetailVo();
}

public class UploadLevelVo
{
    public int levelId;
    public string levelName = string.Empty;
}

public class UploadLevelDetailVo
{
    public int state;
    public int praise;
    public int tread;
    public int jackpot;
    public int playLevelNum;
    public List<CommentVo> list = new List<CommentVo>();
}

/// <summary>
/// A row of the dynamics list that is not built yet.
/// </summary>
public class Test
{
}
