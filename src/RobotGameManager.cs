using UnityEngine;

/// <summary>
/// The bot of a bot room: whether this client is in such a room, the bot's name, hero and object,
/// and whether this client drives it (the room's master client does).
/// </summary>
public class RobotGameManager
{
    public static bool isInRobotRoom = false;
    public static bool ControlFlag = false;
    public static bool robotExist = false;
    public static string robotName = string.Empty;
    public static int charId = 0;
    public static string RobotID = "robot";
    public static GameObj robotPlayer = null;
    // Frames until the bot's spawn is sent again.
    public static int sendSpawnRobotFrame = 0;

    /// <summary>
    /// Puts the bot in the stage (again): its hero at the camera target, registered as RobotID.
    /// </summary>
    public static void SetRobotPlayer()
    {
        robotPlayer = MapManager.spawnPlayer(RobotID, robotName, charId, 0, string.Empty, 0);
        robotPlayer.gameObject.transform.position = robotPlayer.pos = MapManager.targetCamPos;
        robotPlayer.invFrame = Common.FrameCount() + 60;
        robotExist = true;
    }
}
