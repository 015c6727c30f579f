/*
 * Keeps a clock that follows server time. On Awake and on every pause or resume it resets to local
 * time, requests a timestamp over HTTP, and, when the reply parses, pairs that server time with
 * the local time it was handled. Now then adds the local time elapsed since that pairing. A failed
 * request or parse retries with a 5 second delay. m_synchronizeInProgress stops a second request
 * while one is pending, and is cleared only on success or just before a retry.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// 服务器时间同步
/// </summary>
public class TimeServer : MonoBehaviour {

    public static string configPath = "http://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp";

    private bool m_isSync = false;
    /// <summary>
    /// 服务器时间同步成功
    /// </summary>
    public bool isSync { get { return m_isSync; } }

    /// <summary>
    /// 时间戳
    /// </summary>
    public DateTime timeStamp { get { return m_timeStamp; } }

    /// <summary>
    /// 20140101 13:53:23
    /// </summary>
    public DateTime Now {
        get {
            if (m_isSync) {
                // Example: server stamp 12:00:00 paired with local 11:58:00; at local 11:58:30
                // this returns 12:00:30.
                DateTime serverNow = m_timeStamp.Add(DateTime.Now.Subtract(m_localTimeStamp));
                return serverNow;
            }
            // Before a sync succeeds this is the local time captured at the last refresh, so it
            // does not advance.
            return m_timeStamp;
        }
    }

    // 时间戳
    private DateTime m_timeStamp = DateTime.Now;
    // 本地时间
    private DateTime m_localTimeStamp = DateTime.Now;

    //线程中用，必须是同步的
    private bool m_synchronizeInProgress = false;

    /// <summary>
    /// 转换时间
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <returns></returns>
    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp) {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // The value is read as milliseconds since the epoch. The start date has Unspecified kind,
        // which ToLocalTime treats as UTC.
        return dtStart.AddMilliseconds(unixTimeStamp).ToLocalTime(); // 注意LocalTime
    }

    // 单例
    private static TimeServer m_instance = null;
    public static TimeServer instance {
        get { return m_instance; }
    }

    void Awake() {
        m_instance = this;

        Refresh();
    }


    void OnApplicationPause(bool pause) // 如果不调用此方法 获取时间会导致同步不成功 服务器与客户端本地时间可能会相差几个小时
    {
        Refresh();
    }


    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh() {
        // While a request is pending the local reset is skipped too, so a pause cannot wipe a sync
        // that is still in flight.
        if (m_synchronizeInProgress)   // 本地时间与服务器同步引发的重同步会导致死锁
            return;

        this.SyncLocalTime();
        this.SyncServerTime();
    }

    //服务器时间同步失败，延迟后重新同步
    void RefreshOnFail()
    {
        // The flag must be cleared first, or SyncServerTime would return at once and no retry
        // would start.
        m_synchronizeInProgress = false;
        this.SyncServerTime(5.0f);
    }

    /// <summary>
    /// 初始时间戳
    /// </summary>
    private void SyncLocalTime() {
        m_timeStamp = System.DateTime.Now;
        m_localTimeStamp = System.DateTime.Now;
        m_isSync = false;
    }

    /// <summary>
    /// 服务器同步时间戳
    /// </summary>
    private void SyncServerTime(float delayTime = 0.0f) {
        // Refresh clears m_isSync beforehand, so only a direct retry can reach here already
        // synced.
        if (m_isSync || m_synchronizeInProgress)
            return;

        m_synchronizeInProgress = true;
        GET(configPath, delayTime);
    }
    private void GET(string url, float delayTime = 0.0f) {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www, delayTime));
    }
    private IEnumerator WaitForRequest(WWW www, float delayTime = 0.0f) {
        // The request already started when it was created in GET, so the delay only postpones
        // handling of the reply.
        yield return new WaitForSeconds(delayTime);
        yield return www;
        // 是否成功
        if (www.error == null) {
            Loom.QueueOnMainThread(() => {
                try
                {
                    string strTime = "0"; long unixTimeStampL = 0;
                    string strTmp = www.text;
                    // Braces and quotes are removed and the text after the last colon is taken, so
                    // a reply ending in "t":"1388555603000"}} yields 1388555603000.
                    strTmp = strTmp.Replace("}", string.Empty);
                    strTmp = strTmp.Replace("\"", string.Empty);
                    string[] strTimeInfo = strTmp.Split(':');
                    strTime = strTimeInfo[strTimeInfo.Length - 1];
                    double unixTimeStamp = double.Parse(strTime);
                    // A value that is empty or not a whole number throws here and falls through to
                    // the retry.
                    unixTimeStampL = long.Parse(strTime); //计算 server milliseconds
                    DateTime newTimeStamp = UnixTimeStampToDateTime(unixTimeStamp);
                    HandleServerTimeStamp(newTimeStamp, unixTimeStampL);
                }
                catch (Exception) {
                    RefreshOnFail();
                }
            });
        } else {
            Loom.QueueOnMainThread(() => 
            {
                RefreshOnFail();
            });
        }
    }

    private void HandleServerTimeStamp(DateTime newTimeStamp, long unixTimeStampL) {
        m_synchronizeInProgress = false;

        m_timeStamp = newTimeStamp;
        m_localTimeStamp = System.DateTime.Now;
        m_isSync = true;

        TimeManager.serverTimestamp = unixTimeStampL;
        TimeManager.SetTimeSync();

        Evt.Dispatch("EVT_SERVER_TIME_SYNC");

        Debug.Log("时间同步成功 server=" + newTimeStamp + ", local=" + m_localTimeStamp+", unixTimeStampL="+ unixTimeStampL+", localTimeStampL="+TimeManager.localTime);
    }

}
