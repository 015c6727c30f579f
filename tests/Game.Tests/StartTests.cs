/*
 * Checks the title screen at boot and the menus reached from it: the TV channel's QR screen,
 * options kept after Restart, the quit prompt, about and more-games, confirm callbacks, and toast
 * and info popups. Environment variables are set before Boot to choose channel behavior and
 * cleared in finally, so later tests boot normally. One test pins down how tap resolves: it
 * refuses methods that are no button's handler and handlers whose screen or popup is not active.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheTitleWithItsTopBarAndSyncsTheTime()
	{
		Program.Boot();
		string screen = Play("show");
		Assert.StartsWith("screen: uiTitle", screen);
		Assert.Contains("txtEnergy: \"10/10\"", screen);
		Assert.Contains("txtCoin: \"0\"", screen);
		// A fresh boot has 10 of 10 energy and 0 coins, and time must already be synced by the
		// first show.
		Assert.True(TimeManager.isSync);
	}

	[Fact]
	public void TvBoxChannelShowsTheQrScreenFirstThenTheTitle()
	{
		// MUTILS_TV is set before Boot, and finally clears it even when an assert fails.
		Environment.SetEnvironmentVariable("MUTILS_TV", "1");
		try
		{
			Program.Boot();
			Assert.StartsWith("screen: uiQRCode", Play("show"));
			Assert.StartsWith("screen: uiTitle", Play("tap QRCodeController.Hide", "show"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("MUTILS_TV", null);
		}
	}

	[Fact]
	public void OptionsAreSavedAndShownAgainAfterARestart()
	{
		Program.Boot();
		Play("tap MenuController_Title.Invoke_options", "tap MenuController_Options.Invoke_btnBest",
			"tap MenuController_Options.Invoke_btnSFXOff", "tap MenuController_Options.Invoke_btnMusicOff",
			"tap MenuController_Options.Invoke_btnLeft", "tap MenuController_Options.Invoke_btnSensitivity3",
			"tap MenuController_Options.Invoke_btnBackOptions");
		// After Restart each selected sprite must come from saved data. The Best button is saved
		// as quality level 2.
		Restart();
		Assert.Equal(2, GameUI.qualityLevel);
		string screen = Play("tap MenuController_Title.Invoke_options", "show");
		Assert.Contains("imgBtnQuality2 <selSprite>", screen);
		Assert.Contains("imgBtnSFXOff <selSprite>", screen);
		Assert.Contains("imgBtnMusicOff <selSprite>", screen);
		Assert.Contains("imgBtnALeft <selSprite>", screen);
		Assert.Contains("imgBtnSensitivity3 <selSprite>", screen);
		Assert.StartsWith("screen: uiTitle", Play("tap MenuController_Options.Invoke_btnBackOptions", "show"));
	}

	[Fact]
	public void QuitPromptNoClosesItAndYesEndsTheProgram()
	{
		Program.Boot();
		// Show opens the prompt and No closes it. Yes is checked through StubPlayer.QuitRequested.
		Assert.Contains("overlay: PopupQuitGame", Play("tap PopupQuitGame.Show", "show"));
		Assert.DoesNotContain("overlay: PopupQuitGame", Play("tap PopupQuitGame.Invoke_No", "show"));
		Play("tap PopupQuitGame.Show", "tap PopupQuitGame.Invoke_Yes");
		Assert.True(StubPlayer.QuitRequested);
	}

	[Fact]
	public void QuitPromptRemindsOfAnUnclaimedDailyReward()
	{
		Program.Boot();
		// The daily reward is unclaimed on a fresh boot, so the quit prompt carries its tip text.
		Assert.Contains("txtDailyRewardTip: \"今日登录奖励未领取！\"", Play("tap PopupQuitGame.Show", "show"));
	}

	[Fact]
	public void AboutShowsTheChannelTextAndMoreGamesReachesTheChannel()
	{
		Program.Boot();
		Assert.Contains("PopupAbout/popupRoot/txtContent: \"", Play("tap MenuController_Title.Invoke_About", "show"));
		Assert.DoesNotContain("overlay: PopupAbout", Play("tap PopupAbout.Invoke_OK", "show"));
		Play("tap MenuController_Title.Invoke_MoreGame");
		// More games is recorded on the native side as a moreGameMsg() entry in
		// Android.MUtils.Events.
		Assert.Contains("moreGameMsg()", Android.MUtils.Events);
	}

	[Fact]
	public void ConfirmCallsTheAnsweredCallbackAndReturnGoesBackToTheLastScreen()
	{
		Program.Boot();
		List<string> answers = new List<string>();
		// Each Show takes a yes and a no callback, and only the answered one runs, so the list
		// ends as yes, then no.
		PopupConfirm.Instance.Show("head", "content", "", 1f, () => answers.Add("yes"), () => answers.Add("no"));
		Play("tap PopupConfirm.Invoke_Yes");
		PopupConfirm.Instance.Show("head", "content", "", 1f, () => answers.Add("yes"), () => answers.Add("no"));
		Play("tap PopupConfirm.Invoke_No");
		Assert.Equal(new[] { "yes", "no" }, answers);

		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Box");
		// The return button on the box screen goes back to the hero screen it came from.
		Assert.StartsWith("screen: uiChar", Play("tap ReturnLastMenuButton.Invoke_Click", "show"));
	}

	[Fact]
	public void ATapReachesOnlyAButtonOfTheShowingScreenOrPopup()
	{
		Program.Boot();
		// Each tap names a real method that is either no button's handler or belongs to an
		// inactive screen or popup. The final asserts show none ran: no purchase flag, energy 10,
		// the preset continue still 1, coins 0.
		Assert.StartsWith("not a button's handler", Play("tap DataManager.SavePurchaseFlag toonshooters2gift2"));
		// A public method that no button calls, e.g. the quest check a cleared stage runs.
		GameUI.mapID = TaskController.GetTaskData(1).mapId;
		Assert.StartsWith("not a button's handler", Play("tap TaskController.CheckTaskFinish Task_PassLevel"));
		Assert.False(TaskController.GetTaskData(1).IsDataNull());
		Assert.StartsWith("no active", Play("tap MenuController_Options.Invoke_Debug_AddEnergy"));
		GameUI.myContinue = 1;
		Assert.StartsWith("not showing", Play("tap PopupContinue.Invoke_continue"));
		Assert.False(DataManager.GetPurchaseFlag("toonshooters2gift2"));
		Assert.Equal(new[] { 10, 1, 0 }, new[] { GameUI.myEnergy, GameUI.myContinue, GameUI.myCoin });
	}

	[Fact]
	public void ToastAndInfoShowTheirText()
	{
		Program.Boot();
		// Both popups are opened from code, not by taps, and both texts must appear in one screen
		// dump.
		PopupToast.Instance.Show("hello toast", true, 80);
		PopupInfo.Instance.Show("head", "info text");
		string screen = Play("show");
		Assert.Contains("hello toast", screen);
		Assert.Contains("info text", screen);
	}
}
