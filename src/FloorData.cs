using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the floor table. id indexes GameUI.unlockedStage across both floor types; floorId is
/// the floor's number within its type, as shown to the player.
/// </summary>
public class FloorData : CsvBase
{
    public int id;
    public int floorType;
    public int floorId;
    public string FloorName;
    public int difficulty;
    public float coinScale;
    public float paramScale;
    public float petFragmentBossScale;
    public float petFragmentEnemyScale;

    public TypeManager.FloorType FloorType
    {
        get
        {
            return (TypeManager.FloorType)floorType;
        }
    }
}
