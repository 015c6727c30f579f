using UnityEngine;
using Rewired;
using UnityEngine.UI;

/// <summary>
/// A quit confirmation popup, opened by the B button on the title screen under controller control.
/// It shows a daily reward reminder when time is synced and a reward entry is found.
/// </summary>
public class PopupQuitGame : Popup
{
    public Transform styleRoot;

    public DailyRewardItem dailyRewardItem;

    public Text txtDailyRewardTip;

    private static PopupQuitGame _instance;

    public static PopupQuitGame Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start()
    {
        _instance = this;
    }

	void Update()
	{
		if (GameUI.state != GameUI.ST_TITLE)
			return;

		// stateFrame > 0 keeps a press from the frame the title state began from opening it.
		if (GameUI.stateFrame > 0 && ReInput.isReady && GameUI.isControllerControl && !GameUI.objOverlay && GameUI.getButtonDownAny("BtnB") && !GuideManager.guiding)
		{
			this.Show ();
		}
	}

    public override void Show()
    {
        // With QuiGameFlag off the popup is skipped and the game quits straight away.
        if(!AndroidInfo.instance.QuiGameFlag)
        {
            Debug.Log("~~~~~~~~~~QuiGameFlag");
            AndroidInfo.instance.OnClick_QuitGame();
            return;
        }

        base.Show();
        GameUI.blockButtonCount = 0;

        styleRoot.SetAllChildInactive();
        DailyRewardData dailyRewardData = null;
        // Takes the first entry in dictionary order whose state is 1 or 0; other values are
        // skipped, and both states look up the same reward row.
        foreach(var valuepair in DataManager.dailyRewardState)
        {
            if(valuepair.Value == 1)
            {
                dailyRewardData = CsvDataManager.dailyRewardDatas.Find((o) => { return o.dayID == valuepair.Key; });
                break;
            }
            else if (valuepair.Value == 0)
            {
                dailyRewardData = CsvDataManager.dailyRewardDatas.Find((o) => { return o.dayID == valuepair.Key; });
                break;
            }
        }
        if (TimeManager.isSync && dailyRewardData != null)
        {
            styleRoot.SetChildActive("style2", true);
            dailyRewardItem.Init(dailyRewardData);
            // State 1 gives the not-yet-claimed-today tip, and state 0 the claim-tomorrow tip.
            txtDailyRewardTip.text = DataManager.dailyRewardState[dailyRewardData.dayID] == 1 ? "今日登录奖励未领取！" : "明日登录可领取！";
        }
        else
        {
            styleRoot.SetChildActive("style1", true);
        }
    }

    public override void Hide()
    {
        base.Hide();
        GameUI.blockButtonCount = 0;
    }

    public void Invoke_Yes()
    {
        Common.PlayForcedSound("click");
        this.Hide();

        AndroidInfo.instance.OnClick_QuitGame();
    }

    public void Invoke_No()
    {
        Common.PlayForcedSound("click");
        this.Hide();
    }

}
