/*
 * Discovers rooms on the local network over UDP broadcast. A hosting instance calls
 * StartAnnounceBroadCasting, which opens a socket on the shared port and sends the current room's
 * hash code as a UTF-16 string every 0.2 seconds. A searching instance calls
 * StartSearchBroadCasting, which opens the same kind of socket, receives asynchronously and
 * collects distinct codes in localRoomsHashCode. Both paths first close any previous socket held
 * in the one shared objUDPClient field. A clear coroutine periodically drops codes that stop
 * arriving and asks the menu to refresh its room list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

using UnityEngine;

public class BroadcastService : MonoBehaviour
{
    /// <summary>
    /// Kept as text and parsed with Convert.ToInt32 on every bind and every send.
    /// </summary>
    public string port = "6890";
    public string broadcastAddress = IPAddress.Broadcast.ToString(); //广播发往的地址
    /// <summary>
    /// Set by the send coroutine itself and cleared by StopAnnouncing; it keeps StartAnnouncing
    /// from launching a second sender.
    /// </summary>
    public bool sendMessageFlag; //发送消息开始标志

    //本地局域网发出的Rooms，暂时只存RoomName
    public List<string> localRoomsHashCode = new List<string>();

    /// <summary>
    /// Marks the clear coroutine as running, so StopBroadCasting_Receiver knows it has one to stop.
    /// </summary>
    public bool clearLocalRoomsFlag; //清除locaRooms 开始标志

    private UdpClient objUDPClient;

    private static BroadcastService _instance;
    /// <summary>
    /// Refreshed at each session start; packets whose sender address matches it are dropped, so an
    /// instance does not list its own announcements.
    /// </summary>
    private string thisMachineIP = "0.0.0.0";
    /// <summary>
    /// Seconds between two announcements.
    /// </summary>
    private float intervalMessageSending = 0.2f;

    public static BroadcastService Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        //单实例
        _instance = this;
    }


    #region Announcement

    //广播房间-启动UDP服务端广播消息
    public void StartAnnounceBroadCasting()
    {
        Debug.Log("==================StartAnnounceBroadCasting");
        StartBroadcastingSession();
        StartAnnouncing();
    }

    public void StartSearchBroadCasting() //广播搜索-监听UDP客户端消息
    {
        Debug.Log("==================StartSearchBroadCasting");
        // Emptied first so rooms from an earlier search do not show before fresh announcements
        // arrive.
        localRoomsHashCode.Clear();
        StartBroadcastingSession();
        // Needs the socket that StartBroadcastingSession has just created.
        BeginAsyncReceive();

        // Started by name so StopBroadCasting_Receiver can stop it by the same name.
        StartCoroutine("ClearLocalRooms");
    }


    #endregion

    #region

    private void StartAnnouncing()
    {
        if (!sendMessageFlag)
        {
            StartCoroutine("SendMessagesCoroutine");
        }
    }

    private void StopAnnouncing()
    {
        if (sendMessageFlag)
        {
            // Only a coroutine started by name can be stopped this way, which is why
            // StartAnnouncing passes the string.
            StopCoroutine("SendMessagesCoroutine");
            sendMessageFlag = false;
        }
    }

    IEnumerator SendMessagesCoroutine()
    {
        sendMessageFlag = true;

        // Runs until stopped by name; a failed send is only logged, so one error does not end the
        // announcements.
        while (true)
        {
            try
            {
                // The payload is the room's hash code in decimal, encoded as UTF-16;
                // EndAsyncReceive decodes it with the same encoding.
                Byte[] sendBytes = System.Text.Encoding.Unicode.GetBytes(PhotonNetwork.room.GetHashCode().ToString());
                objUDPClient.Send(sendBytes, sendBytes.Length,
                    new IPEndPoint(IPAddress.Parse(broadcastAddress), Convert.ToInt32(port)));
            }
            catch (Exception e)
            {
                Debug.Log("Send exception : " + e.Message);
            }

            yield return new WaitForSeconds(intervalMessageSending);
        }
    }


    #endregion

    #region Clear

    IEnumerator ClearLocalRooms()
    {
        clearLocalRoomsFlag = true;
        // One cycle lasts three seconds: the list is emptied, then a room announcing every 0.2
        // seconds has about five chances in the next second to be re-added before the menu
        // refreshes, so only silent rooms disappear. The loop ends once the socket field is null
        // after a cycle.
        while (objUDPClient != null)
        {
            yield return new WaitForSeconds(2);
            localRoomsHashCode.Clear();
            yield return new WaitForSeconds(1);
            PhotonMenu.getInstance().OnReceivedRoomListUpdate();
        }
    }

    #endregion

    #region Other

    private void StartBroadcastingSession()
    {
        thisMachineIP = Network.player.ipAddress;

        // Both stop calls run first so a fresh socket is bound each time; for the master client
        // the receiver stop returns early, but StopBroadCasting has already closed the socket.
        StopBroadCasting();

        StopBroadCasting_Receiver();
        // The catch tries the same creation once more; a second failure propagates to the caller.
        try
        {
            if (objUDPClient == null)
            {
                objUDPClient = NewUdpClient();
            }

            objUDPClient.EnableBroadcast = true;
        }
        catch (Exception)
        {
            if (objUDPClient == null)
            {
                objUDPClient = NewUdpClient();
            }
            objUDPClient.EnableBroadcast = true;
        }
    }

    // The port is shared, so two instances on one machine can both bind it; sent to the loopback's
    // broadcast address, it is bound to that address only, and each instance gets every packet.
    private UdpClient NewUdpClient()
    {
        UdpClient client = new UdpClient();
        client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        IPAddress to = IPAddress.Parse(broadcastAddress);
        client.Client.Bind(new IPEndPoint(IPAddress.IsLoopback(to) ? to : IPAddress.Any, Convert.ToInt32(port)));
        return client;
    }

    public void StopBroadCasting()
    {
        try
        {
            if (objUDPClient != null)
            {
                objUDPClient.Close();
                objUDPClient = null;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Closing UDPClient exception : " + e.Message);
        }

        StopAnnouncing();
    }

    public void StopBroadCasting_Receiver()
    {
        if (PhotonNetwork.player.isMasterClient) return; //房主不要关
        try
        {
            if (objUDPClient != null)
            {
                objUDPClient.Close();
                objUDPClient = null;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Closing UDPClient exception : " + e.Message);
        }

        if (clearLocalRoomsFlag)
        {
            StopCoroutine("ClearLocalRooms");
            clearLocalRoomsFlag = false;
        }
    }

    public void BeginAsyncReceive()
    {
        // Each call arms a single receive; EndAsyncReceive decides whether to arm the next one.
        objUDPClient.BeginReceive(EndAsyncReceive, null);
    }

    /// <summary>
    /// 获得局域网内的广播房间
    /// </summary>
    /// <param name="objResult"></param>
    private void EndAsyncReceive(IAsyncResult objResult)
    {
        try
        {
            if (objUDPClient != null)
            {
                // EndReceive fills in the sender's address through this endpoint.
                IPEndPoint objRemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                Byte[] receiveBytes = objUDPClient.EndReceive(objResult, ref objRemoteEndPoint);
                if (receiveBytes.Length > 0)
                {
                    //获得发送者的IP地址
                    string strRemoteIP = objRemoteEndPoint.Address.ToString();
                    if (!strRemoteIP.Equals(thisMachineIP))
                    {
                        string strMessage = System.Text.Encoding.Unicode.GetString(receiveBytes);
                        // Duplicate announcements are ignored; only a new room triggers a list
                        // refresh. The list is only touched on the main thread (Loom), as the clear
                        // coroutine and the menu do.
                        Loom.QueueOnMainThread(() =>
                        {
                            if (!localRoomsHashCode.Contains(strMessage))
                            {
                                localRoomsHashCode.Add(strMessage);
                                //刷新房间列表(主线程)
                                PhotonMenu.getInstance().OnReceivedRoomListUpdate();
                            }
                        });
                    }
                }
            }

            // Receiving continues only while the UI is in the lobby state; otherwise the chain
            // stops after this packet and needs another BeginAsyncReceive.
            if (GameUI.state == GameUI.ST_LOBBY)
            {
                BeginAsyncReceive();
            }
        }
        catch (Exception e)
        {
            // The socket was closed meanwhile: this receive ends here.
            Debug.Log("Receive exception : " + e.Message);
        }
    }
    #endregion

    protected void OnApplicationQuit()
    {
        // Closes the socket and stops announcing when the application exits.
        Instance.StopBroadCasting();
    }
}
