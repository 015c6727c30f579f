/*
 * A box reward table row, filled by CsvData.LoadCSV from matching header names.
 */
using UnityEngine;
using CsvGameData;

public class BoxRewardData : CsvBase
{
    public int boxId;
    public int rewardType;
    public int typeId;
    public int minCount;
    public int maxCount;
}
