// Stand-in for PUN classic's RoomInfo and Room (Photon Unity Networking, global namespace).
// The rooms of the in-process cloud (PhotonCloud) are the Room objects themselves, so the lobby
// list always shows their current player count and properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomInfo
{
    protected string nameField;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterClientId;
    internal int nextActorID = 1;

    public Hashtable customProperties = new Hashtable();
    public byte maxPlayers;
    public bool open = true;
    public bool visible = true;

    public string name
    {
        get { return nameField; }
    }

    public int playerCount
    {
        get { return players.Count; }
    }

    // As in PUN: rooms are equal by name, and the hash code is the name's.
    public override bool Equals(object other)
    {
        RoomInfo o = other as RoomInfo;
        return o != null && nameField.Equals(o.nameField);
    }

    public override int GetHashCode()
    {
        return nameField.GetHashCode();
    }
}

public class Room : RoomInfo
{
    internal Room(string roomName, RoomOptions options)
    {
        nameField = roomName;
        maxPlayers = options.maxPlayers;
        open = options.isOpen;
        visible = options.isVisible;
        if (options.customRoomProperties != null)
        {
            SetProps(options.customRoomProperties);
        }
    }

    // Merges the given properties into the room's (a null value removes the key), as PUN does.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        SetProps(propertiesToSet);
        PhotonCloud.RoomListChanged();
    }

    void SetProps(Hashtable props)
    {
        foreach (KeyValuePair<object, object> p in props)
        {
            if (p.Value == null)
            {
                customProperties.Remove(p.Key);
            }
            else
            {
                customProperties[p.Key] = p.Value;
            }
        }
    }

    internal PhotonPlayer Add(PhotonPlayer player)
    {
        player.ID = nextActorID++;
        players.Add(player);
        if (players.Count == 1)
        {
            masterClientId = player.ID;
        }
        return player;
    }

    // The master client passes to the lowest actor number left; an empty room is gone.
    internal void Remove(PhotonPlayer player)
    {
        players.Remove(player);
        if (players.Count == 0)
        {
            lock (PhotonCloud.rooms) PhotonCloud.rooms.Remove(this);
            return;
        }
        if (masterClientId == player.ID)
        {
            int lowest = players[0].ID;
            foreach (PhotonPlayer p in players)
            {
                if (p.ID < lowest) lowest = p.ID;
            }
            masterClientId = lowest;
        }
    }
}
