using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// 联机: the Photon connection of the lobby. Connects to a region, lists the lobby's rooms (the
/// LAN ones apart), creates a game or a bot game, and takes the player into the room's game.
/// A room is named "playerName_number" (a bot room by the bot's name alone) and lists its floor
/// ("gameMode"), stage ("map": "map"+id, or "choosing" while the host picks), bot flags ("robot",
/// "robotExist": 0/1) and lock ("lockFlag": 0/1, "lockPass").
/// </summary>
public class PhotonMenu : MonoBehaviour
{
    public const string GAME_VERSION = "1.0";

    private static PhotonMenu _instance;
    private CloudRegionCode m_region = CloudRegionCode.asia;

    public static PhotonMenu getInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    // The lobby keeps a connection: whenever it shows without one, it connects again.
    void Update()
    {
        if (GameUI.state == GameUI.ST_LOBBY
            && (PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated || PhotonNetwork.connectionStateDetailed == ClientState.Disconnected))
        {
            PhotonNetwork.ConnectToRegion(m_region, GAME_VERSION);
        }
    }

    public void connectUS()
    {
        connect(CloudRegionCode.us);
    }

    public void connectHK()
    {
        connect(CloudRegionCode.asia);
    }

    public void connectJP()
    {
        connect(CloudRegionCode.jp);
    }

    public void connectUK()
    {
        connect(CloudRegionCode.eu);
    }

    // The lobby's floor choice changed: the list comes again with the new floor.
    public void connectFloorSelect()
    {
        connect(m_region);
    }

    void connect(CloudRegionCode region)
    {
        m_region = region;
        PhotonNetwork.Disconnect();
        PhotonNetwork.ConnectToRegion(m_region, GAME_VERSION);
    }

    public void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Hosts a game on the player's online floor; its stage is chosen after.
    /// </summary>
    public void newGame()
    {
        Hashtable props = new Hashtable();
        props["gameMode"] = DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).floorId;
        props["map"] = "choosing";
        props["robot"] = 0;
        props["robotExist"] = 0;
        props["lockFlag"] = 0;
        props["lockPass"] = string.Empty;
        createRoom(PhotonNetwork.playerName + "_" + Random.Range(1000, 10000), props);
    }

    /// <summary>
    /// Opens the bot's room with the bot in it, on the room's floor and stage.
    /// </summary>
    public void newRobotGame(RobotRoom robotRoom)
    {
        Hashtable props = new Hashtable();
        props["gameMode"] = robotRoom.floor;
        props["map"] = "map" + robotRoom.map;
        props["robot"] = 1;
        props["robotExist"] = 1;
        props["lockFlag"] = 0;
        props["lockPass"] = string.Empty;
        createRoom(robotRoom.roomName, props);
    }

    void createRoom(string roomName, Hashtable props)
    {
        RoomOptions options = new RoomOptions();
        options.maxPlayers = MenuController_Lobby.PLAYER_MAX_NUM;
        options.customRoomProperties = props;
        PhotonNetwork.CreateRoom(roomName, options, null);
    }

    /// <summary>
    /// Called as the host launches: the room shows the chosen floor and stage, and whether it is locked.
    /// </summary>
    public void setLockFlag(bool lockFlag)
    {
        Hashtable props = new Hashtable();
        props["lockFlag"] = lockFlag ? 1 : 0;
        props["gameMode"] = GameUI.curFloorData.floorId;
        props["map"] = "map" + GameUI.mapID;
        PhotonNetwork.room.SetCustomProperties(props);
    }

    public void setLockPass(string lockPass)
    {
        Hashtable props = new Hashtable();
        props["lockPass"] = lockPass;
        PhotonNetwork.room.SetCustomProperties(props);
    }

    /// <summary>
    /// Hands the lobby its lists: the rooms announced on the LAN, and the others (of the chosen
    /// floor unless all floors are shown). The LAN receiver queues it on the main thread (Loom).
    /// </summary>
    public void OnReceivedRoomListUpdate()
    {
        if (GameUI.state != GameUI.ST_LOBBY)
        {
            return;
        }
        List<RoomInfo> localRooms = new List<RoomInfo>();
        List<RoomInfo> allRooms = new List<RoomInfo>();
        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            if (BroadcastService.Instance.localRoomsHashCode.Contains(room.GetHashCode().ToString()))
            {
                localRooms.Add(room);
            }
            else if (GameUI.floorSelectAll || (int)room.customProperties["gameMode"] == GameUI.curFloorData.floorId)
            {
                allRooms.Add(room);
            }
        }
        MenuController_Lobby.Instance.SetRoom(localRooms.ToArray(), allRooms.ToArray());
    }

    /// <summary>
    /// The host of a new game picks its floor and stage; everybody else plays the room's.
    /// </summary>
    void OnJoinedRoom()
    {
        Hashtable props = PhotonNetwork.room.customProperties;
        bool master = PhotonNetwork.player.isMasterClient;
        RobotGameManager.ControlFlag = RobotGameManager.isInRobotRoom && master;
        RobotGameManager.robotPlayer = null;
        LobbyRobot.robotRoomCreating = false;
        GameUI.isMulti = true;
        if (master && !RobotGameManager.isInRobotRoom)
        {
            GameUI.GetInstance().menuLoad.SetToShow(true, false);
            GameUI.setState(GameUI.ST_STAGESELECT);
            return;
        }
        GameUI.SetCurFloorData(TypeManager.FloorType.Floor_Multi, (int)props["gameMode"]);
        GameUI.mapID = int.Parse(((string)props["map"]).Substring("map".Length));
        GameUI.returnCheckPointCount = 0;
        GameUI.coinsInStage = 0;
        if (DataManager.EnergyCost())
        {
            DataManager.UpdateEnergy(-1);
        }
        GameUI.saveRecord();
        GameUI.setState(GameUI.ST_READY);
        GameUI.Ins.SetShowLoading(true);
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("OnPhotonJoinRoomFailed: " + codeAndMsg[1]);
        PopupToast.Instance.Show("加入房间失败：" + codeAndMsg[1], true, 80);
        // The LAN search stopped when joining; the lobby goes on listing.
        BroadcastService.Instance.StartSearchBroadCasting();
    }

    void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("OnPhotonCreateRoomFailed: " + codeAndMsg[1]);
        RobotGameManager.isInRobotRoom = false;
        LobbyRobot.robotRoomCreating = false;
        PopupToast.Instance.Show("创建房间失败：" + codeAndMsg[1], true, 80);
    }
}
