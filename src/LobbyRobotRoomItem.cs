/*
 * Lobby list entry for a robot room: Show fills the labels with a fixed "1p" count and enables the
 * button only when the room's floor is no higher than the player's multiplayer floor record, and
 * Invoke_Join checks energy, sets RobotGameManager and LobbyRobot statics for this room and asks
 * PhotonMenu to start it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyRobotRoomItem:MonoBehaviour
{
    public Text txt_roomName;
    public Text txt_mapName;
    public Text txt_playerNum;
    public Text txt_floor;

    private RobotRoom m_robotRoom;

    public void Show(RobotRoom robotRoomInfo)
    {
        m_robotRoom = robotRoomInfo;   
        // The map name key is "map" plus the number, so map 7 looks up "map7".
        UpdateUI(m_robotRoom.roomName, GameUI.getMapName("map" + m_robotRoom.map), "1p", m_robotRoom.floor);
        if (m_robotRoom.floor > DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).floorId)
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = true;
        }
    }

    private void UpdateUI(string roomName, string mapName, string playerNum, int floor)
    {
        txt_roomName.text = roomName;
        txt_mapName.text = mapName;
        txt_playerNum.text = playerNum;
        txt_floor.text = string.Format(Utils.GetStringFromLanguage("floorDesc"), floor);
    }

    /// <summary>
    /// 點點房間加入遊戲。
    /// </summary>
    public void Invoke_Join()
    {
        Common.PlayForcedSound("click");
        if (GameUI.myEnergy <= 0)
        {
            PopupPurchase_Energy.Instance.Show();
            return;
        }
        RobotGameManager.isInRobotRoom = true;
        RobotGameManager.robotExist = false;
        RobotGameManager.robotName = m_robotRoom.roomName;
        // Random.Range with ints excludes the upper bound, so charId is 0 to 5.
        RobotGameManager.charId = Random.Range(0, 6);

        LobbyRobot.robotRoomCreating = true;
        LobbyRobot.robotRoomNameCreating = m_robotRoom.roomName;
        PhotonMenu.getInstance().newRobotGame(m_robotRoom);
    }
}
