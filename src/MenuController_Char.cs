/*
 * Runs the character-select menu: it shows the background stage, a preview model of the chosen
 * character and its two pets, level and experience text, and badges for talents and boxes. Start
 * calls Init, which builds one list item per character row and shows the current character. The
 * talent, box and character-get events then keep the view current while the component is enabled.
 * Invoke_Launch either asks to buy a locked character, with BtnLaunchYesCallback doing the
 * purchase, or commits the selection and moves the game to the fly-out state.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuController_Char : MenuAbstract
{
    public Color btnchar_unlock_unselect;  //解锁角色列表按钮颜色
    public Color btnchar_lock_unselect;  //未解锁角色列表按钮颜色
    public Color btnchar_lock_select;  //未解锁角色列表按钮颜色

    public Transform charpaul;
    public Transform charParent;
    public Transform petParent0;
    public Transform petParent1;

    public Text txt_charName;
    public Text txt_charLv;
    public Text txt_charExp;

    public GameObject talentPoint;
    public GameObject boxPoint;

    public GameObject objPetLayer;
    public GameObject objUIPet;

    public CharPanel_StateBox charPanel_stateBox;
    public CharPanel_Lock charPanel_Lock;

    public GameObject charItemPrefab;
    public Transform charListRoot;

    public GameObject petRoot;
    public GameObject uiRoot;
    public GameObject pet0Point;
    public GameObject pet1Point;

    /// <summary>
    /// Id of the character last passed to ShowChar; the debug trial button acts on this one.
    /// </summary>
    private int curCharId;

    private static MenuController_Char _instance;
    /// <summary>
    /// Falls back to the component on GameUI.objUI when Awake has not run yet; it can still return
    /// null, and it logs on every such call.
    /// </summary>
    public static MenuController_Char Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("MenuController_Char._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
                _instance = GameUI.objUI.GetComponent<MenuController_Char>();
            }
            if (_instance == null)
            {
                Debug.Log("还未生成char界面--");
            }
            return _instance;
        }
    }
    public override void Awake()
    {
        base.Awake();
        _instance = this;
    }
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        Init();
    }
    public override void InitTopBar()
    {
        base.InitTopBar();
    }
    /// <summary>
    /// Registers the same method groups that OnDisable removes, so a disabled menu stops reacting
    /// to these events.
    /// </summary>
    void OnEnable()
    {
        Evt.Register("EVT_TALENT_MY_UPDATE", UpdateTalentPoint);
        Evt.Register("EVT_BOX_TIME_COUNTDOWN_FINISH", UpdateBoxPoint);
        Evt.Register("EVT_BOX_FREE_COUNTDOWN_FINISH", UpdateBoxPoint);

        // The event carries a character id, and the preview is redrawn for it.
        Evt<int>.Register("EVT_CHAR_GET", ShowChar);
    }

    void OnDisable()
    {
        Evt.Unregister("EVT_TALENT_MY_UPDATE", UpdateTalentPoint);
        Evt.Unregister("EVT_BOX_TIME_COUNTDOWN_FINISH", UpdateBoxPoint);
        Evt.Unregister("EVT_BOX_FREE_COUNTDOWN_FINISH", UpdateBoxPoint);

        Evt<int>.Unregister("EVT_CHAR_GET", ShowChar);
    }
    /// <summary>
    /// Starts from the player's current character: selectedCharID and the preview both start at
    /// myCharID, and the group-button event is sent only after the list items exist.
    /// </summary>
    public void Init()
    {
        ShowUI();
        UpdateBgScene();
        GameUI.selectedCharID = GameUI.myCharID;

        UpdateTalentPoint();
        UpdateBoxPoint();

        InitCharList();
        ShowChar(GameUI.myCharID);

        Evt<int, int>.Dispatch("EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_CHAR_SELECT, GameUI.myCharID);
    }
    /// <summary>
    /// Moves the camera to x = -30, pushes the preview anchor back along z by Common.Rnd(1f), and
    /// loads the map's stage prefab under a scene parent.
    /// </summary>
    public void UpdateBgScene()
    {
        Common.PlayMusic("bgm0");

        MyCamera.getInstance().transform.position = Vector3.left * 30f;
        charpaul.transform.position += Vector3.back * Common.Rnd(1f);

        // For mapID 2 this loads resource "stage2" and looks for "stage2parent", falling back to
        // "tscharselect"; one of the two must exist, or the next line has no parent to use.
        GameObject bgScene = (GameObject)(Instantiate(Resources.Load("stage" + GameUI.mapID)));
        var sceneParent = GameObject.Find("stage" + GameUI.mapID + "parent");
        if (!sceneParent)
        {
            sceneParent = GameObject.Find("tscharselect");
        }
        bgScene.transform.parent = sceneParent.transform;
        // Resets the local transform so the stage sits exactly on its parent.
        bgScene.transform.localEulerAngles = Vector3.zero;
        bgScene.transform.localPosition = Vector3.zero;
        bgScene.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Creates one item per entry in charDatas, in table order; existing children of charListRoot
    /// are kept, so each call adds another full set.
    /// </summary>
    public void InitCharList()
    {
        foreach (var charData in CsvDataManager.charDatas)
        {
            var go = UnityEngine.Object.Instantiate<GameObject>(charItemPrefab, charListRoot);
            // Forces unit scale whatever the prefab's own scale is.
            go.transform.localScale = Vector3.one;
            var charItem = go.GetComponent<CharItem>();
            charItem.Init(charData);
        }
    }
    public void ShowUI()
    {
        uiRoot.SetActive(true);
        petRoot.SetActive(true);
        InitTopBar();
    }
    /// <summary>
    /// Counterpart of ShowUI, which brings the top bar back through InitTopBar.
    /// </summary>
    public void HideUI()
    {
        uiRoot.SetActive(false);
        petRoot.SetActive(false);

        TopBarController.Instance.Hide();
    }

    /// <summary>
    /// Owned characters that have no entry in charTrialsEndTime get the pet layer and stat box;
    /// locked or trial characters get the lock panel instead. The preview model is then swapped in
    /// either case.
    /// </summary>
    public void ShowChar(int charId)
    {
        curCharId = charId;

        txt_charName.text = GameUI.getCharName(curCharId);

        UpdateCharLv();

        if (GameUI.unlockedChar[curCharId] && !DataManager.charTrialsEndTime.ContainsKey(curCharId))
        {
            objPetLayer.SetActive(true);
            // Both slot badges use the same check, so they are always shown or hidden together.
            pet0Point.SetActive(MenuController_Pet.HavePetCanUpgrade());
            pet1Point.SetActive(MenuController_Pet.HavePetCanUpgrade());
            objUIPet.SetActive(true);
            UpdatePet();

            charPanel_Lock.gameObject.SetActive(false);
            charPanel_stateBox.UpdateCharStatus(charId);
        }
        else
        {
            objPetLayer.SetActive(false);
            objUIPet.SetActive(false);

            charPanel_Lock.UpdateCharUnlock(charId);
            charPanel_stateBox.gameObject.SetActive(false);
        }

        // Expects a child named "chardummy" under charParent; the new copy takes that name below,
        // so the next call finds and replaces it.
        UnityEngine.Object.Destroy(charParent.Find("chardummy").gameObject);
        GameObject obj = GameObject.Instantiate(MapManager.GetInstance().charList[curCharId], charParent.position,
            charParent.rotation) as GameObject;
        // Removes the Player component from the preview copy so it carries no gameplay script.
        UnityEngine.Object.Destroy(obj.GetComponent<Player>());
        obj.name = "chardummy";
        obj.transform.parent = charParent;
        // Scales relative to the prefab's scale: a scale of 1 becomes 0.6.
        obj.transform.localScale *= 0.6f;
    }
    /// <summary>
    /// A negative id in myPetID means an empty slot; the old dummy is still removed, so the slot
    /// ends up empty.
    /// </summary>
    public void UpdatePet()
    {
        if (petParent0 != null && petParent0.Find("petdummy") != null)
        {
            UnityEngine.Object.Destroy(petParent0.Find("petdummy").gameObject);
        }
        if (petParent1 != null && petParent1.Find("petdummy") != null)
        {
            UnityEngine.Object.Destroy(petParent1.Find("petdummy").gameObject);
        }
        if (GameUI.myPetID[0] >= 0)
        {
            var obj = GameObject.Instantiate(MapManager.GetInstance().petList[GameUI.myPetID[0]], petParent0.position,
                  petParent0.rotation) as GameObject;
            // The pet copy keeps its model but loses its Weapon component.
            UnityEngine.Object.Destroy(obj.GetComponent<Weapon>());
            obj.name = "petdummy";
            obj.transform.parent = petParent0;
            obj.transform.localScale = Vector3.one;
        }
        if (GameUI.myPetID[1] >= 0)
        {
            var obj = GameObject.Instantiate(MapManager.GetInstance().petList[GameUI.myPetID[1]], petParent1.position,
                  petParent1.rotation) as GameObject;
            UnityEngine.Object.Destroy(obj.GetComponent<Weapon>());
            obj.name = "petdummy";
            obj.transform.parent = petParent1;
            obj.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Reads the global playerLevel and playerXP, not data for the character being shown.
    /// </summary>
    public void UpdateCharLv()
    {
        if (GameUI.playerLevel >= GameUI.maxLevel)
        {
            txt_charLv.text = string.Format(Utils.GetStringFromLanguage("Format_lv"), GameUI.maxLevel) + " MAX";
            txt_charExp.text = "MAX";
        }
        else
        {
            txt_charLv.text = string.Format(Utils.GetStringFromLanguage("Format_lv"), GameUI.playerLevel);
            // Experience is truncated to an int: 37.8 XP with a level cap of 100 shows "37/100".
            txt_charExp.text = ((int)GameUI.playerXP) + "/" + GameUI.getMaxCharXP(GameUI.playerLevel);
        }
    }

    public void UpdateTalentPoint()
    {
        talentPoint.SetActive(DataManager.myTalent > 0);
    }

    /// <summary>
    /// Counts box slots among the first four whose status is 2, then adds the free count. Two such
    /// slots plus one free box show a badge reading 3.
    /// </summary>
    public void UpdateBoxPoint()
    {
        int boxCount = 0;
        for (int i = 0; i < 4; ++i)
        {
            if (DataManager.boxTimesStatus[i] == 2)
            {
                ++boxCount;
            }
        }
        boxCount += DataManager.boxFreeCount;

        boxPoint.SetActive(boxCount > 0);
        // The count text is written even when the badge is hidden.
        boxPoint.transform.FindChild("txt").GetComponent<Text>().text = boxCount.ToString();
    }
    /**
     * 宠物点击回调
     */
    public void Invoke_Pet(int slotID)
    {
        Common.PlayForcedSound("click");
        // The slot is stored before the state change.
        GameUI.petSlotID = slotID;
        GameUI.setState(GameUI.ST_PETSELECT);
    }
    /**
     * 天赋
     */
    public void Invoke_Talent()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_TALENTSELECT);
    }

    /**
     * 宝箱
     */
    public void Invoke_Box()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_BOXSELECT);
    }
    /**
     * 选择角色回调
     */
    public void Invoke_Launch()
    {
        // Works on selectedCharID, not on curCharId.
        if (!GameUI.unlockedChar[GameUI.selectedCharID])
        {
            string titleStr = Utils.GetStringFromLanguage("Unlock") + " " + GameUI.getCharName(GameUI.selectedCharID) + "?";
            // 消费界面，
            PopupConfirm.Instance.Show(titleStr, GameUI.getCharPrice(GameUI.selectedCharID),
                "uichar" + GameUI.getCharMapName(GameUI.selectedCharID), 1.3f, BtnLaunchYesCallback);
        }
        else
        {
            // Choosing a character also sets the skin id to the same value.
            GameUI.myCharID = GameUI.selectedCharID;
            GameUI.mySkinID = GameUI.selectedCharID;

            if (!GameUI.isMulti)
            {
                // Skips the launch if the fly-out is already running, so repeated taps do nothing.
                if (GameUI.state != GameUI.ST_FLYOUT)
                {

                    // Launches if energy is left or no energy cost applies. Only when a cost
                    // applies is one unit taken, and the record is saved in both cases.
                    if (GameUI.myEnergy > 0 || !DataManager.EnergyCost())
                    {
                        GameUI.setState(GameUI.ST_FLYOUT);
                        HideUI();
                        if (DataManager.EnergyCost())
                        {
                            DataManager.UpdateEnergy(-1);
                        }
                        GameUI.saveRecord();
                    }
                    else
                    {
                        PopupPurchase_Energy.Instance.Show();
                    }
                }
            }
            else
            {
                // Multiplayer skips the energy check and the save.
                if (GameUI.state != GameUI.ST_FLYOUT)
                {
                    GameUI.setState(GameUI.ST_FLYOUT);
                    HideUI();
                }
            }
        }
    }

    /**
     * 返回回调
     */
    public void Invoke_Back()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_TITLE);
    }

    public void Invoke_Help()
    {
        Common.PlayForcedSound("click");
        GameUI.setState(GameUI.ST_HELP);
    }

    public void Invoke_DebugCharTrial()
    {
        DataManager.SetCharTrial(curCharId, 0.0005f);
    }

    /// <summary>
    /// Runs when the buy is confirmed, and spends coins only when the balance covers the price.
    /// </summary>
    public void BtnLaunchYesCallback()
    {
        if (GameUI.myCoin >= GameUI.getCharPrice(GameUI.selectedCharID))
        {
            EventCollection.EventSend_CharUnlock(17, GameUI.selectedCharID);
            DataManager.UpdateCoins(-GameUI.getCharPrice(GameUI.selectedCharID));
            DataManager.UpdateItems(TypeManager.ItemType.Item_char, 1, GameUI.selectedCharID, true);
            GameUI.myCharID = GameUI.mySkinID = GameUI.selectedCharID;
            GameUI.CustomLog("buyChar" + GameUI.selectedCharID);
            // The gift flag is set only once, the first time characters 6 and 7 are both owned.
            if (GameUI.unlockedChar[6] && GameUI.unlockedChar[7] && !GameUI.purchaseGift3)
            {
                GameUI.purchaseGift3 = true;
                GameUI.saveRecord();
            }
            GameUI.saveRecord();
            Instance.ShowChar(GameUI.myCharID);
            // Calls Invoke_Launch again: if the purchase has marked the character unlocked it
            // launches, otherwise it shows the confirm again.
            Invoke_Launch();
        }
        else
        {
            string titleStr = Utils.GetStringFromLanguage("Oops  not enough coins");
            string contentStr = Utils.GetStringFromLanguage(
                "Please Sir  consider looking through the coin store to help support Lanrazo Games");

            PopupConfirm.Instance.Show(titleStr, contentStr, "coin", 1f, delegate
            {
                // When hidePurchase is set, PopupQQ is shown instead of the shop.
                if (GameUI.Ins.hidePurchase)
                {
                    PopupQQ.Instance.Show();
                    return;
                }
                // Opens the shop on page 3.
                GameUI.storePage = 3;
                GameUI.setState(GameUI.ST_SHOP);
            }, txtBtnYes: "是", txtBtnNo: "否", closeByBack: true);
        }
    }

    /// <summary>
    /// Returns false at the first character that is locked or has any of stats 0–2 below 5; an
    /// empty table returns true.
    /// </summary>
    public static bool AllcharMaxStatLevel()
    {
        foreach (var charData in CsvDataManager.charDatas)
        {
            if (!GameUI.unlockedChar[charData.charId])
            {
                return false;
            }
            else if (GameUI.stat[charData.charId, 0] < 5 || GameUI.stat[charData.charId, 1] < 5 ||
                     GameUI.stat[charData.charId, 2] < 5)
            {
                return false;
            }
        }
        return true;
    }
}
