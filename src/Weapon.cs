/*
 * Runs every projectile, pet, shield, spawner and screen-clearing attack as a GameObj whose
 * behaviour is picked by the integer weaponType. Start fills in defaults, guesses the type from
 * the GameObject name while it is still 0, scales damage and speed for shot types, slides the
 * object to the target camera depth and adds it to the shared static weaponList. Each FixedUpdate
 * increments stateFrame, runs the doWeapon branch for the type, then moves by vel unless
 * isSpecialMove is set and applies grav and velDamp. Branches spawn further weapons through
 * MapManager.spawnWeapon, end themselves through MapManager.removeObject, and several sweep
 * weaponList to remove weapons not on team 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One class serves every weapon kind. The numeric ids below are compared against weaponType, and
/// doWeapon keeps per-type state in inherited GameObj fields such as stateFrame, vel, angle, euler,
/// hp and objLink rather than in fields of its own.
/// </summary>
public class Weapon : GameObj
{
	/// <summary>
	/// Ids 0 to 23 form one range of basic shots. Start's weaponType &lt;= 23 check and doWeapon's
	/// weaponShot to weaponShot + 24 check both cover it. The value 0 is also the "not set" value
	/// that makes Start guess a type from the object name.
	/// </summary>
	public static int weaponShot = 0;
	/// <summary>
	/// Each id from 24 upward selects its own branch in doWeapon. The branches are tested in order
	/// and the first match wins, so each value must stay distinct from every other id here.
	/// </summary>
	public static int weaponBullet = 24;
	public static int weaponLaserPink = 28;
	public static int weaponLaser = 29;
	public static int weaponClear = 25;
	
	/// <summary>
	/// These are the shot types the pets numbered from 1001 spawn, one per pet: petFree fires
	/// petFreeShot, petLaser fires petLaserShot, and so on. petRegen is the only pet that fires
	/// nothing.
	/// </summary>
	public static int petFreeShot = 30;
	public static int petLaserShot = 31;
	public static int petBombShot = 32;
	public static int petHomingShot = 33;
	public static int petSpinningShot = 34;
	public static int petTrailShot = 35;
	public static int petRapidShot = 36;
	
	public static int terrivoreBall = 37;
	public static int crushinatorHoming = 38;
	public static int weaponHomingShot = 39;
	public static int weaponBomb = 40;
	
	public static int weaponHoming = 41;
	public static int weaponPlasma = 42;
	public static int weaponPlasmaShot = 43;
	public static int weaponRing = 44;
	public static int weaponSurfer = 45;
	public static int weaponDiagonal = 46;
    public static int weaponDiagonalShot = 47;
    public static int weaponCrawler = 48;
    public static int weaponHeal = 49;

    public static int weaponAirStrike = 50;
    public static int weaponLaserGreen = 51;
    public static int weaponRear = 52;
    public static int weaponNapalm = 53;
    public static int weaponRingClone = 54;

    /// <summary>
    /// weaponNapalm spawns weaponNapalmExplode on impact. The explosion spawns copies retyped to
    /// weaponNapalmClone, which burn without spreading again. The enemy napalm ids follow a similar
    /// chain.
    /// </summary>
    public static int weaponNapalmExplode = 55;
    public static int weaponNapalmClone = 56;
    public static int weaponHealClone = 57;

    /// <summary>
    /// The two shield ids follow objParent, 4 units in front for shieldPaul and 4 units behind for
    /// shieldTed. Both write themselves into objParent.objPet[2] every frame.
    /// </summary>
    public static int shieldPaul = 58;
    public static int shieldTed = 59;
    public static int weaponCharge = 60;
    public static int weaponCharge2 = 61;
    /// <summary>
    /// doWeapon sets no damage for fxCharge and fxCharge2. They only track objParent and animate
    /// their "ball" and "spark" children.
    /// </summary>
    public static int fxCharge = 62;
    public static int fxCharge2 = 63;
    public static int weaponNapalmEnemy = 64;
    public static int weaponNapalmEnemyExplode = 65;
    public static int weaponNapalmEnemyClone = 66;
    public static int blackBirdBomb = 67;
    public static int blackBirdHoming = 68;
    public static int weaponChargeSmall = 69;
    public static int skybreakerBomb = 70;
    public static int halcyonBall = 71;
    public static int insectBullet = 72;
    public static int protoHydraBall = 73;
    public static int maliceHoming = 74;
    public static int swarmBall = 75;
    public static int swarmSmoke = 76;
    public static int gukiBall = 77;
    public static int greatOneBall = 78;
    public static int behemothBall = 79;
    public static int behemothBall2 = 80;
    public static int behemothBall3 = 81;
    public static int missileBlack = 82;
    public static int fortressLaser = 83;
    public static int invidiousBall = 84;
    public static int invidiousHoming = 85;
    public static int jonathanShield = 86;
    public static int messengerShot0 = 87;
    public static int messengerShot1 = 88;
    public static int messengerFlameSpawner = 89;
    public static int messengerFlame = 90;
    public static int messengerHoming = 91;
    public static int schlurgleBall = 92;
    public static int jonathanTurretShot = 93;

    /// <summary>
    /// Pet ids start at 1001, above every projectile id. doWeapon's pet branch accepts petFree
    /// through petFree + 9, and Start maps the name suffixes to these ids and to petType 0 to 7.
    /// </summary>
    public static int petFree = 1001;
	public static int petLaser = 1002;
	public static int petBomb = 1003;
	public static int petHoming = 1004;
	public static int petRegen = 1005;
	public static int petSpinning = 1006;
	public static int petTrail = 1007;
	public static int petRapid = 1008;


	/// <summary>
	/// Chooses the pet's side and variant. Slot 0 hovers 4 units above targetObj and any other
	/// value 4 units below. The crawler scans upward first for slot 0 and downward first for slot
	/// 1. petSpinning offsets its orbit by petSlotID × π. petTrail reads trail index 11 - 9 ×
	/// petSlotID, which is 11 for slot 0 and 2 for slot 1.
	/// </summary>
	public int petSlotID = 0;
	/// <summary>
	/// -1 for non-pets. Start resets it to -1, then sets 0 to 7 when the object name ends with one
	/// of the pet suffixes.
	/// </summary>
	public int petType = -1;
	
	/// <summary>
	/// While true, Start slides the object along its line to the camera until it reaches
	/// MapManager.targetCamPos.z. Only an object whose name ends in "petfree" turns this off.
	/// </summary>
	private bool isAutoZ = true;
	/// <summary>
	/// The behemothBall3 and crawler branches set this because they place the transform themselves,
	/// through localPosition or CharacterController.Move. It stops FixedUpdate from also adding vel
	/// to the position.
	/// </summary>
	private bool isSpecialMove = false;
	
	/// <summary>
	/// Static, so one list is shared by every Weapon: Start adds each instance and OnDestroy
	/// removes it. The clear, heal, ring and homing branches walk this list to remove weapons whose
	/// teamID is not 1. behemothBall3, greatOneBall and protoHydraBall take themselves off it on
	/// frame 1, so those sweeps miss them.
	/// </summary>
	public static ArrayList weaponList = new ArrayList();
	
	
	/// <summary>
	/// Runs before the first FixedUpdate, and the order of steps matters. Defaults and name
	/// guessing settle weaponType first, the shot blocks then use it to set damage, and state
	/// copies it. Only after that is the object moved to the camera depth and its components
	/// cached.
	/// </summary>
	public void Start () {
		base.Start();
		
		weaponList.Add(this);
		petType = -1;
		
		// All ones, so the per-axis multiply at the end of FixedUpdate leaves vel unchanged.
		// Nothing in this class changes velDamp afterwards, so speed loss comes only from explicit
		// multiplies in doWeapon.
		velDamp = new Vector3(1,1,1);
		
		// initialize the stats of the weapon object
		if (hp == 0) {  // set hit protection time
			// For most weapons onAttack takes 1 from hp per call and zeroes damage when hp runs
			// out. With this default, a weapon lands one hit before it stops hurting.
			hp = 1;
		}
		if (walkSpeed == 0) { // set weapon speed
			// This is only the fallback value. Many doWeapon branches overwrite walkSpeed on frame
			// 1, and some use fixed speeds instead.
			walkSpeed = 0.3f;
		}

        // Team 2 weapons get the global AI bullet speed ratio once here; for example, 0.3 becomes
        // 0.45 at a ratio of 1.5. Enemy branches that assign walkSpeed on frame 1 replace this
        // value with their own ratio formula.
        if (teamID == 2)
        {
            walkSpeed *= GameUI.aiBulletSpeedRatio;
        }

		// Each suffix test is separate, so when a name matches more than one, the last matching
		// test wins. EndsWith compares case-sensitively, so names must use these exact lowercase
		// forms.
		if (weaponType == 0) { // guess defaults from gameObject name
			if (name == "weaponclear") {
				damage = baseDamage = 10;
				weaponType = weaponClear;
				// Forcing team 1 keeps the clear from removing itself when it sweeps weaponList
				// for weapons not on team 1.
				teamID = 1;
			}
			
			// The crawler only gets its type here. Its damage and speed are set on frame 1 of its
			// doWeapon branch.
			if (name.EndsWith("crawler")) {
				weaponType = weaponCrawler;
			}
			
			if (name.EndsWith("petfree")) {
				petType = 0;
				// The free pet is the one pet that skips the camera-depth slide below.
				isAutoZ = false;
				weaponType = petFree;
			}
			if (name.EndsWith("petlaser")) {
				petType = 1;
				weaponType = petLaser;
			}
			if (name.EndsWith("petbomber")) {
				petType = 2;
				weaponType = petBomb;
			}
			if (name.EndsWith("pethoming")) {
				petType = 3;
				weaponType = petHoming;
			}
			if (name.EndsWith("petregen")) {
				petType = 4;
				weaponType = petRegen;
			}
			if (name.EndsWith("petspinning")) {
				petType = 5;
				weaponType = petSpinning;
			}
			if (name.EndsWith("pettrail")) {
				petType = 6;
				weaponType = petTrail;
			}
			if (name.EndsWith("petrapid")) {
				petType = 7;
				weaponType = petRapid;
			}
		}

        // Messenger shots (ids 87 and 88) fall outside the 0 to 23 range, so they repeat the basic
        // shot setup here with their own size. Their scale is 1 + 0.125 × powLv (1.5 at powLv 4)
        // before the random factor from Common.Rnd.
        if (weaponType == messengerShot0 || weaponType == messengerShot1)
        {
            transform.localScale = Vector3.one * (1 + powLv * 0.125f);

            isRecyclable = true;

            transform.position += (-0.3f + Common.Rnd(0.6f)) * Vector3.up;
            transform.localScale = transform.localScale * (0.8f + Common.Rnd(0.4f));

            damage = baseDamage = 0.8f + powLv * 0.08f;
            // LookAt along the current forward, with Vector3.up as world up, keeps the heading but
            // removes any roll the spawner gave the shot.
            transform.LookAt(transform.position + transform.forward, Vector3.up);



            // Messenger damage is 0.8 + 0.08 × powLv, times 1.3, then the Param_Attack scale. At
            // powLv 5 that is 1.2 × 1.3 = 1.56 before the scale.
            damage = baseDamage *= 1.3f;



            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // this is a ugly method for getting the value, but why didn't I create a getter method?  I screwed up somewhere...
            walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
        }

        // projectiles are in the 0 - 23 space
        if (weaponType <= 23)
        {
            // Basic shots get the same vertical jitter, random size and powLv damage as the
            // messenger block. The character multipliers below then compound on baseDamage, and
            // each step copies the result into damage.
            isRecyclable = true;

            transform.position += (-0.3f + Common.Rnd(0.6f)) * Vector3.up;
            transform.localScale = transform.localScale * (0.8f + Common.Rnd(0.4f));

            // Base shot damage grows 0.08 per powLv: 0.8 at powLv 0 and 1.6 at powLv 10.
            damage = baseDamage = 0.8f + powLv * 0.08f;
            transform.LookAt(transform.position + transform.forward, Vector3.up);


            // charID 0 and 3 lose 10%, so a powLv 5 shot goes from 1.2 to 1.08.
            if (charID == 0 || charID == 3)
            {
                damage = baseDamage *= 0.9f;
            }


            if (charID == 1)
            {
                // Compares the horizontal sign of the shot's forward with the shooter's. A
                // matching sign means the shot travels the way the shooter faces and gets ×1.3;
                // otherwise it gets ×1.1. With no objParent the test fails and the shot takes
                // ×1.1.
                if (objParent && transform.forward.x > 0 == objParent.transform.forward.x > 0)
                {
                    damage = baseDamage *= 1.3f;
                }
                else
                {
                    damage = baseDamage *= 1.1f;
                }
            }

            if (charID == 6)
            {
                // charID 6 uses the same facing test as charID 1.
                if (objParent && transform.forward.x > 0 == objParent.transform.forward.x > 0)
                {
                    damage = baseDamage *= 1.3f;
                }
                else
                {
                    damage = baseDamage *= 1.1f;
                }
            }


            // improve Freekowolf's backwards bullet damage
            if (charID == 2)
            {
                // Level or rising shots (forward.y ≥ -0.01) get ×1.1, so a horizontal shot with a
                // tiny negative y still counts as level. Clearly falling shots get ×0.7.
                if (this.transform.forward.y >= -0.01f)
                {
                    damage = baseDamage *= 1.1f;
                }
                else
                {
                    damage = baseDamage *= 0.7f;
                }
            }

            // improve Paul's forwards bullet damage
            if (charID == 4)
            {
                // This mirrors the charID 2 test: level or falling shots (forward.y ≤ 0.01) get
                // ×1.1 and rising ones get ×0.7.
                if (this.transform.forward.y <= 0.01f)
                {
                    damage = baseDamage *= 1.1f;
                }
                else
                {
                    damage = baseDamage *= 0.7f;
                }
            }

            // buff Josey on turret mode
            if (charID == 5)
            {
                // An unconditional ×1.3, so a powLv 5 shot becomes 1.56 before Param_Attack.
                damage = baseDamage *= 1.3f;
            }

            // buff Nancy on turret mode
            if (charID == 7)
            {
                damage = baseDamage *= 1.3f;
            }



            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // this is a ugly method for getting the value, but why didn't I create a getter method?  I screwed up somewhere...
            walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
        }


		
		// The inherited state field receives the resolved type, after name guessing.
		state = weaponType;
		
		// After LookAt at the camera, forward points along the camera ray. Stepping along it
		// changes depth while the object stays on the same screen point. The rotation saved in
		// euler is restored afterwards, so the travel direction does not change.
		if (isAutoZ) {
			euler = transform.eulerAngles;
			transform.LookAt(MyCamera.getInstance().transform.position);
			
			// The first loop steps 0.5 toward the camera while z is above the target depth; the
			// second steps back while z is below it. The object ends at or just past
			// targetCamPos.z, within one step. Each loop is capped at 100 steps (50 units), so an
			// object farther away stops short.
			for (int i = 0; i < 100; i++) {
				if (transform.position.z > MapManager.targetCamPos.z) {
					pos = transform.position += transform.forward * 0.5f;
				} else {
					break;
				}
			}
			for (int i = 0; i < 100; i++) {
				if (transform.position.z < MapManager.targetCamPos.z) {
					pos = transform.position -= transform.forward * 0.5f;
				} else {
					break;
				}
			}
			
			transform.eulerAngles = euler;
			
		}
		
		// The crawler branch moves through control.Move, so a crawler needs a CharacterController
		// on the same GameObject.
		control = GetComponent<CharacterController>();
		rigidbody = GetComponent<Rigidbody>();
	}
	
	/// <summary>
	/// ArrayList.Remove does nothing when the item is absent. This covers weapons that already left
	/// weaponList on frame 1 or were removed by a sweep.
	/// </summary>
	public void OnDestroy() {
		weaponList.Remove(this);
	}
	
	/// <summary>
	/// Two hp rules apply. Charge shots, weaponHomingShot and rings lose the damage reported as
	/// dealt, clamped at 0. Their hp starts equal to their damage, so a charge shot with 10 hp that
	/// deals 4 keeps flying with 6, and its branch removes it at 0. Every other weapon treats hp as
	/// a hit count: a crushinatorHoming with hp 0.1 drops to -0.9, loses its damage, and its branch
	/// removes it on the next hp check.
	/// </summary>
	public override void onAttack(GameObj objProne, float damageDone) {
		base.onAttack(objProne, damageDone);
		
		if (weaponType == weaponCharge || weaponType == weaponCharge2 || weaponType == weaponHomingShot || weaponType == weaponChargeSmall || weaponType == weaponRing || weaponType == weaponRingClone)  {
			hp -= damageDone;
			if (hp < 0) {
				hp = 0;
			}
		} else {
			// An hp of 0 or less skips the decrement entirely. protoHydraBall sets hp to 0 on
			// frame 1, so it keeps its damage however many hits it lands.
			if (hp > 0) {
				hp -= 1;
				if (hp <= 0) {
					damage = 0;
				}
			}
		}

        
        if (attackSound != null)
        {
            Common.PlaySound(attackSound);
        }
	}
	
	/// <summary>
	/// FixedUpdate calls this right after incrementing stateFrame. When stateFrame starts at 0, the
	/// first call sees 1, which is why most branches do their setup under stateFrame == 1. Exactly
	/// one branch runs per call, chosen by weaponType in the order written, and a type with no
	/// branch does nothing.
	/// </summary>
	void doWeapon() {
		
		// Basic shots move a fixed 1.5 per frame plus the scroll velocity and leave once they pass
		// the right edge of the camera range. Shots whose parent is not the local player are cut
		// off after 20 frames instead of the 50 allowed below.
		if ((weaponType >= weaponShot && weaponType < weaponShot + 24) || weaponType == messengerShot0 || weaponType == messengerShot1) {
			
			vel = MapManager.scrollVel + transform.forward * 1.5f;
			
			if (pos.x > MapManager.targetCamPos.x + MapManager.camRangeX) {
				MapManager.removeObject(this);
				return;
			}
			if (stateFrame > 20 && objParent != Player.GetMyPlayer()) {
				MapManager.removeObject(this);
			}

			// Comparing colFrame with Common.FrameCount() reacts only to a collision stamped on
			// this frame. The death effect is turned to face the camera and pushed 3 units toward
			// it.
			if (attackFrame > 0 || stateFrame > 50 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj;
					soj = MapManager.Inst(objDie, transform.position, transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward * 3;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponBullet || weaponType == insectBullet) {

            // On frame 1, enemy bullets are nudged 1 unit toward the camera and get hitOwnWalls.
            // insectBullet also gets its own speed of 0.2 + 0.15 × ratio, which is 0.35 at a ratio
            // of 1.
            if (stateFrame == 1)
            {
                hitOwnWalls = true;

                Vector3 v = Vector3.Normalize(MyCamera.getInstance().transform.position - transform.position);
                transform.position += v;

                if (weaponType == insectBullet)
                {
                    walkSpeed = 0.2f + 0.15f * GameUI.aiBulletSpeedRatio;
                }

                if (walkSpeed == 0)
                {
                    walkSpeed = 0.18f * GameUI.aiBulletSpeedRatio;
                }
            }
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			
			// This is the off-screen test most branches use. The object leaves once it is more
			// than camRangeX horizontally or camRangeY vertically from MapManager.targetCamPos,
			// that is, outside a box centred on targetCamPos.
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			// Enemy bullets have no lifetime cap. They end only on a hit reported through
			// attackFrame, a crash stamped this frame, or leaving the box above.
			if (attackFrame > 0 || crashFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = null;
					soj = (GameObject)GameObject.Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == jonathanShield) {

            // One-time setup: 50 hp, size 1 + 0.06 × weaponLV (1.3 at level 5), and damage 1
            // scaled by both Param_Attack and Param_WeaponDamage.
            if (stateFrame == 1)
            {
                isSpecialWeapon = true;
                hp = maxHP = 50;
                transform.localScale = Vector3.one * (1 + weaponLV * 0.06f);
                damage = baseDamage = 1f;


                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
            }

            // The areaattack child is off for one frame in every nine (stateFrame 9, 18, ...) and
            // back on the next frame.
            if (stateFrame % 9 == 0)
            {
                transform.Find("areaattack").gameObject.SetActive(false);
            }

            if (stateFrame % 9 == 1)
            {
                transform.Find("areaattack").gameObject.SetActive(true);
            }

			// The shield copies objParent's position every frame with zero rotation, so it depends
			// on objParent for its whole life.
			targetObj = objParent;
			
			transform.position = targetObj.transform.position;
			transform.eulerAngles = Vector3.zero;
			
			// Lifetime is 300 + 30 × weaponLV, for example 390 frames at level 3. For the last 150
			// frames the shield shrinks 1% per frame, to about 0.22 of its size. It is then
			// destroyed directly, and OnDestroy takes it off weaponList.
			int lifeTime = 300 + weaponLV * 30;
			if (stateFrame > lifeTime - 150) {
				transform.localScale *= 0.99f;
			}
			if (stateFrame > lifeTime) {
				Destroy(gameObject);
			}
		}
		else if (weaponType == missileBlack) {
			// The missile starts at 30% of the scroll speed plus 0.3 along forward. It multiplies
			// its velocity by 1.018 on each of frames 1 to 59, ending about 2.9 times faster.
			if (stateFrame == 1) {
				vel = MapManager.scrollVel * 0.3f + transform.forward * 0.3f;
			}
			
			if (stateFrame < 60) {
				vel *= 1.018f;
			}
			
			// It explodes on a hit, after 100 frames, or when hp is 0 or less. The explosion plays
			// a randomly chosen sound and spawns an effect pushed 3 units toward the camera.
			if (attackFrame > 0 || stateFrame > 100 || hp <= 0) {
				
				if (objDie) {
					Common.PlayDieSound("explode" + (1 + Common.Rnd(2)));
					GameObject soj = MapManager.Inst(objDie, transform.position, transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward * 3;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == behemothBall3) {
			// Frame 1 stores the spawn local position and rotation so chained copies can start
			// from the same place. isSpecialMove hands movement to this branch, and the ball
			// leaves weaponList so sweeps skip it. Speed is 0.19 + 0.09 × ratio.
			if (stateFrame == 1) {
				
				spawnPos = transform.localPosition;
				posLocal = transform.localPosition;
				
				isSpecialMove = true;
				euler = transform.eulerAngles;
				
				weaponList.Remove(this);
                
                walkSpeed = 0.19f + 0.09f * GameUI.aiBulletSpeedRatio;
			}
			
			// Spawns a follower once this ball has travelled about 4 units, at frame ceil(4 /
			// walkSpeed), which is 15 at speed 0.28. Only spawnIDs 0 and 1 spawn, so the chain
			// holds three balls. Each follower copies objLink[1], the stored rotation, the parent
			// and the spawn position.
			if (objParent && stateFrame == Mathf.CeilToInt(4 / walkSpeed) && spawnID < 2) {
				GameObj weap = MapManager.spawnWeapon(objParent, pos, weaponType);
				weap.spawnID = this.spawnID + 1;
				weap.objLink[1] = this.objLink[1];
				weap.transform.eulerAngles = this.euler;
				weap.transform.parent = transform.parent;
				weap.transform.localPosition = this.spawnPos;
			}
			
			// Velocity is rebuilt from forward every frame and flattened to the plane. The LookAt
			// at the end turns the ball to face its possibly reflected velocity, which is what
			// carries a bounce into the next frame.
			vel = transform.forward * walkSpeed;
			vel.z = 0;
			
			objLink[0].GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			
			Bounds pb = objLink[1].GetComponent<MeshRenderer>().bounds;
			Transform t = objLink[1].transform;
			
			posLocal = posLocal + vel;
			
			// The ball bounces inside objLink[1]'s local position ± half its local scale, in the
			// same parent space as posLocal. On each side the ball is clamped back in and that
			// velocity component is pointed inward. After frame 500, touching the right side
			// removes it.
			float xMin = t.localPosition.x + t.localScale.x * -.5f;
			float xMax = t.localPosition.x + t.localScale.x * .5f;
			float yMin = t.localPosition.y + t.localScale.y * -.5f;
			float yMax = t.localPosition.y + t.localScale.y * .5f;
			
			if (posLocal.x < xMin) {
				posLocal.x = xMin;
				vel.x = Mathf.Abs(vel.x);
			}
			if (posLocal.x > xMax) {
				posLocal.x = xMax;
				vel.x = -Mathf.Abs(vel.x);
				if (stateFrame > 500) {
					 MapManager.removeObject(this);
				}
			}
			if (posLocal.y < yMin) {
				posLocal.y = yMin;
				vel.y = Mathf.Abs(vel.y);
			}
			if (posLocal.y > yMax) {
				posLocal.y = yMax;
				vel.y = -Mathf.Abs(vel.y);
			}
			
			transform.localPosition = posLocal;
			
			transform.LookAt(transform.position + vel);
			
		} else if (weaponType == swarmSmoke) {
			// Frame 1 moves the puff 3 units away from the camera and gives it a random size and
			// rotation. It also sets full alpha and a speed of 0.3 + 0.1 × ratio.
			if (stateFrame == 1) {
				
				Vector3 v = Vector3.Normalize(MyCamera.getInstance().transform.position - transform.position);
                transform.position -= v * 3;

                scale = 0.6f + Common.Rnd(0.2f);
                walkSpeed = 0.3f + 0.1f * GameUI.aiBulletSpeedRatio;
                alpha = 1.0f;

				
				angle = Common.Rnd(360);
				
			}
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			vel.z = 0;
			
			angle += 5;
			
			scale += 0.005f;
			
			objLink[0].transform.eulerAngles = new Vector3(0,0,angle);
			
			// vel is rebuilt every frame, so this 0.97 factor slows only the current frame's
			// horizontal step by 3% and does not compound.
			vel.x *= 0.97f;
			// Alpha falls 0.015 per frame from frame 11 and reaches the 0.25 cut-off after 50
			// steps, around frame 60. Meanwhile the puff grows 0.005 and turns 5 degrees per
			// frame.
			if (stateFrame > 10 && alpha > 0) {
				alpha -= 0.015f;
			}
			
			objLink[0].GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			
			transform.localScale = Vector3.one * scale;
			
			if (alpha <= 0.25f || Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				
				
			} 
			
		} else if (weaponType == greatOneBall) {
			// Frame 1 takes the ball off weaponList, so clears leave it alone, and sets its speed
			// to 0.4 + 0.2 × ratio. Frames 31 to 79 then cut speed by 1% each, to about 0.61 of
			// the start.
			if (stateFrame == 1) {
				weaponList.Remove(this);

                walkSpeed = 0.4f + 0.2f * GameUI.aiBulletSpeedRatio;
			}
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			vel.z = 0;
			
			objLink[0].GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			
			if (stateFrame > 30 && stateFrame < 80) {
				walkSpeed *= 0.99f;
			}
			
			// At the left or right edge, the horizontal direction is forced inward and vel.y is
			// set to the size of vel.x with its own sign kept, so the ball leaves the side at 45
			// degrees. Top and bottom only flip vel.y. The LookAt keeps the new heading, and the
			// ball is removed after 2000 frames.
			if (pos.x < MapManager.targetCamPos.x - MapManager.camRangeX) {
				vel.x = Mathf.Abs(vel.x);
				vel.y = vel.y > 0 ? vel.x : -vel.x;
			}
			if (pos.x > MapManager.targetCamPos.x + MapManager.camRangeX) {
				vel.x = -Mathf.Abs(vel.x);
				vel.y = vel.y > 0 ? -vel.x : vel.x;
			}
			if (pos.y < MapManager.targetCamPos.y - MapManager.camRangeY) {
				vel.y = Mathf.Abs(vel.y);
			}
			if (pos.y > MapManager.targetCamPos.y + MapManager.camRangeY) {
				vel.y = -Mathf.Abs(vel.y);
			}
			
			transform.LookAt(transform.position + vel);
			
			if (stateFrame > 2000) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == protoHydraBall) {
			// Frame 1 zeroes hp, so onAttack never disarms the ball, and takes it off weaponList.
			// It also faces the ball at -90 degrees of yaw. During the first 59 frames, speed
			// shrinks 1% per frame.
			if (stateFrame == 1) {
				hp = 0;
				weaponList.Remove(this);

                walkSpeed = 0.3f;
				
				print ("protoball " + spawnID);
				
				transform.eulerAngles = euler = new Vector3(0,-90,0);
			}
			
			if (stateFrame < 60) {
				walkSpeed *= 0.99f;
			}
				
			// spawnIDs 0, 10, 20 and 30 pick four pitch patterns on a 210-frame cycle. One phase
			// turns 3 degrees a frame for 120 frames (360 degrees), and the other turns 4 a frame
			// for 90 frames (360) the opposite way, so each cycle ends on the starting heading.
			// The r offsets and start frames shift the patterns against each other; any other
			// spawnID flies straight.
			if (spawnID == 0) {
				int r = (stateFrame - 40) % 210;
				if (stateFrame > 40) {
					if (r < 120) {
						euler.x -= 3;
						
					}
					
					if (r >= 120) {
						euler.x += 4;
						
					}
				}
			}
			if (spawnID == 10) {
				int r = (stateFrame - 30) % 210;
				if (stateFrame > 40) {
					if (r < 120) {
						euler.x += 3;
						
					}
					
					if (r >= 120) {
						euler.x -= 4;
						
					}
				}
			}
			if (spawnID == 20) {
				int r = (stateFrame - 30) % 210;
				if (stateFrame > 20) {
					if (r < 90) {
						euler.x += 4;
						
					}
					
					if (r >= 90) {
						euler.x -= 3;
					}
				}
			}
			if (spawnID == 30) {
				int r = (stateFrame - 40) % 210;
				if (stateFrame > 20) {
					if (r < 90) {
						euler.x -= 4;
						
					}
					
					if (r >= 90) {
						euler.x += 3;
					}
				}
			}
			
			vel = transform.forward * walkSpeed;
			
			transform.eulerAngles = euler;
			
			transform.Find("sprite").eulerAngles = new Vector3(0,0, stateFrame * 20);
			
			
			if (GameUI.camBound) {
				Vector3 temp = GameUI.camBound.transform.position;
				pos.z = temp.z;
			}
			
			// The ball's depth is pinned to the target camera depth each frame. It is removed only
			// once it is 10 units past the left edge.
			pos.z = MapManager.targetCamPos.z;
			
			transform.position = pos += (vel + MapManager.scrollVel);
			
			if (pos.x < MapManager.targetCamPos.x - (MapManager.camRangeX + 10)) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == skybreakerBomb) {
			
			// The bomb coasts with vel decaying 2% per frame. From frame 90 it fires a
			// weaponLaserPink on each even frame at a = (stateFrame - 90) × 22.5. Frames 90 to 104
			// give 0, 45, ..., 315 degrees, eight lasers around a full circle, and the bomb
			// removes itself at frame 105.
			transform.position = pos += (vel + MapManager.scrollVel);
			
			vel *= 0.98f;
			
			if (stateFrame >= 90) {
				if (stateFrame % 2 == 0) {
					float a = (stateFrame - 90) * 22.5f;
					
					GameObj go = MapManager.spawnWeapon(this,pos,weaponLaserPink);
					
					go.transform.eulerAngles = new Vector3(a,90, 0);
					go.euler = new Vector3(a,90, 0);
					
					// go.angle holds the same direction in radians; for example, 45 degrees
					// becomes π/4.
					go.angle = a / 180f * Mathf.PI;
					
					Vector3 localScale = go.transform.localScale;
					localScale.z = 0.6f;
					localScale.x = localScale.y = 1.4f;
					go.transform.localScale = localScale;
				}
			}
			
			if (stateFrame == 105) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == blackBirdBomb) {
			
			transform.position = pos += (vel + MapManager.scrollVel);
			
			// This bomb applies its own gravity of 0.003 per frame to vel.y. At frame 60 it bursts
			// into eight blackBirdHoming shots at 45-degree steps and removes itself.
			vel.y -= 0.003f;
			
			if (stateFrame >= 60) {
				for (float f = 0; f < 360; f+= 45) {
					GameObj go = MapManager.spawnWeapon(this,pos, blackBirdHoming);
					
                    go.transform.eulerAngles = new Vector3(f, 90, 0);
                    go.euler = new Vector3(f, 90, 0);
					
					go.angle = f / 180f * Mathf.PI;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponCrawler) {
			
			// Frame 1 records objParent's facing as startDir and sets speed 1, which moves the
			// crawler through the CharacterController. The crawler then tilts up for slot 0 or
			// down for slot 1.
			if (stateFrame == 1) {
				damage = baseDamage * 0.8f;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                startDir = objParent.transform.forward;
				
				walkSpeed = 1f;
				
				isSpecialMove = true;
				
				if (petSlotID == 0) {
					transform.LookAt(pos + startDir * 0.3f + Vector3.up);
				}
				if (petSlotID == 1) {
					transform.LookAt(pos + startDir * 0.3f + Vector3.down);
				}
			}
			
			// This is the wall-following search. Slot 0 tries vertical offsets 1, 0.5, 0, -0.5, -1
			// and keeps the first heading whose point 2 units ahead passes canSee. Slot 1 tries
			// them from -1 upward with a 1.8-unit probe. If none passes, the last candidate tried
			// stays as the heading.
			if (petSlotID == 0) {
				for (float f = 1; f >= -1; f -= 0.5f) {
					transform.LookAt(pos + startDir * 0.5f + Vector3.up * f);
					
					if (canSee(pos + transform.forward * 2)) {
						break;
					}
				}
			}
			if (petSlotID == 1) {
				for (float f = -1; f <= 1; f += 0.5f) {
					transform.LookAt(pos + startDir * 0.5f + Vector3.up * f);
					
					if (canSee(pos + transform.forward * 1.8f)) {
						break;
					}
				}
			}
			// Depth is locked to objParent's. The crawler then moves through control.Move, and pos
			// is read back from where the controller let it go.
			pos.z = objParent.pos.z;
			
			transform.position = pos;

            
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			control.Move(vel);
			
			pos = transform.position;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			// A crawler that moved less than 0.01 from oldPos is treated as stuck and removed.
			if (Common.getDist3(oldPos,pos) < 0.01f) {
				MapManager.removeObject(this);
				return;
			}
			
			// Otherwise it lives 100 frames or until it hits something.
			if (stateFrame > 100 || attackFrame > 0) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == terrivoreBall) {
			// Frame 1 nudges the ball 1 unit toward the camera. The speed 0.03 + 0.1 × ratio
			// applies only while walkSpeed is still 0. The ball ends only on a crash stamped this
			// frame or by leaving the camera box.
			if (stateFrame == 1) {
				Vector3 v = Vector3.Normalize(MyCamera.getInstance().transform.position - transform.position);
                transform.position += v;

                if (walkSpeed == 0)
                {
                    walkSpeed = 0.03f + 0.1f * GameUI.aiBulletSpeedRatio;
                }
			}
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (crashFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponLaser || weaponType == weaponLaserPink || weaponType == weaponLaserGreen || weaponType == swarmBall ||
					weaponType == gukiBall ||  weaponType == behemothBall || weaponType == behemothBall2 || weaponType == fortressLaser || weaponType == invidiousBall || weaponType == schlurgleBall) {
			
			// In the shared frame-1 setup, every shot moves 1 unit toward the camera. Every type
			// in this group except weaponLaser and schlurgleBall sets hitOwnWalls.
			if (stateFrame == 1) {
				isRecyclable = true;
				
				Vector3 v = Vector3.Normalize(MyCamera.getInstance().transform.position - transform.position);
                transform.position += v;

                hitOwnWalls = weaponType != weaponLaser && weaponType != schlurgleBall;
			}
			
            // fortressLaser stretches its z scale by 0.5 per frame for frames 1 to 29, reaching
            // 14.5, while keeping 5 × 5 in x and y.
            if (weaponType == fortressLaser)
            {
                vel = MapManager.scrollVel + transform.forward * (0.2f + 0.1f * GameUI.aiBulletSpeedRatio);

                if (stateFrame < 30)
                {
                    transform.localScale = new Vector3(5, 5, stateFrame * 0.5f);
                }
            }
            else if (weaponType == schlurgleBall)
            {
                // schlurgleBall sets vel once and slows it by 8% on each of frames 1 to 10. That
                // leaves about 0.43 of the launch speed, which it then keeps.
                if (stateFrame == 1)
                {
                    vel = MapManager.scrollVel + transform.forward * (0.2f + 0.2f * GameUI.aiBulletSpeedRatio);
                }
                if (stateFrame <= 10)
                {
                    vel *= 0.92f;
                }
            }
            else if (weaponType == invidiousBall)
            {
                vel = MapManager.scrollVel + transform.forward * (0.2f + 0.1f * GameUI.aiBulletSpeedRatio);

                // On map 11, invidiousBall doubles the ratio term; at a ratio of 1 it flies at 0.4
                // instead of 0.3.
                if (GameUI.mapID == 11)
                {
                    vel = MapManager.scrollVel + transform.forward * (0.2f + 0.2f * GameUI.aiBulletSpeedRatio);
                }
            }
            else if (weaponType == behemothBall)
            {
                vel = MapManager.scrollVel + transform.forward * (0.2f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
            else if (weaponType == behemothBall2)
            {
                vel = MapManager.scrollVel + transform.forward * (0.5f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
            else if (weaponType == weaponLaserGreen)
            {
                vel = MapManager.scrollVel + transform.forward * (0.7f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
            else if (weaponType == gukiBall)
            {
                vel = MapManager.scrollVel + transform.forward * (0.8f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
            else if (weaponType == swarmBall)
            {
                vel = MapManager.scrollVel + transform.forward * (0.5f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
            else
			{
                // weaponLaser and weaponLaserPink are the only types that reach this default
                // speed, 0.35 + 0.1 × ratio, which is 0.45 at a ratio of 1.
                vel = MapManager.scrollVel + transform.forward * (0.35f + 0.1f * GameUI.aiBulletSpeedRatio);
            }
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			// A crash on the first two frames is ignored, so a shot spawned against a wall still
			// leaves its spawner.
			if (stateFrame > 2 && crashFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponBomb) {
			// The bomb starts slow, at 0.08 forward and 0.05 down. FixedUpdate adds gravity of
			// 0.012 per frame after each move, so the fall speed runs 0.05, 0.062, 0.074 and so
			// on.
			if (stateFrame == 1) {
				
				vel = transform.forward * 0.08f;
				vel.y = -0.05f;
				grav.y = -0.012f;
				
				vel += MapManager.scrollVel;
				
				damage = baseDamage * 3f * transform.localScale.y;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

			}
			
			// Each frame turns the nose 2% of the way toward forward + down, so it dips gradually
			// as the bomb falls.
			Vector3 t = transform.forward + Vector3.down;
			Vector3 f = transform.forward;
			transform.LookAt(pos + Vector3.Lerp(f,t,0.02f));
			
			// Bombs may fall 5 units below the usual box before they are removed.
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 5) {
				MapManager.removeObject(this);
				return;
			}
			
			if (attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponNapalm) { // player napalm
			// Frame 1 plays the drop sound and throws the napalm harder than weaponBomb: 0.3
			// forward, 0.15 down, and gravity of 0.03 per frame. Its size becomes 0.9 + 0.08 ×
			// weaponLV, which is 1.3 at level 5.
			if (stateFrame == 1) {
				
				Common.PlayForcedSound("bombdrop");
				
				vel = transform.forward * 0.3f;
				vel.y = -0.15f;
				grav.y = -0.03f;
				
				vel += MapManager.scrollVel;
				
				
				
				damage = baseDamage * 2f;
				damage += weaponLV * 0.4f;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);

                transform.localScale *= 0.9f + weaponLV * 0.08f; 
			}
			
			Vector3 t = transform.forward + Vector3.down;
			Vector3 f = transform.forward;
			transform.LookAt(pos + Vector3.Lerp(f,t,0.02f));
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 5) {
				MapManager.removeObject(this);
				return;
			}
			
			// On impact the napalm spawns weaponNapalmExplode at its position, owned by objParent
			// and sized 0.85 + 0.15 × weaponLV. The spawn happens only when objDie is assigned.
			if (colFrame == Common.FrameCount()) {

				if (objDie) {
					GameObj soj = MapManager.spawnWeapon(objParent, pos, weaponNapalmExplode);
					soj.transform.localScale *= 0.85f + weaponLV * 0.15f;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponNapalmExplode || weaponType == weaponNapalmClone || weaponType == weaponNapalmEnemyClone) { // player napalm
			
			// Only the original explosion spreads. It dies with its owner and resets damage to 10
			// each frame. At frames 10/11, 20/21 and 30/31 it spawns a pair of copies 3, 6 and 9
			// units ahead and behind, multiplied by its own y scale, so a scale of 1.6 spaces them
			// 4.8, 9.6 and 14.4. Each copy is retyped to weaponNapalmClone and never spreads.
			if (weaponType == weaponNapalmExplode) {
				
				if (!objParent || objParent.hp <= 0) {
					MapManager.removeObject(this);
					return;
				}
				
				if (stateFrame == 1) {
					Common.PlayForcedSound("firebomb");
				}
				
				damage = baseDamage = 10;
				
				float scale = transform.localScale.y;
				
				if (stateFrame == 10) {
                    GameObj g1 = MapManager.spawnWeapon(objParent, pos + transform.forward * 3 * scale, weaponNapalmExplode);
                    g1.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g1.damage = g1.baseDamage = baseDamage;
                    g1.isSpecialWeapon = true;
                    g1.weaponType = weaponNapalmClone;
                }
				if (stateFrame == 11) {
                    GameObj g2 = MapManager.spawnWeapon(objParent, pos + transform.forward * -3 * scale, weaponNapalmExplode);
                    g2.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g2.weaponType = weaponNapalmClone;
                    g2.isSpecialWeapon = true;
                    g2.damage = g2.baseDamage = baseDamage;
                }
				if (stateFrame == 20) {
                    GameObj g3 = MapManager.spawnWeapon(objParent, pos + transform.forward * 6 * scale, weaponNapalmExplode);
                    g3.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g3.weaponType = weaponNapalmClone;
                    g3.isSpecialWeapon = true;
                    g3.damage = g3.baseDamage = baseDamage;
                }
				if (stateFrame == 21) {
                    GameObj g4 = MapManager.spawnWeapon(objParent, pos + transform.forward * -6 * scale, weaponNapalmExplode);
                    g4.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g4.weaponType = weaponNapalmClone;
                    g4.isSpecialWeapon = true;
                    g4.damage = g4.baseDamage = baseDamage;
                }
				if (stateFrame == 30) {
                    GameObj g5 = MapManager.spawnWeapon(objParent, pos + transform.forward * 9 * scale, weaponNapalmExplode);
                    g5.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g5.weaponType = weaponNapalmClone;
                    g5.isSpecialWeapon = true;
                    g5.damage = g5.baseDamage = baseDamage;
                }
				if (stateFrame == 31) {
                    GameObj g6 = MapManager.spawnWeapon(objParent, pos + transform.forward * -9 * scale, weaponNapalmExplode);
                    g6.transform.localScale *= 0.85f + weaponLV * 0.15f;
                    g6.weaponType = weaponNapalmClone;
                    g6.isSpecialWeapon = true;
                    g6.damage = g6.baseDamage = baseDamage;
                }

				// From frame 31 the original becomes a clone too, which sends it to the removal
				// check below, so it ends at its frame 40. Each copy is likewise removed once its
				// own stateFrame reaches 40.
				if (stateFrame >= 31) {
					weaponType = weaponNapalmClone;
				}
			}
			
			if (weaponType == weaponNapalmClone || weaponType == weaponNapalmEnemyClone) {
				if (stateFrame >= 40) {
					MapManager.removeObject(this);
				}
			}
		} else if (weaponType == weaponNapalmEnemy) { // enemy napalm
			// Enemy napalm is removed as soon as its owner is gone or dead, and it deals no damage
			// while falling.
			if (!objParent || objParent.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame == 1) {
				
				Common.PlayForcedSound("bombdrop");

                damage = 0;
				
				vel = transform.forward * 0.45f;
				vel.y = -0.1f;
				grav.y = -0.02f;
				
				// A BOSSBLACKBIRD owner throws the napalm backward, at -0.3 along forward, with a
				// smaller drop and weaker gravity.
				if (objParent && objParent.defaultState == Enemy.BOSSBLACKBIRD) {
					vel = transform.forward * -0.3f;
					vel.y = -0.02f;
					grav.y = -0.01f;
				}
				
				transform.LookAt(pos + transform.forward, Vector3.up);
				
				vel += MapManager.scrollVel;
			}
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 5) {
				MapManager.removeObject(this);
				return;
			}
			
			// On impact it spawns weaponNapalmEnemyExplode and passes its own baseDamage as the
			// explosion's damage.
			if (colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObj soj = MapManager.spawnWeapon(objParent, pos, weaponNapalmEnemyExplode);
					
					soj.damage = baseDamage;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponNapalmEnemyExplode) { // enemy napalm explode
			if (!objParent || objParent.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame == 1) {
				Common.PlayForcedSound("firebomb");
			}
			
			// This follows the same spreading pattern as the player explosion, but at fixed
			// offsets of 4, 8 and 12 units that ignore size. The copies become weaponNapalmClone
			// and share its 40-frame removal.
			if (stateFrame == 10) {
                GameObj g1 = MapManager.spawnWeapon(objParent, pos + transform.forward * 4, weaponNapalmEnemyExplode);
                g1.damage = g1.baseDamage = baseDamage;
                g1.weaponType = weaponNapalmClone;
            }
			if (stateFrame == 11) {
                GameObj g2 = MapManager.spawnWeapon(objParent, pos + transform.forward * -4, weaponNapalmEnemyExplode);
                g2.weaponType = weaponNapalmClone;
                g2.damage = g2.baseDamage = baseDamage;
            }
			if (stateFrame == 20) {
                GameObj g3 = MapManager.spawnWeapon(objParent, pos + transform.forward * 8, weaponNapalmEnemyExplode);
                g3.weaponType = weaponNapalmClone;
                g3.damage = g3.baseDamage = baseDamage;
            }
			if (stateFrame == 21) {
                GameObj g4 = MapManager.spawnWeapon(objParent, pos + transform.forward * -8, weaponNapalmEnemyExplode);
                g4.weaponType = weaponNapalmClone;
                g4.damage = g4.baseDamage = baseDamage;
            }
			if (stateFrame == 30) {
                GameObj g5 = MapManager.spawnWeapon(objParent, pos + transform.forward * 12, weaponNapalmEnemyExplode);
                g5.weaponType = weaponNapalmClone;
                g5.damage = g5.baseDamage = baseDamage;
            }
			if (stateFrame == 31) {
                GameObj g6 = MapManager.spawnWeapon(objParent, pos + transform.forward * -12, weaponNapalmEnemyExplode);
                g6.weaponType = weaponNapalmClone;
                g6.damage = g6.baseDamage = baseDamage;
            }
			
			if (stateFrame >= 31) {
				weaponType = weaponNapalmClone;
			}
		} else if (weaponType == weaponHeal) {
			
			// Frame 1 sizes the blast at 0.6 + 0.2 × weaponLV and sets damage to 3 + 0.3 ×
			// weaponLV before both multipliers.
			if (stateFrame == 1) {
                transform.localScale *= 0.6f + weaponLV * 0.2f;
				isSpecialWeapon = true;
				damage = baseDamage = 3 + weaponLV * 0.3f;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
				
				// This forward sweep removes weapons not on team 1. RemoveAt plus i-- keeps the
				// index on the item that slid into the removed slot, so no entry is skipped.
				for (int i = 0; i < weaponList.Count; i++) {
					Weapon w = (Weapon)weaponList[i];
					
					if (w.teamID != 1) {
						Instantiate(MapManager.GetInstance().fxList[2],transform.position, Quaternion.identity);
						MapManager.removeObject(w);
						weaponList.RemoveAt(i);
						i--;
					}
				}
				
				// Each team-1 object with a Player component gets a weaponHealClone whose hp is
				// the heal amount: 5 + 8% of the player's maxHP + 1.5 × weaponLV. For example,
				// maxHP 100 at level 2 gives 5 + 8 + 3 = 16.
				foreach (DictionaryEntry entry in MapManager.objectMap)
				{
					GameObj g = (GameObj)entry.Value;
					
					if (g && g.teamID == 1 && g.GetComponent<Player>()) {
						GameObj h = MapManager.spawnWeapon(g, g.pos, weaponHealClone);
						h.hp = 5 + h.objParent.maxHP * 0.08f + h.weaponLV * 1.5f;
					}
				}

			}
			
			// The blast grows 11% per frame for frames 1 to 13, about 3.9 times in all. It fades
			// as 1 - stateFrame / 15 and is removed after frame 15.
			if (stateFrame < 14) {
				transform.localScale *= 1.11f;
			}
			
			float a = 1f - (stateFrame / 15f);
			
			if (GetComponentInChildren<SpriteRenderer>()) {
				GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1,a);
			}
			if (stateFrame > 15) {
				MapManager.removeObject(this);
				return;
			}
		} else if (weaponType == weaponHealClone) {
			// The clone heals once, on frame 1, through Player.addHp when objParent is a Player,
			// then clamps objParent's hp to maxHP. After that it only follows objParent until
			// frame 240.
			if (stateFrame == 1) {
				if (objParent is Player) {
					((Player)objParent).addHp(hp);
				}
				if (objParent.hp > objParent.maxHP) {
					objParent.hp = objParent.maxHP;
				}
			}
			
			transform.position = objParent.pos;
			
			if (stateFrame > 240) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponClear) {
			
			if (stateFrame == 1) {
				// Damage is 10 × aiHPRatio, then the Param_ClearDamage scale.
				damage = baseDamage = 10 * GameUI.aiHPRatio;

                // set clear damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_ClearDamage);
                
				// Walking weaponList backward means a removal that shortens the list cannot skip
				// an entry still to be visited.
				for (int i = weaponList.Count - 1; i >= 0; i--) {
					Weapon w = (Weapon)weaponList[i];
					
					if (w.teamID != 1) {
						Instantiate(MapManager.GetInstance().fxList[2],transform.position, Quaternion.identity);
						MapManager.removeObject(w);
					}
				}
			}
			
			// The blast grows 20% per frame for frames 1 to 13, roughly 10.7 times, and is faded
			// out by frame 15.
			if (stateFrame < 14) {
				transform.localScale *= 1.2f;
			}
			
			float a = 1f - (stateFrame / 15f);
			
			if (GetComponentInChildren<SpriteRenderer>()) {
				GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1,a);
			}
			if (stateFrame > 15) {
				MapManager.removeObject(this);
				return;
			}
		} else if (weaponType == weaponAirStrike) {
			
			// Damage, 0.9 + 0.1 × weaponLV, is recomputed every frame. The whole strike stays
			// anchored to the target camera position while its three tie children move.
			isSpecialWeapon = true;
			damage = baseDamage = 0.9f + weaponLV * 0.1f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // set weapon damage multiplier
            damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
			
			transform.position = MapManager.targetCamPos;
			
			// Plane entry
			if (stateFrame < 20) {
				// During the entry slide, each tie moves 0.4 - 0.02 × stateFrame along forward.
				// That is 0.38 on frame 1 down to 0.02 on frame 19, about 3.8 units in all.
				float a = 0.4f + stateFrame * -0.02f;
				for (int i = 0; i < 3; i++) {
					Transform t = transform.Find("tie" + i);
					t.position += transform.forward * a;
				}
			}
			
			Player p = Player.GetMyPlayer();
			if (p) {
				// The local player's invFrame is pushed 5 frames ahead on every frame of the
				// strike, so it stays ahead until 5 frames after the strike ends.
				p.invFrame = Common.FrameCount() + 5;
			}
			
			//flying
			if (stateFrame < 70) {
				// angle grows 0.3 per frame, and each tie adds a 2-radian phase, so the three sway
				// out of step.
				angle += 0.3f;
				for (int i = 0; i < 3; i++) {
					float angleLocal = angle + i * 2;
					Transform t = transform.Find("tie" + i);
					t.position += transform.forward * Mathf.Sin(angleLocal) * 0.1f;
					t.position += transform.up * Mathf.Cos(angleLocal) * 0.07f;
				}
			}
			
			// spawn bombs
			if (stateFrame > 60) {
				// From frame 61 the ties move 0.3 per frame. On frames where stateFrame % 3 == 1,
				// each drops a weaponPlasmaShot pitched 80 degrees plus a random amount, with that
				// shot's own areaattack switched off.
				for (int i = 0; i < 3; i++) {
					Transform t = transform.Find("tie" + i);
					t.position += transform.forward * 0.3f;
					if (stateFrame % 3 == 1) {
						GameObj go = MapManager.spawnWeapon(this, t.position + t.forward * 2 + t.up * -3 + Vector3.back * 3, weaponPlasmaShot);
						
						go.transform.eulerAngles = new Vector3(80 + Common.Rnd(40),-90,0);
						go.transform.Find("areaattack").gameObject.SetActive(false);
					}
				}
			}
			
			//area attack blinks
			if (stateFrame > 60 && stateFrame % 10 == 1) {
				// The strike's areaattack is switched on at stateFrame % 10 == 1 and off at % 10
				// == 8, so after frame 60 it is live for 7 of every 10 frames.
				transform.Find("areaattack").gameObject.SetActive(true);
			}
			if (stateFrame > 60 && stateFrame % 10 == 8) {
				transform.Find("areaattack").gameObject.SetActive(false);
			}
			
			// end
			if (stateFrame > 60) {
				
				alpha = Mathf.Sin(stateFrame * 0.5f);
				
				transform.Find("sprite").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,alpha);
			}
			
			// Length is 180 + 20 × (weaponLV - 1): 180 frames at level 1 and 220 at level 3.
			float end = 180 + (weaponLV - 1) * 20;
			
			if (stateFrame > end) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == crushinatorHoming) {
			if (stateFrame == 1) {
				// With hp at 0.1, the first onAttack call takes it below 0, and the hp check below
				// then removes the shot.
				hp = 0.1f;
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				walkSpeed = 0.22f + 0.08f * GameUI.aiBulletSpeedRatio;
			}
			
			// On every fifth frame (1, 6, 11, ...) the shot retargets if it has no target. Before
			// frame 100 it also turns part of the way toward the target, with t = 0.1 + 0.04 ×
			// ratio, doubled on the steering frames from 16 to 36.
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame < 100) {
					
					float t = 0.1f + GameUI.aiBulletSpeedRatio * 0.04f;
					if (stateFrame > 15 && stateFrame < 40) {
						t *= 2;
					}
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			} 
			if (stateFrame % 4 == 1) {
				GameObject go = Instantiate(MapManager.GetInstance().fxList[1],pos,transform.rotation) as GameObject;
				go.transform.eulerAngles = new Vector3(0,0,Common.Rnd(360));
			}
			
			// Speed drops 3% per frame for frames 11 to 29. After frame 30 it creeps up 0.005 per
			// frame until it reaches 0.25 + 0.15 × ratio. Removal uses a box 15 units wider than
			// the camera range.
			if (stateFrame > 10 && stateFrame < 30) {
				walkSpeed *= 0.97f;
			}
			if (stateFrame > 30 && walkSpeed < 0.25f + 0.15f * GameUI.aiBulletSpeedRatio) {
				walkSpeed += 0.005f;
			}
			
			vel = transform.forward * walkSpeed;
			
			if (targetObj) {
				// Matching the target's depth keeps the homing path in the target's plane.
				pos.z = targetObj.pos.z;
			}
			transform.position = pos += vel;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + 15 ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 15) {
				MapManager.removeObject(this);
				return;
			} 
			
			if (attackFrame > 0 || colFrame == Common.FrameCount() || hp <= 0) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == blackBirdHoming || weaponType == invidiousHoming) {
			// This uses the same homing scheme as crushinatorHoming, with three differences.
			// Steering starts only after frame 5, with t = 0.07 + 0.07 × ratio. Speed is fixed
			// after frame 1, and movement also carries the scroll velocity.
			if (stateFrame == 1) {
				hp = 0.1f;
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				walkSpeed = 0.1f + 0.1f * GameUI.aiBulletSpeedRatio;
				
				if (weaponType == invidiousHoming) {
					walkSpeed = 0.08f + 0.08f * GameUI.aiBulletSpeedRatio;
				}
			}
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame > 5 && stateFrame < 100) {
					
					float t = 0.07f + GameUI.aiBulletSpeedRatio * 0.07f;
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			} 
			
			vel = transform.forward * walkSpeed;
			
			if (targetObj) {
				pos.z = targetObj.pos.z;
			}
			transform.position = pos += (vel + MapManager.scrollVel);
			
			// removeRangeX widens both axes of the removal box for these shots.
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + removeRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + removeRangeX) {
				MapManager.removeObject(this);
				return;
			} 
			
			if (attackFrame > 0 || colFrame == Common.FrameCount() || hp <= 0) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == maliceHoming) {
			if (stateFrame == 1) {
				hp = 0.1f;
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				// Speed starts at 0.2 and gains 0.0015 per frame up to 0.4 × ratio. Steering
				// strength is 0.2 + 0.1 × walkSpeed, so a faster shot turns slightly harder (0.22
				// at speed 0.2).
				walkSpeed = 0.2f;
			}
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame > 5 && stateFrame < 100) {
					
					float t = 0.2f + walkSpeed * 0.1f;
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			} 
			
			if (walkSpeed < 0.4f * GameUI.aiBulletSpeedRatio) {
				walkSpeed += 0.0015f;
			}
			
			vel = transform.forward * walkSpeed;
			
			if (targetObj) {
				pos.z = targetObj.pos.z;
			}
			transform.position = pos += vel;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + removeRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + removeRangeX) {
				MapManager.removeObject(this);
				return;
			} 
			
			if (attackFrame > 0 || colFrame == Common.FrameCount() || hp <= 0) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == halcyonBall) {
			if (stateFrame == 1) {
				// A slow homing ball. Speed starts at 0.07 + 0.05 × ratio and rises 0.003 per
				// frame after frame 5, up to 0.1 + 0.13 × ratio. Its sprite spins 10 degrees a
				// frame, and it ends only on a crash or by leaving the box.
				hp = 0.1f;
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				walkSpeed = 0.07f + 0.05f * GameUI.aiBulletSpeedRatio;
			}
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame > 5 && stateFrame < 100) {
					
					float t = 0.06f + GameUI.aiBulletSpeedRatio * 0.04f;
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			} 
			
			if (stateFrame > 5 && walkSpeed < 0.1f + 0.13f * GameUI.aiBulletSpeedRatio) {
				walkSpeed += 0.003f;
			}
			
			objLink[0].transform.eulerAngles = new Vector3(0, 0, stateFrame * 10);
			
			vel = transform.forward * walkSpeed;
			
			if (targetObj) {
				pos.z = targetObj.pos.z;
			}
			transform.position = pos += vel;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + removeRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + removeRangeX) {
				MapManager.removeObject(this);
				return;
			} 
			
			if (crashFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == fxCharge || weaponType == fxCharge2) {
			// A charge effect that sits 3 units in front of objParent. With no parent it simply
			// waits; a parent with hp 0 or less removes it.
			targetObj = objParent;
			
			if (!targetObj) {
				return;
			}
			
			if (targetObj.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			euler = targetObj.transform.eulerAngles;
			euler.z = 0;
			transform.eulerAngles = euler;
			
			transform.position = targetObj.transform.position + targetObj.transform.forward * 3 + MapManager.scrollVel;
			
			Transform ball = transform.Find("ball");
			ball.eulerAngles = new Vector3(0,0, stateFrame * 5);
			
			// The ball grows 0.05 per frame up to 3 (reached at frame 40), while the spark shrinks
			// from 5 to 0 (at frame 100). The two spin in opposite directions.
			float ballScale = 1 + stateFrame * 0.05f;
			if (ballScale > 3) {
				ballScale = 3;
			}
			ball.localScale = Vector3.one * ballScale;
			
			Transform spark = transform.Find("spark");
			spark.eulerAngles = new Vector3(0,0, stateFrame * -5);
			
			float sparkScale = 5 - stateFrame * 0.05f;
			if (sparkScale < 0) {
				sparkScale = 0;
			}
			spark.localScale = Vector3.one * sparkScale;
		} else if (weaponType == weaponCharge || weaponType == weaponCharge2 || weaponType == weaponChargeSmall) {
			// Charge damage before both multipliers is 6 for weaponChargeSmall, 10 for
			// weaponCharge and 18 for weaponCharge2. hp is then set equal to damage, so onAttack
			// uses it up and the shot passes through targets until it has dealt that much.
			if (stateFrame == 1) {
				transform.LookAt(pos + transform.forward, Vector3.up);
				
				damage = baseDamage = 6;
				if (weaponType == weaponCharge) {
					damage = baseDamage = 10;
				}
				if (weaponType == weaponCharge2) {
					damage = baseDamage = 18;
				}

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
				
				hp = damage;
			}
			
			// invFrame is kept 10 frames ahead on every frame of the shot's life.
			invFrame = Common.FrameCount() + 10;
			
			vel = MapManager.scrollVel + transform.forward * 1.2f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (hp <= 0 || crashFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == shieldPaul) {
			targetObj = objParent;
			
			if (!targetObj || targetObj.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			targetObj.objPet[2] = this;
			
			euler = targetObj.transform.eulerAngles;
			euler.z = 0;
			transform.eulerAngles = euler;
			
			// Damage and teamID are reset every frame, so values written from outside last only
			// until the next FixedUpdate.
			damage = baseDamage = 1.2f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);
			
			teamID = 1;
			
			transform.position = targetObj.transform.position + targetObj.transform.forward * 4;
			
			// The y scale is set to 0.9 plus a random amount and negated for the first 3 of every
			// 6 frames, which mirrors the sprite. areaattack is switched off and back on every 6th
			// frame.
			Vector3 flicker = transform.localScale;
			flicker.y = 0.9f + Common.Rnd(0.2f);
			if (stateFrame % 6 < 3) {
				flicker.y *= -1;
			}
			transform.localScale = flicker;
			
			if (stateFrame % 6 == 0) {
				transform.Find("areaattack").gameObject.SetActive(false);
				transform.Find("areaattack").gameObject.SetActive(true);
			}
		} else if (weaponType == shieldTed) {
			// Same as shieldPaul, except it sits 4 units behind objParent.
			targetObj = objParent;
			
			if (!targetObj || targetObj.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			targetObj.objPet[2] = this;
			
			euler = targetObj.transform.eulerAngles;
			euler.z = 0;
			transform.eulerAngles = euler;
			
			damage = baseDamage = 1.2f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);
			
			teamID = 1;
			
			transform.position = targetObj.transform.position + targetObj.transform.forward * -4;
			
			Vector3 flicker = transform.localScale;
			flicker.y = 0.9f + Common.Rnd(0.2f);
			if (stateFrame % 6 < 3) {
				flicker.y *= -1;
			}
			transform.localScale = flicker;
			
			if (stateFrame % 6 == 0) {
				transform.Find("areaattack").gameObject.SetActive(false);
				transform.Find("areaattack").gameObject.SetActive(true);
			}
		} else if (weaponType >= petFree && weaponType <= petFree + 9) {
			// A pet with no targetObj waits and is removed after 60 frames. A target with hp 0 or
			// less removes the pet at once.
			if (!targetObj) {
				if (stateFrame > 60) {
					MapManager.removeObject(this);
				}
				
				return;
			}
			
			if (targetObj.hp <= 0) {
				MapManager.removeObject(this);
				return;
			}
			
			// Pets write themselves into the target's objPet[0] and reset damage to 1.5 and teamID
			// to 1 every frame.
			targetObj.objPet[0] = this;
			
			transform.eulerAngles = new Vector3(targetObj.transform.eulerAngles.x,targetObj.transform.eulerAngles.y,0);
			
			damage = baseDamage = 1.5f;
			
			
			teamID = 1;
			
			if (weaponType != petTrail) {
				if (petSlotID == 0) {
					targetPos = targetObj.pos + Vector3.up * 4;
				} else {
					targetPos = targetObj.pos + Vector3.up * -4;
				}
				
				// Each frame closes 30% of the gap to the hover point, so 5 frames after a sudden
				// jump about 0.7^5 ≈ 17% of the gap remains. petTrail skips this, and petSpinning
				// overwrites the result below.
				pos += (targetPos - pos) * 0.3f;
				
				transform.position = pos;
			}
			
			if (weaponType == petFree) {
				
				// Fire windows run on 30-frame cycles. stateFrame % 30 < 12 together with % 6 == 1
				// allows frames 1 and 7 of each cycle, two shots. The pet sets each shot's damage
				// to 0.9 right after spawning it.
				if (stateFrame % 30 < 12 && stateFrame % 6 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos, petFreeShot);
					w.damage = 0.9f;
				}
			}
			
			if (weaponType == petLaser) {
				
				if (stateFrame % 30 < 12 && stateFrame % 6 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos, petLaserShot);
					w.damage = 0.9f;
				}
			}
			
			if (weaponType == petBomb) {
				
				if (stateFrame % 30 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos, petBombShot);
					w.damage = 0.9f;
				}
			}
			
			if (weaponType == petHoming) {
				
				if (stateFrame % 60 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos, petHomingShot);
					w.damage = 0.9f;
				}
			}
			
			if (weaponType == petRegen) {
				
				// The regen pet plays an effect at frames 1 and 10 of each 180-frame cycle and
				// restores 3 hp on frame 1, capped at maxHP.
				if (stateFrame % 180 == 1 || stateFrame % 180 == 10) {
					Instantiate(MapManager.GetInstance().fxList[3],pos, Quaternion.identity);
				}
				
				if (stateFrame % 180 == 1) {
					targetObj.hp += 3;
					
					if (targetObj.hp > targetObj.maxHP) {
						targetObj.hp = targetObj.maxHP;
					}
				}
			}
			
			if (weaponType == petSpinning) {
				
				// The orbit angle comes from the global frame count, not stateFrame, so every
				// spinning pet shares one phase. Slot 1 sits π away, on the opposite side of an
				// ellipse with radius 6 across and 5.5 up. Shots fire on frames 1, 7 and 13 of
				// each 30.
				angle = Common.FrameCount() * 0.15f;
				angle += petSlotID * Mathf.PI;
				
				pos = targetObj.pos;
				
				pos.x += Mathf.Sin(angle) * 6;
				pos.y += Mathf.Cos(angle) * 5.5f;
				
				transform.position = pos;
				
				
				if (stateFrame % 30 < 18 && stateFrame % 6 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos, petSpinningShot);
					w.damage = 0.9f;
				}
			}
			
			if (weaponType == petTrail) {
				
				// Four shots per 30-frame cycle, on frames 1, 6, 11 and 16.
				if (stateFrame % 30 < 18 && stateFrame % 5 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos + transform.forward, petTrailShot);
					w.damage = 0.9f;
				}
				
				// The trail stores 20 target positions relative to targetCamPos, so camera
				// scrolling does not shift them; index 19 is the newest. On first use it is filled
				// with the current position. A new point is pushed, dropping the oldest, only when
				// the target moves more than 0.3 from the newest. Slot 1 reads the older index 2
				// and lags farther behind than slot 0 at index 11.
				if (trailList.Count < 1) {
					for (int i = 0; i < 20; i++) {
						trailList.Add (targetObj.pos - MapManager.targetCamPos);
					}
				}
				
				Vector3 prevPos = (Vector3)trailList[19] + MapManager.targetCamPos;
				
				if (Common.getDist3(targetObj.pos,prevPos) > 0.3f) {
					trailList.Add (targetObj.pos - MapManager.targetCamPos);
					trailList.RemoveAt(0);
				}
				
				int listID = 11 - petSlotID * 9;
				
				Vector3 v = (Vector3)trailList[listID] + MapManager.targetCamPos;
				
				transform.position = pos = v;
			}
			
			if (weaponType == petRapid) {
				
				// The rapid pet fires on frames 1, 5, 9, 13, 17 and 21 of every 30, six shots per
				// cycle.
				if (stateFrame % 30 < 22 && stateFrame % 4 == 1) {
					GameObj w = MapManager.spawnWeapon(this, pos + transform.forward, petRapidShot);
					w.damage = 0.9f;
				}
			}
		} else if (weaponType == petFreeShot) {
			// Speed 0.8 and a 10-frame life, so the shot covers about 8 units relative to the
			// scroll.
			vel = MapManager.scrollVel + transform.forward * 0.8f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			
			if (stateFrame > 10 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == petLaserShot) {
			vel = MapManager.scrollVel + transform.forward * 1.2f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == petBombShot) {
			// Same arc as weaponBomb. Its damage of 7 × baseDamage is set here on frame 1, after
			// the pet's spawn code has run, so it replaces the 0.9 the pet wrote.
			if (stateFrame == 1) {
				
				vel = transform.forward * 0.08f;
				vel.y = -0.05f;
				grav.y = -0.012f;
				
				vel += MapManager.scrollVel;
				
				damage = baseDamage * 7f;
			}
			
			Vector3 t = transform.forward + Vector3.down;
			Vector3 f = transform.forward;
			transform.LookAt(pos + Vector3.Lerp(f,t,0.02f));
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == messengerHoming) {
			// The shot targets the enemy closest to a point 5 units ahead. Its speed starts at 0.1
			// × Param_BulletSpeed and gains 0.007 per frame up to 0.8.
			if (stateFrame == 1) {
				hp = 1;
				
				targetObj = MapManager.getClosestEnemy(this,pos + transform.forward * 5);
				
				endFrame = 120;
				
				walkSpeed = 0.1f;
				
				damage = baseDamage * 2;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
			}
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this,pos + transform.forward * 5);
				}
				if (targetObj != null && stateFrame < 100) {
					
					// Turn strength is 0.15 + 0.015 × stateFrame, capped at 0.35. It is 0.165 on
					// frame 1 and 0.315 on frame 11, and it is capped from the frame-16 steer on.
					float t = 0.15f + stateFrame * 0.015f;
                    if (t > 0.35f)
                    {
                        t = 0.35f;
                    }
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			} 
			
			if (stateFrame % 4 == 1) {
				GameObject go = Instantiate(MapManager.GetInstance().fxList[4],pos,transform.rotation) as GameObject;
				go.transform.eulerAngles = new Vector3(0,0,Common.Rnd(360));
			}
			
			if (walkSpeed < 0.8f) {
				walkSpeed += 0.007f;
			}
			
			vel = transform.forward * walkSpeed;

			transform.position = pos += vel;
			
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + 10 ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 10) {
				MapManager.removeObject(this);
				return;
			} 
			
			if (attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == petHomingShot) {
			// Works like messengerHoming, but it targets from its own position. Its frame-1 damage
			// of 3 × baseDamage replaces the 0.9 the pet set.
			if (stateFrame == 1) {
				hp = 1;
				
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				walkSpeed = 0.1f;
				
				damage = baseDamage * 3;
			}
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame < 100) {
					
					// Turn strength 0.18 + 0.02 × stateFrame reaches its 0.5 cap exactly at the
					// frame-16 steer.
					float t = 0.18f + stateFrame * 0.02f;
					if (t > 0.5f) {
						t = 0.5f;
					}
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			}
			
			if (stateFrame % 4 == 1) {
				GameObject go = Instantiate(MapManager.GetInstance().fxList[1],pos,transform.rotation) as GameObject;
				go.transform.eulerAngles = new Vector3(0,0,Common.Rnd(360));
			}
			
			if (walkSpeed < 0.8f) {
				walkSpeed += 0.007f;
			}
			
			vel = transform.forward * walkSpeed;
			
			transform.position = pos += vel;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX + 10 ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY + 10) {
				MapManager.removeObject(this);
				return;
			}
			
			if (attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == petSpinningShot || weaponType == petTrailShot) {
			// Spinning and trail pet shots fly at 1.2 for 30 frames; rapid shots below use 1.4.
			vel = MapManager.scrollVel + transform.forward * 1.2f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == petRapidShot) {
			vel = MapManager.scrollVel + transform.forward * 1.4f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == messengerFlameSpawner) {
			// With no live parent the spawner waits without removing itself. It sits 2 units ahead
			// of and 0.3 below the parent and aims 25 units ahead. On odd frames during the first
			// 50 of every 60 it emits a messengerFlame, 25 per cycle, for 360 + 30 × weaponLV
			// frames.
			targetObj = objParent;
			
			if (!targetObj || targetObj.hp <= 0) {
				return;
			}

            // set damage multiplier
            damage = baseDamage = 1f;
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // set weapon damage multiplier
            damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);

            teamID = 1;
				
			transform.position = targetObj.transform.position + targetObj.transform.forward * 2 + Vector3.down * 0.3f;
			transform.LookAt(targetObj.pos + targetObj.transform.forward * 25);
			
			if (stateFrame % 2 == 1 && stateFrame % 60 < 50) {
				GameObj w = MapManager.spawnWeapon(this, pos + transform.forward * 2, messengerFlame);
				w.transform.localScale = Vector3.one * (1 + weaponLV * 0.08f);
			}
			
			float end = 360 + weaponLV * 30;
			
			if (stateFrame >= end) {
				MapManager.removeObject(this);
				return;
			}
		} else if (weaponType == messengerFlame) {
			
			// Frame 1 throws the flame forward at 1.1 with a downward part of 0.2 × (1 + 0.1 ×
			// weaponLV). It adds random jitter to velocity and position and sets damage to 0.6 +
			// 0.06 × weaponLV before both multipliers.
			if (stateFrame == 1) {
				vel = transform.forward * 1.1f + Vector3.down * 0.2f * (1 + weaponLV * 0.1f);
				vel.x += -0.1f + Common.Rnd(0.2f);
				vel.y += -0.1f + Common.Rnd(0.2f);
				
				
				vel += MapManager.scrollVel;
				
				pos.x += -1 + Common.Rnd(2);
				pos.y += -1 + Common.Rnd(2);
				pos.z += -1 + Common.Rnd(2);
				
				transform.position = pos;
				
				transform.localScale *= 0.8f + Common.Rnd(0.4f);
				
				isSpecialWeapon = true;
                damage = baseDamage = 0.6f + weaponLV * 0.06f;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
			}
			
			// Each frame the flame grows 3% and slows 3%. Over about 30 frames that comes to
			// roughly 2.4 times the size at 0.4 of the speed. rndID offsets the sprite spin so
			// flames do not turn in unison.
			transform.localScale *= 1.03f;
			
			vel *= 0.97f;
			
			objLink[0].transform.eulerAngles = Vector3.forward * (stateFrame + rndID) * 3;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponPlasma) {
			// The spawner sits 1 unit ahead of and 2 above the parent. It fires one
			// weaponPlasmaShot on frames 1, 5, ..., 49 of every 60 (13 per cycle) for 100 + 10 ×
			// weaponLV frames.
			targetObj = objParent;
			
			if (!targetObj || targetObj.hp <= 0) {
				return;
			}

            // set damage multiplier
            damage = baseDamage = 1f;
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            teamID = 1;
				
			transform.position = targetObj.transform.position + targetObj.transform.forward * 1 + Vector3.up * 2;
			transform.LookAt(targetObj.pos + targetObj.transform.forward * 25);
			
			if (stateFrame % 4 == 1 && stateFrame % 60 < 50) {
				GameObj w = MapManager.spawnWeapon(this, pos + transform.forward * 2, weaponPlasmaShot);
				w.transform.localScale *= 0.8f + weaponLV * 0.08f;
			}
			
			float end = 100 + weaponLV * 10;
			
			if (stateFrame >= end) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponPlasmaShot) {
			vel = MapManager.scrollVel + transform.forward * 1.2f;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponDiagonal) {
			// Every third frame the spawner fires one shot aimed along forward + up, which is 45
			// degrees upward when forward is level. It runs for 360 + 30 × weaponLV frames.
			targetObj = objParent;
			
			if (!targetObj || targetObj.hp <= 0) {
				return;
			}
			
			isSpecialWeapon = true;
			damage = baseDamage = 1.2f + weaponLV * 0.1f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // set weapon damage multiplier
            damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
			
			teamID = 1;
			
			transform.position = targetObj.transform.position + targetObj.transform.forward + Vector3.up * 2;
			
			if (stateFrame % 3 == 1) {
				GameObj w = MapManager.spawnWeapon(this, pos, weaponDiagonalShot);
				w.transform.LookAt(w.transform.position + transform.forward + Vector3.up);
				w.transform.localScale *= 0.9f + weaponLV * 0.1f;
			}
			
			float end = 360 + weaponLV * 30;
			
			if (stateFrame >= end) {
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponDiagonalShot) {
			// Speed is recomputed every frame as 1 × Param_BulletSpeed, so the shot holds a
			// constant speed for its 30 frames.
			walkSpeed = 1f;
			walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == jonathanTurretShot) {
			// Damage, 1 + 0.1 × weaponLV with Param_Attack, is recomputed every frame. The shot
			// flies at the same constant speed as the diagonal shot.
			damage = baseDamage = 1f + weaponLV * 0.1f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);
			
			walkSpeed = 1f;
			walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame > 30 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponSurfer) {
			if (stateFrame == 1) {
				// Frame 1 launches the surfer downward at 0.3 along with the scroll and sets its
				// forward thrust to 0.03 × Param_BulletSpeed.
				vel = MapManager.scrollVel + Vector3.down * 0.3f;
				
				damage = baseDamage * 3f * transform.localScale.y;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);
				
				walkSpeed = 0.03f;
				walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
			}
			
			// Thrust is added each frame and the whole velocity is then damped 2%, so the thrust
			// part levels off near 49 × walkSpeed, about 1.47 for 0.03. With no ground nearby,
			// vel.y loses 0.1 per frame until it is at or below -0.5.
			vel += transform.forward * walkSpeed;
			
			float wallDist = Common.getWallDist(pos, Vector3.down);
			
			vel *= 0.98f;
			
			if (vel.y > -0.5f) {
				vel.y -= 0.1f;
			}
			
			// hover over the ground below
			if (wallDist < 5) {
				// Within 5 units of ground, vertical speed acts as a spring toward a 3-unit
				// height. At 4 units it gives 0.3 downward relative to the scroll; at 2 units, 0.3
				// upward.
				vel.y = MapManager.scrollVel.y - (wallDist - 3) * 0.3f;
			}
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponRear) {
			damage = baseDamage * 1f;

            // set damage multiplier
            damage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_Attack);
			
			// Speed is 1.2 × Param_BulletSpeed and life is 11 frames. The death effect appears
			// only when GameUI.qualityLevel is above 0.
			walkSpeed = 1.2f;
			walkSpeed *= DataManager.GetParamScale(TypeManager.paramType.Param_BulletSpeed);
			
			vel = MapManager.scrollVel + transform.forward * walkSpeed;
			
			if (Mathf.Abs(pos.x - MapManager.targetCamPos.x) > MapManager.camRangeX ||
				Mathf.Abs(pos.y - MapManager.targetCamPos.y) > MapManager.camRangeY) {
				MapManager.removeObject(this);
				return;
			}
			
			if (stateFrame > 11 || attackFrame > 0 || colFrame == Common.FrameCount()) {
				if (objDie && GameUI.qualityLevel > 0) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponHoming) {
			// This launcher does all its work in one call, which ends by removing it. On frame 1
			// it gives the player 30 frames of invFrame. It also clears weapons not on team 1 from
			// weaponList and fires weaponLV + 3 homing shots.
			if (stateFrame == 1) {
				Player p = Player.GetMyPlayer();
				if (p) {
					p.invFrame = Common.FrameCount() + 30;
				}
			}
			
			// clear enemy bullets
			for (int i = weaponList.Count - 1; i >= 0; i--) {
				Weapon w = (Weapon)weaponList[i];
				
				if (w.teamID != 1) {
					Instantiate(MapManager.GetInstance().fxList[2],transform.position, Quaternion.identity);
					MapManager.removeObject(w);
				}
			}
			
			int count = 4 + (weaponLV - 1);
			
			// Shots fan out 45 degrees apart, starting 120 degrees past the launcher's heading,
			// measured as Atan2(forward.x, forward.y) in degrees. For forward along +x that
			// heading is 90, so level 1 fires at 210, 255, 300 and 345.
			angle = Mathf.Atan2(transform.forward.x, transform.forward.y);
			float a = angle * 180 / Mathf.PI;
			a += 120;
			
			for (int i = 0; i < count; i++) {
				GameObj go = MapManager.spawnWeapon(this, pos + MapManager.scrollVel, weaponHomingShot);
				
				go.transform.eulerAngles = new Vector3(a, 90, 0);
				go.euler = new Vector3(a, 90, 0);
				
				a += 45;
			}
			
			MapManager.removeObject(this);
		} else if (weaponType == weaponHomingShot) {
			if (stateFrame == 1) {
				// hp is set equal to damage, so onAttack uses it up as damage is dealt. The shot
				// ends when hp reaches 0 or after 300 frames, with no off-screen check.
				isRecyclable = true;
				
				targetObj = MapManager.getClosestEnemy(this);
				
				endFrame = 120;
				
				walkSpeed = 0.2f;
				
				damage = baseDamage * 4f - weaponLV * 0.25f;

                // set damage multiplier
                damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

                // set weapon damage multiplier
                damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
				
				hp = damage;
			}
			
			invFrame = Common.FrameCount() + 2;
			
			if (stateFrame % 5 == 1) {
				if (targetObj == null) {
					targetObj = MapManager.getClosestEnemy(this);
				}
				if (targetObj != null && stateFrame < 100) {
					
					// Turn strength is 0.1 + 0.02 × stateFrame and reaches its 0.5 cap at frame
					// 20. Speed rises 0.01 per frame from 0.2 up to 0.9.
					float t = 0.1f + stateFrame * 0.02f;
					if (t > 0.5f) {
						t = 0.5f;
					}
					
					Vector3 v = Vector3.Normalize(targetObj.pos - pos);
					transform.LookAt(pos + Vector3.Lerp(transform.forward,v,t));
				}
			}
			
			if (stateFrame % 4 == 1) {
				GameObject go = Instantiate(MapManager.GetInstance().fxList[1],pos,transform.rotation) as GameObject;
				go.transform.eulerAngles = new Vector3(0,0,Common.Rnd(360));
			}
			
			if (walkSpeed < 0.9f) {
				walkSpeed += 0.01f;
			}
			
			vel = transform.forward * walkSpeed;
			
			transform.position = pos += vel;
			
			if (hp <= 0 || stateFrame > 300) {
				if (objDie) {
					GameObject soj = (GameObject)Instantiate(objDie,transform.position,transform.rotation);
					
					soj.transform.LookAt(MyCamera.getInstance().transform.position);
					soj.transform.position += soj.transform.forward;
				}
				
				MapManager.removeObject(this);
			}
		} else if (weaponType == weaponRing || weaponType == weaponRingClone) {
			if (stateFrame == 1) {
				isSpecialWeapon = true;

				// Only the original ring does the frame-1 work. Its owner gets 30 frames of
				// invFrame, and weapons not on team 1 within 12 units are removed in a forward
				// loop with RemoveAt and i--. A second ring is spawned and retyped so it skips
				// this block, and the original then adds π to its own angle.
				if (weaponType == weaponRing) {
					GameObj w = objParent;
					if (w) {
						w.invFrame = Common.FrameCount() + 30;
					}
					
					for (int i = 0; i < weaponList.Count; i++) {
						Weapon w2 = (Weapon)weaponList[i];
						
						if (w2.teamID != 1 && Common.getDist3(w2.pos,pos) < 12) {
							Instantiate(MapManager.GetInstance().fxList[2],transform.position, Quaternion.identity);
							MapManager.removeObject(w2);
							weaponList.RemoveAt(i);
							i--;
						}
					}
					
					
					GameObj go = MapManager.spawnWeapon(objParent, pos, weaponRing);
					go.weaponType = weaponRingClone;
					angle += Mathf.PI;
				}
			}
			
			damage = baseDamage = 1.3f;

            // set damage multiplier
            damage = baseDamage *= DataManager.GetParamScale(TypeManager.paramType.Param_Attack);

            // set weapon damage multiplier
            damage = baseDamage = baseDamage * DataManager.GetParamScale(TypeManager.paramType.Param_WeaponDamage);
			
			targetObj = objParent;
			
			if (!targetObj) {
				return;
			}
			
			// Orbit radius r and scale s grow for 10 frames to 10 and 1.6, then hold until life =
			// 30 + 5 × weaponLV. After that they shrink 0.4 and 0.03 per frame until removal about
			// 20 frames later, near 2 and 1.0. Both are then scaled by level: at weaponLV 5 the
			// factors are 1.0 and 1.1, so the ring circles at radius 10 with scale 1.76.
			float r = 2 + stateFrame * 0.8f;
			float s = 1 + stateFrame * 0.06f;
			
			float life = 30 + weaponLV * 5;
			
			
			if (stateFrame > 10) {
				r = 10;
				s = 1.6f;
			}
			if (stateFrame > life) {
				r = 10 - (stateFrame - life) * 0.4f;
				s = 1.6f - (stateFrame - life) * 0.03f;
			}
			
			r *= 0.6f + weaponLV * 0.08f;
			s *= 0.7f + weaponLV * 0.08f;
			
			transform.localScale = Vector3.one * s;
			
			// angle grows 0.5 radian per frame, one lap about every 12.6 frames. The position is
			// set around the parent and shifted by the scroll velocity, and the pitch follows the
			// angle in degrees.
			angle += 0.5f;
			pos.x = targetObj.pos.x + Mathf.Sin(angle) * r;
			pos.y = targetObj.pos.y + Mathf.Cos(angle) * r;

            pos += MapManager.scrollVel;
			
			transform.position = pos;
			euler.y = 90;
			euler.x = angle * 180 / Mathf.PI;
			euler.z = 0;
			transform.eulerAngles = euler;
			
			if (stateFrame > life + 20) {
				MapManager.removeObject(this);
			}
		}
	}
	
	/// <summary>
	/// The BoxCollider is disabled at frame 6, so only the first few frames of the effect can
	/// register a hit.
	/// </summary>
	void doFXBallHit() {
		if (stateFrame == 6) {
			GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// Every 120 frames the turret retargets and snaps its "turret" child's yaw to the nearest 45
	/// degrees of Atan2(dx, dz). For example, 1.0 radian / (π/4) ≈ 1.27 rounds to 1, giving 45
	/// degrees. Damage is 7 plus GameUI.weaponLevel[9].
	/// </summary>
	void doTurret() {
		teamID = 1;
		
		baseDamage = 7 + GameUI.weaponLevel[9];

		vel.y = -1f;
		
		if (stateFrame % 120 == 1) {
			targetObj = MapManager.getClosestEnemy(this);
			
			GameObject g = transform.Find("turret").gameObject;
			
			float a = Mathf.Atan2(targetObj.pos.x - pos.x,targetObj.pos.z - pos.z);
			float stepSize = Mathf.PI * 0.25f;
			a = Mathf.RoundToInt(a / stepSize) * stepSize;
			
			g.transform.eulerAngles = new Vector3(0,a * 180 / Mathf.PI,0);
		}
		
		// Two shots per cycle, on frames 15 and 25, fired from 1.3 units up and 1.5 units ahead of
		// the turret, each given the turret's team and damage.
		if (stateFrame % 120 == 15 || stateFrame % 120 == 25) {
			GameObject g = transform.Find("turret").gameObject;
			
			Vector3 p = pos + Vector3.up * 1.3f + g.transform.forward * 1.5f;
			
			GameObject go = Instantiate(objSpawn[0],p,g.transform.rotation) as GameObject;
			GameObj wp = go.GetComponent<GameObj>();
			wp.teamID = teamID;
			wp.fallDamage = 100; // just to be safe
			wp.damage = baseDamage;
		}
	}
	
	/// <summary>
	/// The shield follows objParent one unit back and up at the same scale and keeps objParent's
	/// invFrame 20 frames ahead. It lasts 720 + 90 × GameUI.weaponLevel[8] frames, which is 900 at
	/// level 2.
	/// </summary>
	void doShieldFX() {
		if (!objParent || objParent.hp <= 0) {
			MapManager.removeObject(this);
			MapManager.removeObject(this);
			return;
		}
		
		transform.position = objParent.pos + Vector3.back + Vector3.up;
		transform.localScale = objParent.transform.localScale;
		
		objParent.invFrame = Common.FrameCount() + 20;
		
		float end = 720 + GameUI.weaponLevel[8] * 90;
		if (stateFrame > end) {
			MapManager.removeObject(this);
		}
	}
	
	
	
	/// <summary>
	/// Each physics step advances stateFrame, runs doWeapon, then applies vel to the transform
	/// unless isSpecialMove is set. Gravity and damping come after the move, so a velocity set on
	/// frame 1 is used unchanged for that frame's move. A stateFrame below 0 skips doWeapon and
	/// movement, which delays the weapon.
	/// </summary>
	void FixedUpdate () {
		
		stateFrame++;
		if (stateFrame > 0) {
			doWeapon();
			if (!isSpecialMove) {
				transform.position += vel;
			}
		}
        
        // pos is resynced from the transform after any movement, so doWeapon's next call starts
        // from the real position even when a branch moved the transform itself.
        pos = transform.position;
        vel.y += grav.y;
        vel.x *= velDamp.x;
        vel.y *= velDamp.y;
        vel.z *= velDamp.z;
	}
}
