using UnityEngine;
using System.Collections.Generic;
using CsvGameData;

/// <summary>
/// One row of the pet table. A pet has five skills; skill i has a param type (a
/// TypeManager.paramType number), a value gained per pet level, and the pet level that unlocks it.
/// The three skill columns are '|' separated lists that CsvDataManager splits after loading.
/// </summary>
public class PetData : CsvBase
{
    public int id;
    public string nameDisplay;
    public string weaponDisplay;
    public int costCoins;
    public string uiImageFilePath;
    public string skillTypes;
    public string skillParams;
    public string skillUnlockLevels;

    public List<int> skillTypeList;
    public List<float> skillParamList;
    public List<int> skillUnlockLevelList;

    public int GetSkillType(int index)
    {
        return skillTypeList[index];
    }

    public int GetSkillUnlockLevel(int index)
    {
        return skillUnlockLevelList[index];
    }

    /// <summary>
    /// The skill's value at the pet's current level: 0 below its unlock level, then its per-level
    /// value for each level from the unlock level on. A locked pet (level 0) gives 0 for all.
    /// </summary>
    public float GetSkillParamFinal(int index)
    {
        int level = DataManager.pet_Levels[id];
        if (level < skillUnlockLevelList[index])
            return 0;
        return skillParamList[index] * (level - skillUnlockLevelList[index] + 1);
    }

    /// <summary>
    /// The value as shown: a percentage number for rate types (0.05 shows as 5), the plain amount
    /// for the types the game adds as amounts.
    /// </summary>
    public float GetSkillParamFinalDisplay(int index)
    {
        float paramFinal = GetSkillParamFinal(index);
        if (IsPercentType(GetSkillType(index)))
            return paramFinal * 100;
        return paramFinal;
    }

    public static string SkillParamFinalDisplayStr(int skillType, float paramDisplay)
    {
        paramDisplay = Utils.DecimalFloat(paramDisplay);
        if (IsPercentType(skillType))
            return string.Format("{0}%", paramDisplay);
        return paramDisplay.ToString();
    }

    /// <summary>
    /// Ammo count, extra coins and task cooldown minutes are read as plain amounts
    /// (DataManager.GetParamScale with isPercentScale false); every other type is a rate.
    /// </summary>
    static bool IsPercentType(int skillType)
    {
        return skillType != (int)TypeManager.paramType.Param_WeaponDefaultCount
            && skillType != (int)TypeManager.paramType.Param_ItemExtraCoins
            && skillType != (int)TypeManager.paramType.Param_TaskCoolDown;
    }
}
