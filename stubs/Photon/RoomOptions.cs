// Stand-in for RoomOptions (Photon PUN classic): settings for PhotonNetwork.CreateRoom / JoinOrCreateRoom.
public class RoomOptions
{
	public int maxPlayers;
}
