/*
 * Configures each Enemy when it first starts: it sets shared defaults, then applies per-type
 * settings chosen by matching the GameObject's name, then works out coins, identity and final
 * difficulty-scaled health. Every name test is its own independent if rather than an else-if
 * chain, so a name that passes two tests gets both blocks in order and the later one wins on any
 * field they share. Per-type blocks only set fields such as defaultState, introState, hp,
 * walkSpeed and rewardRatio, and two local flags. Those values are read only after all blocks have
 * run, so the order of the final steps matters: the multiplayer reward override, the coin roll,
 * the hp scaling and the boss registration.
 */
using System;
using UnityEngine;

public partial class Enemy : GameObj {
    /// <summary>
    /// Unity start callback that does all per-instance setup in one pass; nothing here runs again,
    /// so a change made to name or objLink after Start has no effect on these values.
    /// </summary>
    private void Start() {
        // On the character, pet and talent selection screens only this Enemy component is removed,
        // not its GameObject, and the early return skips all setup so no hp is added to
        // GameUI.damageTotal and no boss is registered.
        if (GameUI.state == GameUI.ST_CHARSELECT || GameUI.state == GameUI.ST_PETSELECT || GameUI.state == GameUI.ST_TALENTSELECT) {
            Destroy(this);
            return;
        }
        // base.Start runs before any field here is set, so the values below override whatever the
        // base class sets up.
        base.Start();
        // Reuses an existing Rigidbody or adds one, so the later isKinematic switches always have
        // a component to act on.
        rigidbody = GetComponent<Rigidbody>();
        if (!rigidbody) {
            rigidbody = gameObject.AddComponent<Rigidbody>();
        }
        // Kinematic, gravity-free and with frozen rotation by default; walker1, trooper, trooper2,
        // chopper, minerrobot1, tank1 and buildingp names turn isKinematic back off so physics
        // moves them.
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        rigidbody.freezeRotation = true;
        initFlash();
        // A death effect set on the prefab is kept; only a null one falls back to the first entry
        // of the map's fxList.
        if (fxDie == null) {
            fxDie = MapManager.GetInstance().fxList[0];
        }
        // Shared defaults for every enemy; the blocks below override only what differs, so any
        // type that sets nothing keeps teamID 2, walk speed 0.35 and 20 damage scaled by
        // aiDamageRatio.
        teamID = 2;
        defaultWalkSpeed = walkSpeed = 0.35f;
        rewardRatio = 1f;
        damage = baseDamage = 20f * GameUI.aiDamageRatio;
        // Default health is 1.5 times aiHPRatio, e.g. 3 when the ratio is 2; maxHP is not set here
        // because it is overwritten from hp at the end anyway.
        hp = 1.5f * GameUI.aiHPRatio;
        dieState = S_DIE;
        // The death sound key is the object's name plus "death", so "enemyrock1" plays
        // "enemyrock1death".
        dieSound = name + "death";
        // isMidBoss marks a mid-boss and isMainBoss a full boss. Both are read at the end:
        // isMidBoss picks setMidBoss and multiplies the coin drop by five, isMainBoss picks
        // setBoss. If both were set, isMidBoss wins.
        bool isMidBoss = false;
        bool isMainBoss = false;
        // Stays empty unless a boss block fills it with a localized title, which is then passed to
        // setMidBoss or setBoss.
        string bossName = string.Empty;
        // Names are compared exactly unless StartsWith is used, so a renamed prefab or a "(Clone)"
        // suffix would miss its block and keep the defaults.
        if (name == "bossschlurgle") {
            defaultWalkSpeed = walkSpeed = 0.4f;
            defaultState = BOSSSCHLURGLE;
            weaponResistance = 0.5f;
            introState = BOSSSCHLURGLE + AI_INTRO;
            // Boss health uses bossHPRatio with a fixed base, e.g. 230 + 230 × 1 = 460 before the
            // final difficulty scaling.
            maxHP = hp = 230f + 230f * GameUI.bossHPRatio;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("SCHLURGLE THE WISE");
        }
        if (name == "schlurglebody") {
            // The parts below set only hp; maxHP still ends up correct because it is copied from
            // hp at the end.
            hp = 150f * GameUI.bossHPRatio;
        }
        if (name == "schlurglespawner") {
            hp = 200f * GameUI.bossHPRatio;
        }
        if (name == "schlurglebiggun") {
            hp = 300f * GameUI.bossHPRatio;
        }
        if (name == "schlurglespray") {
            hp = 200f * GameUI.bossHPRatio;
        }
        if (name == "enemyghost") {
            // The ghost starts with its first child box collider disabled and its sprite colour
            // multiplied to all zeros, so it is fully transparent and cannot be hit until its
            // state logic changes that.
            GetComponentInChildren<BoxCollider>().enabled = false;
            GetComponentInChildren<SpriteRenderer>().color = Color.white * 0f;
            defaultState = ENEMYGHOST;
            introState = ENEMYGHOST + AI_INTRO;
            maxHP = hp = 1f + 1f * GameUI.aiHPRatio;
        }
        if (name == "enemyscorpion1") {
            defaultState = ENEMYSCORPION1;
            maxHP = hp = 10f + 10f * GameUI.aiHPRatio;
        }
        if (name == "enemyghostwall") {
            defaultState = ENEMYGHOSTWALL;
            maxHP = hp = 5f * GameUI.aiHPRatio;
        }
        if (name == "bosstumbler") {
            isTargetable = false;
            defaultState = BOSSTUMBLER;
            introState = BOSSTUMBLER + AI_INTRO;
            // Health 1 with isTargetable false; this object's own hp is not used as a damage
            // sponge.
            hp = 1f;
        }
        if (name == "bosstumblerfan") {
            isTargetable = false;
            defaultState = BOSSTUMBLERFAN;
            // Fan speed grows with difficulty, e.g. curDifficulty 2 gives 0.2 + 0.16 = 0.36; only
            // walkSpeed is set, so defaultWalkSpeed stays 0.35.
            walkSpeed = 0.2f + GameUI.curDifficulty * 0.08f;
        }
        if (name == "bosstumblerbot") {
            hitSound = "hit2";
            defaultState = BOSSTUMBLERBOT;
            introState = BOSSTUMBLERBOT + AI_INTRO;
            maxHP = hp = 190f + 150f * GameUI.bossHPRatio;
        }
        if (name == "enemywalker1") {
            defaultState = ENEMYWALKER1;
            maxHP = hp = 4f + 2f * GameUI.aiHPRatio;
            walkSpeed = 0.4f + GameUI.curDifficulty * 0.2f;
            rigidbody.isKinematic = false;
        }
        if (name == "enemywallturret1") {
            defaultState = ENEMYWALLTURRET1;
            maxHP = hp = 30f + 20f * GameUI.aiHPRatio;
            walkSpeed = 0.4f + GameUI.curDifficulty * 0.2f;
        }
        if (name == "enemycrawler1") {
            defaultState = ENEMYCRAWLER1;
            maxHP = hp = 3f + 2f * GameUI.aiHPRatio;
            walkSpeed = 0.3f + GameUI.curDifficulty * 0.1f;
        }
        if (name == "enemycargo") {
            defaultState = ENEMYCARGO;
            maxHP = hp = 14f + 10f * GameUI.aiHPRatio;
            phaseFrame = 0;
            damage = baseDamage = 20f + 20f * GameUI.aiDamageRatio;
            walkSpeed = 0.4f + GameUI.curDifficulty * 0.2f;
            // Copies the parent's objLink array, so objParent must already be assigned before this
            // Start runs.
            objLink = objParent.objLink;
        }
        // Prefix match, so every debris object whose name starts with this text shares one state.
        if (name.StartsWith("stage13debris")) {
            defaultState = STAGE13DEBRIS;
        }
        if (name == "bossinvidious") {
            print("bossInvidous");
            defaultState = BOSSINVIDIOUS;
            introState = BOSSINVIDIOUS + AI_INTRO;
            maxHP = hp = 300f + 350f * GameUI.bossHPRatio;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("PRINCE INVIDIOUS");
            weaponResistance = 0.4f;
        }
        if (name == "enemysewerbot") {
            defaultState = ENEMYSEWERBOT;
        }
        if (name == "enemysai") {
            defaultState = ENEMYSAI;
            maxHP = hp = 150f + 70f * GameUI.bossHPRatio;
        }
        if (name == "bossatomicall") {
            defaultState = BOSSATOMICALL;
            introState = BOSSATOMICALL + AI_INTRO;
            dieState = BOSSATOMICALL + AI_DIE;
            maxHP = hp = 560f * GameUI.bossHPRatio;
            // Collects every Enemy in the hierarchy into objPet; Unity's GetComponentsInChildren
            // also returns the component on this object itself.
            objPet = GetComponentsInChildren<Enemy>();
        }
        if (name == "bossatomicboy") {
            defaultState = BOSSATOMICBOY;
            // This boss's intro state is built from the idle offset rather than the intro offset,
            // so it starts in its idle behaviour.
            introState = BOSSATOMICBOY + AI_IDLE;
            maxHP = hp = 16f + 13f * GameUI.bossHPRatio;
        }
        // Two prefab names share one configuration and one state.
        if (name == "enemyminerrobot2" || name == "enemyminerrobot3") {
            defaultState = ENEMYMINEROBOT2;
            maxHP = hp = 90f + 30f * GameUI.aiHPRatio;
            defaultWalkSpeed = walkSpeed = 0.35f;
        }
        // Submarines 1 and 2 use the straight movement state and submarines 3 and 4 the zigzag
        // one, with the zigzag pair slightly slower.
        if (name == "enemysubmarine1") {
            defaultState = ENEMYSUBMARINESTRAIGHT;
            maxHP = hp = 3f + 2f * GameUI.aiHPRatio;
            defaultWalkSpeed = walkSpeed = 0.6f;
        }
        if (name == "enemysubmarine2") {
            defaultState = ENEMYSUBMARINESTRAIGHT;
            maxHP = hp = 3f + 2f * GameUI.aiHPRatio;
            defaultWalkSpeed = walkSpeed = 0.6f;
        }
        if (name == "enemysubmarine3") {
            defaultState = ENEMYSUBMARINEZIGZAG;
            maxHP = hp = 3f + 2f * GameUI.aiHPRatio;
            defaultWalkSpeed = walkSpeed = 0.5f;
        }
        if (name == "enemysubmarine4") {
            defaultState = ENEMYSUBMARINEZIGZAG;
            maxHP = hp = 3f + 2f * GameUI.aiHPRatio;
            defaultWalkSpeed = walkSpeed = 0.5f;
        }
        if (name == "bossfortressspawner") {
            defaultState = BOSSFORTRESSSPAWNER;
            maxHP = hp = 30f + 10f * GameUI.aiHPRatio;
        }
        if (name == "bossfortressturret") {
            defaultState = BOSSFORTRESSTURRET;
            maxHP = hp = 30f + 20f * GameUI.bossHPRatio;
        }
        if (name == "bossfortresslaser") {
            // The laser part runs the large-turret state.
            defaultState = BOSSFORTRESSTURRETLARGE;
            maxHP = hp = 60f + 80f * GameUI.bossHPRatio;
        }
        if (name == "bossfortress") {
            defaultState = BOSSFORTRESS;
            maxHP = hp = 100f + 100f * GameUI.bossHPRatio;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("THE FORTRESS");
        }
        if (name == "enemyturretvertical") {
            defaultState = TURRETVERTICAL;
            maxHP = hp = 40f + 18f * GameUI.aiHPRatio;
        }
        if (name == "enemyrockpillar1") {
            defaultState = ENEMYROCKPILLAR;
            maxHP = hp = 30f + 15f * GameUI.aiHPRatio;
        }
        if (name == "enemymissilesilo1") {
            defaultState = ENEMYMISSILESILO;
            maxHP = hp = 3f + 3f * GameUI.aiHPRatio;
        }
        if (name == "stage11door") {
            defaultState = STAGE11DOOR;
            maxHP = hp = 40f + 10f * GameUI.aiHPRatio;
        }
        if (name == "bossbehemothmonster") {
            weaponResistance = 0.4f;
            defaultState = BOSSBEHEMOTHMONSTER;
            introState = BOSSBEHEMOTHMONSTER + AI_INTRO;
            // This boss's health scales with aiHPRatio, not bossHPRatio, unlike most boss blocks.
            maxHP = hp = 400f + 280f * GameUI.aiHPRatio;
        }
        if (name == "behemothspawner") {
            defaultState = BOSSBEHEMOTHSPAWNER;
            maxHP = hp = 10f * GameUI.aiHPRatio;
        }
        if (name == "behemothturretsmall") {
            defaultState = BOSSBEHEMOTHTURRETSMALL;
            maxHP = hp = 30f * GameUI.aiHPRatio;
        }
        if (name == "behemothturretlarge") {
            defaultState = BOSSBEHEMOTHTURRETLARGE;
            maxHP = hp = 40f + 35f * GameUI.aiHPRatio;
        }
        if (name == "behemothturretmissile") {
            defaultState = BOSSBEHEMOTHTURRETMISSILE;
            maxHP = hp = 20f + 20f * GameUI.aiHPRatio;
        }
        // Prefix match for every thruster; objLink must hold at least two entries because the
        // second one's starting local scale is recorded.
        if (name.StartsWith("behemoththruster")) {
            defaultState = BOSSBEHEMOTHTHRUSTER;
            startScale = objLink[1].transform.localScale;
            maxHP = hp = 30f * GameUI.aiHPRatio;
        }
        if (name.StartsWith("enemyturretring")) {
            defaultState = ENEMYTURRETRING;
            maxHP = hp = 5f * GameUI.aiHPRatio;
        }
        if (name == "enemyring1") {
            // The rings keep the default hp and are excluded from targeting.
            defaultState = ENEMYRING1;
            isTargetable = false;
        }
        if (name == "enemyring2") {
            defaultState = ENEMYRING2;
            isTargetable = false;
        }
        if (name == "enemyplane1") {
            defaultState = ENEMYPLANE1;
            defaultWalkSpeed = walkSpeed = 0.45f;
        }
        if (name == "enemyplane2") {
            defaultState = ENEMYPLANE2;
            defaultWalkSpeed = walkSpeed = 0.5f;
            hp = 1f;
        }
        if (name == "enemytrooper") {
            defaultState = ENEMYTROOPER;
            defaultWalkSpeed = walkSpeed = 0.2f;
            rigidbody.isKinematic = false;
        }
        if (name == "enemytrooper2") {
            defaultState = ENEMYTROOPER;
            defaultWalkSpeed = walkSpeed = 0.2f;
            rigidbody.isKinematic = false;
        }
        if (name == "enemytrail1" || name == "enemytrail2") {
            defaultState = ENEMYTRAILER;
            walkSpeed = 0.3f;
            // Trail health is a fixed 0.5 with no aiHPRatio factor, though the final difficulty
            // scaling still applies.
            maxHP = hp = 0.5f;
        }
        if (name == "enemychopper") {
            walkSpeed = 0.17f;
            defaultState = ENEMYCHOPPER;
            rigidbody.isKinematic = false;
        }
        if (name == "turretcrushinator") {
            defaultState = TURRETCRUSHINATOR;
            maxHP = hp = 40f * GameUI.bossHPRatio;
        }
        if (name == "enemyturretbullet") {
            defaultState = ENEMYTURRETBULLET;
            maxHP = hp = 7f * GameUI.aiHPRatio;
        }
        if (name == "enemyturret3way") {
            defaultState = ENEMYTURRET3WAY;
            maxHP = hp = 4f + 8f * GameUI.aiHPRatio;
            // A three-way turret whose parent carries an Enemy gets a wider removeRangeX of 200;
            // transform.parent must not be null here.
            if (transform.parent.GetComponent<Enemy>()) {
                removeRangeX = 200f;
            }
        }
        if (name == "enemyturretlaser") {
            defaultState = ENEMYTURRETLASER;
            maxHP = hp = 4f + 8f * GameUI.aiHPRatio;
        }
        if (name == "enemyturrettower") {
            defaultState = ENEMYTURRETTOWER;
            maxHP = hp = 10f * GameUI.aiHPRatio;
        }
        if (name == "enemyturrettower2") {
            defaultState = ENEMYTURRETTOWER;
            maxHP = hp = 4f + 3f * GameUI.aiHPRatio;
            removeRangeX = 100f;
        }
        if (name == "enemyturrettower3") {
            defaultState = ENEMYTURRETTOWER;
            maxHP = hp = 20f + 10f * GameUI.aiHPRatio;
            removeRangeX = 250f;
        }
        if (name == "bosscrushinator") {
            isTargetable = false;
            // Coins for this boss are placed 15 units above it.
            coinPos = Vector3.up * 15f;
            defaultState = BOSSCRUSHINATOR;
            introState = BOSSCRUSHINATOR + AI_INTRO;
            weaponResistance = 0.2f;
            walkSpeed = 0.15f;
            maxHP = hp = 30f + 100f * GameUI.bossHPRatio;
            // On map 8 the Crushinator becomes a mid-boss with lower health and double reward; on
            // any other map it is the main boss.
            if (GameUI.mapID == 8) {
                maxHP = hp = 40f + 60f * GameUI.bossHPRatio;
                isMidBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("THE CRUSHINATOR");
                rewardRatio = 2f;
            } else {
                isMainBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("THE CRUSHINATOR");
            }
        }
        if (name == "enemyrock1") {
            defaultState = ENEMYROCK1;
            dieState = ENEMYROCK1 + AI_DIE;
            maxHP = hp = 7f * GameUI.aiHPRatio;
            walkSpeed = 0.07f + Common.Rnd(0.04f);
            // Rock 1 and rock 2 give half reward and rock 3 none, though the multiplayer override
            // below can still set it to 0.5.
            rewardRatio = 0.5f;
        }
        if (name == "enemyrock2") {
            defaultState = ENEMYROCK2;
            dieState = ENEMYROCK2 + AI_DIE;
            maxHP = hp = 7f * GameUI.aiHPRatio;
            walkSpeed = 0.07f + Common.Rnd(0.04f);
            rewardRatio = 0.5f;
        }
        if (name == "enemyrock3") {
            defaultState = ENEMYROCK3;
            maxHP = hp = 4f * GameUI.aiHPRatio;
            walkSpeed = 0.07f + Common.Rnd(0.04f);
            rewardRatio = 0f;
        }
        if (name == "enemyminerrobot1") {
            walkSpeed = 0.15f;
            defaultState = ENEMYMINERROBOT1;
            rigidbody.isKinematic = false;
        }
        if (name == "enemymineship1") {
            walkSpeed = 0.2f;
            defaultState = ENEMYMINERSHIP1;
            maxHP = hp = 60f * GameUI.aiHPRatio;
        }
        if (name == "enemyspawner1") {
            defaultState = ENEMYSPAWNER1;
            maxHP = hp = 12f * GameUI.aiHPRatio;
            rewardRatio = 0.5f;
        }
        if (name == "bossterrivore") {
            defaultState = BOSSTERRIVORE;
            walkSpeed = 0.15f;
            maxHP = hp = 240f * GameUI.bossHPRatio;
            // On map 8 this boss is a mid-boss and no intro state is assigned here, so it can only
            // start in an intro state on other maps.
            if (GameUI.mapID == 8) {
                maxHP = hp = 120f + 120f * GameUI.bossHPRatio;
                isMidBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("THE TUNNELING TERRIVOR");
                rewardRatio = 2f;
            } else {
                introState = BOSSTERRIVORE + AI_INTRO;
                isMainBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("THE TUNNELING TERRIVOR");
            }
        }
        // Prefix match for the body segments; segment health adds Common.Rnd(2f, this) to a
        // bossHPRatio-based base.
        if (name.StartsWith("terrivore")) {
            defaultState = BOSSTERRIVOREPART;
            dieState = BOSSTERRIVOREPART + AI_DIE;
            hp = 3f + 4f * GameUI.bossHPRatio + Common.Rnd(2f, this);
            weaponResistance = 0.6f;
        }
        if (name == "enemytank1") {
            defaultState = ENEMYTANK1;
            defaultWalkSpeed = walkSpeed = 0.1f;
            rigidbody.isKinematic = false;
            hp = 3f + 5f * GameUI.aiHPRatio;
        }
        if (name == "enemybomber1") {
            defaultState = ENEMYBOMBER1;
            defaultWalkSpeed = walkSpeed = 1.2f;
            hp = 15f * GameUI.aiHPRatio;
        }
        if (name == "enemytower1") {
            defaultState = ENEMYTOWER1;
            maxHP = hp = 15f + 35f * GameUI.aiHPRatio;
        }
        // Buildings are on team -1, deal no damage, are not targetable, are moved by physics and
        // give 0.3 reward.
        if (name.StartsWith("buildingp")) {
            teamID = -1;
            baseDamage = 0f;
            damage = 0f;
            hp = 8f + 8f * GameUI.aiHPRatio;
            rigidbody.isKinematic = false;
            isTargetable = false;
            rewardRatio = 0.3f;
        }
        if (name.StartsWith("stage3car")) {
            baseDamage = 0f;
            damage = 0f;
            isTargetable = false;
        }
        if (name == "bossblackbird") {
            defaultState = BOSSBLACKBIRD;
            introState = BOSSBLACKBIRD + AI_INTRO;
            // Only a difficulty of exactly 0 lowers this boss's contact damage to 15; any other
            // value uses 20, both scaled by aiDamageRatio.
            if (GameUI.curDifficulty == 0f) {
                baseDamage = damage = 15f * GameUI.aiDamageRatio;
            } else {
                baseDamage = damage = 20f * GameUI.aiDamageRatio;
            }
            walkSpeed = 0.15f;
            maxHP = hp = 30f + 280f * GameUI.bossHPRatio;
            if (GameUI.mapID == 8) {
                maxHP = hp = 90f + 160f * GameUI.bossHPRatio;
                isMidBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("BLACK BIRD");
                rewardRatio = 2f;
            } else {
                isMainBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("BLACK BIRD");
            }
            // "real" is deactivated first, so the three children enabled next have activeSelf true
            // but stay hidden until "real" itself is activated.
            transform.Find("real").gameObject.SetActive(false);
            transform.Find("real/areaprone").gameObject.SetActive(true);
            transform.Find("real/wall0").gameObject.SetActive(true);
            transform.Find("real/wall1").gameObject.SetActive(true);
        }
        if (name.StartsWith("stage4door")) {
            baseDamage = 0f;
            damage = 0f;
            hp = 40f * GameUI.aiHPRatio;
            isTargetable = false;
        }
        // The brain is always a mid-boss with double reward; the map only changes its health.
        if (name == "enemybrain") {
            defaultState = ENEMYBRAIN;
            walkSpeed = 0.15f;
            if (GameUI.mapID == 8) {
                maxHP = hp = 10f + 60f * GameUI.bossHPRatio;
            } else {
                maxHP = hp = 120f * GameUI.bossHPRatio;
            }
            isMidBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("BRAIN");
            rewardRatio = 2f;
        }
        if (name == "bosskojorius") {
            // Moves the boss 40 units above its spawn point before it starts.
            transform.position = pos = spawnPos + Vector3.up * 40f;
            defaultState = BOSSKOJORIUS;
            dieState = BOSSKOJORIUS + AI_DIE;
            introState = BOSSKOJORIUS + AI_INTRO;
            walkSpeed = 0.15f;
            maxHP = hp = 150f * GameUI.bossHPRatio;
            if (GameUI.mapID == 8) {
                maxHP = hp = 60f + 60f * GameUI.bossHPRatio;
                isMidBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("HALCYON");
                rewardRatio = 2f;
            } else {
                isMainBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("HALCYON");
            }
            objPet = GetComponentsInChildren<Enemy>();
        }
        if (name == "enemykojoriusbird") {
            defaultState = BOSSKOJORIUSPART;
            weaponResistance = 0.15f;
            if (GameUI.mapID == 8) {
                maxHP = hp = 8f + 6f * GameUI.bossHPRatio;
            } else {
                maxHP = hp = 8f + 6f * GameUI.bossHPRatio;
            }
            // Sets the wing animation's starting point to Common.Rnd(1f) so birds of the same kind
            // need not move in step.
            GetComponent<Animation>()["enemykojoriusbirdanim"].normalizedTime = Common.Rnd(1f);
            // Records the parent Enemy and its offset from it, then reparents under the room root
            // so the bird no longer follows the parent's transform automatically.
            objParent = transform.parent.GetComponent<Enemy>();
            spawnPos = transform.position - objParent.transform.position;
            transform.parent = MapManager.rootRoom.transform;
            // Marked as spawned by an enemy, which excludes it from the per-enemy coin share
            // below.
            isSpawnByEnermy = true;
        }
        if (name == "enemyskybreaker") {
            defaultState = ENEMYSKYBREAKER;
            isTargetable = false;
            walkSpeed = 0.12f;
            removeRangeX = 100f;
            maxHP = hp = 30f * GameUI.aiHPRatio;
        }
        if (name == "enemysuperskybreaker") {
            defaultState = ENEMYSKYBREAKER;
            dieState = ENEMYSKYBREAKER + AI_DIE;
            isTargetable = false;
            // Zero walk speed and a removeRangeX of 260, much wider than the normal skybreaker's
            // 100.
            walkSpeed = 0f;
            removeRangeX = 260f;
            maxHP = hp = 30f * GameUI.aiHPRatio;
        }
        if (name == "enemyskybreakerturret") {
            defaultState = ENEMYSKYBREAKERBEAM;
            maxHP = hp = 3f + 5f * GameUI.aiHPRatio;
        }
        if (name == "enemyskybreakerspawner") {
            defaultState = ENEMYSKYBREAKERSPAWNER;
            maxHP = hp = 3f + 5f * GameUI.aiHPRatio;
        }
        if (name == "enemysuperturret") {
            defaultState = ENEMYSKYBREAKERBEAM;
            maxHP = hp = 13f + 6f * GameUI.aiHPRatio;
        }
        if (name == "enemysuperspawner") {
            defaultState = ENEMYSUPERSPAWNER;
            maxHP = hp = 13f + 6f * GameUI.aiHPRatio;
        }
        if (name == "enemyhunter1") {
            defaultState = ENEMYHUNTER1;
            defaultWalkSpeed = walkSpeed = 0.4f;
            rewardRatio = 2f;
        }
        if (name == "enemyhunterblack") {
            defaultState = ENEMYHUNTERBLACK;
            defaultWalkSpeed = walkSpeed = 0.5f;
            rewardRatio = 2f;
        }
        if (name == "enemyplane3") {
            defaultState = ENEMYPLANE3;
            defaultWalkSpeed = walkSpeed = 0.5f;
        }
        if (name == "enemyplane4") {
            defaultState = ENEMYPLANE3;
            defaultWalkSpeed = walkSpeed = 0.6f;
        }
        if (name == "enemycruiser1") {
            defaultState = ENEMYCRUISER1;
            defaultWalkSpeed = walkSpeed = 0.14f;
            maxHP = hp = 17f + 14f * GameUI.aiHPRatio;
        }
        if (name == "enemymineship2") {
            defaultState = ENEMYCRUISER1;
            defaultWalkSpeed = walkSpeed = 0.16f;
            maxHP = hp = 17f + 14f * GameUI.aiHPRatio;
        }
        if (name == "bosshalcyon") {
            defaultState = BOSSHALCYON;
            introState = BOSSHALCYON + AI_INTRO;
            defaultWalkSpeed = walkSpeed = 0.15f;
            // Health is four times 50 × bossHPRatio, e.g. 200 at ratio 1, or 100 on map 8, where
            // it is a mid-boss.
            maxHP = hp = 4f * (50f * GameUI.bossHPRatio);
            if (GameUI.mapID == 8) {
                maxHP = hp = 4f * (25f * GameUI.bossHPRatio);
                isMidBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("CYCLONIUS");
                rewardRatio = 2f;
            } else {
                isMainBoss = true;
                bossName = I2.Loc.ScriptLocalization.Get("CYCLONIUS");
            }
        }
        if (name == "bosshalcyonturret") {
            weaponResistance = 0.4f;
            defaultState = BOSSHALCYONTURRET;
            maxHP = hp = 4f + 7f * GameUI.bossHPRatio;
            // Both turret variants are flagged as enemy-spawned, so they never get a coin share.
            isSpawnByEnermy = true;
        }
        if (name == "bosshalcyonturretgrey") {
            defaultState = BOSSHALCYONTURRET;
            maxHP = hp = 7f + 8f * GameUI.bossHPRatio;
            isTargetable = false;
            isSpawnByEnermy = true;
        }
        // Prefix match for all squid variants; they get less health on map 8.
        if (name.StartsWith("bosshalcyonsquid")) {
            defaultState = BOSSHALCYONSQUID;
            if (GameUI.mapID == 8) {
                maxHP = hp = 25f * GameUI.bossHPRatio;
            } else {
                maxHP = hp = 40f * GameUI.bossHPRatio;
            }
            walkSpeed = 0.5f;
            isSpawnByEnermy = true;
        }
        if (name == "enemybigworm1") {
            defaultState = ENEMYBIGWORM;
            // Sets invFrameHurt to 2, and coins appear five units along the worm's forward
            // direction.
            invFrameHurt = 2;
            coinPos = transform.forward * 5f;
            defaultWalkSpeed = walkSpeed = 0.05f;
            rewardRatio = 2f;
            maxHP = hp = 14f + 8f * GameUI.aiHPRatio;
        }
        if (name == "enemysmallworm1") {
            defaultState = ENEMYSMALLWORM;
            defaultWalkSpeed = walkSpeed = 0.05f;
            rewardRatio = 2f;
        }
        if (name == "enemyinsect1") {
            defaultState = ENEMYINSECT1;
            maxHP = hp = 9f + 5f * GameUI.aiHPRatio;
            rewardRatio = 1.5f;
        }
        if (name == "bossprotohydra") {
            defaultState = BOSSPROTOHYDRA;
            introState = BOSSPROTOHYDRA + AI_INTRO;
            weaponResistance = 0.5f;
            maxHP = hp = 300f + 300f * GameUI.bossHPRatio;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("PROTOHYDRA");
            // objLink needs at least three entries; the second and third heads start their
            // animation a third and two thirds of the way in.
            objLink[1].GetComponent<Animation>()["bossprotohydraanim"].normalizedTime = 0.33f;
            objLink[2].GetComponent<Animation>()["bossprotohydraanim"].normalizedTime = 0.66f;
        }
        if (name == "enemysnake1") {
            defaultState = ENEMYSNAKE1;
            maxHP = hp = 10f + 6f * GameUI.aiHPRatio;
            rewardRatio = 1.5f;
            // Each linked segment gets its index as spawnID and this enemy's valList assigned to
            // it, so segment order follows objLink order.
            for (int i = 0; i < objLink.Length; i++) {
                objLink[i].GetComponent<GameObj>().spawnID = i;
                objLink[i].GetComponent<GameObj>().valList = valList;
            }
        }
        if (name == "enemywatcher1") {
            defaultWalkSpeed = walkSpeed = 0.3f;
            defaultState = ENEMYWATCHER1;
            introState = ENEMYWATCHER1 + AI_INTRO;
            maxHP = hp = 9f + 6f * GameUI.aiHPRatio;
            rewardRatio = 1.5f;
            // A watcher spawned above the camera target's y is moved 20 units above its spawn
            // point, otherwise 20 units below it.
            if (transform.position.y > MapManager.targetCamPos.y) {
                transform.position = pos = spawnPos + Vector3.up * 20f;
            } else {
                transform.position = pos = spawnPos + Vector3.down * 20f;
            }
        }
        if (name == "enemyboulder1") {
            defaultState = ENEMYBOULDER1;
            dieState = ENEMYBOULDER1 + AI_DIE;
            maxHP = hp = 11f * GameUI.aiHPRatio;
            walkSpeed = 0.07f + Common.Rnd(0.04f);
        }
        if (name == "enemyboulder2") {
            defaultState = ENEMYBOULDER2;
            walkSpeed = 0.2f + Common.Rnd(0.05f);
        }
        if (name == "bossmalice") {
            defaultState = BOSSMALICE;
            introState = BOSSMALICE + AI_INTRO;
            dieState = BOSSMALICE + AI_DIE;
            maxHP = hp = 280f * GameUI.bossHPRatio;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("MALICE");
            walkSpeed = 0.08f;
            weaponResistance = 0.6f;
        }
        if (name == "bossmalicehelper1") {
            defaultState = BOSSMALICEHELPER1;
            maxHP = hp = 5f * GameUI.aiHPRatio;
            walkSpeed = 0.17f;
        }
        if (name == "bossmalicehelper2") {
            defaultState = BOSSMALICEHELPER2;
            maxHP = hp = 5f * GameUI.aiHPRatio;
            walkSpeed = 0.17f;
        }
        if (name == "bossrecycler") {
            defaultState = BOSSRECYCLER;
            introState = BOSSRECYCLER + AI_INTRO;
            maxHP = hp = 20f + 200f * GameUI.bossHPRatio;
        }
        if (name == "bossrecyclerbot") {
            hitSound = "hit2";
            defaultState = BOSSRECYCLERBOT;
            introState = BOSSRECYCLERBOT + AI_INTRO;
            walkSpeed = 0.25f;
            maxHP = hp = 70f + 140f * GameUI.bossHPRatio;
        }
        if (name == "bossrecyclertrain") {
            hp = 1f;
            defaultState = BOSSRECYCLERTRAIN;
            walkSpeed = 0.4f + GameUI.curDifficulty * 0.1f;
        }
        // Prefix match also catches "bossrecyclertrash4", which first gets this speed and health
        // and then has its health replaced by the exact-name block below while keeping this speed.
        if (name.StartsWith("bossrecyclertrash")) {
            defaultState = BOSSRECYCLERTRASH;
            walkSpeed = 0.28f + GameUI.curDifficulty * 0.05f;
            maxHP = hp = 2f + 2f * GameUI.bossHPRatio;
        }
        if (name == "bossrecyclertrash4") {
            defaultState = BOSSRECYCLERTRASH;
            maxHP = hp = 12f + 6f * GameUI.bossHPRatio;
        }
        if (name == "enemybubble1") {
            defaultState = ENEMYBUBBLE1;
            dieState = ENEMYBUBBLE1 + AI_DIE;
            maxHP = hp = 8f + 7f * GameUI.aiHPRatio;
        }
        if (name == "enemybubble2") {
            defaultState = ENEMYBUBBLE2;
            dieState = ENEMYBUBBLE2 + AI_DIE;
            maxHP = hp = 8f + 7f * GameUI.aiHPRatio;
        }
        if (name == "enemybubble3") {
            defaultState = ENEMYBUBBLE3;
            dieState = ENEMYBUBBLE3 + AI_DIE;
            maxHP = hp = 4f + 3f * GameUI.aiHPRatio;
        }
        if (name == "enemybubble4") {
            defaultState = ENEMYBUBBLE4;
            maxHP = hp = 2f + 1f * GameUI.aiHPRatio;
        }
        if (name == "enemybaby") {
            hp = 0.25f * GameUI.aiHPRatio;
            defaultState = ENEMYBABY;
            walkSpeed = 0.34f + Common.Rnd(0.2f, this);
            // Baby speed is 0.34 plus Common.Rnd(0.2f, this) plus 0.14 per difficulty level.
            walkSpeed += GameUI.curDifficulty * 0.14f;
        }
        if (name == "enemyvulprawn") {
            defaultState = ENEMYVULPRAWN;
            maxHP = hp = 26f + 18f * GameUI.aiHPRatio;
            walkSpeed = 0.16f;
        }
        if (name == "enemywormpurple") {
            defaultState = ENEMYWORMPURPLE;
            maxHP = hp = 20f + 33f * GameUI.aiHPRatio;
            rewardRatio = 1.5f;
            for (int j = 0; j < objLink.Length; j++) {
                objLink[j].GetComponent<GameObj>().spawnID = j;
                objLink[j].GetComponent<GameObj>().valList = valList;
            }
            print("purple!");
        }
        // Both swarm sizes register as mid-bosses under the same title, so each one that starts
        // calls setMidBoss.
        if (name == "enemyswarmbig") {
            walkSpeed = 0.2f;
            defaultState = ENEMYSWARMBIG;
            maxHP = hp = 50f + 40f * GameUI.aiHPRatio;
            isMidBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("THE SWARM");
        }
        if (name == "enemyswarmsmall") {
            walkSpeed = 0.2f;
            defaultState = ENEMYSWARMSMALL;
            maxHP = hp = 40f + 20f * GameUI.aiHPRatio;
            isMidBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("THE SWARM");
        }
        if (name == "enemygouki") {
            walkSpeed = 0.3f;
            defaultState = ENEMYGUKI;
            maxHP = hp = 25f + 30f * GameUI.aiHPRatio;
        }
        if (name == "bossgreatone") {
            // objLink must have at least five entries; entries 2 to 4 start fully transparent.
            for (int k = 2; k <= 4; k++) {
                objLink[k].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }
            walkSpeed = 0.3f;
            defaultState = BOSSGREATONE;
            introState = BOSSGREATONE + AI_INTRO;
            maxHP = hp = 190f * GameUI.aiHPRatio;
            weaponResistance = 0.4f;
            isMainBoss = true;
            bossName = I2.Loc.ScriptLocalization.Get("THE GREAT ONE");
        }
        // Nothing marks this boss as main or mid, so no boss registration happens for it at the
        // end.
        if (name == "bossbehemoth") {
            walkSpeed = 0.3f;
            defaultState = BOSSBEHEMOTH;
            maxHP = hp = 100f + 700f * GameUI.bossHPRatio;
            weaponResistance = 0.4f;
        }
        // In multiplayer with more than one player this replaces every per-type reward ratio,
        // including 2 for mid-bosses and 0 for rock 3.
        if (GameUI.isMulti && GameUI.getPlayerCount() > 1) {
            rewardRatio = 0.5f;
        }
        // coinCount stays 0 for bosses, enemy-spawned objects, stages with no counted enemies and
        // runs with no floor data.
        coinCount = 0;
        // The enemyCount > 0 test comes before the division below, so it guards against dividing
        // by zero.
        if (!isBoss && CsvDataManager.stageDatas.Find(o => o.stageId == GameUI.mapID).enemyCount > 0 && !isSpawnByEnermy && GameUI.curFloorData != null) {
            int floorId = GameUI.curFloorData.floorId;
            float coinsPerEnemy = DataManager.GetStageCoins(GameUI.isMulti, floorId, GameUI.mapID);
            // The stage's coin total is split evenly across its counted enemies, e.g. 50 coins
            // over 20 enemies gives 2.5 each.
            coinsPerEnemy /= CsvDataManager.stageDatas.Find(o => o.stageId == GameUI.mapID).enemyCount;
            coinCount = Mathf.FloorToInt(coinsPerEnemy);
            // The fraction becomes a chance of one extra coin: with 2.5, coinCount is 2 and
            // becomes 3 half the time, so the average matches the share.
            if (UnityEngine.Random.Range(0f, 1f) < coinsPerEnemy - coinCount) {
                coinCount++;
            }
            // The mid-boss bonus applies after rounding, so a 2 or 3 roll becomes 10 or 15.
            if (isMidBoss) {
                coinCount *= 5;
            }
        }
        // The running total takes hp before the difficulty and floor scaling below, so it holds
        // the unscaled value.
        GameUI.damageTotal += hp;
        state = defaultState;
        // A positive intro state takes precedence over the default state; the default is used
        // after that only if the state logic switches to it.
        if (introState > 0) {
            state = introState;
        }
        // Arguments are in (x, y) order, so the angle is in radians measured from the +y axis
        // toward +x: forward (0,1) gives 0 and (1,0) gives π/2.
        angle = Mathf.Atan2(transform.forward.x, transform.forward.y);
        spawnFrame = Common.FrameCount();
        // Only enemies placed in the map rather than spawned at runtime, and that have no ID yet,
        // get a position-based ID registered with MapManager.
        if (!isSpawn && objectID == string.Empty) {
            // Coordinates are rounded to one decimal, e.g. (12.34, -5.06, 0) gives 12.3, -5.1 and
            // 0, so the ID is "e12.3_-5.1_0" and rndID is round(7.2) = 7; two enemies rounding to
            // the same point get the same ID.
            float x = Mathf.RoundToInt(transform.position.x * 10f) / 10f;
            float y = Mathf.RoundToInt(transform.position.y * 10f) / 10f;
            float z = Mathf.RoundToInt(transform.position.z * 10f) / 10f;
            rndID = Mathf.RoundToInt(x + y + z);
            objectID = "e" + x + "_" + y + "_" + z;
            MapManager.addObjectID(objectID, this);
        }
        // Final health scaling needs GameUI.curFloorData to be set by this point, e.g. 460 ×
        // secondDifficulty 1.5 × paramScale 1 = 690.
        hp *= GameUI.secondDifficulty * GameUI.curFloorData.paramScale;
        // maxHP is reset from the scaled hp, so any maxHP set in a type block is replaced and
        // types that set only hp still get a matching maximum.
        maxHP = hp;
        // Registration runs last so the boss bar sees the final scaled health; a mid-boss flag
        // takes precedence over the main-boss flag.
        if (isMidBoss) {
            GameUI.setMidBoss(this, bossName);
        } else if (isMainBoss) {
            GameUI.setBoss(this, bossName);
        }
    }
}
