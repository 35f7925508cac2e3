/*
 * Runs the matchmaking stage before a dungeon. State is kept in statics so that other code can
 * query it after the host object is gone. Create resets that state and spawns a host object, whose
 * Start coroutine prepares PhotonRoot, adds Matching and ActionRPC, and starts the connect method
 * that matches ActionSettings.matchingType. Update then polls the connection and asks the server
 * to begin the dungeon, and the server callback moves the step to success or to an error window.
 * SetActionScene loads "ActionMain" only after success. Error windows send the player back to
 * "Menu" or "Title".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuMatching : MonoBehaviour
{
	/// <summary>
	/// This coarse view is what outside code sees through GetState.
	/// </summary>
	public enum STATE
	{
		DISCONNECT = 0,
		FIND_SERVER,
		HAS_CONNECTION,
		MAX,
	};

	private enum STEP
	{
		NO = 0,
		MATCHING,
		BEGIN_DUNGEON_PENDING,
		BEGIN_DUNGEON_SUCCESS,
		ERROR_WINDOW,
		MAX,
	};

	/// <summary>
	/// These are static so that the static query methods and the error callbacks can read them
	/// without the component instance.
	/// </summary>
	private static STEP				m_step		= STEP.NO;
	private static Matching			m_matching	= null;
	private static Matching.ERROR	m_error		= Matching.ERROR.NONE;

	public static void Create(string _name)
	{
		// Any Photon components left from an earlier run are removed before the new host object
		// starts.
		PhotonRoot.DestroyComponent();
		
		m_step		= STEP.NO;
		m_error		= Matching.ERROR.NONE;
		m_name		= _name;
		GameObject go = new GameObject("MenuMatching(" + m_name + ")");
		go.AddComponent<MenuMatching>();
	}

	private static string	m_name = "Unknown";

	/// <summary>
	/// The coroutine checks once per frame until PhotonRoot reports ready.
	/// </summary>
	private IEnumerator Start()
	{
		PhotonRoot.Init();
		
		// 初期化されるまで待つ
		while (!PhotonRoot.isReady())
		{
			yield return null;
		}

		// マッチングコンポーネント
		m_matching = PhotonRoot.AddComponent<Matching>();
		m_name = "Unknown";
		if (m_matching == null) {
			AssetbundleLoader.getInstance ().Debug ("Error: Can't Create Matching Obj");
			Dorbetor.Log.e ("MenuMatching Error: Can't Create Matching Obj");
			OpenStartErrorWindow();
			// エラー待受はここに来たらそのまま受付状態になる
			m_step = STEP.ERROR_WINDOW;
			yield break;
		}

		ActionRPC actionRPC = PhotonRoot.AddComponent<ActionRPC>();
		if (actionRPC == null) {
			AssetbundleLoader.getInstance ().Debug ("Error: Can't AddComponent ActionRPC");
			Dorbetor.Log.e ("MenuMatching Error: Can't AddComponent ActionRPC");
			OpenStartErrorWindow();
			// エラー待受はここに来たらそのまま受付状態になる
			m_step = STEP.ERROR_WINDOW;
			yield break;
		}

		UserStatus us = Singleton<UserStatus>.GetInstance() as UserStatus;

		int dungeon = ActionSettings.getDungeon().stdId;
		Matching.ConnectType	type = ActionSettings.matchingType;
		switch(type)
		{
		case Matching.ConnectType.SINGLE:	m_matching.connectSingle(dungeon);				break;
		case Matching.ConnectType.OPEN:		m_matching.connectSearch(dungeon);				break;
		case Matching.ConnectType.JOIN:		m_matching.connectJoin(ActionSettings.ticketId);break;
		// Invites at most UserStatus.maxRequestFriend friends. For example, with a limit of 3 and
		// 5 friends, only the first 3 ids are sent.
		case Matching.ConnectType.INVITE:
			List<int>              uids    = new List<int>();
			List<PlayerData.Friend> data   = ActionSettings.getInviteDatas();
			int nofUserCnt = 0;
			foreach (PlayerData.Friend d in data)
			{
				uids.Add(d.id);
				nofUserCnt++;
				if (UserStatus.maxRequestFriend <= nofUserCnt)
				{
					break;
				}
			}
			m_matching.connectInvite(dungeon, uids);		
			break;
		case Matching.ConnectType.TICKET:	m_matching.connectTicket(ActionSettings.ticketId);	break;
		default:
			Dorbetor.Log.e("Unknown matching type: " + type);
			OpenStartErrorWindow();
			// エラー待受はここに来たらそのまま受付状態になる
			m_step = STEP.ERROR_WINDOW;;
			yield break;
		}
		
		// Until this point the step stays NO, which Create set, so Update does nothing while the
		// coroutine is still setting up.
		m_step = STEP.MATCHING;
	}

	private void Update()
	{
		switch(m_step)
		{
		case STEP.NO:
			break;

		case STEP.MATCHING:
		{
			// Once connected, the begin-dungeon request is sent and the step moves to pending, so
			// it is sent only once.
			if (m_matching.getConnectionState() == Matching.CONNECTION_STATE.HAS_CONNECTION)
			{
				MonoSingleton<RequestManager>.GetInstance().RequestOrderBeginDungeon(m_matching.dungeon().room_id, ActionSettings.matchingType, ActionSettings.getUserList(), RequestOrderBeginDungeonCallback);
				m_step = STEP.BEGIN_DUNGEON_PENDING;
			}
			else if (m_matching.getConnectionState() == Matching.CONNECTION_STATE.ERROR)
			{
				// DestroyMatching copies the Matching's error into m_error first, and
				// OpenMatchingErrorWindow picks its message from that value.
				DestroyMatching();
				OpenMatchingErrorWindow();
				m_step = STEP.ERROR_WINDOW;
			}
		}
		break;

		case STEP.BEGIN_DUNGEON_PENDING:		break;
		case STEP.BEGIN_DUNGEON_SUCCESS:		break;
		case STEP.ERROR_WINDOW:					break;
		}
	}

	public static Matching.Room GetDungeonParam()
	{
		if (m_matching == null) {
			return null;
		}
		return m_matching.dungeon();
	}

	public static STATE GetState()
	{
		switch(m_step)
		{
		case STEP.NO:						return STATE.DISCONNECT;
		case STEP.MATCHING:					return STATE.FIND_SERVER;
		// A room found but not yet confirmed by the server still counts as searching.
		case STEP.BEGIN_DUNGEON_PENDING:	return STATE.FIND_SERVER;
		case STEP.BEGIN_DUNGEON_SUCCESS:	return STATE.HAS_CONNECTION;
		default:							return STATE.DISCONNECT;
		}
	}

	public static Matching.ERROR GetError()
	{
		return m_error;
	}

	public static void SetActionScene()
	{
		// An error window is already open, and its callback handles the scene change.
		if (m_step == STEP.ERROR_WINDOW) {
			return;
		}

		if (m_step != STEP.BEGIN_DUNGEON_SUCCESS)
		{
			DestroyMatching();

			AssetbundleLoader.getInstance().Debug("Error: Matching is not success. :" + m_step);
			Dorbetor.Log.e("MenuMatching Error: Matching is not success. :" + m_step);
			OpenLoadLevelErrorWindow(); 

			m_step = STEP.ERROR_WINDOW;
			return;
		}

		// The live Matching is handed to ActionSettings for the action scene.
		ActionSettings.Matching = m_matching;

		Dorbetor.Scene.LoadLevel("ActionMain", false);
	}

	private static void DestroyMatching()
	{
		if (m_matching != null) {
			PhotonRoot.DestroyComponent();
			// The error is read before the reference is dropped. The step is reset to NO even when
			// no Matching exists.
			m_error	= m_matching.getError();
			m_matching	= null;
		}
		m_step		= STEP.NO;
	}

	private static void OpenStartErrorWindow()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuMatchingStartError", MatchingErrorCb);
	}

	private static void OpenLoadLevelErrorWindow()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuMatchingLoadLevel", LoadLevelErrorCb);
	}

	private static void OpenMatchingErrorWindow()
	{
		string error = null;

		switch (m_error)
		{
		case Matching.ERROR.DONT_CONNECT_NETWORK:	error	= "MenuMatchingErrorDontConnectNetwork";break;
		case Matching.ERROR.DONT_INPUT_ROOMID:		error	= "MenuMatchingErrorDontInputRoomId";break;
		case Matching.ERROR.DONT_FIND_ROOM:			error	= "MenuMatchingErrorDontFindRoom";break;
		case Matching.ERROR.DONT_CREATE_ROOM:		error	= "MenuMatchingErrorDontCreateRoom";break;
		case Matching.ERROR.DONT_CREATE_ROOMID:		error	= "MenuMatchingErrorDontCreateRoomId";break;
		case Matching.ERROR.DONT_CONNECT_PHOTON:	error	= "MenuMatchingErrorDontConnectPhoton";break;
		case Matching.ERROR.ROOM_IS_FULL:			error	= "MenuMatchingErrorRoomFull";break;
		default:									error	= "MenuMatchingErrorUnknown";break;
		}

		MonoSingleton<CommonWindow>.GetInstance().Open(error, MatchingErrorCb);
	}

	/// <summary>
	/// A null response means the server accepted the begin request.
	/// </summary>
	void RequestOrderBeginDungeonCallback(ServerWebResponse res){
		if (res == null) {
			m_step = STEP.BEGIN_DUNGEON_SUCCESS;
		} else {
			// DestroyMatching resets the step to NO, so ERROR_WINDOW is set after it.
			DestroyMatching();
			m_step = STEP.ERROR_WINDOW;
			int state = -1;
			ServerWebResponseException ex = res.exception as ServerWebResponseException;
			if( ex != null ){
				state = ex.state;
			}
			
			
			// Only state 1 with one of the listed codes opens a window that returns to the menu.
			// Any other failure opens a window with no callback, so the step stays ERROR_WINDOW.
			if(state==1){
			switch(res.res_code){
				case 501:
				case 503:
				case 504:
				case 505:
				case 506:
				case 507:
                case 508:
				case 509:
                case 510:
				case 511:
				case 551:
					MonoSingleton<CommonWindow>.GetInstance().Open(res, MatchingErrorCb);
					break;
				default:
					MonoSingleton<CommonWindow>.GetInstance().Open(res);
					break;
				}
			}else{
				MonoSingleton<CommonWindow>.GetInstance().Open(res);
			}
		}
	}
	
	/// <summary>
	/// Callback for start and matching errors. It returns to the menu scene.
	/// </summary>
	public static void MatchingErrorCb()
	{
		Dorbetor.Scene.LoadLevel("Menu", false);
	}

	/// <summary>
	/// Callback for the load-level error. It returns to the title scene.
	/// </summary>
	public static void LoadLevelErrorCb()
	{
		Dorbetor.Scene.LoadLevel("Title", false);
	}
}
