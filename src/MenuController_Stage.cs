/*
 * Runs the stage selection screen. UpdateStage creates or reuses, by name, one StageItem per
 * CsvDataManager.stageDatas row, an optional story button for stages with storyNext, and a
 * thumbnail placed STAGE_OFFSET apart on x. FixedUpdate eases the stage camera toward
 * camTargetPosX, which drags push through dragVelX, and turns that position back into
 * GameUI.mapID. Update opens the follow-up popups (box, tasks, upgrade, gift), and the two flags
 * stop each from opening again. Events registered in OnEnable and removed in OnDisable update
 * stages and the achievement marker only while the screen is active.
 */
using UnityEngine;

public class MenuController_Stage : MenuAbstract {
	/// <summary>
	/// World-unit spacing between thumbnails. The camera x for map n is (n-1)*26, so map 3 sits at
	/// 52.
	/// </summary>
	private const float STAGE_OFFSET = 26f;

	public GameObject stageItemPrefab;
	public GameObject stageItemStoryPrefab;
	public Transform stageListRoot;
	public Transform stageCam;
	public Transform stageItemListRoot;
	public UnityEngine.UI.Text txt_stageName;
	public UnityEngine.UI.Text txt_stageDesc;
	public StagePanel_Multi stagePanel_Multi;
	public StagePanel_Personal stagePanel_Personal;
	public GameObject objAchievementPoint;

	private int curMapID = 0;

	/// <summary>
	/// Set by ReInit before Init and passed to the panel's Init; OnDisable resets it.
	/// </summary>
	private static bool m_customStageFlag = false;

	/// <summary>
	/// Once set, these flags stop their popups from reopening. Start clears the task flag and Init
	/// clears the gift flag.
	/// </summary>
	private bool m_showTaskFlag = false;
	private bool m_showGiftFlag = false;

	private static MenuController_Stage _instance;

	public static MenuController_Stage Instance{
		get{
			if (_instance == null) {
				Debug.Log ("MenuController_Stage._instance未初始化--GameUI.objUI.name="+GameUI.objUI.name);
				_instance = GameUI.objUI.GetComponent<MenuController_Stage> ();
			}
			if (_instance == null) {
				Debug.Log ("还未生成Stage界面--");
			}
			return _instance;
		}
	}

	public override void Awake(){
		base.Awake ();
		_instance = this;
	}
	void OnEnable()
	{
		EvtBase<EvtDelegate<FloorData, int>>.Register("EVT_STAGE_UPDATE", UpdateStage);
		EvtBase<EvtDelegate>.Register("EVT_ACHIEVEMENT_UPDATE", SetAchievementPoint);
		EvtBase<EvtDelegate>.Register("EVT_DAILY_TASK_UPDATE", SetAchievementPoint);
	}
	void OnDisable()
	{
		EvtBase<EvtDelegate<FloorData, int>>.Unregister("EVT_STAGE_UPDATE", UpdateStage);
		EvtBase<EvtDelegate>.Unregister("EVT_ACHIEVEMENT_UPDATE", SetAchievementPoint);
		EvtBase<EvtDelegate>.Unregister("EVT_DAILY_TASK_UPDATE", SetAchievementPoint);
		m_customStageFlag = false;
	}
	public override void Start () {
		base.Start ();
		GameUI.lockFloorFlag = false;
		m_showTaskFlag = false;
		Init ();
	}
	public override void InitTopBar(){
		base.InitTopBar ();
	}

	public static void ReInit(bool customStageFlag){
		m_customStageFlag = customStageFlag;
	}
	private float camTargetPosX;
	private float camMoveSpeed;
	private float dragVelX;
	private int stageCount;
	public override void Update(){
		base.Update ();
		// While the loading menu is showing, every popup check waits.
		if (GameUI.GetInstance().menuLoad.showFlag) {
			return;
		}
		if (GuideManager.trigger_guideTaskFinished) {
			GuideManager.trigger_guideTaskFinished = false;
			GuideManager.Instance.StartGuide (GuideManager.Guide_Chapter.Chapter_TaskFinished);
		}
		// The box popup sets both flags, so neither the task panel nor the gift popup also opens
		// this time.
		if (!GuideManager.guiding && GuideManager.showBoxGuidePop) {
			GuideManager.showBoxGuidePop = false;
			m_showGiftFlag = true;
			m_showTaskFlag = true;
			PopupConfirm.Instance.Show ("提示", "您在刚刚的游戏中获得了一个宝箱，\n是否立即前去打开？", string.Empty, 1f, () => {
				GameUI.setState(GameUI.ST_TITLE);
			},null,"前去","稍等",false);
		}
		if (!m_showTaskFlag) {
			m_showTaskFlag = true;
			// The task panel opens by itself only once, and only if it is not already open, the
			// TaskInGame guide is finished and autoShowTaskInStage is set. Opening it blocks the
			// gift popup.
			if(!TaskController.Instance.showFlag && 
				GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_TaskInGame) && TaskController.autoShowTaskInStage
            ){
				TaskController.Instance.Show();
				m_showGiftFlag = true;
			}
		}
		// Waits until the task panel is closed before showing the upgrade popup.
		if (!GuideManager.guiding && GuideManager.showUpgradeGuidePop && !TaskController.Instance.showFlag) {
			GuideManager.showUpgradeGuidePop = false;
			m_showGiftFlag = true;
			PopupInfo.Instance.Show ("提示", "战机强化已开启，快去强化自己的战机！", string.Empty, 1f, () => {
				GameUI.setState(GameUI.ST_TITLE);
			},"前往升级",false);
		}
		if (!m_showGiftFlag) {
			m_showGiftFlag = true;
			Debug.Log("deathCount = "+ GameUI.deathCount);
			// Shows the gift popup after two or more deaths, once all guides are finished, and
			// only when the gift popup flag is enabled.
			if (GameUI.deathCount >= 2 && GuideManager.GetAllGuideFinish() && AndroidInfo.instance.GiftPopupFlag) {
				PopupGift_Shenyuan.Instance.Show();
				EventCollection.EventSend_Count(74);
			}
		}
	}
	void FixedUpdate(){
		// The speed ramps up by 0.02 per fixed step to about 0.2. The camera then moves that
		// fraction of the remaining distance each step, for example 10.4 units when 52 away.
		if (camMoveSpeed < 0.2f)
			camMoveSpeed += 0.02f;
		stageCam.transform.position += (camTargetPosX - stageCam.transform.position.x)*camMoveSpeed*Vector3.right;

		// Drag delta is scaled by -0.04, so dragging left moves the view right. The target is
		// clamped to [0, (stageCount-1)*26], and the velocity decays by 0.9 each step.
		camTargetPosX += dragVelX * -0.04f;
		if (camTargetPosX < 0) {
			camTargetPosX = 0;
		}
		if(camTargetPosX > (stageCount-1)*STAGE_OFFSET){
			camTargetPosX = (stageCount-1)*STAGE_OFFSET;
		}
		dragVelX *= 0.9f;

		// The nearest thumbnail gives a 1-based map id: target 40 gives round(1.54)=2, plus 1,
		// which is map 3. The id is written only while the drag still moves, so a target set in
		// code does not change mapID.
		int newMapID = Mathf.RoundToInt (camTargetPosX / STAGE_OFFSET) + 1;
		if (newMapID != GameUI.mapID && Mathf.Abs(dragVelX) > 0.01f) {
			GameUI.mapID = newMapID;

			Evt<int, int>.Dispatch ( "EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_STAGE_SELECT, GameUI.mapID );
		}
	}
	public void Init(){
		// Only the panel for the current mode (multiplayer or single) is initialised; the other is
		// hidden.
		if (GameUI.isMulti) {
			stagePanel_Personal.gameObject.SetActive(false);
			stagePanel_Multi.Init (m_customStageFlag);
		} else {
			stagePanel_Personal.Init (m_customStageFlag);
			stagePanel_Multi.gameObject.SetActive(false);
		}
		UpdateStage (GameUI.curFloorData, GameUI.mapID);
		SetAchievementPoint ();
		m_showGiftFlag = false;
	}
	public void UpdateStage(FloorData floorData, int mapId){
		int floorId = 0;
		// In multiplayer, floorId stays 0.
		if (!GameUI.isMulti) {
			floorId = floorData.floorId;
		}
		stageCount = CsvDataManager.stageDatas.Count;
		// All children are hidden first, and those matching a current stage id are shown again
		// below, so leftover objects stay hidden. Reuse depends on the names assigned in this
		// loop.
		stageListRoot.SetAllChildInactive ();
		stageItemListRoot.SetAllChildInactive ();
		for(int iStageData = 0; iStageData < CsvDataManager.stageDatas.Count; iStageData++)
		{
			StageData stageData = CsvDataManager.stageDatas[iStageData];
			Transform stageTrans = stageListRoot.FindChild (stageData.stageId.ToString ());
			GameObject go = null;
			if (stageTrans == null) {
				go = GameObject.Instantiate (stageItemPrefab, stageListRoot) as GameObject;
			} else {
				go = stageTrans.gameObject;
				go.SetActive (true);
			}
			go.transform.localScale = Vector3.one;
			go.name = stageData.stageId.ToString ();
			StageItem item = go.GetComponent<StageItem> ();
			item.Init (stageData, floorId,stageCount);

			//添加剧情按钮
			if(stageData.storyNext){
				Transform storyTrans = stageListRoot.FindChild ("story" + stageData.stageId.ToString ());
				GameObject go_story = null;
				if (storyTrans == null) {
					go_story = GameObject.Instantiate (stageItemStoryPrefab, stageListRoot) as GameObject;
				} else {
					go_story = storyTrans.gameObject;
					go_story.SetActive (true);
				}
				go_story.transform.localScale = Vector3.one;
				go_story.name = "story" + stageData.stageId.ToString ();
				StageItem_Story item_Story = go_story.GetComponent<StageItem_Story> ();
				item_Story.Init (stageData);
			}

			Transform thumbTrans = stageItemListRoot.FindChild (stageData.stageId.ToString ());
			GameObject thumbGo = null;
			if (thumbTrans == null) {
				// The thumbnail prefab is loaded from the stage's path only when no child with
				// that name exists yet.
				GameObject thumbPrefab = Resources.Load<GameObject> (stageData.stageThumbPrefabPath);
				thumbGo = GameObject.Instantiate (thumbPrefab, stageItemListRoot) as GameObject;
			} else {
				thumbGo = thumbTrans.gameObject;
				thumbGo.SetActive (true);
			}
			thumbGo.transform.localScale = Vector3.one;
			thumbGo.name = stageData.stageId.ToString ();
			// Placed by list index, not by stage id, which matches the index math in FixedUpdate.
			thumbGo.transform.localPosition = new Vector3(STAGE_OFFSET * iStageData, 0, 0);
		}
		ShowStageInfo (mapId);
		Evt<int, int>.Dispatch ( "EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_STAGE_SELECT, mapId );

		// Assigned again after ShowStageInfo, so mapId decides the camera target.
		camTargetPosX = (mapId-1) * STAGE_OFFSET;
	}
	public void ShowStageInfo(int mapID){
		txt_stageName.text = GameUI.getMapName(mapID);
		txt_stageDesc.text = GameUI.getMapDescription(mapID);
		camTargetPosX = (GameUI.mapID-1) * STAGE_OFFSET;
	}
	#region Buttons
	public void Invoke_Back(){
		Common.PlayForcedSound("click");
		if (GameUI.isMulti) {
			PhotonNetwork.Disconnect ();
			BroadcastService.Instance.StopBroadCasting ();
			GameUI.setState( GameUI.ST_LEAVEGAMEMULTI );
		} else {
			GameUI.setState( GameUI.ST_TITLE );
		}
	}

	public void Invoke_Launch(){
		Common.PlayForcedSound("click");
		if (GameUI.mapID <= GameUI.unlockedStage [GameUI.curFloorData.id]) {
			if (GameUI.isMulti) {
				// Launch goes ahead if energy remains or energy cost is off; energy is deducted
				// only when cost is on.
				if (GameUI.myEnergy > 0 || !DataManager.EnergyCost()) {
						GameUI.setState (GameUI.ST_READY);
					GameUI.Ins.SetShowLoading (true);
					PhotonMenu.getInstance ().setLockFlag (GameUI.lockFloorFlag);
					PhotonMenu.getInstance ().setLockPass (GameUI.lockFloorPass);
					if (DataManager.EnergyCost ()) {
						DataManager.UpdateEnergy (-1);
					}
					GameUI.saveRecord ();
					BroadcastService.Instance.StartAnnounceBroadCasting ();
				} else {
					PopupPurchase_Energy.Instance.Show ();
				}
			} else {
				// A single-player launch resets the per-run checkpoint, coin and death counters.
				GameUI.returnCheckPointCount = 0;
				GameUI.coinsInStage = 0;
				GameUI.deathCount = 0;
				GameUI.setState (GameUI.ST_READY);
				GameUI.Ins.SetShowLoading (true);

			}
		} else {
			string promptContent = Utils.GetStringFromLanguage("Stage Locked  for now");
			string message = Utils.GetStringFromLanguage("You must beat the earlier stages to unlock this one   Good luck");
			PopupInfo.Instance.Show(promptContent, message, string.Empty, 1f,null,"确定",true);
			// For a locked stage, this clicks the button of the highest unlocked stage item, found
			// by its name, to select that stage. That item must exist.
			GameObject go = stageListRoot.FindChild(GameUI.unlockedStage[GameUI.curFloorData.id].ToString()).gameObject;
			go.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
			return;
		}
	}
	public void Invoke_OpenTask(){
		GameUI.blockButtonCount = 30;
		Common.PlayForcedSound("click");
		TaskController.Instance.Show ();
	}
	public void Invoke_OpenAchievement(){
		Common.PlayForcedSound("click");
		PopupAchievement.Instance.Show ();
	}
	#endregion

	/// <summary>
	/// Stores only the latest pointer delta on x; FixedUpdate applies it and decays it.
	/// </summary>
	public void Invoke_OnDragZone(UnityEngine.EventSystems.BaseEventData baseData)
	{
		UnityEngine.EventSystems.PointerEventData pointerData = (UnityEngine.EventSystems.PointerEventData)baseData;
		dragVelX = pointerData.delta.x;
	}

	/// <summary>
	/// Shows the marker when any achievement or daily task reward can be claimed. The achievement
	/// and daily task events call this again.
	/// </summary>
	public void SetAchievementPoint(){
		objAchievementPoint.SetActive(PopupAchievement.AchievementCanGetReward() || PopupAchievement.DailyTaskCanGetReaward());
	}
}
