// Stand-in for the Photon Cloud that PUN classic connects to: the rooms live in this process's
// memory, and PUN's callbacks reach the scene the way PUN sends them (to every active GameObject
// that has a MonoBehaviour, by SendMessage, on a later frame). AddRemotePlayer and Reset are for
// tests: another client in a room, and a fresh cloud.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PhotonCloud
{
    internal static List<Room> rooms = new List<Room>();

    internal static Room Find(string roomName)
    {
        lock (rooms)
        {
            return rooms.Find(r => r.name == roomName);
        }
    }

    // A client in the lobby is told when the room list changes.
    internal static void RoomListChanged()
    {
        if (PhotonNetwork.connectionStateDetailed == ClientState.JoinedLobby)
        {
            SendCallback("OnReceivedRoomListUpdate", null);
        }
    }

    internal static void SendCallback(string method, object parameter)
    {
        StubPlayer.Post(() =>
        {
            List<GameObject> receivers = new List<GameObject>();
            foreach (GameObject root in StubPlayer.Roots())
            {
                Collect(root.transform, method, receivers);
            }
            foreach (GameObject go in receivers)
            {
                go.SendMessage(method, parameter);
            }
        });
    }

    static void Collect(Transform t, string method, List<GameObject> receivers)
    {
        if (!t.gameObject.activeInHierarchy) return;
        foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
        {
            if (Has(mb.GetType(), method))
            {
                receivers.Add(t.gameObject);
                break;
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), method, receivers);
        }
    }

    static bool Has(System.Type type, string method)
    {
        for (; type != null; type = type.BaseType)
        {
            if (type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) return true;
        }
        return false;
    }

    // Another client joins (or, for a new name, creates) a room; options apply to a new room.
    public static PhotonPlayer AddRemotePlayer(string roomName, string playerName, RoomOptions options)
    {
        Room r = Find(roomName);
        if (r == null)
        {
            r = new Room(roomName, options ?? new RoomOptions());
            lock (rooms) rooms.Add(r);
        }
        PhotonPlayer p = r.Add(new PhotonPlayer(-1, playerName));
        RoomListChanged();
        return p;
    }

    public static void Reset()
    {
        lock (rooms) rooms.Clear();
        PhotonNetwork.connection++;
        PhotonNetwork.room = null;
        PhotonNetwork.player = new PhotonPlayer(-1, "");
        PhotonNetwork.connectionStateDetailed = ClientState.PeerCreated;
    }
}
