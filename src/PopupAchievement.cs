/*
 * Shows a popup with two tabs, daily tasks and achievements, and holds the static bookkeeping both
 * tabs read. Progress lives in DataManager dictionaries keyed by achievement type. It is written
 * to PlayerPrefs on each change and compared against thresholds loaded by CsvDataManager to give a
 * state per type. The tab methods rebuild the list from those states and swap which update events
 * re-run them, so the registered handlers follow the open tab. The reward markers are refreshed
 * from the same state checks on open, on tab switches and on server time syncs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class PopupAchievement : Popup
{
    public Transform itemRoot;
    public GameObject achievementItemPrefab;
    public GameObject dailyTaskItemPrefab;
    public Sprite defaultBtn, selBtn;
    public Image imgDailyTask, imgAchievement;

    public GameObject dailytaskPoint;
    public GameObject achievementPoint;

    private List<AchievementItem> items = new List<AchievementItem>();
    private List<DailyTaskItem> dailyItems = new List<DailyTaskItem>();

    /// <summary>
    /// Set in Start, so Instance stays null until this popup object has started once.
    /// </summary>
    private static PopupAchievement _instance;
    public static PopupAchievement Instance { get { return _instance; } }

    /// <summary>
    /// True while the daily-task tab is open; it decides which update events Hide and the tab
    /// methods unregister.
    /// </summary>
    private bool m_curDailyTaskFlag = true;
    //----------------------------------------------------
    void Start ()
    {
        _instance = this;
    }
    //------------------------------------------------------
    void OnEnable()
    {
        // This stays registered for as long as the object is enabled, whichever tab is open, so
        // the daily-task marker follows every time sync.
        Evt.Register("EVT_SERVER_TIME_SYNC", UpdateDailyTaskPoint);
    }

    void OnDisable()
    {
        Evt.Unregister("EVT_SERVER_TIME_SYNC", UpdateDailyTaskPoint);
    }
    //---------------------------------
    public override void Show()
    {
        base.Show();
        // Without this reset, reopening after Hide from the daily tab would leave the flag true,
        // and ShowDailyTask would skip registering its update events.
        m_curDailyTaskFlag = false;
        ShowDailyTask();
        UpdateAchievementPoint();
        UpdateDailyTaskPoint();
    }

    public void ShowDailyTask()
    {
        UpdateDailyTaskPoint();
        // Events are swapped only when coming from the achievement tab, so the refreshes these
        // events trigger do not register the handlers again.
        if (!m_curDailyTaskFlag)
        {
            Evt.Unregister("EVT_ACHIEVEMENT_UPDATE", ShowAchievement);
            Evt.Register("EVT_DAILY_TASK_UPDATE", ShowDailyTask);
            Evt.Register("EVT_SERVER_TIME_SYNC", ShowDailyTask);
        }
        // The list is still built when time is not synced; only a toast is shown.
        if (!TimeManager.isSync)
        {
            PopupToast.Instance.Show("网络异常，请重新连接！", true, 80);
        }
        imgDailyTask.sprite = selBtn;
        imgAchievement.sprite = defaultBtn;
        m_curDailyTaskFlag = true;

        // Returns the content to its origin and destroys the old rows before rebuilding from the
        // current task data.
        itemRoot.transform.localPosition = Vector3.zero;
        itemRoot.DeleteAllChild();
        dailyItems.Clear();

        foreach (AchievementData data in CsvDataManager.dailyTaskDatas)
        {
            if (!DataManager.adsFlag && data.AchievementType == TypeManager.AchievementType.Achieve_WatchAdvert)
            {
                continue;
            }

            GameObject obj = Instantiate<GameObject>(dailyTaskItemPrefab, itemRoot);
            obj.transform.localScale = Vector3.one;
            DailyTaskItem item = obj.GetComponent<DailyTaskItem>();
            item.Init(data);

            dailyItems.Add(item);
        }

        // Claimable rows go to the top and finished rows to the bottom, with the rest between in
        // data order. Each claimable row is moved first in turn, so their order reverses:
        // claimable A then B ends as B, A. Finished rows A then B stay A, B.
        foreach (DailyTaskItem item in dailyItems)
        {
            if (item.dailyTaskState == 1)
            {
                item.transform.SetAsFirstSibling();
            }
            else if (item.dailyTaskState == 2)
            {
                item.transform.SetAsLastSibling();
            }
        }
    }
    public void ShowAchievement()
    {
        UpdateAchievementPoint();
        if (m_curDailyTaskFlag)
        {
            Evt.Register("EVT_ACHIEVEMENT_UPDATE", ShowAchievement);
            Evt.Unregister("EVT_DAILY_TASK_UPDATE", ShowDailyTask);
            Evt.Unregister("EVT_SERVER_TIME_SYNC", ShowDailyTask);
        }
        imgAchievement.sprite = selBtn;
        imgDailyTask.sprite = defaultBtn;
        m_curDailyTaskFlag = false;

        itemRoot.transform.localPosition = Vector3.zero;
        itemRoot.DeleteAllChild();
        items.Clear();
       
        // One row is made per achievement type, not per level.
        foreach(var achievementType in CsvDataManager.achievementDatasByType.Keys)
        {
            if (!DataManager.adsFlag && achievementType == TypeManager.AchievementType.Achieve_WatchAdvert)
            {
                continue;
            }

            GameObject obj = Instantiate<GameObject>(achievementItemPrefab, itemRoot);
            obj.transform.localScale = Vector3.one;
            AchievementItem item = obj.GetComponent<AchievementItem>();
            item.Init(achievementType);
            items.Add(item);
        }

        foreach (AchievementItem item in items)
        {
            if (item.achievementState == 1)
            {
                item.transform.SetAsFirstSibling();
            }
            else if (item.achievementState == 2)
            {
                item.transform.SetAsLastSibling();
            }
        }
    }

    public void UpdateDailyTaskPoint()
    {
        dailytaskPoint.SetActive(DailyTaskCanGetReaward());
    }

    public void UpdateAchievementPoint()
    {
        achievementPoint.SetActive(AchievementCanGetReward());
    }

    public override void Hide()
    {
        base.Hide();

        // Only the update events of the open tab are unregistered here.
        if (m_curDailyTaskFlag)
        {
            Evt.Unregister("EVT_DAILY_TASK_UPDATE", ShowDailyTask);
            Evt.Unregister("EVT_SERVER_TIME_SYNC", ShowDailyTask);
        }
        else
        {
            Evt.Unregister("EVT_ACHIEVEMENT_UPDATE", ShowAchievement);
        }
    }

    /*********************************** button callback***********************************/
    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");
        Hide();
    }

    public void Invoke_dailyTask()
    {
        Common.PlayForcedSound("click");
        ShowDailyTask();
    }

    public void Invoke_achievement()
    {
        Common.PlayForcedSound("click");
        ShowAchievement();
    }

    /****************************************************************************/
    /** 更新成就值 每次+count*/
    public static void UpdateAchievement(TypeManager.AchievementType type, int count = 1)
    {
        int achievementProgress = 0;
        // A type with no entry in the progress dictionary is ignored rather than added.
        if (DataManager.achievementProgress.TryGetValue(type, out achievementProgress))
        {
            //若最终等级已经完成，不进行累加
            int finalCount = CsvDataManager.achievementDatasByType[type][CsvDataManager.achievementDatasByType[type].Count - 1].achievementcount;
            if (DataManager.achievementProgress[type] >= finalCount)
            {
                return;
            }
            DataManager.achievementProgress[type] += count;

            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)type, DataManager.achievementProgress[type]);
            PlayerPrefs.Save();
        }
    }

    /** 更新成就值 直接到curCount*/
    public static void UpdateAchievementTo(TypeManager.AchievementType type, int curCount)
    {
        // Unlike UpdateAchievement, this writes any value, adds the type if it is absent and
        // ignores the final-level cap.
        DataManager.achievementProgress[type] = curCount;

        PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)type, DataManager.achievementProgress[type]);
        PlayerPrefs.Save();
    }
    /** 获取成就完成状态 -1非法 0未达到 1可领取 2当前类型已全部完成 */
    public static int GetAchievementStates(TypeManager.AchievementType type)
    {
        if (CsvDataManager.achievementDatasByType[type].Count == 0)
        {
            Debug.Log("***achievementDatas not found : achievementType=" + type);
            return -1;
        }
        // The status value is the id of the next level, looked up by achievementId; an id at or
        // past the list count means every level is done. Example with three levels: status 1
        // needing 50 with progress 30 gives 0, progress 50 gives 1, and status 3 gives 2.
        int nextAchievementId = DataManager.achievementStatus[type];
        int curProgressValue = DataManager.achievementProgress[type];

        if (nextAchievementId >= CsvDataManager.achievementDatasByType[type].Count)
        {
            //已全部完成
            return 2;
        }
        AchievementData data = CsvDataManager.achievementDatasByType[type].Find(o => o.achievementId == nextAchievementId);
        int reqProgressValue = data.achievementcount;
        if (curProgressValue < reqProgressValue)
        {
            //未达到
            return 0;
        }
        //可领取
        return 1;
    }

    //=================

    /** 更新每日任务值 每次+count; count = 0时 不加值，只Check是否达标*/
    public static void UpdateDailyTask(TypeManager.AchievementType type, int count = 1)
    {
        int taskProgress = 0;
        // When the type has no progress entry, nothing is added, but the recount and event below
        // still run.
        if (DataManager.dailyTaskProgress.TryGetValue(type, out taskProgress))
        {
            //若最终等级已经完成，不进行累加
            int completeCount = CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == type).achievementcount;
            // A count of 0 gets past this return and reaches the recount. A positive count on an
            // already complete task returns here, which skips the recount and the event.
            if (DataManager.dailyTaskProgress[type] >= completeCount && count > 0)
            {
                return;
            }
            DataManager.dailyTaskProgress[type] += count;
            PlayerPrefs.SetInt("DATA_DAILY_TASK_EACH_PROGRESS" + (int)type, DataManager.dailyTaskProgress[type]);
            PlayerPrefs.Save();
        }

        // The finish-all progress becomes the number of loaded daily entries whose progress meets
        // their requirement. It is then persisted and announced to listeners such as the open
        // daily tab.
        int completeCount_allTasks = 0;
        foreach (AchievementData data in CsvDataManager.dailyTaskDatas)
        {
            if (DataManager.dailyTaskProgress[data.AchievementType] >= data.achievementcount)
            {
                completeCount_allTasks++;
            }
        }
        DataManager.dailyTaskProgress[TypeManager.AchievementType.Achieve_FinishALLDailyTask] = completeCount_allTasks;
        PlayerPrefs.SetInt("DATA_DAILY_TASK_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_FinishALLDailyTask, completeCount_allTasks);
        PlayerPrefs.Save();

        Evt.Dispatch("EVT_DAILY_TASK_UPDATE");
    }

    /** 重置所有每日任务  换天时候调用*/
    public static void ClearDailyTask()
    {
        Debug.Log("~~~~~~~~~~~ClearDailyTask");
        // The reset runs over the freshly reloaded list, before CheckDailyTaskDatas filters it
        // again.
        CsvDataManager.ReLoadDailyTaskData();
        foreach (AchievementData data in CsvDataManager.dailyTaskDatas)
        {
            DataManager.dailyTaskStatus[data.AchievementType] = false;
            PlayerPrefs.SetInt("DATA_DAILY_TASK" + data.achievementType, 0);

            DataManager.dailyTaskProgress[data.AchievementType] = 0;
            PlayerPrefs.SetInt("DATA_DAILY_TASK_EACH_PROGRESS" + data.achievementType, 0);
            PlayerPrefs.Save();
        }
        CheckDailyTaskDatas();

        //春节活动触发
        if (DataManager.duringHolidayFlag)
        {
            // This runs after the filtering, which keeps the holiday task only while the holiday
            // flag is set.
            UpdateDailyTask(TypeManager.AchievementType.Achieve_LoginDuringHodidays);
        }
    }

    public static void CheckDailyTaskDatas()
    {
        CsvDataManager.ReLoadDailyTaskData();
        if (!DataManager.adsFlag)
        {
            // When the task is absent, Find returns null and List.Remove of null returns false, so
            // the removal does nothing.
            CsvDataManager.dailyTaskDatas.Remove(CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == TypeManager.AchievementType.Achieve_WatchAdvert));
        }
        // Upgrade tasks are dropped once everything is maxed, but only when today's progress is 0,
        // so a task already started stays listed.
        if (MenuController_Pet.AllPetMaxLevel() && DataManager.dailyTaskProgress[TypeManager.AchievementType.Achieve_PetUpgradeCount] == 0)
        {
            CsvDataManager.dailyTaskDatas.Remove(CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == TypeManager.AchievementType.Achieve_PetUpgradeCount));
        }
        if (MenuController_Char.AllcharMaxStatLevel() && DataManager.dailyTaskProgress[TypeManager.AchievementType.Achieve_StatsUpgradeCount] == 0)
        {
            CsvDataManager.dailyTaskDatas.Remove(CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == TypeManager.AchievementType.Achieve_StatsUpgradeCount));
        }
        //春节活动触发
        if (!DataManager.duringHolidayFlag)
        {
            CsvDataManager.dailyTaskDatas.Remove(CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == TypeManager.AchievementType.Achieve_LoginDuringHodidays));
        }

        // The finish-all task requires every other remaining task: with 8 entries left, it needs
        // 7. This lookup has no null check, so the finish-all entry must be present in the data.
        CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == TypeManager.AchievementType.Achieve_FinishALLDailyTask).achievementcount = CsvDataManager.dailyTaskDatas.Count - 1;

        Evt.Dispatch("EVT_DAILY_TASK_UPDATE");
    }

    /** 获取每日任务完成状态 -1非法 0未达到 1可领取 2已领取成 */
    public static int GetDailyTaskStates(TypeManager.AchievementType type)
    {
        // This reads the filtered list, so a task removed by CheckDailyTaskDatas reports -1.
        AchievementData data = CsvDataManager.dailyTaskDatas.Find(o => o.AchievementType == type);
        if (data == null)
        {
            Debug.Log("***dailytaskData not found : achievementType=" + type);
            return -1;
        }

        bool taskFlag = DataManager.dailyTaskStatus[type];
        int curProgressValue = DataManager.dailyTaskProgress[type];

        // The claimed flag is checked before progress, so a claimed task reads 2 whatever its
        // progress.
        if (taskFlag)
        {
            //已经完成，已领取奖励
            return 2;
        }

        int reqProgressValue = data.achievementcount;
        if (curProgressValue < reqProgressValue)
        {
            //未达到
            return 0;
        }
        //可领取
        return 1;
    }

    //-------------------------每日任务有可领取
    public static bool DailyTaskCanGetReaward()
    {
        // Without a time sync, no daily reward counts as claimable and the marker stays hidden.
        if (!TimeManager.isSync)
            return false;

        foreach (AchievementData data in CsvDataManager.dailyTaskDatas)
        {
            if (GetDailyTaskStates(data.AchievementType) == 1)
            {
                return true;
            }
        }

        return false;
    }

    //-------------------------成就有可领取奖励
    public static bool AchievementCanGetReward()
    {
        // A type with an empty level list reports -1 and logs on each call, but the scan goes on.
        foreach (var achievementType in CsvDataManager.achievementDatasByType.Keys)
        {
            if (GetAchievementStates(achievementType) == 1)
            {
                return true;
            }
        }

        return false;
    }
}
