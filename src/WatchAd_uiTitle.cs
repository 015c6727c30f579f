/*
 * Drives the watch-ad button. Start, and each countdown-finish event received while the object is
 * enabled, call Init, which shows the root only when ads are on. Init shows either the "watch ad"
 * label with the button enabled or a disabled countdown, depending on DataManager.awardAdCount.
 * Update refreshes the countdown text every frame while no watch remains. A click with watches
 * left requests an ad. On success the handler picks a weighted reward, grants it, records the
 * watch and redraws; on failure it shows a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class WatchAd_uiTitle : MonoBehaviour {
    public GameObject root;
    public Text txt_Ad;
    public List<AdvertRewardData> rewardDatas;

	// Use this for initialization
	void Start () {
        Init();
	}

    void OnEnable()
    {
        // Paired with OnDisable, so Init is registered as a handler only while this object is
        // enabled.
        EvtBase<EvtDelegate>.Register(Utils.EVT_AWARD_AD_COUNTDOWN_FINISH, Init);
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate>.Unregister(Utils.EVT_AWARD_AD_COUNTDOWN_FINISH, Init);
    }

    public void Init()
    {
        root.SetActive(DataManager.adsFlag);
        if (DataManager.awardAdCount <= 0)
        {
            txt_Ad.text = Utils.TimeFormat(TimeManager.GetCountDown_Award_Ad(), false);
            root.GetComponent<Button>().interactable = false;
        }
        else
        {
	        txt_Ad.text = Utils.GetStringFromLanguage ("Label_WatchAd");
            root.GetComponent<Button>().interactable = true;
        }
    }

    void Update()
    {
        // Keeps the countdown text current every frame; Init switches the button back once the
        // finish event fires.
        if (DataManager.adsFlag && DataManager.awardAdCount <= 0)
        {
            txt_Ad.text = Utils.TimeFormat(TimeManager.GetCountDown_Award_Ad(), false);
        }
    }

    public void Invoke_watchAd()
    {
        Common.PlayForcedSound(Utils.SOUND_BUTTON_CLICK);
        // A click does nothing while no watches remain; Init also disables the button in that
        // case.
        if (DataManager.awardAdCount > 0)
        {
            EventCollection.EventSend_Count_Advert(59);
            PurchaseManager.Instance.WatchAd("0", WatchAdSuccess, WatchAdFail);
        }
    }

    void WatchAdSuccess()
    {
        // Weighted pick over cumulative probabilities. With weights 0.5, 0.3 and 0.2, a rand of
        // 0.65 passes 0.5, stops at 0.8 and picks the second entry.
        float rand = Random.Range(0f, 1f);
        Debug.Log("rand=" + rand);
        float curPer = 0;
        // If the probabilities sum to less than rand, the first entry is kept. An empty list
        // throws here.
        AdvertRewardData watchAdReward = rewardDatas[0];
        foreach (AdvertRewardData item in rewardDatas)
        {
            curPer +=item.probability;
            if (rand <=curPer)
            {
                watchAdReward = item;
                Debug.Log("curPer=" + curPer);
                break;
            }
        }
        // Grants the reward first, then records the watch, so Init redraws from the updated count.
        DataManager.UpdateItems(watchAdReward.rewardType, watchAdReward.rewardCount, watchAdReward.typeId, true);
        DataManager.AwardWatchAd();
        Init();
    }

    void WatchAdFail()
    {
        PopupInfo.Instance.Show("提示","观看广告失败：无法获得奖励！","btnearn",1f,null,"确定",true);
    }
}
