/*
 * A ranking entry whose uid and rankingNum default to -1, istrue to 1 and strings to empty;
 * XLevelRankingUserVo wraps one entry (lkv), a list of entries and an isContain int.
 */
using System.Collections.Generic;

public class XLevelRankingVo{
    public int index;
    public int uid = -1;
    public string username = string.Empty;
    public string head = string.Empty;
    public int rankingNum = -1;
    public int istrue = 1;
}

public class XLevelRankingUserVo {
    public XLevelRankingVo lkv;
    public List<XLevelRankingVo> list;
    public int isContain;
}
