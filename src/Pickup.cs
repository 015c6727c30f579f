/*
 * Pickup item behaviour. Start destroys items already behind the camera and, in multiplayer,
 * removes some power-ups and hearts at random; it then pins the rest to the camera depth and
 * registers static items in MapManager under an ID built from their position. Each fixed step
 * moves the item according to its state, then pulls it toward the local player, or the controlled
 * robot, when it is within range. A touch applies the effect chosen by the object's name suffix
 * and then removes the item or changes its state. isTrigger keeps OnTriggerStay from applying a
 * handled touch again.
 */
using UnityEngine;
using System.Collections;

public class Pickup : GameObj {
    public const float suckRange_base = 6;
    public bool respawn_ReviveFlag = false;

    /// <summary>
    /// Set once a touch has been handled; OnTriggerStay retries OnTriggerEnter only while this is
    /// false.
    /// </summary>
    bool isTrigger;

    /// <summary>
    /// Pull distance toward the player, multiplied by the camera bound's y scale when used; Start
    /// replaces it with the DataManager value, and zero or less turns the pull off.
    /// </summary>
    float suckRange = suckRange_base;

    /// <summary>
    /// State codes stored in GameObj.state; any other value runs the idle bobbing branch in
    /// FixedUpdate.
    /// </summary>
    public static int ST_POWUP = 2001;
    public static int ST_RESPAWN = 2002;
    public static int ST_BOSSCOIN = 2003;
    public static int ST_REMOVE = 2004;
    public static int ST_CLEAR = 2005;
    /// <summary>
    /// When false, FixedUpdate skips the pull toward players and OnTriggerEnter ignores every
    /// touch.
    /// </summary>
    public bool canTrigger = true;

    public void Start() {
		isTrigger = false;
		suckRange = DataManager.GetParamPickupRangeScale();
		// Random starting phase, so neighbouring items bob out of step with each other.
		angle = Common.Rnd(6);
		// Items more than 5 units left of the camera target are destroyed before base.Start, so
		// they are never registered.
		if(transform.position.x < MapManager.targetCamPos.x-5) {
			Destroy(gameObject);
			return;
		}
        
        base.Start();
        
        // In multiplayer each power-up, and each heart below, is removed when RndReal(100) falls
        // under 20.
        if(name.EndsWith("powup") && GameUI.isMulti && Common.RndReal(100) < 20) {
            Destroy(gameObject);
            return;
        }
        if(name.EndsWith("heart") && GameUI.isMulti && Common.RndReal(100) < 20) {
            Destroy(gameObject);
            return;
        }
        Player p = Player.GetMyPlayer();
        // FixedUpdate sets the position directly every step, so rotation is reset and gravity is
        // turned off.
        transform.eulerAngles = Vector3.zero;
        GetComponent<Rigidbody>().useGravity = false;
        if(GameUI.camBound) {
            // Puts the item on the camera bound's z plane, the same depth that respawn markers
            // keep in FixedUpdate.
            pos = transform.position;
            pos.z = GameUI.camBound.transform.position.z;
            transform.position = pos;
        }
        if(name.EndsWith("powup")) spin.x = -3;
        if(name.StartsWith("itemcoin")) {
            // Because coins get the shared objectID "coin", the position-ID registration below
            // skips them, since it needs an empty objectID.
            isRecyclable = true;
            // Coin scale is multiplied once by the camera bound's y scale, when one is present.
            objectID = "coin";
            if(GameUI.camBound) {
                transform.localScale *= GameUI.camBound.transform.localScale.y;
            }
        }
        // Taken after any coin scaling; FixedUpdate pulses the scale around this value.
        startScale = transform.localScale;
        if(name.EndsWith("respawn")) state = ST_RESPAWN;
        // Example: at (12.34, 3.06), px is 12.3 and py is 3.1, so objectID becomes "p12.3_3.1" and
        // rndID is round(15.4) = 15.
        if(!isSpawn && objectID == string.Empty) {
            float px = Mathf.RoundToInt(transform.position.x*10)/10f;
            float py = Mathf.RoundToInt(transform.position.y*10)/10f;
            rndID = Mathf.RoundToInt(px + py);
            objectID = "p"+px+"_"+py;
            MapManager.addObjectID(objectID, this);
        }
    }

    /// <summary>
    /// Removes the dead player's old object found by targetID. For the local player it spawns a
    /// fresh player at the camera target with 60 frames of invulnerability. If the target is
    /// instead the controlled robot, the robot is moved there. Either way the spawn-frame counter
    /// is set to 361.
    /// </summary>
    public void doRespawn() {
        GameObj po = (GameObj)MapManager.objectMap[targetID];
        if(po) MapManager.removeObject(po);
        if(Common.getMyPlayerID() == targetID) {
            GameUI.removeOverlay();
            Evt<string>.Dispatch("EVT_GAME_INFO_UPDATE", string.Empty);
            GameObj o = MapManager.spawnPlayer(Common.getMyPlayerID(), PhotonNetwork.playerName, GameUI.mySkinID, GameUI.myRank, GameUI.myCountry, GameUI.myRating);
            o.gameObject.transform.position = o.pos = MapManager.targetCamPos;
            // Touch and damage checks compare FrameCount() > invFrame, so the new player is
            // protected for the next 60 frames.
            o.invFrame = Common.FrameCount()+60;
            GameUI.sendSpawnFrame = 30*12+1;
        }else{
            if (RobotGameManager.ControlFlag == true && RobotGameManager.RobotID == targetID && RobotGameManager.robotExist == true)
            {
                RobotGameManager.robotPlayer.gameObject.transform.position = RobotGameManager.robotPlayer.pos = MapManager.targetCamPos;
                RobotGameManager.SetRobotPlayer();
                RobotGameManager.sendSpawnRobotFrame = 30 * 12 + 1;
            }
        }
    }



    public void FixedUpdate() {
        stateFrame ++;
        angle += 0.02f;

        // r scales every movement by the camera bound's y scale, or 1 when there is no bound.
        float r = 1;
        if(GameUI.camBound) {
            r = GameUI.camBound.transform.localScale.y;
        }
        pos = transform.position;
        // Clear item: plays the explosion, spawns the clear weapon under the room root, removes
        // the item and credits the ItemExtraCoins parameter both to saved coins and to the stage
        // tally.
        if(state == ST_CLEAR) {
            Common.PlayForcedSound("pickupexplosion");
            GameObject g = (GameObject)Instantiate(MapManager.GetInstance().weaponList[Weapon.weaponClear], transform.position, Quaternion.identity);
            g.transform.parent = MapManager.rootRoom.transform;
            MapManager.removeObject(this);
            DataManager.UpdateCoins((int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true));
            GameUI.coinsInStage += (int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true);
        }else
        if(state == ST_RESPAWN) {
            // Runs on the first step only. For the local player it shows the revival message and,
            // in multiplayer, offers a continue if any team-1 player is alive with a state above
            // 0.
            if(stateFrame == 1) {
                if(targetID == Common.getMyPlayerID()) {
                    Evt<string>.Dispatch("EVT_GAME_INFO_UPDATE", I2.Loc.ScriptLocalization.Get("AWAITING REVIVAL"));
                    if(GameUI.isMulti) {
                        int aliveTeammates = 0;
                        foreach(DictionaryEntry de in MapManager.objectMap) {
                            GameObj po = (GameObj)de.Value;
                            if(po && po.GetComponent<Player>() && po.hp > 0 && po.teamID == 1 && po.state > 0) {
                                aliveTeammates ++;
                            }
                        }
                        if(aliveTeammates > 0) {
                            GameManager.Instance.ShowContinueInGame_multi();
                        }
                    }
                }
                TextMesh txtName = transform.Find("txtName").GetComponent<TextMesh>();
                txtName.text = nickName;
            }
            // The marker hovers for 780 steps, or 1200 while bosses are listed, then drifts left
            // by 0.1 each step.
            int dropTime = 30*26;
            if(GameUI.bossList.Count > 0) dropTime = 30*40;
            if(stateFrame > dropTime) {
                pos.x -= 0.1f;
            }
                pos.z = MapManager.targetCamPos.z;
                pos.y += Mathf.Cos(angle)*0.1f*r;
                pos += MapManager.scrollVel;
            // Once the marker is more than camRangeX+5 behind the camera, it wraps ahead of the
            // camera. Unless the revive flag is set, the respawn then happens on its own and the
            // marker is destroyed.
            if (pos.x < MapManager.targetCamPos.x - (MapManager.camRangeX + 5))
            {
                pos.x = MapManager.targetCamPos.x + MapManager.camRangeX + 10;
                if (respawn_ReviveFlag == false)
                {
                    doRespawn();
                    Destroy(gameObject);
                    return;
                }
            }
            // Stage clear also forces the pending respawn, unless the revive flag is set.
            if(GameUI.state == GameUI.ST_STAGECLEAR && respawn_ReviveFlag == false) {
                doRespawn();
                Destroy(gameObject);
                return;
            }
        }else
        if(state == ST_BOSSCOIN) {
            // On the first step the coin gets a random burst velocity scaled by the camera bound,
            // and its collider is disabled for 40 frames so it can scatter before anyone collects
            // it.
            if(stateFrame == 1) {
                vel.x = -0.4f + Common.Rnd(0.8f);
                vel.y = -0.2f + Common.Rnd(0.6f);
                vel.x *= GameUI.camBound.transform.localScale.x;
                vel.y *= GameUI.camBound.transform.localScale.y;
                invFrame = Common.FrameCount()+40;
                GetComponent<SphereCollider>().enabled = false;
            }
            pos += vel + MapManager.scrollVel;
            // Speed decays by 2% per step; after 90 steps a small downward pull is added on top.
            vel.x *= 0.98f;
            vel.y *= 0.98f;
            if(stateFrame > 30*3) vel.y -= 0.002f;
            // The collider comes back on the frame right after invFrame.
            if(Common.FrameCount() == (invFrame+1)) {
                GetComponent<SphereCollider>().enabled = true;
            }
            // Keeps the coin within the camera's horizontal range.
            if(pos.x < MapManager.targetCamPos.x-MapManager.camRangeX) {
                pos.x = MapManager.targetCamPos.x-MapManager.camRangeX;
            }
            if(pos.x > MapManager.targetCamPos.x+MapManager.camRangeX) {
                pos.x = MapManager.targetCamPos.x+MapManager.camRangeX;
            }
        }else
        if(state == ST_REMOVE) {
            // Waits 4 steps before broadcasting the removal and destroying the item.
            if(stateFrame >= 4) {
                Common.GetInstance().sendRemove(objectID);
                Destroy(gameObject);
            }
        }else{
            // Idle items bob on a small circle of radius 0.05*r and follow 30% of the scroll speed
            // only while they are within the camera range.
            pos.x += Mathf.Sin(angle)*0.05f*r;
            pos.y += Mathf.Cos(angle)*0.05f*r;
            if(Mathf.Abs(pos.x - MapManager.targetCamPos.x) < MapManager.camRangeX) {
                pos += MapManager.scrollVel*0.3f;
            }
        }
        transform.position = pos;
        transform.eulerAngles = euler = euler + spin;
        // Scale pulses by up to 6% above or below startScale.
        transform.localScale = startScale*(1+Mathf.Sin(stateFrame*0.2f)*0.06f);
        if (!canTrigger)
            return;

        Player player = Player.GetMyPlayer();
        // Within suckRange*r of the local player, and once invFrame has passed, the item moves
        // 0.5*r toward the player each step. The robot is checked only when this test fails.
        if(suckRange > 0 && player && Common.getDist3(player.pos, pos) < suckRange*r && Common.FrameCount() > invFrame) {
            Vector3 v = Vector3.Normalize(player.pos - pos);
            pos += v*0.5f*r;
            transform.position = pos;
        } else if (RobotGameManager.robotExist && RobotGameManager.ControlFlag) {
                GameObj robotObj = RobotGameManager.robotPlayer;
                if ((robotObj != null) && suckRange > 0 && robotObj && Common.getDist3(robotObj.pos, pos) < suckRange * r && Common.FrameCount() > invFrame)
                 {
                     Vector3 v = Vector3.Normalize(robotObj.pos - pos);
                    pos += v * 0.5f * r;
                     transform.position = pos;
                 }
        }
    }

    /// <summary>
    /// Only touches by the local player or the robot count, and only after invFrame. The name
    /// suffix decides the effect, and respawn markers with the revive flag set ignore touches.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col) {
        if (!canTrigger)
            return;
        if (name.EndsWith("respawn") && respawn_ReviveFlag == true)
            return;

        Player player = col.gameObject.GetComponentInParent<Player>();
        if (player)
        {
            if (player == Player.GetMyPlayer() || RobotGameManager.robotPlayer == player)
            {
            if(Common.FrameCount() > invFrame) {
                // Power level is capped at 7. At the cap the pickup pays ItemExtraCoins instead;
                // otherwise it raises the shared level and applies it to the player, with a
                // different sound on reaching levels 2 and 5.
                if(name.EndsWith("powup")) {
                    int maxPowLv = 7;
                    if (GameUI.powerLv >= maxPowLv) {
                        DataManager.UpdateCoins((int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true));
                        GameUI.coinsInStage += (int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true);
                        Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                    } else {
                        player.powLv = GameUI.powerLv = GameUI.powerLv+1;
                        if(GameUI.powerLv == 2 || GameUI.powerLv == 5) Common.PlayForcedSound("poweruppet");
                        else Common.PlayForcedSound("powerupweapon");
                        player.setPowLv(player.powLv);
                    }
                    Destroy(gameObject);
                    isTrigger = true;
                    return;
                }
                // At most one coin suffix matches, because each is a different ending. Experience
                // is the coin value times orgScore, so coin25 gives 125.
                int orgScore = 5;
                if (this.name.EndsWith("coin10")) {
                    DataManager.UpdateCoins(10);
                    MenuController_Game.Instance.AddExp(10 * orgScore);
                    GameUI.coinsInStage += 10;
                    GameUI.coinCollectCount+=10;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                if (this.name.EndsWith("coin25")) {
                    DataManager.UpdateCoins(25);
                    MenuController_Game.Instance.AddExp(25 * orgScore);
                    GameUI.coinsInStage += 25;
                    GameUI.coinCollectCount+=25;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                if (this.name.EndsWith("coin100")) {
                    DataManager.UpdateCoins(100);
                    MenuController_Game.Instance.AddExp(100 * orgScore);
                    GameUI.coinsInStage += 100;
                    GameUI.coinCollectCount+=100;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                if (this.name.EndsWith("coin250")) {
                    DataManager.UpdateCoins(250);
                    MenuController_Game.Instance.AddExp(250 * orgScore);
                    GameUI.coinsInStage += 250;
                    GameUI.coinCollectCount+=250;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                if (this.name.EndsWith("coin5")) {
                    DataManager.UpdateCoins(5);
                    MenuController_Game.Instance.AddExp(5 * orgScore);
                    GameUI.coinsInStage += 5;
                    GameUI.coinCollectCount+=5;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                if (this.name.EndsWith("coin1")) {
                    DataManager.UpdateCoins(1);
                    MenuController_Game.Instance.AddExp(1 * orgScore);
                    GameUI.coinsInStage ++;
                    GameUI.coinCollectCount++;
                    Common.PlayForcedSound("pickupcoin"+(1+Common.Rnd(2)));
                }
                // Respawn marker: sends the respawn for targetID and switches to ST_REMOVE, which
                // destroys it 4 steps later. It also pushes invFrame 600 frames ahead so the
                // marker cannot be taken again.
                if(name.EndsWith("respawn")) {
                    Common.PlayForcedSound("pickuprespawn");
                    Common.GetInstance().sendRespawn(targetID);
                    setState(ST_REMOVE);
                    invFrame = Common.FrameCount()+ 30*20;
                    GameUI.incrementAchievement("YOUR_RESCUE_ACHIEVEMENT_ID", 1);
                    isTrigger = true;
                    return;
                }
                // Heals 20 plus 20% of maxHP, clamps to maxHP and counts only the real gain.
                // Example: with maxHP 200, if hp goes from 150 to 210 it is clamped to 200 and
                // hpTotal grows by 50.
                if(name.EndsWith("heart")) {
                    Common.PlayForcedSound("pickuphealth");
                    if (player)
                    {
                        float orgHP = player.hp;
                        float extraHealHP = 20+player.maxHP*0.2f;
                        player.addHp(extraHealHP);
                        if(player.hp > player.maxHP) player.hp = player.maxHP;
                        GameUI.hpTotal += (player.hp-orgHP);
                        DataManager.UpdateCoins((int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true));
                        GameUI.coinsInStage += (int)DataManager.GetParamScale(TypeManager.paramType.Param_ItemExtraCoins, false, true);
                        // Every other team-1 player gets a heal clone whose hp is the heal amount
                        // scaled by the heal-effect parameters.
                        foreach(DictionaryEntry de in MapManager.objectMap) {
                            GameObj po = (GameObj)de.Value;
                            if(po && po.teamID == 1 && po.GetComponent<Player>() && po.GetComponent<Player>() != player) {
                                GameObj healClone = MapManager.spawnWeapon(po, po.pos, Weapon.weaponHealClone);
                                healClone.hp = extraHealHP*DataManager.GetParamScale(TypeManager.paramType.Param_HealEffect, true, true)*DataManager.talent_Params[TypeManager.paramType.Param_HealEffectToOthers];
                                Debug.Log("==================objHealClone.hp=" + healClone.hp);
                            }
                        }
                    }
                    Destroy(gameObject);
                    isTrigger = true;
                    return;
                }
                // A small heart adds 10 plus 10% of maxHP directly, then falls through to the
                // shared removal at the end.
                if(name.EndsWith("heartsmall")) {
                    Common.PlayForcedSound("pickuphealth");
                    if(player) {
                        player.hp += 10+player.maxHP*0.1f;
                        if(player.hp > player.maxHP) player.hp = player.maxHP;
                    }
                }
                // The clear effect itself runs in FixedUpdate's ST_CLEAR branch on the next step.
                if(name.EndsWith("clear")) {
                    setState(ST_CLEAR);
                    sendAction();
                    isTrigger = true;
                    return;
                }
                // Coins and small hearts end here: the removal is broadcast by objectID and the
                // item leaves the map.
                isTrigger = true;
                Common.GetInstance().sendRemove(objectID);
                MapManager.removeObject(this);
            }
            }
        }
    }

    public void OnTriggerStay(Collider col) {
        // An item touched during invulnerability, or while canTrigger is off, is taken once the
        // blocking condition ends, provided the player is still overlapping it.
        if(!isTrigger) OnTriggerEnter(col);
    }
}
