/*
 * Walks the first-time guide chapter by chapter. Progress is a saved step count per chapter, and a
 * step can pause the run through Time.timeScale. FinishGuide taps or the guided buttons move it
 * on. BootWithChaptersDone writes those counts before booting, so a test can start mid-guide.
 * Launch starts the first stage and prints the screen with the guide's mask and text.
 */
using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
	const string Desc = "guideDescTypeRoot/type1: ";

	static string Launch()
	{
		return Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_Launch", "wait 150", "show");
	}

	/// <summary>Saves the chapters up to last as finished (their step counts), then boots.</summary>
	static void BootWithChaptersDone(int last, int unlockedStage)
	{
		// Holds one finished step count per chapter, indexed by chapter. For example, last = 2
		// saves 2, 2 and 2 under the keys ending 0, 1 and 2.
		int[] steps = { 2, 2, 2, 1, 2, 6, 3 };
		for (int c = 0; c <= last; c++)
			PlayerPrefs.SetInt("DATA_GUIDE_FINISH_1024" + c, steps[c]);
		PlayerPrefs.SetInt("unlockedStage0", unlockedStage);
		// The values are saved before Boot so they are in place when the game starts.
		PlayerPrefs.Save();
		Program.Boot();
	}

	[Fact]
	public void AFreshSaveRunsTheFirstChapterInTheRunPausedUntilEachTap()
	{
		Program.Boot();
		Assert.DoesNotContain("maskBtn", Play("show"));
		string screen = Launch();
		Assert.Contains("GuideManager/guideRoot/maskBtn [button]", screen);
		Assert.Contains(Desc + "\"Drag to fly.", screen);
		// The first step pauses the run at timeScale 0. It is back at 1 once the chapter's last
		// step is done.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(Desc + "\"Shoot enemies", Play("tap GuideManager.FinishGuide", "show"));
		// GetGuide(0) counts the steps finished in chapter 0.
		Assert.Equal(1, GuideManager.GetGuide(0));
		Assert.DoesNotContain("maskBtn", Play("tap GuideManager.FinishGuide", "show"));
		Assert.True(GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_Start));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AChapterWaitsForTheOneBeforeThenClonesItsTargetAndResumesOnTheNextScreen()
	{
		BootWithChaptersDone(2, 4);
		Assert.DoesNotContain("maskBtn", Play("show"));
		// Chapter 3's key is set to 1, its full step count, while the game runs, so the title's
		// next guide check finds that chapter done.
		PlayerPrefs.SetInt("DATA_GUIDE_FINISH_10243", 1);
		// The daily reward popup (shown again once after closing) holds the title's guide check back.
		string screen = Play("tap MenuController_Title.Invoke_options", "tap MenuController_Options.Invoke_btnBackOptions",
			"tap PopupDailyReward.Invoke_Close", "tap PopupDailyReward.Invoke_Close", "show");
		Assert.Contains(Desc + "\"Your hero can get stronger.", screen);
		Assert.Contains("trans_copyBtnRoot/btnChar(Clone) [button]", screen);
		Assert.True(GuideManager.Instance.arrowObj.activeSelf);
		Play("click btnChar(Clone)");
		// Clicking the clone completes chapter 5's first step.
		Assert.Equal(1, GuideManager.GetGuide(5));
		Assert.Contains(Desc + "\"Each hero has three stats", Play("tap MenuController_Title.Invoke_Char", "show"));
		// Quit halfway: the next step can't be skipped, so the chapter starts over.
		Restart();
		Assert.Equal(0, GuideManager.GetGuide(5));
	}

	[Fact]
	public void TheChestChapterIsStartedByTheTitleTriggerAndEndedByTheChestTrigger()
	{
		BootWithChaptersDone(6, 6);
		Assert.Contains(Desc + "\"You earned a chest!", Play("show"));
		Play("tap GuideManager.FinishGuide", "tap MenuController_Title.Invoke_Char", "tap GuideManager.FinishGuide", "tap MenuController_Char.Invoke_Box");
		// The remaining five steps before the coin-open button shows are each finished by a
		// FinishGuide tap.
		for (int i = 0; i < 5; i++)
			Play("tap GuideManager.FinishGuide");
		Assert.Contains("btnOpenWithCoin(Clone)", Play("show"));
		string screen = Play("click btnOpenWithCoin(Clone)", "show");
		Assert.Contains(Desc + "\"A pet came out of the chest.", screen);
		// Opening the chest through the cloned button moves chapter 7 to step 8.
		Assert.Equal(8, GuideManager.GetGuide(7));
	}

	[Fact]
	public void GuidePartsOnTheScreensAndTheFirstStageReactToTheirStep()
	{
		Program.Boot();
		Assert.False(GameUI.objUI.transform.Find("btnMulti").gameObject.activeSelf);
		Play("tap MenuController_Title.Invoke_StartGame");
		Assert.True(GameUI.objUI.transform.Find("btnLaunch/fxLaunch").gameObject.activeSelf);
		Play("tap MenuController_Stage.Invoke_Launch", "wait 150");
		// The coin in the first stage's room can't be picked up until the first two steps are
		// finished. After that, its guide trigger is hidden.
		Pickup coin = MapManager.rootRoom.transform.Find("itemcoin10").GetComponent<Pickup>();
		Assert.False(coin.canTrigger);
		Play("tap GuideManager.FinishGuide", "tap GuideManager.FinishGuide");
		Assert.True(coin.canTrigger);
		Assert.False(coin.transform.Find("guideTrigger").gameObject.activeSelf);
		Play("tap MenuController_Game.Invoke_pause", "tap PopupPauseGame.Invoke_Quit");
		Assert.False(GameUI.objUI.transform.Find("btnLaunch/fxLaunch").gameObject.activeSelf);
		GuideManager.SetAllGuideFinish();
		Play("tap MenuController_Stage.Invoke_Back");
		Assert.True(GameUI.objUI.transform.Find("btnMulti").gameObject.activeSelf);
	}

	[Fact]
	public void TheMultiplayerButtonHiddenWhileLockedShowsWhenItsLockWakesAfterTheGuide()
	{
		Program.Boot();
		GameObject multiLock = GameUI.objUI.transform.Find("multiLock").gameObject;
		// The lock is hidden while the guide is set finished and then woken, so it is the waking
		// that turns btnMulti on within one wait.
		multiLock.SetActive(false);
		GuideManager.SetAllGuideFinish();
		multiLock.SetActive(true);
		Play("wait 1");
		Assert.True(GameUI.objUI.transform.Find("btnMulti").gameObject.activeSelf);
	}

	[Fact]
	public void LeavingTheRunDuringAPausingStepsDelayLeavesTheGameRunning()
	{
		Program.Boot();
		// A delay of 5 on step 0 leaves time to quit the run before that step pauses it. The wait
		// after quitting lets the delay run out.
		CsvDataManager.guideDatas[0].delayTime = 5;
		Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_Launch", "wait 150");
		Assert.True(GuideManager.guiding);
		Play("tap MenuController_Game.Invoke_pause", "tap PopupPauseGame.Invoke_Quit", "wait 300");
		Assert.False(GuideManager.guiding);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SixTapsSkipEveryChapterAndQuit()
	{
		Program.Boot();
		for (int i = 0; i < 6; i++)
			Play("tap GuideManager.Invoke_DebugSkipGuide");
		// After six DebugSkipGuide taps, every chapter is finished, stage 6 is unlocked and a quit
		// is requested. All of this is kept across Restart.
		Assert.True(StubPlayer.QuitRequested);
		Restart();
		Assert.True(GuideManager.GetAllGuideFinish());
		Assert.Equal(6, GameUI.unlockedStage[0]);
		Assert.DoesNotContain("maskBtn", Launch());
	}
}
