/*
 * Runs a multiplayer dungeon session as a state machine on top of Photon and the game's web
 * server. The public connect methods reset parameters and pick a start state. changeState runs the
 * one-time entry action for a new state (the underscored methods), and Update runs the per-frame
 * method for the current state, while Photon callbacks and RPCs move the machine on. A session
 * connects to Photon by UDP, falls back to TCP, then searches for, joins or creates a room. The
 * creator broadcasts the dungeon as deflated JSON so every player builds the same Room, Stage,
 * Order and Obj tree. While running, the client reports room status to the server, and a rematch
 * flow prepares a new room, reconnects and joins it.
 */
using Dcs.CmnAccount;
using ExitGames.Client.Photon;
using Ionic.Zlib;
using Dorbetor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Matching : Photon.MonoBehaviour
{
	/// <summary>
	/// Error codes stored by error(); only the first one set after initParam is kept, and getError
	/// returns it.
	/// </summary>
	public enum ERROR
	{
		NONE,
		NET,
		SERVER,
		DONT_CONNECT_NETWORK,
		DONT_INPUT_ROOMID,
		DONT_FIND_ROOM,
		ROOM_IS_FULL,
		DONT_CREATE_ROOM,
		DONT_CREATE_DUNGEON_DATA,
		DONT_CREATE_ROOMID,
		DISCONNECT_FROM_SERVER,
		DONT_PREPARE_REMATCH,
		DONT_CONNECT_PHOTON,
		DONT_REMATCH_ROOM,
		DONT_REMATCH,
		DONT_MULTI
	}

	/// <summary>
	/// Transport used for the current Photon connection attempt. It is NONE until WaitUDP or
	/// WaitTCP is entered.
	/// </summary>
	public enum PROTOCOL
	{
		NONE,
		TCP,
		UDP
	}

	/// <summary>
	/// Machine states. Entry work lives in changeState and per-frame work in Update. Error doubles
	/// as the empty marker for mNext.
	/// </summary>
	private enum State
	{
		WaitUDP,
		WaitTCP,
		SearchRoom,
		SearchTargetRoom,
		CreateDAR,
		WaitEvent,
		Running,
		Disconnect,
		RematchPrepare,
		Rematch,
		RematchConnectPhoton,
		RematchWaitPhoton,
		RematchConnectRoom,
		RematchWaitBegin,
		Error
	}

	public enum ConnectType
	{
		NO,
		SINGLE,
		OPEN,
		JOIN,
		INVITE,
		TICKET
	}

	/// <summary>
	/// Coarse state reported to callers by getConnectionState.
	/// </summary>
	public enum CONNECTION_STATE
	{
		DISCONNECT,
		FIND_SERVER,
		HAS_CONNECTION,
		ERROR
	}

	/// <summary>
	/// Values produced by casting Obj.level in bossType; _MAX is returned for objects that are not
	/// of the boss type.
	/// </summary>
	public enum BossType
	{
		Start,
		End,
		_MAX
	}

	private enum CollectState
	{
		All,
		Rematch,
		Close
	}

	/// <summary>
	/// Values produced by casting the __ga field in Obj.parent.
	/// </summary>
	public enum ObjParent
	{
		NO,
		Player,
		Camera,
		_MAX
	}

	private class NodeData
	{
		public long uid;

		public string key = string.Empty;
	}

	private class Response
	{
		public long rid;

		public Matching.Room dun;
	}

	public class MultiGhost
	{
		public long actor_id;

		public string name;
	}

	/// <summary>
	/// Dungeon data for one room. It is built either from the server response or by JSON decoding
	/// the broadcast copy. The rates hp, atk and def are pushed into enemy objects by init.
	/// </summary>
	public class Room
	{
		public long room_id;

		public List<int> invite;

		public int time;

		public List<Matching.Stage> stage;

		private float hp;

		private float atk;

		private float def;

		public Room()
		{
		}

		/// <summary>
		/// Copies the server room and converts each server stage in order, so stage order matches
		/// the server array.
		/// </summary>
		public Room(SSvMatchingRoom data)
		{
			this.room_id = data.room_id;
			this.time = data.time;
			this.hp = data.hp;
			this.atk = data.atk;
			this.def = data.def;
			this.stage = new List<Matching.Stage>();
			int i = 0;
			int num = data.stage.Length;
			while (i < num)
			{
				this.stage.Add(new Matching.Stage(data.stage[i]));
				i++;
			}
		}

		/// <summary>
		/// Visits every object of every order of every stage with this room's three rates. Call it
		/// after construction or decoding and before reading Obj.lvData, which stays null until
		/// then.
		/// </summary>
		public void init()
		{
			foreach (Matching.Stage current in this.stage)
			{
				foreach (Matching.Order current2 in current.order)
				{
					foreach (Matching.Obj current3 in current2.obj)
					{
						current3.init(this.hp, this.atk, this.def);
					}
				}
			}
		}
	}

	public class Stage
	{
		public int stage_id;

		public string model;

		public string minimap;

		public Vector3 start;

		public int angle;

		public List<Matching.Order> order;

		public float light_probes;

		public string env_sound;

		public Stage()
		{
		}

		/// <summary>
		/// Converts the server start vector to a Unity Vector3 and wraps each server order, keeping
		/// their sequence.
		/// </summary>
		public Stage(SSvMatchingStage data)
		{
			this.stage_id = data.stage_id;
			this.model = data.model;
			this.minimap = data.minimap;
			this.start = Matching.ConvSSvVec3(data.start);
			this.angle = data.angle;
			this.light_probes = data.light_probes;
			this.env_sound = data.env_sound;
			this.order = new List<Matching.Order>();
			foreach (SSvMatchingOrder current in data.order)
			{
				this.order.Add(new Matching.Order(current));
			}
		}
	}

	public class Order
	{
		public int index;

		public List<Matching.Obj> obj;

		public Order()
		{
		}

		public Order(SSvMatchingOrder data)
		{
			this.index = data.index;
			this.obj = new List<Matching.Obj>();
			foreach (SSvMatchingObj current in data.obj)
			{
				this.obj.Add(new Matching.Obj(current));
			}
		}
	}

	/// <summary>
	/// One placed dungeon object whose meaning depends on type. The generic fields level, level2,
	/// level3, radius and __ga are read back through type-checked getters. A getter called for the
	/// wrong type logs an error and returns a neutral value such as 0, -1, false or null.
	/// </summary>
	public class Obj
	{
		public int local_id;

		public int target;

		public int type;

		public Vector3 pos;

		private int level;

		private int level2;

		private int level3;

		private Matching.LvData lv_data;

		private float radius;

		private long __ga;

		private ARPG.Action.EnemyParam mEnemy;

		private ARPG.Action.EffectParam mEffect;

		private int __em;

		private int __ef;

		private int __emra;

		/// <summary>
		/// Lazy-load flags. They are cleared on first access, so a null lookup result is cached and
		/// not retried.
		/// </summary>
		private bool initEnm = true;

		private bool initEff = true;

		/// <summary>
		/// Only type 8 has targets; trueTarget is the plain target field and falseTarget reuses
		/// __ef.
		/// </summary>
		public int trueTarget
		{
			get
			{
				if (this.type != 8)
				{
					Log.e("Obj is not Rate");
					return 0;
				}
				return this.target;
			}
		}

		public int falseTarget
		{
			get
			{
				if (this.type != 8)
				{
					Log.e("Obj is not Rate");
					return 0;
				}
				return this.__ef;
			}
		}

		/// <summary>
		/// For every type except 8, loads the effect from the data manager by __ef on first access
		/// and returns the cached value afterwards.
		/// </summary>
		public ARPG.Action.EffectParam effect
		{
			get
			{
				if (this.type == 8)
				{
					Log.e("Rate obj dont has effect");
					return null;
				}
				if (this.initEff)
				{
					this.initEff = false;
					this.mEffect = ARPG.Action.DataManager.@get().Effect(this.__ef);
				}
				return this.mEffect;
			}
		}

		/// <summary>
		/// Types 2, 3 and 10 keep their duration in the radius field.
		/// </summary>
		public float time
		{
			get
			{
				if (this.type != 3 && this.type != 2 && this.type != 10)
				{
					Log.e("Obj is not Timer");
					return 0f;
				}
				return this.radius;
			}
		}

		/// <summary>
		/// For type 8, radius is read as a flag: any value above 0.5 counts as enabled, so 1.0 is
		/// true and 0.0 is false.
		/// </summary>
		public bool isEnable
		{
			get
			{
				if (this.type != 8)
				{
					Log.e("Obj is not Rate");
					return false;
				}
				return this.radius > 0.5f;
			}
		}

		/// <summary>
		/// Only types 1 and 5 read radius as a distance.
		/// </summary>
		public float range
		{
			get
			{
				if (this.type != 1 && this.type != 5)
				{
					Log.e("Obj type dont have range");
					return 0f;
				}
				return this.radius;
			}
		}

		/// <summary>
		/// Available for type 0 only, and only after init has run. Before that the field is null.
		/// </summary>
		public Matching.LvData lvData
		{
			get
			{
				if (this.type != 0)
				{
					Log.e("Obj is not Enemy");
					return null;
				}
				return this.lv_data;
			}
		}

		/// <summary>
		/// Type 0 looks up its enemy parameters by __em once and caches the result, like the effect
		/// getter.
		/// </summary>
		public ARPG.Action.EnemyParam enemy
		{
			get
			{
				if (this.type != 0)
				{
					Log.e("Obj is not Enemy");
					return null;
				}
				if (this.initEnm)
				{
					this.initEnm = false;
					this.mEnemy = ARPG.Action.DataManager.@get().Enemy(this.__em);
				}
				return this.mEnemy;
			}
		}

		/// <summary>
		/// Type 0 uses __emra and type 15 uses level. Other types return level only if the effect
		/// getter has already loaded a non-null effect, so calling it before effect logs an error
		/// and returns 0.
		/// </summary>
		public int rotate
		{
			get
			{
				if (this.type == 0)
				{
					return this.__emra;
				}
				if (this.type == 15)
				{
					return this.level;
				}
				if (this.mEffect != null)
				{
					return this.level;
				}
				Log.e("Obj type dont have rotate");
				return 0;
			}
		}

		public int warningID
		{
			get
			{
				if (this.type != 10)
				{
					Log.e("Obj is not Warning2D");
					return -1;
				}
				return this.level;
			}
		}

		public int countSize
		{
			get
			{
				if (this.type != 11)
				{
					Log.e("Obj is not Counter");
					return -1;
				}
				return this.level;
			}
		}

		public int countOrder
		{
			get
			{
				if (this.type != 11)
				{
					Log.e("Obj is not Counter");
					return -1;
				}
				return this.level2;
			}
		}

		/// <summary>
		/// Both type 0 and type 6 carry a __ga value; other types get -1.
		/// </summary>
		public long gacha
		{
			get
			{
				if (this.type != 0 && this.type != 6)
				{
					Log.e("Obj type dont have gacha");
					return -1L;
				}
				return this.__ga;
			}
		}

		/// <summary>
		/// Unlike the other getters, a wrong type is only logged: __ga is still cast and returned.
		/// </summary>
		public Matching.ObjParent parent
		{
			get
			{
				if (this.type != 9)
				{
					Log.e("Obj type dont have parent");
				}
				return (Matching.ObjParent)this.__ga;
			}
		}

		/// <summary>
		/// level is cast to BossType, so 0 is Start and 1 is End.
		/// </summary>
		public Matching.BossType bossType
		{
			get
			{
				if (this.type != 12)
				{
					Log.e("Obj is not Boss");
					return Matching.BossType._MAX;
				}
				return (Matching.BossType)this.level;
			}
		}

		public int tutorialID
		{
			get
			{
				if (this.type != 13)
				{
					Log.e("Obj is not Tutorial");
					return -1;
				}
				return this.level;
			}
		}

		public int tutorialCursor
		{
			get
			{
				if (this.type != 13)
				{
					Log.e("Obj is not Tutorial");
					return -1;
				}
				return this.level2;
			}
		}

		public int tutorialButton
		{
			get
			{
				if (this.type != 13)
				{
					Log.e("Obj is not Tutorial");
					return -1;
				}
				return this.level3;
			}
		}

		/// <summary>
		/// For type 17 the damage amount is kept in level2.
		/// </summary>
		public int damageValue
		{
			get
			{
				if (this.type != 17)
				{
					Log.e("Obj is not DamageFloor");
					return -1;
				}
				return this.level2;
			}
		}

		public Obj()
		{
		}

		/// <summary>
		/// Copies the raw server object as is. The generic level fields are only read back through
		/// the type-specific getters.
		/// </summary>
		public Obj(SSvMatchingObj data)
		{
			this.local_id = data.local_id;
			this.target = data.target;
			this.type = data.type;
			this.pos = Matching.ConvSSvVec3(data.pos);
			this.level = data.lv1;
			this.level2 = data.lv2;
			this.level3 = data.lv3;
			this.radius = data.radius;
			this.__ga = data.__ga;
			this.__em = data.__em;
			this.__ef = data.__ef;
			this.__emra = data.__emra;
		}

		/// <summary>
		/// Only type 0 gets level data. Each stat is the room rate times the object's level field
		/// divided by 10000; for example a rate of 2.0 with level 5000 gives hp 1.0. atk and matk
		/// share one value, as do def and mdef.
		/// </summary>
		public void init(float hp_rate, float atk_rate, float def_rate)
		{
			if (this.type == 0)
			{
				this.lv_data = new Matching.LvData();
				this.lv_data.hp = hp_rate * (float)this.level / 10000f;
				this.lv_data.atk = (this.lv_data.matk = atk_rate * (float)this.level2 / 10000f);
				this.lv_data.def = (this.lv_data.mdef = def_rate * (float)this.level3 / 10000f);
			}
		}
	}

	public class LvData
	{
		public int lv;

		public float hp;

		public float atk;

		public float matk;

		public float def;

		public float mdef;
	}

	public delegate void CreateRoom(Matching.Room room);

	private delegate void DelayActionDelegate();

	public delegate void DisconnectedCallback();

	private const int PLAYER_LIMIT = 4;

	private const int WEB_RETRY_NUM = 2;

	private const int SEARCH_ROOM_NUM = 3;

	private const float REDELAY_S = 0.5f;

	private const float REDELAY_M = 2f;

	private const float REDELAY_L = 5f;

	/// <summary>
	/// How the current session was started; it decides single-player and invite-room behaviour.
	/// </summary>
	private Matching.ConnectType mConnectType;

	/// <summary>
	/// State to enter when OnJoinedLobby fires. Error means nothing is pending, and the value is
	/// reset to Error after each use.
	/// </summary>
	private Matching.State mNext = Matching.State.Error;

	private Matching.ERROR mError;

	/// <summary>
	/// Non-fatal condition remembered across frames. A full room seen during a join is later turned
	/// into an error by searchTargetRoom.
	/// </summary>
	private Matching.ERROR mWarn;

	private List<int> mInviteIDs;

	private long mRoomID;

	/// <summary>
	/// Room id that was reported full; it is only written here.
	/// </summary>
	private long warnRoom = -1L;

	private int mDungeonID;

	/// <summary>
	/// Starts as Disconnect because initParam accepts a new connection only from that state.
	/// </summary>
	private Matching.State mState = Matching.State.Disconnect;

	private bool mIsOpen = true;

	/// <summary>
	/// JSON of the current room as broadcast by the creator. It is compressed and sent in
	/// OnCreatedRoom.
	/// </summary>
	private string mRoomJson = string.Empty;

	/// <summary>
	/// True when no status report is in flight. running() sends a new report only while this is
	/// true.
	/// </summary>
	private bool mRemindEnd = true;

	/// <summary>
	/// Time in seconds (from now()) of the last status report. resetRemindTime backdates it to
	/// force an early report.
	/// </summary>
	private int mPreRemindSec;

	private bool mIsCollectNewUser = true;

	private List<long> mTicketList;

	/// <summary>
	/// Player count at the last report. It starts at -1, so the first running() call after joining
	/// always differs and reports at once.
	/// </summary>
	private int mPreRoomNum = -1;

	private string mRoomPrepareJson = string.Empty;

	private Matching.DisconnectedCallback mDisconnectCB;

	private bool doneConnect;

	/// <summary>
	/// Seconds between status reports. It is static, so it is shared by all instances. It is
	/// overwritten by the server's interval on success and by 5 on failure.
	/// </summary>
	private static int REMIND_SEC = 60;

	private bool mDoneRemind;

	private static string ROOM_KEY = "ARPG";

	private Matching.Room mRoom;

	private Matching.Room mRoomPrepare;

	/// <summary>
	/// Static, so the protocol of the latest connection attempt is visible through the static
	/// protocol property.
	/// </summary>
	private static Matching.PROTOCOL mProtocol = Matching.PROTOCOL.NONE;

	private int mRematchConnectPhotonCount;

	/// <summary>
	/// Cause codes already sent to the server by sendCause, so each code is reported at most once
	/// per instance.
	/// </summary>
	private List<int> cause_log = new List<int>();

	private MemoryStream mem_st = new MemoryStream();

	public static Matching.PROTOCOL protocol
	{
		get
		{
			return Matching.mProtocol;
		}
	}

	/// <summary>
	/// Sets the prefix added before every Photon room name. For example "ARPG" with room id 123
	/// gives "ARPG123". Null or empty restores "ARPG".
	/// </summary>
	public static void RoomKey(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			Matching.ROOM_KEY = "ARPG";
		}
		else
		{
			Matching.ROOM_KEY = key;
		}
	}

	public void setDisconnectCallback(Matching.DisconnectedCallback cb)
	{
		this.mDisconnectCB = cb;
	}

	public bool isOffline
	{
		get
		{
			return PhotonNetwork.offlineMode;
		}
	}

	/// <summary>
	/// The setter acts only when the value changes and this client is in a room. It opens or closes
	/// the Photon room, forces an immediate status report, and sends a buffered RPC so players
	/// joining later also receive the current value.
	/// </summary>
	public bool isCollectNewUser
	{
		get
		{
			return this.mIsCollectNewUser;
		}
		set
		{
			if (this.mIsCollectNewUser != value && (PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient))
			{
				if (value)
				{
					Log.e("Matching isCollectNewUser false -> true");
					PhotonNetwork.room.open = true;
				}
				else
				{
					Log.i("Matching isCollectNewUser true -> false");
					PhotonNetwork.room.open = false;
				}
				this.resetRemindTime(0);
				this.mIsCollectNewUser = value;
				base.photonView.RPC("setCollectNewUser", PhotonTargets.OthersBuffered, new object[]
				{
					value
				});
			}
		}
	}

	/// <summary>
	/// Running counts as connected only once a room has been built. Every other state except
	/// Disconnect and Error reads as still searching.
	/// </summary>
	public Matching.CONNECTION_STATE getConnectionState()
	{
		if (this.mState == Matching.State.Disconnect)
		{
			return Matching.CONNECTION_STATE.DISCONNECT;
		}
		if (this.mState == Matching.State.Running && this.mRoom != null)
		{
			return Matching.CONNECTION_STATE.HAS_CONNECTION;
		}
		if (this.mState == Matching.State.Error)
		{
			return Matching.CONNECTION_STATE.ERROR;
		}
		return Matching.CONNECTION_STATE.FIND_SERVER;
	}

	/// <summary>
	/// Single-player mode switches Photon to offline mode and goes straight to room creation,
	/// without the UDP or TCP wait.
	/// </summary>
	public void connectSingle(int dungeon_std_id)
	{
		if (this.initParam())
		{
			PhotonNetwork.offlineMode = true;
			this.mConnectType = Matching.ConnectType.SINGLE;
			this.mIsOpen = false;
			this.mDungeonID = dungeon_std_id;
			this.mRoomID = 0L;
			this.mInviteIDs = null;
			this.changeState(Matching.State.CreateDAR, false);
		}
	}

	/// <summary>
	/// Open search: connects first, and after OnJoinedLobby moves to SearchRoom through mNext.
	/// </summary>
	public void connectSearch(int dungeon_std_id)
	{
		UnityEngine.Debug.Log("Matching.connectSearch.start; dungeon_std_id(" + dungeon_std_id + ")");
		if (this.initParam())
		{
			this.mIsCollectNewUser = true;
			this.mConnectType = Matching.ConnectType.OPEN;
			this.mIsOpen = true;
			this.mDungeonID = dungeon_std_id;
			this.mRoomID = 0L;
			this.mInviteIDs = null;
			this.mNext = Matching.State.SearchRoom;
			this.changeState(Matching.State.WaitUDP, false);
		}
		UnityEngine.Debug.Log("Matching.connectSearch.end; dungeon_std_id(" + dungeon_std_id + ")");
	}

	/// <summary>
	/// Joins one known room whose id is the ticket. A failed join ends in an error instead of
	/// creating a room.
	/// </summary>
	public void connectJoin(long ticket_id)
	{
		if (this.initParam())
		{
			this.mIsCollectNewUser = true;
			this.mConnectType = Matching.ConnectType.JOIN;
			this.mIsOpen = true;
			this.mDungeonID = 0;
			this.mRoomID = ticket_id;
			this.mInviteIDs = null;
			this.mNext = Matching.State.SearchTargetRoom;
			this.changeState(Matching.State.WaitUDP, false);
		}
	}

	/// <summary>
	/// The caller's list object is stored and the local user id is added to it, so the caller's
	/// list changes too. The room is created closed to random joiners.
	/// </summary>
	public void connectInvite(int dungeon_id, List<int> uids)
	{
		if (this.initParam())
		{
			this.mIsCollectNewUser = true;
			this.mConnectType = Matching.ConnectType.INVITE;
			this.mIsOpen = false;
			this.mDungeonID = dungeon_id;
			this.mRoomID = 0L;
			this.mInviteIDs = uids;
			this.mInviteIDs.Add(Singleton<UserStatus>.GetInstance().userId);
			this.mNext = Matching.State.CreateDAR;
			this.changeState(Matching.State.WaitUDP, false);
		}
	}

	public void connectTicket(long ticket_id)
	{
		if (this.initParam())
		{
			this.mIsCollectNewUser = true;
			this.mConnectType = Matching.ConnectType.TICKET;
			this.mIsOpen = false;
			this.mDungeonID = 0;
			this.mRoomID = ticket_id;
			this.mInviteIDs = null;
			this.mNext = Matching.State.SearchTargetRoom;
			this.changeState(Matching.State.WaitUDP, false);
		}
	}

	/// <summary>
	/// Rematch needs a networked session; single-player sessions get DONT_MULTI.
	/// </summary>
	public void prepareRematch()
	{
		if (this.isSingle)
		{
			this.error(Matching.ERROR.DONT_MULTI, string.Empty);
		}
		else
		{
			this.changeState(Matching.State.RematchPrepare, false);
		}
	}

	/// <summary>
	/// Allowed only from RematchPrepare. The Rematch state then waits each frame until the prepared
	/// room has arrived.
	/// </summary>
	public void connectRematch()
	{
		if (this.mState != Matching.State.RematchPrepare)
		{
			this.error(Matching.ERROR.DONT_PREPARE_REMATCH, string.Empty);
		}
		else
		{
			this.changeState(Matching.State.Rematch, false);
		}
	}

	/// <summary>
	/// The state is set to Disconnect first, so the disconnect callbacks that follow see it and do
	/// not raise errors. It also re-enables initParam for the next connect call.
	/// </summary>
	public void disconnect()
	{
		this.changeState(Matching.State.Disconnect, false);
		this.disconnectNetwork();
	}

	public Matching.Room dungeon()
	{
		return this.mRoom;
	}

	public Matching.ERROR getError()
	{
		return this.mError;
	}

	/// <summary>
	/// Calls Photon's Disconnect only if initParam started a connection that has not yet been
	/// closed. Any server status record is cleared, and offline mode is left on.
	/// </summary>
	private void disconnectNetwork()
	{
		if (this.doneConnect)
		{
			this.doneConnect = false;
			PhotonNetwork.Disconnect();
		}
		this.deleteRemind();
		PhotonNetwork.offlineMode = true;
	}

	/// <summary>
	/// Returns false and does nothing unless the machine is in Disconnect. After an error,
	/// disconnect() must be called before connecting again. On success it switches Photon online,
	/// disables automatic cleanup of player objects, and clears all session parameters.
	/// </summary>
	private bool initParam()
	{
		if (this.mState == Matching.State.Disconnect)
		{
			PhotonNetwork.Disconnect();
			Matching.mProtocol = Matching.PROTOCOL.NONE;
			PhotonNetwork.autoCleanUpPlayerObjects = false;
			this.doneConnect = true;
			PhotonNetwork.offlineMode = false;
			this.mConnectType = Matching.ConnectType.NO;
			this.mDungeonID = 0;
			this.mError = Matching.ERROR.NONE;
			this.mWarn = Matching.ERROR.NONE;
			this.mInviteIDs = null;
			this.mIsOpen = true;
			this.mRoomID = 0L;
			this.mTicketList = null;
			this.initStartParam();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears per-room data. Rematch preparation reuses it so a new room can be received through
	/// setDAR.
	/// </summary>
	private void initStartParam()
	{
		this.mDoneRemind = false;
		this.mRoom = null;
		this.mRoomJson = string.Empty;
		this.mRemindEnd = true;
		this.mPreRemindSec = 0;
		this.mIsCollectNewUser = true;
	}

	/// <summary>
	/// Registers retry handlers for the matching web calls by name. The status and room update
	/// calls give up at the retry limit, while the error-log call always retries.
	/// </summary>
	private void Awake()
	{
		Boot.Init();
		ServerComm.SetCustomRetryCallback("MatchingDeleteCurrentStatus", new ServerWebAccessManager.DefaultRetryErrorMessageHandler(Matching.retryErrorCallback));
		ServerComm.SetCustomRetryCallback("MatchingUpdateRoom", new ServerWebAccessManager.DefaultRetryErrorMessageHandler(Matching.retryErrorCallback));
		ServerComm.SetCustomRetryCallback("MatchingUpdateCurrentStatus", new ServerWebAccessManager.DefaultRetryErrorMessageHandler(Matching.retryErrorCallback));
		ServerComm.SetCustomRetryCallback("PhotonErrorLog", new ServerWebAccessManager.DefaultRetryErrorMessageHandler(Matching.retryErrorCallback2));
	}

	private void OnDestroy()
	{
		this.disconnect();
	}

	/// <summary>
	/// True for every state from Rematch until the new room has begun. Disconnect and room
	/// callbacks use it to stay in the rematch path.
	/// </summary>
	private bool isRematch
	{
		get
		{
			return this.mState == Matching.State.Rematch || this.mState == Matching.State.RematchConnectPhoton || this.mState == Matching.State.RematchConnectRoom || this.mState == Matching.State.RematchWaitPhoton || this.mState == Matching.State.RematchWaitBegin;
		}
	}

	private bool isSingle
	{
		get
		{
			return this.mConnectType == Matching.ConnectType.SINGLE;
		}
	}

	/// <summary>
	/// Invite and ticket sessions form closed rooms; in them only the master reports room status.
	/// </summary>
	private bool isInviteRoom
	{
		get
		{
			return this.mConnectType == Matching.ConnectType.INVITE || this.mConnectType == Matching.ConnectType.TICKET;
		}
	}

	/// <summary>
	/// Runs the per-frame part of the current state. Several handlers are empty because those
	/// states move on only through callbacks.
	/// </summary>
	private void Update()
	{
		switch (this.mState)
		{
		case Matching.State.WaitUDP:
			this.waitUDP();
			break;
		case Matching.State.WaitTCP:
			this.waitTCP();
			break;
		case Matching.State.SearchRoom:
			this.searchRoom();
			break;
		case Matching.State.SearchTargetRoom:
			this.searchTargetRoom();
			break;
		case Matching.State.CreateDAR:
			this.createDAR();
			break;
		case Matching.State.RematchPrepare:
			this.rematchPrepare();
			break;
		case Matching.State.Rematch:
			this.rematch();
			break;
		case Matching.State.RematchConnectPhoton:
			this.rematchConnectPhoton();
			break;
		case Matching.State.RematchWaitBegin:
			this.rematchWaitBegin();
			break;
		case Matching.State.WaitEvent:
			break;
		case Matching.State.Running:
			this.running();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only the first error is kept and acted on; later calls are only logged. The network is shut
	/// down before the state becomes Error.
	/// </summary>
	private void error(Matching.ERROR code, string mes = "")
	{
		if (this.mError != Matching.ERROR.NONE)
		{
			Log.e("MatchingError Already: " + code + "  " + mes);
			return;
		}
		this.mError = code;
		this.disconnectNetwork();
		this.changeState(Matching.State.Error, false);
		Log.e("MatchingError:" + code + "  " + mes);
	}

	private Matching.ERROR warn
	{
		get
		{
			return this.mWarn;
		}
		set
		{
			this.mWarn = value;
		}
	}

	/// <summary>
	/// Whole seconds since startup, unaffected by time scale. Remind timing is based on it.
	/// </summary>
	private int now()
	{
		return (int)Time.realtimeSinceStartup;
	}

	/// <summary>
	/// mRoomID is set to -1 after any failure. This makes searchRoom try the next candidate and
	/// makes searchTargetRoom report an error. For code 32765 the room id is also remembered and
	/// ROOM_IS_FULL is stored as a warning.
	/// </summary>
	public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Log.v(string.Concat(new object[]
		{
			"OnPhotonJoinRoomFailed [",
			this.mRoomID,
			"] cade:",
			codeAndMsg[0],
			" mes:",
			codeAndMsg[1]
		}));
		if (Convert.ToInt32(codeAndMsg[0]) == 32765)
		{
			this.warn = Matching.ERROR.ROOM_IS_FULL;
			this.warnRoom = this.mRoomID;
		}
		this.mRoomID = -1L;
	}

	/// <summary>
	/// Only the creator gets this. It sends the deflated room JSON to everyone as a buffered RPC,
	/// so players who join later also receive it, then moves to Running, or to RematchWaitBegin
	/// during a rematch.
	/// </summary>
	public void OnCreatedRoom()
	{
		Log.v("OnCreatedRoom");
		base.photonView.RPC("setDAR", PhotonTargets.AllBuffered, new object[]
		{
			this.encodeDeflate(this.mRoomJson)
		});
		if (this.isRematch)
		{
			this.changeState(Matching.State.RematchWaitBegin, false);
		}
		else
		{
			this.changeState(Matching.State.Running, false);
		}
	}

	/// <summary>
	/// Lobby entry completes a connect. The pending mNext state is entered once and then cleared.
	/// </summary>
	public void OnJoinedLobby()
	{
		Log.v("OnJoinedLobby");
		if (this.mNext != Matching.State.Error)
		{
			this.changeState(this.mNext, false);
		}
		this.mNext = Matching.State.Error;
	}

	public void OnConnectionFail(DisconnectCause cause)
	{
		this.OnCommonDisconnect(cause);
	}

	public void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		this.OnCommonDisconnect(cause);
	}

	/// <summary>
	/// During Running the cause is only logged and reported. Before that, only connect and receive
	/// exceptions become DONT_CONNECT_NETWORK; other causes are left to OnDisconnectedFromPhoton.
	/// </summary>
	private void OnCommonDisconnect(DisconnectCause cause)
	{
		Log.e(this.mState + " : " + cause);
		this.sendCause(cause);
		if (this.mState == Matching.State.Running)
		{
			return;
		}
		DisconnectCause disconnectCause = cause;
		if (disconnectCause == DisconnectCause.ExceptionOnConnect || disconnectCause == DisconnectCause.InternalReceiveException)
		{
			this.error(Matching.ERROR.DONT_CONNECT_NETWORK, string.Empty);
		}
	}

	/// <summary>
	/// Maps a disconnect cause to a server code; causes that are not listed are not reported. Code
	/// 0 is sent only if nothing was logged earlier, and repeats are skipped. For example,
	/// Exception sends 0, a later timeout sends 3, and a second timeout sends nothing.
	/// </summary>
	private void sendCause(DisconnectCause cause)
	{
		int cause2;
		switch (cause)
		{
		case DisconnectCause.SecurityExceptionOnConnect:
		case DisconnectCause.AuthenticationTicketExpired:
		case DisconnectCause.InvalidAuthentication:
			cause2 = 2;
			break;
		case DisconnectCause.ExceptionOnConnect:
		case DisconnectCause.InternalReceiveException:
			cause2 = 1;
			break;
		case DisconnectCause.Exception:
			cause2 = 0;
			break;
		case DisconnectCause.InvalidRegion:
			cause2 = 6;
			break;
		case DisconnectCause.MaxCcuReached:
			cause2 = 7;
			break;
		case DisconnectCause.DisconnectByServerLogic:
			cause2 = 5;
			break;
		case DisconnectCause.TimeoutDisconnect:
		case DisconnectCause.DisconnectByServer:
			cause2 = 3;
			break;
		case DisconnectCause.DisconnectByServerUserLimit:
			cause2 = 8;
			break;
		default:
			return;
		}
		if (this.cause_log.Count > 0 && cause2 == 0)
		{
			return;
		}
		if (this.cause_log.Contains(cause2))
		{
			return;
		}
		this.cause_log.Add(cause2);
		this.sendCause(cause2);
	}

	/// <summary>
	/// Fire-and-forget report: the success callback does nothing and both error handlers return
	/// true.
	/// </summary>
	private void sendCause(int photon_cause)
	{
		ServerComm.Request<PhotonErrorLogResponse>(PhotonErrorLogRequest.Create(this.mRoomID, photon_cause), new ServerCommRequestCallback<PhotonErrorLogResponse>(delegate(PhotonErrorLogResponse res)
		{
		}), new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true), new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true));
	}

	/// <summary>
	/// A disconnect while waiting on UDP retries over TCP; a disconnect while waiting on TCP is an
	/// error. During a rematch it moves on to reconnecting. All other cases go to leftRoom.
	/// </summary>
	public void OnDisconnectedFromPhoton()
	{
		Log.v("OnDisconnectedFromPhoton");
		if (this.mState == Matching.State.WaitUDP)
		{
			this.changeState(Matching.State.WaitTCP, false);
			return;
		}
		if (this.mState == Matching.State.WaitTCP)
		{
			this.error(Matching.ERROR.DONT_CONNECT_PHOTON, string.Empty);
		}
		if (this.isRematch)
		{
			this.changeState(Matching.State.RematchConnectPhoton, false);
			return;
		}
		this.leftRoom();
	}

	/// <summary>
	/// If the connection drops while running online, the client switches to offline mode, notifies
	/// the disconnect callback, and recreates the room locally under the same name so play can go
	/// on. Losing the connection in any other online state, apart from Disconnect, is an error.
	/// </summary>
	private void leftRoom()
	{
		if (this.mState == Matching.State.Running)
		{
			if (!PhotonNetwork.offlineMode)
			{
				PhotonNetwork.offlineMode = true;
				if (this.mDisconnectCB != null)
				{
					this.mDisconnectCB();
				}
				try
				{
					if (!PhotonNetwork.CreateRoom(Matching.ROOM_KEY + this.mRoomID, new RoomOptions
					{
						maxPlayers = 4
					}, null))
					{
						this.error(Matching.ERROR.DONT_CREATE_ROOM, " auto left room");
					}
				}
				catch (Exception ex)
				{
					Log.e(ex);
					this.error(Matching.ERROR.DONT_CONNECT_PHOTON, "to offline");
				}
			}
		}
		else if (this.mState != Matching.State.Disconnect && !PhotonNetwork.offlineMode)
		{
			this.error(Matching.ERROR.DONT_CONNECT_PHOTON, " auto left room");
		}
		this.deleteRemind();
	}

	public void OnPhotonMaxCccuReached()
	{
	}

	/// <summary>
	/// leaveOpen is true so the memory stream is still readable after Close. Close must come before
	/// ToArray to flush the final compressed block.
	/// </summary>
	private byte[] encodeDeflate(string data)
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress, true);
		deflateStream.Write(bytes, 0, bytes.Length);
		deflateStream.Close();
		byte[] result = memoryStream.ToArray();
		return result;
	}

	/// <summary>
	/// Reads up to 1024 bytes at a time and grows the result until a read returns 0. A 2500-byte
	/// payload, for example, grows the array to 1024, then 2048, then 2500, then stops.
	/// </summary>
	private string decodeDeflate(byte[] data)
	{
		MemoryStream stream = new MemoryStream(data);
		byte[] array = new byte[0];
		DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
		byte[] array2 = new byte[1024];
		int num = -1;
		while (num != 0)
		{
			num = deflateStream.Read(array2, 0, array2.Length);
			int num2 = array.Length;
			Array.Resize<byte>(ref array, num2 + num);
			Array.Copy(array2, 0, array, num2, num);
		}
		deflateStream.Close();
		return Encoding.UTF8.GetString(array);
	}

	/// <summary>
	/// Buffered RPC that delivers the dungeon. The creator already has mRoom and ignores it. A
	/// joiner decodes the JSON, builds and initialises the room, takes its invite list and starts
	/// running. During a rematch it only moves the state on.
	/// </summary>
	[RPC]
	private void setDAR(byte[] dungeon_bytes)
	{
		string text = this.decodeDeflate(dungeon_bytes);
		Log.v("setDAR");
		if (this.isRematch)
		{
			this.changeState(Matching.State.RematchWaitBegin, false);
			return;
		}
		if (this.mRoom != null)
		{
			return;
		}
		this.mRoomJson = text;
		this.mRoom = NewJSON.JsonDecode<Matching.Room>(this.mRoomJson);
		this.mRoom.init();
		this.mInviteIDs = this.mRoom.invite;
		this.changeState(Matching.State.Running, false);
	}

	/// <summary>
	/// Received from the master. The next status report is scheduled about 10 seconds later rather
	/// than right away.
	/// </summary>
	[RPC]
	private void setCollectNewUser(bool is_collect)
	{
		Log.v("setCollectNewUser [" + is_collect + "]");
		this.mIsCollectNewUser = is_collect;
		this.resetRemindTime(10);
	}

	/// <summary>
	/// Entry for WaitUDP: drops any previous connection and reconnects over UDP. If Photon reports
	/// the disconnect, OnDisconnectedFromPhoton moves to WaitTCP. A player name is set from the
	/// user's actor only when none exists.
	/// </summary>
	private void _waitUDP()
	{
		PhotonNetwork.Disconnect();
		Matching.mProtocol = Matching.PROTOCOL.UDP;
		Log.v("Matching._waitUDP.start; connectionStateDetailed(" + PhotonNetwork.connectionStateDetailed + ")");
		PhotonNetwork.SwitchToProtocol(ConnectionProtocol.Udp);
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
		Log.v("Matching._waitUDP; playerName(" + PhotonNetwork.playerName + ")");
		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
			PhotonNetwork.playerName = Singleton<UserStatus>.GetInstance().playerActor.name;
		}
	}

	private void waitUDP()
	{
	}

	/// <summary>
	/// Same steps as _waitUDP but over TCP. A further disconnect here ends in DONT_CONNECT_PHOTON.
	/// </summary>
	private void _waitTCP()
	{
		PhotonNetwork.Disconnect();
		Matching.mProtocol = Matching.PROTOCOL.TCP;
		Log.v("Matching._waitTCP.start; connectionStateDetailed(" + PhotonNetwork.connectionStateDetailed + ")");
		PhotonNetwork.SwitchToProtocol(ConnectionProtocol.Tcp);
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
		Log.v("Matching._waitTCP; playerName(" + PhotonNetwork.playerName + ")");
		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
			PhotonNetwork.playerName = Singleton<UserStatus>.GetInstance().playerActor.name;
		}
	}

	private void waitTCP()
	{
	}

	/// <summary>
	/// Asks the server for candidate rooms for the dungeon. mTicketList stays null until the reply
	/// arrives, and searchRoom waits on it. A null id array becomes an empty list. Either error
	/// handler ends the search with DONT_FIND_ROOM.
	/// </summary>
	private void _searchRoom()
	{
		this.mTicketList = null;
		this.mRoomID = 0L;
		ServerWebAccessManager.ErrorMessageHandler notFound = delegate(ServerWebResponse res)
		{
			this.error(Matching.ERROR.DONT_FIND_ROOM, string.Empty);
			return true;
		};
		ServerComm.Request<MatchingFindRoomResponse>(MatchingFindRoomRequest.Create(this.mDungeonID), new ServerCommRequestCallback<MatchingFindRoomResponse>(delegate(MatchingFindRoomResponse data)
		{
			long[] room_ids = data.room_ids;
			List<long> list = new List<long>();
			if (room_ids != null)
			{
				foreach (long item in room_ids)
				{
					list.Add(item);
				}
			}
			this.mTicketList = list;
		}), notFound, notFound);
		UnityEngine.Debug.Log("Matching._searchRoom.end;");
	}

	/// <summary>
	/// Tries the candidates one at a time, in the server's order. While a join is pending mRoomID
	/// is positive and nothing happens; a failed join resets it so the next frame takes the next
	/// id. When the list runs out, a new room is created instead.
	/// </summary>
	private void searchRoom()
	{
		if (this.mTicketList == null)
		{
			return;
		}
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Matching.searchRoom.start; mTicketList(",
			this.mTicketList,
			")"
		}));
		if (this.mRoomID < 1L)
		{
			UnityEngine.Debug.Log("Matching.searchRoom; mRoomID(" + this.mRoomID + ")");
			if (this.mTicketList.Count < 1)
			{
				this.changeState(Matching.State.CreateDAR, false);
				UnityEngine.Debug.Log("Matching.searchRoom; bk001");
				return;
			}
			this.mRoomID = this.mTicketList[0];
			UnityEngine.Debug.Log("Matching.searchRoom; bk002");
			this.mTicketList.RemoveAt(0);
			Log.v("searchRoom try ticket [" + this.mRoomID + "]");
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Matching.searchRoom; ROOM_KEY + (",
				Matching.ROOM_KEY,
				"), mRoomID(",
				this.mRoomID,
				")"
			}));
			PhotonNetwork.JoinRoom(Matching.ROOM_KEY + this.mRoomID);
		}
		UnityEngine.Debug.Log("Matching.searchRoom.end;");
	}

	/// <summary>
	/// Entry for join and ticket sessions: tries the given room once. A room id below 1 raises
	/// DONT_INPUT_ROOMID.
	/// </summary>
	private void _searchTargetRoom()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Matching._searchTargetRoom.start; ROOM_KEY(",
			Matching.ROOM_KEY,
			"), mRoomID + (",
			this.mRoomID,
			")"
		}));
		if (this.mRoomID < 1L)
		{
			this.error(Matching.ERROR.DONT_INPUT_ROOMID, string.Empty);
		}
		Log.v("searchTargetRoom try ticket [" + this.mRoomID + "]");
		PhotonNetwork.JoinRoom(Matching.ROOM_KEY + this.mRoomID);
		UnityEngine.Debug.Log("Matching._searchTargetRoom.end");
	}

	/// <summary>
	/// Called each frame while the join is pending. When OnPhotonJoinRoomFailed resets the id, the
	/// stored full-room warning picks the error code.
	/// </summary>
	private void searchTargetRoom()
	{
		if (this.mRoomID < 1L)
		{
			if (this.warn == Matching.ERROR.ROOM_IS_FULL)
			{
				this.error(this.warn, string.Empty);
				this.sendCause(9);
			}
			else
			{
				this.error(Matching.ERROR.DONT_FIND_ROOM, string.Empty);
			}
		}
	}

	/// <summary>
	/// Asks the server for a new room (open flag 1, closed 0), builds the Room from the reply with
	/// the invite list attached, keeps its JSON for broadcasting, then creates the Photon room.
	/// OnCreatedRoom continues the flow.
	/// </summary>
	private void _createDAR()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Matching._createDAR.start; mDungeonID(",
			this.mDungeonID,
			"), mIsOpen(",
			this.mIsOpen,
			"), offlinemode(",
			PhotonNetwork.offlineMode,
			")"
		}));
		Log.v(string.Concat(new object[]
		{
			"createDAR did[",
			this.mDungeonID,
			"] type[",
			this.mIsOpen,
			"] "
		}));
		this.mRoom = null;
		this.mRoomID = 0L;
		// Null error handlers leave failures of this request to the registered default handling.
		ServerComm.Request<MatchingCreateRoomResponse>(MatchingCreateRoomRequest.Create(this.mDungeonID, (!this.mIsOpen) ? 0 : 1), new ServerCommRequestCallback<MatchingCreateRoomResponse>(delegate(MatchingCreateRoomResponse data)
		{
			this.mRoomID = data.room.room_id;
			if (this.mRoomID < 1L)
			{
				this.error(Matching.ERROR.DONT_CREATE_ROOMID, string.Empty);
			}
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"Matching._createDAR cp002, mRoomID(",
				this.mRoomID,
				"), mInviteIDs(",
				NewJSON.JsonEncode(this.mInviteIDs),
				"), GTID(",
				Matching.ROOM_KEY,
				this.mRoomID,
				")"
			}));
			Matching.Room room = new Matching.Room(data.room);
			room.invite = this.mInviteIDs;
			this.mRoomJson = NewJSON.JsonEncode(room);
			this.mRoom = room;
			this.mRoom.init();
			Log.v("createDAR create photon Room[" + this.mRoomID + "]");
			try
			{
				if (!this.createPhotonRoom())
				{
					this.error(Matching.ERROR.DONT_CREATE_ROOM, string.Empty);
				}
			}
			catch (Exception)
			{
				this.error(Matching.ERROR.DONT_CONNECT_PHOTON, string.Empty);
			}
			UnityEngine.Debug.Log("Matching._createDAR cp005");
		}), null, null);
	}

	/// <summary>
	/// Room names are ROOM_KEY followed by the server room id, capped at 4 players.
	/// </summary>
	private bool createPhotonRoom()
	{
		return PhotonNetwork.CreateRoom(Matching.ROOM_KEY + this.mRoomID, new RoomOptions
		{
			maxPlayers = 4
		}, null);
	}

	private void createDAR()
	{
	}

	private IEnumerator delayReconnect(float sec, RequestManager.Reconnector recon)
	{
		yield return new WaitForSeconds(sec);
		recon();
	}

	private IEnumerable delayAction(float sec, Matching.DelayActionDelegate dele)
	{
		yield return new WaitForSeconds(sec);
		dele();
	}

	/// <summary>
	/// Backdates the last report time so that now minus it exceeds REMIND_SEC by offset seconds
	/// less. With now 100, REMIND_SEC 60 and offset 0 the value is 39, so 61 &gt; 60 triggers at
	/// once. With offset 10 it is 49, and the report waits until now passes 109.
	/// </summary>
	private void resetRemindTime(int offset = 0)
	{
		this.mPreRemindSec = this.now() - Matching.REMIND_SEC - 1 + offset;
	}

	/// <summary>
	/// Reports are sent only for online, multi-player sessions with a server room id. A server
	/// interval of 0 turns them off.
	/// </summary>
	private bool isRemindActive
	{
		get
		{
			return !this.isSingle && !PhotonNetwork.offlineMode && this.mRoomID > 0L && Matching.REMIND_SEC > 0;
		}
	}

	/// <summary>
	/// Sends a room status report when the player count has changed or REMIND_SEC has passed, and
	/// no report is in flight. The master sends the room update with the invite list; other players
	/// send their own status only in open rooms. State 1 means still recruiting, which needs
	/// collecting on and fewer than 4 players.
	/// </summary>
	private void running()
	{
		int num = this.now();
		if (this.isRemindActive)
		{
			int playerCount = PhotonNetwork.room.playerCount;
			if (this.mPreRoomNum != playerCount || num - this.mPreRemindSec > Matching.REMIND_SEC)
			{
				if (this.mRemindEnd)
				{
					Log.v("do remind players[" + playerCount + "]");
					this.mRemindEnd = false;
					this.mPreRoomNum = playerCount;
					this.mDoneRemind = true;
					bool flag = 4 <= PhotonNetwork.room.playerCount;
					if (PhotonNetwork.isMasterClient)
					{
						int[] invite;
						if (this.mInviteIDs != null)
						{
							invite = this.mInviteIDs.ToArray();
						}
						else
						{
							invite = new int[0];
						}
						int state;
						if (this.mIsCollectNewUser && !flag)
						{
							state = 1;
						}
						else
						{
							state = 0;
						}
						ServerComm.Request<MatchingUpdateRoomResponse>(MatchingUpdateRoomRequest.Create(state, this.mRoomID, invite.Length, invite), new ServerCommRequestCallback<MatchingUpdateRoomResponse>(delegate(MatchingUpdateRoomResponse data)
						{
							Matching.REMIND_SEC = data.interval;
							this.mPreRemindSec = this.now();
							this.mRemindEnd = true;
						}), new ServerWebAccessManager.ErrorMessageHandler(delegate(ServerWebResponse res)
						{
							Matching.REMIND_SEC = 5;
							this.mPreRemindSec = this.now();
							this.mRemindEnd = true;
							return true;
						}), new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true));
					}
					else if (!this.isInviteRoom)
					{
						int state2;
						if (this.mIsCollectNewUser && !flag)
						{
							state2 = 1;
						}
						else
						{
							state2 = 0;
						}
						ServerComm.Request<MatchingUpdateCurrentStatusResponse>(MatchingUpdateCurrentStatusRequest.Create(state2, this.mRoomID), new ServerCommRequestCallback<MatchingUpdateCurrentStatusResponse>(delegate(MatchingUpdateCurrentStatusResponse data)
						{
							Matching.REMIND_SEC = data.interval;
							this.mPreRemindSec = this.now();
							this.mRemindEnd = true;
						}), new ServerWebAccessManager.ErrorMessageHandler(delegate(ServerWebResponse res)
						{
							Matching.REMIND_SEC = 5;
							this.mPreRemindSec = this.now();
							this.mRemindEnd = true;
							return true;
						}), new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true));
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the server status record only if a report was sent since the last clear, and only if
	/// a room id exists.
	/// </summary>
	private void deleteRemind()
	{
		Log.v("deleteRemind");
		if (!this.mDoneRemind)
		{
			return;
		}
		this.mDoneRemind = false;
		if (this.mRoomID < 1L)
		{
			return;
		}
		ServerComm.Request<MatchingDeleteCurrentStatusResponse>(MatchingDeleteCurrentStatusRequest.Create(), null, new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true), new ServerWebAccessManager.ErrorMessageHandler((ServerWebResponse res) => true));
	}

	/// <summary>
	/// Clears the remind and per-room data, then, unless a prepared room already exists, asks the
	/// server for a new room for the current dungeon. The JSON is sent to everyone with prepareDAR,
	/// so all players share one prepared room.
	/// </summary>
	private void _rematchPrepare()
	{
		this.deleteRemind();
		this.initStartParam();
		if (this.mRoomPrepare == null)
		{
			Log.v("rematchPrepare dont find preparedDungeon. I make new Dungeon!");
			ServerComm.Request<MatchingCreateRoomResponse>(MatchingCreateRoomRequest.Create(ActionSettings.getDungeon().stdId, (!this.mIsOpen) ? 0 : 1), new ServerCommRequestCallback<MatchingCreateRoomResponse>(delegate(MatchingCreateRoomResponse data)
			{
				Matching.Room room = new Matching.Room(data.room);
				if (room.room_id < 1L)
				{
					this.error(Matching.ERROR.DONT_CREATE_ROOMID, string.Empty);
					return;
				}
				room.invite = this.mInviteIDs;
				base.photonView.RPC("prepareDAR", PhotonTargets.AllBuffered, new object[]
				{
					NewJSON.JsonEncode(room)
				});
			}), null, null);
		}
	}

	private void rematchPrepare()
	{
	}

	/// <summary>
	/// The first prepared room wins and later copies are ignored. It also replaces the invite list
	/// with the one inside the prepared room.
	/// </summary>
	[RPC]
	private void prepareDAR(string dungeon_json)
	{
		if (this.mRoomPrepare != null)
		{
			Log.v("prepareDAR but already prepared Dungeon.");
			return;
		}
		this.mRoomPrepareJson = dungeon_json;
		this.mRoomPrepare = NewJSON.JsonDecode<Matching.Room>(this.mRoomPrepareJson);
		this.mRoomPrepare.init();
		this.mInviteIDs = this.mRoomPrepare.invite;
		Log.v("prepareDAR [" + this.mRoomPrepare.room_id + "]");
	}

	private void _rematch()
	{
	}

	/// <summary>
	/// Waits until prepareDAR has supplied a room, then swaps it in as the current room. The state
	/// changes to RematchWaitPhoton before disconnecting, so the disconnect callback takes the
	/// rematch path and moves on to RematchConnectPhoton.
	/// </summary>
	private void rematch()
	{
		if (this.mRoomPrepare == null)
		{
			return;
		}
		this.changeState(Matching.State.RematchWaitPhoton, false);
		PhotonNetwork.Disconnect();
		this.mRoom = this.mRoomPrepare;
		this.mRoomJson = this.mRoomPrepareJson;
		this.mRoomID = this.mRoom.room_id;
		this.mRoomPrepare = null;
		this.mRoomPrepareJson = string.Empty;
	}

	/// <summary>
	/// Starts a frame countdown used to delay the reconnect.
	/// </summary>
	private void _rematchConnectPhoton()
	{
		this.mRematchConnectPhotonCount = 10;
	}

	/// <summary>
	/// The count drops by one each frame. With the starting value of 10, the ninth frame reaches 1
	/// and starts the connection; later frames only take it to 0 and stay there. OnJoinedLobby then
	/// enters RematchConnectRoom through mNext.
	/// </summary>
	private void rematchConnectPhoton()
	{
		if (this.mRematchConnectPhotonCount > 0)
		{
			this.mRematchConnectPhotonCount--;
		}
		if (this.mRematchConnectPhotonCount == 1)
		{
			this.mNext = Matching.State.RematchConnectRoom;
			if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
			{
				PhotonNetwork.ConnectUsingSettings("1.0");
			}
			if (string.IsNullOrEmpty(PhotonNetwork.playerName))
			{
				PhotonNetwork.playerName = Singleton<UserStatus>.GetInstance().playerActor.name;
			}
		}
	}

	/// <summary>
	/// Every player either joins or creates the room with the shared prepared id, so whoever
	/// arrives first creates it.
	/// </summary>
	private void _rematchConnectRoom()
	{
		Log.v("rematch create or join room [" + this.mRoomID + "]");
		if (!PhotonNetwork.JoinOrCreateRoom(Matching.ROOM_KEY + this.mRoomID, new RoomOptions
		{
			maxPlayers = 4
		}, null))
		{
			this.error(Matching.ERROR.DONT_REMATCH_ROOM, string.Empty);
		}
	}

	private void _rematchWaitBegin()
	{
		System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
		SessionKey sKey = Singleton<UserStatus>.GetInstance().sKey;
		hashtable.Add("skey", sKey);
		hashtable.Add("tid", this.mRoomID);
		hashtable.Add("aids", new List<long>());
	}

	private void rematchWaitBegin()
	{
	}

	/// <summary>
	/// Does nothing if the state is already the target, unless is_force is set. The entry action
	/// runs before the state is assigned. If that action itself changed the state, for example
	/// through error(), the newer state is kept and the requested one is dropped.
	/// </summary>
	private void changeState(Matching.State state, bool is_force = false)
	{
		if (this.mState == state && !is_force)
		{
			return;
		}
		UnityEngine.Debug.Log("Matching.changeState.start: " + this.mState + " -> " + state);
		Matching.State prevState = this.mState;
		switch (state)
		{
		case Matching.State.WaitUDP:
			this._waitUDP();
			break;
		case Matching.State.WaitTCP:
			this._waitTCP();
			break;
		case Matching.State.SearchRoom:
			this._searchRoom();
			break;
		case Matching.State.SearchTargetRoom:
			this._searchTargetRoom();
			break;
		case Matching.State.CreateDAR:
			this._createDAR();
			break;
		case Matching.State.WaitEvent:
			break;
		case Matching.State.Running:
			this.mRemindEnd = true;
			break;
		case Matching.State.Disconnect:
			break;
		case Matching.State.RematchPrepare:
			this._rematchPrepare();
			break;
		case Matching.State.Rematch:
			this._rematch();
			break;
		case Matching.State.RematchConnectPhoton:
			this._rematchConnectPhoton();
			break;
		case Matching.State.RematchConnectRoom:
			this._rematchConnectRoom();
			break;
		case Matching.State.RematchWaitBegin:
			this._rematchWaitBegin();
			break;
		}
		if (this.mState == prevState)
		{
			this.mState = state;
		}
		UnityEngine.Debug.Log("Matching.changeState.end: " + this.mState + " -> " + state);
	}

	private static Vector3 ConvSSvVec3(SSvVec3 v)
	{
		return new Vector3(v.x, v.y, v.z);
	}

	/// <summary>
	/// At the retry limit the SIM server access manager is aborted; otherwise the request is
	/// retried.
	/// </summary>
	private static void retryErrorCallback(Exception exception, bool isRetryCountMax, bool isTimeout, Action retryDelegate)
	{
		if (isRetryCountMax)
		{
			ServerWebAccessManager.Instance(SERVER_TYPE.SIM).Abort();
		}
		else
		{
			retryDelegate();
		}
	}

	private static void retryErrorCallback2(Exception exception, bool isRetryCountMax, bool isTimeout, Action retryDelegate)
	{
		retryDelegate();
	}
}
