/*
 * Exercises the hero screen, which HeroScreen boots into before running the given commands. Heroes
 * are picked by list index as CharItem#n, and coins are set through DataManager. Restart checks
 * what the save keeps, including trial heroes, whose end time is judged against serverTimestamp.
 */
using UnityEngine;
using Xunit;

public class HeroTests : GameTest
{
	static string HeroScreen(params string[] lines)
	{
		Program.Boot();
		Play("tap MenuController_Title.Invoke_Char");
		return Play(lines);
	}

	[Fact]
	public void PickingAnOwnedHeroMakesItCurrentAndALockedOneIsOnlyPreviewed()
	{
		string screen = HeroScreen("tap CharItem#7.Invoke_Char", "show");
		Assert.Contains("txt_charName: \"Hex\"", screen);
		Assert.Contains("charPanel_Lock/txtPrice: \"5000\"", screen);
		// Hero 7 is only previewed: its name and price show while myCharID stays 0.
		Assert.Equal(0, GameUI.myCharID);
		DataManager.CharPurchase(2);
		Assert.Contains("txtHealth: \"1/5\"", Play("tap CharItem#2.Invoke_Char", "show"));
		Assert.Equal(2, GameUI.myCharID);
	}

	[Fact]
	public void TheLevelShowsItsNumberInTheLanguagePicked()
	{
		Assert.Contains("txt_charLv: \"Lv.1\"", HeroScreen("show"));
		Play("tap MenuController_Char.Invoke_Back", "tap MenuController_Title.Invoke_options", "tap UICanvases.btnLanuageRight",
			"tap MenuController_Options.Invoke_btnBackOptions");
		Assert.Contains("txt_charLv: \"等级1\"", Play("tap MenuController_Title.Invoke_Char", "show"));
	}

	[Fact]
	public void UnlockingAHeroSpendsItsPriceAndIsKeptAfterARestart()
	{
		HeroScreen("tap CharItem#1.Invoke_Char");
		DataManager.UpdateCoins(700);
		Play("tap MenuController_Char.Invoke_Launch", "tap PopupConfirm.Invoke_Yes");
		// 700 coins less the price leaves 200, so hero 1 costs 500.
		Assert.Equal(200, GameUI.myCoin);
		Restart();
		Assert.True(GameUI.unlockedChar[1]);
		Assert.Equal(1, GameUI.myCharID);
	}

	[Fact]
	public void TooFewCoinsForAHeroLeadToTheCoinStorePage()
	{
		Assert.Contains("Oops! Not enough coins", HeroScreen("tap CharItem#6.Invoke_Char",
			"tap MenuController_Char.Invoke_Launch", "tap PopupConfirm.Invoke_Yes", "show"));
		Assert.StartsWith("screen: uiStore", Play("tap PopupConfirm.Invoke_Yes", "show"));
		// The confirm on the not-enough-coins prompt opens store page 3, and hero 6 stays locked.
		Assert.Equal(3, GameUI.storePage);
		Assert.False(GameUI.unlockedChar[6]);
	}

	[Fact]
	public void StatUpgradeCostsMoreEachLevelAndStopsAtFive()
	{
		HeroScreen();
		DataManager.UpdateCoins(300);
		// 300 coins less the first health upgrade leaves 100, so that upgrade cost 200. The next
		// level is priced 400, and the upgrade gave one talent point.
		string screen = Play("tap UICanvases.btnBuy 0", "tap UICanvases.btnBuyFinish true", "show");
		Assert.Contains("txtHealth: \"2/5\"", screen);
		Assert.Contains("txtHealthPrice: \"400\"", screen);
		Assert.Equal(100, GameUI.myCoin);
		Assert.Equal(1, DataManager.myTalent);
		// Too few coins: the no-money prompt leads to the coin store.
		Assert.StartsWith("screen: uiStore", Play("tap UICanvases.btnBuy 0", "tap UICanvases.btnNoMoneyFinish true", "show"));
		// CharStasUpgrade(0, 0, 3) takes health from 2 to 5, so the price reads MAX and buying
		// opens no overlay.
		DataManager.CharStasUpgrade(0, 0, 3);
		DataManager.UpdateCoins(5000);
		screen = Play("tap MenuController_Store.Invoke_back", "tap UICanvases.btnBuy 0", "show");
		Assert.Contains("txtHealthPrice: \"MAX\"", screen);
		Assert.Null(GameUI.objOverlay);
	}

	[Fact]
	public void TrialHeroIsKeptWhileItLastsAndTakenBackOnceItRunsOut()
	{
		Assert.Contains("txtTrialTime: \"00:00:43\"", HeroScreen("tap CharItem#3.Invoke_Char",
			"tap MenuController_Char.Invoke_DebugCharTrial", "show"));
		Restart();
		Assert.True(GameUI.unlockedChar[3]);
		// Moving serverTimestamp forward by 60000 passes the trial's end, so the next pick of hero
		// 3 locks it and hides its timer.
		TimeManager.serverTimestamp += 60000;
		Play("tap MenuController_Title.Invoke_Char", "tap CharItem#3.Invoke_Char");
		Assert.False(GameUI.unlockedChar[3]);
		Assert.DoesNotContain("txtTrialTime", Play("show"));
	}

	[Fact]
	public void LobbySendsAHeroWhoseTrialRanOutBackToTheHeroScreen()
	{
		HeroScreen("tap CharItem#3.Invoke_Char", "tap MenuController_Char.Invoke_DebugCharTrial", "tap CharItem#3.Invoke_Char",
			"tap MenuController_Char.Invoke_Back");
		GuideManager.SetAllGuideFinish();
		// With the trial hero current and the guide done, the lobby opens. Once the clock passes
		// the trial's end, it posts a notice whose OK leads back to the hero screen.
		Assert.StartsWith("screen: uiLobby", Play("tap MenuController_Title.Invoke_Multi", "show"));
		TimeManager.serverTimestamp += 60000;
		Assert.Contains("角色已失效", Play("wait 50", "show"));
		Assert.StartsWith("screen: uiChar", Play("tap PopupInfo.Invoke_OK", "show"));
	}

	[Fact]
	public void TrialThatRanOutWhileTheGameWasClosedIsGone()
	{
		Program.Boot();
		// An end time of "1" is long past, so the boot locks hero 4 and removes its key.
		PlayerPrefs.SetString("DATA_CHAR_TRIAL_END_TIME4", "1");
		Restart();
		Assert.False(GameUI.unlockedChar[4]);
		Assert.False(PlayerPrefs.HasKey("DATA_CHAR_TRIAL_END_TIME4"));
	}

	[Fact]
	public void APaidUpgradePackGrantsEveryHeroTheContinuesAndTheCoins()
	{
		Program.Boot();
		// The paid answer is reset in finally so that a failing command can't leave it switched on
		// for the next test.
		Android.MUtils.AnswerPaidForTest(true);
		try
		{
			Play("tap MenuController_Title.Invoke_BtnStore", "tap MenuController_Store.Invoke_BuyUpgradePack");
		}
		finally
		{
			Android.MUtils.AnswerPaidForTest(false);
		}
		Assert.True(GameUI.unlockedChar[7]);
		Assert.Equal(new[] { 20000, 20 }, new[] { GameUI.myCoin, GameUI.myContinue });
		Assert.True(DataManager.GetPurchaseFlag("toonshooters2upgradepack"));
	}

	[Fact]
	public void TrialRewardShowsItsHoursAndAPermanentHeroGivenAsATrialOneToast()
	{
		Program.Boot();
		Assert.Contains("rewardItemRoot/7/itemTypeUI/txtCount: \"24h\"", Play("tap MenuController_Title.Invoke_DailyReward", "show"));
		DataManager.UpdateItems(TypeManager.ItemType.Item_charTrial, -1, 5);
		Assert.True(GameUI.unlockedChar[5]);
		// The trial item makes hero 5 owned. The toasts printed over the three shows must read "x
		// 1", never "x -1".
		string screens = Play("show", "wait 100", "show", "wait 100", "show");
		Assert.Contains("\"x 1\"", screens);
		Assert.DoesNotContain("x -1", screens);
	}
}
