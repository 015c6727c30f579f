/*
 * One row of an achievement table, filled by CsvData.LoadCSV from header names that match these
 * public fields; the two properties cast the raw integer columns to TypeManager enums.
 */
using CsvGameData;
using UnityEngine;

public class AchievementData : CsvBase
{
    public int dataType;
    public int id;
    public int achievementType;
    public int achievementId;
    public int achievementParam;
    public int achievementcount;
    public int rewardType;
    public int rewardTypeId;
    public int rewardCount;
    public string desc;
    public string curProgressDesc;

    public TypeManager.AchievementType AchievementType
    {
        get
        {
            // There is no range check, so an integer with no matching enum member still casts
            // without error.
            return (TypeManager.AchievementType)achievementType;
        }
    }

    public TypeManager.ItemType RewardType
    {
        get
        {
            return (TypeManager.ItemType)rewardType;
        }
    }
}
