// Stand-in for ExitGames.Client.Photon.ConnectionProtocol (Photon client library): the transport PhotonNetwork.SwitchToProtocol selects.
namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol
	{
		Udp,
		Tcp
	}
}
