using System.Collections;
using UnityEngine;

/// <summary>
/// The running stage: its room, the camera scroll, the registry of objects by id and the
/// spawning of players and weapons from the prefab lists.
/// </summary>
public class MapManager : MonoBehaviour {
    private static MapManager _instance;

    // Prefabs: heroes by char id, pets by pet id, effects, spawned items, weapons by weapon type.
    public GameObject[] charList = new GameObject[8];
    public GameObject[] petList = new GameObject[8];
    public GameObject[] fxList = new GameObject[4];
    public GameObject[] spawnList = new GameObject[16];
    public GameObject[] weaponList = new GameObject[94];

    // Objects that others look up by id: players, placed enemies and pickups, respawn tokens.
    public static Hashtable objectMap = new Hashtable();
    public static GameObject rootRoom;

    // The camera target moves by scrollVel each step; the play area is targetCamPos ± camRange.
    public static Vector3 targetCamPos;
    public static Vector3 scrollVel;
    public static float camRangeX = 20f;
    public static float camRangeY = 11f;

    public static MapManager GetInstance() {
        return _instance;
    }

    void Awake() {
        _instance = this;
    }

    void FixedUpdate() {
        if (GameUI.state != GameUI.ST_READY && GameUI.state != GameUI.ST_GAME) {
            return;
        }
        // A launched stage gets its room, a fresh camera and the local player.
        if (!rootRoom) {
            rootRoom = (GameObject)Instantiate(Resources.Load("stage" + GameUI.mapID));
            GameUI.camBound = rootRoom.transform.Find("camBound").gameObject;
            targetCamPos = Vector3.zero;
            scrollVel = Vector3.right * 0.05f;
        }
        if (!(objectMap[Common.getMyPlayerID()] as GameObj)) {
            spawnPlayer(Common.getMyPlayerID(), PhotonNetwork.playerName, GameUI.mySkinID, GameUI.myRank, GameUI.myCountry, GameUI.myRating);
        }
        // In a bot room the client that drives the bot brings it in too.
        if (RobotGameManager.ControlFlag && !(objectMap[RobotGameManager.RobotID] as GameObj)) {
            RobotGameManager.SetRobotPlayer();
        }
        if (GameUI.state == GameUI.ST_GAME) {
            targetCamPos += scrollVel;
        }
    }

    public static void addObjectID(string id, GameObj obj) {
        objectMap[id] = obj;
    }

    public static void removeObject(GameObj obj) {
        if (objectMap[obj.objectID] == (object)obj) {
            objectMap.Remove(obj.objectID);
        }
        Destroy(obj.gameObject);
    }

    public static void removeRooms() {
        if (rootRoom) {
            Destroy(rootRoom);
        }
        objectMap.Clear();
    }

    /// <summary>
    /// Instantiates a prefab into the room.
    /// </summary>
    public static GameObject Inst(GameObject prefab, Vector3 position, Quaternion rotation) {
        GameObject g = (GameObject)Instantiate(prefab, position, rotation);
        if (rootRoom) {
            g.transform.parent = rootRoom.transform;
        }
        return g;
    }

    /// <summary>
    /// The closest living, targetable object of a hostile team to obj.
    /// </summary>
    public static GameObj getClosestEnemy(GameObj obj) {
        return getClosestEnemy(obj, obj.pos);
    }

    /// <summary>
    /// The closest living, targetable object of a hostile team to p.
    /// </summary>
    public static GameObj getClosestEnemy(GameObj obj, Vector3 p) {
        GameObj closest = null;
        float closestDist = 0;
        foreach (DictionaryEntry de in objectMap) {
            GameObj g = de.Value as GameObj;
            if (!g || g.hp <= 0 || g.teamID <= 0 || g.teamID == obj.teamID || (g is Enemy && !((Enemy)g).isTargetable)) {
                continue;
            }
            float d = Common.getDist3(g.pos, p);
            if (closest == null || d < closestDist) {
                closest = g;
                closestDist = d;
            }
        }
        return closest;
    }

    /// <summary>
    /// Spawns a weapon (a pet for the pet types) at position, facing like its parent, on the
    /// parent's team and levels.
    /// </summary>
    public static GameObj spawnWeapon(GameObj parent, Vector3 position, int weaponType) {
        GameObject prefab = weaponType >= Weapon.petFree ? GetInstance().petList[weaponType - Weapon.petFree] : GetInstance().weaponList[weaponType];
        GameObject g = Inst(prefab, position, parent.transform.rotation);
        Weapon w = g.GetComponent<Weapon>();
        w.weaponType = weaponType;
        w.objParent = parent;
        w.teamID = parent.teamID;
        w.charID = parent.charID;
        w.powLv = parent.powLv;
        w.weaponLV = parent.weaponLV;
        w.damage = w.baseDamage = parent.baseDamage;
        w.pos = position;
        w.isSpawn = true;
        return w;
    }

    /// <summary>
    /// Spawns a player with the hero of skinID at the camera target, facing right, registered
    /// under id.
    /// </summary>
    public static GameObj spawnPlayer(string id, string nickName, int skinID, int rank, string country, int rating) {
        GameObject g = Inst(GetInstance().charList[skinID], targetCamPos, Quaternion.identity);
        g.transform.LookAt(g.transform.position + Vector3.right);
        Player p = g.GetComponent<Player>();
        p.objectID = id;
        p.nickName = nickName;
        p.charID = skinID;
        p.teamID = 1;
        p.isSpawn = true;
        addObjectID(id, p);
        return p;
    }
}
