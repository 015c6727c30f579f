using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the daily login reward table: the reward of day dayID.
/// </summary>
public class DailyRewardData : CsvBase
{
    public int dayID;
    public int rewardType;
    public int rewardTypeId;
    public int rewardCount;

    public TypeManager.ItemType RewardType
    {
        get
        {
            return (TypeManager.ItemType)rewardType;
        }
    }
}
