// Stand-in for PhotonPlayer (Photon PUN classic): a player of the current room. Without a game server the only player is the local one.
public class PhotonPlayer
{
	public readonly bool isLocal;
	int actorID;
	string playerName;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		this.playerName = name ?? "";
	}

	// Actor number in the room: -1 outside a room, 1 for the local player in an offline room.
	public int ID { get { return actorID; } }
	public string name { get { return playerName; } set { playerName = value ?? ""; } }

	internal void ChangeID(int id) { actorID = id; }

	// The player with this actor number in the current room, or null.
	public static PhotonPlayer Find(int ID)
	{
		Room room = PhotonNetwork.room;
		if (room == null) return null;
		foreach (PhotonPlayer p in room.players)
			if (p.ID == ID) return p;
		return null;
	}

	public override string ToString() { return "#" + actorID.ToString("00") + " '" + playerName + "'"; }
}
