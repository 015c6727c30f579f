using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the quest reward table by quest kind: the reward part a quest of that kind adds.
/// </summary>
public class TaskRewardData_Type : CsvBase
{
    public int taskTypeId;
    public int rewardCount_Coins;
    public int rewardCount_Energy;

    public TypeManager.TaskType taskType
    {
        get
        {
            return (TypeManager.TaskType)taskTypeId;
        }
    }
}
