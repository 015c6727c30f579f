/*
 * Runs a stage past the guide, places enemies and pickups with put, waits, and reads hp, coins,
 * fragments and weapon damage back from the objects and DataManager. Launch boots, finishes the
 * guide, starts the first stage and returns the player. Placed finds a put enemy by its name. Some
 * tests set RobotGameManager flags before Launch to run with the bot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Objects of a running stage, placed in it with play's put as the stage's room places them.</summary>
public class RunObjectsTests : GameTest
{
	static Player Launch()
	{
		Program.Boot();
		GuideManager.SetAllGuideFinish(); // past the guide, whose steps pause the run (GuideTests)
		Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_Launch", "wait 200");
		return Player.GetMyPlayer();
	}

	static Enemy Placed(string name)
	{
		return GameObject.Find(name).GetComponent<Enemy>();
	}

	public override void Dispose()
	{
		// These statics outlive a test. The bot tests set the bot flags and RearShotKeepsItsDamage
		// sets the attack talent, so Dispose clears them.
		RobotGameManager.isInRobotRoom = RobotGameManager.ControlFlag = RobotGameManager.robotExist = false;
		DataManager.talent_Params.Remove(TypeManager.paramType.Param_Attack);
		base.Dispose();
	}

	[Fact]
	public void EnemiesAreSetUpByNameAndBossesShowTheirBars()
	{
		Launch();
		string screen = Play("put enemycruiser1 Enemy 14 8", "put bossfortress Enemy 18 -8", "put enemyswarmbig Enemy 18 8", "wait 1", "show");
		// maxHP is (17 + 14 * aiHPRatio) scaled by secondDifficulty and the floor's paramScale,
		// for example 31 with all three at 1. Damage is 20 scaled by aiDamageRatio.
		Assert.Equal((17f + 14f * GameUI.aiHPRatio) * GameUI.secondDifficulty * GameUI.curFloorData.paramScale, Placed("enemycruiser1").maxHP);
		Assert.Equal(0.14f, Placed("enemycruiser1").walkSpeed);
		Assert.Equal(20f * GameUI.aiDamageRatio, Placed("enemycruiser1").damage);
		Assert.Contains("bossBar/txtName: \"THE FORTRESS\"", screen);
		Assert.Contains("midBossBar/txtName: \"THE SWARM\"", screen);
	}

	[Fact]
	public void PlayerShotsKillAnEnemyAndItsCoinsArePickedUp()
	{
		Launch();
		Play("put enemyplane1 Enemy 12 0", "wait 1");
		Enemy enemy = Placed("enemyplane1");
		Play("wait 60");
		// A destroyed Unity object compares as false, so this checks that the enemy was killed.
		Assert.False(enemy);
		Assert.True(GameUI.coinsInStage > 0);
		Assert.Equal(GameUI.coinsInStage, GameUI.myCoin);
		Assert.NotNull(GameObject.Find("objDie(Clone)"));
	}

	[Fact]
	public void EnemyBulletHitsThePlayer()
	{
		Player player = Launch();
		// Setting attackRange=30 and attackPercent=1 on the cruiser makes it fire. The player
		// loses exactly one bullet, 20 * aiDamageRatio.
		Play("put enemycruiser1 Enemy 10 6 attackRange=30 attackPercent=1", "wait 120");
		Assert.Equal(player.maxHP - 20f * GameUI.aiDamageRatio, player.hp);
	}

	[Fact]
	public void PowerUpsBringThePetWhoseShotsHitAnEnemy()
	{
		Launch();
		GameUI.myPetID[0] = 0;
		Play("put itempowup Pickup 4 0", "wait 5", "put itempowup Pickup 4 0", "put enemycruiser1 Enemy 12 4", "wait 60");
		// Two power-ups give powerLv 2 and bring pet 0, whose shots leave the cruiser below maxHP.
		Assert.Equal(2, GameUI.powerLv);
		Assert.True(Placed("enemycruiser1").hp < Placed("enemycruiser1").maxHP);
	}

	[Fact]
	public void PickupsAreCreditedWhenTouched()
	{
		Player player = Launch();
		player.hp = 10;
		Play("put itemcoin10 Pickup 4 0", "put itemheart Pickup 4 0", "put itempetfragment Pickup_petFragment 4 0 targetPetId=1", "wait 5");
		Assert.Equal(10 + (int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true), GameUI.myCoin);
		// From hp 10 the heart adds 20 plus 20% of maxHP, for example 10 + 20 + 20 = 50 at maxHP
		// 100. The coin adds 10 plus the ItemExtraCoins bonus cast to int.
		Assert.Equal(10 + 20 + player.maxHP * 0.2f, player.hp);
		Assert.Equal(1, DataManager.pet_Fragments[1]);
		Play("put enemyplane2 Enemy 10 8", "wait 1");
		Enemy plane = Placed("enemyplane2");
		Play("put itemclear Pickup 4 0", "wait 15");
		Assert.True(plane.hp <= 0);
	}

	[Fact]
	public void ACoinTakesTheCameraBoundsScaleOnce()
	{
		Launch();
		GameUI.camBound.transform.localScale = Vector3.one * 0.5f; // a stage room whose camera bound is scaled
		Play("put itemcoin25 Pickup 15 8", "wait 1");
		// The start scale is 0.5: the bound's scale is applied once, not squared to 0.25.
		Assert.Equal(0.5f, GameObject.Find("itemcoin25").GetComponent<Pickup>().startScale.y);
	}

	[Fact]
	public void BotSensesEnemiesAndFiresItsSuper()
	{
		RobotGameManager.isInRobotRoom = RobotGameManager.ControlFlag = true;
		Launch();
		Play("wait 500", "put enemycruiser1 Enemy 8 3", "put enemycruiser1 Enemy 8 -3", "put enemycruiser1 Enemy 9 5", "put enemycruiser1 Enemy 9 -5", "put enemycruiser1 Enemy 7 0", "wait 2");
		Assert.Equal(5, GameObject.Find("RobotAI").GetComponent<RobotAI>().robotAI_detect.enmeyDetects.Count);
		// All five cruisers are detected, and the bot has fired a weapon of type weaponBomb or
		// above.
		Assert.Contains(Weapon.weaponList.Cast<Weapon>(), w => w.objParent == RobotGameManager.robotPlayer && w.weaponType >= Weapon.weaponBomb);
	}

	[Fact]
	public void SpecialWeaponsHitLessAgainstResistanceAndShotsEndOutsideTheCamera()
	{
		Player player = Launch();
		Play("put bossschlurgle Enemy 14 8", "wait 1");
		Enemy boss = Placed("bossschlurgle");
		MapManager.spawnWeapon(player, boss.pos, Weapon.weaponShot).isSpecialWeapon = true;
		Play("wait 2");
		Weapon shot = (Weapon)MapManager.spawnWeapon(player, boss.pos, Weapon.weaponShot);
		Play("wait 1");
		float full = shot.damage;
		Play("wait 1");
		// The special shot hit at half damage and the normal one at full, read after it fired. For
		// example, full 10 leaves maxHP - 15. The 3 is the decimal precision of the comparison.
		Assert.Equal(boss.maxHP - full * 0.5f - full, boss.hp, 3);
		// A shot spawned one unit past camRangeX from the camera target is destroyed within two
		// waits.
		Weapon gone = (Weapon)MapManager.spawnWeapon(player, MapManager.targetCamPos + Vector3.right * (MapManager.camRangeX + 1), Weapon.weaponShot);
		Play("wait 2");
		Assert.False(gone);
	}

	[Fact]
	public void RearShotKeepsItsDamage()
	{
		Player player = Launch();
		DataManager.talent_Params[TypeManager.paramType.Param_Attack] = 0.5f;
		Weapon rear = (Weapon)MapManager.spawnWeapon(player, player.pos, Weapon.weaponRear);
		Play("wait 5");
		Assert.Equal(1.5f, rear.damage);
	}

	[Fact]
	public void APickupTouchedTwiceCountsOnceAndAFragmentIsCreditedAfterItsWait()
	{
		Launch();
		// invFrame sets the fragment's wait to five frames past Common.FrameCount(). Over 20 waits
		// the coin counts 10 and the fragment 1, each once.
		Play("put itemcoin10 Pickup 4 0", "put itempetfragment Pickup_petFragment 4 0 targetPetId=1 invFrame=" + (Common.FrameCount() + 5), "wait 20");
		Assert.Equal(10, GameUI.myCoin);
		Assert.Equal(1, DataManager.pet_Fragments[1]);
	}

	[Fact]
	public void BotPicksUpAFragmentForThePlayer()
	{
		RobotGameManager.isInRobotRoom = RobotGameManager.ControlFlag = true;
		Player player = Launch();
		// The player is dragged away first so the bot, not the player, touches the fragment.
		player.dragVel = new Vector2(0, -400);
		Play("wait 1", "put itempetfragment Pickup_petFragment 4 0 targetPetId=1", "wait 5");
		Assert.Equal(1, DataManager.pet_Fragments[1]);
	}

	[Fact]
	public void InARunLaunchedFromTheHeroScreenShootersHitTheHeroAndItsShotsKill()
	{
		Program.Boot();
		GuideManager.SetAllGuideFinish();
		Play("tap MenuController_Title.Invoke_Char", "tap MenuController_Char.Invoke_Launch", "wait 200");
		Player player = Player.GetMyPlayer();
		Play("put enemycruiser1 Enemy 10 6 attackRange=30 attackPercent=1", "put enemyplane1 Enemy 18 0", "wait 1");
		Enemy plane = Placed("enemyplane1");
		Play("wait 120");
		Assert.False(plane);
		Assert.Equal(player.maxHP - 20f * GameUI.aiDamageRatio, player.hp);
	}

	[Fact]
	public void AFragmentHeldByTheGuideIsCreditedOnce()
	{
		Launch();
		// canTrigger=False holds the fragment through 20 waits. Once it is set true, the fragment
		// is credited once.
		Play("put itempetfragment Pickup_petFragment 4 0 targetPetId=1 canTrigger=False", "wait 20");
		GameObject.Find("itempetfragment").GetComponent<Pickup>().canTrigger = true; // the guide lets it go
		Play("wait 5");
		Assert.Equal(1, DataManager.pet_Fragments[1]);
	}
}
