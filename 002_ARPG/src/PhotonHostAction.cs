/*
 * Synchronises a Photon room for the action battle. ActionPhotonHost is a networked object that
 * the master client creates; its owner counts as host, and it drops to offline mode when the app
 * pauses. ActionRPC keeps shared battle state (next stage, defeated enemies, chat senders). Most
 * of its public methods apply an event locally and then send the same RPC to the other players,
 * buffering the ones late joiners must replay. Handlers that act on the battle need getGimmick to
 * have set main, and otherwise do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorbetor;

////ActionPhotonHost///////////////////////
public class ActionPhotonHost : Photon.MonoBehaviour
{
	static ActionPhotonHost instance = null;
	static public void Create()
	{
		// Only the master client creates it, so the host object belongs to that client.
		if(PhotonNetwork.isMasterClient == true){
			PhotonNetwork.Instantiate("Action/PhotonHost",Vector3.zero,Quaternion.identity,0);
		}
	}

	static public ActionPhotonHost getInstance()
	{
		return instance;
	}
	bool	mSetParent = false;
	float	mDisconTime = 0;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update()
	{
		// Polls each frame until ActionMain exists, then parents under it once.
		if( mSetParent == false && ActionMain.getInstance() != null ){
			mSetParent = true;
			instance.transform.parent = ActionMain.getInstance().transform;
		}
	}

	public bool isHost()
	{
		return photonView.isMine;
	}

	void OnApplicationPause( bool pause )
	{
		// Pausing disconnects and switches to offline mode. On resume it does the same if a
		// deadline was set in mDisconTime and has passed, then clears the deadline.
		if( pause ){
			PhotonNetwork.Disconnect();
			PhotonNetwork.offlineMode = true;
		}else{
			if( mDisconTime > 0 && Time.realtimeSinceStartup > mDisconTime ){
				PhotonNetwork.Disconnect();
				PhotonNetwork.offlineMode = true;
			}
			mDisconTime = 0;
		}
	}
}

///ActionRPC//////////////////////
public class ActionRPC : Photon.MonoBehaviour {
	static ActionRPC instance = null;
	static public ActionRPC getInstance()
	{
		return instance;
	}

	public bool isHost()
	{
		if(ActionPhotonHost.getInstance() == null){
			return PhotonNetwork.isMasterClient;
		}
		return ActionPhotonHost.getInstance().isHost();
	}

	ARPG.Action.Utility.RPCWrapper rpc;
	List<string> ids;
	ActionMain main;
	int	next_stage;
	ARPG.Action.ActionGimmickManager gimmicks;
	string pid;//ユーザID
	string[] last_mess;
	List<int> enemy_id;

	void Awake()
	{
		instance = this;
		rpc = new ARPG.Action.Utility.RPCWrapper(photonView);
		ids = new List<string>();
		enemy_id = new List<int>();
		gimmicks = PhotonRoot.AddComponent<ARPG.Action.ActionGimmickManager>();
	}

	public ARPG.Action.ActionGimmickManager getGimmick(ActionMain m)
	{
		main = m;
		gimmicks.setMain(m);
		return gimmicks;
	}

	public void getTreasure(long gacha_id)
	{
		getTreasureRPC(gacha_id.ToString());
		// OthersBuffered keeps the RPC on the server, so players who join later receive it too.
		// The local call comes first because the sender is not among the targets.
		rpc.RPC("getTreasureRPC",PhotonTargets.OthersBuffered,gacha_id.ToString());
	}

	[RPC]
	void getTreasureRPC(string gacha_id)
	{
		if(main != null){
			main.addTreasure(gacha_id);
		}
	}

	/// <summary>
	/// 次のステージ
	/// </summary>
	/// <value>The position.</value>
	public int NextStage
	{
		get{
			return next_stage;
		}
		set{
			//自分にも送る
			setNextStageRPC(value);
			//残りの全員に送る
			rpc.RPC("setNextStageRPC",PhotonTargets.OthersBuffered,value);
		}
	}
	
	[RPC]
	void setNextStageRPC(int stg)
	{
		// The stage only moves forward: with next_stage 2, a value of 1 is ignored and 3 is taken,
		// so replayed buffered RPCs cannot lower it.
		if(stg> next_stage){
			next_stage = stg;
		}
	}

	//残り時間設定
	public void setTime(int t)
	{
		// Sent to the others only; the caller does not apply the time to itself.
		rpc.RPC("setTimeRPC",PhotonTargets.Others,t);
	}
	
	[RPC]
	void setTimeRPC(int t)
	{
		if(main == null){
			return;
		}
		main.setTime(t);
	}

	public void activateGimmick(int order,int stage,bool self=false)
	{
		// With self, the local gimmick is activated with stage -1, while the others receive the
		// given stage.
		if(self == true){
			Dorbetor.Log.landatia("ActionRPC.activateGimmick order:"+order+" stage:"+stage);
			gimmicks.Activate(order,-1,false);
		}
		rpc.RPC("activateGimmickRPC",PhotonTargets.OthersBuffered,order,stage);
	}
	[RPC]
	void activateGimmickRPC(int order,int stg)
	{
		Dorbetor.Log.landatia("ActionRPC.activateGimmickRPC order:"+order+" stage:"+stg);
		gimmicks.Activate(order,stg, false);
	}

	public void removeBossAppear()
	{
		rpc.RPC("removeBossAppearRPC",PhotonTargets.OthersBuffered);
	}

	[RPC]
	void removeBossAppearRPC()
	{
		gimmicks.removeBossAppear = true;
	}

	public void sendIsTyping(string id,bool isTyping)
	{
		sendIsTypingRPC(id,isTyping);
		rpc.RPC("sendIsTypingRPC",PhotonTargets.Others,id,isTyping);
	}

	[RPC]
	void sendIsTypingRPC(string id,bool isTyping)
	{
		Action2D m = Action2D.get();
		if (m != null)
		{
			m.setIsTyping(id, isTyping);
		}
	}

	public void setPlayerId(string id)
	{
		pid = id;
	}

	public void sendChatMessage(string id, string msg,bool auto)
	{
		sendChatMessageRPC(id, msg, auto);
		rpc.RPC("sendChatMessageRPC", PhotonTargets.Others, id, msg, auto);
	}
	
	[RPC]
	void sendChatMessageRPC(string id, string msg,bool auto)
	{
		Action2D m = Action2D.get();
		if (m != null)
		{
			// Messages from that id are dropped while Meeting is set, before the sender is
			// recorded in ids.
			if( ActionMain.getInstance().Meeting && id == "3151" ){
				//ミーティング中はオフ
				return;
			}else{
				m.setChatMessage(id, msg, auto);
			}
		}
		else if(auto==false){
			// While no Action2D exists, the last non-automatic message is kept so sendLastMessage
			// can show it later.
			last_mess = new string[]{id,msg};
		}

		// The first message from each id other than this player's triggers the PlayerComes auto
		// word; restart does not clear ids, so this fires once per id.
		if(ids.Contains(id) == false){
			ids.Add(id);
			if(id != pid){//ユーザID
				if(main == null){
					return;
				}
				//自動会話で相手を呼び当てる
				main.sendAutoWord(ActionMain.AutoWord.ID.PlayerComes);
			}
		}
	}
	//チャットをまた出す
	public void sendLastMessage()
	{
		if(last_mess != null){
			Action2D m = Action2D.get();
			if (m != null)
			{
				m.setChatMessage(last_mess[0],last_mess[1],false);
			}
		}
	}

	//敵が死んだ
	public void deadEnemy(int id)
	{
		if(id < 0){
			return;
		}
		deadEnemyRPC(id);
		rpc.RPC("deadEnemyRPC",PhotonTargets.OthersBuffered,id);
	}

	[RPC]
	void deadEnemyRPC(int id)
	{
		// Buffered replays can repeat an id, so it is added only once; addEnemy adds without this
		// check.
		if(!enemy_id.Contains(id)){
			enemy_id.Add(id);
		}
	}

	//敵追加
	public void addEnemy(int id)
	{
		enemy_id.Add(id);
	}

	public bool containsEnemy(int id)
	{
		return enemy_id.Contains(id);
	}

	//時間終了
	public void timeup()
	{
		timeupRPC();
		rpc.RPC("timeupRPC",PhotonTargets.Others);
	}

	[RPC]
	void timeupRPC()
	{
		if(main != null){
			main.timeup();
		}
	}

	public void restart(string id,string name)
	{
		restartRPC(id,name);
		rpc.RPC("restartRPC",PhotonTargets.Others,id,name);
	}
	[RPC]
	void restartRPC(string id,string name)
	{
		// Resets the shared stage and enemy list on every client before ActionMain restarts.
		next_stage = 0;
		enemy_id.Clear();
		if(main != null){
			main.restartRPC(id,name);
		}
	}

	public void sendGood(string id)
	{
		rpc.RPC("sendGoodRPC",PhotonTargets.Others,id);
	}

	[RPC]
	void sendGoodRPC(string id)
	{
		Action2D m = Action2D.get();
		if (m != null)
		{
			m.getGood(id);
		}
	}

	void OnDestroy()
	{
		Log.d("OnDestroy");
	}


	public bool Connected{get{return connected;}}
	bool connected = false;
	bool disconnected = false;
	void connect()
	{
		connected = true;
	}

	public void finish()
	{
		// Removes this player's buffered RPCs from the server so later joiners do not replay them.
		PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
	}

	void OnCreatedRoom()//ルームを自分が作成したらマスタークライアント
	{
		connect();
		setHostPlayer(photonView.owner);
	}


	void OnPhotonPlayerConnected(PhotonPlayer np)//ルームに自分がいる時に他のプレイヤーが入室したら呼ばれる
	{
		// The master tells each newcomer who owns this view.
		if(PhotonNetwork.isMasterClient){
			//新しく入室したプレイヤーにRPC送り返し
			rpc.RPC("setHostPlayer",np,photonView.owner);
		}
	}

	[RPC]
	void setHostPlayer(PhotonPlayer np)
	{
	}

	void OnLeftRoom()//ルームを退出した時に呼ばれる
	{
		Log.e(string.Format("OnLeftRoom[{0}]",PhotonNetwork.isMasterClient ));

		ActionMain m = ActionMain.getInstance();
		if( m != null ){
			// Leaving the room is recorded as a disconnection in ActionMain's data.
			m.getApolloData().mIsDisconnected = true;
		}
				
	}
	
	void OnJoinedRoom()//ルームに入室成功した時に呼ばれる
	{
		connect();
	}

	void OnDisconnectedFromServer()
	{
		connected = false;
		disconnected = true;
	}
	
}
