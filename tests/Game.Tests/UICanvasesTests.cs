/*
 * Taps the UICanvases hub's handlers, each named after the hub with an optional argument after a
 * space. Covered are rankings, options and language, hero and pet buying, offers, in-run items,
 * navigation, redeem, quit and the debug tools. Results are read from show text, GameUI fields and
 * PlayerPrefs, with Restart used to check what was saved. Purchases answer unpaid, so only coin
 * buys, video rewards and debug tools change holdings here.
 */
using UnityEngine;
using Xunit;

/// <summary>The older button hub (UICanvases) on the screens that carry it, and the debug tools.</summary>
public class UICanvasesTests : GameTest
{
	[Fact]
	public void RankingsAndCountryScreensSaveTheFlagPicked()
	{
		Program.Boot();
		Assert.StartsWith("screen: uiRanking", Play("tap UICanvases.btnRankings", "show"));
		Assert.StartsWith("screen: uiCountry", Play("tap UICanvases.btnCountry", "show"));
		// Picking a flag returns to rankings and saves myCountry, whose value here starts with the
		// country screen's name.
		Assert.StartsWith("screen: uiRanking", Play("tap UICanvases.btnFlag", "show"));
		Assert.StartsWith("uiCountry", PlayerPrefs.GetString("myCountry"));
		Assert.StartsWith("screen: uiTitle", Play("tap UICanvases.btnBackRanking", "show"));
	}

	[Fact]
	public void HubOptionsAndLanguageAreSavedOnBack()
	{
		Program.Boot();
		string language = I2.Loc.LocalizationManager.CurrentLanguage;
		// Sets each option and steps the language right. Fast selects quality 0, shown by the
		// yellow button sprite.
		string screen = Play("tap UICanvases.btnOptions", "tap UICanvases.btnLeft", "tap UICanvases.btnSensitivity3",
			"tap UICanvases.btnFast", "tap UICanvases.btnSFXOff", "tap UICanvases.btnMusicOff", "tap UICanvases.btnLanuageRight", "show");
		Assert.Contains("btnQuality0 <btnyellowsquare>", screen);
		Assert.NotEqual(language, I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.Contains("txtLanguage: \"" + I2.Loc.LocalizationManager.CurrentLanguage + "\"", screen);
		// Back closes options. After Restart the saved choices read as controlDirX -1 (left),
		// sensitivity 2f for button 3, quality 0, and sound and music off.
		Assert.DoesNotContain("txtLanguage", Play("tap UICanvases.btnBackOptions", "show"));
		Restart();
		Assert.Equal(new object[] { -1f, 2f, 0, false, false }, new object[] { GameUI.controlDirX, GameUI.sensitivity, GameUI.qualityLevel, GameUI.hasSound, GameUI.hasMusic });
	}

	[Fact]
	public void HeroBuyAfterACancelledPetBuyUnlocksTheHeroAndUpgradesPayCoins()
	{
		Program.Boot();
		DataManager.UpdateCoins(1000);
		// The pet buy is cancelled with false before the hero buy. From 1000 coins, hero 1 costs
		// 500 and pet 1 stays locked.
		Play("tap MenuController_Title.Invoke_Char", "tap UICanvases.btnPet 1", "tap UICanvases.btnCharBuyFinish false",
			"tap UICanvases.btnChar 1", "tap UICanvases.btnCharBuy", "tap UICanvases.btnCharBuyFinish true");
		Assert.True(GameUI.unlockedChar[1]);
		Assert.False(GameUI.unlockedPet[1]);
		Assert.Equal(500, GameUI.myCoin);

		// The upgrade raises stat[1, 1] to 2 for 200 coins, taking 500 down to 300.
		Play("tap UICanvases.btnBuy 1", "tap UICanvases.btnBuyFinish true");
		Assert.Equal(2, GameUI.stat[1, 1]);
		Assert.Equal(300, GameUI.myCoin);
		// Pet 0 is unlocked and placed in the current pet slot.
		Play("tap UICanvases.btnPet 0", "tap UICanvases.btnCharBuyFinish true");
		Assert.True(GameUI.unlockedPet[0]);
		Assert.Equal(0, GameUI.myPetID[GameUI.petSlotID]);
		// Buying hero 2 brings up the no-money prompt, and yes goes to the store.
		Assert.StartsWith("screen: uiStore", Play("tap UICanvases.btnChar 2", "tap UICanvases.btnCharBuy", "tap UICanvases.btnNoMoneyFinish true", "show"));
	}

	[Fact]
	public void HubOffersShowTheProductAndAnswerUnpaid()
	{
		Program.Boot();
		string offer = Play("tap UICanvases.btnOpenPurchaseGift 3", "show");
		Assert.Contains("popupPurchaseGift3/txtPurchaseGift3: \"Hero Gift\"", offer);
		Assert.Contains("popupPurchaseGift3/txtPurchaseGift3Price: \"￥30\"", offer);
		// Each purchase handler, with its product or index argument, ends in the failure info,
		// which is closed before the next.
		foreach (string tap in new[] { "btnPurchaseInStore toonshooters2gift1", "btnPurchaseCoin 1", "btnPurchaseUpgradePack",
			"btnPurchaseEnergyYes", "btnPurchaseGift_title 2", "btnPurchaseOneKeyUpgrade" })
		{
			string screen = Play("tap UICanvases." + tap, "show");
			Assert.Contains("overlay: PopupInfo", screen);
			Assert.Contains("Something went wrong.", screen);
			Play("tap PopupInfo.Invoke_OK");
		}
		Assert.False(GameUI.purchaseGift1 || GameUI.upgradePackBuyFlag);
		Assert.Equal(0, GameUI.myCoin);

		// Video rewards are no purchase: one gives 100 coins and the other one continue.
		Play("tap UICanvases.btnWatchVideoForCoin", "tap UICanvases.btnWatchVideoForContinue");
		Assert.Equal(100, GameUI.myCoin);
		Assert.Equal(1, GameUI.myContinue);
	}

	[Fact]
	public void InRunItemsUseAHeldOneOrOfferAnUnpaidPurchase()
	{
		Program.Boot();
		// A run is started with the hub's launch. A held heart is then used rather than bought,
		// dropping the count to 0 and spawning pickupheart.
		Play("tap MenuController_Title.Invoke_StartGame", "tap UICanvases.btnLaunch", "wait 200");
		GameUI.myHeart = 1;
		Assert.Contains("btnBuyHeart/txtMyHeartNum: \"0\"", Play("tap UICanvases.btnGameItemPurchase toonshooters2gameheart", "show"));
		Assert.NotNull(GameObject.Find("pickupheart"));

		// With no screen clear held, the item opens the purchase popup and pauses. A failed buy
		// keeps the popup open, and No closes it and restores timeScale 1.
		string screen = Play("tap UICanvases.btnGameItemPurchase toonshooters2gameclear", "show");
		Assert.Contains("popupPurchase/txtTitle: \"Screen clear\"", screen);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Something went wrong.", Play("tap UICanvases.btnPurhasePopupYes", "show"));
		Assert.Contains("popupPurchase/txtTitle", Play("tap PopupInfo.Invoke_OK", "show"));
		Assert.DoesNotContain("popupPurchase/txtTitle", Play("tap UICanvases.btnPurchasePopupNo", "show"));
		Assert.Equal(0, GameUI.myClear);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HubNavigationReachesItsScreensAndLaunchNeedsEnergy()
	{
		Program.Boot();
		// Store focus takes the page number. Back from the store, and from hero select, goes to
		// stage select.
		Assert.StartsWith("screen: uiStore", Play("tap UICanvases.btnShopFocus_Items 2", "show"));
		Assert.Equal(2, GameUI.storePage);
		Assert.StartsWith("screen: uiStage", Play("tap UICanvases.btnShopBack", "show"));
		Assert.StartsWith("screen: uiChar", Play("tap UICanvases.btnHelp", "tap UICanvases.btnHelpBack", "show"));
		Assert.StartsWith("screen: uiStage", Play("tap UICanvases.btnBackCharSelect", "show"));
		Assert.StartsWith("screen: uiQRCode", Play("tap UICanvases.btnOpenQRCode", "show"));
		// btnFinish 1 leads from the QR screen to stage select.
		Assert.StartsWith("screen: uiStage", Play("tap UICanvases.btnFinish 1", "show"));
		// Subtracting the current energy zeroes it, so launch offers the energy purchase.
		DataManager.UpdateEnergy(-GameUI.myEnergy);
		Assert.Contains("overlay: PopupPurchase_Energy", Play("tap UICanvases.btnLaunch", "show"));
		Assert.StartsWith("screen: uiLobby", Play("tap UICanvases.btnBackMulti", "show"));
		// The drag handler takes x,y and stores them as dragVel.
		Play("tap UICanvases.OnDragZone 3,4");
		Assert.Equal(new Vector2(3, 4), GameUI.dragVel);
	}

	[Fact]
	public void RedeemIsRefusedAndQuitReachesTheNativeSide()
	{
		Program.Boot();
		// The redeem popup keeps typed text. OK clears it without granting coins.
		Assert.Contains("overlay: uiTitle/popupRedeem", Play("tap UICanvases.btnOpenRedeem", "show"));
		Assert.Contains("InputField/inputText: \"ABCD1234\"", Play("type InputField ABCD1234", "show"));
		Assert.DoesNotContain("ABCD1234", Play("tap UICanvases.btnPopupRedeemOK", "show"));
		Assert.Equal(0, GameUI.myCoin);
		Assert.Contains("overlay: uiTitle/popupQuit", Play("tap UICanvases.btnOpenQuitGame", "show"));
		Play("tap UICanvases.btnQuitGame");
		Assert.True(StubPlayer.QuitRequested);
	}

	[Fact]
	public void DebugToolsDoWhatTheySayAndChangeNoPurchase()
	{
		Program.Boot();
		// Each DebugButton is checked after a tick. With debugFlag off the first hides, and with
		// it on the second stays shown; the flag is turned off again before asserting.
		GameObject hidden = StubPlayer.Placeholder("debugHidden");
		hidden.AddComponent<DebugButton>();
		Play("wait 1");
		GameUI.debugFlag = true;
		GameObject shown = StubPlayer.Placeholder("debugShown");
		shown.AddComponent<DebugButton>();
		Play("wait 1");
		GameUI.debugFlag = false;
		Assert.Equal(new[] { false, true }, new[] { hidden.activeSelf, shown.activeSelf });
		// The hub's level-up takes the player from level 1 to 2.
		Play("tap UICanvases.btnDebug_charLvUp");
		Assert.Equal(2, GameUI.playerLevel);

		// Clear and then add leaves energy at 1, so one add gives one energy.
		Play("tap MenuController_Title.Invoke_options", "tap MenuController_Options.Invoke_Debug_ClearEnergy", "tap MenuController_Options.Invoke_Debug_AddEnergy");
		Assert.Equal(1, GameUI.myEnergy);
		// Debug pay success changes the button label, but a coin purchase still fails and grants
		// nothing.
		Assert.Contains("txtBtnPurchase: \"测试购买：成功\"", Play("tap MenuController_Options.Invoke_Debug_paySuccess", "show"));
		Assert.Contains("Something went wrong.", Play("tap UICanvases.btnPurchaseCoin 1", "show"));
		Assert.Equal(0, GameUI.myCoin);

		Play("tap PopupInfo.Invoke_OK", "tap MenuController_Options.Invoke_btnBackOptions", "tap MenuController_Title.Invoke_StartGame",
			"tap UICanvases.btnLaunch", "wait 200", "tap MenuController_Game.Invoke_Debug_stageUnlock", "wait 300");
		// The debug unlock opens stage 2.
		Assert.Equal(2, GameUI.unlockedStage[0]);
		// Clear data removes saved keys such as myEnergy and requests quit.
		Play("tap MenuController_Stage.Invoke_Back", "tap MenuController_Title.Invoke_options", "tap MenuController_Options.Invoke_Debug_clearData");
		Assert.True(StubPlayer.QuitRequested);
		Assert.False(PlayerPrefs.HasKey("myEnergy"));
	}
}
