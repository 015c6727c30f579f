using UnityEngine;
using System.Collections.Generic;
using CsvGameData;

/// <summary>
/// One row of the stage table. Every floor has the same stages, stageId 1..n in table order.
/// fragmentPets lists, '|' separated, the pets whose fragments drop there; CsvDataManager turns it
/// into fragmentPetIds after loading.
/// </summary>
public class StageData : CsvBase
{
    public int stageId;
    public float coinScale;
    public int enemyCount;
    public string stageThumbPrefabPath;
    public bool storyNext;
    public string fragmentPets;

    public List<int> fragmentPetIds;
}
