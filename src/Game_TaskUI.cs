/*
 * Drives the in-level task HUD, which has three counters (no-damage time, enemy kills, level pass)
 * plus a "finished" banner. While enabled, it listens on the event bus for refresh and finish
 * events carrying TaskData. SetTaskInfo hides all counters and then redraws task slots 1 and 2
 * through SetTaskDesc. TaskFinish plays the finish animations, then a coroutine waits 1.5 s,
 * clears the shared TaskController counters and redraws. TaskController.noDamageTimeCount is
 * static and is reset on enable, on disable and after each finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_TaskUI : MonoBehaviour {

    public Text txt_taskDesc_noDamage;
    public Text txt_taskDesc_killEnemy;
    public Text txt_taskDesc_passLevel;
    public Text txt_taskFinishInfo;
    public Animator taskAnim_noDamage;
    public Animator taskAnim_killEnemy;
    public Animator taskAnim_passLevel;
    public Animator taskAnim_finishInfo;


    public void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so a disabled HUD receives no task
        // events.
        EvtBase<EvtDelegate<TaskData>>.Register("EVT_TASK_ITEM_GAME_REFRESH_DATA", SetTaskDesc);
        EvtBase<EvtDelegate<TaskData>>.Register("EVT_TASK_GAME_CHECK_FINISH", TaskFinish);
        // Clears the shared static timer so time counted in an earlier session doesn't show up on
        // screen.
        TaskController.noDamageTimeCount = 0;

        SetTaskInfo();
    }

    public void OnDisable()
    {
        EvtBase<EvtDelegate<TaskData>>.Unregister("EVT_TASK_ITEM_GAME_REFRESH_DATA", SetTaskDesc);
        EvtBase<EvtDelegate<TaskData>>.Unregister("EVT_TASK_GAME_CHECK_FINISH", TaskFinish);
        TaskController.noDamageTimeCount = 0;
    }

    /// <summary>
    /// 20150521V1.10_Task 显示关卡任务
    /// </summary>
    public void SetTaskInfo()
    {
        // Hides all three counters first; only those accepted by SetTaskDesc are shown again.
        txt_taskDesc_noDamage.gameObject.SetActive(false);
        txt_taskDesc_killEnemy.gameObject.SetActive(false);
        txt_taskDesc_passLevel.gameObject.SetActive(false);

        // Only slots 1 and 2 are queried, and each call shows at most one text, so at most two
        // counters are visible at once.
        SetTaskDesc(TaskController.GetTaskData(1));
        SetTaskDesc(TaskController.GetTaskData(2));

    }

    /// <summary>
    /// 20150521V1.10_Task 刷新任务数据
    /// </summary>
    /// <param name="taskData"></param>
    public void SetTaskDesc(TaskData taskData)
    {
        if (taskData.taskType == TypeManager.TaskType.Task_None)
        {
            return;
        }

        // A mapId of -1 makes the task apply on every map; any other value must equal the current
        // GameUI.mapID.
        if (taskData.mapId != -1
            && taskData.mapId != GameUI.mapID)
        {
            return;
        }

        if (taskData.taskType == TypeManager.TaskType.Task_NoDamage)
        {
            txt_taskDesc_noDamage.gameObject.SetActive(true);
            // Format "0.0" shows one decimal place, so a count of 3 displays as "3.0".
            txt_taskDesc_noDamage.text = TaskController.noDamageTimeCount.ToString("0.0");
        }
        else if (taskData.taskType == TypeManager.TaskType.Task_KillEnermy)
        {
            txt_taskDesc_killEnemy.gameObject.SetActive(true);
            // The kill target is fixed at 100 in the text, so 42 kills shows as "42/100".
            txt_taskDesc_killEnemy.text = string.Format("{0}/{1}", TaskController.GetEnermyKillCount(GameUI.mapID), 100);
        }
        else if (taskData.taskType == TypeManager.TaskType.Task_PassLevel)
        {
            txt_taskDesc_passLevel.gameObject.SetActive(true);
            // The pass counter always shows 0 of 1 here; it changes to 1/1 only in TaskFinish.
            txt_taskDesc_passLevel.text = string.Format("过关:{0}/1", 0);
        }
    }

    public void TaskFinish(TaskData taskData)
    {
        if (taskData.taskType == TypeManager.TaskType.Task_None)
        {
            return;
        }

        //播放动画
        if (taskData.taskType == TypeManager.TaskType.Task_NoDamage)
        {
            taskAnim_noDamage.SetTrigger("TaskFinishTrigger");
            txt_taskDesc_noDamage.text = 20.ToString();
        }
        else if (taskData.taskType == TypeManager.TaskType.Task_KillEnermy)
        {
            taskAnim_killEnemy.SetTrigger("TaskFinishTrigger");
            txt_taskDesc_killEnemy.text = string.Format("{0}/{1}", 100, 100);
        }
        else if (taskData.taskType == TypeManager.TaskType.Task_PassLevel)
        {
            taskAnim_passLevel.SetTrigger("TaskFinishTrigger");
            txt_taskDesc_passLevel.text = "过关:1/1";
        }

        // Runs for every type except Task_None, even one that matched none of the three branches.
        txt_taskFinishInfo.text = "已完成:" + taskData.taskDesc;
        taskAnim_finishInfo.SetTrigger("TaskFinishInfoTrigger");

        // The coroutine runs on this MonoBehaviour, so disabling the HUD within 1.5 s stops it
        // before the reset.
        StartCoroutine(CorResetTask());
    }

    /// <summary>
    /// 20150521V1.10_Task 自动刷新新的任务
    /// </summary>
    /// <returns></returns>
    IEnumerator CorResetTask()
    {
        // The delay gives the finish animations time to play before the counters are reset.
        yield return new WaitForSeconds(1.5f);
        TaskController.noDamageTimeCount = 0;
        // Kill counts are cleared before SetTaskInfo, so the redrawn kill counter starts from the
        // fresh count.
        TaskController.ClearEnermyKillCountData();
        SetTaskInfo();
    }
}
