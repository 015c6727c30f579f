/*
 * Settles the end of a stage for single and multiplayer floors through static methods that share
 * GameUI's static state, mainly mapID, curFloorData and the per-floor unlockedStage array.
 * StageSuccess posts achievements and events, advances the position with NextStage, then switches
 * GameUI to an ending, stage select, ready screen or the lobby. UnlockStageAndFloor raises unlock
 * progress from mapID as it stands and saves, so its result depends on whether NextStage has
 * already moved mapID on. LeaveGame tears down a running stage, and PauseGame and ResumeGame
 * toggle the pause flag and time scale.
 */
using UnityEngine;
using System;

/// <summary>
/// Game result.
/// 把遊戲全部的結束參數都寫在這裡面。+成功失敗
/// </summary>
public class GameResult : MonoBehaviour
{
	public bool	gameWin;	//true 就是win	flase就是lose

    private int curFloor;
    private int curMap;

    void FixedUpdate()
	{
	}

    public static void UnlockStageAndFloor()
    {
        int curMap = GameUI.mapID;
        // unlockedStage holds, per floor id, the highest map that may be entered; clearing map 3
        // raises it to 4 and it is never lowered, so the guide flag and first-win achievement fire
        // only on a first clear.
        if (GameUI.unlockedStage[GameUI.curFloorData.id] < curMap + 1)
        {
            GameUI.unlockedStage[GameUI.curFloorData.id] = curMap + 1;
            //新手引导
            if (curMap == 5 && GameUI.curFloorData.id == 0)
            { GuideManager.showMultiGuidePop = true; }
            //成就
            if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Single)
                PopupAchievement.UpdateAchievement(TypeManager.AchievementType.Achieve_SingleStageFirstWin);
        
        }

        if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Single)
        {
            // Clearing the last map of a single floor (mapID equal to the stage count) opens map 1
            // of the next floor, unless this is the top floor or that floor is already open.
            if ((curMap == CsvDataManager.stageDatas.Count) && (GameUI.curFloorData.id < DataManager.GetMaxFloorByType(TypeManager.FloorType.Floor_Single).id) && GameUI.unlockedStage[GameUI.curFloorData.id + 1] < 1)
            {
                GameUI.unlockedStage[GameUI.curFloorData.id + 1] = 1;
            }
        }
        else if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Multi)
        { 
            // Starts from the multiplayer floor record; clearing map 10 guarantees floor id + 1
            // and map 15 floor id + 2, e.g. floor id 3 clearing map 15 with record 4 gives max(5,
            // 4) = 5.
            int floorBaseId = DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).id;

            if (curMap == 10)
            {
                floorBaseId = Mathf.Max(GameUI.curFloorData.id + 1, floorBaseId);
            }
            else if (curMap == 15)
            {
                floorBaseId = Mathf.Max(GameUI.curFloorData.id + 2,floorBaseId);
            }
            floorBaseId = Mathf.Min(floorBaseId, GameUI.MAX_FLOOR + 2);
            // When the target passes the record, every multiplayer floor from the lowest up to
            // floorBaseId - 2 is marked fully cleared with stage count + 1.
            if (floorBaseId > DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).id)
            {
                for (int id = DataManager.GetMinFloorByType(TypeManager.FloorType.Floor_Multi).id; id < (floorBaseId - 1); id++)
                {
                    GameUI.unlockedStage[id] = CsvDataManager.stageDatas.Count + 1;
                }
            }
            GameUI.unlockedStage[floorBaseId] = Mathf.Max(1, GameUI.unlockedStage[floorBaseId]);
            //成就
            PopupAchievement.UpdateAchievementTo(TypeManager.AchievementType.Achieve_MultiFloorUnlock, floorBaseId - 2);
        }
        GameUI.saveRecord();
    }
    /// <summary>
    /// 單機階段成功結算，下一步驟 呼叫成功歸來畫面
    /// </summary>
    public static void StageSuccess()
    {
        //成就
        PopupAchievement.UpdateAchievement(TypeManager.AchievementType.Achieve_StageWinSum);

        EventCollection.EventSend_CoinsInSingleMode(10,GameUI.coinsInStage,GameUI.curFloorData.floorId,GameUI.mapID);

        if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Single)
        {
            //单机成就
            PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_SingleStageWinSum);

            EventCollection.EventSend_SingleMode(6, GameUI.curFloorData.floorId, GameUI.mapID);

            // The endings follow the story stages just cleared.
            int clearedMap = GameUI.mapID;
            NextStage();
            if (clearedMap == 15)
            {
                GameUI.GetInstance().menuLoad.SetToShow(true, false);
                GameUI.endId = GameUI.EndType.EndGameTV;
                GameUI.setState(GameUI.ST_END);
            }
            else if (clearedMap == 10)
            {
                GameUI.GetInstance().menuLoad.SetToShow(true, false);
                GameUI.endId = GameUI.EndType.EndGameVideo;
                GameUI.setState(GameUI.ST_END);
            }
            else
            {
                GameUI.GetInstance().menuLoad.SetToShow(true, false);
                MenuController_Stage.ReInit(true);
                GameUI.setState(GameUI.ST_STAGESELECT);
            }
        }
        else if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Multi)
        {
            //联机成就
            PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_MultiStageWinSum);

            EventCollection.EventSend_MultiMode(9, GameUI.curFloorData.floorId, GameUI.mapID);
            // Clearing map 15 on the top floor ends the run: UI, overlay and rooms are removed and
            // Photon disconnects before returning to the lobby.
            if (GameUI.curFloorData.floorId == GameUI.MAX_FLOOR  && GameUI.mapID == 15)
            {
                //多机结束
                GameUI.Destroy(GameUI.objUI);
                GameUI.removeOverlay();
                MapManager.removeRooms();
                PhotonNetwork.Disconnect();
                GameUI.setState(GameUI.ST_LOBBY);
            }
            else if (!GameUI.energyFlag)
            {


                // Play goes on when energy remains or the mode charges none; otherwise the energy
                // purchase popup appears.
                if (GameUI.myEnergy > 0 || !DataManager.EnergyCost())
                {
                    GameUI.GetInstance().menuLoad.SetToShow(true, false);
                    if (DataManager.EnergyCost())
                        DataManager.UpdateEnergy(-1); // 胜利扣除一点活力，引导模式不能扣选
                    GameUI.setState(GameUI.ST_READY);
                    GameUI.Ins.SetShowLoading(false);
                    GameUI.saveRecord();
                }
                else
                {
                    PopupPurchase_EnergyInGame.Instance.Show();
                    Common.GetInstance().sendGetFreePlayer();
                }
                // Runs in both branches, so the position advances even while the purchase popup is
                // shown.
                GameResult.NextStage();
                Common.GetInstance().sendStage();
            }
        }
    }

    /// <summary>
    /// With 15 stages, mapID 15 on a floor below the top becomes map 1 of floorId + 1, a lower
    /// mapID just increments, and the last map of the top floor leaves everything unchanged.
    /// </summary>
    public static void NextStage()                                    //完成目前地关卡
    {
        // 切楼层
        if (GameUI.mapID == CsvDataManager.stageDatas.Count && GameUI.curFloorData.id < DataManager.GetMaxFloorByType(GameUI.curFloorData.FloorType).id)
        {
            GameUI.mapID = 1;
            GameUI.SetCurFloorData(GameUI.curFloorData.FloorType, GameUI.curFloorData.floorId + 1);
        }
        // 下一关卡
        else if (GameUI.mapID < CsvDataManager.stageDatas.Count)
        {
            GameUI.mapID++;
        }
    }
    /// <summary>
    /// 离开关卡:在暂停选单上点击离开按钮会被呼叫
    /// </summary>
    public static void LeaveGame()
    {
        // Restores time because PauseGame may have set it to 0 in single play.
        Time.timeScale = 1;
        Common.music.Stop();
        GameUI.removeOverlay();
        Destroy(MapManager.rootRoom);//删除地图实体

        GameUI.energyFlag = false;
        GameUI.energyPurchaseFlag = false;
        GameUI.reviveFlag = false;

        if (PopupPauseGame.Instance.showFlag)
        { PopupPauseGame.Instance.Hide(); }
        // Multiplayer returns early, so the guide check at the end runs only after leaving a
        // single-player stage.
        if (GameUI.curFloorData.FloorType == TypeManager.FloorType.Floor_Multi)
        {
            PhotonMenu.getInstance().Disconnect();
            GameUI.Destroy(GameUI.objUI);
            GameUI.setState(GameUI.ST_LEAVEGAMEMULTI);
            return;
        }
        else
        {
            GameUI.powerLv = 0;
            GameUI.saveRecord();
            MenuController_Stage.ReInit(true);
            GameUI.setState(GameUI.ST_STAGESELECT);
            if (!GameUI.isMulti)
                EventCollection.EventSend_CoinsInSingleMode(10, GameUI.coinsInStage, GameUI.curFloorData.floorId, GameUI.mapID);
        }
        //退出引导关卡回到第一关
        if (GameUI.unlockedStage[0] == 1
          && !GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_GameOperation) && !GuideManager.GetAllGuideFinish())
        { GuideManager.CheckGuideData(); }
    }

    public static void PauseGame()
    {
        GameUI.isPaused = true;
        // In multiplayer only the pause flag is set and the game keeps running.
        if (!GameUI.isMulti)
            Time.timeScale = 0;
    }

    public static void ResumeGame()
    {
        GameUI.isPaused = false;
        Time.timeScale = 1;
    }
}
