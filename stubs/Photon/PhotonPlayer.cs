// Stand-in for PUN classic's PhotonPlayer (Photon Unity Networking, global namespace): a client in a room.
public class PhotonPlayer
{
    public int ID;
    public string name;

    public PhotonPlayer(int actorID, string name)
    {
        this.ID = actorID;
        this.name = name;
    }

    // As in PUN: true when this player is the master client of the room the local client is in.
    public bool isMasterClient
    {
        get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; }
    }
}
