using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game's global state and screen controller. It holds the player's record (what DataManager
/// does not keep under its own keys), the current state with its screen (objUI), the overlay, the
/// focused button and the frames of a run. setState brings up the screen of each state.
/// </summary>
public class GameUI : MonoBehaviour
{
	public class EndType
	{
		// The ending after stage 10 is story 1, the one after the last stage story 2.
		public const int EndGameVideo = 1;
		public const int EndGameTV = 2;
	}

	#region states
	public static int ST_LOGIN = (int)TypeManager.GameStateType.ST_LOGIN;
	public static int ST_TITLE = (int)TypeManager.GameStateType.ST_TITLE;
	public static int ST_STAGESELECT = (int)TypeManager.GameStateType.ST_STAGESELECT;
	public static int ST_CHARSELECT = (int)TypeManager.GameStateType.ST_CHARSELECT;
	public static int ST_PETSELECT = (int)TypeManager.GameStateType.ST_PETSELECT;
	public static int ST_TALENTSELECT = (int)TypeManager.GameStateType.ST_TALENTSELECT;
	public static int ST_BOXSELECT = (int)TypeManager.GameStateType.ST_BOXSELECT;
	public static int ST_LOBBY = (int)TypeManager.GameStateType.ST_LOBBY;
	public static int ST_FLYOUT = (int)TypeManager.GameStateType.ST_FLYOUT;
	public static int ST_READY = (int)TypeManager.GameStateType.ST_READY;
	public static int ST_GAME = (int)TypeManager.GameStateType.ST_GAME;
	public static int ST_GAMEOVER = (int)TypeManager.GameStateType.ST_GAMEOVER;
	public static int ST_STAGECLEAR = (int)TypeManager.GameStateType.ST_STAGECLEAR;
	public static int ST_END = (int)TypeManager.GameStateType.ST_END;
	public static int ST_DISCONNECTLOBBY = (int)TypeManager.GameStateType.ST_DISCONNECTLOBBY;
	public static int ST_LEAVEGAMEMULTI = (int)TypeManager.GameStateType.ST_LEAVEGAMEMULTI;
	public static int ST_OPTIONS = (int)TypeManager.GameStateType.ST_OPTIONS;
	public static int ST_SHOP = (int)TypeManager.GameStateType.ST_SHOP;
	public static int ST_HELP = (int)TypeManager.GameStateType.ST_HELP;
	public static int ST_QRCode = (int)TypeManager.GameStateType.ST_QRCode;
	public static int ST_RANKING = (int)TypeManager.GameStateType.ST_RANKING;
	public static int ST_COUNTRY = (int)TypeManager.GameStateType.ST_COUNTRY;
	// The lobby's help page has no GameStateType; it takes the number after the enum's last.
	public static int ST_HELPLobby = (int)TypeManager.GameStateType.ST_MULTI + 1;
	#endregion

	// Frames the hero's fly-out and the run's count-in last before the next state.
	private const int FLYOUT_FRAMES = 60;
	private const int READY_FRAMES = 90;
	// Coins a watched reward video gives.
	private const int REWARD_AD_COINS = 100;

	public static bool exportProFlag = true;
	public static bool debugFlag = false;

	public static int MAX_CHAR_ID = 8;
	public static int MAX_PET_ID = 20;
	// Multiplayer floors run 0..MAX_FLOOR; floor record ids reach MAX_FLOOR + 2.
	public static int MAX_FLOOR = 5;
	public static int maxEnergy = 10;
	public static int maxLevel = 30;

	public static int state;
	public static int lastState;
	public static int stateFrame;
	public static GameObject objUI;
	public static GameObject objBG;
	public static GameObject objOverlay;
	public static Selectable selectedButton;
	public static Selectable backSelectedButton;
	public static bool isBlockFocusButton;
	public static bool isControllerControl;
	public static int blockButtonCount;

	#region record
	public static int myCoin;
	public static int myEnergy;
	public static int myContinue;
	public static int myRespawn;
	public static int myHeart;
	public static int myClear;
	public static int myPowUp;
	public static int energyUnCostDay;
	public static bool energyUnCostAlways;
	public static bool[] unlockedChar = new bool[MAX_CHAR_ID];
	public static bool[] unlockedPet = new bool[MAX_PET_ID];
	public static int[] unlockedStage = new int[MAX_FLOOR + 3];
	public static int[,] stat = new int[MAX_CHAR_ID, 3];
	public static int myCharID;
	public static int mySkinID;
	public static int selectedCharID;
	public static int[] myPetID = { -1, -1 };
	public static int petSlotID;
	public static int playerLevel = 1;
	public static float playerXP;
	public static int qualityLevel = 1;
	public static bool hasSound = true;
	public static bool hasMusic = true;
	public static float controlDirX = 1;
	public static float sensitivity = 1;
	public static string myCountry = string.Empty;
	public static bool purchaseGift1;
	public static bool purchaseGift2;
	public static bool purchaseGift3;
	public static bool purchaseGift4;
	public static bool upgradePackBuyFlag;
	public static bool isFullUnlock;
	#endregion

	#region run
	public static FloorData curFloorData;
	public static int mapID = 1;
	public static int difficulty;
	public static float curDifficulty;
	public static float secondDifficulty = 1;
	public static float aiHPRatio = 1;
	public static float aiDamageRatio = 1;
	public static float aiBulletSpeedRatio = 1;
	public static float bossHPRatio = 1;
	public static bool isMulti;
	public static bool isPaused;
	public static int coinsInStage;
	public static int coinCollectCount;
	public static float damageTotal;
	public static float hpTotal;
	public static int deathCount;
	public static int continueCount;
	public static int checkPointID;
	public static int returnCheckPointCount;
	public static int powerLv;
	public static int myAmmo;
	public static int myRank;
	public static int myRating;
	public static int sendSpawnFrame;
	public static int endId;
	public static string msgBoxStatus = string.Empty;
	public static List<Enemy> bossList = new List<Enemy>();
	private static List<Enemy> midBossList = new List<Enemy>();
	public static GameObject camBound;
	public static int[] weaponLevel = new int[10];
	public static Vector2 dragVel;
	#endregion

	#region screens and offers
	public static int storePage = 1;
	public static string purchaseName = string.Empty;
	public static bool energyFlag;
	public static bool energyPurchaseFlag;
	public static bool reviveFlag;
	public static bool showPopup_title;
	public static bool floorSelectAll;
	public static bool lockFloorFlag;
	public static string lockFloorPass = string.Empty;
	public static float targetUICamPos;
	public static float uiMorphSpeed;
	#endregion

	public MenuLoad menuLoad;
	public GameObject objPhotonMenu;
	public bool paySuccessFlag = false;
	public bool regularFlag = true;
	// A scene setting of the channel's build: true hides purchases behind the contact prompt.
	public bool hidePurchase = false;

	public static GameUI Ins;

	public static GameUI GetInstance()
	{
		return Ins;
	}

	void Awake()
	{
		Ins = this;
	}

	void Start()
	{
		// DataManager has loaded the tables and the record by now. A TV box shows the QR screen first.
		if (AndroidInfo.instance.TVFlag)
			setState(ST_QRCode);
		else
			setState(ST_TITLE);
	}

	void Update()
	{
		if (blockButtonCount > 0)
			blockButtonCount--;
	}

	void FixedUpdate()
	{
		// Actions see the frame count before this step; a state entered here starts again from 0.
		int frame = stateFrame++;
		if (state == ST_FLYOUT)
		{
			if (frame == FLYOUT_FRAMES)
			{
				if (isMulti)
				{
					setState(ST_LOBBY);
				}
				else
				{
					returnCheckPointCount = 0;
					coinsInStage = 0;
					deathCount = 0;
					setState(ST_READY);
					SetShowLoading(true);
				}
			}
		}
		else if (state == ST_READY)
		{
			if (frame == READY_FRAMES)
			{
				setState(ST_GAME);
				SetShowLoading(false);
				menuLoad.SetToHide(true, false);
			}
		}
		else if (state == ST_GAME)
		{
			UpdateBossBar("midBossBar", midBossList);
			if (UpdateBossBar("bossBar", bossList))
			{
				bossList.Clear();
				setState(ST_STAGECLEAR);
			}
			else if (!isMulti)
			{
				CheckContinue();
			}
		}
		else if (state == ST_STAGECLEAR)
		{
			if (frame == 120)
			{
				Evt<TypeManager.TaskType>.Dispatch(Utils.EVT_TASK_CHECK_FINISH, TypeManager.TaskType.Task_PassLevel);
				GameResult.UnlockStageAndFloor();
			}
			else if (frame == 541)
				GameResult.StageSuccess();
		}
	}

	#region state
	public static void setState(int newState)
	{
		lastState = state;
		state = newState;
		stateFrame = 0;
		// The fly-out plays on the hero screen, and a run's later states on its HUD.
		if (newState == ST_FLYOUT || newState == ST_GAME || newState == ST_GAMEOVER || newState == ST_STAGECLEAR)
			return;

		if (objUI)
			Destroy(objUI);
		// A run's or an ending's room goes with its screen: its objects act only there.
		MapManager.removeRooms();
		if (newState == ST_TITLE)
			ShowScreen<MenuController_Title>("uiTitle", ST_TITLE, true);
		else if (newState == ST_STAGESELECT)
			ShowScreen<MenuController_Stage>("uiStage", ST_STAGESELECT, true);
		else if (newState == ST_CHARSELECT)
			ShowScreen<MenuController_Char>("uiChar", ST_CHARSELECT, true);
		else if (newState == ST_PETSELECT)
			ShowScreen<MenuController_Pet>("uiPet", ST_PETSELECT, true);
		else if (newState == ST_TALENTSELECT)
			ShowScreen<MenuController_Talent>("uiTalent", ST_TALENTSELECT, true);
		else if (newState == ST_BOXSELECT)
			ShowScreen<MenuController_Box>("uiBox", ST_BOXSELECT, true);
		else if (newState == ST_LOBBY)
		{
			ShowScreen<MenuController_Lobby>("uiLobby", ST_LOBBY, true);
			MenuController_Lobby.Instance.CheckPlayerName();
			MenuController_Lobby.Instance.Show();
		}
		else if (newState == ST_SHOP)
			ShowScreen<MenuController_Store>("uiStore", ST_SHOP, true);
		else if (newState == ST_OPTIONS)
			ShowScreen<MenuController_Options>("uiOptions", ST_OPTIONS, false);
		else if (newState == ST_QRCode)
			ShowScreen<QRCodeController>("uiQRCode", ST_QRCode, false);
		else if (newState == ST_READY)
		{
			// A new stage: its own room, its difficulty, no bosses yet, nobody waiting for a continue.
			curDifficulty = curFloorData.difficulty;
			bossList.Clear();
			midBossList.Clear();
			msgBoxStatus = string.Empty;
			damageTotal = 0;
			hpTotal = 0;
			coinCollectCount = 0;
			MenuController_Game.ResetDefaultWeaponAmmo();
			// The stage loads under the mask, lifted when the run starts.
			GetInstance().menuLoad.SetToShow(true, true);
			ShowScreen<MenuController_Game>("uiGame", ST_GAME, false);
		}
		else
		{
			ShowScreen<UICanvases>(ScreenName(newState), newState, false);
			GetInstance().menuLoad.SetToHide(true, false);
			if (newState == ST_END)
			{
				// The ending plays in its own room.
				MapManager.rootRoom = (GameObject)Instantiate(Resources.Load("end" + endId));
			}
		}
	}

	static string ScreenName(int st)
	{
		if (st == ST_LOGIN) return "uiLogin";
		if (st == ST_END) return "uiEnd";
		if (st == ST_DISCONNECTLOBBY) return "uiDisconnectLobby";
		if (st == ST_LEAVEGAMEMULTI) return "uiLeaveGameMulti";
		if (st == ST_HELP) return "uiHelp";
		if (st == ST_HELPLobby) return "uiHelpLobby";
		if (st == ST_RANKING) return "uiRanking";
		if (st == ST_COUNTRY) return "uiCountry";
		return "ui" + st;
	}

	/// <summary>
	/// Brings up the screen prefab with its controller. A menu screen's prefab carries the state it
	/// belongs to and whether it shows the top bar.
	/// </summary>
	static void ShowScreen<T>(string prefabName, int screenState, bool topBar) where T : Component
	{
		objUI = (GameObject)Instantiate(Resources.Load(prefabName));
		MenuAbstract menu = objUI.GetComponent<T>() as MenuAbstract;
		if (menu)
		{
			menu.defaultState = screenState;
			menu.showTopBar = topBar;
			menu.isMenuLoadSetToHide = screenState != ST_GAME;
		}
	}

	public void SetShowLoading(bool show)
	{
		// The loading label on the fade mask while a stage is being set up.
		menuLoad.transform.Find("txtLoading").gameObject.SetActive(show);
	}
	#endregion

	#region run
	/// <summary>
	/// Shows the bar of the living bosses in the list and their share of HP left. True once bosses
	/// were set and all of them are down.
	/// </summary>
	bool UpdateBossBar(string barName, List<Enemy> list)
	{
		if (list.Count == 0)
			return false;
		float hp = 0;
		float maxHP = 0;
		foreach (Enemy e in list)
		{
			// A boss that walked off, removed alive, still stands between the run and its clear.
			if (e.hp > 0)
			{
				hp += e.hp;
				maxHP += e.maxHP;
			}
		}
		Transform bar = objUI.transform.Find(barName);
		bar.gameObject.SetActive(hp > 0);
		if (hp > 0)
			bar.Find("imgHP").GetComponent<Image>().fillAmount = hp / maxHP;
		return hp <= 0;
	}

	static void ShowBossBar(string barName, string bossName)
	{
		Transform bar = objUI.transform.Find(barName);
		bar.gameObject.SetActive(true);
		bar.Find("txtName").GetComponent<Text>().text = bossName;
	}

	public static void setBoss(Enemy e, string bossName)
	{
		bossList.Add(e);
		ShowBossBar("bossBar", bossName);
	}

	public static void setMidBoss(Enemy e, string bossName)
	{
		midBossList.Add(e);
		ShowBossBar("midBossBar", bossName);
	}

	/// <summary>
	/// A fallen hero leaves a respawn token. Alone, the run stops and offers a continue; the answer
	/// in msgBoxStatus revives the hero from the token or leaves the stage.
	/// </summary>
	void CheckContinue()
	{
		Pickup token = null;
		foreach (DictionaryEntry de in MapManager.objectMap)
		{
			// A token already used stays a few frames while it is removed.
			if (de.Key.ToString().Contains("respawn") && ((Pickup)de.Value).targetID == Common.getMyPlayerID() && ((Pickup)de.Value).state != Pickup.ST_REMOVE)
				token = (Pickup)de.Value;
		}
		if (msgBoxStatus == string.Empty && token)
		{
			deathCount++;
			msgBoxStatus = "wait";
			Time.timeScale = 0;
			PopupContinue.Instance.Show();
		}
		else if (msgBoxStatus == "continue")
		{
			msgBoxStatus = string.Empty;
			if (token)
			{
				token.doRespawn();
				token.setState(Pickup.ST_REMOVE);
			}
		}
		else if (msgBoxStatus == "dontContinue")
		{
			msgBoxStatus = string.Empty;
			GameResult.LeaveGame();
		}
	}

	public static void SpawnItem(InfoType.ItemType itemType)
	{
		string itemName = "pickup";
		if (itemType == InfoType.ItemType.Item_heart)
			itemName += "heart";
		else if (itemType == InfoType.ItemType.Item_clear)
			itemName += "clear";
		else if (itemType == InfoType.ItemType.Item_powup)
			itemName += "powup";
		// The item drops where the hero is, and is picked up at once.
		Player player = Player.GetMyPlayer();
		GameObject g = Instantiate(Resources.Load<GameObject>(itemName), player.pos, Quaternion.identity);
		g.name = itemName;
		g.transform.parent = MapManager.rootRoom.transform;
		g.GetComponent<Pickup>().pos = player.pos;
	}

	public static int getPlayerCount()
	{
		if (!isMulti || PhotonNetwork.room == null)
			return 1;
		return PhotonNetwork.room.playerCount + (RobotGameManager.robotExist ? 1 : 0);
	}

	public int getMaxAmmo(int charID)
	{
		// The ammo stat is the number of supers the hero can hold.
		return stat[charID, 2];
	}

	public static int getMaxCharXP(int level)
	{
		return 100 * level;
	}

	public static void addXPChar(int charID, int xp)
	{
		if (playerLevel >= maxLevel)
			return;
		playerXP += xp;
		while (playerLevel < maxLevel && playerXP >= getMaxCharXP(playerLevel))
		{
			playerXP -= getMaxCharXP(playerLevel);
			playerLevel++;
			EventCollection.PlayerLevelEvent(playerLevel);
			PopupAchievement.UpdateAchievementTo(TypeManager.AchievementType.Achieve_PlayerLevel, playerLevel);
		}
		if (playerLevel >= maxLevel)
			playerXP = 0;
		saveRecord();
	}
	#endregion

	#region tables
	static CharData GetCharData(int charID)
	{
		return CsvDataManager.charDatas.Find(o => o.charId == charID);
	}

	static PetData GetPetData(int petID)
	{
		return CsvDataManager.petDatas.Find(o => o.id == petID);
	}

	public static string getCharName(int charID)
	{
		return GetCharData(charID).name;
	}

	public static int getCharPrice(int charID)
	{
		return GetCharData(charID).price;
	}

	public static string getCharMapName(int charID)
	{
		// The hero's picture is "uichar" + this name, the picture its list item shows.
		return GetCharData(charID).uiName.Replace("uichar", string.Empty);
	}

	public static string getCharShortDescription(int charID)
	{
		return Utils.GetStringFromLanguage("Desc_" + GetCharData(charID).nameLanguageKey);
	}

	public static string getSuperName(int charID)
	{
		return Utils.GetStringFromLanguage("Super_" + GetCharData(charID).nameLanguageKey);
	}

	public static int getUpgradePrice(int charID, int statType)
	{
		// Each level of a stat costs 200 coins more than the one before.
		return 200 * Mathf.Max(1, stat[charID, statType]);
	}

	public static string getPetName(int petID)
	{
		return GetPetData(petID).nameDisplay;
	}

	public static int getPetPrice(int petID)
	{
		return GetPetData(petID).costCoins;
	}

	public static string getPetPngName(int petID)
	{
		return GetPetData(petID).uiImageFilePath;
	}

	public static string getPetShortDescription(int petID)
	{
		return string.Format(Utils.GetStringFromLanguage("Format_pet_weaponDesc"), GetPetData(petID).weaponDisplay);
	}

	public static string getMapName(string mapKey)
	{
		return Utils.GetStringFromLanguage(mapKey);
	}

	public static string getMapName(int mapID)
	{
		return getMapName("map" + mapID);
	}

	public static string getMapDescription(int mapID)
	{
		return Utils.GetStringFromLanguage("map" + mapID + "desc");
	}

	public static void SetCurFloorData(FloorData floorData)
	{
		curFloorData = floorData;
	}

	public static void SetCurFloorData(TypeManager.FloorType floorType, int floorId)
	{
		curFloorData = CsvDataManager.floorDatasByType[floorType].Find(o => o.floorId == floorId);
	}

	public static void updateUnlockChar()
	{
		isFullUnlock = true;
		for (int i = 0; i < MAX_CHAR_ID; i++)
		{
			if (!unlockedChar[i])
				isFullUnlock = false;
		}
	}

	public static void updateUnlockPet()
	{
		// An unlocked pet is at least level 1, and its skills count from then on.
		foreach (PetData petData in CsvDataManager.petDatas)
		{
			if (unlockedPet[petData.id] && DataManager.pet_Levels[petData.id] < 1)
				DataManager.PetUpgrade(petData.id, 1);
		}
	}

	public static void updateParam()
	{
		saveRecord();
		if (state == ST_CHARSELECT)
			MenuController_Char.Instance.UpdateCharLv();
	}
	#endregion

	#region record
	public static void loadRecord()
	{
		myCoin = PlayerPrefs.GetInt("myCoin", 0);
		myEnergy = PlayerPrefs.GetInt("myEnergy", maxEnergy);
		myContinue = PlayerPrefs.GetInt("myContinue", 0);
		myRespawn = PlayerPrefs.GetInt("myRespawn", 0);
		energyUnCostDay = PlayerPrefs.GetInt("energyUnCostDay", 0);
		energyUnCostAlways = PlayerPrefs.GetInt("energyUnCostAlways", 0) == 1;
		myHeart = PlayerPrefs.GetInt("myHeart", 0);
		myClear = PlayerPrefs.GetInt("myClear", 0);
		myPowUp = PlayerPrefs.GetInt("myPowUp", 0);

		// The first hero of the table is owned from the start, with its default stats.
		CharData firstChar = CsvDataManager.charDatas[0];
		for (int i = 0; i < MAX_CHAR_ID; i++)
		{
			bool first = i == firstChar.charId;
			unlockedChar[i] = PlayerPrefs.GetInt("unlockedChar" + i, first ? 1 : 0) == 1;
			stat[i, 0] = PlayerPrefs.GetInt("stat" + i + "_0", first ? firstChar.healthDefault : 0);
			stat[i, 1] = PlayerPrefs.GetInt("stat" + i + "_1", first ? firstChar.weaponDefault : 0);
			stat[i, 2] = PlayerPrefs.GetInt("stat" + i + "_2", first ? firstChar.ammoDefault : 0);
		}
		updateUnlockChar();
		for (int i = 0; i < MAX_PET_ID; i++)
		{
			unlockedPet[i] = PlayerPrefs.GetInt("unlockedPet" + i, 0) == 1;
		}

		// Stage 1 of the first floor of each kind is open from the start.
		int floorCount = MAX_FLOOR + 3;
		foreach (FloorData fd in CsvDataManager.floorDatas)
			floorCount = Mathf.Max(floorCount, fd.id + 1);
		unlockedStage = new int[floorCount];
		List<int> firstFloors = new List<int>();
		foreach (List<FloorData> floors in CsvDataManager.floorDatasByType.Values)
			firstFloors.Add(floors[0].id);
		for (int i = 0; i < floorCount; i++)
		{
			unlockedStage[i] = PlayerPrefs.GetInt(Utils.DATA_UNLOCK_STAGE + i, firstFloors.Contains(i) ? 1 : 0);
		}

		myCharID = PlayerPrefs.GetInt("myCharID", firstChar.charId);
		mySkinID = PlayerPrefs.GetInt("mySkinID", myCharID);
		selectedCharID = myCharID;
		myPetID[0] = PlayerPrefs.GetInt("myPetID0", -1);
		myPetID[1] = PlayerPrefs.GetInt("myPetID1", -1);
		playerLevel = PlayerPrefs.GetInt("playerLevel", 1);
		playerXP = float.Parse(PlayerPrefs.GetString("playerXP", "0"), CultureInfo.InvariantCulture);

		qualityLevel = PlayerPrefs.GetInt("qualityLevel", 1);
		hasSound = PlayerPrefs.GetInt("hasSound", 1) == 1;
		hasMusic = PlayerPrefs.GetInt("hasMusic", 1) == 1;
		controlDirX = PlayerPrefs.GetInt("controlDirX", 1);
		sensitivity = float.Parse(PlayerPrefs.GetString("sensitivity", "1"), CultureInfo.InvariantCulture);
		myCountry = PlayerPrefs.GetString("myCountry", string.Empty);

		// Gifts and the upgrade pack are kept as DataManager's purchase flags.
		purchaseGift1 = DataManager.GetPurchaseFlag("toonshooters2gift1");
		purchaseGift2 = DataManager.GetPurchaseFlag("toonshooters2gift2");
		purchaseGift3 = DataManager.GetPurchaseFlag("toonshooters2gift3");
		purchaseGift4 = DataManager.GetPurchaseFlag("toonshooters2gift4");
		upgradePackBuyFlag = DataManager.GetPurchaseFlag("toonshooters2upgradepack");
	}

	/// <summary>
	/// Writes the record under the keys loadRecord reads. Heroes and their stats are written by
	/// DataManager when bought or upgraded, so a hero on trial never reaches the record.
	/// </summary>
	public static void saveRecord()
	{
		PlayerPrefs.SetInt("myCoin", myCoin);
		PlayerPrefs.SetInt("myEnergy", myEnergy);
		PlayerPrefs.SetInt("myContinue", myContinue);
		PlayerPrefs.SetInt("myRespawn", myRespawn);
		PlayerPrefs.SetInt("energyUnCostDay", energyUnCostDay);
		PlayerPrefs.SetInt("energyUnCostAlways", energyUnCostAlways ? 1 : 0);
		PlayerPrefs.SetInt("myHeart", myHeart);
		PlayerPrefs.SetInt("myClear", myClear);
		PlayerPrefs.SetInt("myPowUp", myPowUp);
		for (int i = 0; i < MAX_PET_ID; i++)
		{
			PlayerPrefs.SetInt("unlockedPet" + i, unlockedPet[i] ? 1 : 0);
		}
		for (int i = 0; i < unlockedStage.Length; i++)
		{
			PlayerPrefs.SetInt(Utils.DATA_UNLOCK_STAGE + i, unlockedStage[i]);
		}
		PlayerPrefs.SetInt("myCharID", myCharID);
		PlayerPrefs.SetInt("mySkinID", mySkinID);
		PlayerPrefs.SetInt("myPetID0", myPetID[0]);
		PlayerPrefs.SetInt("myPetID1", myPetID[1]);
		PlayerPrefs.SetInt("playerLevel", playerLevel);
		PlayerPrefs.SetString("playerXP", playerXP.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("qualityLevel", qualityLevel);
		PlayerPrefs.SetInt("hasSound", hasSound ? 1 : 0);
		PlayerPrefs.SetInt("hasMusic", hasMusic ? 1 : 0);
		PlayerPrefs.SetInt("controlDirX", (int)controlDirX);
		PlayerPrefs.SetString("sensitivity", sensitivity.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetString("myCountry", myCountry);
		if (purchaseGift1) DataManager.SavePurchaseFlag("toonshooters2gift1");
		if (purchaseGift2) DataManager.SavePurchaseFlag("toonshooters2gift2");
		if (purchaseGift3) DataManager.SavePurchaseFlag("toonshooters2gift3");
		if (purchaseGift4) DataManager.SavePurchaseFlag("toonshooters2gift4");
		if (upgradePackBuyFlag) DataManager.SavePurchaseFlag("toonshooters2upgradepack");
		PlayerPrefs.Save();
	}
	#endregion

	#region overlay and focus
	/// <summary>
	/// Shows a copy of the popup over the screen, focused on its button named btnName. Only one
	/// overlay is up at a time.
	/// </summary>
	public static void setOverlay(GameObject popup, string btnName)
	{
		removeOverlay();
		objOverlay = Instantiate(popup, popup.transform.parent);
		objOverlay.name = popup.name;
		objOverlay.SetActive(true);
		if (!string.IsNullOrEmpty(btnName))
		{
			selectedButton = objOverlay.transform.Find(btnName).GetComponent<Selectable>();
			focusSelectedButton();
		}
	}

	/// <summary>
	/// Closes the overlay: a popup of the scene hides itself, a copy made by setOverlay is removed.
	/// </summary>
	public static void removeOverlay()
	{
		if (objOverlay)
		{
			Popup popup = objOverlay.GetComponentInParent<Popup>();
			if (popup)
				popup.Hide();
			else
				Destroy(objOverlay);
		}
		objOverlay = null;
	}

	public static void focusSelectedButton()
	{
		if (!isBlockFocusButton && selectedButton)
			selectedButton.Select();
	}

	public static bool getButtonDownAny(string buttonName)
	{
		// No controller is attached, so no button is ever down.
		return false;
	}

	public static void doDisableABXY()
	{
		UICanvases.isPressA = false;
		UICanvases.isPressB = false;
		UICanvases.isPressX = false;
		UICanvases.isPressY = false;
	}

	public static void showGamePurchaseDialog(string productName, string titleKey, string descKey, string imageName)
	{
		purchaseName = productName;
		setOverlay(objUI.transform.Find("popupGamePurchase").gameObject, "popupPurchase/btnPurchaseYes");
		Transform pop = objOverlay.transform.Find("popupPurchase");
		pop.Find("txtTitle").GetComponent<Text>().text = Utils.GetStringFromLanguage(titleKey);
		pop.Find("txtDesc").GetComponent<Text>().text = Utils.GetStringFromLanguage(descKey);
		pop.Find("imgItem").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(imageName);
		pop.Find("txtPrice").GetComponent<Text>().text = "￥" + PurchaseManager.Instance.GeTProduct(productName).price;
	}
	#endregion

	#region ads and services
	public static void showContinueAd()
	{
		// A watched video grants the continue the run is waiting for.
		PurchaseManager.Instance.WatchAd("0", delegate
		{
			continueCount++;
			msgBoxStatus = "continue";
			Time.timeScale = 1;
		}, delegate { });
	}

	public static void showEarnContinueAd()
	{
		PurchaseManager.Instance.WatchAd("0", delegate
		{
			DataManager.UpdateContinues(1);
		}, delegate { });
	}

	public static void showRewardAd()
	{
		PurchaseManager.Instance.WatchAd("0", delegate
		{
			DataManager.UpdateCoins(REWARD_AD_COINS);
		}, delegate { });
	}

	public static void doRate()
	{
		CustomLog("doRate");
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}

	public static void incrementAchievement(string achievementId, int steps)
	{
		Prime31.PlayGameServices.incrementAchievement(achievementId, steps);
	}

	public static void CustomLog(string str)
	{
		Debug.Log(str);
	}

	public static string getRandomName()
	{
		return "Player" + Random.Range(1000, 10000);
	}
	#endregion
}
