using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's clock. Until the first server sync it is the local clock; after a sync it is the
/// server time plus the local time elapsed since the reply arrived. curTime counts seconds since
/// 1970 and is what the saved countdown starts hold; serverTime, localTime and serverTimestamp
/// count milliseconds. In the scene it ticks once a second: the top bar's energy timer and the
/// chest countdowns.
/// </summary>
public class TimeManager : MonoBehaviour
{
    const string DATA_ENERGY_AUTO_GET_TIME = "DATA_ENERGY_AUTO_GET_TIME";
    const string DATA_ENERGY_NO_COST_TIME = "DATA_ENERGY_NO_COST_TIME";
    const string DATA_HALFOFF_START_TIME = "DATA_HALFOFF_START_TIME";

    public static bool isSync = false;
    /// <summary>
    /// Server milliseconds from the last sync reply, set by TimeServer before SetTimeSync.
    /// </summary>
    public static long serverTimestamp = 0;
    static long m_localTimeOnSync = 0;

    public static long localTime
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    public static long serverTime
    {
        get { return serverTimestamp + (localTime - m_localTimeOnSync); }
    }

    public static long curTime
    {
        get { return (isSync ? serverTime : localTime) / 1000; }
    }

    /// <summary>
    /// Local date and time of curTime.
    /// </summary>
    public static DateTime curDateTime
    {
        get { return TimeServer.UnixTimeStampToDateTime(curTime * 1000); }
    }

    /// <summary>
    /// The day of curDateTime, at midnight.
    /// </summary>
    public static DateTime curDateDefault
    {
        get { return curDateTime.Date; }
    }

    public static void SetTimeSync()
    {
        m_localTimeOnSync = localTime;
        isSync = true;

        // A new day is only trusted on server time: it resets the daily tasks and makes the next
        // login reward claimable, before TimeServer announces the sync.
        DateTime today = curDateDefault;
        long lastGameTime = long.Parse(PlayerPrefs.GetString(Utils.DATA_LAST_GAME_TIME, "0"));
        if (lastGameTime > 0 && TimeServer.UnixTimeStampToDateTime(lastGameTime * 1000).Date != today)
        {
            PopupAchievement.ClearDailyTask();
        }
        PlayerPrefs.SetString(Utils.DATA_LAST_GAME_TIME, curTime.ToString());
        PlayerPrefs.Save();

        if (DataManager.lastCollectTime == 0 || TimeServer.UnixTimeStampToDateTime(DataManager.lastCollectTime * 1000).Date != today)
        {
            SetDailyRewardCollectable();
        }
        // Told after every sync, so a popup opened before it shows the claimable day.
        Evt.Dispatch("EVT_DAILY_REWARD_UPDATE");
    }

    /// <summary>
    /// Day states: 0 not yet, 1 claimable today, 2 collected. The first day not yet reached
    /// becomes claimable; once every day is collected there is none.
    /// </summary>
    static void SetDailyRewardCollectable()
    {
        DailyRewardData next = CsvDataManager.dailyRewardDatas.Find(o => DataManager.dailyRewardState[o.dayID] == 0);
        if (next == null || DataManager.dailyRewardState.ContainsValue(1))
            return;
        DataManager.dailyRewardState[next.dayID] = 1;
        PlayerPrefs.SetInt("DATA_DAILY_REWARD_STATE" + next.dayID, 1);
        PlayerPrefs.Save();
    }

    float m_tickTime;

    void Update()
    {
        m_tickTime += Time.unscaledDeltaTime;
        if (m_tickTime < 1f)
            return;
        m_tickTime -= 1f;
        GetCountDown_BoxTime();
        GetCountDown_BoxFree();
        Evt.Dispatch(Utils.EVT_ENERGY_TIME_UPDATE);
        // A trial that runs out while the game runs takes its hero back, and the screens are told.
        foreach (int charId in new List<int>(DataManager.charTrialsEndTime.Keys))
        {
            if (DataManager.charTrialsEndTime[charId] <= (isSync ? serverTime : localTime))
            {
                DataManager.ClearCharTrial(charId);
                Evt<int>.Dispatch(Utils.EVT_CHAR_TRIAL_TIME_UPDATE, charId);
            }
        }
    }

    /// <summary>
    /// Seconds until the counting timed chest is ready; 0 when none counts. A finished one is
    /// booked through DataManager and announced.
    /// </summary>
    public static long GetCountDown_BoxTime()
    {
        if (DataManager.boxTime_Time_Countdown == 0)
            return 0;
        long countDown = DataManager.boxTime_Time_Countdown + DataManager.curBoxTimeOpenCD - curTime;
        if (countDown > 0)
            return countDown;
        DataManager.BoxTimeCountDownFinish();
        Evt.Dispatch(Utils.EVT_BOX_TIME_COUNTDOWN_FINISH);
        return 0;
    }

    /// <summary>
    /// Seconds until the next free chest; 0 while the free chests are at their maximum. Each
    /// finished period adds one, counted also while the game was closed.
    /// </summary>
    public static long GetCountDown_BoxFree()
    {
        while (DataManager.boxTime_Free_Countdown > 0 && DataManager.boxTime_Free_Countdown + DataManager.curBoxFreeOpenCD <= curTime)
        {
            DataManager.BoxFreeCountDownFinish();
            Evt.Dispatch(Utils.EVT_BOX_FREE_COUNTDOWN_FINISH);
        }
        if (DataManager.boxTime_Free_Countdown == 0)
            return 0;
        return DataManager.boxTime_Free_Countdown + DataManager.curBoxFreeOpenCD - curTime;
    }

    /// <summary>
    /// Starts the no-cost energy period if none is running. It lasts GameUI.energyUnCostDay days
    /// from its start, so days added while it runs lengthen it.
    /// </summary>
    public static void SetTime_energyNocost()
    {
        if (PlayerPrefs.GetString(DATA_ENERGY_NO_COST_TIME, "0") == "0")
        {
            PlayerPrefs.SetString(DATA_ENERGY_NO_COST_TIME, curTime.ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Seconds until the no-cost period ends; at the end the days are cleared, so energy is spent
    /// again.
    /// </summary>
    public static long GetCountDown_EnergyNoCost()
    {
        long startTime = long.Parse(PlayerPrefs.GetString(DATA_ENERGY_NO_COST_TIME, "0"));
        if (startTime == 0)
        {
            if (GameUI.energyUnCostDay <= 0)
                return 0;
            SetTime_energyNocost();
            startTime = curTime;
        }
        long countDown = startTime + GameUI.energyUnCostDay * 24L * 60 * 60 - curTime;
        if (countDown <= 0)
        {
            PlayerPrefs.SetString(DATA_ENERGY_NO_COST_TIME, "0");
            PlayerPrefs.Save();
            DataManager.UpdateEnergyUncostDay(-GameUI.energyUnCostDay);
            return 0;
        }
        return countDown;
    }

    /// <summary>
    /// Seconds until the next energy point; 0 when energy is full. Below the maximum one point is
    /// added every Utils.Energy_Refresh_Time seconds, counted from when energy first fell below
    /// it, including the time the game was closed.
    /// </summary>
    public static long GetCountDown_AutoGetEnergy()
    {
        long startTime = long.Parse(PlayerPrefs.GetString(DATA_ENERGY_AUTO_GET_TIME, "0"));
        if (startTime == 0)
            startTime = curTime;
        while (GameUI.myEnergy < GameUI.maxEnergy && startTime + Utils.Energy_Refresh_Time <= curTime)
        {
            startTime += Utils.Energy_Refresh_Time;
            DataManager.UpdateEnergy(1);
        }
        if (GameUI.myEnergy >= GameUI.maxEnergy)
            startTime = 0;
        PlayerPrefs.SetString(DATA_ENERGY_AUTO_GET_TIME, startTime.ToString());
        PlayerPrefs.Save();
        return startTime == 0 ? 0 : startTime + Utils.Energy_Refresh_Time - curTime;
    }

    /// <summary>
    /// Seconds until the next ad view is granted; 0 while no refill is running. A finished refill
    /// is booked through DataManager, and EVT_AWARD_AD_COUNTDOWN_FINISH follows on the next frame,
    /// after the caller has drawn this value.
    /// </summary>
    public static long GetCountDown_Award_Ad()
    {
        bool finished = false;
        while (DataManager.award_ad_Countdown > 0 && DataManager.award_ad_Countdown + DataManager.curAwardAdCD <= curTime)
        {
            DataManager.AwardeAdCountDownFinish();
            finished = true;
        }
        if (finished)
        {
            Loom.QueueOnMainThread(() => Evt.Dispatch(Utils.EVT_AWARD_AD_COUNTDOWN_FINISH));
        }
        if (DataManager.award_ad_Countdown == 0)
            return 0;
        return DataManager.award_ad_Countdown + DataManager.curAwardAdCD - curTime;
    }

    /// <summary>
    /// Milliseconds left of the half-price event, which lasts Utils.HALFOFF_LAST_TIME from when it
    /// is first shown.
    /// </summary>
    public static long GetCountDown_HalfOff()
    {
        long now = isSync ? serverTime : localTime;
        long startTime = long.Parse(PlayerPrefs.GetString(DATA_HALFOFF_START_TIME, "0"));
        if (startTime == 0)
        {
            startTime = now;
            PlayerPrefs.SetString(DATA_HALFOFF_START_TIME, startTime.ToString());
            PlayerPrefs.Save();
        }
        return Math.Max(0, startTime + Utils.HALFOFF_LAST_TIME - now);
    }
}
