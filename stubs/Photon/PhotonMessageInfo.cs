// Stand-in for PhotonMessageInfo (Photon PUN classic): sender, time and view of an RPC or serialization call.
public class PhotonMessageInfo
{
	readonly PhotonPlayer senderPlayer;
	readonly double sentTime;
	readonly PhotonView view;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		this.senderPlayer = player;
		this.sentTime = timestamp;
		this.view = view;
	}

	public PhotonPlayer sender { get { return senderPlayer; } }
	public double timestamp { get { return sentTime; } }
	public PhotonView photonView { get { return view; } }
}
