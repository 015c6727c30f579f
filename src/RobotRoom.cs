/*
 * RobotRoom is a plain record of a robot room's name, floor and map. LobbyRobot builds, once, a
 * list of all prefix-suffix robot names; on each lobby check it indexes the robot rooms already
 * listed by trimmed name and returns up to MIN_ROBOT_ROOM_NUM missing names, with floor and map
 * derived from list position and the day of the month, sorted by floor. GetRobotRoomSelected then
 * filters that result by the chosen floor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotRoom
{
    public string roomName;
    public int floor;//机器人房间楼层
    public int map;//机器人房间地图
}

public class LobbyRobot : MonoBehaviour
{
    public const int MIN_ROBOT_ROOM_NUM = 6;

    //机器人名单，8*11组合
    static string[] m_robotName_prefix = { "otis", "ben", "angelica", "bigted", "creed", "paul", "jonathan", "messenger" };
    static string[] m_robotName_suffix = { "0689", "127", "458", "357", "1596", "940", "628", "0183", "0233", "836", "092" };

    static List<string> m_allRobRoomCanCreate = new List<string>();

    private static bool m_initFlag = false;
    /// <summary>
    /// Guarded so the name list is built once; the first pass places one name per suffix, with
    /// rotating prefixes, ahead of the rest.
    /// </summary>
    public static void InitAllRobRoom()
    {
        if(m_initFlag)
        {
            return;
        }
        //先初始化前缀不重复的一组
        InitAllRobotRoom(true);
        //初始化所有的
        InitAllRobotRoom(false);

        m_initFlag = true;
    }

    public static List<RobotRoom> CheckRobotRoomNeedCreate(RoomInfo[] allRooms)
    {
        InitAllRobRoom();
        List<RobotRoom> createRobotRoom = new List<RobotRoom>();
        robotRooms = new Dictionary<string, RoomInfo>();
        createNumCount = 0;
        createNum = 0;
        foreach (RoomInfo room in allRooms)
        {
            // Only robot-flagged rooms are indexed; a trailing "_" segment is removed when present
            // and the name shortened, so they compare with the generated names.
            if ((int)room.customProperties["robot"] == 1)
            {
                string roomName = room.name;
                string[] s = roomName.Split('_');
                if (s.Length >= 2)
                {
                    int idlen = s[s.Length - 1].Length;
                    roomName = roomName.Remove(roomName.Length - idlen - 1, idlen + 1);                    
                }

                if (roomName.Length > MenuController_Lobby.PLAYER_NAME_MAX_CHAR_NUM)
                {
                    roomName = roomName.Substring(0, MenuController_Lobby.PLAYER_NAME_MAX_CHAR_NUM);
                }

                robotRooms[roomName] = room;
            }
        }

        {
            // At most six rooms are offered; the list is walked in order skipping names already
            // present, so with no robot rooms open the first six entries are chosen.
            createNum =MIN_ROBOT_ROOM_NUM ;
            if (createNum == 0)
            {
                return createRobotRoom;
            }

            //检测需要创建机器人房间
            for (int i = 0; i < m_allRobRoomCanCreate.Count; i++)
            {
                if (robotRooms.ContainsKey(m_allRobRoomCanCreate[i]))
                {
                    continue;
                }
                RobotRoom rr = new RobotRoom();
                rr.roomName = m_allRobRoomCanCreate[i];
                rr.floor = RobotRoomFloor(i);
                rr.map = RobotRoomMap(i);
                createRobotRoom.Add(rr);

                createNum--;
                if (createNum <= 0)
                {
                    break;
                }
            }
        }
        createRobotRoom.Sort((x, y) => x.floor.CompareTo(y.floor));
        return createRobotRoom;
    }

    /// <summary>
    /// 获取所有的roomName
    /// </summary>
    private static void InitAllRobotRoom(bool nameTotallyDiff)
    {
        int index = 0;
        int prefixIndex = 0;
        // With nameTotallyDiff each suffix takes only the prefix at prefixIndex, which then
        // advances and wraps, giving suffixes 0 to 10 the prefixes 0 to 7 then 0 to 2; the second
        // pass adds the remaining 77 of the 88 combinations in suffix order.
        for (int suffixIndex = 0; suffixIndex < m_robotName_suffix.Length; suffixIndex++)
        {
            for(int tmpPreIndex = 0; tmpPreIndex < m_robotName_prefix.Length; tmpPreIndex ++)
            {
                string roomName = RobotRoomName(tmpPreIndex, suffixIndex);
                if (m_allRobRoomCanCreate.Contains(roomName))
                {
                    continue;
                }
                if(nameTotallyDiff && prefixIndex != tmpPreIndex)
                {
                    continue;
                }
                m_allRobRoomCanCreate.Add(roomName);
                index++;
                prefixIndex ++;
                prefixIndex %= m_robotName_prefix.Length;
                if (nameTotallyDiff)
                {
                    break;
                }
            }
        }
    }


    public static List<RobotRoom> GetRobotRoomSelected(List<RobotRoom> robotRooms)
    {
        List<RobotRoom> list = new List<RobotRoom>();
        // Returns the same list instance when all floors are selected, otherwise a new list of
        // rooms on the current floorId.
        if (GameUI.floorSelectAll)
        {
            return robotRooms;
        }
        else
        {
            for (int i = 0; i < robotRooms.Count; i++)
            {
                RobotRoom rr = robotRooms[i];
                if (rr.floor == GameUI.curFloorData.floorId)
                {
                    list.Add(rr);
                }
            }
        }
        return list;
    }

    public static string RobotRoomName(int prefixIndex, int suffixIndex)
    {
        prefixIndex = Mathf.Min(prefixIndex, m_robotName_prefix.Length);
        suffixIndex = Mathf.Min(suffixIndex, m_robotName_suffix.Length);
        string roomName = m_robotName_prefix[prefixIndex] + m_robotName_suffix[suffixIndex];
        return roomName;
    }
    //在Robot的情况下使用
    public static int RobotRoomFloor(int roomIndex)
    {
        // Indices repeat every six; positions 0 to 2 are floor 1, others use the day, e.g. on day
        // 10 index 5 gives 50 % 4 + 2 = 4.
        int floor = 0;
        roomIndex %= MIN_ROBOT_ROOM_NUM;
        //前3个为楼层1
        if (roomIndex < 3)
        {
            floor = 1;
        }
        else
        {
            //楼层在2-5中伪随机
            floor = (roomIndex * TimeManager.curDateDefault.Day) % 4 + 2;
        }
        return floor;
    }

    public static int RobotRoomMap(int roomIndex)
    {
        int map = 0;
        //在1-15中得到
        map = (roomIndex * TimeManager.curDateDefault.Day * 2) % 15 + 1;
        return map;
    }

    public static bool robotRoomCreating = true;
    public static string robotRoomNameCreating = string.Empty;

    static int createNum = 0;
    static int createNumCount = 0;

    /// <summary>
    /// 机器人房间
    /// </summary>
    private static Dictionary<string, RoomInfo> robotRooms ;
}
