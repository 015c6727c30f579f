/*
 * Runs the in-game HUD: it shows the experience bar, player level, floor info, weapon ammo,
 * respawn count and a status line. Init lays these out once when the HUD starts. Update refills
 * ammo by one unit per cooldown while it is below the character's maximum. AddExp adds experience
 * and drives two coroutines, a 40-step bar fill and a floating "Exp+" counter. These share counter
 * fields, so gains during a running animation extend it instead of starting a new one. The ammo
 * and game-info events refresh the matching widgets while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class MenuController_Game : MenuAbstract
{
    public Animator anim_autoGetAmmo;
    public Animator anim_expbar;

    public Image img_autoAmmo;
    public Image img_expBar;
    public Text txt_playerLv;
    public Text txt_floorCoinScale;
    public Text txt_curFloor;
    public Transform weaponIconRoot;
    public Text txt_weaponName;
    public Text txt_weaponCount;

    public GameObject objBtnDebugStageUnlock;
    //-------------------
    public RectTransform transGameABtn;
    public Text txtMyRespawnNum;
    public Button btnRespawn;
    public GameObject btnOpenContinuePopup;


    //-----------
    public Text txtGameInfo;

    /// <summary>
    /// Seconds gathered toward the next automatic ammo unit.
    /// </summary>
    private float temp_autoGetAmmo;
    private Animator anim_exptxt;
    private TextMesh txt_exptxt;

    /// <summary>
    /// Seconds per ammo unit, read once in Init.
    /// </summary>
    private float autoGetAmmoCoolDown;
    private static MenuController_Game _instance;
    /// <summary>
    /// Same lazy lookup as the other menus: it falls back to GameUI.objUI and may still return
    /// null.
    /// </summary>
    public static MenuController_Game Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("MenuController_Game._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
                _instance = GameUI.objUI.GetComponent<MenuController_Game>();
            }
            if (_instance == null)
            {
                Debug.Log("还未生成Game界面--");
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

    void OnEnable()
    {
        Evt.Register("EVT_MYAMMO_UPDATE", UpdateWeaponAmmoUI);
        Evt<string>.Register("EVT_GAME_INFO_UPDATE", UpdateGameInfo);
    }

    void OnDisable()
    {
        Evt.Unregister("EVT_MYAMMO_UPDATE", UpdateWeaponAmmoUI);
        Evt<string>.Unregister("EVT_GAME_INFO_UPDATE", UpdateGameInfo);
    }
    public void Init()
    {
        // Float division: 30 XP of 120 fills a quarter of the bar.
        img_expBar.fillAmount = GameUI.playerXP / GameUI.getMaxCharXP(GameUI.playerLevel);
        // 金币倍率，
        txt_floorCoinScale.text = string.Format(ScriptLocalization.Get("FloorCoinScale"), GameUI.curFloorData.coinScale);
        // Coin scale and floor number are shown only in multiplayer.
        txt_floorCoinScale.gameObject.SetActive(GameUI.isMulti);
        txt_curFloor.text = string.Format(ScriptLocalization.Get("floorDesc"), GameUI.curFloorData.floorId);
        txt_curFloor.gameObject.SetActive(GameUI.isMulti);
        // controlDirX equal to 1 pins the A button to the bottom-right corner, and any other value
        // pins it to the bottom-left. The offset is then controlDirX × 30 on x and −30 on y, so 1
        // gives (30, −30).
        if (GameUI.controlDirX == 1f)
        {
            transGameABtn.anchorMax = new Vector2(1f, 0f);
            transGameABtn.anchorMin = new Vector2(1f, 0f);
            transGameABtn.pivot = new Vector2(1f, 0f);
        }
        else
        {
            transGameABtn.anchorMax = new Vector2(0f, 0f);
            transGameABtn.anchorMin = new Vector2(0f, 0f);
            transGameABtn.pivot = new Vector2(0f, 0f);
        }
        transGameABtn.anchoredPosition3D = new Vector3(GameUI.controlDirX * 30f, -30f);


        img_autoAmmo.fillAmount = 0;
        // Resets the refill bar and TaskController.noDamageTimeCount for the new game.
        TaskController.noDamageTimeCount = 0;
        autoGetAmmoCoolDown = DataManager.GetParamWeaponCoolDownScale();


        if (GameUI.playerLevel >= GameUI.maxLevel)
        {
            txt_playerLv.text = "Lv.MAX";
        }
        else
        {
            txt_playerLv.text = "Lv." + GameUI.playerLevel;
        }

        // Hides every weapon icon and then shows only the child named after the character, for
        // example "char3".
        TransExtensions.SetAllChildInactive(weaponIconRoot);
        TransExtensions.SetChildActive(weaponIconRoot, "char" + GameUI.myCharID, true);
        txt_weaponName.text = GameUI.getSuperName(GameUI.myCharID);

        UpdateWeaponAmmoUI();

        objBtnDebugStageUnlock.SetActive(GameUI.debugFlag);

        txtMyRespawnNum.text = GameUI.myRespawn + string.Empty;
        // The button accepts clicks only while a respawn is left. It is shown only in multiplayer
        // on devices without the TV flag.
        btnRespawn.interactable = GameUI.myRespawn > 0;

        btnRespawn.gameObject.SetActive(GameUI.isMulti && !AndroidInfo.instance.TVFlag);

        // An empty string hides both the status line and the continue button.
        UpdateGameInfo(string.Empty);
    }

    void UpdateWeaponAmmoUI()
    {
        txt_weaponCount.text = GameUI.myAmmo.ToString();
    }


    /// <summary>
    /// Default ammo comes from the parameter table and is capped at the character's maximum, so a
    /// default of 5 with a cap of 3 gives 3.
    /// </summary>
    public static void ResetDefaultWeaponAmmo()
    {
        GameUI.myAmmo = (int)DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDefaultCount, false, true);
        GameUI.myAmmo = Mathf.Min(GameUI.GetInstance().getMaxAmmo(GameUI.myCharID), GameUI.myAmmo);
        // 引导期间，弹药满后便不会增加了，但是会用于引导打怪，此时最少有一颗子弹
        if (!GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_GameOperation))
        {
            GameUI.myAmmo = Mathf.Max(GameUI.myAmmo, 1);
        }
        // The HUD's UpdateWeaponAmmoUI picks this up through the event.
        Evt.Dispatch("EVT_MYAMMO_UPDATE");
    }
    /// <summary>
    /// With a 2-second cooldown, 0.5 s gathered shows a quarter-full ring. At full ammo the timer
    /// stops where it is and carries on from there after the next shot.
    /// </summary>
    public override void Update()
    {
        base.Update();

        //自动补充弹药
        if (Player.GetMyPlayer())
        {
            if (GameUI.myAmmo < GameUI.GetInstance().getMaxAmmo(GameUI.myCharID))
            {

                temp_autoGetAmmo += Time.deltaTime;
                if (temp_autoGetAmmo >= autoGetAmmoCoolDown)
                {
                    AutoGetAmmo();
                    img_autoAmmo.fillAmount = 0;
                    temp_autoGetAmmo = 0f;
                }
                else
                {
                    img_autoAmmo.fillAmount = temp_autoGetAmmo / autoGetAmmoCoolDown;
                }
            }
        }
    }

    /// <summary>
    /// Adds one unit without a cap; Update only calls it while ammo is below the maximum.
    /// </summary>
    public void AutoGetAmmo()
    {
        anim_autoGetAmmo.SetTrigger("GetAmmoTrigger_right");
        GameUI.myAmmo++;
        UpdateWeaponAmmoUI();
    }


    /// <summary>
    /// Bar animation state: per-step gain, steps left, and the displayed XP, cap and level, all
    /// separate from the real values.
    /// </summary>
    private float playerExp_delta;
    private int countNum_expbar;
    private float playerExp_temp;
    private int playerMaxExp_temp;
    private int playerLevel_temp;
    /// <summary>
    /// 增加本角色经验--(含动画)
    /// </summary>
    /// <param name="deltaExp"></param>
    public void AddExp(int deltaExp)
    {
        if (!Player.GetMyPlayer() || Player.GetMyPlayer().hp <= 0 || GameUI.playerLevel >= GameUI.maxLevel)
        {
            return;
        }
        playerExp_pre = GameUI.playerXP;
        playerLevel_pre = GameUI.playerLevel;

        // 经验显示动画
        if (countNum_expbar <= 0)
        {
            playerExp_temp = GameUI.playerXP;
            playerMaxExp_temp = GameUI.getMaxCharXP(GameUI.playerLevel);
            playerLevel_temp = GameUI.playerLevel;

            // Displayed values are taken before the real XP changes, so the bar animates from the
            // old total.
            GameUI.addXPChar(GameUI.myCharID, deltaExp);

            countNum_expbar = 40;
            // If addXPChar moves from level 3 at 90/100 to level 4 at 20, the gap is 20 + 100 − 90
            // = 30, or 0.75 per step over 40 steps.
            playerExp_delta = (GameUI.playerXP + GetDeltaXPBetweenLevels(GameUI.playerLevel, playerLevel_temp) -
                playerExp_temp) / countNum_expbar;
            StartCoroutine("Anim_ExpBar");
        }
        else
        {
            // While the bar is still running, the gap from the displayed value is spread over the
            // steps left, so the bar ends at the new total in the same time.
            GameUI.addXPChar(GameUI.myCharID, deltaExp);
            playerExp_delta = (GameUI.playerXP + GetDeltaXPBetweenLevels(GameUI.playerLevel, playerLevel_temp) -
                playerExp_temp) / countNum_expbar;
        }

        //超时60帧显示该次获得经验
        if (countNum_exptxt <= 0)
        {
            // A fresh counter shows for 75 steps, and each later gain while it is visible resets
            // it to 60.
            countNum_exptxt = 75;

            // The animator and text are looked up once under the player's HP bar and reused.
            if (anim_exptxt == null)
            {
                anim_exptxt = Player.GetMyPlayer().objHPBar.transform.Find("TxtExpAnim")
                    .GetComponent<Animator>();
            }
            if (txt_exptxt == null)
            {
                txt_exptxt = Player.GetMyPlayer().objHPBar.transform.Find("TxtExpAnim/txtExp")
                    .GetComponent<TextMesh>();
            }

            playerExpTxt_delta = 0;

            playerExpTxt_delta += Mathf.RoundToInt(GameUI.playerXP +
                                                   GetDeltaXPBetweenLevels(GameUI.playerLevel, playerLevel_pre) -
                                                   playerExp_pre);
            txt_exptxt.text = "Exp+" + playerExpTxt_delta;

            anim_exptxt.SetTrigger("ExptxtAppearTrigger");
            StartCoroutine("Anim_exptxt");
        }
        else
        {
            countNum_exptxt = 60;

            playerExpTxt_delta += Mathf.RoundToInt(GameUI.playerXP +
                                                   GetDeltaXPBetweenLevels(GameUI.playerLevel, playerLevel_pre) -
                                                   playerExp_pre);
        }
    }

    /// <summary>
    /// Order of the two levels does not matter. It sums the caps from the lower level up to one
    /// below the higher: (5, 3) gives the caps of levels 3 and 4, and equal levels give 0.
    /// </summary>
    private int GetDeltaXPBetweenLevels(int level1, int level2)
    {
        int levelMin = Mathf.Min(level1, level2);
        int levelMax = level1 + level2 - levelMin;

        if (levelMax == levelMin)
        {
            return 0;
        }

        int deltaXP = 0;
        for (int i = levelMin; i < levelMax; ++i)
        {
            deltaXP += GameUI.getMaxCharXP(i);
        }

        return deltaXP;
    }

    /// <summary>
    /// Adds one step per fixed update. Crossing the cap subtracts it and moves up one level, and
    /// the loop stops early if Instance is gone.
    /// </summary>
    IEnumerator Anim_ExpBar()
    {
        anim_expbar.SetTrigger("ExpbarTrigger");
        while (countNum_expbar > 0 && Instance != null)
        {
            countNum_expbar--;
            playerExp_temp += playerExp_delta;

            if (playerExp_temp >= playerMaxExp_temp)
            {
                playerExp_temp -= playerMaxExp_temp;
                playerLevel_temp++;
                playerMaxExp_temp = GameUI.getMaxCharXP(playerLevel_temp);
            }

            img_expBar.fillAmount = playerExp_temp / playerMaxExp_temp;
            if (playerLevel_temp >= GameUI.maxLevel)
            {
                txt_playerLv.text = "Lv.MAX";
            }
            else
            {
                txt_playerLv.text = "Lv." + playerLevel_temp;
            }

            yield return new WaitForFixedUpdate();
        }

        // Snaps to the real values at the end, so rounding in the steps doesn't stay on screen.
        img_expBar.fillAmount = GameUI.playerXP / GameUI.getMaxCharXP(GameUI.playerLevel);
        if (GameUI.playerLevel >= GameUI.maxLevel)
        {
            txt_playerLv.text = "Lv.MAX";
        }
        else
        {
            txt_playerLv.text = "Lv." + GameUI.playerLevel;
        }
    }

    /// <summary>
    /// 获取经验倒计时动画
    /// </summary>
    private int countNum_exptxt;
    private int playerExpTxt_delta;
    private float playerExp_pre;
    private int playerLevel_pre;
    /// <summary>
    /// Rewrites the text each step so gains added meanwhile appear, then triggers the hide
    /// animation if the animator is still there.
    /// </summary>
    IEnumerator Anim_exptxt()
    {
        while (countNum_exptxt > 0 && Instance != null && txt_exptxt != null)
        {
            countNum_exptxt--;
            txt_exptxt.text = "Exp+" + playerExpTxt_delta;
            yield return new WaitForFixedUpdate();
        }
        if (anim_exptxt)
        {
            anim_exptxt.SetTrigger("ExptxtHideTrigger");
        }
    }

    /// <summary>
    /// 记录玩法提示内容
    /// </summary>
    /// <param name="strInfo"></param>
    public void UpdateGameInfo(string strInfo)
    {
        if (string.IsNullOrEmpty(strInfo))
        {
            txtGameInfo.gameObject.SetActive(false);
            btnOpenContinuePopup.SetActive(false);
        }
        else
        {
            txtGameInfo.gameObject.SetActive(true);
            txtGameInfo.text = strInfo;

            if (strInfo.Equals(ScriptLocalization.Get("AWAITING REVIVAL")))
            {
                btnOpenContinuePopup.SetActive(true);
            }
            else
            {
                btnOpenContinuePopup.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void Invoke_pause()
    {
        // The sound plays even when already paused; only the popup is skipped.
        Common.PlayForcedSound("pause1");
        if (GameUI.isPaused)
        {
            return;
        }

        PopupPauseGame.Instance.Show();
    }

    /// <summary>
    /// 金币数与游戏总价值不统一时的debug，点击将刷新黄牌关卡以及生存关卡解锁关系
    /// </summary>
    public void Invoke_Debug_stageUnlock()
    {
        GameUI.setState(GameUI.ST_STAGECLEAR);
        StartCoroutine("debug_stageUnlock");
    }
    /// <summary>
    /// Sets stateFrame to the listed values one fixed update apart while in the stage-clear state.
    /// </summary>
    IEnumerator debug_stageUnlock()
    {
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 1;
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 119;
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 120;
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 421;
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 481;
        yield return new WaitForFixedUpdate();
        GameUI.stateFrame = 541;

        yield return new WaitForFixedUpdate();

        // 修补教学章节
        foreach (var guideByChapterInfo in CsvDataManager.guideDatasByChapter)
        {
            if (GuideManager.GetGuideFinish(guideByChapterInfo.Key))
            {
                continue;
            }
            if ((guideByChapterInfo.Value[0].unlockStageId < GameUI.unlockedStage[0]) &&
                (guideByChapterInfo.Value[0].unlockStageIdOperation == 0))
            {
                GuideManager.SetGuideFinish(guideByChapterInfo.Key);
            }
        }
    }

    /// <summary>
    /// Needs a PointerEventData and a live player; the pointer delta is copied straight into the
    /// player's drag velocity.
    /// </summary>
    public void Invoke_OndargZone(UnityEngine.EventSystems.BaseEventData baseData)
    {
        UnityEngine.EventSystems.PointerEventData eventData = (UnityEngine.EventSystems.PointerEventData)baseData;
        Player.GetMyPlayer().dragVel.x = eventData.delta.x;
        Player.GetMyPlayer().dragVel.y = eventData.delta.y;
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Invoke_respawn()
    {
        if (GameUI.myRespawn > 0)
        {
            Common.PlayForcedSound("click");
            List<string> listRespawn = new List<string>();
            // Keys containing "respawn" are gathered into a list first, so the map is not being
            // enumerated while the pickups' trigger handlers run.
            foreach (DictionaryEntry kvp in MapManager.objectMap)
            {
                if (kvp.Key.ToString().Contains("respawn"))
                {
                    listRespawn.Add(kvp.Key.ToString());
                }
            }

            for (int i = 0; i < listRespawn.Count; ++i)
            {
                Pickup pkRespawn = (Pickup)MapManager.objectMap[listRespawn[i]];
                if (pkRespawn != null)
                {
                    // Each respawn pickup gets the player's child BoxCollider as if the player had
                    // touched it.
                    pkRespawn.OnTriggerEnter(Player.GetMyPlayer().transform.GetComponentInChildren<BoxCollider>()
                        .GetComponent<Collider>());
                }
            }

            // A charge is spent unless regularFlag is set and no respawn pickup was found.
            if (!GameUI.GetInstance().regularFlag || listRespawn.Count > 0)
            {
                DataManager.UpdateRespawns(-1);
                txtMyRespawnNum.text = GameUI.myRespawn + string.Empty;
                btnRespawn.interactable = GameUI.myRespawn > 0;
            }
        }
    }

    /// <summary>
    /// Pressing sets and releasing clears the shared A-button flag.
    /// </summary>
    public void Invoke_pressA()
    {
        UICanvases.isPressA = true;
    }
    public void Invoke_releaseA()
    {
        UICanvases.isPressA = false;
    }
}
