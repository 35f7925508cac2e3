using UnityEngine;

namespace ARPG.Action.Utility
{
	/// <summary>
	/// Sends an RPC through the owner's PhotonView.
	/// </summary>
	public class RPCWrapper
	{
		PhotonView view;

		public RPCWrapper (PhotonView v)
		{
			view = v;
		}

		public void RPC (string method, PhotonTargets target, params object[] args)
		{
			view.RPC (method, target, args);
		}

		public void RPC (string method, PhotonPlayer target, params object[] args)
		{
			view.RPC (method, target, args);
		}
	}
}
