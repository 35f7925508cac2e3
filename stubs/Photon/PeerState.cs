// Stand-in for PeerState (Photon PUN classic): the detailed connection state (PhotonNetwork.connectionStateDetailed).
public enum PeerState
{
	PeerCreated,
	ConnectingToMasterserver,
	ConnectedToMaster,
	JoinedLobby,
	Joined,
	Disconnected
}
