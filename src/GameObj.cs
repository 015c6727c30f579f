using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every object of a running stage (player, enemy, weapon, pickup, ending character):
/// motion, hit points and damage, team, state counters and links. Hits come from trigger
/// contacts: an attacker with damage hurts a touched object of a hostile team, then is told
/// through onAttack. Team 0 is neutral (pickups), team 1 the players' side, team 2 the enemies'.
/// </summary>
public class GameObj : MonoBehaviour {
    public Vector3 pos;
    public Vector3 vel;
    public Vector3 euler;
    public Vector3 spawnPos;
    public Vector3 targetPos;
    public Vector3 posLocal;
    public Vector3 oldPos;
    public Vector3 startDir;
    public Vector3 startScale;
    public Vector3 grav;
    public Vector3 velDamp;
    public Vector3 spin;

    public float angle;
    public float alpha;
    public float scale;
    public float startEulerZ;
    public float walkSpeed;
    public float removeRangeX;
    public float hp;
    public float maxHP;
    public float damage;
    public float baseDamage;
    public int fallDamage;

    public int state;
    public int stateFrame;
    public int defaultState;
    // Frame numbers of the last hit dealt, wall contact and counted wall crash.
    public int attackFrame;
    public int colFrame;
    public int crashFrame;
    public int endFrame;
    // No damage is taken until Common.FrameCount() passes this frame.
    public int invFrame;

    public int teamID;
    public int charID;
    public int weaponType;
    public int weaponLV;
    public int powLv;
    public int spawnID;
    public int rndID;

    public string objectID = string.Empty;
    public string targetID = string.Empty;
    public string nickName = string.Empty;
    public string attackSound;

    public bool isSpawn;
    public bool isRecyclable;
    public bool isSpecialWeapon;
    // Team 2 objects crash into walls only with this set.
    public bool hitOwnWalls;

    public GameObject objDie;
    public GameObject[] objLink;
    public GameObject[] objSpawn;

    // Links made while the stage runs, never read from prefab data.
    [System.NonSerialized]
    public GameObj objParent;
    [System.NonSerialized]
    public GameObj targetObj;
    [System.NonSerialized]
    public GameObj[] objPet = new GameObj[3];
    [System.NonSerialized]
    public Rigidbody rigidbody;
    [System.NonSerialized]
    public CharacterController control;

    public ArrayList trailList = new ArrayList();
    public ArrayList valList = new ArrayList();

    /// <summary>
    /// Common set-up, called by the subclasses' own Start: position, facing, spawn point and scale
    /// are taken from the transform.
    /// </summary>
    public void Start() {
        pos = transform.position;
        euler = transform.eulerAngles;
        spawnPos = pos;
        startScale = transform.localScale;
        rigidbody = GetComponent<Rigidbody>();
    }

    public void setState(int s) {
        state = s;
        stateFrame = 0;
    }

    /// <summary>
    /// Told to the attacker after it dealt damageDone to objProne.
    /// </summary>
    public virtual void onAttack(GameObj objProne, float damageDone) {
        attackFrame = Common.FrameCount();
    }

    /// <summary>
    /// Told to the one hit; returns the damage it took.
    /// </summary>
    protected virtual float onHurt(GameObj objAttacker, float damageTaken) {
        hp -= damageTaken;
        return damageTaken;
    }

    /// <summary>
    /// True when no wall stands on the line from pos to p.
    /// </summary>
    public bool canSee(Vector3 p) {
        RaycastHit hit;
        return !Physics.Raycast(new Ray(pos, p - pos), out hit, Vector3.Distance(pos, p)) || !hit.collider.gameObject.name.StartsWith("wall");
    }

    /// <summary>
    /// Tells the other players that this object is done with: their copy is removed.
    /// </summary>
    public void sendAction() {
        Common.GetInstance().sendRemove(objectID);
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.name.StartsWith("wall")) {
            colFrame = Common.FrameCount();
            if (teamID != 2 || hitOwnWalls) {
                crashFrame = Common.FrameCount();
            }
            return;
        }
        GameObj g = col.gameObject.GetComponentInParent<GameObj>();
        // Players' side and enemies hurt each other; neutral objects and buildings (team -1)
        // only take hits from the players' side.
        if (!g || g == this || damage <= 0 || g.hp <= 0 || g.teamID == teamID || g.teamID == 0 || (teamID != 1 && g.teamID != 1)) {
            return;
        }
        if (Common.FrameCount() > g.invFrame) {
            onAttack(g, g.onHurt(this, damage));
        }
    }

    void OnDestroy() {
        if (MapManager.objectMap[objectID] == (object)this) {
            MapManager.objectMap.Remove(objectID);
        }
    }
}
