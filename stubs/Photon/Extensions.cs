// Stand-in for the PUN classic extension methods (Photon PUN): GameObject.GetPhotonView().
using UnityEngine;

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go)
	{
		return go.GetComponent<PhotonView>();
	}
}
