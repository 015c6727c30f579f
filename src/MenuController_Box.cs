using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chest screen (GameUI.ST_BOXSELECT). The timed chest in slot 0 starts its countdown when tapped
/// and opens once ready, the chests behind it moving up; a free chest opens while one is banked; a
/// coin chest costs Utils.BOX_COIN_COST. Opening pays every row of the box table for that chest.
/// boxOpeningFlag is true while the rewards are shown; the box guide waits for it.
/// </summary>
public class MenuController_Box : MenuAbstract
{
    public Text txtBoxTime;
    public Text txtBoxFree;
    public bool boxOpeningFlag = false;

    private static MenuController_Box _instance;
    public static MenuController_Box Instance
    {
        get { return _instance; }
    }

    public override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    public override void Update()
    {
        base.Update();
        long timeCountDown = TimeManager.GetCountDown_BoxTime();
        long freeCountDown = TimeManager.GetCountDown_BoxFree();
        if (DataManager.boxTimes[0] == TypeManager.BoxType.Box_None)
            txtBoxTime.text = string.Empty;
        else
            txtBoxTime.text = DataManager.boxTimesStatus[0] == 1 ? Utils.TimeFormat(timeCountDown) : DataManager.boxTimesStatus[0] == 2 ? "开启" : "开始计时";
        txtBoxFree.text = "x" + DataManager.boxFreeCount + (freeCountDown > 0 ? " " + Utils.TimeFormat(freeCountDown) : string.Empty);
    }

    public void Invoke_BoxTime()
    {
        Common.PlayForcedSound("click");
        TypeManager.BoxType boxType = DataManager.boxTimes[0];
        if (boxType == TypeManager.BoxType.Box_None || DataManager.boxTimesStatus[0] == 1)
            return;
        if (DataManager.boxTimesStatus[0] == 0)
        {
            DataManager.SetBoxTimeCountdown();
            return;
        }
        // Only slot 0 ever counts down, so the chests that move up are all idle.
        for (int i = 0; i < 4; i++)
        {
            DataManager.boxTimes[i] = i < 3 ? DataManager.boxTimes[i + 1] : TypeManager.BoxType.Box_None;
            DataManager.boxTimesStatus[i] = 0;
            PlayerPrefs.SetInt("DATA_BOX_TYPE_TIME" + i, (int)DataManager.boxTimes[i]);
            PlayerPrefs.SetInt("DATA_BOX_TIME_STATUS" + i, 0);
        }
        PlayerPrefs.Save();
        OpenBox(boxType);
    }

    public void Invoke_BoxFree()
    {
        Common.PlayForcedSound("click");
        if (DataManager.boxFreeCount <= 0)
            return;
        DataManager.BoxFreeOpen();
        OpenBox(TypeManager.BoxType.Box_Free);
    }

    public void Invoke_OpenWithCoin()
    {
        Common.PlayForcedSound("click");
        if (GameUI.myCoin < Utils.BOX_COIN_COST)
        {
            PopupToast.Instance.Show("金币不足", true, 80);
            return;
        }
        DataManager.UpdateCoins(-Utils.BOX_COIN_COST);
        OpenBox(TypeManager.BoxType.Box_Coin);
    }

    void OpenBox(TypeManager.BoxType boxType)
    {
        List<ItemData> itemDatas = new List<ItemData>();
        foreach (BoxRewardData data in CsvDataManager.boxRewardDatas.FindAll(o => o.boxId == (int)boxType))
        {
            ItemData item = new ItemData();
            item.itemType = (TypeManager.ItemType)data.rewardType;
            item.typeId = data.typeId;
            item.itemAmount = Random.Range(data.minCount, data.maxCount + 1);
            DataManager.UpdateItems(item.itemType, item.itemAmount, item.typeId, false);
            itemDatas.Add(item);
        }
        boxOpeningFlag = true;
        PopupInfo_reward.Instance.Show(boxType, itemDatas, () => boxOpeningFlag = false);
    }
}
