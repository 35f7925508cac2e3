// Stand-in for PhotonView (Photon PUN classic): network identity of a GameObject (viewID, owner) and RPC by method name.
// RPCs run locally on the view's GameObject (no other clients exist); see PhotonNetwork for which targets run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	internal const int MAX_VIEW_IDS = 1000;
	static readonly Dictionary<int, PhotonView> liveViews = new Dictionary<int, PhotonView>();
	static readonly Dictionary<Type, List<MethodInfo>> rpcMethods = new Dictionary<Type, List<MethodInfo>>();

	int id;
	// Actor number of the owner; 0 for a scene object (controlled by the master client).
	public int ownerId;

	// A view without an id (a scene object) gets a free scene id (1..999) on first use.
	public int viewID
	{
		get { if (id == 0) viewID = AllocateViewID(0); return id; }
		set
		{
			PhotonView registered;
			if (id != 0 && liveViews.TryGetValue(id, out registered) && ReferenceEquals(registered, this)) liveViews.Remove(id);
			id = value;
			if (id != 0) liveViews[id] = this;
		}
	}

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }
	public bool isOwnerActive { get { return ownerId != 0 && PhotonPlayer.Find(ownerId) != null; } }

	public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) { PhotonNetwork.RPC(this, methodName, target, parameters); }
	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) { PhotonNetwork.RPC(this, methodName, targetPlayer, parameters); }

	void OnDestroy() { viewID = 0; }

	// First free id of this owner's range (owner * 1000 + 1 .. owner * 1000 + 999).
	internal static int AllocateViewID(int ownerId)
	{
		for (int n = 1; n < MAX_VIEW_IDS; n++)
		{
			int candidate = ownerId * MAX_VIEW_IDS + n;
			PhotonView used;
			if (!liveViews.TryGetValue(candidate, out used) || used == null) return candidate;
		}
		throw new Exception("AllocateViewID() failed. User " + ownerId + " is out of viewIDs. It seems all available are in use.");
	}

	// Calls the [RPC] method of that name on every MonoBehaviour of this GameObject whose parameters fit the arguments
	// (a trailing PhotonMessageInfo parameter receives the message info). A method returning IEnumerator runs as a coroutine.
	internal void ExecuteRpc(string methodName, object[] parameters, PhotonMessageInfo info)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (mb == null) continue;
			foreach (MethodInfo m in RpcMethodsOf(mb.GetType()))
			{
				if (m.Name != methodName) continue;
				object[] args = Fit(m.GetParameters(), parameters, info);
				if (args == null) continue;
				found = true;
				object result;
				try { result = m.Invoke(mb, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				IEnumerator routine = result as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
		}
		if (!found)
		{
			string types = "";
			foreach (object p in parameters) types += (types.Length > 0 ? ", " : "") + (p == null ? "null" : p.GetType().Name);
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] property that takes the arguments (" + types + ")");
		}
	}

	static List<MethodInfo> RpcMethodsOf(Type type)
	{
		List<MethodInfo> list;
		if (rpcMethods.TryGetValue(type, out list)) return list;
		list = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.IsDefined(typeof(RPCAttribute), true)) list.Add(m);
		rpcMethods[type] = list;
		return list;
	}

	static object[] Fit(ParameterInfo[] ps, object[] parameters, PhotonMessageInfo info)
	{
		object[] args = parameters;
		if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
		{
			args = new object[ps.Length];
			Array.Copy(parameters, args, parameters.Length);
			args[parameters.Length] = info;
		}
		else if (ps.Length != parameters.Length) return null;
		for (int i = 0; i < ps.Length; i++)
		{
			Type t = ps[i].ParameterType;
			if (args[i] == null ? t.IsValueType && Nullable.GetUnderlyingType(t) == null : !t.IsInstanceOfType(args[i])) return null;
		}
		return args;
	}
}
