/*
 * Extends RequestManager with server requests that load player data: the home popup, quest worlds,
 * areas and dungeons, friends and helpers, player detail, card and item stocks, and item base
 * info. Each reply is converted and stored on the UserStatus singleton, where other code reads it.
 * Most methods follow one pattern: a string key checked with isCheck and set with addCheck blocks
 * repeat calls while a request is in flight, and both the success and failure lambdas call
 * delCheck to release it. Several methods also skip the request when the UserStatus field is
 * already filled, unless forced. The home-popup request uses its own busy flag and next-allowed
 * time instead, and the item-base request uses a counter so overlapping requests can share one
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerDataDefine;

public partial class RequestManager : MonoSingleton<RequestManager>
{
	/// <summary>
	/// Polls the matching status for a home popup, rate-limited by m_isRequestPlayerHomePopup (a
	/// request is in flight) and m_requestPlayerHomePopupTime (the earliest time the next poll may
	/// start).
	/// </summary>
	public void RequestPlayerHomePopup()
	{
		// A call made while busy or before the scheduled time returns at once without side
		// effects.
		if( m_isRequestPlayerHomePopup || ( m_requestPlayerHomePopupTime > TimeManager.realTimeNow() ) )
			return;

		m_isRequestPlayerHomePopup		= true;

		// Every exit path below clears the busy flag and sets a new next time. Without that, one
		// failed poll would block every later call.
		ServerComm.SetCustomRetryCallback("MatchingFindCurrentStatus", delegate (System.Exception exception, bool isRetryCountMax, bool isTimeout, System.Action retryDelegate) {
			// A retry failure does not retry. It aborts the SIM server connection and backs off
			// for ERROR_INTERVAL.
			m_requestPlayerHomePopupTime	= TimeManager.realTimeNow() + ERROR_INTERVAL;
			ServerWebAccessManager.Instance(SERVER_TYPE.SIM).Abort();
			m_isRequestPlayerHomePopup		= false;
			return;
		});

		var s = MatchingFindCurrentStatusRequest.Create();
		ServerComm.Request<MatchingFindCurrentStatusResponse>(s,
		(_datas) =>
		{
			PlayerData.HomePopup _recv = new PlayerData.HomePopup(_datas);
			// This starting value is overwritten right away by reloadTime.
			long				 _ret  = REQUEST_TIME_MIN;

			//チケットの確認 ====================================
			_ret = _recv.reloadTime;
			// m_homepopup_ticket remembers every ticket id already handed out, so each popup is
			// shown at most once. A repeated ticket stores null in playerHomePopup instead.
			if( this.m_homepopup_ticket.Contains( _recv.ticketId ) )
			{
				//すでに受け取っているものだったので、消す
				_recv = null;
			}
			else
			{
				this.m_homepopup_ticket.Add( _recv.ticketId );
			}

			//  取得したデータを格納 =============================
			Singleton<UserStatus>.GetInstance().playerHomePopup = _recv;

            // The next poll waits max(reloadTime, REQUEST_TIME_MIN). For example, a reloadTime of
            // 0 falls back to REQUEST_TIME_MIN.
            if (_ret > REQUEST_TIME_MIN)
            {
                m_requestPlayerHomePopupTime = TimeManager.realTimeNow() + _ret;
            }
            else
            {
                m_requestPlayerHomePopupTime = TimeManager.realTimeNow() + REQUEST_TIME_MIN;
            }
			m_isRequestPlayerHomePopup	= false;
		},
		(_res) =>
		{
			// The two error handlers are identical. Each backs off for ERROR_INTERVAL and returns
			// true to ServerComm.
			m_requestPlayerHomePopupTime	= TimeManager.realTimeNow() + ERROR_INTERVAL;
			m_isRequestPlayerHomePopup	= false;
			return true;
		},
		(_res) =>
		{
			m_requestPlayerHomePopupTime	= TimeManager.realTimeNow() + ERROR_INTERVAL;
			m_isRequestPlayerHomePopup	= false;
			return true;
		});
	}

	/// <summary>
	/// Loads the initial model list for character creation. It is skipped when charaCreateData is
	/// already set, unless _isForce is true, and also skipped while a load is in flight.
	/// </summary>
	public void RequestCharaCreateData( bool _isForce = false, bool _isUseCw = true )
	{
		string currentKey = "ReqCharaCreateData";
		if( ( !_isForce && Singleton<UserStatus>.GetInstance().charaCreateData != null ) || isCheck(currentKey) )
			return;
		addCheck(Checker.Read, currentKey);

		ServerComm.Request<GetBaseDataResponse>( GetBaseDataRequest.Create( 11, Boot.GetLanguage(), Boot.GetPlatformID() ),
			(cbData) =>
			{
				// The list is built as a new List from the response array, so later changes to the
				// stored list do not touch the response.
				Singleton<UserStatus>.GetInstance().charaCreateData = new List<string>(cbData.actor_parts_list.init_model);
				delCheck(currentKey);
			},
			(res) => { this.delCheck(currentKey); return !_isUseCw; },
			null);
	}

	/// <summary>
	/// Loads the quest world table once. No force option exists, so a non-null playerWorlds always
	/// short-circuits the call.
	/// </summary>
	public void RequestPlayerWorlds( bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerWorlds";
		if( this.isCheck(currentKey) || Singleton<UserStatus>.GetInstance().playerWorlds != null )
			return;
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request PlayerWorlds");
		ServerComm.Request<QuestWorldResponse>( QuestWorldRequest.Create(), 
		(_datas) =>
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			if( us.playerWorlds == null )
			{
				// Worlds are merged into the existing dictionary by world_id. A repeated id keeps
				// the last record in the response.
				us.playerWorlds = new Dictionary<int,Quest.World>();
			}

			int worldCt = _datas.world_data_list.Length;
			for( int i = 0; i < worldCt; i++ )
			{
				us.playerWorlds[_datas.world_data_list[i].world_id] = new Quest.World(_datas.world_data_list[i]);
			}

			for(int i = 0; i<worldCt; ++i ){
				Dorbetor.Log.i(">> [" + i + "]:" + _datas.world_data_list[i].world_id + " :" + _datas.world_data_list[i].title + " :" + _datas.world_data_list[i].file_icon + " :" + _datas.world_data_list[i].file_map + " :" + _datas.world_data_list[i].width + " :" + _datas.world_data_list[i].height);
			}

			this.delCheck(currentKey);
			Dorbetor.Log.i( "Received PlayerWorlds :" );
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerWorlds Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			// Like every failure handler in this file, this returns the inverse of _isUseCw, so
			// with the default it returns false.
			return !_isUseCw;
		});
	}

	/// <summary>
	/// The in-flight key includes the world id, so area requests for different worlds can run at
	/// the same time. Requests for the same world cannot.
	/// </summary>
	public void RequestPlayerAreas( int _worldId, bool _isMultiPlayOnly = false, bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerAreas_" + _worldId;
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request PlayerAreas :" + _worldId);
		ServerComm.Request<QuestAreaResponse>( QuestAreaRequest.Create(_worldId, _isMultiPlayOnly ? 1 : 0), 
		(_datas) =>
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			if( us.playerAreas == null )
			{
				// Each reply replaces the whole area table for _worldId, so areas missing from a
				// new reply disappear from the cache.
				us.playerAreas = new Dictionary<int,Dictionary<int,Quest.Area>>();
			}

			Dictionary<int,Quest.Area> areaDict = new Dictionary<int,Quest.Area>();
			int areaCt = _datas.area_data_list.Length;
			for( int i = 0; i < areaCt; i++ )
			{
				areaDict[_datas.area_data_list[i].area_id] = new Quest.Area(_datas.area_data_list[i]);
			}
			us.playerAreas[_worldId] = areaDict;

			this.delCheck(currentKey);
			Dorbetor.Log.i("Received PlayerAreas :");
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerAreas Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// The key is shared across all worlds and areas, so only one dungeon-list request of any kind
	/// can be in flight. _isForce is accepted but does not change the behaviour.
	/// </summary>
	public void RequestPlayerDungeons( int _worldId, int _areaId, int start_mode, bool _isForce = false, bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerDungeons";
		if( this.isCheck(currentKey) )
			return;
		// The bucket key is computed from the requested world and area before sending, and every
		// returned dungeon is filed under it.
		int dungeonLoc = Quest.GetDungeonLoc(_worldId, _areaId);
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request PlayerDungeons :" + Quest.GetDungeonLoc(_worldId, _areaId));
		ServerComm.Request<QuestDungeonResponse>( QuestDungeonRequest.Create(_worldId,_areaId,start_mode), 
		(_datas) =>
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			if( us.playerDungeons == null )
			{
				us.playerDungeons = new Dictionary<int,Dictionary<int,Quest.Dungeon>>();
			}

			int dungeonCt = _datas.dungeon_data_list.Length;
			for( int i = 0; i < dungeonCt; i++ )
			{
				// The inner key comes from each record's own world, area and dungeon ids, while
				// the bucket stays fixed to the request's location.
				int dungeonStdId = Quest.GetDungeonStdId(_datas.dungeon_data_list[i].world_id, _datas.dungeon_data_list[i].area_id, _datas.dungeon_data_list[i].dungeon_id);
				if( !us.playerDungeons.ContainsKey(dungeonLoc) )
				{
					us.playerDungeons.Add(dungeonLoc, new Dictionary<int,Quest.Dungeon>());
				}
				// Entries are inserted or overwritten one at a time. Dungeons cached earlier in
				// the same bucket but absent from this reply are kept.
				us.playerDungeons[dungeonLoc][dungeonStdId] = new Quest.Dungeon(_datas.dungeon_data_list[i]);
			}
			
			this.delCheck(currentKey);
			Dorbetor.Log.i("Received PlayerDungeons :");
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerDungeons Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Fetches one dungeon by stdId. The result is stored in two places: as playerDungeon, and in
	/// the playerDungeons cache under the location derived from the dungeon's own world and area.
	/// </summary>
	public void RequestPlayerDungeon( int _stdId, int start_mode = 0, long user_id = 0, bool _isForce = false, bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerDungeon";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request PlayerDungeon :" + _stdId);
		ServerComm.Request<QuestDungeonStdIdResponse>( QuestDungeonStdIdRequest.Create(_stdId, user_id, start_mode), 
			(_data) =>
			{
				UserStatus us = Singleton<UserStatus>.GetInstance();

				Quest.Dungeon dungeon = new Quest.Dungeon(_data.dungeon_data);

				us.playerDungeon = dungeon;

				int dungeonLoc = Quest.GetDungeonLoc(dungeon.worldId, dungeon.areaId);
				if( us.playerDungeons == null )
				{
					us.playerDungeons = new Dictionary<int,Dictionary<int,Quest.Dungeon>>();
				}
				if( !us.playerDungeons.ContainsKey(dungeonLoc) )
				{
					us.playerDungeons[dungeonLoc] = new Dictionary<int,Quest.Dungeon>();
				}
				us.playerDungeons[dungeonLoc][dungeon.stdId] = dungeon;

				this.delCheck(currentKey);
				Dorbetor.Log.i("Received PlayerDungeon :");
			},
			(_res) =>
			{
				Dorbetor.Log.e(">>> Reques PlayerDungeon Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
				this.delCheck(currentKey);
				return !_isUseCw;
			});
	}

	/// <summary>
	/// Loads the dungeons that can be joined. The request takes no arguments; _worldId and _areaId
	/// only feed the log line.
	/// </summary>
	public void RequestPlayerDungeonJoins( int _worldId, int _areaId, bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerDungeonJoins";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request PlayerDungeonJoins :" + Quest.GetDungeonLoc(_worldId, _areaId));
		ServerComm.Request<QuestDungeonJoinResponse>( QuestDungeonJoinRequest.Create(), 
		(_datas) =>
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();

			int joinsCt = _datas.dungeon_join_data_list.Length;
			// The join list is replaced entirely on each reply.
			us.playerDungeonJoins = new List<Quest.DungeonJoin>();
			for( int i = 0; i < joinsCt; i++ )
			{
				us.playerDungeonJoins.Add(new Quest.DungeonJoin(_datas.dungeon_join_data_list[i]));
			}

			// The blacklist is created on first use. Once it holds more than 100 entries it is
			// emptied, so 101 entries are cleared while 100 are kept.
			if( us.DungeonJoinsBlackList == null )
			{
				us.DungeonJoinsBlackList = new List<long>();
			}
			else if( 100 < us.DungeonJoinsBlackList.Count )
			{
				us.DungeonJoinsBlackList.Clear();
			}

			this.delCheck(currentKey);
			Dorbetor.Log.i("Received PlayerDungeonJoins :");
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerDungeonJoins Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Inserts or replaces one dungeon in playerDungeons, creating the outer dictionary and the
	/// location bucket as needed. The location comes from the single-argument GetDungeonLoc
	/// overload on stdId.
	/// </summary>
	void AddDungeonData(Quest.Dungeon _dun)
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		int dungeonLoc = Quest.GetDungeonLoc(_dun.stdId);
		if( us.playerDungeons == null )
		{
			us.playerDungeons = new Dictionary<int,Dictionary<int,Quest.Dungeon>>();
		}
		if( !us.playerDungeons.ContainsKey(dungeonLoc) )
		{
			us.playerDungeons.Add(dungeonLoc, new Dictionary<int,Quest.Dungeon>());
		}
		// The Add and overwrite branches give the same result as a plain indexer assignment.
		if( !us.playerDungeons[dungeonLoc].ContainsKey(_dun.stdId) )
		{
			us.playerDungeons[dungeonLoc].Add(_dun.stdId, _dun);
		}
		else
		{
			us.playerDungeons[dungeonLoc][_dun.stdId] = _dun;
		}
	}

	public void RequestPlayerFriends( bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerFriends";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		// The friend list is nulled before sending, so null means loading or failed. After a
		// failure it stays null until another request succeeds.
		Singleton<UserStatus>.GetInstance().playerFriends = null;

		Dorbetor.Log.i(base.name + ": Request PlayerFriends");
		ServerComm.Request<FriendListResponse>( FriendListRequest.Create(), 
		(data) =>
		{
			List<PlayerData.Friend> l = new List<PlayerData.Friend>();
			foreach (var d in  data.datas)
			{
				l.Add(new PlayerData.Friend(d));
			}
			Singleton<UserStatus>.GetInstance().playerFriends = l;
			// Runs only after playerFriends has been assigned, because UpdateBadgeFriendRelated
			// reads its Count and throws on null.
			UpdateBadgeFriendRelated();
			this.delCheck(currentKey);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Sets playerHomeBatch.isFrined to true if any friend has stat ACCEPT, and to false otherwise.
	/// The loop stops at the first match. Without a playerHomeBatch, nothing is written.
	/// </summary>
	private void UpdateBadgeFriendRelated()
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		bool r = false;
		for( int i = 0, cnt = us.playerFriends.Count ; i < cnt ; ++i )
		{
			if( us.playerFriends[ i ].stat == PlayerData.FRIEND_STAT.ACCEPT )
			{
				r = true;
				break;
			}
		}
		if (Singleton<UserStatus>.GetInstance().playerHomeBatch != null)
		{
			Singleton<UserStatus>.GetInstance().playerHomeBatch.isFrined = r;
		}
	}

	/// <summary>
	/// Writes to the same playerFriends field as RequestPlayerFriends, so whichever reply arrives
	/// last wins. Unlike that method, it does not update the friend badge.
	/// </summary>
	public void RequestAdventureBuddies( bool _isUseCw = true )
	{
		string currentKey = "ReqAdventureBuddies";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Singleton<UserStatus>.GetInstance().playerFriends = null;

		Dorbetor.Log.i(base.name + ": Request AdventureBuddies(HelperBuddiesList)");
		ServerComm.Request<HelperBuddiesListResponse>( HelperBuddiesListRequest.Create(), 
		(data) =>
		{
			List<PlayerData.Friend> l = new List<PlayerData.Friend>();
			foreach (var d in  data.friend_list)
			{
				l.Add(new PlayerData.Friend(d));
			}
			Singleton<UserStatus>.GetInstance().playerFriends = l;
			this.delCheck(currentKey);
			Dorbetor.Log.i( "Received AdventureBuddies(HelperBuddiesList) :" );
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques AdventureBuddies(HelperBuddiesList) Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			return !_isUseCw;
		});
	}

	public void RequestPlayerGhosts( int world_id , int area_id , int id , bool _isUseCw = true )
	{
		string currentKey = "ReqPlayerGhosts";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		// Nulled first, like the friend list. On success, both the helper players and ghostPtMsg
		// come from a single PlayerData.GhostPlayers conversion.
		Singleton<UserStatus>.GetInstance().playerGhosts = null;

		Dorbetor.Log.i(base.name + ": Request PlayerGhosts(HelperList)");
		ServerComm.Request<HelperListResponse>( HelperListRequest.Create(world_id, area_id, id),
		(data) =>
		{
			PlayerData.GhostPlayers _recv = new PlayerData.GhostPlayers(data.player_ghost);
			//  取得したデータを格納 =============================
			Singleton<UserStatus>.GetInstance().playerGhosts  = _recv.players;
			Singleton<UserStatus>.GetInstance().ghostPtMsg    = _recv.ghostPtMsg;

			this.delCheck(currentKey);
			Dorbetor.Log.i( "Received PlayerGhosts(HelperList) :" + world_id + ":" + area_id + ":" + id);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerGhosts(HelperList) Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			this.delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// A shorthand that searches by ID through RequestFindFriends.
	/// </summary>
	public void RequestFindFriendsById( string id, RequestCb successCb = null, bool _isUseCw = true )
	{
		RequestFindFriends(PlayerData.FRIEND_SEARCH_TYPE.ID, id, successCb, _isUseCw);
	}
	/// <summary>
	/// Searches for players and stores the matches in findFriends. The key is shared, so a second
	/// search started before the first reply is silently ignored.
	/// </summary>
	public void RequestFindFriends( PlayerData.FRIEND_SEARCH_TYPE _type, string _word, RequestCb successCb, bool _isUseCw = true )
	{
		string currentKey = "ReqFindFriends";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Singleton<UserStatus>.GetInstance().findFriends = null;

		Dorbetor.Log.i(base.name + ": Request FindFriends");
		// The enum's integer value indexes this five-entry table to choose the search type sent to
		// the server. Any value outside 0 to 4 throws IndexOutOfRangeException.
		int[] sTypes = { 1, 0, 3, 1, 2 };
		ServerComm.Request<FriendSearchResponse>( FriendSearchRequest.Create(sTypes[(int)_type], _word),
		(data) =>
		{
			List<PlayerData.Friend> l = new List<PlayerData.Friend>();
			foreach (var d in  data.datas)
			{
				l.Add(new PlayerData.Friend(d));
			}
			Singleton<UserStatus>.GetInstance().findFriends = l;
			// The captured callback is cleared after use, so it runs at most once per request.
			if ( successCb != null ) { successCb();	successCb = null; }
			this.delCheck(currentKey);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Sends the friend search request and runs successCb when the reply arrives. The reply is not
	/// stored anywhere.
	/// </summary>
	public void RequestFindLineFriends( RequestCb successCb, bool _isUseCw = true )
	{
		string currentKey = "ReqFindLineFriends";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		Dorbetor.Log.i(base.name + ": Request FindLineFriends");

		ServerComm.Request<LineFriendSearchResponse>( LineFriendSearchRequest.Create(),
			(data) =>
			{
				foreach (var d in  data.friend_list)
				{
				}
				if ( successCb != null ) { successCb();	successCb = null; }
				this.delCheck(currentKey);
			},
			(_res) =>
			{
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
				delCheck(currentKey);
				return !_isUseCw;
			});
	}
	/// <summary>
	/// Fetches the invitation reward list. successCb runs first, then responseCb with the raw
	/// response, and each is dropped after one call. Nothing is cached on UserStatus.
	/// </summary>
	public void RequestLineInvitationReward( RequestCb successCb, RequestLineInvitationRewardCb responseCb, bool _isUseCw = true )
	{
		string currentKey = "RequestLineInvitationReward";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);
		
		Dorbetor.Log.i(base.name + ": RequestLineInvitationReward");
		
		ServerComm.Request<LineInvitationRewardListResponse>( LineInvitationRewardListRequest.Create(),
		                                                      (data) =>
		                                                      {
			if ( successCb != null ) { successCb();	successCb = null; }
			if ( responseCb != null ) { responseCb(data);	responseCb = null; }
			this.delCheck(currentKey);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Sends an invite from inviter_id to target_id. The callbacks run in the same order as in
	/// RequestLineInvitationReward: successCb, then responseCb with the response.
	/// </summary>
	public void LineInvite(string inviter_id, string target_id, RequestCb successCb, LineInviteCb responseCb, bool _isUseCw = true )
	{
		string currentKey = "RequestLineInvite";
		if( this.isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);
		
		Dorbetor.Log.i(base.name + ": RequestLineInvitate");
		
		ServerComm.Request<LineLineInviteResponse>( LineLineInviteRequest.Create(inviter_id, target_id),
		                                                      (data) =>
		                                                      {
			if ( successCb != null ) { successCb();	successCb = null; }
			if ( responseCb != null ) { responseCb(data);	responseCb = null; }
			this.delCheck(currentKey);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Loads the current user's own detail. It is skipped when already cached unless _isForce is
	/// true, and the request is always sent as a non-NPC.
	/// </summary>
	public void RequestPlayerDetail( int _userId, bool _isForce = false, bool _isUseCw = true )
	{
		if ( !_isForce && Singleton<UserStatus>.GetInstance().playerDetail != null ) return;
		Singleton<UserStatus>.GetInstance().playerDetail = null;
		// RequestFriendDetailCb stores the result and marks it as FRIEND_STAT.USER, overriding
		// whatever stat the server returned.
		this.RequestFriendDetail( new RequestFriendDetailDlg(RequestFriendDetailCb), _userId, false, _isForce, _isUseCw );
	}

	void RequestFriendDetailCb( PlayerData.Detail playerDetail )
	{
		Singleton<UserStatus>.GetInstance().playerDetail				= playerDetail;
		Singleton<UserStatus>.GetInstance().playerDetail.actorStat		= PlayerData.FRIEND_STAT.USER;
	}

	/// <summary>
	/// Derives the NPC flag from the friend's stat, so only FRIEND_STAT.NPC entries are requested
	/// as NPCs.
	/// </summary>
	public void RequestFriendDetail( RequestFriendDetailDlg successCb, PlayerData.Friend friend, bool isForce = false, bool isUseCw = true )
	{
		RequestFriendDetail( successCb, friend.id, ( friend.stat == PlayerData.FRIEND_STAT.NPC ), isForce, isUseCw );
	}

	/// <summary>
	/// Here isForce bypasses the in-flight check rather than a cache, so a forced call can overlap
	/// a pending one on the same key. A null successCb is replaced by RequestCbEmpty so the reply
	/// can always invoke it.
	/// </summary>
	public void RequestFriendDetail( RequestFriendDetailDlg successCb, int userId, bool is_npc = false, bool isForce = false, bool isUseCw = true )
	{
		string currentKey = "ReqFriendDetailCb";
		if( !isForce && isCheck(currentKey) )
			return;
		if ( successCb == null ) successCb = new RequestFriendDetailDlg(RequestCbEmpty);
		this.addCheck(Checker.Read, currentKey);

		string name = "player_detail";
		ServerComm.Request<UserDetailResponse>( UserDetailRequest.Create( userId, (is_npc ? 1 : 0) ),
			(_data) =>
			{
				PlayerData.Detail obj = new PlayerData.Detail();
				obj.id					= _data.id;
				obj.level				= _data.level;
				obj.actorScore			= _data.actorScore;
				obj.message				= _data.message;
				// A negative searchId is shown as "-". Otherwise it becomes its decimal text, so
				// 42 becomes "42".
				obj.searchId			= ((_data.searchId < 0) ? "-" : _data.searchId + (string.Empty));
				obj.lastLoginTime		= _data.lastLoginTime/1000;
				obj.actorName			= _data.actorName;
				// The weapon is always converted. The four armour and accessory slots below stay
				// null when the response has no card for them.
				obj.weapon				= CardData.SSvCardDataConvOne( _data.weapon );
				obj.baseHp				= _data.baseHp;
				obj.actorCost			= _data.actorCost;
				obj.costMax				= _data.costMax;
				obj.actorPhysicAtk		= _data.actorPhysicAtk;
				obj.actorMagicAtk		= _data.actorMagicAtk;
				obj.actorPhysicDef		= _data.actorPhysicDef;
				obj.actorMagicDef		= _data.actorMagicDef;
				obj.actorStat			= (PlayerData.FRIEND_STAT)_data.actorStat;	
				obj.armor				= _data.armor_body == null?null:CardData.SSvCardDataConvOne(_data.armor_body);
				obj.helmet				= _data.armor_head == null?null:CardData.SSvCardDataConvOne(_data.armor_head);
				obj.amulet				= _data.necklace == null?null:CardData.SSvCardDataConvOne(_data.necklace);
				obj.ring				= _data.ring == null?null:CardData.SSvCardDataConvOne(_data.ring);
				obj.pickupCategory		= _data.pickup_category;
				obj.pickupId			= _data.pickup_id;
				obj.pickupMes			= _data.pickup_mes;
				obj.pickupBorder		= _data.pickup_data;
	
				successCb(obj);
				successCb = null;
				this.delCheck(currentKey);
			},
			(_res) => { this.delCheck(currentKey); return !isUseCw; },
			null);
	}

	/// <summary>
	/// Loads the card inventory and equip sheets. playerActor must already be loaded, because the
	/// reply is matched against its id to choose actorEquiped.
	/// </summary>
	public void RequestCardStock( bool _isForce = false, bool _isUseCw = true )
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		Base.ASSERT( us.playerActor != null, "Actor Data is not received." );
		string currentKey = "ReqCardStock";
		if( ( !_isForce && Singleton<UserStatus>.GetInstance().cardStock != null ) || isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);
		// Nulled before sending, so null means loading or failed. A later call can then pass the
		// cache check and retry.
		Singleton<UserStatus>.GetInstance().cardStock = null;

		string name = "player_card_stock";
		ServerComm.Request<CardListResponse>( CardListRequest.Create(),
			(_data) =>
			{
				Base.ASSERT( us.playerActor != null, "Actor Data is not received." );

				// EquipDataも一緒に入ってくる.
				us.cardStock	= CardData.SSvCardDataConv( _data.card );
				us.equipedList	= PlayerData.EquipedData.ssvEquipDataConv( _data.equiped );

				// Hack to apply a fix for garbage equipped handling
				for( int i = 0, cnt1 = us.equipedList.Count ; i < cnt1 ; ++i )
				{
					for( int j = 0, cnt2 = us.equipedList[ i ].sheet.Count ; j < cnt2 ; ++j )
					{
						List<long> l = us.equipedList[ i ].sheet[ j ].eq;
						// Each sheet's eq list is padded with zeros up to five slots. A list with
						// three ids gets two zeros added; lists of five or more are left
						// unchanged.
						for( int k = l.Count ; k < 5 ; ++k )
						{
							l.Add( 0 );
						}
					}
				}

				//actorEquipedを設定する.
				for ( int i = 0; i < us.equipedList.Count; i++ )
				{
					// The loop does not break, so if several entries match the actor, the last one
					// wins. If none matches, actorEquiped keeps its previous value.
					if ( us.equipedList[i].actor_id == us.playerActor.id )
					{
						us.actorEquiped = us.equipedList[i];
					}
				}
				Base.ASSERT( us.actorEquiped != null, "Can't find actor. id:" + us.playerActor.id );
				this.delCheck(currentKey);
			},
			(_res) => { this.delCheck(currentKey); return !_isUseCw; },
			null);
	}

	/// <summary>
	/// Loads the item inventory into itemStock, keyed by stdId.
	/// </summary>
	public void RequestItemStock( bool _isForce = false, bool _isUseCw = true )
	{
		string currentKey = "ReqItemStock";
		if( ( !_isForce && Singleton<UserStatus>.GetInstance().itemStock != null ) || isCheck(currentKey) )
			return;
		this.addCheck(Checker.Read, currentKey);

		// Nulled before sending, so null means loading or failed.
		Singleton<UserStatus>.GetInstance().itemStock = null;

		Dorbetor.Log.i(base.name + ": Request ItemStock");
		ServerComm.Request<ItemListResponse>( ItemListRequest.Create(), 
		(data) =>
		{
			List<ItemData> l = new List<ItemData>();
			foreach (var d in  data.list)
			{
				l.Add(new ItemData(d));
			}

			//　同ｓｔｄＩｄのアイテムがあった場合はジョイントする
			Dictionary<int,ItemData> _temp = new Dictionary<int,ItemData>();
			for( int i = 0, cnt = l.Count; i < cnt; ++i )
			{
				int key = l[i].stdId;
				// Entries with a count of zero are dropped. Entries sharing a stdId are summed
				// into the first such ItemData object, so counts of 3 and 2 for one stdId become a
				// single entry with 5.
				if( l[ i ].num != 0 ) 
				{
					if (!_temp.ContainsKey(key))
					{
						_temp.Add( key, l[i] );
					}
					else
					{
						_temp[key].num += l[i].num;
					}
				}
			}

			Singleton<UserStatus>.GetInstance().itemStock = _temp;
			this.delCheck(currentKey);
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> OrderSellItem Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			delCheck(currentKey);
			return !_isUseCw;
		});
	}

	/// <summary>
	/// Debug dump of itemStock, seven entries per log line: 15 items print as lines of 7, 7 and 1.
	/// itemStock must be non-null, or the foreach throws.
	/// </summary>
	void PrintItemStock(string title)
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		Debug.Log( "*** "+ title +" ***" );
		string _str = string.Empty;
		int _loop = 0;
		foreach( KeyValuePair< int, ItemData > _data in us.itemStock)
		{
			ItemData _item = _data.Value;
			_str += "[" + _item.stdId + "] name(" + _item.name + "), num(" + _item.num + ")\t";

			_loop++;
			if( _loop == 7 )
			{
				Debug.Log( _str );
				_str = string.Empty;
				_loop = 0;
			}
		}
		if( _loop != 0 )
		{
			Debug.Log( _str );
		}
	}


	/// <summary>
	/// Fetches base info only for item ids not already in itemBaseDict. The caller's list is
	/// changed in place: cached ids are removed from it.
	/// </summary>
	public void RequestItemBase( List<int> _items, bool _isUseCw = true )
	{
		string currentKey = "ReqItemBase";
		UserStatus us     = Singleton<UserStatus>.GetInstance();
		
		if( us.itemBaseDict != null )
		{
			// 既に欲しいものが入っていないか確認する.
			bool sw = true;
			// Each removal restarts the scan from the start, because Remove shifts the later
			// elements. Repeated ids are removed one per pass. For example, [1, 2, 3] with 2
			// cached becomes [1, 3].
			while( sw )
			{
				sw = false;
				for( int i = 0; i < _items.Count; i++ )
				{
					if( us.itemBaseDict.ContainsKey(_items[i]) )
					{
						// 欲しいものが入っていた.
						_items.Remove(_items[i]);
						sw = true;		// もう一回引っ掛かるものがないか確認する.
						break;
					}
				}
			}
		}
		if( _items.Count == 0) return;		// 欲しいものがすべて入っていた場合.

		// Several item-base requests can be in flight at once. The counter clears the shared key
		// only when the last reply, or failure, arrives.
		if( !isCheck(currentKey) ) this.addCheck(Checker.Read, currentKey);
		// Paired with the decrement in both reply handlers below. Only when it falls below 1 is
		// the shared key released.
		m_requestItemBaseCt++;

		
		ServerComm.Request<BaseInfoResponse>( BaseInfoRequest.Create(_items.ToArray()),
		(_datas) =>
		{
			// The dictionary is created lazily in the reply, since it may still be null when the
			// first request is sent.
			if( us.itemBaseDict == null )
			{
				us.itemBaseDict = new Dictionary<int, GameData.ItemBase>();
			}
			if( _datas.info_list != null )
			{
				for (int i = 0, loopMax = _datas.info_list.Length; i < loopMax; ++i)
				{
					GameData.ItemBase data = new GameData.ItemBase(_datas.info_list[i]);
					// A stdId that is already cached, for example when two overlapping requests
					// ask for the same item, is replaced by the newer entry.
					us.itemBaseDict[data.stdId] = data;
				}
			}
			m_requestItemBaseCt--;
			if( m_requestItemBaseCt < 1 )
			{
				this.delCheck(currentKey);
			}
			Dorbetor.Log.i( "Received ItemStock :" );
		},
		(_res) =>
		{
			Dorbetor.Log.e(">>> Reques ItemStock Failure = " + (_res.exception != null ? _res.exception.Message : string.Empty));
			m_requestItemBaseCt--;
			if( m_requestItemBaseCt < 1 )
			{
				this.delCheck(currentKey);
			}
			return !_isUseCw;
		});
	}
}
