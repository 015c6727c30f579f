/*
 * Shows one daily task row and pays its reward. Init keeps the task and draws it. UpdateItem fills
 * the text from DataManager.dailyTaskProgress and takes the row's state from
 * PopupAchievement.GetDailyTaskStates. Once the task is claimable and time is synced,
 * Invoke_GetReward grants the reward, stores the claimed flag in DataManager and PlayerPrefs,
 * announces EVT_DAILY_TASK_UPDATE and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One daily task: its text, progress, reward and state (0 not reached, 1 claimable, 2 claimed).
/// </summary>
public class DailyTaskItem : MonoBehaviour
{
    public Text txtDesc;
    public Text txtCurProgress;
    public Transform stateTrans;
    public ItemTypeUI itemTypeUI;

    AchievementData m_dailyTaskData;
    public int dailyTaskState;

    public void Init(AchievementData dailyTaskData)
    {
        m_dailyTaskData = dailyTaskData;
        UpdateItem();
    }

    public void UpdateItem()
    {
        int progressValue = DataManager.dailyTaskProgress[m_dailyTaskData.AchievementType];

        txtDesc.text = m_dailyTaskData.desc;
        txtCurProgress.text = m_dailyTaskData.curProgressDesc;
        // Text without a {0} placeholder is shown as written. With one, "Win {0}/3" at progress 2
        // becomes "Win 2/3".
        if (!string.IsNullOrEmpty(m_dailyTaskData.curProgressDesc) && m_dailyTaskData.curProgressDesc.Contains("{0}"))
        {
            txtCurProgress.text = string.Format(m_dailyTaskData.curProgressDesc, progressValue);
        }

        itemTypeUI.Show(m_dailyTaskData.RewardType, m_dailyTaskData.rewardTypeId, m_dailyTaskData.rewardCount);

        dailyTaskState = PopupAchievement.GetDailyTaskStates(m_dailyTaskData.AchievementType);
        if (dailyTaskState == 1)
        {
            stateTrans.SetOneChildActive("btnGet", true);
        }
        else if (dailyTaskState == 2)
        {
            stateTrans.SetOneChildActive("Achieved", true);
        }
        else
        {
            // Any state other than 1 or 2, including 0, shows the uncompleted look.
            stateTrans.SetOneChildActive("Uncomplete", true);
        }
    }

    public void Invoke_GetReward()
    {
        Common.PlayForcedSound("click");
        // Daily rewards are paid only on synced time, as they are shown claimable only then.
        if (!TimeManager.isSync || PopupAchievement.GetDailyTaskStates(m_dailyTaskData.AchievementType) != 1)
        {
            return;
        }
        DataManager.UpdateItems(m_dailyTaskData.RewardType, m_dailyTaskData.rewardCount, m_dailyTaskData.rewardTypeId, true);
        DataManager.dailyTaskStatus[m_dailyTaskData.AchievementType] = true;
        // The key uses the raw achievementType field, so each task type has its own claimed flag.
        PlayerPrefs.SetInt("DATA_DAILY_TASK" + m_dailyTaskData.achievementType, 1);
        PlayerPrefs.Save();
        Evt.Dispatch("EVT_DAILY_TASK_UPDATE");
        UpdateItem();
    }
}
