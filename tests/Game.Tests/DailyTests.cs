/*
 * Drives the daily reward popup, the task and achievement lists, the quest board, chests and
 * energy through play's commands on a booted game, then checks coins, energy, saved progress and
 * the printed screen. The clock is moved by editing saved times or TimeManager's fields, and a
 * later pause or wait makes the game act on them. A missing "btnCollect [button]" line is how a
 * test sees that nothing is left to claim.
 */
using UnityEngine;
using Xunit;

public class DailyTests : GameTest
{
	[Fact]
	public void DailyRewardIsClaimedOnceAndTheNextDayAfterADayBoundary()
	{
		Program.Boot();
		Assert.Contains("btnCollect [button]", Play("tap PopupDailyReward.Show", "show"));
		Play("click btnCollect");
		Assert.Equal(100, GameUI.myCoin);
		// Reopening and tapping GetReward again shows no button and pays nothing, so coins stay at
		// 100.
		Assert.DoesNotContain("btnCollect [button]", Play("tap PopupDailyReward.Show", "tap DailyRewardItem.GetReward", "show"));
		Assert.Equal(100, GameUI.myCoin);

		// The last claim was yesterday: the re-sync on pause makes day 2 claimable.
		DataManager.lastCollectTime -= 24 * 60 * 60;
		// Moving lastCollectTime back by 24*60*60 = 86400 is one day. After the popup is closed,
		// the pause leaves slot 2 of dailyRewardState at 1.
		Play("tap PopupDailyReward.Invoke_Close", "pause");
		Assert.Equal(1, DataManager.dailyRewardState[2]);
		Play("tap PopupDailyReward.Show", "click btnCollect");
		Assert.Equal(15, GameUI.myEnergy);
	}

	[Fact]
	public void UnsyncedClockRefusesTheRewardAndUsesLocalTimeUntilThePauseResync()
	{
		Program.Boot();
		TimeManager.isSync = false;
		TimeManager.serverTimestamp = 0;
		string screen = Play("tap PopupDailyReward.Show", "tap DailyRewardItem.GetReward", "show");
		Assert.DoesNotContain("btnCollect [button]", screen);
		Assert.Equal(0, GameUI.myCoin);
		// curTime falls back to localTime divided by 1000 as integers. For example, a localTime of
		// 5000999 gives 5000.
		Assert.Equal(TimeManager.localTime / 1000, TimeManager.curTime);

		Play("pause");
		Assert.True(TimeManager.isSync);
		// The pause re-syncs the clock: serverTimestamp lands no more than 10000 below localTime
		// and never above it.
		Assert.InRange(TimeManager.serverTimestamp, TimeManager.localTime - 10000, TimeManager.localTime);
	}

	[Fact]
	public void AnOpenDailyRewardPopupOffersTheClaimableDayOnceTimeIsSynced()
	{
		Program.Boot();
		// Opened while unsynced, the popup has no button. The pause's sync must refresh the popup
		// in place, without reopening it.
		TimeManager.isSync = false;
		Assert.DoesNotContain("btnCollect [button]", Play("tap MenuController_Title.Invoke_DailyReward", "show"));
		Assert.Contains("btnCollect [button]", Play("pause", "show"));
	}

	[Fact]
	public void DailyTaskAndAchievementRewardsAreClaimedOnceAndTheNextTierShows()
	{
		Program.Boot();
		DataManager.CharPurchase(1);
		DataManager.CharStasUpgrade(1, 0, 3);
		Assert.Contains("txtCurProgress: \"3/3\"", Play("tap PopupAchievement.Show", "show"));
		// GetReward is tapped twice, yet coins read 100, so the second tap pays nothing.
		Play("tap DailyTaskItem.Invoke_GetReward", "tap DailyTaskItem.Invoke_GetReward");
		Assert.Equal(100, GameUI.myCoin);

		Play("tap PopupAchievement.Invoke_achievement", "tap AchievementItem.Invoke_GetReward");
		Assert.Equal(5, DataManager.pet_Fragments[1]);
		Assert.Contains("txtDesc: \"Own 4 heroes\"", Play("show"));

		// Closed on the daily tab and reopened on the achievements tab, a time sync leaves that tab open.
		Play("tap PopupAchievement.Invoke_dailyTask", "tap PopupAchievement.Invoke_OK", "tap PopupAchievement.Show", "tap PopupAchievement.Invoke_achievement",
			"pause");
		Assert.Contains("imgAchievement <selBtn>", Play("show"));
	}

	[Fact]
	public void ClearedStagePaysItsQuestAndTheEmptySlotRefillsWhenItsTimerEnds()
	{
		Program.Boot();
		// Pointing mapID at quest slot 1's map and entering ST_STAGECLEAR directly lets the wait
		// run that quest's stage-clear handling without playing the stage.
		GameUI.mapID = TaskController.GetTaskData(1).mapId;
		GameUI.setState(GameUI.ST_STAGECLEAR);
		Play("wait 130");
		Assert.Equal(200, GameUI.myCoin);
		Assert.Equal(1, DataManager.dailyTaskProgress[TypeManager.AchievementType.Achieve_FinishTaskCount]);
		Assert.True(TaskController.GetTaskData(1).IsDataNull());
		// The emptied slot shows only its countdown; the free-refresh slot has no reroll button.
		GameUI.setState(GameUI.ST_STAGESELECT);
		string board = Play("tap MenuController_Stage.Invoke_OpenTask", "show");
		Assert.Contains("taskItem1/objCountDown/txtCountDown", board);
		Assert.DoesNotContain("taskItem1/objTask", board);
		Assert.DoesNotContain("taskRefresh/objTask", board);

		// Saving slot 1's refresh time 15*60 = 900 before curTime lets the next wait treat the
		// countdown as over and refill the slot.
		TaskController.SaveTaskDataRefreshTime(1, TimeManager.curTime - 15 * 60);
		Play("wait 2");
		Assert.False(TaskController.GetTaskData(1).IsDataNull());

		// Too few coins for a reroll: the prompt leads to the store.
		GameUI.setState(GameUI.ST_STAGESELECT);
		Play("tap MenuController_Stage.Invoke_OpenTask", "tap TaskItem.Invoke_Refresh");
		Assert.StartsWith("screen: uiStore", Play("tap TaskController.Invoke_GoStore", "show"));
	}

	[Fact]
	public void PaidRerollsOnTheGuidesFixedStageGiveANewQuestEachTime()
	{
		Program.Boot();
		// The 900 coins are all spent by the three Refresh taps. The quest type before the last
		// tap is kept to show that this tap changed it.
		GameUI.myCoin = 900;
		Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_OpenTask", "tap TaskItem#1.Invoke_Refresh", "tap TaskItem#0.Invoke_Refresh");
		TypeManager.TaskType before = TaskController.GetTaskData(1).taskType;
		Play("tap TaskItem#0.Invoke_Refresh");
		Assert.Equal(0, GameUI.myCoin);
		Assert.NotEqual(before, TaskController.GetTaskData(1).taskType);
	}

	[Fact]
	public void AfterTheFloorsLastStageAFinishedQuestRefillsItsSlot()
	{
		Program.Boot();
		GameUI.unlockedStage[0] = 16;
		TaskController.SaveTaskRefreshCount(1);
		GameUI.mapID = TaskController.GetTaskData(1).mapId;
		GameUI.setState(GameUI.ST_STAGECLEAR);
		Play("wait 130");
		Assert.Equal(15, TaskController.GetTaskData(1).mapId);
	}

	[Fact]
	public void ChestsCountDownAndOpenWithRewardsFromTheBoxTable()
	{
		Program.Boot();
		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Box");
		// The leading 0 is part of the shown time. 7:59:59 is also accepted in case a second
		// passes before the show.
		Assert.Matches("txtBoxTime: \"0(8:00:00|7:59:59)\"", Play("tap MenuController_Box.Invoke_BoxTime", "show"));
		// Taking 8*60*60 = 28800 off the countdown ends it, so after the wait the label no longer
		// shows a time.
		DataManager.boxTime_Time_Countdown -= 8 * 60 * 60;
		Assert.Contains("txtBoxTime: \"开启\"", Play("wait 2", "show"));
		string screen = Play("tap MenuController_Box.Invoke_BoxTime", "show");
		Assert.Contains("overlay: PopupInfo_reward", screen);
		// Rewards come from ranges: 300 to 600 coins and 5 to 8 fragments of pet 1. The opened
		// chest's slot goes back to Box_None.
		Assert.InRange(GameUI.myCoin, 300, 600);
		Assert.InRange(DataManager.pet_Fragments[1], 5, 8);
		Assert.Equal(TypeManager.BoxType.Box_None, DataManager.boxTimes[0]);

		DataManager.boxTime_Free_Countdown -= 4 * 60 * 60;
		Assert.Contains("txtBoxFree: \"x1 ", Play("tap PopupInfo_reward.Invoke_OK", "show"));
		Play("tap MenuController_Box.Invoke_BoxFree");
		Assert.Equal(0, DataManager.boxFreeCount);
		Assert.True(MenuController_Box.Instance.boxOpeningFlag);
	}

	[Fact]
	public void EnergyRefillsOnItsTimerAndTheNoCostPeriodEnds()
	{
		Program.Boot();
		DataManager.UpdateEnergy(-1);
		// Spending one energy starts the refill countdown, shown in white from 5:00, or 4:59 if a
		// second has passed.
		Assert.Matches("txtEnergyTime: \"<color=#ffffff>1(5:00|4:59)</color>\"", Play("wait 60", "show"));
		PlayerPrefs.SetString("DATA_ENERGY_AUTO_GET_TIME", (TimeManager.curTime - 15 * 60).ToString());
		string screen = Play("wait 60", "show");
		Assert.Contains("txtEnergy: \"10/10\"", screen);
		Assert.Contains("txtEnergyTime: \"体力已满\"", screen);

		DataManager.UpdateItems(TypeManager.ItemType.Item_energyNoCost, 1, 0, false);
		// One energyNoCost item starts a 24-hour period shown in green. The pattern lets up to ten
		// seconds of it pass.
		Assert.Matches("txtEnergyTime: \"<color=#00ff00>(24:00:00|23:59:5.)</color>\"", Play("wait 60", "show"));
		PlayerPrefs.SetString("DATA_ENERGY_NO_COST_TIME", (TimeManager.curTime - 24 * 60 * 60).ToString());
		Assert.Contains("txtEnergy: \"10/10\"", Play("wait 60", "show"));
		Assert.Equal(0, GameUI.energyUnCostDay);
	}
}
