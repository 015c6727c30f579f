using UnityEngine;

/// <summary>
/// A hero in a running stage. The local player (and the bot the robot AI drives) steers by
/// dragVel, fires its hero's shot on a cadence, fires its super on the A button, brings its pets
/// along as its power level grows, and on death leaves a respawn token.
/// </summary>
public class Player : GameObj {
    public GameObject objHPBar;
    public Vector2 dragVel;
    // Set when the last move ran into the edge of the play area.
    public bool colliderBorder;

    // The super weapon of each hero, by char id.
    private static int[] superWeapon = { Weapon.weaponBomb, Weapon.weaponHoming, Weapon.weaponRear, Weapon.weaponRing, Weapon.shieldPaul, Weapon.weaponNapalm, Weapon.weaponHeal, Weapon.weaponAirStrike };
    // Pet slot 0 joins at power level 2, slot 1 at power level 5.
    private static int[] petPowLv = { 2, 5 };
    private Weapon[] pets = new Weapon[2];

    public static Player GetMyPlayer() {
        return MapManager.objectMap[Common.getMyPlayerID()] as Player;
    }

    public void Start() {
        base.Start();
        teamID = 1;
        // Health and super level come from the hero's upgrade levels; the shot base damage is 1.
        maxHP = hp = (60 + 20 * GameUI.stat[charID, 0]) * DataManager.GetParamScale(TypeManager.paramType.Param_Life);
        weaponLV = GameUI.stat[charID, 1];
        baseDamage = 1;
        setState(1);
        setPowLv(GameUI.powerLv);
    }

    bool isControlled() {
        return this == GetMyPlayer() || (RobotGameManager.ControlFlag && RobotGameManager.robotPlayer == this);
    }

    void FixedUpdate() {
        stateFrame++;
        if (hp <= 0 || !isControlled()) {
            return;
        }
        // The drag is consumed once; the body scrolls with the camera and stays in the play area.
        pos.x += dragVel.x * 0.02f * GameUI.sensitivity;
        pos.y += dragVel.y * 0.02f * GameUI.sensitivity;
        dragVel = Vector2.zero;
        pos += MapManager.scrollVel;
        Vector3 min = MapManager.targetCamPos - new Vector3(MapManager.camRangeX, MapManager.camRangeY);
        Vector3 max = MapManager.targetCamPos + new Vector3(MapManager.camRangeX, MapManager.camRangeY);
        if (pos.x < min.x || pos.x > max.x || pos.y < min.y || pos.y > max.y) {
            colliderBorder = true;
            pos.x = pos.x < min.x ? min.x : (pos.x > max.x ? max.x : pos.x);
            pos.y = pos.y < min.y ? min.y : (pos.y > max.y ? max.y : pos.y);
        }
        transform.position = pos;

        // One shot of the hero's type every 6 steps.
        if (stateFrame % 6 == 1) {
            MapManager.spawnWeapon(this, pos + transform.forward, Weapon.weaponShot + charID);
        }
        if (this == GetMyPlayer()) {
            if (UICanvases.isPressA && GameUI.myAmmo > 0) {
                UICanvases.isPressA = false;
                GameUI.myAmmo--;
                Evt.Dispatch("EVT_MYAMMO_UPDATE");
                doSuper();
                Common.GetInstance().sendSuper(objectID);
            }
            Evt<TypeManager.TaskType>.Dispatch(Utils.EVT_TASK_CHECK_FINISH, TypeManager.TaskType.Task_NoDamage);
        }
    }

    public void doSuper() {
        MapManager.spawnWeapon(this, pos, superWeapon[charID]);
    }

    public void addHp(float v) {
        hp += v;
    }

    /// <summary>
    /// Sets the shot power level and brings in the pets it unlocks.
    /// </summary>
    public void setPowLv(int lv) {
        powLv = lv;
        for (int i = 0; i < 2; i++) {
            if (powLv >= petPowLv[i] && GameUI.myPetID[i] >= 0 && !pets[i]) {
                pets[i] = (Weapon)MapManager.spawnWeapon(this, pos, Weapon.petFree + GameUI.myPetID[i]);
                pets[i].targetObj = this;
                pets[i].petSlotID = i;
            }
        }
    }

    protected override float onHurt(GameObj objAttacker, float damageTaken) {
        hp -= damageTaken;
        invFrame = Common.FrameCount() + 30;
        if (this == GetMyPlayer()) {
            TaskController.noDamageTimeCount = 0;
        }
        if (hp <= 0) {
            die();
        }
        return damageTaken;
    }

    /// <summary>
    /// The body stays, dead, under its id, touching nothing; its respawn token floats where it fell,
    /// at least at the camera target, until it is picked up or runs out.
    /// </summary>
    void die() {
        hp = 0;
        setState(0);
        GetComponentInChildren<BoxCollider>().enabled = false;
        Vector3 p = pos;
        if (p.x < MapManager.targetCamPos.x) {
            p.x = MapManager.targetCamPos.x;
        }
        GameObject g = MapManager.Inst((GameObject)Resources.Load("itemrespawn"), p, Quaternion.identity);
        g.name = "itemrespawn";
        Pickup token = g.GetComponent<Pickup>();
        token.targetID = objectID;
        token.nickName = nickName;
        token.isSpawn = true;
        token.objectID = "respawn" + objectID;
        MapManager.addObjectID(token.objectID, token);
    }
}
