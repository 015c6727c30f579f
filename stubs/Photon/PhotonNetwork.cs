// Stand-in for PUN classic's PhotonNetwork (Photon Unity Networking 1.x, global namespace) with the
// ClientState and CloudRegionCode enums, RoomOptions and TypedLobby: one client of the in-process
// cloud (PhotonCloud). Connecting to any region reaches the lobby; PUN's callbacks reach the scene's
// MonoBehaviours on a later frame, as PUN's do.
using UnityEngine;

public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}

/// <summary>
/// Only four regions here, where PUN's enum lists more, such as au and sa.
/// </summary>
public enum CloudRegionCode
{
    eu,
    us,
    asia,
    jp
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
}

/// <summary>
/// Empty here; PUN's TypedLobby carries a lobby name and a lobby type.
/// </summary>
public class TypedLobby
{
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer(-1, "");
    public static Room room;
    public static ClientState connectionStateDetailed = ClientState.PeerCreated;

    // Bumped by Disconnect, so replies still on their way to a dropped connection are discarded.
    internal static int connection;

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    /// <summary>
    /// Unlike PUN, region and gameVersion are only logged: every client reaches the same in-process
    /// lobby, whatever its region or version.
    /// </summary>
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectToRegion() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionStateDetailed);
            return false;
        }
        Debug.Log("PhotonNetwork: connecting to region " + region + ", version " + gameVersion);
        connectionStateDetailed = ClientState.ConnectingToMasterserver;
        Reply(() =>
        {
            connectionStateDetailed = ClientState.JoinedLobby;
            PhotonCloud.SendCallback("OnJoinedLobby", null);
            PhotonCloud.SendCallback("OnReceivedRoomListUpdate", null);
        });
        return true;
    }

    public static void Disconnect()
    {
        if (connectionStateDetailed == ClientState.PeerCreated || connectionStateDetailed == ClientState.Disconnected)
        {
            return;
        }
        connection++;
        connectionStateDetailed = ClientState.Disconnected;
        if (room != null)
        {
            room.Remove(player);
            room = null;
            player.ID = -1;
            PhotonCloud.RoomListChanged();
            PhotonCloud.SendCallback("OnLeftRoom", null);
        }
        PhotonCloud.SendCallback("OnDisconnectedFromPhoton", null);
    }

    /// <summary>
    /// The typedLobby argument is ignored here; PUN would list the new room in that lobby.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (connectionStateDetailed != ClientState.JoinedLobby)
        {
            Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby.");
            return false;
        }
        connectionStateDetailed = ClientState.Joining;
        Reply(() =>
        {
            if (PhotonCloud.Find(roomName) != null)
            {
                connectionStateDetailed = ClientState.JoinedLobby;
                PhotonCloud.SendCallback("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            Room r = new Room(roomName, roomOptions ?? new RoomOptions());
            lock (PhotonCloud.rooms) PhotonCloud.rooms.Add(r);
            Enter(r);
            PhotonCloud.SendCallback("OnCreatedRoom", null);
            PhotonCloud.SendCallback("OnJoinedRoom", null);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (connectionStateDetailed != ClientState.JoinedLobby)
        {
            Debug.LogError("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby.");
            return false;
        }
        connectionStateDetailed = ClientState.Joining;
        Reply(() =>
        {
            Room r = PhotonCloud.Find(roomName);
            string error = r == null ? "Game does not exist" : !r.open ? "Game closed" : r.maxPlayers > 0 && r.playerCount >= r.maxPlayers ? "Game full" : null;
            if (error != null)
            {
                connectionStateDetailed = ClientState.JoinedLobby;
                short code = (short)(r == null ? 32758 : !r.open ? 32764 : 32765);
                PhotonCloud.SendCallback("OnPhotonJoinRoomFailed", new object[] { code, error });
                return;
            }
            Enter(r);
            PhotonCloud.SendCallback("OnJoinedRoom", null);
        });
        return true;
    }

    // The rooms listed in the lobby (visible ones); none outside the lobby.
    public static RoomInfo[] GetRoomList()
    {
        if (connectionStateDetailed != ClientState.JoinedLobby)
        {
            return new RoomInfo[0];
        }
        lock (PhotonCloud.rooms)
        {
            return PhotonCloud.rooms.FindAll(r => r.visible).ToArray();
        }
    }

    static void Enter(Room r)
    {
        r.Add(player);
        room = r;
        connectionStateDetailed = ClientState.Joined;
        PhotonCloud.RoomListChanged();
    }

    // The server's answer arrives on a later frame, unless the client has disconnected meanwhile.
    static void Reply(System.Action answer)
    {
        int c = connection;
        StubPlayer.Post(() =>
        {
            if (c == connection) answer();
        });
    }
}
