/*
 * Shows one day of the login reward and pays it. Init reads the day's state from
 * DataManager.dailyRewardState to show the claimable or collected mark. GetReward grants the
 * items, marks the day collected in memory and in PlayerPrefs, stamps the collect time and
 * announces EVT_DAILY_REWARD_UPDATE so listeners redraw.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the login reward. Day states: 0 not yet, 1 claimable today, 2 collected.
/// </summary>
public class DailyRewardItem : MonoBehaviour
{
    public Text txtDay;
    public ItemTypeUI itemTypeUI;
    public GameObject objCanGet;
    public GameObject objCollected;

    DailyRewardData m_dailyRewardData;

    public void Init(DailyRewardData dailyRewardData)
    {
        m_dailyRewardData = dailyRewardData;
        txtDay.text = "第" + dailyRewardData.dayID + "天";
        itemTypeUI.Show(dailyRewardData.RewardType, dailyRewardData.rewardTypeId, dailyRewardData.rewardCount);

        int state = DataManager.dailyRewardState[dailyRewardData.dayID];
        objCanGet.SetActive(state == 1);
        objCollected.SetActive(state == 2);
    }

    /// <summary>
    /// Pays today's reward once, and only on synced time.
    /// </summary>
    public void GetReward()
    {
        int dayID = m_dailyRewardData.dayID;
        // State 1 is the only claimable state. A second tap after collecting reads 2 and returns,
        // so the items are granted once.
        if (DataManager.dailyRewardState[dayID] != 1 || !TimeManager.isSync)
        {
            return;
        }
        DataManager.UpdateItems(m_dailyRewardData.RewardType, m_dailyRewardData.rewardCount, m_dailyRewardData.rewardTypeId, true);

        DataManager.dailyRewardState[dayID] = 2;
        // The key is the prefix plus the day number; for example, claiming day 3 writes
        // DATA_DAILY_REWARD_STATE3 = 2.
        PlayerPrefs.SetInt("DATA_DAILY_REWARD_STATE" + dayID, 2);
        DataManager.lastCollectTime = TimeManager.curTime;
        PlayerPrefs.SetString("DATA_DAILY_REWARD_LAST_COLLECT_TIME", DataManager.lastCollectTime.ToString());
        PlayerPrefs.Save();

        Evt.Dispatch("EVT_DAILY_REWARD_UPDATE");
    }
}
