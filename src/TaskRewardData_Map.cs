using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the quest reward table by stage: the reward part a quest on stage mapId gives.
/// </summary>
public class TaskRewardData_Map : CsvBase
{
    public int mapId;
    public int rewardCount_Coins;
    public int rewardCount_Energy;
}
