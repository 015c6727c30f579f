/*
 * Drives stage select, launching, the in-run HUD, stage clears, continues and story endings by
 * passing command strings to Play, then asserting on the screen text it returns and on GameUI and
 * DataManager fields. Each test boots first. Launch raises the unlock, marks the guide finished
 * and taps from the title through the stage item to launch, so a run starts without guide pauses.
 * Die kills the local player through its non-public die method, settles, then plays any follow-up
 * commands. This lets continue tests repeat deaths without waiting for enemies.
 */
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	/// <summary>My player falls, as a deadly hit does; then the commands run.</summary>
	static string Die(params string[] then)
	{
		// Reflection reaches the non-public parameterless die method. If no such instance method
		// exists, GetMethod returns null and this line throws.
		typeof(Player).GetMethod("die", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Player.GetMyPlayer(), null);
		// Settles after the death so the commands that follow see its result, such as the continue
		// popup that Die("show") checks for.
		Program.Settle();
		return Play(then);
	}

	static string Launch(int stage)
	{
		// Mathf.Max only ever raises the unlock, so launching stage 1 after a clear keeps stage 2
		// open. Entry 0 is the first floor, since the floor tests read unlockedStage[1] for the
		// second.
		GameUI.unlockedStage[0] = Mathf.Max(GameUI.unlockedStage[0], stage);
		GuideManager.SetAllGuideFinish(); // past the guide, whose steps pause the run (GuideTests)
		// Stage items are addressed by number as the path prefix, so Launch(3) taps
		// "3/StageItem.Invoke_Stage". The trailing show returns the screen, so callers can assert
		// on the HUD.
		return Play("tap MenuController_Title.Invoke_StartGame", "tap " + stage + "/StageItem.Invoke_Stage",
			"tap MenuController_Stage.Invoke_Launch", "show");
	}

	[Fact]
	public void StageSelectShowsThePickedStageAndRefusesLockedOnes()
	{
		Program.Boot();
		Assert.Contains("txt_stageName: \"Desert Dunes\"", Play("tap MenuController_Title.Invoke_StartGame", "tap 5/StageItem.Invoke_Stage", "show"));
		// Stage 5 can be picked and shown, but launching it gives the locked message instead of
		// starting a run.
		Assert.Contains("Stage locked for now", Play("tap MenuController_Stage.Invoke_Launch", "show"));
		Assert.Contains("Ending locked", Play("tap story10/StageItem_Story.Invoke_Story", "show"));
		// Tapping floor item 1 selects the first floor, whose data id is 0, so floor items count
		// from 1 and ids count from 0.
		Assert.Contains("txtFloorName: \"Floor 1\"", Play("tap 1/FloorItem.Invoke_Floor", "show"));
		Assert.Equal(0, GameUI.curFloorData.id);
	}

	[Fact]
	public void AStageOneRunGetsTheSameCoinsAfterHeroScreenVisits()
	{
		Program.Boot();
		GameUI.mapID = 1; // the hero screen shows the last picked stage's background
		// Two round trips to the hero screen come before the run, and the coin check below is a
		// fixed 10. Those visits must therefore leave stage 1's coin total unchanged.
		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Back", "tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Back");
		Launch(1);
		Play("wait 1500");
		Assert.Equal(10, GameUI.coinsInStage);
	}

	[Fact]
	public void HeroLaunchSpendsOneEnergyAndWithNoneLeftOffersEnergyUnpaid()
	{
		Program.Boot();
		// Launching from the hero screen goes straight into a run (state 10). It takes one of the
		// ten starting energy, leaving 9 saved under myEnergy.
		Assert.StartsWith("screen: uiGame (state 10)", Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Launch", "wait 200", "show"));
		Assert.Equal(9, PlayerPrefs.GetInt("myEnergy"));

		Play("tap MenuController_Game.Invoke_pause", "tap PopupPauseGame.Invoke_Quit", "tap MenuController_Stage.Invoke_Back", "tap MenuController_Title.Invoke_Char");
		// Removing the remaining 9 leaves 0 energy. Launch then opens the energy purchase, whose
		// unpaid answer shows WHOOPS, keeps energy at 0 and stays on hero select.
		DataManager.UpdateEnergy(-9);
		Assert.Contains("overlay: PopupPurchase_Energy", Play("tap MenuController_Char.Invoke_Launch", "show"));
		Assert.Contains("WHOOPS!", Play("tap PopupPurchase_Energy.Invoke_OK", "show"));
		Assert.Equal(0, GameUI.myEnergy);
		Assert.Equal(GameUI.ST_CHARSELECT, GameUI.state);
	}

	[Fact]
	public void HudRefillsAmmoFiresTheSuperLevelsUpPausesAndCountsTasks()
	{
		Program.Boot();
		// Stage 3 carries a task line on its HUD. After 1200 ticks one weapon charge is ready, and
		// pressing A spends it.
		Assert.Contains("uiGame/txt_taskDesc_", Launch(3));
		Assert.Contains("txt_weaponCount: \"1\"", Play("wait 1200", "show"));
		Assert.Contains("txt_weaponCount: \"0\"", Play("tap MenuController_Game.Invoke_pressA", "show"));
		// Adding 150 XP takes level 1 to 2 and leaves 50 over, so this level-up costs 150 - 50 =
		// 100.
		GameUI.objUI.GetComponent<MenuController_Game>().AddExp(150);
		Assert.Contains("txt_playerLv: \"Lv.2\"", Play("wait 60", "show"));
		Assert.Equal(50f, GameUI.playerXP);

		Assert.Contains("overlay: PopupPauseGame", Play("tap MenuController_Game.Invoke_pause", "show"));
		// Pausing sets timeScale to 0. Resume must restore 1 and clear isPaused.
		Assert.Equal(0f, Time.timeScale);
		Play("tap PopupPauseGame.Invoke_Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameUI.isPaused);
	}

	[Fact]
	public void AClearedStageUnlocksTheNextKeptAfterARestartAndLeavingUnlocksNothing()
	{
		Program.Boot();
		Launch(1);
		// The debug unlock clears stage 1. Restart proves the unlock was saved, because stage
		// select then opens on stage 2, Sunny Beach.
		Play("tap MenuController_Game.Invoke_Debug_stageUnlock", "wait 600");
		Restart();
		Assert.Contains("txt_stageName: \"Sunny Beach\"", Play("tap MenuController_Title.Invoke_StartGame", "show"));

		// Leaving stage 2 through pause returns to stage select. The unlock stays at 2, and
		// timeScale goes back to 1 from the pause's 0.
		Play("tap MenuController_Stage.Invoke_Launch", "tap MenuController_Game.Invoke_pause");
		Assert.StartsWith("screen: uiStage", Play("tap PopupPauseGame.Invoke_Quit", "show"));
		Assert.Equal(2, GameUI.unlockedStage[0]);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheLastStageOfAFloorOpensTheNextFloorAfterItsEnding()
	{
		Program.Boot();
		Launch(15);
		// Stage 15 is the last of floor 1. Clearing it shows the ending screen and opens stage 1
		// of floor 2, read as unlockedStage[1] == 1.
		Assert.StartsWith("screen: uiEnd", Play("tap MenuController_Game.Invoke_Debug_stageUnlock", "wait 600", "show"));
		Assert.Equal(1, GameUI.unlockedStage[1]);
		// Finishing the ending with argument 2 lands on stage select with floor id 1, the second
		// floor, as current.
		Assert.Contains("txt_stageName: \"Green Hills\"", Play("tap UICanvases.btnFinish 2", "show"));
		Assert.Equal(1, GameUI.curFloorData.id);
	}

	[Fact]
	public void ContinuePaysASavedContinueThenCoinsByDeathCountThenAVideo()
	{
		Program.Boot();
		Launch(1);
		// One saved continue is granted so that the first death's continue spends it instead of
		// coins.
		DataManager.UpdateContinues(1);
		Assert.Contains("overlay: PopupContinue", Die("show"));
		Assert.DoesNotContain("overlay", Play("tap PopupContinue.Invoke_continue", "show"));
		Assert.Equal(0, GameUI.myContinue);
		Assert.True(Player.GetMyPlayer().hp > 0);

		// The second death costs 200 coins, the third 500.
		DataManager.UpdateCoins(250);
		// From 250 coins, the second death's 200 leaves 50. The third costs 500, so confirming
		// fails with WHOOPS and coins stay at 50.
		Die("tap PopupContinue.Invoke_continue");
		Assert.Equal(50, GameUI.myCoin);
		Die("tap PopupContinue.Invoke_continue");
		Assert.Contains("WHOOPS!", Play("tap PopupConfirm.Invoke_Yes", "show"));
		Assert.Equal(50, GameUI.myCoin);
		// After the info popup closes, the ad is the remaining way to continue. Afterwards
		// continueCount is 1 while deathCount is 3.
		Play("tap PopupInfo.Invoke_OK", "tap PopupContinue.Invoke_watchAd");
		Assert.StartsWith("not showing", Play("tap PopupContinue.Invoke_continue")); // the ad's continue closes the popup
		Assert.Equal(1, GameUI.continueCount);
		Assert.Equal(3, GameUI.deathCount);
		Assert.True(Player.GetMyPlayer().hp > 0);
		// On a fourth death, declining the continue ends the run on stage select.
		Assert.StartsWith("screen: uiStage", Die("tap PopupContinue.Invoke_DontContinue", "show"));
	}

	[Fact]
	public void AStoryEntryPlaysItsEndingAndReturns()
	{
		Program.Boot();
		// An unlock of 11 opens story10, which the first test found locked at the boot value.
		GameUI.unlockedStage[0] = 11;
		Play("tap MenuController_Title.Invoke_StartGame", "tap story10/StageItem_Story.Invoke_Story");
		// After 300 ticks the ending prefab's first dialog line shows. btnFinish 1 then returns to
		// stage select on Old Castle with the dialog gone.
		Assert.Contains("end1(Clone)/txtDialog1: \"憎尸", Play("wait 300", "show"));
		string screen = Play("tap UICanvases.btnFinish 1", "show");
		Assert.Contains("txt_stageName: \"Old Castle\"", screen);
		Assert.DoesNotContain("txtDialog1", screen);
	}

	[Fact]
	public void ACoinPanelHiddenDuringItsCountdownCountsOnWhenShownAgain()
	{
		Program.Boot();
		// A bare placeholder carries the coin counter so its count can be checked off-screen.
		// Hiding and reshowing it 10 ticks into a +50 count must not stop the count. By 100 ticks
		// the texts show +50 and the total formatted by Utils.ShowIntFormat(50, 3).
		GameObject panel = StubPlayer.Placeholder("coinPanel");
		CoinsAddAnimController coins = panel.AddComponent<CoinsAddAnimController>();
		DataManager.UpdateCoins(50);
		Play("wait 10");
		panel.SetActive(false);
		panel.SetActive(true);
		Play("wait 100");
		Assert.Equal("+50", coins.txt_coinsDelta.text);
		Assert.Equal(Utils.ShowIntFormat(50, 3), coins.txt_coins.text);
	}

	[Fact]
	public void TheStageSelectCameraMovesToTheTappedStage()
	{
		Program.Boot();
		Play("tap MenuController_Title.Invoke_StartGame", "tap 5/StageItem.Invoke_Stage", "wait 1000");
		// Stage 5 is the fifth item, so the camera should end at 4 * 26 = 104. Precision 0
		// compares after rounding to whole units.
		Assert.Equal(4 * 26f, MyCamera.getInstance().transform.position.x, 0);
	}

	[Fact]
	public void AfterAClearSittingOnStageSelectFinishesNoQuest()
	{
		Program.Boot();
		Launch(1);
		Play("tap MenuController_Game.Invoke_Debug_stageUnlock", "wait 600");
		// A no-damage quest for the current map is saved into slot 1 after the clear. After 1100
		// more ticks on stage select its type is unchanged, meaning no quest check finished it.
		TaskController.SaveTaskData(1, new TaskData { taskType = TypeManager.TaskType.Task_NoDamage, mapId = GameUI.mapID, rewardType = InfoType.ItemType.Item_coin, rewardCount = 50 });
		Play("wait 1100");
		Assert.Equal(TypeManager.TaskType.Task_NoDamage, TaskController.GetTaskData(1).taskType);
	}

	[Fact]
	public void ABossThatWalksOffDoesNotClearTheStageAndOneShotDownDoes()
	{
		Program.Boot();
		Launch(1);
		// put places an Enemy named bossfortress at 10,0. After 150 ticks Unity's bool check on
		// boss is false, so the object is destroyed, yet the state is still ST_GAME.
		Play("wait 200", "put bossfortress Enemy 10 0", "wait 1");
		Enemy boss = GameObject.Find("bossfortress").GetComponent<Enemy>();
		Play("wait 150");
		Assert.False(boss);
		Assert.Equal(GameUI.ST_GAME, GameUI.state);

		Play("tap MenuController_Game.Invoke_pause", "tap PopupPauseGame.Invoke_Quit", "tap MenuController_Stage.Invoke_Launch", "wait 200", "put bossfortress Enemy 10 0", "wait 1");
		// Once the fresh boss's hp is set to 1, the stage must reach ST_STAGECLEAR within 30
		// ticks.
		GameObject.Find("bossfortress").GetComponent<Enemy>().hp = 1;
		Play("wait 30");
		Assert.Equal(GameUI.ST_STAGECLEAR, GameUI.state);
	}
}
