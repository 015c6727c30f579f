/*
 * Builds the daily-reward list from CsvDataManager.dailyRewardDatas, reusing children of
 * rewardItemRoot named by dayID and instantiating the prefab only for days that are missing. A day
 * whose DataManager.dailyRewardState entry is 1 swaps objCollected for the collect button, but
 * only while TimeManager.isSync holds. Show subscribes itself to "EVT_DAILY_REWARD_UPDATE" so that
 * an update rebuilds the list while the popup is open, and Hide removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDailyReward : Popup
{
    public GameObject rewardItemPrefab;
    public Transform rewardItemRoot;
    public GameObject objCollected;

    public Button btnCollect;

    private static PopupDailyReward _instance;
    public static PopupDailyReward Instance
    {
        get
        {
            return _instance;
        }
    }
    public bool showFlag = false;
    void Start()
    {
        _instance = this;
        // Hiding in Start keeps the popup closed until Show is called.
        Hide();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public override void Show()
    {
        // Unregistering first keeps repeated Show calls, from the event or from the collect click,
        // from stacking duplicate handlers.
        EvtBase<EvtDelegate>.Unregister("EVT_DAILY_REWARD_UPDATE", Show);
        EvtBase<EvtDelegate>.Register("EVT_DAILY_REWARD_UPDATE", Show);

        defaultSelBtn = objCollected.GetComponent<Button>();

        objCollected.SetActive(true);
        // Every child is deactivated first, and only days found in the data are reactivated, so
        // leftover items stay hidden.
        rewardItemRoot.SetAllChildInactive();
        btnCollect.gameObject.SetActive(false);

        foreach (DailyRewardData dailyRewardData in CsvDataManager.dailyRewardDatas)
        {

            Transform item = rewardItemRoot.FindChild(dailyRewardData.dayID.ToString());
            GameObject dayRewardItem = null;
            if (item == null)
            {
                dayRewardItem = GameObject.Instantiate(rewardItemPrefab, rewardItemRoot);
                dayRewardItem.name = dailyRewardData.dayID.ToString();
            }
            else
            {
                dayRewardItem = item.gameObject;
                dayRewardItem.SetActive(true);
            }
            dayRewardItem.transform.localScale = Vector3.one;
            var rewardItem = dayRewardItem.GetComponent<DailyRewardItem>();
            rewardItem.Init(dailyRewardData);
            // dailyRewardState is indexed by dayID; if several days are in state 1, the last one
            // in the loop owns the button, because its listeners are replaced.
            if (DataManager.dailyRewardState[dailyRewardData.dayID] == 1 && TimeManager.isSync)
            {
                objCollected.SetActive(false);
                btnCollect.gameObject.SetActive(true);
                defaultSelBtn = btnCollect;
                btnCollect.onClick.RemoveAllListeners();
                // Plays the sound, grants that day's reward, then calls Show to rebuild the list
                // with the new states.
                btnCollect.onClick.AddListener(() => { Invoke_OK(); rewardItem.GetReward(); Show(); });
            }
        }
        base.Show();
        showFlag = true;
        if (!TimeManager.isSync)
        {
            PopupToast.Instance.Show("网络异常，请重新连接！", true, 80);
        }
    }

    public override void Hide()
    {
        base.Hide();
        showFlag = false;
        EvtBase<EvtDelegate>.Unregister("EVT_DAILY_REWARD_UPDATE", Show);
    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");
    }
    public void Invoke_Close()
    {
        Common.PlayForcedSound("click");
        Hide();
    }
}
