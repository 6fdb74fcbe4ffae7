/*
 * Plain public fields for an adventure entry; there are no methods.
 */
using UnityEngine;

public class AdventureTables{
    public int id;
    public string name;//活动名称
    public string reward;//奖励
    public int Plot;
    public string icon;
}
