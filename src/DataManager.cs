/*
 * Holds the player's saved progress in static fields and keeps it in step with PlayerPrefs, which
 * serves as the only persistent store. Awake runs Init and then the first-launch and data-version
 * patches; Init loads the CSV tables and then has LoadData rebuild every cache from PlayerPrefs.
 * The Update*, Pet*, Char*, Talent*, Box* and ad methods that follow each change a static value,
 * write it back to PlayerPrefs, save right away, and usually dispatch an Evt so UI listeners
 * refresh. The aggregated bonus tables pet_params and talent_Params are built in LoadData and kept
 * current by PetUpgrade and TalentParamUpgrade, and the GetParam* helpers read them to produce
 * final gameplay values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Maps first-trigger event ids 54 to 107 to whether that event has already been sent.
    /// LoadData_EventSendFirstTrigger fills it and SaveData_EventSendFirstTrigger updates it.
    /// </summary>
    public static Dictionary<int, bool> eventSend_FirstTrigger = new Dictionary<int, bool>();
    /// <summary>
    /// Indexed by pet id, so the array size GameUI.MAX_PET_ID must be larger than every id in the
    /// pet table.
    /// </summary>
    public static int[] pet_Levels = new int[GameUI.MAX_PET_ID];
    public static int[] pet_Fragments = new int[GameUI.MAX_PET_ID];
    /// <summary>
    /// Sum of skill values from all unlocked pets, keyed by the paramType id as an int. Every id
    /// from the type table is seeded to 0 in LoadData, so later += and -= find their keys.
    /// </summary>
    public static Dictionary<int, float> pet_params = new Dictionary<int, float>();
    /// <summary>
    /// Same sums as pet_params, but built from the display values and rounded with
    /// Utils.DecimalFloat after each addition.
    /// </summary>
    public static Dictionary<int, float> pet_Params_display = new Dictionary<int, float>();
    /// <summary>
    /// Highest level per talent id, found by counting that talent's table rows starting from -1.
    /// Four rows give 3.
    /// </summary>
    public static Dictionary<int, int> talent_maxLevels = new Dictionary<int, int>();
    /// <summary>
    /// Table row for each talent's current saved level. TalentParamUpgrade swaps the entry on each
    /// level change.
    /// </summary>
    public static Dictionary<int, TalentData> talentdatas_CurLevel = new Dictionary<int, TalentData>();
    /// <summary>
    /// Sum of the parameter values from every talent's current-level row. Upgrades subtract the old
    /// row's values and add the new row's values.
    /// </summary>
    public static Dictionary<TypeManager.paramType, float> talent_Params = new Dictionary<TypeManager.paramType, float>();

    public static int myTalent = 0;
    /// <summary>
    /// Total cost of all talent levels reached. LoadData adds to it for each talent and never sets
    /// it back to zero.
    /// </summary>
    public static int myTalentTotalCost = 0;
    /// <summary>
    /// Four time-box slots, keyed 0 to 3, each holding a box type. Box_None marks an empty slot.
    /// </summary>
    public static Dictionary<int, TypeManager.BoxType> boxTimes = new Dictionary<int, TypeManager.BoxType>();
    /// <summary>
    /// Per-slot state as the code sets it: 1 while the slot's countdown runs, 2 once
    /// BoxTimeCountDownFinish has run, and 0 after a reset.
    /// </summary>
    public static Dictionary<int, int> boxTimesStatus = new Dictionary<int, int>();
    public static int boxFreeCount = 0;
    /// <summary>
    /// Start value of the time-box countdown taken from TimeManager.curTime, or 0 when no countdown
    /// is running. It is saved as a string.
    /// </summary>
    public static long boxTime_Time_Countdown = 0;
    public static long boxTime_Free_Countdown = 0;
    /// <summary>
    /// Length of the running time-box countdown, set from the box type's open time multiplied by
    /// 60*60.
    /// </summary>
    public static long curBoxTimeOpenCD = 0;
    public static long curBoxFreeOpenCD = 0;
    public static int boxFreeMaxCount = 0;

    /// <summary>
    /// For each ad kind, the *_Countdown field holds the current cooldown period's start value, or
    /// 0 when stopped. The cur*CD field is the period length, and the count and max count bound how
    /// many views are stored.
    /// </summary>
    public static long boxTime_ad_time_Countdown = 0;
    public static long curBoxTimeAdCD = 0;
    public static int boxTimeAdCount = 0;
    public static int boxTimeAdMaxCount = 12;

    public static long award_ad_Countdown = 0;
    public static long curAwardAdCD = 0;
    public static int awardAdCount = 0;
    public static int awardAdMaxCount = 12;

    public static long upgradeStat_ad_Countdown = 0;
    public static long curUpgradeStatAdCD = 0;
    public static int upgradeStatAdCount = 0;
    public static int upgradeStatAdMaxCount = 1;

    public static Dictionary<int, int> dailyRewardState = new Dictionary<int, int>();

    public static Dictionary<int, long> charTrialsEndTime = new Dictionary<int, long>();

    public static Dictionary<TypeManager.AchievementType, int> achievementStatus = new Dictionary<TypeManager.AchievementType, int>();

    public static Dictionary<TypeManager.AchievementType, int> achievementProgress = new Dictionary<TypeManager.AchievementType, int>();

    public static Dictionary<TypeManager.AchievementType, int> dailyTaskProgress = new Dictionary<TypeManager.AchievementType, int>();
    public static Dictionary<TypeManager.AchievementType, bool> dailyTaskStatus = new Dictionary<TypeManager.AchievementType, bool>();
    public static bool isUpgradeHalfOff = false;//商店内升阶道具第一次充值提示
    public static bool showHalfOff = false;//是否显示活动标签
    public static long firstCollectTime = 0;
    public static long lastCollectTime = 0;
    public static bool taskRefreshNoTime = false;//任务刷新时间减免
    public static bool guideEnergyNoCost = false;//新手引导中使用，不消耗体力
    public static bool duringHolidayFlag = false;//是否在节日活动中

    /// <summary>
    /// Reads the video-ad flag on each access. LoadData checks it to choose the free-box cap and to
    /// decide whether to load the ad counters at all.
    /// </summary>
    public static bool adsFlag
    {
        get { return AndroidInfo.instance.VedioAdvertFlag; }
    }

    /// <summary>
    /// Pickup range is (6 + talent bonus) * (1 + pet bonus). A talent bonus of 1 and a pet bonus of
    /// 0.5 give 7 * 1.5 = 10.5, and with neither entry present the result stays 6.
    /// </summary>
    public static float GetParamPickupRangeScale()
    {
        //计算道具获取范围
        float petPassiveScale = 0;//宠物被动加成
        float talentScale = 0;//专精加成
        float paramFinal = 6f;
        if (DataManager.talent_Params.TryGetValue(TypeManager.paramType.Param_PickupRange, out talentScale))
            paramFinal += talentScale;//计算角色专精
        if (DataManager.pet_params.TryGetValue((int)TypeManager.paramType.Param_PickupRange, out petPassiveScale))
            paramFinal *= 1 + petPassiveScale;//计算宠物被动
        return paramFinal;
    }

    /// <summary>
    /// Talent bonus is subtracted from the auto-ammo cooldown, then the pet bonus scales it down as
    /// a fraction.
    /// </summary>
    public static float GetParamWeaponCoolDownScale()
    {
        //计算武器冷却
        float petPassiveScale = 0;//宠物被动加成
        float talentScale = 0;//专精加成
        // Result = (base - talent) * (1 - pet). A base of 10, talent 2 and pet 0.25 give 6.
        float paramFinal = Utils.AUTO_GET_AMMO_COOLDOWN;
        if (talent_Params.TryGetValue(TypeManager.paramType.Param_WeaponCoolDown, out talentScale))
            paramFinal -= talentScale;//计算角色专精
        if (pet_params.TryGetValue((int)TypeManager.paramType.Param_WeaponCoolDown, out petPassiveScale))
            paramFinal *= 1 - petPassiveScale;//计算宠物被动
        return paramFinal;
    }

    /// <summary>
    /// Combines pet and talent bonuses for one parameter. With isPercentScale it returns a product
    /// of factors. Otherwise it returns their signed sum. A missing entry contributes nothing to
    /// either form.
    /// </summary>
    public static float GetParamScale(TypeManager.paramType pType, bool isPercentScale = true, bool isAddition = true)
    {
        float paramFinal = 0;
        float petPassiveScale = 0;//宠物被动加成
        float talentScale = 0;//专精加成
        // isAddition false flips the sign of both bonuses, so the parameter falls as the bonuses
        // rise.
        int sign = isAddition ? 1 : -1;

        // Additive form. Pet 0.2 and talent 0.1 give 0.3, or -0.3 when isAddition is false. The
        // compound assignments only negate the local copies, and the dictionaries are not touched.
        if (!isPercentScale)
        {
            //百分比加成
            if (pet_params.TryGetValue((int)pType, out petPassiveScale))
                paramFinal += petPassiveScale *= sign;
            if (talent_Params.TryGetValue(pType, out talentScale))
                paramFinal += talentScale *= sign;
        }
        else
        {
            // Multiplicative form starting from 1. Pet 0.2 and talent 0.1 give 1.2 * 1.1 = 1.32
            // when adding, or 0.8 * 0.9 = 0.72 when subtracting.
            paramFinal = 1;
            if (pet_params.TryGetValue((int)pType, out petPassiveScale))
            {
                paramFinal *= 1 + petPassiveScale * sign;
            }
            if (talent_Params.TryGetValue(pType, out talentScale))
                paramFinal *= 1 + talentScale * sign;
        }
        return paramFinal;
    }

    void Awake()
    {
        // Init runs first so that the table data and caches exist before the first-launch and
        // patch steps below call into other managers.
        Init();
        LoadData_EventSendFirstTrigger();
        //首次游戏
        bool isFirstInitGame = PlayerPrefs.GetInt("DATA_GAME_FIRST_INIT", 0) == 0;
        // A missing version key counts as 3. Only a stored version below 3 marks all guides
        // finished, and any stored version below 4 clears daily tasks.
        int dataVersion = PlayerPrefs.GetInt("DATA_GAME_VERSION", 3);
        // On a fresh install the task data is created and daily tasks are cleared, and the version
        // patches below are skipped.
        if (isFirstInitGame)
        {
            TaskController.FirstInitTaskData();
            PlayerPrefs.SetInt("DATA_GAME_FIRST_INIT", 1);
            PlayerPrefs.Save();
            PopupAchievement.ClearDailyTask();
        }
        else
        {
            //上一版数据补丁
            if (dataVersion < 3)
            {
                GuideManager.SetAllGuideFinish();
            }
            if (dataVersion < 4)
            {
                //升级后清空每日任务
                PopupAchievement.ClearDailyTask();
            }
        }

        //记录本次登录
        PlayerPrefs.SetInt("DATA_GAME_VERSION", 4);
        // The version key is always set to 4 at the end, so the patches run at most once per
        // launch that upgrades the data.
        PlayerPrefs.Save();
    }

    void Start()
    {
        // Runs after Awake, when Init has already loaded the first-trigger flags the trigger send
        // may rely on.
        EventCollection.EventSend_Count(1);
        EventCollection.EventSend_FirstTrigger(55);
    }

    /// <summary>
    /// Order matters: CSV tables load before LoadData walks them, and the current floor is chosen
    /// only after LoadData has run.
    /// </summary>
    public static void Init()
    {
        //数据
        CsvDataManager.LoadAllDatas();
        GameUI.loadRecord();
        LoadData();
        GameUI.SetCurFloorData(GetFloorRecordByType(TypeManager.FloorType.Floor_Single));
    }

    /// <summary>
    /// Rebuilds all static caches from PlayerPrefs and the loaded tables, and fills in defaults for
    /// missing or new data. Some defaults are written straight back to PlayerPrefs.
    /// </summary>
    public static void LoadData()
    {
        //宠物
        for (int i = 0; i < CsvDataManager.petDatas.Count; i++)
        {
            // Loops run over the pet table's count, so table rows must line up with pet ids 0 to
            // count-1 in pet_Fragments, pet_Levels and GameUI.unlockedPet.
            pet_Fragments[i] = PlayerPrefs.GetInt("DATA_PET_FRAGMENTS" + i);
        }
        for (int i = 0; i < CsvDataManager.petDatas.Count; i++)
        {
            pet_Levels[i] = PlayerPrefs.GetInt("DATA_PET_LEVELS" + i);
            // An unlocked pet with no saved level is raised to level 1 and the value is saved, so
            // skill sums below never run at level 0 for an owned pet.
            if(GameUI.unlockedPet[i] && pet_Levels[i] < 1)
            {
                pet_Levels[i] = 1;
                PlayerPrefs.SetInt("DATA_PET_LEVELS" + i, pet_Levels[i]);
                PlayerPrefs.Save();
            }
        }
        // Pet 0 at level 1 with no fragments is given one fragment, and that value is saved.
        if(GameUI.unlockedPet[0] && pet_Levels[0] == 1 && pet_Fragments[0] == 0)
        {
            pet_Fragments[0] = 1;
            PlayerPrefs.SetInt("DATA_PET_FRAGMENTS" + 0, pet_Fragments[0]);
            PlayerPrefs.Save();
        }
        // Seeds every type id with 0 before any pet skill is added. The accumulation below uses
        // +=, which needs the key to exist.
        foreach (TypeData typeData in CsvDataManager.typeDatas)
        {
            float paramFinal = 0;
            if (!pet_params.TryGetValue(typeData.typeId, out paramFinal))
            {
                pet_params[typeData.typeId] = 0;
                pet_Params_display[typeData.typeId] = 0;
            }
        }
        // Only unlocked pets add to the bonus tables. Each adds up to Utils.pet_Max_SkillNum skill
        // values to the slot for that skill's type.
        foreach (PetData petData in CsvDataManager.petDatas)
        {
            if (GameUI.unlockedPet[petData.id])
            {
                for (int i = 0; i < Utils.pet_Max_SkillNum; i++)
                {
                    pet_params[petData.GetSkillType(i)] += petData.GetSkillParamFinal(i);
                    pet_Params_display[petData.GetSkillType(i)] += petData.GetSkillParamFinalDisplay(i);
                    pet_Params_display[petData.GetSkillType(i)] = Utils.DecimalFloat(pet_Params_display[petData.GetSkillType(i)]);
                }
            }
        }

        // Caches each talent's saved level so PlayerPrefs is read once per talent id, even though
        // the table holds one row per level.
        Dictionary<int, int> tempLevels = new Dictionary<int, int>();
        foreach(TalentData talentData in CsvDataManager.talentDatas)
        {
            int levelCur = 0;
            if(!tempLevels.TryGetValue(talentData.talentID, out levelCur))
            {
                levelCur = PlayerPrefs.GetInt("DATA_TALENT_LEVELS" + talentData.talentID);
                tempLevels[talentData.talentID] = levelCur;
            }
            //如果是当前等级
            if (talentData.talentLevel == levelCur)
            {
                talentdatas_CurLevel[talentData.talentID] = talentData;
                for (int i = 1; i <= talentData.talentLevel; i++)
                {
                    var pre = CsvDataManager.talentDatas.Find(o => o.talentID == talentData.talentID && o.talentLevel == i);
                    myTalentTotalCost += pre.costTalent;
                }
            }
            // Starts each talent at -1 and adds one per row, so a talent with rows for levels 0 to
            // 3 ends with max level 3.
            int maxLevel = 0;
            if (!talent_maxLevels.TryGetValue(talentData.talentID, out maxLevel))
            {
                talent_maxLevels[talentData.talentID] = -1;
            }
            talent_maxLevels[talentData.talentID]++;
        }
        // Sums the parameter values of every talent's current-level row into talent_Params,
        // creating each key at 0 the first time it appears.
        foreach(TalentData talentData in talentdatas_CurLevel.Values)
        {
            foreach (TalentParamData talentParamData in talentData.talenParams)
            {
                float paramFinal = 0;
                if (!talent_Params.TryGetValue(talentParamData.paramType, out paramFinal))
                {
                    talent_Params[talentParamData.paramType] = 0;
                }
                talent_Params[talentParamData.paramType] += talentParamData.paramValue;
            }
        }
        myTalent = PlayerPrefs.GetInt("myTalent");
        boxFreeMaxCount = Utils.BOX_FREE_MAX_COUNT;
        // The free-box cap depends on the ad flag, and it must be set before the free-countdown
        // check below compares against it.
        if (adsFlag)
            boxFreeMaxCount = Utils.BOX_FREE_MAX_COUNT_AD;
        for (int i = 0; i < 4; i++)
        {
            // The stored ints are cast back to BoxType. A missing key reads as 0.
            boxTimes[i] = (TypeManager.BoxType)PlayerPrefs.GetInt("DATA_BOX_TYPE_TIME" + i);
        }
        // Until the box guide is finished, slot 0 is overwritten with a great box on every load.
        if (!GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_Box))
        {
            FirstGetBoxTime();
        }
        for (int i = 0; i < 4; i++)
        {
            boxTimesStatus[i] = PlayerPrefs.GetInt("DATA_BOX_TIME_STATUS" + i);
            // A slot still counting restores the countdown length from its box type. If more than
            // one slot is counting, the last one checked wins.
            if(boxTimesStatus[i] == 1)
            {
                int openTime = boxTimes[i] == TypeManager.BoxType.Box_Time_Great ? Utils.BOX_TIME_GREAT_OPENTIME : Utils.BOX_TIME_SIMPLE_OPENTIME;
                curBoxTimeOpenCD = openTime * 60 * 60;
            }
        }
        boxFreeCount = PlayerPrefs.GetInt("DATA_BOX_TYPE_FREE");
        curBoxFreeOpenCD = Utils.BOX_FREE_OPENTIME * 60 * 60;
        boxTime_Time_Countdown = long.Parse(PlayerPrefs.GetString("DATA_BOX_COUNTDOWN_TIME", "0"));
        boxTime_Free_Countdown = long.Parse(PlayerPrefs.GetString("DATA_BOX_COUNTDOWN_FREE", "0"));
        // A stopped free-box countdown restarts from now when fewer than the cap are stored, so a
        // full-to-not-full change made while the game was closed still starts a cycle.
        if (boxTime_Free_Countdown == 0 && boxFreeCount < boxFreeMaxCount)
        {
            boxTime_Free_Countdown = TimeManager.curTime;
            PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_FREE", boxTime_Free_Countdown.ToString());
            PlayerPrefs.Save();
        }
        // The three ad counters below follow the same pattern as the free box: load the count, set
        // the period length, load the start value, and start a new period if it is stopped and
        // below the cap.
        if (adsFlag)
        {
            //时间宝箱的广告的可观看次数
            boxTimeAdCount = PlayerPrefs.GetInt("DATA_BOX_TYPE_TIME_AD");
            curBoxTimeAdCD = Utils.WATCH_AD_COOLDOWN_BOX_TIME_REDUCE_TIME;
            boxTime_ad_time_Countdown = long.Parse(PlayerPrefs.GetString("DATA_BOX_COUNTDOWN_TIME_AD", "0"));
            if (boxTime_ad_time_Countdown == 0 && boxTimeAdCount < boxTimeAdMaxCount)
            {
                boxTime_ad_time_Countdown = TimeManager.curTime;
                PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME_AD", boxTime_ad_time_Countdown.ToString());
                PlayerPrefs.Save();
            }
            //奖励的广告的可观看次数
            awardAdCount = PlayerPrefs.GetInt("DATA_AWARD_AD_COUNT");
            curAwardAdCD = Utils.WATCH_AD_COOLDOWN_REWARDAD;
            award_ad_Countdown = long.Parse(PlayerPrefs.GetString("DATA_COUNTDOWN_AWARD_AD", "0"));
            if (award_ad_Countdown == 0 && awardAdCount < awardAdMaxCount)
            {
                award_ad_Countdown = TimeManager.curTime;
                PlayerPrefs.SetString("DATA_COUNTDOWN_AWARD_AD", award_ad_Countdown.ToString());
                PlayerPrefs.Save();
            }
            //强化角色的广告的可观看次数
            upgradeStatAdCount = PlayerPrefs.GetInt("DATA_UPGRADE_STAT_AD_COUNT");
            curUpgradeStatAdCD = Utils.WATCH_AD_COOLDOWN_UpgradeStat;
            upgradeStat_ad_Countdown = long.Parse(PlayerPrefs.GetString("DATA_COUNTDOWN_UPGRADE_STAT_AD", "0"));
            if (upgradeStat_ad_Countdown == 0 && upgradeStatAdCount < upgradeStatAdMaxCount)
            {
                upgradeStat_ad_Countdown = TimeManager.curTime;
                PlayerPrefs.SetString("DATA_COUNTDOWN_UPGRADE_STAT_AD", upgradeStat_ad_Countdown.ToString());
                PlayerPrefs.Save();
            }
        }

        TaskController.Init();
        for (int i = 0; i < CsvDataManager.dailyTaskDatas.Count; i++)
        {
            AchievementData achieveData = CsvDataManager.dailyTaskDatas[i];
            // Keys here are built from the lowercase achievementType field, while the dictionaries
            // are keyed by the AchievementType property.
            dailyTaskStatus[achieveData.AchievementType] = PlayerPrefs.GetInt("DATA_DAILY_TASK" + achieveData.achievementType, 0) == 1;
            dailyTaskProgress[achieveData.AchievementType] = PlayerPrefs.GetInt("DATA_DAILY_TASK_EACH_PROGRESS" + achieveData.achievementType, 0);
        }
        // Runs only after both daily-task dictionaries are filled from PlayerPrefs.
        PopupAchievement.CheckDailyTaskDatas();

        GuideManager.CheckGuideData();

        firstCollectTime = long.Parse(PlayerPrefs.GetString("DATA_DAILY_REWARD_FIRST_COLLECT_TIME", "0"));
        lastCollectTime = long.Parse(PlayerPrefs.GetString("DATA_DAILY_REWARD_LAST_COLLECT_TIME", "0"));
        for (int i = 0; i < CsvDataManager.dailyRewardDatas.Count; i++)
        {
            DailyRewardData dailyRewardData = CsvDataManager.dailyRewardDatas[i];
            dailyRewardState[dailyRewardData.dayID] = PlayerPrefs.GetInt("DATA_DAILY_REWARD_STATE" + dailyRewardData.dayID, 0);
        }

        // Restores character trials that have not expired. It must run after the CSV tables load
        // because it looks up character defaults.
        GetCharTrial();


        // Loads status and progress for every achievement type that has table rows. The three
        // floor-to-1 checks below index directly, so those types must be among the table keys.
        foreach (TypeManager.AchievementType key in CsvDataManager.achievementDatasByType.Keys)
        {
            achievementStatus[key] = PlayerPrefs.GetInt("DATA_ACHIEVEMENT" + (int)key, 0);
            achievementProgress[key] = PlayerPrefs.GetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)key, 0);
        }
        // Owned characters, player level and multi-floor unlock start at 1 rather than 0. Each is
        // saved when raised.
        if (achievementProgress[TypeManager.AchievementType.Achieve_OwnCharCount] == 0)
        {
            achievementProgress[TypeManager.AchievementType.Achieve_OwnCharCount] = 1;
            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_OwnCharCount, 1);
            PlayerPrefs.Save();
        }
        if (achievementProgress[TypeManager.AchievementType.Achieve_PlayerLevel] == 0)
        {
            achievementProgress[TypeManager.AchievementType.Achieve_PlayerLevel] = 1;
            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_PlayerLevel, 1);
            PlayerPrefs.Save();
        }
        if (achievementProgress[TypeManager.AchievementType.Achieve_MultiFloorUnlock] == 0)
        {
            achievementProgress[TypeManager.AchievementType.Achieve_MultiFloorUnlock] = 1;
            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_MultiFloorUnlock, 1);
            PlayerPrefs.Save();
        }

        taskRefreshNoTime = PlayerPrefs.GetInt("DATA_TASK_REFRESH_NO_TIME", 0) == 1;
        guideEnergyNoCost = PlayerPrefs.GetInt("DATA_GUIDE_ENERGY_NO_COST", 0) == 1;
    }

    /// <summary>
    /// Awards one time box. It picks simple or great by a chance that depends on game mode, time of
    /// day and whether slot 3 is empty, spawns the matching pickup, and stores the type in the
    /// first empty slot.
    /// </summary>
    public static void GetBoxTime()
    {
        float rateSimpleC = 1f;

        //夜间获得金箱后的保底时间内，恢复白天的品质
        long timeGreatBoxEarnTime = long.Parse(PlayerPrefs.GetString("DATA_BOX_TIME_GREAT_EARN_TIME", "0"));
        bool timeGreatGuarantee = false;
        if (timeGreatBoxEarnTime > 0)
        {
            // The guarantee applies only when both now and that last great box fall in the night
            // window, hours 22 to 1, and no more than 14400 curTime units have passed between
            // them. It then makes the night chance match the day chance.
            if (TimeManager.curDateTime.Hour < 2 || TimeManager.curDateTime.Hour >= 22)
            {
                DateTime timeGreatTime = Utils.ConvertLongToDateTime(timeGreatBoxEarnTime);
                long elapseTimeToTimeGreatNow = TimeManager.curTime - timeGreatBoxEarnTime;
                if (timeGreatTime.Hour < 2 || timeGreatTime.Hour >= 22)
                {
                    if (elapseTimeToTimeGreatNow <= 14400)
                    {
                        timeGreatGuarantee = true;
                    }
                }
            }
        }

        //多人场景
        if (GameUI.isMulti)
        {
            //2点到21点为白天
            if (TimeManager.curDateTime.Hour >= 2 && TimeManager.curDateTime.Hour <= 21)
            {
                if (boxTimes[3] == TypeManager.BoxType.Box_None)
                {
                    rateSimpleC = 0.7f;
                }
                else
                {
                    rateSimpleC = 0.3f;
                }
            }
            else
            {
                if (boxTimes[3] == TypeManager.BoxType.Box_None)
                {
                    rateSimpleC = 0f;
                    if (timeGreatGuarantee)
                    {
                        rateSimpleC = 0.7f;
                    }
                }
                else
                {
                    rateSimpleC = 0.3f;
                }
            }
        }
        else
        {
            //2点到21点为白天
            if (TimeManager.curDateTime.Hour >= 2 && TimeManager.curDateTime.Hour <= 21)
            {
                if (boxTimes[3] == TypeManager.BoxType.Box_None)
                {
                    rateSimpleC = 0.9f;
                }
                else
                {
                    rateSimpleC = 0.5f;
                }
            }
            else
            {
                if (boxTimes[3] == TypeManager.BoxType.Box_None)
                {
                    rateSimpleC = 0.2f;
                    if (timeGreatGuarantee)
                    {
                        rateSimpleC = 0.9f;
                    }
                }
                else
                {
                    rateSimpleC = 0.5f;
                }
            }
        }
        Debug.Log("======cur.Hour=" + TimeManager.curDateTime.Hour + ",randSimple=" + rateSimpleC);
        // Simple when the chance is at least a random value in [0, 1]. A chance of 0.9 gives about
        // 90% simple boxes, and the == 1 term forces simple at exactly 1.
        bool getBoxSimple = rateSimpleC >= UnityEngine.Random.Range(0f, 1f) || rateSimpleC == 1;
        if (getBoxSimple)
        {
            //召唤宝箱
            Instantiate(MapManager.GetInstance().spawnList[14], Vector3.zero, Quaternion.identity);
            if (GameUI.isMulti)
                EventCollection.EventSend_Count(22);
            else
                EventCollection.EventSend_Count(20);
        }
        else
        {
            //召唤宝箱
            Instantiate(MapManager.GetInstance().spawnList[15], Vector3.zero, Quaternion.identity);
            if (GameUI.isMulti)
                EventCollection.EventSend_Count(23);
            else
                EventCollection.EventSend_Count(21);
        }

        // Fills only the first empty slot and then stops. If all four slots are full, the box is
        // still spawned and counted but not stored. Only a great box updates the earn time used by
        // the night guarantee.
        for (int i = 0; i < 4; i++)
        {
            if (boxTimes[i] == TypeManager.BoxType.Box_None)
            {
                if (getBoxSimple)
                {
                    boxTimes[i] = TypeManager.BoxType.Box_Time_Simple;
                }
                else
                {
                    boxTimes[i] = TypeManager.BoxType.Box_Time_Great;
                    PlayerPrefs.SetString("DATA_BOX_TIME_GREAT_EARN_TIME", TimeManager.curTime.ToString());
                }
                PlayerPrefs.SetInt("DATA_BOX_TYPE_TIME" + i, (int)boxTimes[i]);
                PlayerPrefs.Save();
                break;
            }
        }
    }

    /// <summary>
    /// Forces slot 0 to a great box without checking its current contents, and counts it as a
    /// single-player great box.
    /// </summary>
    public static void FirstGetBoxTime()
    {
        //获取的是金箱！
        boxTimes[0] = TypeManager.BoxType.Box_Time_Great;
        PlayerPrefs.SetInt("DATA_BOX_TYPE_TIME" + 0, (int)TypeManager.BoxType.Box_Time_Great);
        PlayerPrefs.Save();

        EventCollection.EventSend_Count(21);
    }

    /// <summary>
    /// Clears the countdown start and puts slot 0 back to state 0, so the box guide can start its
    /// timer again.
    /// </summary>
    public static void ResetGuideBoxTime()
    {
        boxTime_Time_Countdown = 0;
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME", "0");
        //重置新手引导状态
        boxTimesStatus[0] = 0;
        PlayerPrefs.SetInt("DATA_BOX_TIME_STATUS0", boxTimesStatus[0]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only slot 0 is started. Its countdown length comes from that slot's box type, for example an
    /// open time of 3 gives 3 * 60 * 60 = 10800.
    /// </summary>
    public static void SetBoxTimeCountdown()
    {
        boxTime_Time_Countdown = TimeManager.curTime;
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME", boxTime_Time_Countdown.ToString());

        boxTimesStatus[0] = 1;
        PlayerPrefs.SetInt("DATA_BOX_TIME_STATUS0", boxTimesStatus[0]);
        PlayerPrefs.Save();

        int openTime = boxTimes[0] == TypeManager.BoxType.Box_Time_Great ? Utils.BOX_TIME_GREAT_OPENTIME : Utils.BOX_TIME_SIMPLE_OPENTIME;
        curBoxTimeOpenCD = openTime * 60 * 60;
    }

    /// <summary>
    /// Moves every slot in state 1 to state 2 and stops the shared countdown.
    /// </summary>
    public static void BoxTimeCountDownFinish()
    {
        boxTime_Time_Countdown = 0;
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME", "0");

        for (int i = 0; i < 4; i++)
        {
            if (boxTimesStatus[i] == 1)//计时中的宝箱
            {
                boxTimesStatus[i] = 2;
                PlayerPrefs.SetInt("DATA_BOX_TIME_STATUS" + i, boxTimesStatus[i]);
            }
        }
        PlayerPrefs.Save();
        curBoxTimeOpenCD = 0;
    }

    /// <summary>
    /// One free box is earned. Below the cap, the next period starts where this one ended, by
    /// adding the period length to the start value rather than using now, so time that passed in
    /// between is not lost. At the cap the countdown stops at 0.
    /// </summary>
    public static void BoxFreeCountDownFinish()
    {
        boxFreeCount++;
        PlayerPrefs.SetInt("DATA_BOX_TYPE_FREE", boxFreeCount);
        if (boxFreeCount >= boxFreeMaxCount)
        {
            boxTime_Free_Countdown = 0;
        }
        else
        {
            boxTime_Free_Countdown += curBoxFreeOpenCD;
        }
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_FREE", boxTime_Free_Countdown.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same cycle as the free box for time-box ad views. With max 12, count 11 becomes 12 and the
    /// countdown drops to 0.
    /// </summary>
    public static void BoxTimeAdCountDownFinish()
    {
        boxTimeAdCount++;
        PlayerPrefs.SetInt("DATA_BOX_TYPE_TIME_AD", boxTimeAdCount);
        if (boxTimeAdCount >= boxTimeAdMaxCount)
        {
            boxTime_ad_time_Countdown = 0;
        }
        else
        {
            boxTime_ad_time_Countdown += curBoxTimeAdCD;
        }
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME_AD", boxTime_ad_time_Countdown.ToString());
        Debug.Log("===========增加：时间宝箱的广告的可观看次数=" + boxTimeAdCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same cycle as the free box for reward ad views, capped at awardAdMaxCount.
    /// </summary>
    public static void AwardeAdCountDownFinish()
    {
        awardAdCount++;
        PlayerPrefs.SetInt("DATA_AWARD_AD_COUNT", awardAdCount);
        if (awardAdCount >= awardAdMaxCount)
        {
            award_ad_Countdown = 0;
        }
        else
        {
            award_ad_Countdown += curAwardAdCD;
        }
        PlayerPrefs.SetString("DATA_COUNTDOWN_AWARD_AD", award_ad_Countdown.ToString());
        Debug.Log("===========增加：主界面奖励广告的可观看次数=" + awardAdCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same cycle for upgrade-stat ad views. The cap of 1 stops the countdown after a single stored
    /// view.
    /// </summary>
    public static void UpgradeStatAdCountDownFinish()
    {
        upgradeStatAdCount++;
        PlayerPrefs.SetInt("DATA_UPGRADE_STAT_AD_COUNT", upgradeStatAdCount);
        if (upgradeStatAdCount >= upgradeStatAdMaxCount)
        {
            upgradeStat_ad_Countdown = 0;
        }
        else
        {
            upgradeStat_ad_Countdown += curUpgradeStatAdCD;
        }
        PlayerPrefs.SetString("DATA_COUNTDOWN_UPGRADE_STAT_AD", upgradeStat_ad_Countdown.ToString());
        Debug.Log("===========增加：强化角色的广告的可观看次数=" + upgradeStatAdCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses one stored free box. If the count falls below the cap while the countdown is stopped, a
    /// new period starts from now, which pairs with BoxFreeCountDownFinish stopping it at the cap.
    /// </summary>
    public static void BoxFreeOpen()
    {
        boxFreeCount--;
        PlayerPrefs.SetInt("DATA_BOX_TYPE_FREE", boxFreeCount);
        if (boxFreeCount < boxFreeMaxCount && boxTime_Free_Countdown == 0)
        {
            boxTime_Free_Countdown = TimeManager.curTime;
            PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_FREE", boxTime_Free_Countdown.ToString());
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses one time-box ad view and restarts the ad countdown the same way as BoxFreeOpen.
    /// </summary>
    public static void BoxTimeWatchAd()
    {
        boxTimeAdCount--;
        PlayerPrefs.SetInt("DATA_BOX_TYPE_TIME_AD", boxTimeAdCount);
        if (boxTimeAdCount < boxTimeAdMaxCount && boxTime_ad_time_Countdown == 0)
        {
            boxTime_ad_time_Countdown = TimeManager.curTime;
            PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME_AD", boxTime_ad_time_Countdown.ToString());
        }
        // Subtracts the reduction from the stored countdown start value of the time box, shifting
        // its start back by that amount.
        boxTime_Time_Countdown -= Utils.WATCH_AD_BOX_TIME_REDUCE_TIME;
        PlayerPrefs.SetString("DATA_BOX_COUNTDOWN_TIME", boxTime_Time_Countdown.ToString());
        PlayerPrefs.Save();
        Debug.Log("===========减少：时间宝箱的广告的可观看次数=" + boxTimeAdCount);
    }

    /// <summary>
    /// Uses one reward ad view and restarts its countdown from now if it was stopped below the cap.
    /// </summary>
    public static void AwardWatchAd()
    {
        awardAdCount--;
        PlayerPrefs.SetInt("DATA_AWARD_AD_COUNT", awardAdCount);
        if (awardAdCount < awardAdMaxCount && award_ad_Countdown == 0)
        {
            award_ad_Countdown = TimeManager.curTime;
            PlayerPrefs.SetString("DATA_COUNTDOWN_AWARD_AD", award_ad_Countdown.ToString());
        }
        Debug.Log("===========减少：主界面奖励广告的可观看次数=" + awardAdCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses one upgrade-stat ad view and restarts its countdown from now if it was stopped below
    /// the cap.
    /// </summary>
    public static void UpgradeStatWatchAd()
    {
        upgradeStatAdCount--;
        PlayerPrefs.SetInt("DATA_UPGRADE_STAT_AD_COUNT", upgradeStatAdCount);
        if (upgradeStatAdCount < upgradeStatAdMaxCount && upgradeStat_ad_Countdown == 0)
        {
            upgradeStat_ad_Countdown = TimeManager.curTime;
            PlayerPrefs.SetString("DATA_COUNTDOWN_UPGRADE_STAT_AD", upgradeStat_ad_Countdown.ToString());
        }
        Debug.Log("===========减少：强化角色的广告的可观看次数=" + upgradeStatAdCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// count may be negative to spend points. The total is saved and a talent-update event is sent.
    /// </summary>
    public static void UpdateMyTalent(int count)
    {
        myTalent += count;
        PlayerPrefs.SetInt("myTalent", myTalent);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_TALENT_MY_UPDATE");
    }
    /// <summary>
    /// Moves a talent by levelAdd levels and replaces its old row's parameter values in
    /// talent_Params with those of the new row.
    /// </summary>
    public static void TalentParamUpgrade(int talentId, int levelAdd)
    {
        TalentData talentDataPre = talentdatas_CurLevel[talentId];
        int level = talentDataPre.talentLevel;
        // The cap is checked only for positive levelAdd, so zero or negative changes always go
        // through. A talent at level 3 of 3 asked for +1 returns with nothing changed.
        if(level >= talent_maxLevels[talentId] && levelAdd > 0)
        {
            Debug.Log("已经升到最高级了！！level=" + level + ", talent_maxLevels=" + talent_maxLevels[talentId]);
            return;//升到最高级了！
        }
        level += levelAdd;

        PlayerPrefs.SetInt("DATA_TALENT_LEVELS" + talentId, level);
        PlayerPrefs.Save();
        // Looks up the row for the new level, which must exist in the talent table for the swap
        // below to work.
        TalentData talentDataCur = CsvDataManager.talentDatas.Find(o => o.talentID == talentId && o.talentLevel == level);
        talentdatas_CurLevel[talentId] = talentDataCur;

        // Old values are removed before new ones are added. Going from +2 to +3 on a parameter
        // leaves its total one higher.
        foreach (TalentParamData talentParamData in talentDataPre.talenParams)
        {
            talent_Params[talentParamData.paramType] -= talentParamData.paramValue;
        }
        foreach (TalentParamData talentParamData in talentDataCur.talenParams)
        {
            talent_Params[talentParamData.paramType] += talentParamData.paramValue;
        }

        //派发事件
        Evt<TalentData>.Dispatch("EVT_TALENT_PARAM_UPDATE", talentDataCur);
    }

    /// <summary>
    /// Removes this pet's skill values, raises its level, then adds them back, so each bonus total
    /// moves by the difference between the two levels' values.
    /// </summary>
    public static void PetUpgrade(int petId, int levelAdd)
    {
        PetData petData = CsvDataManager.petDatas.Find(o => o.id == petId);
        for (int i = 0; i < Utils.pet_Max_SkillNum; i++)
        {
            pet_params[petData.GetSkillType(i)] -= petData.GetSkillParamFinal(i);
            pet_Params_display[petData.GetSkillType(i)] -= petData.GetSkillParamFinalDisplay(i);
        }

        // levelAdd is added to the pet-upgrade daily task, including the single level that
        // PetPurchase applies.
        PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_PetUpgradeCount, levelAdd);

        // The level changes between the subtract and add loops, which is what lets
        // GetSkillParamFinal return different values on each side.
        pet_Levels[petId] += levelAdd;
        PlayerPrefs.SetInt("DATA_PET_LEVELS" + petId, pet_Levels[petId]);
        PlayerPrefs.Save();

        for (int i = 0; i < Utils.pet_Max_SkillNum; i++)
        {
            pet_params[petData.GetSkillType(i)] += petData.GetSkillParamFinal(i);
            pet_Params_display[petData.GetSkillType(i)] += petData.GetSkillParamFinalDisplay(i);
            pet_Params_display[petData.GetSkillType(i)] = Utils.DecimalFloat(pet_Params_display[petData.GetSkillType(i)]);
        }

        //派发事件
        Evt<int>.Dispatch("EVT_PET_UPGRADE", petId);
    }
    /// <summary>
    /// Adds count fragments to one pet, which may be negative, and saves the new total. No event is
    /// sent.
    /// </summary>
    public static void PetUpdateFragments(int petId, int count)
    {
        pet_Fragments[petId] += count;
        PlayerPrefs.SetInt("DATA_PET_FRAGMENTS" + petId, pet_Fragments[petId]);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marks the pet unlocked and then upgrades it by one level, so a pet at level 0 becomes level
    /// 1 and its skills enter the bonus totals.
    /// </summary>
    public static void PetPurchase(int petId)
    {
        GameUI.unlockedPet[petId] = true;
        PlayerPrefs.SetInt("unlockedPet" + petId, GameUI.unlockedPet[petId] ? 1: 0);
        PlayerPrefs.Save();

        PetUpgrade(petId, 1);

        //派发事件
        Evt<int>.Dispatch("EVT_PET_GET", petId);
    }
    /// <summary>
    /// Coins, energy, continues, energy-free days and respawns share this shape: add count, which
    /// may be negative, save, and send that resource's event.
    /// </summary>
    public static void UpdateCoins(int count)
    {
        GameUI.myCoin += count;
        PlayerPrefs.SetInt("myCoin", GameUI.myCoin);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_COINS_UPDATE");
    }
    public static void UpdateEnergy(int count)
    {
        GameUI.myEnergy += count;
        PlayerPrefs.SetInt("myEnergy", GameUI.myEnergy);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_ENERGY_UPDATE");
    }
    public static void UpdateContinues(int count)
    {
        GameUI.myContinue += count;
        PlayerPrefs.SetInt("myContinue", GameUI.myContinue);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_CONTINUE_UPDATE");
    }

    public static void UpdateEnergyUncostDay(int count)
    {
        GameUI.energyUnCostDay += count;
        PlayerPrefs.SetInt("energyUnCostDay", GameUI.energyUnCostDay);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_ENERGY_UPDATE");
    }
    public static void UpdateRespawns(int count)
    {
        GameUI.myRespawn += count;
        PlayerPrefs.SetInt("myRespawn", GameUI.myRespawn);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_RESPAWN_UPDATE");
    }
    /// <summary>
    /// Applies a reward of any item type through the matching update method, then shows a toast "x
    /// " plus a count or duration unless a branch turned showInfo off.
    /// </summary>
    public static void UpdateItems(TypeManager.ItemType itemType, int count, int typeId = 0, bool showInfo = true)
    {
        string buffToast = count.ToString();
        switch (itemType)
        {
            case TypeManager.ItemType.Item_Coin:
                UpdateCoins(count);
                break;
            case TypeManager.ItemType.Item_Energy:
                UpdateEnergy(count);
                break;
            case TypeManager.ItemType.Item_Fragment:
                PetUpdateFragments(typeId, count);
                break;
            case TypeManager.ItemType.Item_Continue:
                UpdateContinues(count);
                break;
            case TypeManager.ItemType.Item_respawn:
                UpdateRespawns(count);
                break;
            // typeId -1 grants permanent free energy through GameUI.energyUnCostAlways. Otherwise
            // count is in days and is ignored once the permanent flag is set; 2 days show as
            // "48h".
            case TypeManager.ItemType.Item_energyNoCost:
                //永久
                if (typeId == -1)
                {
                    GameUI.energyUnCostAlways = true;
                    Evt.Dispatch("EVT_ENERGY_UPDATE");
                    buffToast = "永久";
                }
                else
                {
                    if (!GameUI.energyUnCostAlways)
                    {
                        UpdateEnergyUncostDay(count);
                        TimeManager.SetTime_energyNocost();
                        buffToast = count * 24 + "h";
                    }
                }
                break;
            case TypeManager.ItemType.Item_char:
                // typeId -1 grants every character id below GameUI.MAX_CHAR_ID. CharPurchase
                // itself skips characters already owned for good.
                if (typeId == -1)
                {
                    for (int i = 0; i < GameUI.MAX_CHAR_ID; i++)
                    {
                        CharPurchase(i);
                    }
                }
                else
                {
                    CharPurchase(typeId);
                }
                break;
            case TypeManager.ItemType.Item_pet:
                PetPurchase(typeId);
                break;
            case TypeManager.ItemType.Item_talent:
                UpdateMyTalent(count);
                break;
            // count is in days: positive values extend a trial, and -1 turns it into permanent
            // ownership. For a single character, count 0 or below -1 changes nothing but still
            // shows the toast.
            case TypeManager.ItemType.Item_charTrial:
                //count计算方式为多少天，需要乘以24
                if (typeId == -1)
                {
                    for (int i = 0; i < GameUI.MAX_CHAR_ID; i++)
                    {
                        SetCharTrial(i, count);
                    }
                }
                else
                {
                    if (count > 0)
                    {
                        SetCharTrial(typeId, count);
                        buffToast = count * 24 + "h";
                    }
                    else if (count == -1)//永久角色
                    {
                        // Calls itself with Item_char so the permanent grant shows its own toast
                        // with the character item type.
                        UpdateItems(TypeManager.ItemType.Item_char, 1, typeId, showInfo);
                        // The hero's own toast has been shown.
                        showInfo = false;
                    }
                }
                break;
            // Sets the task refresh reduction for good and saves it, with no toast.
            case TypeManager.ItemType.Item_taskRefreshTimeReduce:
                //任务刷新时间减免
                taskRefreshNoTime = true;
                PlayerPrefs.SetInt("DATA_TASK_REFRESH_NO_TIME", 1);
                PlayerPrefs.Save();
                showInfo = false;
                break;
            default:
                showInfo = false;
                break;
        }
        if (showInfo)
        {
            PopupToast.Instance.Show(itemType, "x " + buffToast, typeId, false, 70);
        }
    }

    /// <summary>
    /// Ends a trial: it drops the saved end time, locks the character, sets its three stats to 0
    /// and sends the character event. Characters without a trial entry return at once.
    /// </summary>
    public static void ClearCharTrial(int charId)
    {
        if (!charTrialsEndTime.ContainsKey(charId))
            return;
        Debug.Log("角色失效！！charId=" + charId);
        PlayerPrefs.DeleteKey("DATA_CHAR_TRIAL_END_TIME" + charId);
        PlayerPrefs.Save();

        charTrialsEndTime.Remove(charId);
        GameUI.unlockedChar[charId] = false;
        GameUI.stat[charId, 0] = 0;
        GameUI.stat[charId, 1] = 0;
        GameUI.stat[charId, 2] = 0;

        //派发事件
        Evt<int>.Dispatch("EVT_CHAR_GET", charId);
    }

    /// <summary>
    /// Grants or extends a trial. A character owned for good, meaning unlocked with no trial entry,
    /// returns unchanged.
    /// </summary>
    public static void SetCharTrial(int charId, float activeDays)
    {
        long timeCountdown = 0;
        if (GameUI.unlockedChar[charId])
        {
            if (!charTrialsEndTime.ContainsKey(charId))
                return;
        }
        // An active trial extends from its saved end time. A new trial starts from server time
        // when it is synced, else local time.
        if (charTrialsEndTime.ContainsKey(charId) && charTrialsEndTime[charId] != 0)
        {
            timeCountdown = long.Parse(PlayerPrefs.GetString("DATA_CHAR_TRIAL_END_TIME" + charId, "0"));
        }
        else
        {
            timeCountdown = TimeManager.isSync ? TimeManager.serverTime : TimeManager.localTime;
        }

        // Days are converted to milliseconds. 1.5 days adds 129,600,000.
        timeCountdown += (long)(activeDays * 24 * 60 * 60 * 1000);

        PlayerPrefs.SetString("DATA_CHAR_TRIAL_END_TIME" + charId, timeCountdown.ToString());
        PlayerPrefs.Save();

        charTrialsEndTime[charId] = timeCountdown;
        CharData charData = CsvDataManager.charDatas.Find(o => o.charId == charId);
        // Trial stats are set to the table defaults only in memory; they are not written to
        // PlayerPrefs here.
        GameUI.unlockedChar[charId] = true;
        GameUI.stat[charId, 0] = charData.healthDefault;
        GameUI.stat[charId, 1] = charData.weaponDefault;
        GameUI.stat[charId, 2] = charData.ammoDefault;

        //派发事件
        Evt<int>.Dispatch("EVT_CHAR_GET", charId);
    }

    /// <summary>
    /// For each character id, a saved end time at or before now is deleted. A later one restores
    /// the trial entry, unlock and default stats in memory. A missing or zero key is skipped.
    /// </summary>
    public static void GetCharTrial()
    {
        for (int i = 0; i < GameUI.MAX_CHAR_ID; i++)
        {
            long charTrialEndTime = long.Parse(PlayerPrefs.GetString("DATA_CHAR_TRIAL_END_TIME" + i, "0"));
            if (charTrialEndTime == 0)
                continue;
            long curTime = TimeManager.isSync ? TimeManager.serverTime : TimeManager.localTime;
            if(charTrialEndTime <= curTime)
            {
                //超时了，角色失效
                PlayerPrefs.DeleteKey("DATA_CHAR_TRIAL_END_TIME" + i);
                PlayerPrefs.Save();
            }
            else
            {
                charTrialsEndTime[i] = charTrialEndTime;
                CharData charData = CsvDataManager.charDatas.Find(o => o.charId == i);
                GameUI.unlockedChar[i] = true;
                GameUI.stat[i, 0] = charData.healthDefault;
                GameUI.stat[i, 1] = charData.weaponDefault;
                GameUI.stat[i, 2] = charData.ammoDefault;
            }
        }
    }

    /// <summary>
    /// Permanent ownership. It returns early only for characters already owned for good, so a
    /// character on trial can still be bought.
    /// </summary>
    public static void CharPurchase(int charId)
    {
        if (GameUI.unlockedChar[charId])
        {
            if (!charTrialsEndTime.ContainsKey(charId))
                return;
        }
        // Clearing the trial first sets the stats to 0, so the three upgrades below add the
        // defaults once and do not count as stat-upgrade achievements.
        ClearCharTrial(charId);

        CharData charData = CsvDataManager.charDatas.Find(o => o.charId == charId);
        GameUI.unlockedChar[charId] = true;
        PlayerPrefs.SetInt("unlockedChar" + charId, 1);
        PlayerPrefs.Save();

        //设置角色初始属性
        CharStasUpgrade(charId, 0, charData.healthDefault);
        CharStasUpgrade(charId, 1, charData.weaponDefault);
        CharStasUpgrade(charId, 2, charData.ammoDefault);

        //派发事件
        Evt<int>.Dispatch("EVT_CHAR_GET", charId);
        PopupAchievement.UpdateAchievement(TypeManager.AchievementType.Achieve_OwnCharCount, 1);
    }

    /// <summary>
    /// Adds addNum to one stat, saves it as "stat{charId}_{typeIndex}", and gives the same number
    /// of talent points. A non-positive addNum is logged as an error, but the add still happens.
    /// </summary>
    public static void CharStasUpgrade(int charId, int typeIndex, int addNum)
    {
        if (addNum <= 0)
        {
            Debug.LogError("error: CharStasUpgrade:addNum=" + addNum);
        }
        // Only stats already above 0 count toward the stat-upgrade achievement and daily task, so
        // setting initial values is not counted.
        if (GameUI.stat[charId, typeIndex] > 0)
        {
            //属性强化成就（非初次/重置）
            PopupAchievement.UpdateAchievement(TypeManager.AchievementType.Achieve_StatsUpgradeCount, addNum);
            PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_StatsUpgradeCount, addNum);
        }
        GameUI.stat[charId, typeIndex] += addNum;

        PlayerPrefs.SetInt("stat" + charId + "_" + typeIndex, GameUI.stat[charId, typeIndex]);
        PlayerPrefs.Save();
        UpdateMyTalent(addNum);
    }

    /// <summary>
    /// True when energy should be spent: neither permanent free energy nor any remaining free day.
    /// </summary>
    public static bool EnergyCost()
    {
        return !GameUI.energyUnCostAlways && GameUI.energyUnCostDay <= 0;
    }

    /// <summary>
    /// Coins are 60 * floor coinScale * stage coinScale, truncated. Scales 1.25 and 1.1 give 82.5,
    /// which becomes 82.
    /// </summary>
    public static int GetStageCoins(bool isMulti, int hardId, int stageId)
    {
        int coin = 0;
        TypeManager.FloorType floorType = isMulti ? TypeManager.FloorType.Floor_Multi : TypeManager.FloorType.Floor_Single;

        coin = (int)(60f * CsvDataManager.floorDatas.Find(o => o.FloorType == floorType && o.floorId == hardId).coinScale
            * CsvDataManager.stageDatas.Find(o => o.stageId == stageId).coinScale);

        return coin;
    }

    /// <summary>
    /// Fragment drop scale is the boss or enemy base value plus the floor's matching extra, plus
    /// any talent fragment bonus added on top, not multiplied.
    /// </summary>
    public static float GetPetFragmentsStageScale(bool isBoss, bool isMulti, int hardId)
    {
        float scaleStage = 0;
        TypeManager.FloorType floorType = isMulti ? TypeManager.FloorType.Floor_Multi : TypeManager.FloorType.Floor_Single;
        if (isBoss)
        {
            scaleStage = Utils.Pet_Fragments_Boss_Scale_Base + CsvDataManager.floorDatas.Find(o => o.FloorType == floorType && o.floorId == hardId).petFragmentBossScale;
        }
        else
        {
            scaleStage = Utils.Pet_Fragments_Enemy_Scale_Base + CsvDataManager.floorDatas.Find(o => o.FloorType == floorType && o.floorId == hardId).petFragmentEnemyScale;
        }

        //专精加成_碎片
        float paramFinal = 0;
        if (DataManager.talent_Params.TryGetValue(TypeManager.paramType.Param_FragmentAddition, out paramFinal))
            scaleStage += paramFinal;

        return scaleStage;
    }

    public static void LoadData_EventSendFirstTrigger()
    {
        // Loads the sent flags for the 54 first-trigger event ids from 54 to 107 inclusive. A
        // missing key counts as not sent.
        for (int i = 54; i <= 107; i++)
        {
            bool hasSend = PlayerPrefs.GetInt("DATA_EVENT_SEND_FIRST_TRIGGER" + i, 0) == 1;
            eventSend_FirstTrigger[i] = hasSend;
        }
    }

    public static void SaveData_EventSendFirstTrigger(int index)
    {
        eventSend_FirstTrigger[index] = true;

        PlayerPrefs.SetInt("DATA_EVENT_SEND_FIRST_TRIGGER" + index, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records a purchase by product name. GetPurchaseFlag reads the same key and treats any value
    /// above 0 as bought.
    /// </summary>
    public static void SavePurchaseFlag(string productName)
    {
        PlayerPrefs.SetInt("DATA_PURCHASE" + productName, 1);
        PlayerPrefs.Save();
    }

    public static bool GetPurchaseFlag(string productName)
    {
        return PlayerPrefs.GetInt("DATA_PURCHASE" + productName, 0) > 0;
    }

    /// <summary>
    /// Walks the floors of one type in list order and returns the last one in the unbroken run of
    /// unlocked stages. The first floor is returned even if locked, and an empty list gives null.
    /// </summary>
    public static FloorData GetFloorRecordByType(TypeManager.FloorType floorType)
    {
        FloorData floorRecord = null;
        List<FloorData> floorDataList = CsvDataManager.floorDatasByType[floorType];
        foreach(FloorData fd in floorDataList)
        {
            // With unlocked values [1, 1, 0, 1] it keeps floors 0 and 1 and returns floor 1 on
            // reaching the locked floor 2. Floor 3 is never checked.
            if (GameUI.unlockedStage[fd.id] > 0 || floorRecord == null)
            {
                floorRecord = fd;
            }
            else
            {
                return floorRecord;
            }
        }
        return floorRecord;
    }

    /// <summary>
    /// Returns the first floor of the type. The empty-list check only logs before indexing.
    /// </summary>
    public static FloorData GetMinFloorByType(TypeManager.FloorType floorType)
    {
        List<FloorData> floorDataList = CsvDataManager.floorDatasByType[floorType];
        if(floorDataList == null || floorDataList.Count == 0)
        {
            Debug.Log("获取" + floorType + "层级数据出错！");
        }

        return floorDataList[0];
    }

    public static FloorData GetMaxFloorByType(TypeManager.FloorType floorType)
    {
        List<FloorData> floorDataList = CsvDataManager.floorDatasByType[floorType];
        if (floorDataList == null || floorDataList.Count == 0)
        {
            Debug.Log("获取" + floorType + "层级数据出错！");
        }
        int floorId = floorDataList.Count - 1;
        // Multiplayer uses GameUI.MAX_FLOOR as the index instead of the last list position, so the
        // list must hold at least MAX_FLOOR + 1 entries.
        if(floorType == TypeManager.FloorType.Floor_Multi)
        {
            floorId = GameUI.MAX_FLOOR;
        }

        return floorDataList[floorId];
    }
}
