/*
 * Plain public fields describing an activity entry; no behavior.
 */
using UnityEngine;

public class ActivityTable {
    public int id;
    public string name;
    public string condition;
    public int RewardItemsID;
    public int RewardNumber;
    public int type;


  
}
