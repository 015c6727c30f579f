/*
 * Drives the online lobby screen, which shows connection status, the player's character and floor,
 * and lists of LAN and online rooms built as buttons. Room data arrives through SetRoom under a
 * lock, and Update passes it to SetRoomInMainThread through UpdateMessageSetRoom, which rebuilds
 * every button. FixedUpdate mirrors the Photon connection state into the status text and scrolls
 * the lists to follow controller selection. Button handlers join rooms (checking energy, capacity
 * and passwords), rename the player, switch Photon regions or leave to other states. A single
 * instance is kept in a static field and reached through Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// 联机模式界面
public class MenuController_Lobby : MenuAbstract {

    /// 最大玩家数量
    public const int PLAYER_MAX_NUM = 5;
	
    /// <summary>
    /// Room names and player names are both cut to this many characters.
    /// </summary>
    public const int PLAYER_NAME_MAX_CHAR_NUM = 16;
    public GameObject joinRoomPrefab = null;
    public GameObject joinRobotRoomPrefab = null;
	public Text txt_status = null;
	public Image img_char = null;
	public InputField input_playerName = null;
	public Text txt_unlockFloor = null;
	public Text txt_selectFloor = null;
	public Transform trans_roomContent_all = null;
	public Transform trans_roomContent_local = null;
	public GameObject obj_localRoomTxt = null;
	public GameObject obj_roomRoot_local = null;
	public RectTransform rect_roomRoot_all = null;
	public RectTransform rect_btnFloor = null;
	public Button btnUSA = null;
	public Button btnChina = null;
	public Button btnJapan = null;
	public Button btnUK = null;
	public GameObject[] buttonList_all = null;
	public GameObject[] buttonList_local = null;
	/// <summary>
	/// One-shot flag read in OnEnable: when set, the next enable clears it and calls ShowChaping
	/// once.
	/// </summary>
	public static bool showChaping = false;

    /// <summary>
    /// Room chosen by the last room-button press; the password popup callback reads it back through
    /// Instance.
    /// </summary>
    public RoomInfo roomRoomInfo;
    /// <summary>
    /// Lets Update run CheckCharTrial once after the loading menu closes; Start resets it.
    /// </summary>
    bool m_checkCharTrial = false;

    static MenuController_Lobby _instance = null;

    /// <summary>
    /// These two arrays and m_needRefesh are shared between SetRoom and UpdateMessageSetRoom and
    /// are only touched while holding the lock on this object.
    /// </summary>
    RoomInfo[] m_localRooms;
    RoomInfo[] m_allRooms;

    bool m_needRefesh = false;

    // 0: 未创建房间// 1: 创建房间// -1: 完成新手指引：创建机器人游戏
    int m_guideFlag = 0;

    /// <summary>
    /// Falls back to looking up the component on GameUI.objUI when Awake has not run yet, and can
    /// still return null, so callers get null if the lobby UI does not exist.
    /// </summary>
    public static MenuController_Lobby Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("MenuController_Lobby._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
                _instance = GameUI.objUI.GetComponent<MenuController_Lobby>();
            }
            if (_instance == null)
            {
                Debug.Log("还未生成lobby界面--");
            }
            return _instance;
        }
    }

    public override void Awake() {
        base.Awake();
        _instance = this;
    }

    void OnEnable() {
        // Must stay paired with the Unregister in OnDisable so a disabled lobby does not receive
        // trial-time events.
        EvtBase<EvtDelegate<int>>.Register("EVT_CHAR_TRIAL_TIME_UPDATE", CheckCharTrial);
        if (showChaping) {
            showChaping = false;
            AndroidInfo.instance.ShowChaping();
        }
    }

    void OnDisable() {
        EvtBase<EvtDelegate<int>>.Unregister("EVT_CHAR_TRIAL_TIME_UPDATE", CheckCharTrial);
    }

    /// <summary>
    /// Resets shared game state (map, power level, checkpoint, robot-room and guide flags, death
    /// count) each time the lobby starts, so values from a previous match do not carry over.
    /// </summary>
    public override void Start() {
        base.Start();

        //初始化
        GameUI.mapID = 1;
        Common.hasGameStatus = false;
        GameUI.powerLv = 0;
        GameUI.checkPointID = 0;
        m_checkCharTrial = false;
        RobotGameManager.isInRobotRoom = false;
        LobbyRobot.robotRoomCreating = false;
        m_guideFlag = 0;

		GameUI.deathCount = 0;
    }

    public override void InitTopBar() {
        base.InitTopBar();
    }

    /// <summary>
    /// Acts only on the event for the player's current character; if that character is no longer
    /// unlocked, the confirm button destroys the UI, saves, disconnects Photon, stops broadcasting
    /// and returns to character select.
    /// </summary>
    public void CheckCharTrial(int charId)
    {
        if (charId != GameUI.myCharID)
            return;

        if (!GameUI.unlockedChar[GameUI.myCharID])
        {
            PopupInfo.Instance.Show("角色失效", "角色已失效，请重新选择角色。",
                "uichar" + GameUI.getCharMapName(GameUI.myCharID), 1.3f, () =>
            {
                Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~");
                Common.PlayForcedSound("click");
                Destroy(GameUI.objUI);
                GameUI.saveRecord();
                PhotonNetwork.Disconnect();
                BroadcastService.Instance.StopBroadCasting();
                GameUI.setState(GameUI.ST_CHARSELECT);
            }, "确定", true);
        }
    }

	/// <summary>
	/// Runs only in the lobby state, so the status popup is never driven from other screens.
	/// </summary>
	public void FixedUpdate() {
        if (GameUI.state == GameUI.ST_LOBBY) {
            // The detailed Photon state's name is used as the localisation key.
            SetStatus(I2.Loc.ScriptLocalization.Get(""+PhotonNetwork.connectionStateDetailed));

			if (GameUI.isControllerControl) {
				int selectIndex_all = GetScrollButtonID (buttonList_all);
				if (selectIndex_all >= 0) {
					ScrollRect scroll = rect_roomRoot_all.gameObject.GetComponent<ScrollRect> ();
					// Maps the selected index to a scroll position; the 0.9 factor reaches the
					// bottom early, e.g. with 20 buttons index 19 gives 1 - 19/18, which is
					// negative and clamped to 0.
					scroll.verticalNormalizedPosition = 
						1 - (selectIndex_all * 1.0f / (buttonList_all.Length * 0.9f));
					if (scroll.verticalNormalizedPosition < 0)
						scroll.verticalNormalizedPosition = 0;
				}

				// When the local list is hidden, this returns before the local scroll is adjusted.
				if (!obj_roomRoot_local.activeSelf)
					return;

				int selectIndex_local = GetScrollButtonID (buttonList_local);
				if (selectIndex_local >= 0) {
					ScrollRect scroll = obj_roomRoot_local.GetComponent<ScrollRect> ();
					scroll.verticalNormalizedPosition = 
						1 - (selectIndex_local * 1.0f / (buttonList_local.Length * 0.9f));
					if (scroll.verticalNormalizedPosition < 0)
						scroll.verticalNormalizedPosition = 0;
				}
			}
        }

	}


	/// <summary>
	/// Loads the character sprite, fills the floor texts and starts the broadcast search; the
	/// all-rooms list and floor button stay hidden until the first SetRoomInMainThread reactivates
	/// them.
	/// </summary>
	public void Show() {
		base.Show ();
		img_char.sprite = Resources.Load ("uichar" + GameUI.getCharMapName(GameUI.myCharID), typeof(Sprite)) as Sprite;

		if (GameUI.floorSelectAll) {
			txt_selectFloor.text = I2.Loc.ScriptLocalization.Get("allFloor");
		} else {
			txt_selectFloor.text = string.Format (I2.Loc.ScriptLocalization.Get("floorDesc"), GameUI.curFloorData.floorId);
		}

		txt_unlockFloor.text = string.Format (I2.Loc.ScriptLocalization.Get("unlockFloorDesc"), DataManager.GetFloorRecordByType (TypeManager.FloorType.Floor_Multi).floorId);

		UpdateAllCountyIcons ();
		rect_roomRoot_all.gameObject.SetActive(false);
		rect_btnFloor.gameObject.SetActive (false);
		BroadcastService.Instance.StartSearchBroadCasting();
	}

	/// <summary>
	/// Only the localised JoinedLobby text counts as connected; any other state clears the status
	/// text and shows a small popup whose callback leaves through Invoke_Back.
	/// </summary>
	public void SetStatus(string str)
	{
		if (str.Equals (Utils.GetStringFromLanguage(ClientState.JoinedLobby.ToString ()))) {
			txt_status.text = str;
			PopupSmallInfo.Instance.Hide ();
		} else {
			txt_status.text = "";
			if (string.IsNullOrEmpty (str)) {
				str = "正在连接中";
			}

			// The popup is shown or hidden only when no overlay exists or the popup is already up,
			// so it does not cover another overlay.
			if (GameUI.objOverlay == null || PopupSmallInfo.Instance.showFlag) {
				if (GameUI.state == GameUI.ST_LOBBY) {
					PopupSmallInfo.Instance.Show (str, () => {
						Invoke_Back ();
					});
				} else {
					PopupSmallInfo.Instance.Hide ();
				}
			}
		}
		// Runs on every call, so the address label is refreshed each FixedUpdate while in the
		// lobby.
		transform.Find ("uiLobby/txtAdd").GetComponent<Text> ().text = Network.player.ipAddress;
	}
    /// <summary>
    /// 进入主线程调用
    /// 刷新房间列表显示
    /// </summary>
    public void SetRoom(RoomInfo[] localRooms, RoomInfo[] allRooms) {
        // Only stores the arrays and raises the flag; the UI is rebuilt later on the main thread,
        // and a newer call before then replaces the pending arrays.
        lock (this) {
            m_localRooms = localRooms;
            m_allRooms = allRooms;
            m_needRefesh = true;
        }
    }

    public override void Update() {
        base.Update();
        // menuLoad must be hidden first, so the trial check waits until loading ends and then runs
        // once.
        if (!m_checkCharTrial && !GameUI.GetInstance().menuLoad.showFlag)
        {
            m_checkCharTrial = true;
            CheckCharTrial(GameUI.myCharID);
        }

        UpdateMessageSetRoom();

        // The treasure-chest prompt appears only when connected to the lobby with no overlay and
        // no guide running, and clearing showBoxGuidePop first keeps it from reopening on the next
        // frame.
        if (PhotonNetwork.connectionStateDetailed == ClientState.JoinedLobby
            && GameUI.objOverlay == null
            && !GuideManager.guiding
            && GuideManager.showBoxGuidePop) {
            GuideManager.showBoxGuidePop = false;
            PopupConfirm.Instance.Show(
                "提示",
                "您在刚刚的游戏中获得了一个宝箱，\n是否立即前去打开？",
                string.Empty,
                1f,
                () => {
                    GameUI.setState(GameUI.ST_TITLE);
                },
                null,
                "前去",
                "稍等",
                false);
        }
    }

    // for main thread call SetRoom(multi-threads issue)
    public void UpdateMessageSetRoom() {
        // m_guideFlag becomes 1 inside a refresh that created robot rooms; this check runs before
        // the refresh below, so the multiplayer guide step 3 starts on the following frame and the
        // flag then stays -1.
        if (m_guideFlag == 1) {
            m_guideFlag = -1;
            if (!GuideManager.GetAllGuideFinish() && GuideManager.GetGuide(GuideManager.Guide_Chapter.Chapter_Multi) < 3) {
                GuideManager.Instance.StartGuideFromGuideID(GuideManager.Guide_Chapter.Chapter_Multi, 3); 
            }
        }
        lock (this) {
            if (m_needRefesh) {
                m_needRefesh = false;
                SetRoomInMainThread(m_localRooms, m_allRooms);
                // Clearing the pending arrays after use means a later refresh only happens after a
                // new SetRoom call.
                m_localRooms = null;
                m_allRooms = null;
            }
        }
    }

    public void SetRoomInMainThread(RoomInfo[] localRooms, RoomInfo[] allRooms) {

        // Robot rooms are worked out from Photon's current room list, not from the arrays passed
        // in.
        List<RobotRoom> robotRooms = LobbyRobot.GetRobotRoomSelected(LobbyRobot.CheckRobotRoomNeedCreate(PhotonNetwork.GetRoomList()));

        rect_roomRoot_all.gameObject.SetActive(true);
        rect_btnFloor.gameObject.SetActive(true);

        // With no LAN rooms the local section is hidden and the all-rooms list stretches to the
        // full height; otherwise its top anchor drops to the middle to make room.
        if (localRooms.Length == 0) {
            obj_roomRoot_local.SetActive(false);
            obj_localRoomTxt.SetActive(false);
            rect_roomRoot_all.anchorMax = new Vector2(1.0f, 1.0f);
            rect_roomRoot_all.offsetMax = Vector2.zero;
            rect_roomRoot_all.offsetMin = Vector2.zero;
        } else {
            obj_roomRoot_local.SetActive(true);
            obj_localRoomTxt.SetActive(true);
            rect_roomRoot_all.anchorMax = new Vector2(1.0f, 0.5f);
            rect_roomRoot_all.offsetMax = Vector2.zero;
            rect_roomRoot_all.offsetMin = Vector2.zero;
        }

		// Indices of the currently selected buttons are read before the old buttons are destroyed,
		// so focus can be put back on the same position.
		int selectIndex_all = GetScrollButtonID (buttonList_all);
		int selectIndex_local = GetScrollButtonID (buttonList_local);

		if (selectIndex_all >= 0) {
			// The index is clamped to the new room count, e.g. index 7 with 3 rooms becomes 2;
			// with 0 rooms it becomes -1 and nothing is reselected.
			if (selectIndex_all >= allRooms.Length) {
				selectIndex_all = allRooms.Length - 1;
			}
			GameUI.selectedButton = null;
		}
		if (selectIndex_local >= 0) {
			if (selectIndex_local >= localRooms.Length) {
				selectIndex_local = localRooms.Length - 1;
			}
			GameUI.selectedButton = null;
		}

        RemoveAllRoomButton();

        // Arrays are sized for every room, so rooms skipped below for "choosing" leave null
        // entries at the end; GetScrollButtonID never matches them because it needs a non-null
        // selection.
        buttonList_all = new GameObject[allRooms.Length + robotRooms.Count];

		buttonList_local = new GameObject[localRooms.Length];

        int buttonIndex_all = 0;

		int buttonIndex_local = 0;


        int count = 0;
        // Robot rooms fill the first slots of buttonList_all and regular online rooms follow, so
        // one index counts across both.
        foreach (RobotRoom r in robotRooms) {
            GameObject go = AddRobotRoomButton(r);
            go.name = "robotRoomItem" + count;
            if (buttonIndex_all == selectIndex_all) {
                GameUI.selectedButton = go.GetComponent<Selectable>();
            }
            buttonList_all[buttonIndex_all++] = go;
            count++;
        }
        foreach (RoomInfo roomInfo in allRooms) {
            // Rooms whose "map" property is "choosing" get no button.
            if (roomInfo.customProperties["map"].ToString() != "choosing") {
                GameObject go = AddRoomButton(false, roomInfo);
                if (buttonIndex_all == selectIndex_all) {
                    GameUI.selectedButton = go.GetComponent<Selectable>();
                }
                buttonList_all[buttonIndex_all++] = go;
            }
        }

		foreach (RoomInfo roomInfo in localRooms) {
            if (roomInfo.customProperties["map"].ToString() != "choosing") {
                GameObject go = AddRoomButton(true, roomInfo);
                if(buttonIndex_local == selectIndex_local) {
                    GameUI.selectedButton = go.GetComponent<Selectable>();
                }
                buttonList_local[buttonIndex_local++] = go;
            }
		}

        // for guide multi
        if (robotRooms.Count > 0 && m_guideFlag == 0) {
            m_guideFlag++;
        }
	}
		
	/// <summary>
	/// Returns the position of the EventSystem's selected object in the given array, or -1 when the
	/// array or selection is null or the selection is not in it.
	/// </summary>
	public int GetScrollButtonID(GameObject[] buttonList)
	{
		GameObject curOb = EventSystem.current.currentSelectedGameObject;
		if (buttonList != null && curOb != null) {
			for (int i = 0; i < buttonList.Length; i++) {
				if (buttonList [i] == curOb)
					return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the old buttons stay in the
	/// hierarchy until then.
	/// </summary>
	public void RemoveAllRoomButton() {
		foreach(Transform childTransform in trans_roomContent_all) {
			Destroy(childTransform.gameObject);
		}
		foreach(Transform childTransform in trans_roomContent_local) {
			Destroy(childTransform.gameObject);
		}
		
	}

    /// <summary>
    /// 增加一个房间选项
    /// </summary>
	GameObject AddRoomButton(bool localFlag, RoomInfo roomInfo)
	{

		Transform trans_content = localFlag ? trans_roomContent_local : trans_roomContent_all;

		GameObject roomButton = GameObject.Instantiate(joinRoomPrefab, trans_content);
        roomButton.transform.localScale = new Vector3(1, 1, 1);
        LobbyRoomItem item = roomButton.GetComponent<LobbyRoomItem>();
        item.Show(roomInfo, localFlag);
		return roomButton;
	}

    /// <summary>
    /// 增加一个机器人房间选项
    /// </summary>
    GameObject AddRobotRoomButton(RobotRoom robotRoomInfo) {
        Transform trans_content = trans_roomContent_all;
        GameObject roomButton = GameObject.Instantiate(joinRobotRoomPrefab, trans_content);
        roomButton.transform.localScale = new Vector3(1, 1, 1);
        LobbyRobotRoomItem item = roomButton.GetComponent<LobbyRobotRoomItem>();
        item.Show(robotRoomInfo);
        return roomButton;
    }

    /// <summary>
    /// Removes the text after the last underscore together with that underscore, then truncates;
    /// e.g. "host_42" becomes "host", and a name with no underscore becomes empty.
    /// </summary>
    public static string GetRoomName(string roomName)
    {
        string roomStr = roomName;
        string[] strs = roomStr.Split('_');
        int idLen = strs[strs.Length - 1].Length;
        roomStr = roomStr.Remove(roomStr.Length - idLen - 1, idLen + 1);
        if (roomStr.Length > PLAYER_NAME_MAX_CHAR_NUM)
        {
            roomStr = roomStr.Substring(0, PLAYER_NAME_MAX_CHAR_NUM);
        }
        return roomStr;
    }

    public void joinRoom(RoomInfo roomInfo)
    {
        GameUI.saveRecord();
        // A robot counts as one extra player: 4 players plus a robot is 5, which reaches
        // PLAYER_MAX_NUM and shows the room-full toast.
        bool robotExist = (int)roomInfo.customProperties["robotExist"] == 1;
        int player = roomInfo.playerCount + (robotExist ? 1 : 0);
        if (player < PLAYER_MAX_NUM)
        {
            PhotonNetwork.JoinRoom(roomInfo.name);
            // Only the broadcast receiver is stopped when a join is sent.
            BroadcastService.Instance.StopBroadCasting_Receiver();
        }
        else
        {
            PopupToast.Instance.Show("房间人数已满！", true, 80);
        }
    }
   
	public void CheckPlayerName()
	{
		// A random name is created and saved only when none is stored; either way the Photon name
		// is then cut to 16 characters.
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("playerName"))) {
			PhotonNetwork.playerName = GameUI.getRandomName ();
			PlayerPrefs.SetString ("playerName",PhotonNetwork.playerName);
			PlayerPrefs.Save ();
		} else {
			PhotonNetwork.playerName = PlayerPrefs.GetString ("playerName");
		}

        if (PhotonNetwork.playerName.Length > PLAYER_NAME_MAX_CHAR_NUM)
        {
            PhotonNetwork.playerName = PhotonNetwork.playerName.Substring(0, PLAYER_NAME_MAX_CHAR_NUM);
        }

		input_playerName.text = PhotonNetwork.playerName;
	}

	public void UpdateAllCountyIcons()
	{
	}
	/// <summary>
	/// Undimming adds 0.2 to the button's x and y scale on every call, while dimming resets the
	/// scale to 1 and greys the normal colour.
	/// </summary>
	public void UpdateCountryIcon(Button button, bool isDim)
	{
		ColorBlock colors = button.colors;
		if (!isDim) {
			colors.normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);//idleAlpha, dimAlpha, disAlpha
			button.transform.localScale = button.transform.localScale+ new Vector3(0.2f, 0.2f,0);
		} else {
			colors.normalColor = new Color(0.7f,0.7f,0.7f, 1.0f);
			button.transform.localScale = new Vector3(1,1,1);
		}
		button.colors = colors;
	}

	public void Invoke_RoomButton(RoomInfo roomInfo)
	{
		Common.PlayForcedSound ("click");

		// With no energy the purchase popup opens instead, and no join or password check happens.
		if (GameUI.myEnergy <= 0) {
			PopupPurchase_Energy.Instance.Show ();
			return;
		}

        roomRoomInfo = roomInfo;
        bool isLock = (int)roomInfo.customProperties["lockFlag"] == 1;
        // Locked rooms ask for a password unless TVFlag is set, in which case the join goes
        // straight through.
        if (isLock && !AndroidInfo.instance.TVFlag)
        {
			PopupFloorPass.Instance.Show(()=>
				{
                    string realPass = (string)roomInfo.customProperties["lockPass"];
					if(PopupFloorPass.Instance.CheckPass(realPass))
					{
						// The callback reads the room from roomRoomInfo, set above, through
						// Instance.
						MenuController_Lobby.Instance.joinRoom(MenuController_Lobby.Instance.roomRoomInfo);
					}
					else
					{
						PopupInfo.Instance.Show(
							Utils.GetStringFromLanguage("Desc_title_passWrong"),
							"请输入正确的密码！", 
							string.Empty, 1f, null, "确定", true
						);
					}
				});
        }
        else
            joinRoom(roomInfo);
    }

	public void Invoke_Back()
	{
		Common.PlayForcedSound ("click");
		GameUI.isMulti = false;
		// The UI is destroyed and the state changed before the Photon disconnect.
		Destroy(GameUI.objUI);
		GameUI.saveRecord ();
		GameUI.setState (GameUI.ST_TITLE);
		PhotonMenu.getInstance ().Disconnect ();
	}
	public void Invoke_Rename()
	{
		Common.PlayForcedSound ("click");
		GameUI.selectedButton = input_playerName.GetComponent<Selectable> ();
		input_playerName.Select ();
		input_playerName.ActivateInputField ();

		// Blocks focus changes while the name field is being edited; Invoke_RenameComplete clears
		// it.
		GameUI.isBlockFocusButton = true;
	}
	public void Invoke_RenameComplete()
	{
		Common.PlayForcedSound ("click");

		string newPlayerName = input_playerName.text;

		// Each listed word in the name is replaced by one asterisk per character, e.g. a
		// three-letter word becomes "***"; empty entries are ignored.
		foreach (string word in CsvDataManager.sensitiveStrDatas) {
			if (newPlayerName.Contains (word) && !word.Equals (string.Empty)) {
				Debug.Log ("包含敏感词汇:" + word + ",需要进行替换");
				int charNum = word.ToCharArray ().Length;
				string replaceStr = string.Empty;
				for(int i = 0;i < charNum;i++){
					replaceStr = replaceStr + "*";
				}
				newPlayerName = newPlayerName.Replace (word, replaceStr);
				Debug.Log (newPlayerName);
			}
		}

		input_playerName.text = newPlayerName;

		// The masked name is saved before CheckPlayerName reloads it, so the Photon name and input
		// field show the saved, truncated value.
		PlayerPrefs.SetString ("playerName", newPlayerName);
		PlayerPrefs.Save ();
		CheckPlayerName ();
		GameUI.saveRecord ();
		// After renaming, controller focus moves to the new-game button.
		GameUI.selectedButton = GameUI.objUI.transform.Find ("uiLobby/btnNewGame" ).GetComponent<Selectable> ();
		GameUI.isBlockFocusButton = false;
	}

	/// <summary>
	/// The four region handlers differ only in which PhotonMenu connect method they call.
	/// </summary>
	public void Invoke_PhotonUS()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectUS ();
	}
	public void Invoke_PhotonHK()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectHK ();
	}
	public void Invoke_PhotonJP()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectJP ();
	}
	public void Invoke_PhotonUK()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectUK ();
	}
	public void Invoke_PhotonNewGame()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().newGame ();
	}
	public void Invoke_SelectFloor()
	{
		Common.PlayForcedSound ("click");

        PopupFloorSelect_Lobby.Instance.Show(GameUI.MAX_FLOOR, 1, () =>
        {

        });
	}
	public void Invoke_NewGame()
	{
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().newGame ();
	}
	public void Invoke_Help()
	{
		Common.PlayForcedSound ("click");
		// Photon is disconnected before the help state is entered, and the event count is sent
		// afterwards.
		PhotonMenu.getInstance ().Disconnect ();
		GameUI.setState (GameUI.ST_HELPLobby);
		EventCollection.EventSend_Count(76);
	}
}
