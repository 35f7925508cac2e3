// Stand-in for PhotonTargets (Photon PUN classic): who an RPC is sent to.
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered
}
