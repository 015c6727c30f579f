/*
 * Wraps every analytics event the game reports into static calls that forward to
 * AndroidInfo.instance, then echo the event to the Unity console when showEventLog is on. Most
 * methods use EventCollection_Custom, which takes an event index plus three key/value string
 * slots, and pass string.Empty for any slot they don't fill. PlayerLevelEvent and LevelEvent also
 * use their own dedicated AndroidInfo calls. EventSend_FirstTrigger is the only method with state:
 * it reads DataManager.eventSend_FirstTrigger before sending and passes the index to
 * DataManager.SaveData_EventSendFirstTrigger after sending.
 */
using UnityEngine;

public class EventCollection : MonoBehaviour {

    /// <summary>
    /// Shared by every method here. Setting it to false only silences the Debug.Log echo; the
    /// events are still forwarded to AndroidInfo.
    /// </summary>
    public static bool showEventLog = true;

    public enum PetOptions { InitPetFragment }
    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update () {
    }
    /// <summary>
    /// 事件：玩家等级
    /// </summary>
    /// <param name="playerLevel"></param>
    public static void PlayerLevelEvent(int playerLevel)
    {
        //20150413V1.5--1划分玩家等级
        AndroidInfo.instance.EventCollection_PlayerLevel(playerLevel);
        // Reports the same level a second time through the custom channel, under fixed index 13
        // with key "playerLevel", so one call produces two events.
        AndroidInfo.instance.EventCollection_Custom(13, "playerLevel", playerLevel.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        // Logged after both sends, so the log line appears only if neither AndroidInfo call threw.
        if (showEventLog)
        {
            Debug.Log("***统计：playerLevel=" + playerLevel);
        }
    }

    /// <summary>
    /// 事件：关卡统计
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="state"></param>
    public static void LevelEvent(int mapId, int state)
    {
        //20150430V1.7---1 关卡失败统计
        AndroidInfo.instance.EventCollection_Level(mapId.ToString(), state);//2是失败
        // Unlike the other methods, the map id is passed as a string and state as a raw int to the
        // dedicated level call.
        if (showEventLog)
        {
            Debug.Log("***统计：mapId=" + mapId + ", state=" + state);
        }
    }

    #region 新增

    /// <summary>
    /// 20150606V1.14_CountSend  _1计数统计
    /// </summary>
    /// <param name="index"></param>
    public static void EventSend_Count(int index)
    {
        // All six key/value slots are empty, so the event carries nothing but its index and works
        // as a plain occurrence count.
        AndroidInfo.instance.EventCollection_Custom(index, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index);
        }
    }

    /// <summary>
    /// 20150606V1.14_CountSend  _2用户登陆。参数格式：  年月日
    /// </summary>
    /// <param name="index"></param>
    public static void EventSend_Date(int index)
    {
        // DateTime.Now is the device's local time, so the reported day follows the device clock
        // and time zone.
        System.DateTime currentTime = System.DateTime.Now;
        // ToShortDateString uses the current culture's short date pattern, so the layout of the
        // "Date" value varies with the device locale.
        string data = currentTime.ToShortDateString();
        AndroidInfo.instance.EventCollection_Custom(index, "Date", data, string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            // The log shows only the index, not the date string that was sent.
            Debug.Log("***统计：eventID=" + index);
        }
    }
    
    /// <summary>
    /// 20150606V1.14_CountSend  _3城市玩家统计，等级新增。
    /// </summary>
    /// <param name="index"></param>
    public static void EventSend_PlayerParam(int index, int paramtype)
    {
        // Uses the same key "paramtype" as EventSend_CharParam; the two events can only be told
        // apart by the index the caller passes.
        AndroidInfo.instance.EventCollection_Custom(index, "paramtype", paramtype.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _4角色类型统计。
    /// </summary>
     /// <param name="index"></param>
     /// <param name="paramtype">0,sunME;1,sunTD</param>
     
    public static void EventSend_CharParam(int index,int paramtype)
    {
        // The payload is identical to EventSend_PlayerParam; only the index and the documented
        // meaning of paramtype differ.
        AndroidInfo.instance.EventCollection_Custom(index, "paramtype", paramtype.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _5宠物解锁统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="petId"></param>
     
    public static void EventSend_PetUnlock(int index, int petId)
    {
        // Sends the same key and value as EventSend_Pet, so unlock and use are separated only by
        // index.
        AndroidInfo.instance.EventCollection_Custom(index, "petId", petId.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + ",petId="+petId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _6宠物使用统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="petId"></param>
     public static void EventSend_Pet(int index, int petId)
    {
        AndroidInfo.instance.EventCollection_Custom(index, "petId", petId.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index+",petId="+petId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _7角色解锁统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="charId"></param>
     public static void EventSend_CharUnlock(int index, int charId)
    {
        AndroidInfo.instance.EventCollection_Custom(index, "charId", charId.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + ",charId=" + charId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _8多人模式统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="floorId"></param>
     /// <param name="mapId"></param>
     public static void EventSend_MultiMode(int index, int floorId, int mapId)
    {
        // Fills two of the three key/value slots and leaves the third empty.
        AndroidInfo.instance.EventCollection_Custom(index, "floorId", floorId.ToString(), "mapId", mapId.ToString(), string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + ",floorId=" + floorId+" ,mapId="+mapId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _9单人模式统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="difficulty"></param>
     /// <param name="mapId"></param>
     public static void EventSend_SingleMode(int index, int difficulty, int mapId)
    {
        // Same layout as EventSend_MultiMode, but the first key is "difficulty" instead of
        // "floorId".
        AndroidInfo.instance.EventCollection_Custom(index, "difficulty", difficulty.ToString(), "mapId", mapId.ToString(), string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + " ,difficulty="+difficulty+" ,mapId=" + mapId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _10单人模式上下楼统计
    /// </summary>
     /// <param name="index"></param>
     /// <param name="coins"></param>
     /// <param name="floorId"></param>
     /// <param name="mapId"></param>
     public static void EventSend_CoinsInSingleMode(int index, int coins, int floorId, int mapId)
    {
        // Uses all three key/value slots: coins, floorId and mapId.
        AndroidInfo.instance.EventCollection_Custom(index, "coins", coins.ToString(), "floorId", floorId.ToString(), "mapId", mapId.ToString());
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + " ,coins=" + coins + ", floorId=" + floorId + " ,mapId=" + mapId);
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _13首次触发统计 参数为index  只记录一次
    /// </summary>
     /// <param name="index"></param>
     public static void EventSend_FirstTrigger(int index)
    {
        bool hasSend = false;//第一次尚未发送
        // When the index is missing, TryGetValue already sets hasSend to false; the assignment
        // inside the if only states that explicitly.
        if (!DataManager.eventSend_FirstTrigger.TryGetValue(index, out hasSend))
        {
            hasSend = false;//第一次尚未发送
        }
        // An index stored with the value false counts as not yet sent, just like a missing index.
        if (hasSend == false)//第一次尚未发送
        {//发送 并记录
            AndroidInfo.instance.EventCollection_Custom(index, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            // Saving happens only after the send call returns. If EventCollection_Custom throws,
            // nothing is recorded and a later call tries again.
            DataManager.SaveData_EventSendFirstTrigger(index);
            if (showEventLog)
            {
                Debug.Log("***统计：eventID=" + index);
            }
        }
    }
     /// <summary>
    /// 20150606V1.14_CountSend  _15：BOSS战广告触发统计
    /// </summary>
     /// <param name="index"></param>
     public static void EventSend_Count_Advert(int index)
    {
        // Sends exactly the same empty-slot payload as EventSend_Count.
        AndroidInfo.instance.EventCollection_Custom(index, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index);
        }
    }
     /// <summary>
    /// 20150618V1.15_Talent
    /// </summary>
     /// <param name="index"></param>
     /// <param name="talentId"></param>
     public static void EventSend_Talent(int index, int talentId)
    {
        AndroidInfo.instance.EventCollection_Custom(index, "talentId", talentId.ToString(),  string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            // The log label repeats the word "talent", but the value logged is talentId.
            Debug.Log("***统计：eventID=" + index + ", talenttalentId= " + talentId);
        }
    }
     /// <summary>
    /// 20150618V1.15_Guide
    /// </summary>
     /// <param name="index"></param>
     /// <param name="guideID"></param>
     public static void EventSend_Guide(int index, int guideID)
    {
        // The key is "guideId" with a lower-case d, whatever the parameter's spelling.
        AndroidInfo.instance.EventCollection_Custom(index, "guideId", guideID.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            Debug.Log("***统计：eventID=" + index + ", id= " + guideID);
        }
    }

    /// <summary>
    /// 20150618V1.15_Achievement
    /// </summary>
    /// <param name="index"></param>
    /// <param name="id"></param>
    public static void EventSend_Achievement(int index, int id)
    {
        AndroidInfo.instance.EventCollection_Custom(index, "achievementId", id.ToString(), string.Empty, string.Empty, string.Empty, string.Empty);
        if (showEventLog)
        {
            // The log omits the achievement id that was sent.
            Debug.Log("***统计：eventID=" + index);

        }
    }

    #endregion
}
