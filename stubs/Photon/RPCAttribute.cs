// Stand-in for UnityEngine.RPC (Unity 4 legacy networking attribute, used by Photon PUN classic as [RPC]): marks methods that PhotonView.RPC may call by name.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RPCAttribute : Attribute
	{
	}
}
