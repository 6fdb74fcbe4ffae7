/*
 * Plain public fields for an achievement entry, with no methods.
 */
using UnityEngine;

public class AchievementTables{
    public int id;
    public string name;
    public int type;
    public int requirement;
    public int rewardGoods;
    public int rewardNum;

}
