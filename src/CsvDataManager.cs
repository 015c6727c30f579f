using UnityEngine;
using System.Collections.Generic;
using CsvGameData;

/// <summary>
/// Holds every CSV table and the lookups built from them. All members are static; LoadAllDatas
/// fills them once at start, before the save is read.
/// </summary>
public class CsvDataManager
{
    public static List<CharData> charDatas = new List<CharData>();
    public static List<PetData> petDatas = new List<PetData>();
    public static List<TypeData> typeDatas = new List<TypeData>();
    public static List<TypeData> typeDatas_petParam = new List<TypeData>();
    public static List<TalentData> talentDatas = new List<TalentData>();
    public static List<FloorData> floorDatas = new List<FloorData>();
    public static Dictionary<TypeManager.FloorType, List<FloorData>> floorDatasByType = new Dictionary<TypeManager.FloorType, List<FloorData>>();
    public static List<StageData> stageDatas = new List<StageData>();
    public static List<GuideData> guideDatas = new List<GuideData>();
    public static Dictionary<int, List<GuideData>> guideDatasByChapter = new Dictionary<int, List<GuideData>>();
    public static Dictionary<TypeManager.AchievementType, List<AchievementData>> achievementDatasByType = new Dictionary<TypeManager.AchievementType, List<AchievementData>>();
    public static List<AchievementData> dailyTaskDatas = new List<AchievementData>();
    public static List<DailyRewardData> dailyRewardDatas = new List<DailyRewardData>();
    public static List<TaskRewardData_Map> taskRewardData_maps = new List<TaskRewardData_Map>();
    public static List<TaskRewardData_Type> taskRewardData_types = new List<TaskRewardData_Type>();
    public static List<BoxRewardData> boxRewardDatas = new List<BoxRewardData>();
    public static List<string> sensitiveStrDatas = new List<string>();

    /// <summary>
    /// dataType of an AchievementData row: 0 an achievement tier, 1 a daily task.
    /// </summary>
    const int DATATYPE_ACHIEVEMENT = 0;
    const int DATATYPE_DAILYTASK = 1;

    public static void LoadAllDatas()
    {
        charDatas = CsvData.LoadCSV<CharData>("CharData");

        petDatas = CsvData.LoadCSV<PetData>("PetData");
        foreach (PetData petData in petDatas)
        {
            petData.skillTypeList = ParseInts(petData.skillTypes);
            petData.skillParamList = ParseFloats(petData.skillParams);
            petData.skillUnlockLevelList = ParseInts(petData.skillUnlockLevels);
        }

        typeDatas = CsvData.LoadCSV<TypeData>("TypeData");
        typeDatas_petParam = typeDatas.FindAll(o => o.dataType == TypeManager.TYPEID_PARAMTYPE);

        talentDatas = CsvData.LoadCSV<TalentData>("TalentData");
        foreach (TalentData talentData in talentDatas)
        {
            // params is "type:value" pairs separated by '|', e.g. "1:0.02|2:0.02".
            talentData.talenParams = new List<TalentParamData>();
            foreach (string pair in talentData.talentParamsStr.Split('|'))
            {
                string[] typeAndValue = pair.Split(':');
                TalentParamData talentParamData = new TalentParamData();
                talentParamData.paramType = (TypeManager.paramType)int.Parse(typeAndValue[0]);
                talentParamData.paramValue = float.Parse(typeAndValue[1], System.Globalization.CultureInfo.InvariantCulture);
                talentData.talenParams.Add(talentParamData);
            }
        }

        // Floors are kept in table order; each type's list is that order filtered by type.
        floorDatas = CsvData.LoadCSV<FloorData>("FloorData");
        floorDatasByType.Clear();
        floorDatasByType[TypeManager.FloorType.Floor_Single] = floorDatas.FindAll(o => o.FloorType == TypeManager.FloorType.Floor_Single);
        floorDatasByType[TypeManager.FloorType.Floor_Multi] = floorDatas.FindAll(o => o.FloorType == TypeManager.FloorType.Floor_Multi);

        stageDatas = CsvData.LoadCSV<StageData>("StageData");
        foreach (StageData stageData in stageDatas)
        {
            stageData.fragmentPetIds = ParseInts(stageData.fragmentPets);
        }

        guideDatas = CsvData.LoadCSV<GuideData>("GuideData");
        guideDatasByChapter.Clear();
        foreach (GuideData guideData in guideDatas)
        {
            List<GuideData> list = null;
            if (!guideDatasByChapter.TryGetValue(guideData.chapterId, out list))
            {
                list = new List<GuideData>();
                guideDatasByChapter[guideData.chapterId] = list;
            }
            list.Add(guideData);
        }

        // Each type's tiers stay in table order, which is their achievementId order 0..n-1.
        achievementDatasByType.Clear();
        foreach (AchievementData achievementData in CsvData.LoadCSV<AchievementData>("AchievementData"))
        {
            if (achievementData.dataType != DATATYPE_ACHIEVEMENT)
                continue;
            List<AchievementData> list = null;
            if (!achievementDatasByType.TryGetValue(achievementData.AchievementType, out list))
            {
                list = new List<AchievementData>();
                achievementDatasByType[achievementData.AchievementType] = list;
            }
            list.Add(achievementData);
        }
        ReLoadDailyTaskData();

        dailyRewardDatas = CsvData.LoadCSV<DailyRewardData>("DailyRewardData");
        taskRewardData_maps = CsvData.LoadCSV<TaskRewardData_Map>("TaskRewardData_Map");
        taskRewardData_types = CsvData.LoadCSV<TaskRewardData_Type>("TaskRewardData_Type");
        boxRewardDatas = CsvData.LoadCSV<BoxRewardData>("BoxRewardData");

        // One word a line; the first line is the title, as in the other tables.
        sensitiveStrDatas = new List<string>();
        TextAsset asset = Resources.Load<TextAsset>("SensitiveStrData");
        if (asset != null)
        {
            string[] lines = asset.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string word = lines[i].Trim('\r');
                if (word.Length > 0)
                    sensitiveStrDatas.Add(word);
            }
        }
    }

    /// <summary>
    /// Reads the daily tasks afresh, so rows that were filtered out or whose target was changed
    /// come back as the table has them.
    /// </summary>
    public static void ReLoadDailyTaskData()
    {
        dailyTaskDatas = CsvData.LoadCSV<AchievementData>("AchievementData").FindAll(o => o.dataType == DATATYPE_DAILYTASK);
    }

    // Items are separated by '|'; an empty cell gives an empty list.
    static List<int> ParseInts(string str)
    {
        return str.Length > 0 ? Utils.StringToListInt(str, '|') : new List<int>();
    }

    static List<float> ParseFloats(string str)
    {
        return str.Length > 0 ? Utils.StringToListFloat(str, '|') : new List<float>();
    }
}
