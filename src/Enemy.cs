using UnityEngine;

public partial class Enemy : GameObj {
    /// <summary>
    /// Enemy's combat and behaviour settings; ranges are world distances.
    /// </summary>
    public float attackRange;
    public float attackPercent;
    public float wakeRange;
    public float sleepRange;
    public float shootAngle;
    public float rewardRatio;
    private int coinCount;
    private float xp = 10f;
}

/// <summary>
/// The enemy's life in a running stage: state ids, hit and death.
/// </summary>
public partial class Enemy : GameObj {
    /// <summary>
    /// Each kind's states are its id plus an offset: idle (its default behaviour), intro and
    /// death. Kinds are ten apart, so no two states of different kinds meet.
    /// </summary>
    public static int AI_IDLE = 0;
    public static int AI_INTRO = 1;
    public static int AI_DIE = 2;
    // The death state of kinds with no death of their own.
    public static int S_DIE = 5;
    public static int BOSSATOMICALL = 10;
    public static int BOSSATOMICBOY = 20;
    public static int BOSSBEHEMOTH = 30;
    public static int BOSSBEHEMOTHMONSTER = 40;
    public static int BOSSBEHEMOTHSPAWNER = 50;
    public static int BOSSBEHEMOTHTHRUSTER = 60;
    public static int BOSSBEHEMOTHTURRETLARGE = 70;
    public static int BOSSBEHEMOTHTURRETMISSILE = 80;
    public static int BOSSBEHEMOTHTURRETSMALL = 90;
    public static int BOSSBLACKBIRD = 100;
    public static int BOSSCRUSHINATOR = 110;
    public static int BOSSFORTRESS = 120;
    public static int BOSSFORTRESSSPAWNER = 130;
    public static int BOSSFORTRESSTURRET = 140;
    public static int BOSSFORTRESSTURRETLARGE = 150;
    public static int BOSSGREATONE = 160;
    public static int BOSSHALCYON = 170;
    public static int BOSSHALCYONSQUID = 180;
    public static int BOSSHALCYONTURRET = 190;
    public static int BOSSINVIDIOUS = 200;
    public static int BOSSKOJORIUS = 210;
    public static int BOSSKOJORIUSPART = 220;
    public static int BOSSMALICE = 230;
    public static int BOSSMALICEHELPER1 = 240;
    public static int BOSSMALICEHELPER2 = 250;
    public static int BOSSPROTOHYDRA = 260;
    public static int BOSSRECYCLER = 270;
    public static int BOSSRECYCLERBOT = 280;
    public static int BOSSRECYCLERTRAIN = 290;
    public static int BOSSRECYCLERTRASH = 300;
    public static int BOSSSCHLURGLE = 310;
    public static int BOSSTERRIVORE = 320;
    public static int BOSSTERRIVOREPART = 330;
    public static int BOSSTUMBLER = 340;
    public static int BOSSTUMBLERBOT = 350;
    public static int BOSSTUMBLERFAN = 360;
    public static int ENEMYBABY = 370;
    public static int ENEMYBIGWORM = 380;
    public static int ENEMYBOMBER1 = 390;
    public static int ENEMYBOULDER1 = 400;
    public static int ENEMYBOULDER2 = 410;
    public static int ENEMYBRAIN = 420;
    public static int ENEMYBUBBLE1 = 430;
    public static int ENEMYBUBBLE2 = 440;
    public static int ENEMYBUBBLE3 = 450;
    public static int ENEMYBUBBLE4 = 460;
    public static int ENEMYCARGO = 470;
    public static int ENEMYCHOPPER = 480;
    public static int ENEMYCRAWLER1 = 490;
    public static int ENEMYCRUISER1 = 500;
    public static int ENEMYGHOST = 510;
    public static int ENEMYGHOSTWALL = 520;
    public static int ENEMYGUKI = 530;
    public static int ENEMYHUNTER1 = 540;
    public static int ENEMYHUNTERBLACK = 550;
    public static int ENEMYINSECT1 = 560;
    public static int ENEMYMINEROBOT2 = 570;
    public static int ENEMYMINERROBOT1 = 580;
    public static int ENEMYMINERSHIP1 = 590;
    public static int ENEMYMISSILESILO = 600;
    public static int ENEMYPLANE1 = 610;
    public static int ENEMYPLANE2 = 620;
    public static int ENEMYPLANE3 = 630;
    public static int ENEMYRING1 = 640;
    public static int ENEMYRING2 = 650;
    public static int ENEMYROCK1 = 660;
    public static int ENEMYROCK2 = 670;
    public static int ENEMYROCK3 = 680;
    public static int ENEMYROCKPILLAR = 690;
    public static int ENEMYSAI = 700;
    public static int ENEMYSCORPION1 = 710;
    public static int ENEMYSEWERBOT = 720;
    public static int ENEMYSKYBREAKER = 730;
    public static int ENEMYSKYBREAKERBEAM = 740;
    public static int ENEMYSKYBREAKERSPAWNER = 750;
    public static int ENEMYSMALLWORM = 760;
    public static int ENEMYSNAKE1 = 770;
    public static int ENEMYSPAWNER1 = 780;
    public static int ENEMYSUBMARINESTRAIGHT = 790;
    public static int ENEMYSUBMARINEZIGZAG = 800;
    public static int ENEMYSUPERSPAWNER = 810;
    public static int ENEMYSWARMBIG = 820;
    public static int ENEMYSWARMSMALL = 830;
    public static int ENEMYTANK1 = 840;
    public static int ENEMYTOWER1 = 850;
    public static int ENEMYTRAILER = 860;
    public static int ENEMYTROOPER = 870;
    public static int ENEMYTURRET3WAY = 880;
    public static int ENEMYTURRETBULLET = 890;
    public static int ENEMYTURRETLASER = 900;
    public static int ENEMYTURRETRING = 910;
    public static int ENEMYTURRETTOWER = 920;
    public static int ENEMYVULPRAWN = 930;
    public static int ENEMYWALKER1 = 940;
    public static int ENEMYWALLTURRET1 = 950;
    public static int ENEMYWATCHER1 = 960;
    public static int ENEMYWORMPURPLE = 970;
    public static int STAGE11DOOR = 980;
    public static int STAGE13DEBRIS = 990;
    public static int TURRETCRUSHINATOR = 1000;
    public static int TURRETVERTICAL = 1010;

    // Where the coins appear, relative to the enemy.
    public Vector3 coinPos;
    public float defaultWalkSpeed;
    public string dieSound;
    public int dieState;
    public GameObject fxDie;
    public string hitSound;
    public int introState;
    // Frames of invulnerability after each hit.
    public int invFrameHurt;
    public bool isBoss;
    public bool isSpawnByEnermy;
    // Homing weapons pick only targetable enemies.
    public bool isTargetable = true;
    public int phaseFrame;
    public int spawnFrame;
    // Share of a special weapon's damage that is shrugged off.
    public float weaponResistance;

    private SpriteRenderer[] flashSprites;
    private Color[] flashColors;
    private int flashFrame;

    /// <summary>
    /// Finds the sprites that flash red when the enemy is hit.
    /// </summary>
    void initFlash() {
        flashSprites = GetComponentsInChildren<SpriteRenderer>();
        flashColors = new Color[flashSprites.Length];
    }

    void FixedUpdate() {
        stateFrame++;
        phaseFrame++;
        if (flashFrame == Common.FrameCount()) {
            for (int i = 0; i < flashSprites.Length; i++) {
                flashSprites[i].color = flashColors[i];
            }
        }
        // The intro plays for a second before the kind's default behaviour.
        if (state == introState && stateFrame > 50) {
            setState(defaultState);
        }
        vel = transform.forward * walkSpeed;
        pos += vel;
        transform.position = pos;

        // Fires at the closest player in attack range, with attackPercent as the chance per second.
        GameObj target = MapManager.getClosestEnemy(this);
        if (target && stateFrame % 50 == 0 && Common.getDist3(target.pos, pos) < attackRange && Random.Range(0f, 1f) < attackPercent) {
            GameObj w = MapManager.spawnWeapon(this, pos, Weapon.weaponBullet);
            w.transform.LookAt(target.pos);
        }

        // Left behind by the camera, the enemy is gone without a reward.
        if (pos.x < MapManager.targetCamPos.x - (MapManager.camRangeX + removeRangeX)) {
            MapManager.removeObject(this);
        }
    }

    protected override float onHurt(GameObj objAttacker, float damageTaken) {
        if (objAttacker.isSpecialWeapon) {
            damageTaken *= 1 - weaponResistance;
        }
        hp -= damageTaken;
        invFrame = Common.FrameCount() + invFrameHurt;
        if (hitSound != null) {
            Common.PlaySound(hitSound);
        }
        if (flashFrame < Common.FrameCount()) {
            for (int i = 0; i < flashSprites.Length; i++) {
                flashColors[i] = flashSprites[i].color;
                flashSprites[i].color = Color.red;
            }
        }
        flashFrame = Common.FrameCount() + 3;
        if (hp <= 0) {
            die(objAttacker);
        }
        return damageTaken;
    }

    /// <summary>
    /// The death effect and sound, the coins and experience scaled by rewardRatio, the kill for
    /// the stage task when the players' side made it. Bosses stay in the boss list, down.
    /// </summary>
    void die(GameObj killer) {
        hp = 0;
        setState(dieState);
        Common.PlayDieSound(dieSound);
        MapManager.Inst(fxDie, pos, Quaternion.identity);
        int coins = Mathf.RoundToInt(coinCount * rewardRatio);
        for (int i = 0; i < coins; i++) {
            GameObject g = MapManager.Inst((GameObject)Resources.Load("itemcoin1"), pos + coinPos, Quaternion.identity);
            g.name = "itemcoin1";
            g.GetComponent<Pickup>().isSpawn = true;
        }
        if (killer.teamID == 1) {
            MenuController_Game.Instance.AddExp(Mathf.RoundToInt(xp * rewardRatio));
            Evt<TypeManager.TaskType>.Dispatch(Utils.EVT_TASK_CHECK_FINISH, TypeManager.TaskType.Task_KillEnermy);
        }
        MapManager.removeObject(this);
    }
}
