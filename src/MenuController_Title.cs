/*
 * Runs the title screen. Init, called from Start, resets session flags, disconnects Photon, places
 * the camera, configures the buttons, checks the daily reward and increments showShouchongFlag.
 * Update then works through a per-frame sequence: it shows a pending daily reward first, otherwise
 * runs a one-time state dispatch and guide check, then may open the first-purchase gift popup. On
 * alternate visits it opens a banner ad instead. Registered events refresh the daily reward
 * button, the daily reward check and the half-off badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController_Title : MenuAbstract
{
	public GameObject btnAndroidDownload;
	public GameObject btnGiftShouChong;
	public GameObject btnDailyReward;
	public GameObject btnShop;
	public GameObject objHalfOff;
	public GameObject objBtnAbout;
	public GameObject objBtnMoreGame;
	
	public Text txt_single;

	/// <summary>
	/// A static count of title visits, incremented in Init. After the first visit it is 1 (odd), so
	/// the gift popup is possible. On the second visit it is 2 (even), so the banner shows instead.
	/// </summary>
	public static int showShouchongFlag = 0;
	/// <summary>
	/// Allows the gift popup at most once per visit; Init resets it to false.
	/// </summary>
	bool showShouChong;
	/// <summary>
	/// Records that the banner opened this visit, so OnDisable hides it only in that case.
	/// </summary>
	bool showBanner;

	private static MenuController_Title _instance;
	public static MenuController_Title Instance
	{
		get
		{
			if ( _instance == null )
			{
				Debug.Log("MenuController_Title._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
				_instance = GameUI.objUI.GetComponent<MenuController_Title>();
			}

			if ( _instance == null )
			{
				Debug.Log("还未生成Title界面--");
			}
			
			return _instance;
		}		
	}
	
	public override void Awake()
	{
		base.Awake();
		
		_instance = this;

		// The shop button is hidden when purchases are hidden.
		btnShop.SetActive(!GameUI.Ins.hidePurchase);
	}
	
	
	
	public override void Start()
	{
		base.Start();

		Init();
	}
	
	
	void OnEnable()
	{
		Evt.Register("EVT_DAILY_REWARD_UPDATE", ShowBtnDailyReward);
		Evt.Register("EVT_SERVER_TIME_SYNC", ShowDailyReward);
		Evt.Register("EVT_HAIFOFF_UPDATE", SetHalfOff);
		MenuController_Lobby.showChaping = false;
	}
	
	void OnDisable()
	{
		Evt.Unregister("EVT_DAILY_REWARD_UPDATE", ShowBtnDailyReward);
		Evt.Unregister("EVT_SERVER_TIME_SYNC", ShowDailyReward);
		Evt.Unregister("EVT_HAIFOFF_UPDATE", SetHalfOff);

		// 关闭Banner广告
		if (showBanner)
			AndroidInfo.instance.HideBanner();
	}
	
	public override void Update()
	{
		// Re-focuses the default button whenever the current selection is missing or inactive.
		if (defaultSelect)
		{
			if (GameUI.selectedButton == null || !GameUI.selectedButton.gameObject.activeInHierarchy)
			{
				GameUI.selectedButton = defaultSelect;
				GameUI.focusSelectedButton();
			}
		}

		// While the loading screen shows, none of the popup or banner logic runs.
		if( GameUI.GetInstance().menuLoad.showFlag )
			return;

		// 引导意外中断后,显示签到界面
		if (m_dailyRewardFlag && !PopupDailyReward.Instance.showFlag && !GuideManager.guiding && GameUI.objOverlay == null)
		{
			// Showing the daily reward also sets showShouChong, so the gift popup is skipped for
			// this visit.
			PopupDailyReward.Instance.Show();
			m_dailyRewardFlag = false;

			showShouChong = true;
		}
		//切换场景后，等待一帧
		else if(!PopupDailyReward.Instance.showFlag &&!m_checkGuide)
		{				
			// The flag limits this branch to a single run while it stays true.
			m_checkGuide = true;

			Evt<int>.Dispatch("EVT_GAME_STATE_CHANGE", defaultState);

			// 解锁魔炮引导
			if (!GuideManager.guiding && GuideManager.GetGuide(GuideManager.Guide_Chapter.Chapter_Multi) > 0 && !DataManager.guideEnergyNoCost)
			{
				Debug.Log("~~~~~~~~~~~~~~~~~~title  Chapter_Multi  GuideManager.CheckGuideData");
				// Grants one Item_energyNoCost and records the grant in PlayerPrefs and in
				// DataManager.guideEnergyNoCost. The condition checks guideEnergyNoCost, so the
				// grant does not repeat while that flag stays true.
				GuideManager.CheckGuideData();
				DataManager.UpdateItems(TypeManager.ItemType.Item_energyNoCost, 1, 0, true);
				PlayerPrefs.SetInt("DATA_GUIDE_ENERGY_NO_COST", 1);
				PlayerPrefs.Save();
				DataManager.guideEnergyNoCost = true;
			}
		}
		else if (!showShouChong && showShouchongFlag % 2 == 1 && !PopupDailyReward.Instance.showFlag && m_checkGuide && !GuideManager.guiding && AndroidInfo.instance.GiftPopupFlag)
		{
			// The gift popup needs an odd visit count, no daily reward popup on screen, the guide
			// check done, no active guide, and AndroidInfo's gift flag.
			showShouChong = true;
			PopupGift_Shouchong.Instance.Show();
			EventCollection.EventSend_Count(GameAnalytics.EventName.enterGiftForShouchong);
		}
		// 弹出过新手礼包界面，保证只弹出一次
		else
		{
			// Any frame that matches none of the branches above uses up the gift chance. For
			// example, if a guide is active on the first eligible frame, no gift popup appears
			// this visit.
			showShouChong = true;
		}

		// True when the visit count is even, and the banner opens only once per visit.
		if ((showShouchongFlag + 1) % 2 == 1 && !showBanner)
		{
			showBanner = true;
			// 打开Banner广告
			AndroidInfo.instance.ShowBanner();
		}
	}

	
	public override void InitTopBar()
	{		
		base.InitTopBar();
	}
	
	public void Init()
	{
		btnAndroidDownload.SetActive(AndroidInfo.instance.TVFlag);

		btnGiftShouChong.SetActive(!GameUI.purchaseGift2 && !GameUI.Ins.hidePurchase);

		objBtnAbout.SetActive(AndroidInfo.instance.Show_AboutBtn);
		objBtnMoreGame.SetActive(AndroidInfo.instance.Show_MoreGameBtn);

		Show();
		
		GameUI.energyFlag = false;
		GameUI.energyPurchaseFlag = false;
		GameUI.reviveFlag = false;
		
		GameUI.isMulti = false;
		GameUI.showPopup_title = false;
		
		// The PhotonMenu object is activated before its instance is asked to disconnect.
		if (!GameUI.GetInstance().objPhotonMenu.GetActive())
		{
			GameUI.GetInstance().objPhotonMenu.SetActive(true);
		}
		PhotonMenu.getInstance().Disconnect();
		
		MapManager.removeRooms();
		Common.rndID = Common.mapRndID;
		
		QualitySettings.SetQualityLevel(6 + GameUI.qualityLevel, true);
		
		MyCamera.getInstance().transform.position = new Vector3(0, 2.5f, -82);
		MyCamera.getInstance().transform.eulerAngles = new Vector3(5, 0, 0);
		
		GameUI.doDisableABXY();

		ShowDailyReward();
		
		SetHalfOff();
		
		// The start button's label changes once the first entry of unlockedStage reaches 6.
		if (GameUI.unlockedStage[0] >= 6)
		{
			txt_single.text = "单人作战游戏";    
		}
		else
		{
			txt_single.text = "开始游戏";   
		}

		// Runs last, so the visit count and per-visit flags are set before Update's next pass
		// reads them.
		showShouchongFlag++;
		showShouChong = false;
		showBanner = false;
	}

	/// <summary>
	/// Set when any daily reward state equals 1, and cleared by Update once the popup is shown.
	/// ShowDailyReward returns early while it is set.
	/// </summary>
	bool m_dailyRewardFlag;
	void ShowDailyReward()
	{	
		if (m_dailyRewardFlag)
			return;

		foreach (var state in DataManager.dailyRewardState.Values)
		{
			if (state == 1)
			{
				m_dailyRewardFlag = true;
			}
		}
		ShowBtnDailyReward();
	}

	/// <summary>
	/// The button is visible if any state is 1 or lower. For example, states {2, 2, 1} show it, and
	/// all 2s hide it.
	/// </summary>
	public void ShowBtnDailyReward()
	{
		btnDailyReward.SetActive(false);
		foreach (var state in DataManager.dailyRewardState.Values)
		{
			if (state <= 1)
			{
				btnDailyReward.SetActive(true);
			}
		}
	}
	#region BUTTON EVENTS
	public void Invoke_StartGame()
	{		
		Common.PlayForcedSound("click");
		
		EventCollection.EventSend_Count(GameAnalytics.EventName.startSingle);
		// The title background and UI are destroyed before the loading screen and stage select
		// take over.
		Destroy(GameUI.objBG);
		Destroy(GameUI.objUI);
		
		//屏蔽联网对战功能
		GameUI.isMulti = false;

		GameUI.GetInstance().menuLoad.SetToShow(true, false);
		GameUI.setState(GameUI.ST_STAGESELECT);
	}
	
	public void Invoke_Multi()
	{
		Common.PlayForcedSound("click");

		// Multiplayer stays locked until the upgrade-and-talent guide chapter is finished.
		if(!GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_UpgradeAndTalent))
		{
			PopupInfo.Instance.Show("提示", "完成前期引导才能开启联机模式玩法哦~", string.Empty, 1f, null, "确定");
			EventCollection.EventSend_Count(GameAnalytics.EventName.lockMulti);
		}
		else
		{
			EventCollection.EventSend_Count(GameAnalytics.EventName.startMulti);
			GameUI.isMulti = true;
			// Per-run counters are reset before entering the lobby.
			GameUI.returnCheckPointCount = 0;
			GameUI.coinsInStage = 0;
			GameUI.floorSelectAll = true;
			GameUI.setState(GameUI.ST_LOBBY);
		}
	}
	
	public void Invoke_options()
	{
		Common.PlayForcedSound("click");
		GameUI.setState(GameUI.ST_OPTIONS);
		GameUI.GetInstance().menuLoad.SetToShow(true, false);
	}

	public void Invoke_BtnShouChong()
	{
		Common.PlayForcedSound("click");
		PopupGift_Shouchong.Instance.Show();
		EventCollection.EventSend_Count(GameAnalytics.EventName.showGiftForShoucong);
	}

	public void Invoke_BtnStore()
	{
		Common.PlayForcedSound("click");
		GameUI.storePage = 1;	
		GameUI.setState(GameUI.ST_SHOP);
	}
	
	public void Invoke_Redeem()
	{
		Common.PlayForcedSound("click");
		PopupRedeem.Instance.Show();
	}

	public void Invoke_DailyReward()
	{
		Common.PlayForcedSound("click");
		PopupDailyReward.Instance.Show();
	}

	/// <summary>
	/// Before time sync, it only selects child "0" and leaves objHalfOff's own active state
	/// unchanged. After sync it hides the badge when showHalfOff is false, and otherwise selects
	/// child "1" or "0" according to isUpgradeHalfOff.
	/// </summary>
	public void SetHalfOff()
	{
		if (TimeManager.isSync)
		{
			if (!DataManager.showHalfOff)
			{
				objHalfOff.SetActive(false);
			}
			else
			{
				objHalfOff.SetActive(true);
				string cur = DataManager.isUpgradeHalfOff ? "1" : "0";
				objHalfOff.transform.SetOneChildActive(cur, true);
			}
		}
		else
		{
			objHalfOff.transform.SetOneChildActive("0", true);
		}
	}
	public void Invoke_HalfOff()
	{
		Common.PlayForcedSound("click");
		PopupInfo_halfOff.Instance.Show();
	}

	public void Invoke_Char()
	{
		Common.PlayForcedSound("click");
		GameUI.setState(GameUI.ST_CHARSELECT);
	}

	public void Invoke_MoreGame()
	{
		Common.PlayForcedSound("click");
		AndroidInfo.instance.OnClick_MoreGame();
	}

	public void Invoke_About()
	{
		Common.PlayForcedSound("click");
		PopupAbout.Instance.Show();
	}

	
	#endregion 	
}
