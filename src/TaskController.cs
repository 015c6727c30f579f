/*
 * Manages two saved task slots, plus a third slot whose stored refresh time acts as a free-refresh
 * timer, along with the panel that shows them; the file also holds a UI text-spacing mesh effect.
 * TaskController keeps slot contents in the static taskDatas array, which Init loads, and mirrors
 * every change to PlayerPrefs. Update calls ResetRefreshTaskData every frame, which refills empty
 * slots whose timers have run out and banks up to two free refreshes. Gameplay raises
 * EVT_TASK_CHECK_FINISH; CheckTaskFinish tests both slots against the current map, and FinishTask
 * pays the reward, clears the slot and either rerolls it at once or starts its wait. Most changes
 * dispatch EVT_TASK_ITEM_REFRESH_DATA, which the open panel answers by rebuilding its items
 * through SetTask.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Its non-static members drive the task panel, while the static members hold task state and work
/// whether or not a panel exists.
/// </summary>
public class TaskController : MonoBehaviour
{
    /// <summary>
    /// Prefix for every per-slot PlayerPrefs key; the slot number and a field name are appended, so
    /// slot 2's map id is stored under TASK_DATA_SAVE2MAPID.
    /// </summary>
    public const string TaskDataSave = "TASK_DATA_SAVE";
    public const float FinishInfoShowTime = 2f;           //提示任务完成的时间
    public GameObject taskRoot;
    public GameObject noMoneyInfoRoot;
    public TaskItem taskItem1;
    public TaskItem taskItem2;
    /// <summary>
    /// Item that shows slot 3, the free-refresh timer, rather than a task.
    /// </summary>
    public TaskItem taskRefresh;
    public Selectable closeBtn;
    public Selectable continueBtn;
    public Selectable yesBtn_info;
    /// <summary>
    /// True while either the task panel or the no-money panel is open.
    /// </summary>
    public bool showFlag;
    public bool firstShowFlag;

    /// <summary>
    /// Wait a slot must sit through once its stored refresh time is set, in the units of
    /// TimeManager.curTime. Each whole unit of the cooldown parameter takes 60 off
    /// Utils.Task_Refresh_Time. When DataManager.taskRefreshNoTime is set the wait is 0, so any
    /// armed timer expires at once.
    /// </summary>
    private static long refreshInterval
    {
        get
        {
            if (DataManager.taskRefreshNoTime)
            {
                return 0;
            }
            return (Utils.Task_Refresh_Time - 60 * (int)(DataManager.GetParamScale(TypeManager.paramType.Param_TaskCoolDown, false, true))); //15分钟刷新所有任务
        }
    }

    public static bool autoShowTaskInStage = false;

    /// <summary>
    /// Entry i holds slot i+1. Slots 1 and 2 hold tasks, and slot 3's entry only gates its timer.
    /// SaveTaskData keeps this array and PlayerPrefs in step, and GetTaskData reads only the array.
    /// </summary>
    public static TaskData[] taskDatas = new TaskData[4];                                                                      // 可以接取的任务,为数组是与之前保存的方式兼容
    /// <summary>
    /// Cache of per-map kill counts keyed by map id; entries are filled lazily from PlayerPrefs and
    /// removed when a kill task finishes.
    /// </summary>
    public static Dictionary<int, int> enemyKillCount = new Dictionary<int, int>();                                             // 字典形式保存
    public static Dictionary<int /* mapId */, bool/* true为已启动,但需要等战斗开始 */> mainTaskStatus = new Dictionary<int, bool>();   //klm存储主线任务状态

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    private static TaskController _instance;
    public static TaskController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Passed to each TaskItem.SetTask; it is true when the panel is opened by Show and false when
    /// opened mid-stage by ShowInGame.
    /// </summary>
    bool enableRefresh = true;

    void Awake()
    {
        _instance = this;
        showFlag = false;
    }

    void Start()
    {
        // Starts with the panel closed and with blockButtonCount set to 30.
        Hide();
    }

    void OnEnable()
    {
        // CheckTaskFinish only receives finish checks while this component is enabled; OnDisable
        // removes the same handler.
        EvtBase<EvtDelegate<TypeManager.TaskType>>.Register("EVT_TASK_CHECK_FINISH", new EvtDelegate<TypeManager.TaskType>(CheckTaskFinish));
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<TypeManager.TaskType>>.Unregister("EVT_TASK_CHECK_FINISH", new EvtDelegate<TypeManager.TaskType>(CheckTaskFinish));
    }

    public static void Init()
    {
        // Loads slots 1 to 4 from PlayerPrefs into taskDatas. This must run before GetTaskData or
        // anything that calls it, because the array starts with null entries.
        for (int i = 0; i < 4; i++)
        {
            taskDatas[i] = GetTaskDataFromPrefs(i + 1);
        }
    }

    void Update()
    {
        // Timers are checked every frame, even while the panel is closed, because
        // ResetRefreshTaskData is static and works only on saved data.
        ResetRefreshTaskData();
    }

    public void Show()
    {
        // Returning when the panel is already open also keeps SetTask from being registered twice
        // for the refresh event.
        if (taskRoot.activeSelf)
        {
            return;
        }
        EventCollection.EventSend_Count(71);
        autoShowTaskInStage = false;        //关闭的判断,防止再次触发刷新
        enableRefresh = true;
        showFlag = true;
        taskRoot.SetActive(true);
        noMoneyInfoRoot.SetActive(false);
        // While the panel is open it rebuilds its items whenever a reroll, a finish or a timer
        // raises this event; Hide removes the handler.
        EvtBase<EvtDelegate>.Register("EVT_TASK_ITEM_REFRESH_DATA", new EvtDelegate(SetTask));

        SetTask();

        closeBtn.gameObject.SetActive(true);
        continueBtn.gameObject.SetActive(false);
        GameUI.selectedButton = closeBtn;
        GameUI.focusSelectedButton();
    }
    public void ShowInGame()
    {
        // The mid-stage panel opens only if slot 1 or slot 2 holds a task for the current map or
        // for any map (mapId -1). When both slots are empty or bound to other maps, nothing
        // happens and the game is not paused.
        if ((GetTaskData(1).IsDataNull() || (GetTaskData(1).mapId != GameUI.mapID && GetTaskData(1).mapId != -1)) &&
            (GetTaskData(2).IsDataNull() || (GetTaskData(2).mapId != GameUI.mapID && GetTaskData(2).mapId != -1)))
        {
            return;
        }

        if (taskRoot.activeSelf)
        {
            return;
        }
        Common.PlayForcedSound("pause1");
        // Paired with HideInGame, which resumes the game; closing through plain Hide would leave
        // it paused.
        GameResult.PauseGame();
        EventCollection.EventSend_Count(72);

        enableRefresh = false;
        showFlag = true;
        taskRoot.SetActive(true);
        noMoneyInfoRoot.SetActive(false);
        EvtBase<EvtDelegate>.Register("EVT_TASK_ITEM_REFRESH_DATA", new EvtDelegate(SetTask));

        SetTask();

        closeBtn.gameObject.SetActive(false);
        continueBtn.gameObject.SetActive(true);
        GameUI.selectedButton = continueBtn;
        GameUI.focusSelectedButton();
    }
    public void HideInGame()
    {
        Hide();
        GameResult.ResumeGame();
    }
    public void ShowInfo()
    {
        if (noMoneyInfoRoot.activeSelf)
        {
            return;
        }
        showFlag = true;
        taskRoot.SetActive(false);
        noMoneyInfoRoot.SetActive(true);
        GameUI.selectedButton = yesBtn_info;
        GameUI.focusSelectedButton();
        // HideInfo returns while this counter is above zero, so the info panel cannot be closed
        // until the counter is back at zero.
        GameUI.blockButtonCount = 30;
    }
    public void Hide()
    {
        showFlag = false;
        taskRoot.SetActive(false);
        EvtBase<EvtDelegate>.Unregister("EVT_TASK_ITEM_REFRESH_DATA", new EvtDelegate(SetTask));
        GameUI.blockButtonCount = 30;
    }
    public void HideInfo()
    {
        if (GameUI.blockButtonCount > 0)
        {
            return;
        }
        showFlag = false;
        noMoneyInfoRoot.SetActive(false);
        GameUI.blockButtonCount = 30;
    }
    public void Invoke_GoStore()
    {
        // HideInfo may do nothing while blockButtonCount is above zero, yet the store below still
        // opens.
        HideInfo();
        // 如果屏蔽内购
        if (GameUI.Ins.hidePurchase)
        {
            // When purchases are hidden, a popup replaces the store and the UI state is left as it
            // is.
            PopupQQ.Instance.Show(null);
            return;
        }
        // Opens the shop on page 3 and makes it return to stage select.
        GameUI.storePage = 3;
        UICanvases.shopBackUI = GameUI.ST_STAGESELECT;
        GameUI.setState(GameUI.ST_SHOP);
    }
    /// <summary>
    /// Fills both task items from the array. The slot 3 item is shown only while at least one slot
    /// holds a task and fewer than two free refreshes are banked.
    /// </summary>
    public void SetTask()
    {
        taskItem1.SetTask(1, GetTaskData(1), enableRefresh);
        taskItem2.SetTask(2, GetTaskData(2), enableRefresh);
        taskRefresh.gameObject.SetActive(true);
        if ((GetTaskData(1).IsDataNull() && GetTaskData(2).IsDataNull()) || GetTaskRefreshCount() == 2)
        {
            taskRefresh.gameObject.SetActive(false);
        }
        else
        {
            taskRefresh.SetTask(3, GetTaskData(3), enableRefresh);
        }
    }

    /// <summary>
    /// A slot's stored refresh time is 0 when no timer runs. Expired slots 1 and 2 are rerolled,
    /// and when both were empty, the later of their start times arms slot 3. An expired slot 3
    /// banks one refresh (once the task guide chapter is done) and then restarts or stops.
    /// </summary>
    public static void ResetRefreshTaskData()
    {
        long freeRefreshStartTime = -1;
        //第1栏任务可刷新
        if (TaskRefreshTimeOut(1))
        {
            autoShowTaskInStage = true;
            // The start time is recorded only when slot 2 is also empty, that is, when both slots
            // were waiting.
            if (GetTaskData(2).IsDataNull())
            {
                freeRefreshStartTime = GetTaskDataRefreshTime(1);
            }
            RandomTask(1);
            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        }
        //第2栏任务可刷新
        if (TaskRefreshTimeOut(2))
        {
            autoShowTaskInStage = true;
            // If slot 1 expired above it has just been refilled, so this branch runs when slot 1
            // is still waiting or when both slots expired together. The later start time is kept;
            // for example, starts of 1000 and 1200 give 1200.
            if (freeRefreshStartTime > 0 || GetTaskData(1).IsDataNull())
            {
                if (freeRefreshStartTime > 0)
                {
                    freeRefreshStartTime = GetTaskDataRefreshTime(2) > freeRefreshStartTime ? GetTaskDataRefreshTime(2) : freeRefreshStartTime;
                }
                else
                {
                    freeRefreshStartTime = GetTaskDataRefreshTime(2);
                }
            }
            RandomTask(2);
            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        }
        // 免费任务刷新冷却时间刷新
        if (freeRefreshStartTime > 0)
        {
            // Arms slot 3 one interval after that start. TaskRefreshTimeOut(3) waits a further
            // interval from the stored value, so with an interval of 900 and a start of 1200, the
            // stored value is 2100 and slot 3 expires at 3000.
            SaveTaskDataRefreshTime(3, freeRefreshStartTime + refreshInterval);
        }
        //免费任务可刷新
        if (TaskRefreshTimeOut(3))
        {
            autoShowTaskInStage = true;
            // Before the guide chapter is done, the timer only moves one interval on, so it fires
            // again later without banking anything.
            if (!GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_Task))          // 引导未完成不应当加任务刷新次数
            {
                long refreshTime = GetTaskDataRefreshTime(3);
                SaveTaskDataRefreshTime(3, refreshTime + refreshInterval);                   // 等待下次刷新
            }
            else
            {
                // Adds one free refresh; SaveTaskRefreshCount caps the count at 2.
                SaveTaskRefreshCount(1);
                if (GetTaskRefreshCount() < 2)
                {
                    long refreshTime = GetTaskDataRefreshTime(3);
                    SaveTaskDataRefreshTime(3, refreshTime + refreshInterval);
                }
                else
                {
                    // At the cap the timer is set to 0, which TaskRefreshTimeOut treats as off.
                    // FinishTask restarts it when it spends a refresh from a full bank.
                    ClearTaskDataRefreshTime(3);
                }
            }

            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        }
    }

    /// <summary>
    /// Rolls a new task for a slot and saves it, which also fills taskDatas and turns the slot's
    /// timer off.
    /// </summary>
    public static void RandomTask(int taskIndex)
    {
        // 选出一关
        int mapIndex = 0;
        // After all guides are done, the map row is drawn from the first unlockedStage[0] rows.
        // Before that, only the newest unlocked row is used; for example, unlockedStage[0] = 5
        // always picks row 4.
        if (GuideManager.GetAllGuideFinish())
        {
            int mapCount = GameUI.unlockedStage[0];
            mapIndex = UnityEngine.Random.Range(0, mapCount);
        }
        else
        {
            mapIndex = GameUI.unlockedStage[0] - 1;
        }

        // 选出任务类型  1 为击杀任务  0 不受伤
        int typeCount = CsvDataManager.taskRewardData_types.Count;
        // Random.Range with int bounds excludes the upper bound, so every row of
        // taskRewardData_types can be drawn.
        int index = UnityEngine.Random.Range(0, typeCount);
        
        // 选出奖励类型
        InfoType.ItemType rewardType = UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f ? InfoType.ItemType.Item_coin : InfoType.ItemType.Item_energy;
        // 设定奖励
        TaskRewardData_Map taskRewardData_Map = CsvDataManager.taskRewardData_maps[mapIndex];
        // mapIndex is a row in taskRewardData_maps, not a map id; the map id is read from that
        // row.
        TaskRewardData_Type taskRewardData_Type = CsvDataManager.taskRewardData_types[index];

        // 判定 在进行的任务中没有相同任务
        int otherTaskIndex = taskIndex == 1 ? 2 : 1;
        TaskData _otherTaskData = GetTaskData(otherTaskIndex);

        TaskData _taskData = GetTaskData(taskIndex);
        // A roll that repeats the map and type of the other slot, or of the task being replaced,
        // is discarded and drawn again by recursion.
        if ((_otherTaskData.mapId == taskRewardData_Map.mapId && _otherTaskData.taskType == taskRewardData_Type.taskType) ||
            (_taskData != null && _taskData.mapId == taskRewardData_Map.mapId &&
            _taskData.taskType == taskRewardData_Type.taskType))
        {
            RandomTask(taskIndex);
        }
        else
        {
            TaskData taskData = new TaskData();
            taskData.taskType = taskRewardData_Type.taskType;
            taskData.mapId = taskRewardData_Map.mapId;
            taskData.rewardType = rewardType;
            // The reward is the map row's amount plus the type row's amount in the chosen
            // currency; for example, 100 coins plus 50 coins gives 150.
            taskData.rewardCount = rewardType.Equals(InfoType.ItemType.Item_coin) ?
                                                    taskRewardData_Map.rewardCount_Coins + taskRewardData_Type.rewardCount_Coins :
                                                    taskRewardData_Map.rewardCount_Energy + taskRewardData_Type.rewardCount_Energy;
            SaveTaskData(taskIndex, taskData);
            ClearTaskDataRefreshTime(taskIndex);
        }
    }

    public static void SaveTaskData(int taskIndex, TaskData taskData)
    {
        string saveHead = TaskDataSave + taskIndex;
        PlayerPrefs.SetInt(saveHead + "TASKTYPE", (int)taskData.taskType);
        PlayerPrefs.SetInt(saveHead + "MAPID", taskData.mapId);
        PlayerPrefs.SetInt(saveHead + "REWARDTYPE", (int)taskData.rewardType);
        PlayerPrefs.SetInt(saveHead + "REWARDCOUNT", taskData.rewardCount);
        PlayerPrefs.Save();
        // The array gets its own copy, so later changes to the caller's object do not reach the
        // saved slot.
        taskDatas[taskIndex - 1] = taskData.CopyData();                              // 重新加载奖励
    }

    public static TaskData GetTaskDataFromPrefs(int taskIndex)
    {
        TaskData taskData = new TaskData();
        string saveHead = TaskDataSave + taskIndex;
        // Missing keys read as 0 for every field.
        taskData.taskType = (TypeManager.TaskType)PlayerPrefs.GetInt(saveHead + "TASKTYPE");
        taskData.mapId = PlayerPrefs.GetInt(saveHead + "MAPID");
        taskData.rewardType = (InfoType.ItemType)PlayerPrefs.GetInt(saveHead + "REWARDTYPE");
        taskData.rewardCount = PlayerPrefs.GetInt(saveHead + "REWARDCOUNT");
        return taskData;
    }
    /// <summary>
    /// 不从prefs读取  直接从数组中读取 
    /// </summary>
    /// <param name="taskIndex"></param>
    /// <returns></returns>
    public static TaskData GetTaskData(int taskIndex)
    {
        // Valid slots are 1 to 4; any other number throws. The returned object is the array entry
        // itself, which SaveTaskData replaces rather than changes.
        return taskDatas[taskIndex - 1];
    }

    public static void ClearTaskData(int taskIndex)
    {
        TaskData taskData = new TaskData();
        // Task_None is what IsDataNull tests, so a cleared slot counts as empty.
        taskData.taskType = TypeManager.TaskType.Task_None;
        taskData.mapId = 0;
        taskData.rewardType = InfoType.ItemType.Item_None;
        taskData.rewardCount = 0;
        SaveTaskData(taskIndex, taskData);
    }

    public static void SaveTaskRefreshCount(int count)
    {
        int _refreshCount = GetTaskRefreshCount();
        _refreshCount += count;
        // The sum is clamped to 0..2, so spending at 0 stays at 0 and adding at 2 stays at 2.
        _refreshCount = Mathf.Min(_refreshCount, 2);
        _refreshCount = Mathf.Max(0, _refreshCount);
        PlayerPrefs.SetInt("DATA_TASK_REFRESH_COUNT", _refreshCount);
        PlayerPrefs.Save();
    }

    public static int GetTaskRefreshCount()
    {
        return PlayerPrefs.GetInt("DATA_TASK_REFRESH_COUNT", 0);
    }

    public static void SaveTaskDataRefreshTime(int taskIndex, long saveTime)
    {
        string saveHead = TaskDataSave + taskIndex;
        // Times are stored as strings because they are long values, and PlayerPrefs stores only
        // int, float and string.
        PlayerPrefs.SetString(saveHead + "REFRESHTIME", saveTime + "");
        PlayerPrefs.Save();

    }
    public static void ClearTaskDataRefreshTime(int taskIndex)
    {
        string saveHead = TaskDataSave + taskIndex;
        // A stored 0 means no timer.
        PlayerPrefs.SetString(saveHead + "REFRESHTIME", "0");
        PlayerPrefs.Save();
    }

    public static long GetTaskDataRefreshTime(int taskIndex)
    {
        string saveHead = TaskDataSave + taskIndex;
        return long.Parse(PlayerPrefs.GetString(saveHead + "REFRESHTIME", "0"));
    }

    /// <summary>
    /// Returns the remaining wait for an empty slot, never negative. For example, an interval of
    /// 900, a stored time of 1000 and a curTime of 1300 give 600. A filled slot, a stored time of
    /// 0, or a stored time later than now gives 0.
    /// </summary>
    public static long GetTaskRefreshTimeCountDown(int taskIndex)
    {
        long refreshTime = -100;
        long taskDataRefreshTime = GetTaskDataRefreshTime(taskIndex);
        if (GetTaskData(taskIndex).IsDataNull() && taskDataRefreshTime <= TimeManager.curTime && taskDataRefreshTime > 0)
        {
            refreshTime = refreshInterval - (TimeManager.curTime - taskDataRefreshTime);
        }
        if (refreshTime < 0)
        {
            refreshTime = 0;
        }
        return refreshTime;
    }

    /// <summary>
    /// Needs an empty slot, a nonzero stored time, and at least refreshInterval elapsed since that
    /// time.
    /// </summary>
    public static bool TaskRefreshTimeOut(int taskIndex)
    {
        if (!GetTaskData(taskIndex).IsDataNull())  // 有任务
        {
            return false;
        }
        long refreshTime = GetTaskDataRefreshTime(taskIndex);
        if (refreshTime == 0)
        {
            return false;
        }
        return (TimeManager.curTime - refreshTime) >= refreshInterval;
    }

    public static void FinishTask(int taskIndex)
    {
        // Only slots 1 and 2 hold real tasks; slot 3 and higher are ignored.
        if (taskIndex > 2)
        {
            return;
        }
        PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_FinishTaskCount, 1);

        TaskData taskData = GetTaskData(taskIndex);              // 给予奖励
        switch (taskData.rewardType)
        {
            case InfoType.ItemType.Item_coin:
                DataManager.UpdateCoins(taskData.rewardCount);
                break;
            case InfoType.ItemType.Item_energy:
                DataManager.UpdateEnergy(taskData.rewardCount);
                break;
        }

        // 清除残余数据
        if(taskData.taskType == TypeManager.TaskType.Task_KillEnermy)
        {
            // Kill progress is cleared for the current map, GameUI.mapID, not for taskData.mapId.
            ClearEnermyKillCountData();
        }
        else if(taskData.taskType == TypeManager.TaskType.Task_NoDamage)
        {
            noDamageTimeCount = 0;
        }

        GameUI.saveRecord();
        ClearTaskData(taskIndex);

        // How the emptied slot refills depends on the banked free refreshes. With 2 banked, one is
        // spent to reroll now, and because the slot 3 timer was off at the cap, it restarts from
        // now. With 1 banked, one is spent to reroll and the running slot 3 timer is left alone.
        if (GetTaskRefreshCount() == 2)
        {
            RandomTask(taskIndex);
            SaveTaskRefreshCount(-1);
            SaveTaskDataRefreshTime(3, TimeManager.curTime);
        }
        //下次刷新冷却时间还要保留,取消之前刷新时间计数
        else if (GetTaskRefreshCount() == 1)
        {
            RandomTask(taskIndex);
            SaveTaskRefreshCount(-1);
        }
        else  // 0 时刷新次数无需减
        {
            // With none banked, the slot takes over slot 3's stored time, so it refills one
            // interval after that time, and slot 3 restarts from now. If slot 3's stored time was
            // 0, the slot's timer stays off.
            long _refreshTime = GetTaskDataRefreshTime(3);
            SaveTaskDataRefreshTime(taskIndex, _refreshTime);
            SaveTaskDataRefreshTime(3, TimeManager.curTime);
        }

        Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        
        autoShowTaskInStage = true;
    }

    /// <summary>
    /// Starting state for a new save: slot 1 gets a fixed pass-level task on map 10 for 200 coins,
    /// slot 2 gets a random task from the map row for id 3, and the slot 3 timer starts now.
    /// </summary>
    public static void FirstInitTaskData()
    {
        //初始化开局数据
        ClearTaskData(1);
        ClearTaskData(2);
        ClearTaskData(3);

        //初始化前n关的初级任务
        TaskData td1 = new TaskData();
        td1.taskType = TypeManager.TaskType.Task_PassLevel;
        td1.mapId = 10;
        td1.rewardType = InfoType.ItemType.Item_coin;
        td1.rewardCount = 200;
        SaveTaskData(1, td1);
        ClearTaskDataRefreshTime(1);
        // 选出一关
        int mapId = 3;
        // 选出任务类型  1 为击杀任务  0 不受伤
        int index = UnityEngine.Random.Range(0, 2);
        // 选出奖励类型
        InfoType.ItemType rewardType = UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f ? InfoType.ItemType.Item_coin : InfoType.ItemType.Item_energy;
        // 设定奖励
        TaskRewardData_Map taskRewardData_Map = CsvDataManager.taskRewardData_maps[mapId - 1];
        // index is 0 or 1, so only the first two type rows can be drawn here; map id 3 selects row
        // 2 of the map table.
        TaskRewardData_Type taskRewardData_Type = CsvDataManager.taskRewardData_types[index];

        TaskData taskData = new TaskData();
        taskData.taskType = taskRewardData_Type.taskType;
        taskData.mapId = taskRewardData_Map.mapId;
        taskData.rewardType = rewardType;
        taskData.rewardCount = rewardType.Equals(InfoType.ItemType.Item_coin) ?
                                                taskRewardData_Map.rewardCount_Coins + taskRewardData_Type.rewardCount_Coins :
                                                taskRewardData_Map.rewardCount_Energy + taskRewardData_Type.rewardCount_Energy;
        SaveTaskData(2, taskData);
        ClearTaskDataRefreshTime(2);
        SaveTaskDataRefreshTime(3, TimeManager.curTime);

    }

    /// <summary>
    /// Puts the guide's pass-any-stage task (mapId -1, 1000 coins) in slot 1, replacing whatever
    /// was there, and turns that slot's timer off.
    /// </summary>
    public static void SetGuideTask()
    {
        TaskData td1 = new TaskData();
        td1.taskType = TypeManager.TaskType.Task_PassLevel;
        td1.mapId = -1;
        td1.rewardType = InfoType.ItemType.Item_coin;
        td1.rewardCount = 1000;
        SaveTaskData(1, td1);
        ClearTaskDataRefreshTime(1);


    }
    /// <summary>
    /// Returns false only while slot 1 still holds a non-empty task with mapId -1; an empty slot 1
    /// or a map-bound task counts as finished.
    /// </summary>
    public static bool GetGuideTaskFinished()
    {
        // 还未接这个指定任务时 
        if (GetTaskData(1).taskType == TypeManager.TaskType.Task_None)
        {
            return true;
        }
        if (GetTaskData(1).mapId != -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handler for EVT_TASK_CHECK_FINISH; slot 1 is checked and possibly finished before slot 2.
    /// </summary>
    public void CheckTaskFinish(TypeManager.TaskType taskType)
    {
        CheckSingleTaskFinish(taskType, 1);
        CheckSingleTaskFinish(taskType, 2);
    }
    /// <summary>
    /// A slot reacts only to its own task type, and only on its own map or, when mapId is -1, on
    /// any map.
    /// </summary>
    public void CheckSingleTaskFinish(TypeManager.TaskType taskType, int taskIndex)
    {
        TaskData _taskData = GetTaskData(taskIndex);
        if (_taskData.taskType != taskType)
        {
            return;
        }
        if (_taskData.mapId != -1 && _taskData.mapId != GameUI.mapID)
        {
            return;
        }

        if (taskType == TypeManager.TaskType.Task_PassLevel)
        {
            Evt<TaskData>.Dispatch("EVT_TASK_GAME_CHECK_FINISH", _taskData);       // 更新任务进度 FinishTask
            // _taskData still refers to the finished task after this call, because SaveTaskData
            // puts a new copy in the array; the mapId test below relies on that.
            FinishTask(taskIndex);
            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");

            // 指引完成回调
            if (_taskData.mapId == -1)
            {
                GuideManager.trigger_guideTaskFinished = true;
            }
        }
        if (taskType == TypeManager.TaskType.Task_NoDamage)
        {
            // Each call adds one frame's Time.deltaTime, so the total grows only while this event
            // is sent every frame. The total is static and shared by all no-damage tasks.
            noDamageTimeCount += Time.deltaTime;
            if (noDamageTimeCount >= Utils.TASK_NO_DAMAGE_TIME)
            {
                Evt<TaskData>.Dispatch("EVT_TASK_GAME_CHECK_FINISH", _taskData);
                FinishTask(taskIndex);
                noDamageTimeCount = 0;// 重置
            }
            else
            {
                Evt<TaskData>.Dispatch("EVT_TASK_ITEM_GAME_REFRESH_DATA", _taskData);
            }
            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        }
        if (taskType == TypeManager.TaskType.Task_KillEnermy)
        {
            // Each call counts and saves one kill on the current map. When both slots come from
            // RandomTask they never share a map and type, so one kill is counted once.
            SaveEnermyKillCountData();
            // The count is read by the task's map id, which equals the current map because of the
            // check above.
            if (enemyKillCount[_taskData.mapId] >= Utils.Task_KILL_ENERMY_COUNT)
            {
                Evt<TaskData>.Dispatch("EVT_TASK_GAME_CHECK_FINISH", _taskData);
                FinishTask(taskIndex);
                ClearEnermyKillCountData();
            }
            else
            {
                Evt<TaskData>.Dispatch("EVT_TASK_ITEM_GAME_REFRESH_DATA", _taskData);
            }
            Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
        }
    }



    /// <summary>
    /// Increments the current map's kill count, first loading the saved value if it is not cached.
    /// </summary>
    public void SaveEnermyKillCountData()
    {
        string saveHead = "DATA_TASK_ENERMY_COUNT" + GameUI.mapID;
        int _temp;
        if (!enemyKillCount.TryGetValue(GameUI.mapID, out _temp))
        {
            enemyKillCount[GameUI.mapID] = GetEnermyKillCountFromePrefs(GameUI.mapID);
        }
        enemyKillCount[GameUI.mapID]++;
        PlayerPrefs.SetInt(saveHead, enemyKillCount[GameUI.mapID]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Drops the cached count and zeroes the saved one, for the current map only.
    /// </summary>
    public static void ClearEnermyKillCountData()
    {
        string saveHead = "DATA_TASK_ENERMY_COUNT" + GameUI.mapID;
        int _temp;
        if (enemyKillCount.TryGetValue(GameUI.mapID, out _temp))
        {
            enemyKillCount.Remove(GameUI.mapID);
        }
        PlayerPrefs.SetInt(saveHead, 0);
        PlayerPrefs.Save();
    }

    public static int GetEnermyKillCountFromePrefs(int mapID)
    {
        string saveHead = "DATA_TASK_ENERMY_COUNT" + mapID;
        return PlayerPrefs.GetInt(saveHead, 0);
    }

    /// <summary>
    /// Returns the cached count for a map, loading it from PlayerPrefs on first use so later reads
    /// skip the prefs.
    /// </summary>
    public static int GetEnermyKillCount(int mapID)
    {
        int _count;
        if(enemyKillCount.TryGetValue(mapID, out _count))
        {
            return _count;
        }
        enemyKillCount[mapID] = GetEnermyKillCountFromePrefs(mapID);
        _count = enemyKillCount[mapID];
        return _count;
    }

    private float _finishInfoShowtimeTemp;
    //完成不受伤
    public static float noDamageTimeCount = 0;
}

/// <summary>
/// One task: its type, map id (-1 for any map), reward currency and reward amount. Task_None marks
/// an empty slot.
/// </summary>
public class TaskData
{

    public TypeManager.TaskType taskType;
    public int mapId;
    public InfoType.ItemType rewardType;
    public int rewardCount;

    public TaskData()
    {

    }

    /// <summary>
    /// Panel text: the localized string whose key is the enum name, with its placeholders filled
    /// according to the type. Empty tasks give an empty string.
    /// </summary>
    public string taskDesc
    {
        get
        {
            if (taskType == TypeManager.TaskType.Task_None)
            {
                return string.Empty;
            }
            string desc = ScriptLocalization.Get(taskType + "");
            if (taskType == TypeManager.TaskType.Task_NoDamage)
            {
                desc = string.Format(desc, mapId, Utils.TASK_NO_DAMAGE_TIME);
            }
            else if (taskType == TypeManager.TaskType.Task_KillEnermy)
            {
                // The arguments are the map id, the current kill count and the required count, in
                // that order.
                desc = string.Format(desc, mapId, TaskController.GetEnermyKillCount(mapId), Utils.Task_KILL_ENERMY_COUNT);
            }
            else if (taskType == TypeManager.TaskType.Task_PassLevel)
            {
                if (mapId == -1)
                {
                    // The any-map guide task uses a fixed text instead of the localized one.
                    desc = "通关任意一关";
                }
                else
                {
                    desc = string.Format(desc, mapId);
                }
            }
            return desc;
        }
    }

    public bool IsDataNull()
    {
        return taskType == TypeManager.TaskType.Task_None;
    }

    /// <summary>
    /// Compares type, map and reward currency but not amount. An empty task never equals anything,
    /// including itself.
    /// </summary>
    public bool IsDataEqualTo(TaskData taskData)
    {
        if (taskType != taskData.taskType || taskData.IsDataNull() || IsDataNull())
        {
            return false;
        }
        if (mapId != taskData.mapId)
        {
            return false;
        }
        if (rewardType != taskData.rewardType)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Field-by-field copy; SaveTaskData relies on it so the array never shares an object with the
    /// caller.
    /// </summary>
    public TaskData CopyData()
    {
        TaskData taskData = new TaskData();
        taskData.taskType = taskType;
        taskData.mapId = mapId;
        taskData.rewardType = rewardType;
        taskData.rewardCount = rewardCount;
        return taskData;
    }
}
/// <summary>
/// Adds a fixed extra gap after each character of UI text by moving that character's vertices in
/// the mesh.
/// </summary>
[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        // Works on the expanded triangle stream, where each character quad takes 6 entries, and
        // writes the moved corners back into the helper's 4-vertex quads.
        if (!IsActive() || vh.currentVertCount == 0) { return; }
        List<UIVertex> _textQuadList = new List<UIVertex>();            // 增加文字间隔
        vh.GetUIVertexStream(_textQuadList);

        // The index count equals the stream length, so the loop covers every entry.
        int count = vh.currentIndexCount;
        //调整mesh数据 v1 顶点位置 v2 顶点uv v3 颜色
        UIVertex v;
        // Starting at 6 leaves the first character in place. Character k moves right by
        // _textSpacing * k; for example, with a spacing of 2, the third character (k = 2, entries
        // 12 to 17) moves 4.
        for (int i = 6; i < count; i++)
        {
            v = _textQuadList[i];
            v.position += new Vector3(_textSpacing * (i/6), 0, 0);
            _textQuadList[i] = v;
            if(i % 6 <= 2)
            {
                // Stream entries 0, 1 and 2 are corners 0, 1 and 2 of the quad, and entry 4 is
                // corner 3. Entries 3 and 5 repeat corners already written, so they are skipped.
                // For k = 2 the corners written are vertices 8 to 11.
                vh.SetUIVertex(v, (i/6) * 4 + i % 6);
            }
            if (i % 6 == 4)
            {
                vh.SetUIVertex(v, (i / 6) * 4 + i % 6 -1);
            }
        }
    }
}
