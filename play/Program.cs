// The start: stands in for the Unity player. It lays out the first scene's objects (as blank
// placeholders carrying their components), runs frames, hands on the player's taps and prints
// the screen as text. Commands, one a line: tap Type.Method [args] | click name | type name text | pause | remote player floor map [code] [lan] | wait N | put name Type x y [field=value…] | show | quit
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public const int SettleFrames = 60;

	static readonly Type[] Managers = {
		typeof(AndroidInfo), typeof(DataManager), typeof(TimeServer), typeof(TimeManager), typeof(Common), typeof(MapManager),
		typeof(MyCamera), typeof(PurchaseManager), typeof(PhotonMenu), typeof(BroadcastService), typeof(GameUI),
	};

	static readonly Type[] UiParts = {
		typeof(TopBarController), typeof(TaskController), typeof(GuideManager), typeof(UICanvases),
		typeof(PopupAbout), typeof(PopupAchievement), typeof(PopupConfirm), typeof(PopupContinue), typeof(PopupDailyReward),
		typeof(PopupFloorPass), typeof(PopupFloorSelect_Lobby), typeof(PopupFloorSelect), typeof(PopupGetFragment),
		typeof(PopupGift_Shenyuan), typeof(PopupGift_Shouchong), typeof(PopupGift_UpgradePack), typeof(PopupInfo),
		typeof(PopupInfo_halfOff), typeof(PopupInfo_reward), typeof(PopupPauseGame), typeof(PopupPurchase_ContinueInGame),
		typeof(PopupPurchase_Energy), typeof(PopupPurchase_EnergyInGame), typeof(PopupPurchase_OneKeyUpgrade), typeof(PopupQQ),
		typeof(PopupQuitGame), typeof(PopupRedeem), typeof(PopupSmallInfo), typeof(PopupToast),
	};

	/// <summary>Creates the first scene's objects and runs the first frames, as the player does on start.</summary>
	public static void Boot()
	{
		TimeServer.configPath = TimeService.Start();
		StubPlayer.Placeholder("EventSystem").AddComponent<EventSystem>();
		foreach (Type t in Managers)
		{
			GameObject go = StubPlayer.Placeholder(t.Name);
			go.AddComponent(t);
			if (t == typeof(BroadcastService))
				go.GetComponent<BroadcastService>().broadcastAddress = "127.255.255.255";
			// A scene setting of the channel's build: purchases hidden behind the contact prompt.
			if (t == typeof(GameUI))
				go.GetComponent<GameUI>().hidePurchase = Environment.GetEnvironmentVariable("HIDE_PURCHASE") == "1";
		}
		// Prefab data: the title's ad button with its weighted rewards, and its contact button.
		Transform title = Resources.Load<GameObject>("uiTitle").transform;
		title.Find("btnWatchAd").gameObject.AddComponent<WatchAd_uiTitle>().rewardDatas = new List<AdvertRewardData> {
			new AdvertRewardData { rewardType = TypeManager.ItemType.Item_Coin, rewardCount = 500, probability = 0.6f },
			new AdvertRewardData { rewardType = TypeManager.ItemType.Item_Energy, rewardCount = 2, probability = 0.3f },
			new AdvertRewardData { rewardType = TypeManager.ItemType.Item_Continue, rewardCount = 1, probability = 0.1f } };
		title.Find("btnOfficialQQ").gameObject.AddComponent<ButtonOfficialQQ>();
		// The heroes' and the dropped items' prefabs carry their trigger boxes.
		foreach (GameObject hero in MapManager.GetInstance().charList)
			hero.AddComponent<BoxCollider>().isTrigger = true;
		foreach (string item in new[] { "itemcoin1", "itemrespawn", "pickupheart", "pickupclear", "pickuppowup" })
			((GameObject)Resources.Load(item)).AddComponent<SphereCollider>().isTrigger = true;
		// The bot's AI (its player set when the bot comes in), whose sensing area is a trigger box around the bot, and its steering.
		GameObject area = new GameObject("robotAI_detect");
		area.transform.SetParent(new GameObject("RobotAI").transform);
		area.AddComponent<BoxCollider>().size = new Vector3(20, 20, 20);
		area.GetComponent<BoxCollider>().isTrigger = true;
		area.transform.parent.gameObject.AddComponent<RobotAI>().robotAI_detect = area.AddComponent<RobotAI_Detect>();
		area.transform.parent.GetComponent<RobotAI>().robotAI_trigger = area.transform.parent.gameObject.AddComponent<RobotAI_Trigger>();
		GameObject uiRoot = StubPlayer.Placeholder("UIRoot");
		foreach (Type t in UiParts)
		{
			GameObject go = StubPlayer.Placeholder(t.Name);
			go.transform.SetParent(uiRoot.transform);
			Component c = go.AddComponent(t);
			// In the scene a popup's (or the guide's) parts sit under its root, which starts hidden; the top bar's under its root.
			if (c is Popup || c is GuideManager || c is TopBarController)
			{
				Transform root = c is Popup ? ((Popup)c).popupRoot.transform : c is GuideManager ? ((GuideManager)c).guideRoot.transform : ((TopBarController)c).root.transform;
				for (int i = go.transform.childCount - 1; i >= 0; i--)
					if (go.transform.GetChild(i) != root)
						go.transform.GetChild(i).SetParent(root);
				root.gameObject.SetActive(c is TopBarController);
				if (c is GuideManager)
					((GuideManager)c).guideDescTypeRoot.SetParent(((GuideManager)c).guideDescRoot.transform);
			}
			// The quest panel's slots and buttons sit under its two roots.
			if (c is TaskController)
			{
				TaskController tc = (TaskController)c;
				foreach (Component part in new Component[] { tc.taskItem1, tc.taskItem2, tc.taskRefresh, tc.closeBtn, tc.continueBtn })
					part.transform.SetParent(tc.taskRoot.transform);
				tc.yesBtn_info.transform.SetParent(tc.noMoneyInfoRoot.transform);
				// A slot shows its quest's parts under objTask, its countdown under objCountDown.
				foreach (TaskItem slot in new[] { tc.taskItem1, tc.taskItem2, tc.taskRefresh })
				{
					foreach (Component part in new Component[] { slot.txtTaskDesc, slot.rewardRoot, slot.txtRewardCount, slot.btnRefresh, slot.txtRefreshCost })
						part.transform.SetParent(slot.objTask.transform);
					slot.txtCountDown.transform.SetParent(slot.objCountDown.transform);
				}
			}
		}
		// Prefab data: the guide's triggers sit on the title and chest screens.
		((GameObject)Resources.Load("uiTitle")).transform.Find("guideTrigger").gameObject.AddComponent<GuideTirgger_Talent>();
		((GameObject)Resources.Load("uiBox")).transform.Find("guideTrigger").gameObject.AddComponent<GuideTrigger_Box>();
		// Prefab data: the run's screen carries its task counters; an ending's room, its camera, the five it moves and the parts it finds.
		Resources.Load<GameObject>("uiGame").AddComponent<Game_TaskUI>();
		for (int end = 1; end <= 2; end++)
		{
			GameObject room = Resources.Load<GameObject>("end" + end);
			EndingCamera2 cam = room.AddComponent<EndingCamera2>();
			cam.charList = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				cam.charList[i] = StubPlayer.Placeholder("char" + i);
				cam.charList[i].transform.SetParent(room.transform);
				cam.charList[i].AddComponent<EndingChar>();
			}
			foreach (string part in new[] { "imgBlack", "txtDialog1", "txtDialog2", "txtDialog3", "bossshield", "bossskull", "bossheart" })
				StubPlayer.Placeholder(part).transform.SetParent(room.transform);
		}
		// Prefab data: the chest screen's back button returns to the last screen; the store's upgrade-pack button carries its own tile.
		Resources.Load<GameObject>("uiBox").transform.Find("btnBack").gameObject.AddComponent<ReturnLastMenuButton>();
		MenuController_Store uiStore = Resources.Load<MenuController_Store>("uiStore");
		UnityEngine.Object.Destroy(uiStore.btnUpgradePackage.gameObject);
		GameObject pack = StubPlayer.Placeholder("btnUpgradePackage");
		pack.transform.SetParent(uiStore.transform);
		uiStore.btnUpgradePackage = pack.AddComponent<PurchaseItem_UpgradePack>();
		// The screen clear's blast: the player's clear weapon with its trigger box.
		GameObject clear = Resources.Load<GameObject>("weaponclear");
		clear.AddComponent<SphereCollider>().radius = 2;
		clear.GetComponent<SphereCollider>().isTrigger = true;
		Weapon blast = clear.AddComponent<Weapon>();
		blast.weaponType = Weapon.weaponClear;
		blast.teamID = 1;
		MapManager.GetInstance().weaponList[Weapon.weaponClear] = clear;
		// The guide's parts: the title's multiplayer button opens once the hero chapter is done; the stage screen's launch
		// effect shows until the first chapter is; the first stage's first coin is held by a trigger until the coins step ends.
		GuideButton multiLock = title.Find("multiLock").gameObject.AddComponent<GuideButton>();
		multiLock.btn = title.Find("btnMulti").gameObject;
		multiLock.unLockChapterId = (int)GuideManager.Guide_Chapter.Chapter_UpgradeAndTalent;
		multiLock.unLockGuideId = 6;
		BtnLaunchFX launchFX = Resources.Load<GameObject>("uiStage").transform.Find("btnLaunch").gameObject.AddComponent<BtnLaunchFX>();
		launchFX.btn = launchFX.transform.Find("fxLaunch").gameObject;
		launchFX.unLockGuideId = 2;
		Transform coin = Resources.Load<GameObject>("stage1").transform.Find("itemcoin10");
		coin.position = new Vector3(60, 0, 0);
		coin.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		coin.gameObject.AddComponent<Pickup>();
		coin.Find("guideTrigger").gameObject.AddComponent<BoxCollider>().isTrigger = true;
		coin.Find("guideTrigger").gameObject.AddComponent<GuideTrigger_GameCollider>().guideId = 2;
		// The hub's redeem popup: its input field shows the typed code in its text, inputText.
		Transform redeem = title.Find("uiTitle/popupRedeem");
		InputField input = redeem.Find("InputField").gameObject.AddComponent<InputField>();
		input.textComponent = input.transform.Find("inputText").gameObject.AddComponent<Text>();
		redeem.gameObject.SetActive(false);
		// The pet screen's prefab lists its five skill rows; its curPetItem is not shown; the price sits on the buy button.
		MenuController_Pet uiPet = Resources.Load<MenuController_Pet>("uiPet");
		for (int i = 0; i < 5; i++)
			uiPet.curPetParamTrans.Add(uiPet.transform.Find("curPetParamTrans" + i));
		uiPet.curPetItem.gameObject.SetActive(false);
		uiPet.txtCurPetCostCoins.transform.SetParent(uiPet.btn_buyPet.transform);
		// The hero screen's trial time sits in the lock panel's trial box.
		CharPanel_Lock charLock = Resources.Load<MenuController_Char>("uiChar").charPanel_Lock;
		charLock.txtTrialTime.transform.SetParent(charLock.objTrial.transform);
		// The hero screen's backgrounds: each stage's parent sits in the background root, away from the run's play area.
		Transform charSelect = StubPlayer.Placeholder("tscharselect").transform;
		charSelect.position = new Vector3(0, -1000, 0);
		for (int i = 1; i <= CsvDataManager.stageDatas.Count; i++)
			StubPlayer.Placeholder("stage" + i + "parent").transform.SetParent(charSelect, false);
		// The options screen holds the language name and the debug buttons' texts that its handlers find by name.
		MenuController_Options uiOptions = Resources.Load<MenuController_Options>("uiOptions");
		uiOptions.transform.Find("txtLanguage").gameObject.AddComponent<Text>();
		uiOptions.btnPurchase.transform.Find("txtBtnPurchase").gameObject.AddComponent<Text>();
		uiOptions.btnHeibai.transform.Find("txtBtnHeibai").gameObject.AddComponent<Text>();
		// The store's pages are pageRoot's children named by their purchase type.
		uiStore.pageGiftParent.SetParent(uiStore.pageRoot.Find("1"));
		uiStore.pageItemParent.SetParent(uiStore.pageRoot.Find("2"));
		uiStore.pagCoinParent.SetParent(uiStore.pageRoot.Find("3"));
		Settle();
	}

	/// <summary>Runs frames until the screen settles: a request under way is waited for (up to 5 s), then frames run again.</summary>
	public static void Settle(int frames = SettleFrames)
	{
		for (int i = 0; i < frames && !StubPlayer.QuitRequested; i++)
			StubPlayer.Frame();
		if (StubPlayer.PendingIO == 0)
			return;
		for (int waited = 0; StubPlayer.PendingIO > 0 && waited < 5000; waited += 5)
			System.Threading.Thread.Sleep(5);
		Settle(frames);
	}

	/// <summary>Runs one command line and returns what it printed.</summary>
	public static string Run(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return "";
		switch (parts[0])
		{
			case "tap":
				return Tap(parts[1], parts.Skip(2).ToArray());
			case "click":
				return Click(string.Join(" ", parts.Skip(1)));
			case "type":
				return TypeText(parts[1], string.Join(" ", parts.Skip(2)));
			case "remote":
				return Remote(parts[1], int.Parse(parts[2]), int.Parse(parts[3]), parts.Length > 4 && parts[4] != "lan" ? parts[4] : "", parts.Last() == "lan");
			case "pause":
				// The app goes to the background and comes back.
				StubPlayer.Pause(true);
				StubPlayer.Pause(false);
				Settle();
				return "";
			case "wait":
				Settle(int.Parse(parts[1]));
				return "";
			case "show":
				return Show();
			case "put":
				return Put(parts[1], parts[2], parts.Skip(3).ToArray());
			case "quit":
				Application.Quit();
				return "";
		}
		return "unknown command: " + parts[0] + "\n";
	}

	static readonly System.Text.RegularExpressions.Regex Handler = new System.Text.RegularExpressions.Regex(
		"^((Invoke_|btn|Btn|OnClick_|OnDrag|press|release|connect|Show|Hide)(?!.*Callback$).*|GetReward|FinishGuide)$");

	static string Tap(string target, string[] args)
	{
		// "name/Type.Method": the component on the object of that name (or path end), e.g. a list item.
		int slash = target.LastIndexOf('/');
		string on = slash < 0 ? null : target.Substring(0, slash);
		target = target.Substring(slash + 1);
		int dot = target.LastIndexOf('.'), hash = target.IndexOf('#');
		string typeName = target.Substring(0, hash > 0 ? hash : dot), methodName = target.Substring(dot + 1);
		// Type#n: the n-th (from 0) active one, e.g. the n-th item of a list.
		int index = hash > 0 ? int.Parse(target.Substring(hash + 1, dot - hash - 1)) : 0;
		Type type = typeof(GameUI).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
		if (type == null)
			return "no type " + typeName + "\n";
		// The native side's replies (payment, redeem, ads) reach these only from the device.
		if (type == typeof(AndroidInfo) || type == typeof(PurchaseManager))
			return "not a button: " + target + "\n";
		Component comp = FindActive(type, on, index);
		// A button's OnClick (or a drag zone's, a popup's opener) reaches a component's public instance methods, and only those this
		// code names as handlers; native replies, confirm callbacks, task checks and network messages are called by the code alone.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length
				&& m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
		if (method == null || !Handler.IsMatch(methodName))
			return "not a button's handler: " + target + "\n";
		if (comp == null)
			return "no active " + typeName + "\n";
		// A popup's buttons sit under its root: they are pressed only while it shows; other screens' buttons open it with Show.
		if (comp is Popup && !((Popup)comp).popupRoot.activeInHierarchy && methodName != "Show")
			return "not showing: " + typeName + "\n";
		ParameterInfo[] ps = method.GetParameters();
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
			values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
		method.Invoke(comp, values);
		Settle();
		return "";
	}

	/// <summary>Places an object in the running stage's room as the stage prefab would: named like its prefab, facing left,
	/// with a trigger box and its component with the given field=value settings, at x y from the camera target. No frames run.</summary>
	static string Put(string name, string typeName, string[] args)
	{
		Type type = typeof(GameUI).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
		if (!MapManager.rootRoom || type == null)
			return "no running stage or no type " + typeName + "\n";
		GameObject go = StubPlayer.Placeholder(name);
		go.transform.SetParent(MapManager.rootRoom.transform);
		go.transform.position = MapManager.targetCamPos + new Vector3((float)Convert(args[0], typeof(float)), (float)Convert(args[1], typeof(float)), 0);
		go.transform.LookAt(go.transform.position + Vector3.left);
		go.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		go.GetComponent<BoxCollider>().isTrigger = true;
		// As a prefab's instance: its settings are in place before it wakes.
		go.SetActive(false);
		Component c = go.AddComponent(type);
		foreach (string[] kv in args.Skip(2).Select(a => a.Split('=')))
		{
			// The component's own settings only: a static field (e.g. GameUI.exportProFlag) is no prefab setting.
			FieldInfo f = type.GetField(kv[0], BindingFlags.Public | BindingFlags.Instance);
			f.SetValue(c, Convert(kv[1], f.FieldType));
		}
		go.SetActive(true);
		return "";
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum)
			return Enum.Parse(t, s);
		if (t == typeof(GameObject))
			return FindObject(s);
		if (t == typeof(BaseEventData))
		{
			// A drag: "x,y" is the pointer's move since the last event.
			string[] xy = s.Split(',');
			return new PointerEventData(EventSystem.current) { delta = new Vector2(float.Parse(xy[0]), float.Parse(xy[1])) };
		}
		return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Another player hosts a game on that floor and stage, locked when a code is given, as the game's host does;
	/// one on this LAN has that device's BroadcastService announce the room from then on.</summary>
	static string Remote(string player, int floor, int map, string lockPass, bool lan)
	{
		RoomOptions options = new RoomOptions();
		options.maxPlayers = MenuController_Lobby.PLAYER_MAX_NUM;
		options.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "gameMode", floor }, { "map", "map" + map },
			{ "robot", 0 }, { "robotExist", 0 }, { "lockFlag", lockPass.Length > 0 ? 1 : 0 }, { "lockPass", lockPass } };
		string roomName = player + "_" + UnityEngine.Random.Range(1000, 10000);
		PhotonCloud.AddRemotePlayer(roomName, player, options);
		// The room's key is its hash code, which in PUN is its name's.
		if (lan)
			StubPlayer.Placeholder(player + "Device").AddComponent<MonoBehaviour>().StartCoroutine(Announce(roomName.GetHashCode().ToString()));
		Settle();
		return "";
	}

	/// <summary>As the host's BroadcastService does: every 0.2 s the room's key, in UTF-16, to the LAN's broadcast address and port (this scene's, the loopback's).</summary>
	static System.Collections.IEnumerator Announce(string key)
	{
		byte[] bytes = Encoding.Unicode.GetBytes(key);
		System.Net.IPEndPoint to = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(BroadcastService.Instance.broadcastAddress), int.Parse(BroadcastService.Instance.port));
		while (true)
		{
			using (System.Net.Sockets.UdpClient device = new System.Net.Sockets.UdpClient { EnableBroadcast = true })
				device.Send(bytes, bytes.Length, to);
			yield return new WaitForSeconds(0.2f);
		}
	}

	static string Click(string name)
	{
		GameObject go = FindObject(name);
		Button button = go == null ? null : Strict<Button>(go);
		if (button == null)
			return "no active button " + name + "\n";
		button.onClick.Invoke();
		Settle();
		return "";
	}

	/// <summary>Puts the text into the active input field of that name, as typing there does.</summary>
	static string TypeText(string name, string text)
	{
		GameObject go = FindObject(name);
		InputField field = go == null ? null : Strict<InputField>(go);
		if (field == null)
			return "no active input field " + name + "\n";
		field.text = text;
		return "";
	}

	/// <summary>The active component of that type; the one on the screen or an open popup first.</summary>
	static Component FindActive(Type type, string on, int index)
	{
		List<Component> found = new List<Component>();
		foreach (GameObject go in AllActive())
			foreach (Component c in go.GetComponents<Component>())
				if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)
					&& (on == null || ("/" + PathOf(go.transform)).EndsWith("/" + on)))
					found.Add(c);
		return found.OrderBy(c => c.GetType() == type ? 0 : 1).ElementAtOrDefault(index);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static GameObject FindObject(string name)
	{
		GameObject best = null;
		foreach (GameObject go in AllActive())
			if (go.name == name && (best == null || Strict<Button>(go) != null))
				best = go;
		return best;
	}

	/// <summary>A component lookup that never adds one, unlike GetComponent on a placeholder.</summary>
	static T Strict<T>(GameObject go) where T : Component
	{
		return go.GetComponents<Component>().OfType<T>().FirstOrDefault();
	}

	static IEnumerable<GameObject> AllActive()
	{
		List<GameObject> result = new List<GameObject>();
		// The current screen first, then the rest of the scene.
		List<GameObject> roots = StubPlayer.Roots();
		if (GameUI.objUI != null)
			roots = roots.OrderBy(r => r == GameUI.objUI ? 0 : 1).ToList();
		foreach (GameObject root in roots)
			Collect(root.transform, result);
		return result;
	}

	static void Collect(Transform t, List<GameObject> into)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		into.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Collect(t.GetChild(i), into);
	}

	/// <summary>The screen as text: the current screen, then every active object that shows a text, a picture or a button.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("screen: ").Append(GameUI.objUI != null ? GameUI.objUI.name : "-").Append(" (state ").Append(GameUI.state).Append(")\n");
		if (GameUI.objOverlay != null)
			sb.Append("overlay: ").Append(GameUI.objOverlay.transform.parent != null ? GameUI.objOverlay.transform.parent.name + "/" + GameUI.objOverlay.name : GameUI.objOverlay.name).Append("\n");
		foreach (GameObject root in StubPlayer.Roots())
			Print(root.transform, "", sb);
		return sb.ToString();
	}

	static void Print(Transform t, string path, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		path = path.Length == 0 ? t.name : path + "/" + t.name;
		Text text = Strict<Text>(t.gameObject);
		Button button = Strict<Button>(t.gameObject);
		if (text != null && !string.IsNullOrEmpty(text.text))
			sb.Append("  ").Append(path).Append(": \"").Append(text.text.Replace("\n", "\\n")).Append("\"\n");
		InputField field = Strict<InputField>(t.gameObject);
		if (field != null)
			sb.Append("  ").Append(path).Append(" [input \"").Append(field.text).Append("\"]\n");
		Image image = Strict<Image>(t.gameObject);
		if (image != null && image.sprite != null)
			sb.Append("  ").Append(path).Append(" <").Append(image.sprite.name).Append(">\n");
		if (button != null)
			sb.Append("  ").Append(path).Append(" [button").Append(button.interactable ? "" : ", off").Append("]\n");
		for (int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), path, sb);
	}

	public static int Main(string[] argv)
	{
		Boot();
		string line;
		while (!StubPlayer.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
				Debug.LogError(e.InnerException ?? e);
			}
		}
		if (!StubPlayer.QuitRequested)
			Application.Quit();
		TimeService.Stop();
		return 0;
	}
}
