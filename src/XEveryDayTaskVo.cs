/*
 * Holds per-user int counters for one day plus a list of XLabelVo label entries.
 */
using System.Collections.Generic;

public class XEveryDayTaskVo{
    public int uid;
    public int uploadNum;
    public int challNum;
    public int praiseNum;
    public int CommentNum;
    public int OnlineTime;
    public int shareNum;
    public List<XLabelVo> list;
}
