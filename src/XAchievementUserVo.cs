/*
 * Holds a set of public int counters plus a list of XLabelVo entries; XLabelVo, also used by
 * XEveryDayTaskVo, pairs labelId with labelNum.
 */
using System.Collections.Generic;

public class XAchievementUserVo{
    public int oNum;
    public int cNum;
    public int uNum;
    public int gpNum;
    public int pNum;
    public int coNum;
    public int pointNum;
    public int allPointNum;
    public List<XLabelVo> list ;
}

public class XLabelVo{
    public int labelId;
    public int labelNum;
}
