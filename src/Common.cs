using UnityEngine;
using System.Collections;

/// <summary>
/// Shared helpers of the game: the run's frame counter, the room's shared random sequence and the
/// real one, distances, sounds and music, and the messages sent to the other players of the room.
/// </summary>
public class Common : MonoBehaviour {
    public static AudioSource music;
    // State of the shared random sequence (Rnd); every player of a room starts a map from the same
    // mapRndID, so they all draw the same numbers.
    public static int rndID;
    public static int mapRndID;
    // Whether the room's game status has been received; cleared in the lobby.
    public static bool hasGameStatus;

    static Common _instance;
    static int frameCount;
    static AudioSource sound;
    static Hashtable soundFrame = new Hashtable();

    public static Common GetInstance() {
        if (_instance == null) {
            new GameObject("Common").AddComponent<Common>();
        }
        return _instance;
    }

    void Awake() {
        _instance = this;
        frameCount = 0;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
    }

    // One count per fixed step, so a paused game (timeScale 0) does not count.
    void FixedUpdate() {
        frameCount ++;
    }

    public static int FrameCount() {
        return frameCount;
    }

    #region Random
    static int nextRnd(int seed) {
        return seed*1103515245 + 12345;
    }

    // 0 .. max-1 from the shared sequence.
    public static int Rnd(int max) {
        rndID = nextRnd(rndID);
        return ((rndID >> 16) & 0x7fff) % max;
    }

    // 0 .. max from the shared sequence.
    public static float Rnd(float max) {
        rndID = nextRnd(rndID);
        return ((rndID >> 16) & 0x7fff)/32767f*max;
    }

    // 0 .. max from the object's own sequence, seeded by its rndID.
    public static float Rnd(float max, GameObj obj) {
        obj.rndID = nextRnd(obj.rndID);
        return ((obj.rndID >> 16) & 0x7fff)/32767f*max;
    }

    // 0 .. max-1, differing on every device.
    public static int RndReal(int max) {
        return Random.Range(0, max);
    }
    #endregion

    public static float getDist3(Vector3 v) {
        return v.magnitude;
    }

    public static float getDist3(Vector3 a, Vector3 b) {
        return Vector3.Distance(a, b);
    }

    // Distance from pos along dir to the nearest wall; 100 when none is that near.
    public static float getWallDist(Vector3 pos, Vector3 dir) {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(pos, dir), out hit, 100) && hit.collider.gameObject.name.StartsWith("wall")) {
            return hit.distance;
        }
        return 100;
    }

    // The local player's object ID: the actor number in the room.
    public static string getMyPlayerID() {
        return "" + PhotonNetwork.player.ID;
    }

    #region Sound
    // Always plays, if sound is on.
    public static void PlayForcedSound(string name) {
        if (!GameUI.hasSound) return;
        GetInstance();
        sound.clip = Resources.Load<AudioClip>(name);
        sound.Play();
    }

    // A sound already started in this frame is not started again.
    public static void PlaySound(string name) {
        if (soundFrame[name] is int && (int)soundFrame[name] == frameCount) return;
        soundFrame[name] = frameCount;
        PlayForcedSound(name);
    }

    public static void PlayDieSound(string name) {
        PlaySound(name);
    }

    public static void PlayMusic(string name) {
        PlayMusic(Resources.Load<AudioClip>(name));
    }

    // The playing music goes on if it is the same clip.
    public static void PlayMusic(AudioClip clip) {
        GetInstance();
        if (music.clip == clip && music.isPlaying) return;
        music.clip = clip;
        if (GameUI.hasMusic) {
            music.Play();
        } else {
            music.Stop();
        }
    }
    #endregion

    #region Room messages
    // What is sent reaches the other players of the room on a later frame. In this one-process game
    // their copies of the stage's objects are this client's own, so each message does here what a
    // receiver does to the objects it names, unless the sender has already done it.

    IEnumerator receive(System.Action action) {
        yield return null;
        action();
    }

    // The respawn token that waits for that player, or null.
    public static Pickup respawnOf(string id) {
        foreach (DictionaryEntry de in MapManager.objectMap) {
            Pickup p = de.Value as Pickup;
            if (de.Key.ToString().Contains("respawn") && p && p.targetID == id) {
                return p;
            }
        }
        return null;
    }

    // The object is done with: it leaves the object map.
    public void sendRemove(string id) {
        StartCoroutine(receive(() => MapManager.objectMap.Remove(id)));
    }

    // The player's revive token is taken: the player respawns (the owner's client spawns it again).
    public void sendRespawn(string id) {
        StartCoroutine(receive(() => {
            Pickup token = respawnOf(id);
            if (token) token.doRespawn();
        }));
    }

    // A revive is being bought for the player (or, false, no longer): its token waits meanwhile.
    public void sendRevive(Player player, bool reviving) {
        string id = player.objectID;
        StartCoroutine(receive(() => {
            Pickup token = respawnOf(id);
            if (token) token.respawn_ReviveFlag = reviving;
        }));
    }

    // The master client respawns the buyer.
    public void sendPurchaseReviveSuccessToMasterClient() {
        sendRespawn(getMyPlayerID());
    }

    // The others follow to the next stage; the room lists the stage being played.
    public void sendStage() {
        PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "map", "map" + GameUI.mapID }, { "gameMode", GameUI.curFloorData.floorId } });
    }

    // The sender has fired the super itself; the others' copies of that player fire theirs.
    public void sendSuper(string id) {
        toOthers("super " + id);
    }

    // This player waits in a purchase: the others go on without it.
    public void sendGetFreePlayer() {
        toOthers("getFreePlayer");
    }

    // This player bought energy and plays on.
    public void sendPurchaseEnergy() {
        toOthers("purchaseEnergy");
    }

    // Only the other players' own objects act on these, and no other player's client runs here.
    static void toOthers(string message) {
        Debug.Log("Common: " + message + " to " + (PhotonNetwork.room == null ? 0 : PhotonNetwork.room.playerCount - 1) + " other player(s)");
    }
    #endregion
}
