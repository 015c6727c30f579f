/*
 * Covers pets and talents. PetScreen and TalentScreen open their pages from the title on a game
 * the test has booted, then run the given commands. Coins, fragments, levels and talent points are
 * set straight through DataManager. Results are read from the printed screen, from DataManager's
 * fields or, after Restart, from the save.
 */
using Xunit;

public class PetTalentTests : GameTest
{
	static string PetScreen(params string[] lines)
	{
		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Pet 0");
		return Play(lines);
	}

	[Fact]
	public void PetIsBoughtUpgradedWithFragmentsAndSlotted()
	{
		Program.Boot();
		PetScreen("tap PetItem#1.Invoke_Click");
		DataManager.UpdateCoins(1000);
		Play("tap MenuController_Pet.Invoke_buyPet", "tap PopupConfirm.Invoke_Yes");
		// 1000 coins less the price leaves 200, so pet 1 costs 800.
		Assert.Equal(200, GameUI.myCoin);
		DataManager.PetUpdateFragments(1, 3);
		string screen = Play("tap MenuController_Pet.Invoke_upgradePet", "tap MenuController_Pet.Invoke_PetSlot1", "show");
		// After upgrading with 3 fragments, the counter reads 2/2 and the pet's first stat reads
		// +0.6%.
		Assert.Contains("txtCurPetFragmentCount: \"2/2\"", screen);
		Assert.Contains("curPetParamTrans0/ParamValue: \"+0.6%\"", screen);
		Assert.Contains("imgPetslot1 <uipetBubbles>", screen);
		GuideManager.SetAllGuideFinish();
		Restart();
		// The save keeps level 2 and pet 1 in slot 1 across Restart.
		Assert.Equal(2, DataManager.pet_Levels[1]);
		Assert.Equal(1, GameUI.myPetID[1]);
	}

	[Fact]
	public void PetNeedsCoinsAndFragmentsAndStopsAtItsTopLevel()
	{
		Program.Boot();
		Assert.Contains("Oops! Not enough coins", PetScreen("tap PetItem#2.Invoke_Click", "tap MenuController_Pet.Invoke_buyPet", "show"));
		Assert.StartsWith("screen: uiStore", Play("tap PopupConfirm.Invoke_Yes", "show"));
		DataManager.PetPurchase(2);
		Play("tap MenuController_Store.Invoke_back", "tap PetItem#2.Invoke_Click");
		Play("tap MenuController_Pet.Invoke_upgradePet");
		Assert.Equal(1, DataManager.pet_Levels[2]);
		Assert.True(MenuController_Pet.Instance.btn_upgradePet.activeSelf);
		// PetUpgrade(2, 59) and 100 fragments take pet 2 to its top level. Reopening the page
		// hides the upgrade button even with fragments left.
		DataManager.PetUpgrade(2, 59);
		DataManager.PetUpdateFragments(2, 100);
		Play("tap MenuController_Pet.Invoke_Back", "tap MenuController_Char.Invoke_Pet 0", "tap PetItem#2.Invoke_Click");
		Assert.False(MenuController_Pet.Instance.btn_upgradePet.activeSelf);
	}

	[Fact]
	public void SkillFilterPicksAnOwnedPetWithThatSkillAndFragmentDropsAreListed()
	{
		Program.Boot();
		DataManager.PetPurchase(1);
		DataManager.PetPurchase(2);
		Assert.Contains("txtCurPetName: \"Rocky\"", PetScreen("click 6", "show"));
		// Clicking filter 6 again and then filter 1 switches the pick to Bubbles.
		Assert.Contains("txtCurPetName: \"Bubbles\"", Play("click 6", "click 1", "show"));
		string popup = Play("tap MenuController_Pet.Invoke_AddFragment", "show");
		Assert.Contains("overlay: PopupGetFragment", popup);
		Assert.Contains("txtStageNum: \"2\"", popup);
	}

	[Fact]
	public void ShowLastPetBringsBackThePetViewedLast()
	{
		Program.Boot();
		PetScreen("tap PetItem#1.Invoke_Click", "tap PetItem#2.Invoke_Click", "tap MenuController_Pet.Invoke_Back");
		// ShowLastPet is called while the pet page is closed. Reopening the page shows pet 2's
		// display name from CsvDataManager.
		MenuController_Pet.ShowLastPet();
		string name = CsvDataManager.petDatas[2].nameDisplay;
		Assert.Contains("txtCurPetName: \"" + name + "\"", Play("tap MenuController_Char.Invoke_Pet 0", "show"));
	}

	static string TalentScreen(params string[] lines)
	{
		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Talent");
		return Play(lines);
	}

	[Fact]
	public void PointsUpgradeATalentAndAResetForCoinsGivesThemBack()
	{
		Program.Boot();
		TalentScreen();
		DataManager.UpdateMyTalent(3);
		DataManager.UpdateCoins(Utils.TALENT_RESET_COST);
		string screen = Play("tap MenuController_Talent.Invoke_Upgrade", "show");
		Assert.Contains("itemRoot/1/level: \"1/2\"", screen);
		Assert.Contains("txtCurTalentCount: \"2\"", screen);
		screen = Play("tap MenuController_Talent.Invoke_ResetTalent", "show");
		Assert.Contains("itemRoot/1/level: \"0/2\"", screen);
		// One point spent on talent 1 leaves 2. The reset costs exactly TALENT_RESET_COST, which
		// leaves 0 coins, and returns all 3 points.
		Assert.Equal(3, DataManager.myTalent);
		Assert.Equal(0, GameUI.myCoin);
	}

	[Fact]
	public void TalentNeedsPointsItsUnlockLevelAndStopsAtItsTopLevel()
	{
		Program.Boot();
		Assert.Contains("itemRoot/1/level: \"0/2\"", TalentScreen("tap MenuController_Talent.Invoke_Upgrade", "show"));
		DataManager.UpdateMyTalent(10);
		// Even with 10 points, talent 3 stays at 0/2, held back by its unlock level. Talent 1 goes
		// to 2/2, and a third tap leaves it there.
		Assert.Contains("itemRoot/3/level: \"0/2\"", Play("click 3", "tap MenuController_Talent.Invoke_Upgrade", "show"));
		Play("click 1", "tap MenuController_Talent.Invoke_Upgrade", "tap MenuController_Talent.Invoke_Upgrade");
		Assert.Contains("itemRoot/1/level: \"2/2\"", Play("tap MenuController_Talent.Invoke_Upgrade", "show"));
		Assert.Equal(7, DataManager.myTalent);
		// No coins remain for the reset, so it shows the not-enough-coins message.
		Assert.Contains("Oops! Not enough coins", Play("tap MenuController_Talent.Invoke_ResetTalent", "show"));
	}
}
