/*
 * Lobby list entry for a Photon room, built from its custom properties: gameMode is shown as the
 * floor, robot and robotExist shape the name and player count, lockFlag and lockPass guard
 * joining, and map gives the map name. Show fills labels and background, and Invoke_Join checks
 * energy, asks for a password on locked rooms and then joins through MenuController_Lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyRoomItem : MonoBehaviour
{
    public Text txt_roomName;
    public Text txt_mapName;
    public Text txt_playerNum;
    public Text txt_floor;
    public GameObject lockObj;

    public Image img_btnBg;
    public Sprite bgImgNormal;
    public Sprite bgImgLocal;

    private RoomInfo m_roomInfo;

    public void Show(RoomInfo roomInfo, bool localRoom)
    {
        m_roomInfo = roomInfo;
        int gameMode = (int)roomInfo.customProperties["gameMode"];
        string roomName = roomInfo.name;

        // Player rooms carry a trailing "_" segment that is cut off with its separator, so
        // "name_42" displays as "name".
        if ((int)roomInfo.customProperties["robot"] != 1)
        {
            string[] s = roomName.Split('_');
            int idlen = s[s.Length - 1].Length;
            roomName = roomName.Remove(roomName.Length - idlen - 1, idlen + 1);
        }

        if (roomName.Length > MenuController_Lobby.PLAYER_NAME_MAX_CHAR_NUM)
        {
            roomName = roomName.Substring(0, MenuController_Lobby.PLAYER_NAME_MAX_CHAR_NUM);
        }

        bool roomRobotExist = (int)roomInfo.customProperties["robotExist"] == 1;
        // A robot counts as one player, so one player plus a robot shows "2p"; at PLAYER_MAX_NUM
        // or more the label reads "full".
        int refPlayerNum = roomInfo.playerCount + (roomRobotExist ? 1 : 0);
        string playerNumStr = refPlayerNum + "p";
        if (refPlayerNum >= MenuController_Lobby.PLAYER_MAX_NUM)
        {
            playerNumStr = "full";
        }
        bool lockFlag = (int)m_roomInfo.customProperties["lockFlag"] == 1;
        Sprite tmpBGImg = localRoom ? bgImgLocal : bgImgNormal;
        UpdateUI(roomName, GameUI.getMapName((string)roomInfo.customProperties["map"]), playerNumStr, gameMode,lockFlag,tmpBGImg);
        // Rooms above the player's multiplayer floor record are disabled unless they are local
        // rooms.
        if (gameMode > DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).floorId && !localRoom)
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = true;
        }

        
      
    }

    private void UpdateUI(string roomName, string mapName, string playerNum, int floor,bool lockFlag, Sprite bgImg)
    {
        txt_roomName.text = roomName;
        txt_mapName.text = mapName;
        txt_playerNum.text = playerNum;
        txt_floor.text = string.Format(Utils.GetStringFromLanguage("floorDesc"), floor);
        lockObj.SetActive(lockFlag);
        img_btnBg.sprite = bgImg;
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
        bool lockFlag = (int)m_roomInfo.customProperties["lockFlag"] == 1;
        // When TVFlag is set the password prompt is skipped and a locked room is joined directly.
        if (lockFlag&& !AndroidInfo.instance.TVFlag)
        {
            PopupFloorPass.Instance.Show(delegate() {
                // Runs after the password is entered, comparing it with the room's lockPass before
                // joining.
                string pass = (string)m_roomInfo.customProperties["lockPass"];
                if (PopupFloorPass.Instance.CheckPass(pass))
                {
                    MenuController_Lobby.Instance.joinRoom(m_roomInfo);
                }
                else
                {
                    PopupInfo.Instance.Show(Utils.GetStringFromLanguage("Desc_title_passWrong"),"请输入正确的密码！",string.Empty,1.0f,null,"确定",true);
                }
            
            });
        }
        else
        {
            MenuController_Lobby.Instance.joinRoom(m_roomInfo);
        }
        
    }
}
