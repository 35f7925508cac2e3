// Stand-in for PhotonNetwork (Photon PUN classic): offline mode as PUN has it (local rooms, RPCs and Instantiate run locally, callbacks
// sent by name to every active MonoBehaviour's GameObject). The game's Photon server is not rebuilt: ConnectUsingSettings reaches, on
// the next frame, a plain stand-in in this process that no other player reaches. Its lobby holds no other rooms, so joining a room by
// name fails, and a room made there holds this player alone, as master client.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	static bool isOffline;
	static Room currentRoom;
	static PeerState peerState = PeerState.PeerCreated;
	static ConnectionProtocol protocol = ConnectionProtocol.Udp;
	static readonly PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
	static PhotonHandler handler;

	// Whether a player's instantiated objects are destroyed when that player leaves.
	public static bool autoCleanUpPlayerObjects = true;

	public static bool offlineMode
	{
		get { return isOffline; }
		set
		{
			if (value == isOffline) return;
			if (value && peerState != PeerState.PeerCreated && peerState != PeerState.Disconnected)
			{
				Debug.LogError("Can't start OFFLINE mode while connected!");
				return;
			}
			isOffline = value;
			LeaveLocalRoom();
			if (isOffline) SendMonoMessage("OnConnectedToMaster");
		}
	}

	public static PeerState connectionStateDetailed
	{
		get { return isOffline ? (currentRoom != null ? PeerState.Joined : PeerState.ConnectedToMaster) : peerState; }
	}

	public static Room room { get { return currentRoom; } }
	public static PhotonPlayer player { get { return localPlayer; } }
	public static string playerName { get { return localPlayer.name; } set { localPlayer.name = value; } }
	public static PhotonPlayer[] playerList { get { return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[0]; } }
	public static bool isMasterClient { get { return isOffline || (currentRoom != null && currentRoom.players.Count > 0 && currentRoom.players[0] == localPlayer); } }
	public static bool isNonMasterClientInRoom { get { return !isMasterClient && currentRoom != null; } }

	// Connects with the project's settings; on the next frame the client is on the master server and, as PUN joins the lobby by
	// default, in the lobby: OnConnectedToPhoton, then OnJoinedLobby.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (peerState != PeerState.PeerCreated && peerState != PeerState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + peerState);
			return false;
		}
		if (isOffline)
		{
			isOffline = false;
			LeaveLocalRoom();
			Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
		}
		peerState = PeerState.ConnectingToMasterserver;
		Handler().Schedule(Connected);
		return true;
	}

	static void Connected()
	{
		if (peerState != PeerState.ConnectingToMasterserver) return;
		Debug.Log("Photon connected (" + protocol + ") to the local stand-in.");
		peerState = PeerState.JoinedLobby;
		SendMonoMessage("OnConnectedToPhoton");
		SendMonoMessage("OnJoinedLobby");
	}

	// Selects UDP or TCP for the next connection (a fresh peer, so the state is PeerCreated again).
	public static bool SwitchToProtocol(ConnectionProtocol cp)
	{
		protocol = cp;
		if (!isOffline) peerState = PeerState.PeerCreated;
		return true;
	}

	// Leaves the room and calls OnDisconnectedFromPhoton at once; in offline mode it also ends offline mode.
	public static void Disconnect()
	{
		if (isOffline)
		{
			isOffline = false;
			LeaveLocalRoom();
			peerState = PeerState.PeerCreated;
			SendMonoMessage("OnDisconnectedFromPhoton");
			return;
		}
		if (peerState == PeerState.PeerCreated || peerState == PeerState.Disconnected) return;
		LeaveLocalRoom();
		peerState = PeerState.PeerCreated;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom")) return false;
		EnterLocalRoom(roomName, roomOptions);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom")) return false;
		// Offline, PUN makes the room; online, no room but this client's own could exist, and this client is not in one.
		if (isOffline) EnterLocalRoom(roomName, null);
		else Handler().Schedule(() => SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" }));
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("JoinOrCreateRoom")) return false;
		EnterLocalRoom(roomName, roomOptions);
		return true;
	}

	static bool CanEnterRoom(string operation)
	{
		if (!isOffline && peerState != PeerState.JoinedLobby)
		{
			Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		if (currentRoom != null)
		{
			Debug.LogError(operation + " failed. In offline mode you still have to leave a room to enter another.");
			return false;
		}
		return true;
	}

	// A room is made on the spot, with the local player (actor 1) as its master client.
	static void EnterLocalRoom(string roomName, RoomOptions options)
	{
		currentRoom = new Room(roomName, options);
		if (!isOffline) peerState = PeerState.Joined;
		localPlayer.ChangeID(1);
		currentRoom.players.Add(localPlayer);
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
	}

	static void LeaveLocalRoom()
	{
		if (peerState == PeerState.Joined) peerState = PeerState.JoinedLobby;
		currentRoom = null;
		localPlayer.ChangeID(-1);
	}

	// Loads the prefab from Resources, clones it and gives its PhotonViews fresh view ids owned by the local player.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (currentRoom == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		if (prefab.GetComponent<PhotonView>() == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		PhotonView first = null;
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
		{
			view.ownerId = localPlayer.ID;
			view.viewID = PhotonView.AllocateViewID(localPlayer.ID);
			if (first == null) first = view;
		}
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(localPlayer, time, first), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	// Destroys a networked GameObject; only its owner (or the master client for scene objects) may do so.
	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view != null && !view.isMine && !(isMasterClient && !view.isOwnerActive))
		{
			Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
			return;
		}
		Object.Destroy(targetGo);
	}

	// Buffered RPCs live on the server for players who join later; an offline room has no such buffer, so there is nothing to remove.
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (targetPlayer != null && !targetPlayer.isLocal && !isMasterClient)
			Debug.LogError("Error; Only the MasterClient can call RemoveRPCs for other players.");
	}

	public static void RemoveRPCs(PhotonView targetPhotonView)
	{
		if (targetPhotonView != null && !isMasterClient && !targetPhotonView.isMine)
			Debug.LogError("Error; Only the MasterClient can call RemoveRPCs for other players' views.");
	}

	static double time { get { return Time.time; } }

	// RPC delivery: in a room, All/AllBuffered/MasterClient run the method here (the local player is the master client of its
	// room); Others/OthersBuffered go to the other players, of whom there are none.
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!CanSendRpc(methodName)) return;
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient))
			view.ExecuteRpc(methodName, parameters ?? new object[0], new PhotonMessageInfo(localPlayer, time, view));
	}

	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] parameters)
	{
		if (!CanSendRpc(methodName)) return;
		if (targetPlayer == null)
		{
			Debug.LogError("RPC \"" + methodName + "\" has no target player.");
			return;
		}
		if (targetPlayer.isLocal)
			view.ExecuteRpc(methodName, parameters ?? new object[0], new PhotonMessageInfo(localPlayer, time, view));
	}

	static bool CanSendRpc(string methodName)
	{
		if (!isOffline && peerState != PeerState.Joined && peerState != PeerState.JoinedLobby)
		{
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return false;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped: " + methodName);
			return false;
		}
		return true;
	}

	// Sends a PUN callback by name, with SendMessage, to every GameObject that has an active MonoBehaviour.
	internal static void SendMonoMessage(string methodName, params object[] parameters)
	{
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (Object found in Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			GameObject go = ((Component)found).gameObject;
			if (go == null || !done.Add(go)) continue;
			if (parameters == null || parameters.Length == 0) go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			else if (parameters.Length == 1) go.SendMessage(methodName, parameters[0], SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(methodName, parameters, SendMessageOptions.DontRequireReceiver);
		}
	}

	static PhotonHandler Handler()
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		return handler;
	}
}
