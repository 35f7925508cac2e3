// Stand-in for Photon.MonoBehaviour (Photon PUN classic): a MonoBehaviour with the photonView of its GameObject (added on demand).
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get
			{
				PhotonView view = GetComponent<PhotonView>();
				if (view == null) view = gameObject.AddComponent<PhotonView>();
				return view;
			}
		}
	}
}
