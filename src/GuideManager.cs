/*
 * Runs tutorial chapters made of numbered steps read from guide data rows, and saves each
 * chapter's progress in PlayerPrefs as the id of its last finished step. A chapter starts from a
 * game-state change event or from a trigger that calls StartGuide. NextGuide moves to the next
 * step, and the Guide coroutine shows the mask, the text, an arrow and a clickable copy of the
 * target UI. A click on that copy calls FinishGuide, which saves progress, dispatches step events
 * and chains into NextGuide. Update drops a step whose game state no longer matches, and
 * ForceCloseGuide then lets CheckGuideData finish or reset the half-played chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuideManager : MonoBehaviour
{

    /// <summary>
    /// Each value is a chapterId in the guide data and forms part of that chapter's progress key.
    /// </summary>
    public enum Guide_Chapter
    {
        Chapter_Start = 0, // 开始游戏；游戏引导：战斗规则-闪避-获得金币（ 无UI、无触屏）
        Chapter_GameOperation = 1,//搜集金币：技能介绍（ 无UI、无触屏）
        Chapter_Task = 2,// 彩蛋1 --- 介绍每日任务（ 无UI、无触屏）
        Chapter_TaskInGame = 3,// 彩蛋2 ----任务刷新增加时间（ 无UI、无触屏）
        Chapter_TaskFinished = 4, // 彩蛋3 ---完成任务得星引导
        Chapter_UpgradeAndTalent = 5,// 进入角色界面
        Chapter_Multi = 6, // 介绍多人模式-无限伏地挺身图
        Chapter_Box = 7, //宠物系统箱子-无限伏地挺身图
        Chapter_Pet = 8, //宠物系统引导-无限伏地挺身图
    };


    public const int GUIDEID_UPGRADEANDTALENT_UPDATE_CLICKBTN = 5;//角色界面的升级按钮完成教学
    public const int GUIDEID_MULTI_INLOBBY = 3;//多人模式按钮完成教学
    public const int GUIDEID_BOX_OPENWITHCOIN_CLICKBTN = 8;//箱子界面中普通宝箱里的完成教学
    public const int GUIDEID_PET_UPGRADE = 6;//宠物升级完成教学
    public const int PLAYERLEVEL_BOX = 10;// 箱子出现弹窗等级下限
    public const int GUIDEID_BOX_TOPET = 9;

    public static bool trigger_guideTaskFinished = false;
    public static bool showUpgradeGuidePop = false;
    public static bool showMultiGuidePop = false;
    /// <summary>
    /// Raised when the multiplayer chapter completes at player level PLAYERLEVEL_BOX or above;
    /// cleared as soon as a box chapter step starts.
    /// </summary>
    public static bool showBoxGuidePop = false;

    public GameObject guideRoot;
    public Transform trans_copyBtnRoot;
    public GameObject guideDescRoot;
    public Transform guideDescTypeRoot;
    public Button maskBtn;
    public GameObject arrowObj;
    public GameObject copyBtn;
    public GameObject objMasktargetUI;

    /// <summary>
    /// Static, so every GuideManager instance shares the current chapter; it is 0 after a chapter
    /// ends or its data runs out.
    /// </summary>
    private static int m_curChapterId;
    public int curChapterId
    {
        get
        {
            return m_curChapterId;
        }
    }

    /// <summary>
    /// 1-based id of the current step. StartGuide stores one less, and NextGuide increments it
    /// before looking the step up.
    /// </summary>
    private int m_curGuideId;
    public int curGuideId
    {
        get
        {
            return m_curGuideId;
        }
    }

    private GuideData m_curData;
    private List<GuideData> m_curDatas;

    /// <summary>
    /// Time scale saved before a pausing step sets it to 0; it is restored when the step finishes
    /// or is force closed.
    /// </summary>
    private float lastTimeScale;
    /// <summary>
    /// True from the start of the Guide coroutine until FinishGuide or ForceCloseGuide. While it is
    /// true, StartGuide refuses new chapters and Update watches the game state.
    /// </summary>
    private static bool m_guiding = false;
    public static bool guiding
    {
        get
        {
            return m_guiding;
        }
    }

    private static GuideManager instance;
    public static GuideManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// If every guide is done, the object is deactivated before instance is assigned, so this
    /// component sets Instance only while guides remain.
    /// </summary>
    void Start()
    {
        if (GetAllGuideFinish())
        {
            this.gameObject.SetActive(false);
            return;
        }
        instance = this;
    }

    void OnEnable()
    {
        EvtBase<EvtDelegate<int>>.Register("EVT_GAME_STATE_CHANGE", CheckStartGuide_GameStateChange);
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<int>>.Unregister("EVT_GAME_STATE_CHANGE", CheckStartGuide_GameStateChange);
    }

    void Update()
    {
        if (!m_guiding)
        {
            return;
        }
        // Each step belongs to one GameUI.state; if the game moves to another state mid-step, the
        // step is abandoned.
        if (m_curData.gameState != GameUI.state)
        {
            Debug.Log(" ~~ForceCloseGuide : m_curData.id=" + m_curData.id + ", GameUI.state=" + GameUI.state);
            ForceCloseGuide();
            return;
        }
    }

    /// <summary>
    /// Counts presses of the skip button; FinishGuide resets it to 0, so finishing a step restarts
    /// the count.
    /// </summary>
    private int m_skipTag = 0;
    //按6下跳过所有教学
    public void Invoke_DebugSkipGuide()
    {
        m_skipTag++;
        if (m_skipTag < 6)
        {
            return;
        }
        // On the sixth press this marks every chapter finished and sets the unlocked stage to 6.
        // It sets two stage achievement progress values to 5 where they are below 6 and saves
        // them, then saves the record and quits.
        SetAllGuideFinish();
        GameUI.unlockedStage[0] = 6;
        if (DataManager.achievementProgress[TypeManager.AchievementType.Achieve_SingleStageFirstWin] < 6)
        {
            DataManager.achievementProgress[TypeManager.AchievementType.Achieve_SingleStageFirstWin] = 5;
            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_SingleStageFirstWin, 5);
            PlayerPrefs.Save();
        }
        if (DataManager.achievementProgress[TypeManager.AchievementType.Achieve_StageWinSum] < 6)
        {
            DataManager.achievementProgress[TypeManager.AchievementType.Achieve_StageWinSum] = 5;
            PlayerPrefs.SetInt("DATA_ACHIEVEMENT_EACH_PROGRESS" + (int)TypeManager.AchievementType.Achieve_StageWinSum, 5);
            PlayerPrefs.Save();
        }
        GameUI.saveRecord();
        Application.Quit();
    }

    /// <summary>
    /// Runs on every game-state change. Among rows for this state that use the state-change
    /// trigger, the first row that passes all its unlock checks picks the chapter and the step. The
    /// method returns after that row whether or not a step starts.
    /// </summary>
    void CheckStartGuide_GameStateChange(int gameState)
    {
        if (GetAllGuideFinish())
        {
            return;
        }

        List<GuideData> gameStateList = CsvDataManager.guideDatas.FindAll(o => o.gameState == gameState);
        gameStateList = gameStateList.FindAll(o => o.TriggerType == TypeManager.GuideTriggerType.Trigger_GameStateChange);
        if (gameStateList.Count == 0)
        {
            return;
        }

        int chapterIdTemp = 0;
        int guideIdTemp = 0;

        foreach (GuideData gameStateItem in gameStateList)
        {
            if (GetGuideFinish(gameStateItem.chapterId))
            {
                continue;
            }
            // unlockStageIdOperation picks the stage test: -1 needs unlockStageId above the
            // unlocked stage, 0 needs them equal, and 1 needs unlockStageId below it; any other
            // value skips the test. E.g. operation 0 with unlockStageId 3 passes only when
            // unlockedStage[0] is 3.
            if (gameStateItem.unlockStageIdOperation == -1 && gameStateItem.unlockStageId <= GameUI.unlockedStage[0])
            {
                continue;
            }
            if (gameStateItem.unlockStageIdOperation == 0 && gameStateItem.unlockStageId != GameUI.unlockedStage[0])
            {
                continue;
            }
            if (gameStateItem.unlockStageIdOperation == 1 && gameStateItem.unlockStageId >= GameUI.unlockedStage[0])
            {
                continue;
            }
            // A value of -1 turns off the level check and the prerequisite-chapter check below;
            // otherwise the level must be reached and the named chapter's saved progress must
            // reach the given step.
            if (gameStateItem.unlockPlayerLevel > -1 && gameStateItem.unlockPlayerLevel > GameUI.playerLevel)
            {
                continue;
            }
            if (gameStateItem.checkGuideFinishedChapterId > -1 && GetGuide(gameStateItem.checkGuideFinishedChapterId) < gameStateItem.checkGuideFinishedGuideId)
            {
                continue;
            }

            chapterIdTemp = gameStateItem.chapterId;
            // By default the chapter resumes after its saved progress (progress 2 looks up step
            // 3); ignorePreGuide starts at this row's own step instead.
            if (!gameStateItem.ignorePreGuide)
            {
                guideIdTemp = GetGuide(gameStateItem.chapterId);
            }
            else
            {
                guideIdTemp = gameStateItem.guideId - 1;
            }
            GuideData canStartGuide = CsvDataManager.guideDatas.Find(o => o.chapterId == chapterIdTemp && o.guideId == guideIdTemp + 1);
            if (canStartGuide.gameState == gameState)
            {
                // GetHashCode of an int-based enum returns its value. Starting the upgrade chapter
                // from scratch resets the selected character to 0.
                if (chapterIdTemp == GuideManager.Guide_Chapter.Chapter_UpgradeAndTalent.GetHashCode() && guideIdTemp == 0)
                {
                    GameUI.selectedCharID = 0;
                }
                StartGuide(chapterIdTemp, guideIdTemp);
            }
            return;
        }
    }

    /// <summary>
    /// Takes a 1-based step id and passes one less, because NextGuide increments before the lookup;
    /// guideId 1 starts at the first step.
    /// </summary>
    public void StartGuideFromGuideID(int chapterId, int guideId = 1)
    {
        StartGuide(chapterId, guideId - 1);
    }

    public void StartGuideFromGuideID(Guide_Chapter chapterId, int guideId = 1)
    {
        StartGuideFromGuideID((int)chapterId, guideId);
    }

    /// <summary>
    /// guideId is the number of steps already done. The call is rejected if all guides are done, a
    /// step is running or the chapter is finished. m_curChapterId is assigned before the finish
    /// check, so it changes even when the chapter turns out to be done.
    /// </summary>
    public void StartGuide(int chapterId, int guideId = 0)
    {
        Debug.Log("StartGuide==================chapterId=" + chapterId + ", guideId=" + guideId);
        if (GetAllGuideFinish())
        {
            return;
        }
        if (m_guiding)
        {
            return;
        }
        m_curChapterId = chapterId;
        if (GetGuideFinish(m_curChapterId))
        {
            return;
        }
        m_curDatas = CsvDataManager.guideDatas.FindAll(o => o.chapterId == m_curChapterId);
        if (m_curDatas.Count == 0)
        {
            Debug.Log("未找到教学数据：chapterId = " + m_curChapterId);
            return;
        }
        m_curGuideId = guideId;
        NextGuide(true);
    }

    public void StartGuide(Guide_Chapter chapterId, int guideId = 0)
    {
        StartGuide((int)chapterId, guideId);
    }

    /// <summary>
    /// Advances to the next step and runs it only on a first start or when the step is set to
    /// follow its predecessor. Other steps wait for their own trigger to call StartGuide again.
    /// </summary>
    void NextGuide(bool firstStart = false)
    {
        m_curGuideId++;
        // Past the last step the chapter ends; e.g. with 4 rows, id 5 resets both chapter and step
        // to 0.
        if (m_curGuideId > m_curDatas.Count)
        {
            Debug.Log("当前教学结束！");
            m_curGuideId = 0;
            m_curChapterId = 0;
            return;
        }

        m_curData = m_curDatas.Find(o => o.guideId == m_curGuideId);
        if (m_curData == null)
        {
            Debug.Log("当前教学未结束，但是找不到教学数据！m_curGuideId=" + m_curGuideId);
            m_curGuideId = 0;
            m_curChapterId = 0;
            return;
        }

        if (m_curData.gameState != GameUI.state)
        {
            Debug.Log("当前gameState不满足教学条件！GameUI.state=" + GameUI.state + ", m_curData.gameState=" + m_curData.gameState);
            return;
        }

        if (m_curData.TriggerType == TypeManager.GuideTriggerType.Trigger_LastGuideFinish || firstStart)
        {
            StartCoroutine(Guide());
        }
    }

    /// <summary>
    /// Shows one step. Everything before the yield happens at once and the rest after delayTime
    /// real seconds, so a zero time scale does not hold the step back.
    /// </summary>
    IEnumerator Guide()
    {
        if (m_curData.chapterId == (int)Guide_Chapter.Chapter_Box)//箱子教学，弹窗标记置为false
        {
            showBoxGuidePop = false;
        }

        Evt<int, int>.Dispatch("EVT_GUIDE_STEP_START", m_curChapterId, m_curGuideId);

        m_guiding = true;
        guideRoot.SetActive(true);
        guideDescRoot.SetActive(false);
        objMasktargetUI.SetActive(m_curData.maskTargetUI);
        yield return new WaitForSecondsRealtime(m_curData.delayTime);

        if (!string.IsNullOrEmpty(m_curData.guideDesc))
        {
            guideDescRoot.SetActive(true);
            // guideDescType names the child of guideDescTypeRoot to show, and its first Text
            // receives the description.
            Transform t = guideDescTypeRoot.SetOneChildActive(m_curData.guideDescType, true);
            t.GetComponentInChildren<Text>().text = m_curData.guideDesc;
        }
        else
        {
            guideDescRoot.SetActive(false);
        }

        // The full-screen mask takes clicks only on steps that allow a tap to move on, and in that
        // case it takes selection focus.
        maskBtn.interactable = m_curData.touchScreenSkipGuide;
        if (m_curData.touchScreenSkipGuide)
        {
            GameUI.selectedButton = maskBtn.GetComponent<Button>();
            GameUI.focusSelectedButton();
        }

        if (!string.IsNullOrEmpty(m_curData.targetUIName))
        {
            //生成目标的一份拷贝
            trans_copyBtnRoot.DeleteAllChild();
            // The target is found by path below this manager's own transform. The copy is created
            // under the target's parent and given the target's position and scale. It is then
            // moved under trans_copyBtnRoot with its world position kept, so it sits exactly over
            // the original.
            GameObject targetUI = transform.Find(m_curData.targetUIName).gameObject;
            copyBtn = Instantiate(targetUI, targetUI.transform.parent);
            copyBtn.transform.position = targetUI.transform.position;
            copyBtn.transform.localScale = targetUI.transform.localScale;
            copyBtn.transform.SetParent(trans_copyBtnRoot);
            // Every copy ends up with a Button whose click finishes the step; a copy that lacks
            // one gets a Button added.
            if (copyBtn.GetComponent<Button>())
            {
                copyBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    FinishGuide();
                });
            }
            else
            {
                copyBtn.AddComponent<Button>();
                copyBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    FinishGuide();
                });
            }
            copyBtn.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.None };
            GameUI.selectedButton = copyBtn.GetComponent<Button>();
            GameUI.focusSelectedButton();

            //实战超能力点击后超能力减一、给场内玩家发必杀道具
            if (m_curData.targetUIName.Contains("btnGameA"))
            {
                copyBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    GameUI.myAmmo--;
                    Evt.Dispatch("EVT_MYAMMO_UPDATE");

                    Player.GetMyPlayer().doSuper();
                    Common.GetInstance().sendSuper(Player.GetMyPlayer().objectID);
                });
            }
        }

        if (m_curData.ShowArrow)
        {
            arrowObj.SetActive(true);
            // Placing the arrow on the target reads copyBtn, so such a step needs a targetUIName.
            if (m_curData.arrowPosIsTarget)
            {
                arrowObj.transform.position = copyBtn.transform.position;
            }
            else
            {
                arrowObj.transform.localPosition = new Vector3(m_curData.arrowPosX, m_curData.arrowPosY);
            }
        }
        else
        {
            arrowObj.SetActive(false);
        }

        // The pause is applied last, after the delay, so the game keeps running while the step
        // waits.
        if (m_curData.pauseGame)
        {
            lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Called by a click on the copy. Restores time, hides the overlay, saves this step id as the
    /// chapter's progress, reports it, and then NextGuide chains on. Saving the last id equals the
    /// row count, which marks the chapter finished.
    /// </summary>
    public void FinishGuide()
    {
        m_skipTag = 0;
        if (m_curData.pauseGame)
        {
            Time.timeScale = lastTimeScale;
        }

        m_guiding = false;
        trans_copyBtnRoot.DeleteAllChild();
        guideRoot.SetActive(false);

        SaveGuide(m_curChapterId, m_curGuideId);
        GuideEvent(m_curData.id);
        Evt<int, int>.Dispatch("EVT_GUIDE_STEP_FINISH", m_curChapterId, m_curGuideId);

        // Completing the multiplayer chapter grants one energy-free item and saves the flag; the
        // box popup is raised only at level PLAYERLEVEL_BOX or above.
        if (m_curChapterId == Guide_Chapter.Chapter_Multi.GetHashCode() && GetGuideFinish(Guide_Chapter.Chapter_Multi))
        {
            //多人模式教学完成，添加一次不消耗体力标记
            DataManager.UpdateItems(TypeManager.ItemType.Item_energyNoCost, 1, 0, true);
            PlayerPrefs.SetInt("DATA_GUIDE_ENERGY_NO_COST", 1);
            PlayerPrefs.Save();
            DataManager.guideEnergyNoCost = true;
            if (GameUI.playerLevel >= PLAYERLEVEL_BOX)
            {
                GuideManager.showBoxGuidePop = true;
            }
        }
        if (m_curChapterId == Guide_Chapter.Chapter_TaskFinished.GetHashCode() && GetGuideFinish(Guide_Chapter.Chapter_TaskFinished))
        {
            GuideManager.showUpgradeGuidePop = true;
        }

        NextGuide();
    }

    public void ForceCloseGuide()
    {
        if (!m_guiding)
        {
            return;
        }
        // A step still in its delay has not paused the game yet: its coroutine is stopped, and a
        // running game keeps its scale.
        StopAllCoroutines();
        if (m_curData.pauseGame && Time.timeScale == 0)
        {
            Time.timeScale = lastTimeScale;
        }

        m_guiding = false;
        trans_copyBtnRoot.DeleteAllChild();
        guideRoot.SetActive(false);

        // The abandoned step is not saved, so the repair pass decides whether its chapter finishes
        // or restarts.
        CheckGuideData();
    }
    public static void GuideEvent(int id)
    {
        EventCollection.EventSend_Guide(56, id);
    }



    /*--- ~~~ Save And Reset ---*/
    #region  SaveAndReset
    public static bool GetAllGuideFinish()
    {
        return PlayerPrefs.GetInt("DATA_GUIDE_FINHSH_FLAG", 0) == 1 || GetGuideFinish(Guide_Chapter.Chapter_Pet);
    }
    public static void SetAllGuideFinish()
    {
        PlayerPrefs.SetInt("DATA_GUIDE_FINHSH_FLAG", 1);
        PlayerPrefs.Save();
        //所有教学设为完成
        foreach (int key in CsvDataManager.guideDatasByChapter.Keys)
        {
            SetGuideFinish(key);
        }
    }


    /// <summary>
    /// A chapter is finished once its saved progress reaches its number of rows, e.g. 5 of 5.
    /// </summary>
    public static bool GetGuideFinish(int chapterId)
    {
        return PlayerPrefs.GetInt("DATA_GUIDE_FINISH_1024" + chapterId, 0) >= CsvDataManager.guideDatasByChapter[chapterId].Count;
    }
    public static bool GetGuideFinish(Guide_Chapter chapterId)
    {
        return PlayerPrefs.GetInt("DATA_GUIDE_FINISH_1024" + (int)chapterId, 0) >= CsvDataManager.guideDatasByChapter[(int)chapterId].Count;
    }

    public static void SetGuideFinish(Guide_Chapter chapterId)
    {
        SetGuideFinish((int)chapterId);
    }
    /// <summary>
    /// Dispatches start and finish for steps 1 to Count so that listeners react as if each step had
    /// played, then saves Count as the progress.
    /// </summary>
    public static void SetGuideFinish(int chapterId)
    {
        for (int i = 1; i <= CsvDataManager.guideDatasByChapter[chapterId].Count; i++)
        {
            Evt<int, int>.Dispatch("EVT_GUIDE_STEP_START", chapterId, i);
            Evt<int, int>.Dispatch("EVT_GUIDE_STEP_FINISH", chapterId, i);
        }
        PlayerPrefs.SetInt("DATA_GUIDE_FINISH_1024" + chapterId, CsvDataManager.guideDatasByChapter[chapterId].Count);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Progress 0 replays the chapter from step 1.
    /// </summary>
    public static void ResetGuide(int chapterId)
    {
        PlayerPrefs.SetInt("DATA_GUIDE_FINISH_1024" + chapterId, 0);
        PlayerPrefs.Save();
    }

    public static int GetGuide(int chapterId)
    {
        return PlayerPrefs.GetInt("DATA_GUIDE_FINISH_1024" + chapterId, 0);
    }
    public static int GetGuide(Guide_Chapter chapterId)
    {
        return GetGuide((int)chapterId);
    }

    public static void SaveGuide(int chapterId, int guideId)
    {
        PlayerPrefs.SetInt("DATA_GUIDE_FINISH_1024" + chapterId, guideId);
        PlayerPrefs.Save();
    }
    #endregion


    /// <summary>
    /// 进入游戏检查教学数据是否有误
    /// </summary>
    public static void CheckGuideData()
    {
        foreach (var datas in CsvDataManager.guideDatasByChapter)
        {
            if (GetGuideFinish(datas.Key))
            {
                continue;
            }
            if (GetGuide(datas.Key) > 0)
            {
                GuideData nextData = datas.Value.Find(o => o.guideId == GetGuide(datas.Key) + 1);
                if (nextData == null)
                {
                    Debug.Log("教学数据配置有误！chapterid=" + datas.Key + ", GuideManager.GetGuide(datas.Key)=" + GetGuide(datas.Key));
                    continue;
                }
                // Progress at or past the upgrade click step calls CharStasUpgrade with -1 and
                // refunds the price saved under DATA_GUIDE_UPGRADE_PRICE; that key is then
                // deleted.
                if (datas.Key == Guide_Chapter.Chapter_UpgradeAndTalent.GetHashCode() && GetGuide(Guide_Chapter.Chapter_UpgradeAndTalent) >= GUIDEID_UPGRADEANDTALENT_UPDATE_CLICKBTN)
                {
                    //退出游戏时还处于触发点击升级按钮时
                    DataManager.CharStasUpgrade(0, 0, -1);
                    int upgradePrice = PlayerPrefs.GetInt("DATA_GUIDE_UPGRADE_PRICE", 0);
                    DataManager.UpdateCoins(upgradePrice);
                    PlayerPrefs.DeleteKey("DATA_GUIDE_UPGRADE_PRICE");
                }
                if (datas.Key == Guide_Chapter.Chapter_Pet.GetHashCode() && GetGuide(Guide_Chapter.Chapter_Pet) >= GUIDEID_PET_UPGRADE)
                {
                    //退出游戏时还处于触发点击升级按钮时
                    DataManager.PetUpdateFragments(0, 1);
                    DataManager.PetUpgrade(0, -1);
                }
                if (nextData.canSkipToFinish)
                {
                    SetGuideFinish(datas.Key);
                }
                else
                {
                    ResetGuide(datas.Key);
                }
            }
            else
            {
                // A task-finished chapter that never started is marked complete when the in-game
                // task chapter is done and TaskController reports the guide task finished.
                if (datas.Key == Guide_Chapter.Chapter_TaskFinished.GetHashCode() && GetGuideFinish(Guide_Chapter.Chapter_TaskInGame)
                    && !GetGuideFinish(Guide_Chapter.Chapter_TaskFinished) && TaskController.GetGuideTaskFinished())
                {
                    SetGuideFinish(Guide_Chapter.Chapter_TaskFinished);
                }
            }
        }

        // For an unfinished box chapter the box time is reset; for an unfinished pet chapter both
        // pet slots are cleared to -1 in PlayerPrefs and GameUI.
        if (!GetGuideFinish(Guide_Chapter.Chapter_Box))
        {
            DataManager.ResetGuideBoxTime();
        }
        if (!GetGuideFinish(Guide_Chapter.Chapter_Pet))
        {
            PlayerPrefs.SetInt("myPetID0", -1);
            PlayerPrefs.SetInt("myPetID1", -1);
            PlayerPrefs.Save();
            GameUI.myPetID[0] = -1;
            GameUI.myPetID[1] = -1;
        }
        
        
    }
}
