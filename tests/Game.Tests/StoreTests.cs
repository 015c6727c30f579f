/*
 * Covers the store and every purchase prompt. The native payment answers unpaid by default, so
 * each prompt ends in the Failed info text and grants nothing. One test switches the answer to
 * paid with Android.MUtils.AnswerPaidForTest, resets it in finally, and feeds the pay callback and
 * purchase check by hand. Others cover the hidden-purchase contact prompt, refused gift codes, the
 * video ad reward and cooldown, and the half-price countdown.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// The info text that every unpaid purchase in this file ends with.
	/// </summary>
	const string Failed = "txt_content: \"Something went wrong.\"";

	[Fact]
	public void StoreShowsItsPagesAndTheUpgradePack()
	{
		Program.Boot();
		string gifts = Play("tap MenuController_Title.Invoke_BtnStore", "show");
		Assert.Contains("txt_Head: \"Starter Gift\"", gifts);
		Assert.Contains("btnUpgradePackage/txt_Head: \"Upgrade Pack\"", gifts);
		// Page 3 is the coins page: its tab is selected, coin products are listed, and no gift
		// page items remain.
		string coins = Play("tap MenuController_Store.Invoke_storePage 3", "show");
		Assert.Contains("imgBtnPageCoins <selPageBtn>", coins);
		Assert.Contains("pagCoinParent/coinPref(Clone)/txt_Head: \"420000 Coins\"", coins);
		Assert.DoesNotContain("pageGiftParent/", coins);
	}

	[Fact]
	public void EveryPurchasePromptIsAnsweredUnpaidAndGrantsNothing()
	{
		Program.Boot();
		// Cleared so that the sendEvent check below sees only events from these prompts.
		Android.MUtils.Events.Clear();
		string[][] prompts = {
			new[] { "tap MenuController_Title.Invoke_BtnShouChong", "tap PopupGift_Shouchong.Invoke_OK" },
			new[] { "tap PopupGift_Shenyuan.Show", "tap PopupGift_Shenyuan.Invoke_OK" },
			new[] { "tap PopupGift_UpgradePack.Show", "tap PopupGift_UpgradePack.Invoke_OK" },
			new[] { "tap TopBarController.Invoke_Energy", "tap PopupPurchase_Energy.Invoke_OK" },
			new[] { "tap PopupPurchase_OneKeyUpgrade.Show", "tap PopupPurchase_OneKeyUpgrade.Invoke_OK" },
			new[] { "tap MenuController_Title.Invoke_BtnStore", "tap PurchaseItem.Invoke_Purchase" },
			new[] { "tap MenuController_Store.Invoke_BuyUpgradePack" },
			new[] { "tap btnUpgradePackage/PurchaseItem_UpgradePack.Invoke_Purchase" },
		};
		foreach (string[] prompt in prompts)
		{
			// The prompt's output is joined with a later show, and the failure text may appear in
			// either. Each info popup is closed before the next prompt.
			Assert.Contains(Failed, Play(prompt) + Play("show"));
			Play("tap PopupInfo.Invoke_OK");
		}
		// Coins, continues and energy stay at their boot values of 0, 0 and 10. Neither the gift
		// flag nor hero 1's unlock is set.
		Assert.Equal(new[] { 0, 0, 10 }, new[] { GameUI.myCoin, GameUI.myContinue, GameUI.myEnergy });
		Assert.False(DataManager.GetPurchaseFlag("toonshooters2gift2") || GameUI.unlockedChar[1]);
		Assert.Contains("sendEvent(46,,,,,,)", Android.MUtils.Events);
		Assert.False(DataManager.GetPurchaseFlag("toonshooters2upgradepack"));
	}

	[Fact]
	public void InRunEnergyOfferClosesAfterTenSecondsAndLeaves()
	{
		Program.Boot();
		GuideManager.SetAllGuideFinish();
		// The offer is opened from the lobby. 250 ticks in, its countdown text shows; 200 ticks
		// later it has closed by itself and the screen is stage select.
		Play("tap MenuController_Title.Invoke_Multi", "tap PopupPurchase_EnergyInGame.Show", "wait 250");
		Assert.Contains("txt_timeCountdown: \"3秒后自动关闭\"", Play("show"));
		string after = Play("wait 200", "show");
		Assert.DoesNotContain("txt_timeCountdown", after);
		Assert.StartsWith("screen: uiStage", after);
	}

	[Fact]
	public void APaidAnswerSetByTheTestGrantsTheContentsOnce()
	{
		Program.Boot();
		// Makes the native side answer paid. finally resets it so a failing assert cannot leave
		// later tests paid.
		Android.MUtils.AnswerPaidForTest(true);
		try
		{
			Assert.Contains("SUCCESS", Play("tap MenuController_Title.Invoke_BtnShouChong", "tap PopupGift_Shouchong.Invoke_OK", "show"));
			// The pay callback and purchase check are called directly. The gift then grants 10000
			// coins, 5 continues and 5 respawns.
			AndroidInfo.instance.PayCallBack("Success");
			AndroidInfo.instance.CheckPurchaseSuccess("toonshooters2gift2");
		}
		finally
		{
			Android.MUtils.AnswerPaidForTest(false);
		}
		Assert.Equal(new[] { 10000, 5, 5 }, new[] { GameUI.myCoin, GameUI.myContinue, GameUI.myRespawn });
		// After Restart the saved flag keeps the starter gift prompt from opening again.
		Restart();
		Assert.True(GameUI.purchaseGift2);
		Assert.DoesNotContain("overlay: PopupGift_Shouchong", Play("tap MenuController_Title.Invoke_BtnShouChong", "show"));
		// The hero gift is offered until it is owned, whatever else was bought.
		Assert.Contains("overlay: PopupGift_Shenyuan", Play("tap PopupGift_Shenyuan.Show", "show"));
		DataManager.SavePurchaseFlag("toonshooters2gift3");
		Assert.DoesNotContain("overlay: PopupGift_Shenyuan", Play("tap PopupGift_Shenyuan.Invoke_No", "tap PopupGift_Shenyuan.Show", "show"));
	}

	[Fact]
	public void HiddenPurchasesShowTheContactPromptThatCopiesItsNumber()
	{
		// HIDE_PURCHASE is read at boot and turns the energy purchase into the contact prompt. It
		// is cleared in finally.
		Environment.SetEnvironmentVariable("HIDE_PURCHASE", "1");
		try
		{
			Program.Boot();
			Android.MUtils.Clipboard.Clear();
			Assert.Contains("overlay: PopupQQ", Play("tap TopBarController.Invoke_Energy", "show"));
			Play("tap PopupQQ.Invoke_CopyQQ", "tap PopupQQ.Invoke_OK", "tap ButtonOfficialQQ.Invoke_Copy");
			// Both copy buttons add to Clipboard in order, so the two entries show each button
			// copied its own number.
			Assert.Equal(new[] { "100000000", "100000001" }, Android.MUtils.Clipboard);
		}
		finally
		{
			Environment.SetEnvironmentVariable("HIDE_PURCHASE", null);
		}
	}

	[Fact]
	public void GiftCodesAreRefusedAndAnEmptyOneIsCaught()
	{
		Program.Boot();
		// An empty code and a typed one get the same refusal, and no coins are given.
		Assert.Contains("This code can't be redeemed.", Play("tap MenuController_Title.Invoke_Redeem", "tap PopupRedeem.Invoke_OK", "show"));
		Play("tap PopupInfo.Invoke_OK");
		Assert.Contains("This code can't be redeemed.", Play("tap MenuController_Title.Invoke_Redeem", "type inputField GIFT2026", "tap PopupRedeem.Invoke_OK", "show"));
		Assert.Equal(0, GameUI.myCoin);
	}

	[Fact]
	public void AVideoAdGivesOneRewardThenItsCooldown()
	{
		Program.Boot();
		Assert.Contains("btnWatchAd/root [button, off]", Play("show"));
		// Subtracting the current cooldown from the countdown makes the ad ready. Two ticks later
		// the label reads Watch an ad, with one ad available.
		DataManager.award_ad_Countdown -= DataManager.curAwardAdCD;
		Assert.Contains("btnWatchAd/txt_Ad: \"Watch an ad\"", Play("wait 2", "show"));
		Assert.Equal(1, DataManager.awardAdCount);
		string screen = Play("tap WatchAd_uiTitle.Invoke_watchAd", "show");
		// The reward is 500 coins, energy raised to 12, or one continue, and the sum checks that
		// exactly one of these was given.
		Assert.Equal(1, (GameUI.myCoin == 500 ? 1 : 0) + (GameUI.myEnergy == 12 ? 1 : 0) + GameUI.myContinue);
		Assert.Equal(0, DataManager.awardAdCount);
		Assert.Contains("btnWatchAd/root [button, off]", screen);
		// After watching, the count is 0, the button is off, and the label starts a 30 minute
		// cooldown at 30:00 or just under it.
		Assert.Matches("btnWatchAd/txt_Ad: \"(29:..|30:00)\"", screen);
	}

	[Fact]
	public void HalfPricePanelShowsTheEventOverOrItsCountdown()
	{
		Program.Boot();
		Play("tap MenuController_Title.Invoke_HalfOff");
		// At boot the event is over, so the over panel shows. Setting both flags shows a 24 hour
		// countdown; they are set back to false afterwards.
		Assert.True(PopupInfo_halfOff.Instance.objOver.activeSelf);
		DataManager.showHalfOff = DataManager.isUpgradeHalfOff = true;
		Assert.Matches("txtTime: \"(23:59:..|24:00:00)\"", Play("wait 2", "show"));
		DataManager.showHalfOff = DataManager.isUpgradeHalfOff = false;
	}
}
