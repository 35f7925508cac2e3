// Stand-in for Room (Photon PUN classic): the room the client is in (PhotonNetwork.room). Rooms are local and hold the local player only.
using System.Collections.Generic;

public class Room
{
	readonly string roomName;
	readonly int maxPlayerCount;
	bool isOpen = true;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

	internal Room(string name, RoomOptions options)
	{
		roomName = name;
		maxPlayerCount = options != null ? options.maxPlayers : 0;
	}

	public string name { get { return roomName; } }
	public int maxPlayers { get { return maxPlayerCount; } }
	public int playerCount { get { return players.Count; } }
	// Whether others may join; kept as set (no server to tell).
	public bool open { get { return isOpen; } set { isOpen = value; } }
}
