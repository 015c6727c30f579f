/*
 * Tests the multiplayer lobby with PhotonCloud, which the constructor resets before booting,
 * finishing the guide and opening the lobby, so each test starts there. The remote command and
 * AddRemotePlayer add other players' rooms, and the BroadcastService tests send real announcements
 * and poll for them. Bot-room tests down heroes through Player's non-public onHurt. Listed
 * reorders the object map so a revive is checked with the bot's token enumerated both first and
 * last.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MultiplayerTests : GameTest
{
	public MultiplayerTests()
	{
		// Reset comes before Boot so no room or player from an earlier test remains.
		PhotonCloud.Reset();
		Program.Boot();
		GuideManager.SetAllGuideFinish();
		Play("tap MenuController_Title.Invoke_Multi");
	}

	static string Lobby()
	{
		return Play("show");
	}

	[Fact]
	public void LobbyConnectsListsBotRoomsRenamesAndCreatesAGame()
	{
		string screen = Lobby();
		Assert.Contains("txt_status: \"JoinedLobby\"", screen);
		Assert.Contains("robotRoomItem0/txt_roomName: \"otis0689\"", screen);
		Assert.Contains("txt_selectFloor: \"All floors\"", screen);
		// Renaming masks part of the name: Bob_idiot is shown and saved as Bob_*****.
		Assert.Contains("input_playerName [input \"Bob_*****\"]",
			Play("type input_playerName Bob_idiot", "tap MenuController_Lobby.Invoke_RenameComplete", "show"));
		Assert.Equal("Bob_*****", PlayerPrefs.GetString("playerName"));
		// A name too long is cut to 16 characters.
		Play("type input_playerName ABCDEFGHIJKLMNOPQRST", "tap MenuController_Lobby.Invoke_RenameComplete");
		Assert.Equal("ABCDEFGHIJKLMNOP", PhotonNetwork.playerName);
		// One floor: only its bot rooms stay listed.
		screen = Play("tap MenuController_Lobby.Invoke_SelectFloor", "tap PopupFloorSelect_Lobby.Invoke_OK", "show");
		Assert.Contains("txt_selectFloor: \"Floor 1\"", screen);
		Assert.DoesNotContain("robotRoomItem3", screen);
		// NewGame opens the stage screen and creates a room named after the player with an
		// underscore suffix. Its map property reads "choosing" until a stage is launched.
		Assert.StartsWith("screen: uiStage", Play("tap MenuController_Lobby.Invoke_NewGame", "show"));
		Assert.StartsWith("ABCDEFGHIJKLMNOP_", PhotonNetwork.room.name);
		Assert.Equal("choosing", PhotonNetwork.room.customProperties["map"]);
	}

	[Fact]
	public void LockedRoomRefusesAWrongCodeAndJoinsWithTheRightOne()
	{
		Play("remote bob 1 3 1234");
		Assert.Contains("txt_roomName: \"bob\"", Lobby());
		// OK with nothing typed gives the wrong-code message and leaves the player in no room.
		Assert.Contains("请输入正确的密码！", Play("tap LobbyRoomItem.Invoke_Join", "tap PopupFloorPass.Invoke_OK", "show"));
		Assert.Null(PhotonNetwork.room);
		Play("tap PopupInfo.Invoke_OK", "tap LobbyRoomItem.Invoke_Join", "type inputField 1234",
			"tap PopupFloorPass.Invoke_InputChange", "tap PopupFloorPass.Invoke_OK");
		Assert.StartsWith("screen: uiGame", Lobby());
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		// Joining with 1234 puts the player in bob's room on map 3, the third value given to
		// remote.
		Assert.Equal(3, GameUI.mapID);
	}

	[Fact]
	public void FullRoomIsRefused()
	{
		Play("remote bob 1 3");
		Room room = (Room)PhotonNetwork.GetRoomList()[0];
		// Four more players join bob's room. After a wait its count reads full, and Join leaves
		// the player in the lobby.
		for (int i = 0; i < 4; i++)
			PhotonCloud.AddRemotePlayer(room.name, "p" + i, null);
		Assert.Contains("txt_playerNum: \"full\"", Play("wait 5", "show"));
		Assert.StartsWith("screen: uiLobby", Play("tap LobbyRoomItem.Invoke_Join", "show"));
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void HostLocksTheFloorAndTheLaunchedRoomShowsIt()
	{
		Play("tap MenuController_Lobby.Invoke_NewGame", "tap StagePanel_Multi.Invoke_LockFloor", "type inputField 4321",
			"tap PopupFloorPass.Invoke_InputChange", "tap PopupFloorPass.Invoke_OK");
		Assert.True(GameUI.lockFloorFlag);
		// Unlocking and locking again with a bare OK replaces 4321. Launching then writes lockFlag
		// 1 and map1 into the room.
		Play("tap StagePanel_Multi.Invoke_UnlockFloor", "tap StagePanel_Multi.Invoke_LockFloor", "tap PopupFloorPass.Invoke_OK",
			"tap MenuController_Stage.Invoke_Launch");
		Assert.Equal(1, PhotonNetwork.room.customProperties["lockFlag"]);
		Assert.Equal("0000", PhotonNetwork.room.customProperties["lockPass"]); // the code shown at the second lock
		Assert.Equal("map1", PhotonNetwork.room.customProperties["map"]);
		Assert.StartsWith("screen: uiGame", Lobby());
	}

	[Fact]
	public void ARoomLockedWithTheShownCodeIsJoinedWithItAndRefusedWithAnother()
	{
		Play("tap MenuController_Lobby.Invoke_NewGame", "tap StagePanel_Multi.Invoke_LockFloor", "tap PopupFloorPass.Invoke_OK",
			"tap MenuController_Stage.Invoke_Launch");
		PhotonCloud.AddRemotePlayer(PhotonNetwork.room.name, "bob", null);
		// With bob in the room, the host quits to the lobby and tries to join its own room. 1234
		// is refused, and a bare OK gets in.
		Play("tap MenuController_Game.Invoke_pause", "tap PopupPauseGame.Invoke_Quit", "tap UICanvases.btnBackMulti");
		Assert.Contains("请输入正确的密码！", Play("tap LobbyRoomItem.Invoke_Join", "type inputField 1234",
			"tap PopupFloorPass.Invoke_InputChange", "tap PopupFloorPass.Invoke_OK", "show"));
		Play("tap PopupInfo.Invoke_OK", "tap LobbyRoomItem.Invoke_Join", "tap PopupFloorPass.Invoke_OK");
		Assert.Equal(2, PhotonNetwork.room.playerCount);
	}

	[Fact]
	public void AnnouncedRoomIsFoundByAnotherInstanceOnThisMachine()
	{
		Play("tap MenuController_Lobby.Invoke_NewGame", "tap MenuController_Stage.Invoke_Launch");
		BroadcastService other = StubPlayer.Placeholder("BroadcastService2").AddComponent<BroadcastService>();
		other.broadcastAddress = "127.255.255.255";
		other.StartSearchBroadCasting();
		string hash = PhotonNetwork.room.GetHashCode().ToString();
		// A second BroadcastService searches on the loopback broadcast address. Up to 200 frames,
		// 20 ms apart (about 4 s), are given for the room's hash code to arrive.
		for (int i = 0; i < 200 && !other.localRoomsHashCode.Contains(hash); i++)
		{
			StubPlayer.Frame();
			System.Threading.Thread.Sleep(20);
		}
		Assert.Contains(hash, other.localRoomsHashCode);
		other.StopBroadCasting();
	}

	[Fact]
	public void AnInternetRoomAboveMyFloorIsOffAndARoomHostedOnTheLanIsListedUnderLan()
	{
		Assert.Contains("trans_roomContent_all/joinRoomPrefab(Clone) [button, off]", Play("remote carol 3 2", "show"));
		const string Listed = "trans_roomContent_local/joinRoomPrefab(Clone)/txt_roomName: \"bob\"";
		// Bob's room is announced over the LAN. Each retry sleeps 50 ms, up to 40 times (about 2
		// s), before the assert.
		string lobby = Play("remote bob 1 3 lan", "wait 200", "show");
		// The announcement crosses a real socket: give it real time, as a player between two commands does.
		for (int i = 0; i < 40 && !lobby.Contains(Listed); i++)
		{
			System.Threading.Thread.Sleep(50);
			lobby = Play("wait 10", "show");
		}
		Assert.Contains(Listed, lobby);
	}

	[Fact]
	public void BotRoomBringsTheBotAndAFallenPlayerIsRevivedWithAHeartButNotByAnUnpaidPurchase()
	{
		Play("tap LobbyRobotRoomItem.Invoke_Join", "wait 200");
		Assert.True(RobotGameManager.ControlFlag);
		// Joining a bot room sets ControlFlag and puts the bot's Player in the object map under
		// RobotID.
		Assert.NotNull(MapManager.objectMap[RobotGameManager.RobotID] as Player);
		DataManager.UpdateContinues(1);
		Kill();
		Assert.Contains("overlay: PopupPurchase_ContinueInGame", Play("wait 3", "show"));
		// With one heart, declining the purchase still revives: the heart is used up and hp is
		// above 0.
		Play("tap PopupPurchase_ContinueInGame.Invoke_No", "wait 10");
		Assert.Equal(0, GameUI.myContinue);
		Assert.True(Player.GetMyPlayer().hp > 0);
		Kill();
		// With no heart left, an unpaid OK ends in ST_LEAVEGAMEMULTI instead of a revive.
		Play("wait 3", "tap PopupPurchase_ContinueInGame.Invoke_OK", "wait 10");
		Assert.Equal(GameUI.ST_LEAVEGAMEMULTI, GameUI.state);
	}

	[Fact]
	public void InABotRoomTheBotMovesAwayFromAnEnemyComingTowardIt()
	{
		Play("tap LobbyRobotRoomItem.Invoke_Join", "wait 200");
		float y = RobotGameManager.robotPlayer.pos.y;
		Play("put enemyplane1 Enemy 15 0", "wait 10");
		// Away from an enemy coming from its right: up and to the left.
		Assert.True(RobotGameManager.robotPlayer.pos.y > y);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void WithBothHeroesDownTheCoinOrHeartReviveBringsThePlayerBackWhicheverTokenTheMapListsFirst(bool botFirst, bool heart)
	{
		Play("tap LobbyRobotRoomItem.Invoke_Join", "wait 200");
		// Listed fixes the enumeration order for this case. A plain Hashtable copy is put back
		// before the asserts.
		MapManager.objectMap = new Listed(MapManager.objectMap, botFirst);
		DataManager.UpdateCoins(100);
		if (heart)
			DataManager.UpdateContinues(1);
		int coins = GameUI.myCoin, hearts = GameUI.myContinue;
		Kill();
		// The revive is offered while the bot is up; then the bot falls too.
		Play("wait 3");
		Down(RobotGameManager.robotPlayer);
		Play("tap PopupPurchase_ContinueInGame.Invoke_No", "wait 10");
		MapManager.objectMap = new Hashtable(MapManager.objectMap);
		// A coin revive costs 100, so for example 150 coins become 50. A heart revive leaves coins
		// alone and takes one heart.
		Assert.Equal(heart ? coins : coins - 100, GameUI.myCoin);
		Assert.Equal(heart ? hearts - 1 : hearts, GameUI.myContinue);
		Assert.True(Player.GetMyPlayer().hp > 0);
	}

	/// <summary>Kills the player away from the bot, which would otherwise take the token at once and revive the player.</summary>
	static void Kill()
	{
		Player me = Player.GetMyPlayer();
		me.dragVel = new Vector2(0, -400);
		Play("wait 1");
		Down(me);
	}

	static void Down(GameObj hero)
	{
		// onHurt is non-public, so it is called by reflection with no source and hp + 1 damage.
		// For example, a hero at 30 takes 31, which downs it whatever its hp.
		typeof(Player).GetMethod("onHurt", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(hero, new object[] { null, hero.hp + 1 });
	}

	/// <summary>The object map, listing the bot's respawn token first or last, as the order of its keys differs from one process to the next.</summary>
	class Listed : Hashtable
	{
		readonly bool botFirst;

		public Listed(IDictionary map, bool botFirst) : base(map)
		{
			this.botFirst = botFirst;
		}

		public override IDictionaryEnumerator GetEnumerator()
		{
			OrderedDictionary listed = new OrderedDictionary();
			// Each enumeration builds an ordered copy. OrderBy sorts false keys before true ones
			// and keeps ties in the Hashtable's order. The respawn key's sort value is true !=
			// botFirst, which is false when botFirst is true, so it comes first. Every other key
			// gets false != botFirst, which is true then, so they follow. With botFirst false the
			// values flip and the key comes last.
			foreach (object key in Keys.Cast<object>().OrderBy(k => k.Equals("respawn" + RobotGameManager.RobotID) != botFirst))
				listed.Add(key, this[key]);
			return listed.GetEnumerator();
		}
	}
}
