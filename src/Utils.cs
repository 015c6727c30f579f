/*
 * Holds shared constants: event names passed to EvtBase, storage key strings, sound and music clip
 * names, button group numbers and game tuning values. It also holds static helpers that format
 * times, percentages and padded numbers, parse delimited number lists, turn second counts into a
 * DateTime, look up localized text and round floats. Only the static tuning fields can change at
 * run time; every helper works from its arguments, plus DataManager for the pet lookup.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;
public class Utils : MonoBehaviour
{
    /**
     *事件常量
     */
    #region =============事件===============
    public const string EVT_TASK_ITEM_REFRESH_DATA = "EVT_TASK_ITEM_REFRESH_DATA";
    /// <summary>
    /// Each event constant's value repeats its identifier. WatchAd_uiTitle, for example, registers
    /// and unregisters its Init under EVT_AWARD_AD_COUNTDOWN_FINISH through EvtBase.
    /// </summary>
    public const string EVT_TASK_ITEM_GAME_REFRESH_DATA = "EVT_TASK_ITEM_GAME_REFRESH_DATA";
    public const string EVT_TASK_CHECK_FINISH = "EVT_TASK_CHECK_FINISH";
    public const string EVT_TASK_GAME_CHECK_FINISH = "EVT_TASK_GAME_CHECK_FINISH";
    public const string EVT_STAGE_SUCCESS = "EVT_STAGE_SUCCESS";
    public const string EVT_POPUP_INFO_HIDE = "EVT_POPUP_INFO_HIDE";
    public const string EVT_PET_PARAM_INVOKE = "EVT_PET_PARAM_INVOKE";
    public const string EVT_PET_UPGRADE = "EVT_PET_UPGRADE";
    public const string EVT_PET_GET = "EVT_PET_GET";
    public const string EVT_CHAR_GET = "EVT_CHAR_GET";
    public const string EVT_COINS_UPDATE = "EVT_COINS_UPDATE";
    public const string EVT_ENERGY_UPDATE = "EVT_ENERGY_UPDATE";
    public const string EVT_ENERGY_TIME_UPDATE = "EVT_ENERGY_TIME_UPDATE";
    public const string EVT_ENERGY_UNCOSET_TIME_UPDATE = "EVT_ENERGY_UNCOSET_TIME_UPDATE";
    public const string EVT_CONTINUE_UPDATE = "EVT_CONTINUE_UPDATE";
    public const string EVT_RESPAWN_UPDATE = "EVT_RESPAWN_UPDATE";
    public const string EVT_MYAMMO_UPDATE = "EVT_MYAMMO_UPDATE";
    public const string EVT_TALENT_PARAM_UPDATE = "EVT_TALENT_PARAM_UPDATE";
    public const string EVT_TALENT_MY_UPDATE = "EVT_TALENT_MY_UPDATE";
    public const string EVT_BOX_TIME_COUNTDOWN_FINISH = "EVT_BOX_TIME_COUNTDOWN_FINISH";
    public const string EVT_BOX_FREE_COUNTDOWN_FINISH = "EVT_BOX_FREE_COUNTDOWN_FINISH";
    public const string EVT_BOX_TIME_AD_COUNTDOWN_FINISH = "EVT_BOX_TIME_AD_COUNTDOWN_FINISH";
    public const string EVT_AWARD_AD_COUNTDOWN_FINISH = "EVT_AWARD_AD_COUNTDOWN_FINISH";
    public const string EVT_UPGRADE_STAT_AD_COUNTDOWN_FINISH = "EVT_UPGRADE_STAT_AD_COUNTDOWN_FINISH";
    public const string EVT_GROUP_BUTTONS = "EVT_GROUP_BUTTONS";
    public const string EVT_STAGE_UPDATE = "EVT_STAGE_UPDATE";
    public const string EVT_GUIDE_STEP_FINISH = "EVT_GUIDE_STEP_FINISH";
    public const string EVT_GUIDE_STEP_START = "EVT_GUIDE_STEP_START";
    public const string EVT_GAME_STATE_CHANGE = "EVT_GAME_STATE_CHANGE";
    public const string EVT_DAILY_REWARD_UPDATE = "EVT_DAILY_REWARD_UPDATE";
    public const string EVT_SERVER_TIME_SYNC = "EVT_SERVER_TIME_SYNC";
    public const string EVT_CHAR_TRIAL_TIME_UPDATE = "EVT_CHAR_TRIAL_TIME_UPDATE";
    public const string EVT_CREATE_ROBOT_ROOM_FAIL_JOIN_ROOM = "EVT_CREATE_ROBOT_ROOM_FAIL_JOIN_ROOM";
    public const string EVT_AI_ENEMY_ATTACK_DIR = "EVT_AI_ENEMY_ATTACK_DIR";
    public const string EVT_AI_ENEMY_DIE = "EVT_AI_ENEMY_DIE";
    public const string EVT_ACHIEVEMENT_UPDATE = "EVT_ACHIEVEMENT_UPDATE";
    public const string EVT_DAILY_TASK_UPDATE = "EVT_DAILY_TASK_UPDATE";
    public const string EVT_HAIFOFF_UPDATE = "EVT_HAIFOFF_UPDATE";
    public const string EVT_GAME_INFO_UPDATE = "EVT_GAME_INFO_UPDATE";
    public const string EVT_PURCHASE_UPDATE = "EVT_PURCHASE_UPDATE";
    #endregion
    /**
     *playerprefabs key常量
     */ 
    #region =======playerprefabs=======
    public const string DATA_GAME_FIRST_INIT = "DATA_GAME_FIRST_INIT";
    /// <summary>
    /// As keys, only the string values matter: renaming an identifier is harmless, but changing a
    /// value points to a different entry.
    /// </summary>
    public const string DATA_GAME_VERSION = "DATA_GAME_VERSION";
    public const string DATA_TASK_ENERMY_COUNT = "DATA_TASK_ENERMY_COUNT";
    public const string DATA_TASK_REFRESH_COUNT = "DATA_TASK_REFRESH_COUNT";
    public const string DATA_GUIDE_FINISH_1024 = "DATA_GUIDE_FINISH_1024";
    public const string DATA_GUIDE_FINHSH_FLAG = "DATA_GUIDE_FINHSH_FLAG";
    public const string DATA_EVENT_SEND_FIRST_TRIGGER = "DATA_EVENT_SEND_FIRST_TRIGGER";
    public const string DATA_PET_LEVELS = "DATA_PET_LEVELS";
    public const string DATA_PET_FRAGMENTS = "DATA_PET_FRAGMENTS";
    public const string DATA_TALENT_LEVELS = "DATA_TALENT_LEVELS";
    public const string DATA_BOX_TYPE_TIME = "DATA_BOX_TYPE_TIME";
    public const string DATA_BOX_TYPE_FREE = "DATA_BOX_TYPE_FREE";
    public const string DATA_BOX_TIME_STATUS = "DATA_BOX_TIME_STATUS";
    public const string DATA_BOX_COUNTDOWN_TIME = "DATA_BOX_COUNTDOWN_TIME";
	public const string DATA_BOX_COUNTDOWN_FREE = "DATA_BOX_COUNTDOWN_FREE";
    public const string DATA_BOX_TIME_GREAT_EARN_TIME = "DATA_BOX_TIME_GREAT_EARN_TIME";
    public const string DATA_BOX_COUNTDOWN_TIME_AD = "DATA_BOX_COUNTDOWN_TIME_AD";
    public const string DATA_BOX_TYPE_TIME_AD = "DATA_BOX_TYPE_TIME_AD";
    public const string DATA_COUNTDOWN_AWARD_AD = "DATA_COUNTDOWN_AWARD_AD";
    public const string DATA_AWARD_AD_COUNT = "DATA_AWARD_AD_COUNT";
    public const string DATA_COUNTDOWN_UPGRADE_STAT_AD = "DATA_COUNTDOWN_UPGRADE_STAT_AD";
    public const string DATA_UPGRADE_STAT_AD_COUNT = "DATA_UPGRADE_STAT_AD_COUNT";
    public const string DATA_PURCHASE = "DATA_PURCHASE";
    /// <summary>
    /// Unlike its neighbours, this key's value is not its own identifier.
    /// </summary>
    public const string DATA_UNLOCK_STAGE = "unlockedStage";
    public const string DATA_DAILY_REWARD_STATE = "DATA_DAILY_REWARD_STATE";
    public const string DATA_DAILY_REWARD_FIRST_COLLECT_TIME = "DATA_DAILY_REWARD_FIRST_COLLECT_TIME";
    public const string DATA_DAILY_REWARD_LAST_COLLECT_TIME = "DATA_DAILY_REWARD_LAST_COLLECT_TIME";
    public const string DATA_CHAR_TRIAL_END_TIME = "DATA_CHAR_TRIAL_END_TIME";
    public const string DATA_ENERGY_AUTO_FULL = "DATA_ENERGY_AUTO_FULL";
    public const string DATA_ACHIEVEMENT = "DATA_ACHIEVEMENT";
    public const string DATA_ACHIEVEMENT_EACH_PROGRESS = "DATA_ACHIEVEMENT_EACH_PROGRESS";
    public const string DATA_DAILY_TASK = "DATA_DAILY_TASK";
    public const string DATA_DAILY_TASK_EACH_PROGRESS = "DATA_DAILY_TASK_EACH_PROGRESS";
    public const string DATA_TASK_REFRESH_NO_TIME = "DATA_TASK_REFRESH_NO_TIME";
    public const string DATA_GUIDE_UPGRADE_PRICE = "DATA_GUIDE_UPGRADE_PRICE";
    public const string DATA_GUIDE_ENERGY_NO_COST = "DATA_GUIDE_ENERGY_NO_COST";
    public const string DATA_ONEKEY_UPGRADE_CHARID = "DATA_ONEKEY_UPGRADE_CHARID";
    public const string DATA_LAST_GAME_TIME = "DATA_LAST_GAME_TIME";
	#endregion

    /// <summary>
    /// Clip names passed to sound calls; WatchAd_uiTitle, for example, passes SOUND_BUTTON_CLICK to
    /// Common.PlayForcedSound.
    /// </summary>
    public const string SOUND_BUTTON_CLICK = "click";
    public const string SOUND_NO_AMMO = "noammo";
    public const string SOUND_PET_PICKUP = "pickuppet";
    public const string SOUND_UPGRADE = "upgrade";
    public const string SOUND_PAUSE = "pause1";

    public const string MUSIC_BG_CHAR_SELECT = "bgm0";

    #region ======ButtonGroupIndex======
    public const int GROUP_BUTTON_CHAR_SELECT = 1;
    public const int GROUP_BUTTON_STAGE_SELECT = 2;
    public const int GROUP_BUTTON_FLOOR_SELECT = 3;
    public const int GROUP_BUTTON_PET_SELECT = 4;
    #endregion

    #region 全局参数
    public const int TASK_NO_DAMAGE_TIME = 20;
    public const int Task_KILL_ENERMY_COUNT = 100;
    public const int Task_Refresh_Coins = 300;
    public const int Task_Refresh_Time = 900;    
    /// <summary>
    /// Unlike the const values, static fields are read at run time and can be reassigned by other
    /// code. A const value is copied into each caller when it is compiled.
    /// </summary>
    public static long Energy_Refresh_Time = 900;
    public static float AUTO_GET_AMMO_COOLDOWN = 24f;
    public const int Stage_Coins_Base_Single = 50;
    public const int Stage_Coins_Base_Multi = 60;
    public const int pet_Max_Level = 60;
    public const int pet_Max_SkillNum = 5;
    public const float Pet_Fragments_Enemy_Scale_Base = 0.15f; //普通敌人碎片掉落概率系数
    public const float Pet_Fragments_Boss_Scale_Base =1f;      //BOSS敌人碎片掉落概率系数

    public static int TALENT_RESET_COST = 10000;

    public static int BOX_TIME_SIMPLE_OPENTIME = 3;
    public static int BOX_TIME_GREAT_OPENTIME = 8;
    public static int BOX_FREE_OPENTIME = 4;
    public static int BOX_COIN_COST = 2000;
    public static int BOX_FREE_MAX_COUNT = 2;
    public static int BOX_FREE_MAX_COUNT_AD = 3;
    public static int WATCH_AD_BOX_TIME_REDUCE_TIME = 1800;
    public static int WATCH_AD_COOLDOWN_BOX_TIME_REDUCE_TIME = 1800;
    public static int WATCH_AD_COOLDOWN_REWARDAD = 1800;
    public static int WATCH_AD_COOLDOWN_UpgradeStat = 43200;
    /// <summary>
    /// 86,400,000 is 24 hours counted in milliseconds, so this value uses a millisecond scale.
    /// </summary>
    public static long HALFOFF_LAST_TIME = 86400000;//24h

    /// <summary>
    /// Holds three entries; any index past the last one throws IndexOutOfRangeException.
    /// </summary>
    public static int[] CONTINUE_COINS = { 100,200,500 };
    #endregion

    //Common Methord
    #region =======全局方法========
    public static string TimeFormat(long timeSpend, bool showHour = false)
    {
        // Splits a count of seconds by whole division. For example, 3725 gives hour 1, min 2 and
        // sec 5.
        var hour = (int)(timeSpend / 3600);
        var min = (int)((timeSpend - (hour * 3600)) / 60);
        var sec = (int)(timeSpend - (hour * 3600) - (min * 60));

        string info = string.Empty;
        // 3725 prints "01:02:05" and 125 prints "02:05"; showHour forces the hour part, so 125
        // prints "00:02:05". An hour count above 99 simply prints more digits.
        if (hour > 0 || showHour)
        {
            info = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
        }
        else
        {
            info = string.Format("{0:D2}:{1:D2}", min, sec);
        }
        return info;
    }


    public static string PercentFormat(float num)
    {
        // No rounding is applied, so 0.25 gives "25%". The number follows default float formatting
        // in the current culture.
        float iPercent = num * 100;
        string per = string.Format( "{0}%" , iPercent);
        return per;
    }

    public static string ShowIntFormat(int num, int minDigits = 1)
    {
        // Pads with leading zeros up to minDigits: 7 with minDigits 3 becomes "007". A number that
        // is already long enough is returned unchanged.
        string strNum = num + "";
        if (strNum.Length < minDigits)
        {
            for (int i = minDigits - strNum.Length; i > 0; i--)
            {
                strNum = "0" + strNum;
            }
        }
        return strNum;
    }

    public static List<int> StringToListInt(string str, char splitChar = ';')
    {
        // "1;2;3" gives [1, 2, 3]. An empty string, or a trailing separator, leaves an empty
        // piece, and int.Parse throws FormatException on it.
        List<string> tempL = new List<string>(str.Split(splitChar));
        List<int> resultL = new List<int>();

        foreach (string item in tempL)
        {
            int num = int.Parse(item);
            resultL.Add(num);

        }
        return resultL;
    }

    public static List<float> StringToListFloat(string str, char splitChar = ';')
    {
        List<string> tempL = new List<string>(str.Split(splitChar));
        List<float> resultL = new List<float>();

        foreach (string item in tempL)
        {
            // The invariant culture makes "0.5;1.5" parse the same on every device locale.
            float num = float.Parse(item, System.Globalization.CultureInfo.InvariantCulture);
            resultL.Add(num);
        }
        return resultL;
    }

    public static System.DateTime ConvertLongToDateTime(long d)
    {
        // The base has DateTimeKind.Unspecified, and no time zone conversion is applied to the
        // result.
        System.DateTime time = new System.DateTime(1970, 1, 1);

        // 注意这里日期差8个小时
        long t = long.Parse(d.ToString() + "0000000");
        // t is d with seven zeros appended, which is d × 10,000,000 ticks of 100 ns each, so d
        // counts seconds. For example, d = 90 gives 900,000,000 ticks, 90 seconds after the base.
        // A d large enough to overflow long makes long.Parse throw OverflowException.
        System.TimeSpan toNow = new System.TimeSpan(t);
        return time.Add(toNow);
    }

    public static string GetStringFromLanguage(string key)
    {
        // Looks up the key through I2 Localization's ScriptLocalization for the active language.
        return ScriptLocalization.Get(key);
    }

    public static int GetPetUpgradeFragmentsNum(int petId)
    {
        // The value comes directly from DataManager.pet_Levels at index petId; nothing is
        // calculated here.
        return DataManager.pet_Levels[petId];
    }

    public static float DecimalFloat(float value)
    {
        // Rounds to six decimals: 0.1234567 becomes RoundToInt(123456.7) = 123457, then 0.123457.
        // Mathf.RoundToInt sends exact halves to the even integer. Only magnitudes up to about
        // 2147 fit an int once multiplied by 1,000,000.
        value = Mathf.RoundToInt(value * 1000000) / 1000000.0f;
        return value;
    }
    #endregion
}
