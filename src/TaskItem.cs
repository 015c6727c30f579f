using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the quest panel. Slots 1 and 2 show their quest and reward, with a reroll for
/// coins, or the time until an empty slot is refilled. Slot 3 shows the free refreshes banked and
/// the time until the next one.
/// </summary>
public class TaskItem : MonoBehaviour
{
    public GameObject objTask;
    public Text txtTaskDesc;
    public Transform rewardRoot;
    public Text txtRewardCount;
    public Button btnRefresh;
    public Text txtRefreshCost;
    public GameObject objCountDown;
    public Text txtCountDown;
    public Text txtRefreshCount;

    int m_taskIndex;

    public void SetTask(int taskIndex, TaskData taskData, bool enableRefresh)
    {
        m_taskIndex = taskIndex;
        if (taskIndex == 3)
        {
            objTask.SetActive(false);
            objCountDown.SetActive(true);
            txtRefreshCount.gameObject.SetActive(true);
            txtRefreshCount.text = TaskController.GetTaskRefreshCount().ToString();
        }
        else if (taskData.IsDataNull())
        {
            objTask.SetActive(false);
            objCountDown.SetActive(true);
            txtRefreshCount.gameObject.SetActive(false);
        }
        else
        {
            objTask.SetActive(true);
            objCountDown.SetActive(false);
            txtRefreshCount.gameObject.SetActive(false);
            txtTaskDesc.text = taskData.taskDesc;
            rewardRoot.SetOneChildActive(taskData.rewardType.ToString(), true);
            txtRewardCount.text = "x" + taskData.rewardCount;
            // Quests cannot be rerolled from the in-stage panel.
            btnRefresh.gameObject.SetActive(enableRefresh);
            txtRefreshCost.text = Utils.Task_Refresh_Coins.ToString();
        }
        UpdateCountDown();
    }

    void Update()
    {
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        // Nothing to count before the panel has set this slot.
        if (m_taskIndex > 0 && objCountDown.activeSelf)
        {
            txtCountDown.text = Utils.TimeFormat(TaskController.GetTaskRefreshTimeCountDown(m_taskIndex), false);
        }
    }

    #region BUTTON EVENTS
    /// <summary>
    /// Rerolls this slot's quest for Utils.Task_Refresh_Coins coins; when short, the panel's
    /// no-coins prompt offers the store.
    /// </summary>
    public void Invoke_Refresh()
    {
        Common.PlayForcedSound("click");
        if (GameUI.myCoin < Utils.Task_Refresh_Coins)
        {
            TaskController.Instance.ShowInfo();
            return;
        }
        DataManager.UpdateCoins(-Utils.Task_Refresh_Coins);
        TaskController.RandomTask(m_taskIndex);
        Evt.Dispatch("EVT_TASK_ITEM_REFRESH_DATA");
    }
    #endregion
}
