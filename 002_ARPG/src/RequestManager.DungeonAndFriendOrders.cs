/*
 * Sends the player's actions to the game server and applies each reply to the UserStatus
 * singleton: dungeon finishes, key boxes, the mail address, equipment decks, gacha, friend
 * actions, missions, tutorial steps and message deletion. Most public methods follow one pattern.
 * isCheck with a fixed string key turns away a repeat call while one is pending, addCheck
 * registers the key, and the reply handlers call delCheck to release it. Error handlers return
 * false when _isUseCw is set and true otherwise. The friend orders share the mFriendActionCb and
 * mFriendReqCache fields, and they hand index-matched id and result lists to the private
 * UpdateFriendListStatus overloads, which update both playerFriends and playerGhosts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mtdo = MTDictionaryObject;
using CWt = CommonWindow;
using Wam = ServerWebAccessManager;
using SwRes = ServerWebResponse;
using SwReEx = ServerWebResponseException;
using ACdt = PlayerData.ActorDetail;
using UnSt = UserStatus;
using SrAct = ActionMain;
using ActPlr = ActionPlayer;
using ActRes = ActionSettings.Result;
using RfMng = RequestManager;
using System.Linq;

public partial class RequestManager : MonoSingleton<RequestManager>
{
	/// <summary>
	/// Reports a dungeon finish to the server. If an ActionMain instance exists, action and
	/// per-player statistics are gathered from it first. A normal success reply is turned into
	/// dungeonResult, unlocked reward boxes are granted, consumed items are deducted, and money and
	/// gacha points are replaced with the server totals. With _isErrThrough set, the success reply
	/// only releases the key, and most errors are absorbed quietly.
	/// </summary>
	public void RequestOrderEndDungeon(bool _isBreak, int _dungeonId, int clearMode, List<int> _items, List<long> _lbacha, 
		int _time, int _kill, int _contCt, int last_stage, List<int> cross_list = null, bool _isUseCw = true, bool _isErrThrough = false)
	{
		string	key = "OrderEndDungeon";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		UnSt us = Singleton<UserStatus>.GetInstance();
		// Cleared before sending, so dungeonResult stays null until this request's success handler
		// builds a new result. A failed request leaves it null.
		us.dungeonResult = null;
		
		Dorbetor.Log.i(name + ": Request OrderEndDungeon");
		
		SrAct sa = SrAct.getInstance();
		ActionMain.ApolloData aData = new ActionMain.ApolloData();
		List<int> lstAction = null;
		List<int> lstDamage = null;
		int action_count = 0;
		
		// With no ActionMain instance, lstAction and lstDamage stay null and action_count stays 0,
		// so the request carries zero counts and null arrays.
		if(sa != null){
			aData = sa.getApolloData();
			// The player count is reset and then recounted over the current players. mLastHp is
			// the own player's HP rate times 100, truncated, so a rate of 0.456 gives 45.
			aData.mLastPlayerNum = 0;
			foreach (ActPlr p in sa.getPlayers())
			{
				if (p.isMyPlayer()) aData.mLastHp = (int)(p.getHpRate() * 100);
				if (p.isPlayer()) aData.mLastPlayerNum++;
			}
			
			Dorbetor.Log.d("-- APOLLO DATA --");
			Dorbetor.Log.d(" AttackCount "			+ aData.mAttackCount);
			Dorbetor.Log.d(" SoulCount "			+ aData.mSoulCount);
			Dorbetor.Log.d(" SkillCount "			+ aData.mSkillCount[0] + " " + aData.mSkillCount[1]);
			Dorbetor.Log.d(" LastHp "				+ aData.mLastHp);
			Dorbetor.Log.d(" TotalDamage "			+ aData.mTotalDamage);
			Dorbetor.Log.d(" LastPlayerNum "		+ aData.mLastPlayerNum);
			Dorbetor.Log.d(" IsDisconnected "		+ aData.mIsDisconnected);
			Dorbetor.Log.d(" EscapeCount "			+ aData.mEscapeCount);
			
			// Nine values in a fixed order make up the action layout sent to the server. The
			// disconnected flag is encoded as 1 or 0.
			lstAction = new List<int>();
			lstAction.Add(aData.mAttackCount);
			lstAction.Add(aData.mSoulCount);
			lstAction.Add(aData.mSkillCount[0]);
			lstAction.Add(aData.mSkillCount[1]);
			lstAction.Add(aData.mLastHp);
			lstAction.Add(aData.mTotalDamage);
			lstAction.Add(aData.mLastPlayerNum);
			lstAction.Add(aData.mIsDisconnected ? 1 : 0);
			lstAction.Add(aData.mEscapeCount);
			
			ActRes r = SrAct.getInstance().getResult();
			if(null != r) {
				List<ActionPlayer> l = sa.getPlayers();
				if(null != l){
					
					Dorbetor.Log.d("-- Result PlayerInfo DATA --");
					// The list is flat, with four ints per player: user id, damage, heal and
					// support. action_count counts the players, so three players give twelve
					// entries. int.Parse throws FormatException on a user id that is not numeric.
					lstDamage = new List<int>();
					foreach (ActPlr p in l) {
						if (p.isPlayer()) {
							ActRes.PlayerInfo info = r.getPlayerInfo(p.ViewID);
							
							Dorbetor.Log.d(" userid  : " + p.getUserId());
							Dorbetor.Log.d(" damage  : " + info.damage);
							Dorbetor.Log.d(" heal    : " + info.heal);
							Dorbetor.Log.d(" support : " + info.support);
							
							lstDamage.Add(int.Parse(p.getUserId()));
							lstDamage.Add(info.damage);
							lstDamage.Add(info.heal);
							lstDamage.Add(info.support);
							
							action_count++;
						}
					}
				}
			}
		}
		
		// An absent optional list becomes a count of 0 and a null array. The damage array is sent
		// only when action_count is above 0, so a result with no players sends null even though
		// lstDamage exists as an empty list.
		ServerComm.Request<QuestEndResponse>(QuestEndRequest.Create(
				clearMode, _dungeonId, _items.Count, _items.ToArray(), _lbacha.Count, _lbacha.ToArray(), _time, _kill, _contCt, last_stage,
				cross_list != null ? cross_list.Count : 0, cross_list != null ? cross_list.ToArray() : null,
				lstAction != null ? lstAction.Count : 0, lstAction != null ? lstAction.ToArray() : null, action_count,
				(action_count == 0) ? null : lstDamage.ToArray()),
		
			(_data) => {
				// With _isErrThrough set, the reply is dropped after the key is released. No
				// result, rewards or item deductions are applied.
				if(_isErrThrough){
					delCheck(key);
					return;
				}
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				
				us2.dungeonResult = new DungeonData.Result(_data.end_data);
				
				List<DungeonData.Result.RewardBox> boxes = us2.dungeonResult.rewardBoxes;
				foreach (DungeonData.Result.RewardBox box in boxes) {
					// Locked boxes stay in dungeonResult.rewardBoxes but are not added to the
					// inventory here.
					if (box.isLocked) continue;
					us2.AddReward(box, false);
				}
				// The elixir is deducted by the server-reported use_elixir only when _isBreak is
				// set. Each entry in _items removes one of that item, so [5, 5] removes two of
				// item 5.
				if (_isBreak) us2.AddStdIdData(StdId.ITEM_ELIXIR, -_data.end_data.use_elixir);
				for (int i = 0; i < _items.Count; i++) {
					us2.AddStdIdData(_items[i], -1);
				}

				// These are overwritten with the server values rather than adjusted.
				us2.playerState.money = _data.end_data.state_money;
				us2.playerState.gachaPoint = _data.end_data.state_gacha_point;
				
				delCheck(key);
				Dorbetor.Log.i("Received OrderEndDungeon :");
				Singleton<UserStatus>.GetInstance().SetEndAct();
			},
			(ServerWebResponse res) =>
			{
				// In pass-through mode, the error window opens only when the exception is a
				// ServerWebResponseException with state 1 and res_code is 511. Its close callback,
				// ReturnMenuCb, loads the Menu scene. Every other error just releases the key and
				// returns true.
				if(_isErrThrough){
					int state = -1;
					ServerWebResponseException exception = res.exception as ServerWebResponseException;
					if(exception != null){
						state = exception.state;
					}
					if(state == 1){
						int res_code = res.res_code;
						if (res_code == 511)
						{
							delCheck(key);
							MonoSingleton<CommonWindow>.GetInstance().Open(res, new CWt.CallBack(RfMng.ReturnMenuCb));
							return true;
						}
					}
					
					delCheck(key);
					return true;
				}
				
				Dorbetor.Log.e(">>> Reques OrderEndDungeon Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				delCheck(key);

				if (_isUseCw) { return false; } else { return true; }
			}, (Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				if(_isErrThrough){
					delCheck(key);
					return true;
				}
				return false;
			}));
	}
	
	/// <summary>
	/// Loads the Menu scene. It is the close callback of the error window opened by
	/// RequestOrderEndDungeon.
	/// </summary>
	public static void ReturnMenuCb()
	{
		Dorbetor.Scene.LoadLevel("Menu", false);
	}
	
	/// <summary>
	/// Opens a locked box by spending the cost type given as consume_type. The reply writes the
	/// cost item back, then routes to failedCb when there is no reward, or grants the reward and
	/// calls successCb with it.
	/// </summary>
	public void RequestOrderOpenKeyBox(int consume_type, OpenKeyBoxDlg successCb, RequestCb failedCb, bool _isUseCw = true)
	{
		string	key = "OrderOpenKeyBox";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);
		
		Dorbetor.Log.i(name + ": Request OerderOpenKeyBox");
		
		// Null callbacks are replaced with RequestCbEmpty, so the reply handler can call them
		// without null checks.
		if (successCb == null) successCb = new OpenKeyBoxDlg(RequestCbEmpty);
		if (failedCb == null) failedCb = new RequestCb (RequestCbEmpty);
		
		ServerComm.Request<OpenLockedTresureBoxResponse>(OpenLockedTresureBoxRequest.Create(consume_type),
			(res) => {
				// レスポンス・データのパース
				PlayerData.CpTicketResponse<GameData.Reward> data = new PlayerData.CpTicketResponse<GameData.Reward>();
				data.costStdId = res.cost_item_id;
				data.costValue = res.cost_value;
				data.value     = new GameData.Reward(res.value);
				// A reward whose stdId is 0 counts as no reward and sends control to failedCb. The
				// cost item update below still happens in that case.
				if (data.value != null && data.value.stdId == 0) data.value = null;
				
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				// Skipped when cost_item_id is 0. Otherwise the cost item is written with
				// cost_value through SetStdIdData.
				if (data.costStdId != 0) us2.SetStdIdData(data.costStdId, data.costValue);
				
				if (data.value == null) failedCb();
				else {			
					us2.AddReward(data.value, false);
					successCb(data.value);
					successCb = null;
				}
				
				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				delCheck(key);
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}
	
	/// <summary>
	/// Sends the new mail address through connectOrder with the session key. The stored mail is
	/// updated and successCb runs only when the server answers true. A false answer just releases
	/// the key.
	/// </summary>
	public void RequestOrderSetMail(RequestCb successCb, string mailAddress, bool _isUseCw = true)
	{
		string	key = "OrderSetMail";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);
		
		Dorbetor.Log.i(name + ": Request OrderSetMail");
		
		if (successCb == null) successCb = new RequestCb(RequestCbEmpty);
		
		Hashtable param = new Hashtable();
		param.Add("skey", Singleton<UserStatus>.GetInstance().sKey);
		param.Add("mail", mailAddress);
		
		string strMethod = "set_mail";
		
		connectOrder<bool>(strMethod, param, (_dat, _err, _httpcode, _recon) => {
				
	            // エラーレスポンスチェック (エラーなら以下は処理しない)
	            if(GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key) == true){ return; }
				
				if (_dat)
				{
					Singleton<UserStatus>.GetInstance().playerBasic.mail = mailAddress;
					successCb();
					successCb = null;
				}
				
				successCb = null;
				
				delCheck(key);
				
			}
		);
	}
	
	/// <summary>
	/// Sends the equipment sheets as one flat id array along with the selected sheet id and the
	/// actor score. On success, the selected id and the sheet list are stored and mEqSetUpdateCb
	/// runs once.
	/// </summary>
	public void RequestOrderEquip(int _now, List<PlayerData.EquipSetSheet> _sheets, int actorScore, bool _isUseCw = true, RequestManager.RequestCb eqSetUpdateCb = null)
	{
		string key = "OrderEquip";
		if (isCheck(key)) return;
		// Assigned only after isCheck passes, so a call that is turned away does not replace the
		// callback of the pending one.
		mEqSetUpdateCb = eqSetUpdateCb;
		
		addCheck(Checker.Order, key);

		List<long> _ids = new List<long>();
		// Each sheet adds its sid, then its eq ids, then its it values widened to long. A sheet
		// with sid 2, eq [10, 11] and it [7] adds [2, 10, 11, 7].
		if(_sheets != null){
			for (int i = 0; i < _sheets.Count; i++)
			{
				_ids.Add((long)_sheets[i].sid);
				_ids.AddRange(_sheets[i].eq);
				List<int> its = _sheets[i].it;
				List<long> itl = its.ConvertAll<long>(a => (long)a);
				_ids.AddRange(itl);
			}
		}
		
		// An empty list is sent as the single value -1, so the request never carries an empty
		// array.
		if (_ids == null || _ids.Count == 0)
			_ids.Add(-1L);
		
		ServerComm.Request<DeckEditResponse>(DeckEditRequest.Create(_now, actorScore, _ids.ToArray()),
			(_dat) => {
				
				// A non-empty interrupt_id in the reply is passed to SetEquipLog together with its
				// reason.
				if (_dat.interrupt_id.Length > 0) {
					Singleton<UserStatus>.GetInstance().SetEquipLog(_dat.interrupt_id, _dat.interrupt_reason);
				}
				
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				us2.actorEquiped.sid    = _now;
				// The caller's list object itself is stored, so later changes to _sheets show up
				// in actorEquipedSheets.
				us2.actorEquipedSheets = _sheets;
				
				if(mEqSetUpdateCb != null){
					mEqSetUpdateCb();
				}
				mEqSetUpdateCb = null;
				
				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> Reques OrderEquip Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);

				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}

	/// <summary>
	/// Selects the main deck. Only is_success == 1 updates actorEquiped.sid and runs successCb. Any
	/// other value only releases the key.
	/// </summary>
	public void RequestOrderSetMainDeck(int _main_id, bool _isUseCw = true, RequestCb successCb = null)
	{
		string key = "OrderSetMainDeck";
		if (isCheck(key)) return;

		addCheck(Checker.Order, key);

		ServerComm.Request<SetMainDeckResponse>(SetMainDeckRequest.Create(_main_id),
			(_dat) => {
				if (_dat.is_success == 1) {
					UnSt us2 = Singleton<UserStatus>.GetInstance();
					us2.actorEquiped.sid = _main_id;

					if (successCb != null) successCb();
				}
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> RequestOrderSetMainDeck Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				delCheck(key);
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);

	}

	/// <summary>
	/// Recomputes the current actor's atk, matk, def and mdef from the cards in sheet _sid. It
	/// finds the actor in playerActorList by playerActor.id and the sheet by sid, zeroes the four
	/// stats, then adds the stats of each eq card found in cardStock. With eq [10, 11], where card
	/// 10 has atk 5 and card 11 has atk 3, atk becomes 8. Ids that are not found add nothing.
	/// </summary>
	private void SetEquipToActorList(int _sid, List<PlayerData.EquipSetSheet> _sheets)
	{
		if (_sheets == null || _sheets.Count == 0) return ;
		
		// userStockのアクター完全情報を取得
		List<ACdt> aLists = Singleton<UserStatus>.GetInstance().playerActorList;
		ACdt ad = null;
		for (int i = 0; i < aLists.Count; i++)
		{
			if (aLists[i].id == Singleton<UserStatus>.GetInstance().playerActor.id)
			{
				ad = aLists[i];
				break;
			}
		}

		// セットされたデッキを取得する
		PlayerData.EquipSetSheet es = null;
		for (int i = 0; i < _sheets.Count; i++)
		{
			if (_sheets[i].sid == _sid)
			{
				es = _sheets[i];
				break;
			}
		}

		// When no sheet has the id _sid, the actor's stats are left as they were.
		if (es == null) return ;
		
		// 装備したデッキのリセット
		ad.atk = ad.matk = ad.def = ad.mdef = 0;

		// userStockのカード装備情報を更新する
		List<CardData> cardlist = Singleton<UserStatus>.GetInstance().cardStock;
		for (int _num = 0; _num < es.eq.Count; _num++)
		{
			for (int _inside = 0; _inside < cardlist.Count; _inside++)
			{
				if (cardlist[_inside].id == es.eq[_num])
				{
					ad.atk += cardlist[_inside].phisicalAttack;
					ad.matk += cardlist[_inside].magicalAttack;
					ad.def += cardlist[_inside].phisicalDefence;
					ad.mdef += cardlist[_inside].magicalDefence;
					break;
				}
			}
		}

	}


	/* ガチャ用 */
	public void RequestOrderGachaResult(GachaData.Banner callGacha, FinishedDlg gachaFailedCb, bool _isUseCw = true)
	{
		// Runs a gacha pull for the banner. On success it builds gachaResult, deducts the banner's
		// cost locally and grants every reward in the reply. On error, res_code 30204 opens the
		// common window, whose close callback runs gachaFailedCb, and the handler returns true.
		string key = "OrderGachaResult";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);
		
		Singleton<UserStatus>.GetInstance().gachaResult = null;
		
		Dorbetor.Log.i(name + "Request OrderGachaResult :");
		
		ServerComm.Request<GachaExecResponse>(GachaExecRequest.Create( callGacha.gachaID, callGacha.num),
			
			(_data) => {
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				
				us2.gachaResult = new GachaData.Result(_data.gacha_result);
				
				// The cost comes from the banner's own costStdID and costValue, not from the
				// reply.
				us2.AddStdIdData(callGacha.costStdID, -callGacha.costValue);
				
				for (int i = 0, size = _data.gacha_result.reward_list.Length; i < size; i++) {
					us2.AddReward(new GameData.Reward(_data.gacha_result.reward_list[i]), false);
				}

				// Orderフラグオフ
				delCheck(key);
				
				Dorbetor.Log.i("Received OrderGachaResult :");
			},
			
			(ServerWebResponse res) =>
			{
				// Orderフラグオフ
				delCheck(key);

				int res_code = res.res_code;
				if (res_code == 30204)
				{
					MonoSingleton<CommonWindow>.GetInstance()
						.Open((ServerWebResponse) res, () => {
							if (gachaFailedCb != null) gachaFailedCb();
						});
					return true;
				}

				Dorbetor.Log.e(">>> Reques OrderGachaResult Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				if (_isUseCw) { return false; } else { return true; }
			},
			null
		);
	}

	/* ガチャUI作動前のラインナップ参照リクエスト */
	public void RequestGachaLineUp(GachaData.Banner callGacha, FinishedDlg gachaFailedCb, bool _isUseCw = true)
	{
		// Fetches the banner's lineup and rebuilds gachaLineUps from the reply, skipping entries
		// without a card. Error handling matches RequestOrderGachaResult, including the 30204
		// window.
		string key = "RequestGachaLineUp";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		// gachaResult is cleared here too, although this reply never sets it.
		Singleton<UserStatus>.GetInstance().gachaResult = null;

		Dorbetor.Log.i(name + "Request OrderGachaResult :");

		ServerComm.Request<GachaLineUpResponse>(GachaLineUpRequest.Create( callGacha.gachaID ),

			(_data) => {
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				
				us2.gachaLineUps = new List<CardData>();

				foreach(SSvBaseInfo extractOneInfo in _data.line_up)
				{
					if (extractOneInfo.card == null) continue;

					CardData	newOne = CardData.SSvCardDataConvOne(extractOneInfo.card);
					us2.gachaLineUps.Add(newOne);
				}
				// Orderフラグオフ
				delCheck(key);
				
				Dorbetor.Log.i("Received GachaLineUp :");
			},
			
			(ServerWebResponse res) =>
			{
				// Orderフラグオフ
				delCheck(key);
				
				int res_code = res.res_code;
				if (res_code == 30204)
				{
					MonoSingleton<CommonWindow>.GetInstance()
						.Open((ServerWebResponse) res, () => {
							if (gachaFailedCb != null) gachaFailedCb();
						});
					return true;
				}
				
				Dorbetor.Log.e(">>> Reques OrderGachaResult Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				if (_isUseCw) { return false; } else { return true; }
			},
			null
		);
	}

	/// <summary>
	/// Sends friend requests for _ids. The integer results are cast to FRIEND_RESULT in order, so
	/// rslts[i] belongs to _ids[i]. A friend held in mFriendReqCache is added to playerFriends
	/// unless its id is already listed. The cache is then cleared, and the statuses in both lists
	/// are updated.
	/// </summary>
	public void RequestOrderFriendReq(List<long> _ids, bool _isUseCw = true, RequestCb friendActionCb = null)
	{
		string	key = "OrderFriendReq";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		// A single field shared by all friend orders. Each success handler calls it once and then
		// sets it to null.
		mFriendActionCb = friendActionCb;

		Singleton<UserStatus>.GetInstance().orderFriendReq = null;

		ServerComm.Request<FriendOfferResponse>(FriendOfferRequest.Create(_ids.ToArray()),
			(data) => {
				List<OrderData.FRIEND_RESULT> rslts = new List<OrderData.FRIEND_RESULT>();
				foreach(int r in data.rets)
					rslts.Add((OrderData.FRIEND_RESULT)r); 

				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.orderFriendReq = rslts;

				// update friend state 
				if (mFriendReqCache != null && mFriendReqCache.mFriend != null){
					int cachedId = mFriendReqCache.mFriend.id;

					bool updatedOwnFrList = false;
					for(int i = 0, count = us.playerFriends.Count; i < count; i++){
						if (us.playerFriends[i].id == cachedId){
							updatedOwnFrList = true;
							break;
						}
					}
					if (updatedOwnFrList){
						// already friend exist
						// nothing to do 
					}else{
						// add to own list 
						us.playerFriends.Add(mFriendReqCache.mFriend);
					}

					mFriendReqCache = null;
				}

				UpdateFriendListStatus(us, _ids, rslts);

				if(mFriendActionCb != null) mFriendActionCb();
				mFriendActionCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}

	public void RequestOrderFriendCancel(List<long> _ids, bool _isUseCw = true, RequestManager.RequestCb friendActionCb = null)
	{
		string	key = "OrderFriendCancel";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		mFriendActionCb = friendActionCb;

		Singleton<UserStatus>.GetInstance().orderFriendCancel = null;

		Dorbetor.Log.i(name + ": Request OrderFriendCancel");

		// Only _ids[0] is sent, cast to int, so an empty list throws here. The status update below
		// still walks _ids by index against the returned results.
		ServerComm.Request<FriendOfferRemoveResponse>(FriendOfferRemoveRequest.Create((int)_ids[0]),
			(response) => {
				List<bool> rslts = new List<bool>();
				foreach(int d in response.datas)
					rslts.Add(d != 0); 
				
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.orderFriendCancel = rslts;

				UpdateFriendListStatus(us, _ids, rslts, /* from */PlayerData.FRIEND_STAT.REQUEST, /* to state */ PlayerData.FRIEND_STAT.NO );

				if(mFriendActionCb != null) mFriendActionCb();
				mFriendActionCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFriendCancel Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				delCheck(key);
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}
	
	// 一部だけ送られてきたフレンドIDの対象の状態更新する場合
	private void UpdateFriendListStatus(UserStatus us, List<long> ids, List<OrderData.FRIEND_RESULT> rslts)
	{
		// Applies the same result mapping to the friend list and then to the ghost list.
		UpdateFriendListStatus(us.playerFriends, ids, rslts);
		UpdateFriendListStatus(us.playerGhosts, ids, rslts);
	}

	/// <summary>
	/// ids and rslts are read in parallel by index. For each id, only the first entry with that id
	/// is changed. NO and OVER map to NO, REQUESTED and SUCCESS map to REQUEST, ALREADY and ACCEPT
	/// map to FRIEND, and any other result leaves the stat as it is. Ids with no entry are skipped,
	/// and a null rslts or friends does nothing.
	/// </summary>
	private void UpdateFriendListStatus(List<PlayerData.Friend> friends, List<long> ids, List<OrderData.FRIEND_RESULT> rslts)
	{
		if (rslts == null || friends == null)
			return;

		for(int i = 0, cnt = ids.Count; i < cnt ; i++){
			for(int j = 0, cntj = friends.Count; j < cntj; j++){
				PlayerData.Friend fr = friends[j];

				if (fr.id == ids[i]){
					switch(rslts[i])
					{
					case OrderData.FRIEND_RESULT.NO: // not
					case OrderData.FRIEND_RESULT.OVER: // over
						fr.stat = PlayerData.FRIEND_STAT.NO; // to not friend state 
						break;
					case OrderData.FRIEND_RESULT.REQUESTED: //also requested 
					case OrderData.FRIEND_RESULT.SUCCESS: // success (req sended)
						fr.stat = PlayerData.FRIEND_STAT.REQUEST;
						break;
					case OrderData.FRIEND_RESULT.ALREADY: // alreay friend 
					case OrderData.FRIEND_RESULT.ACCEPT: // friend accepted
						fr.stat = PlayerData.FRIEND_STAT.FRIEND;
						break;
					}
					break; // j loop break
				}

			}
		}
	}


	// 全てのフレンドIDの対象の状態更新する場合
	private void UpdateFriendListStatus(UserStatus us,  List<long> ids, List<bool> rslts, PlayerData.FRIEND_STAT stateFilter, PlayerData.FRIEND_STAT toState)
	{
		// Runs the boolean-result update on friends and then on ghosts with the same target state.
		UpdateFriendListStatus(us.playerFriends, ids, rslts, stateFilter, toState, true);
		UpdateFriendListStatus(us.playerGhosts, ids, rslts, stateFilter, toState, false);
	}

	/// <summary>
	/// For each index whose result is true, the first entry with the matching id gets toState,
	/// whatever its current stat. A false result leaves that id untouched, and a null list does
	/// nothing.
	/// </summary>
	private void UpdateFriendListStatus(List<PlayerData.Friend> friends,
	                                 List<long> ids, List<bool> rslts,
	                                 PlayerData.FRIEND_STAT stateFilter, PlayerData.FRIEND_STAT toState, bool batchCount = false)
	{
		if (friends == null)
			return;

		for(int i = 0, cntids = ids.Count; i < cntids ; i++){
			if (rslts[i] == false) continue;
			
			for(int j = 0, cnt = friends.Count; j < cnt; j++){
				PlayerData.Friend fr = friends[j];
				
				if (fr.id == ids[i]){
					fr.stat = toState;
					break; // j loop break
				}
				
			}
		}
	}
	

	
	/// <summary>
	/// Accepts pending requests. Ids whose result is true become FRIEND in both lists, and the
	/// friend badge is recomputed before the callback runs.
	/// </summary>
	public void RequestOrderFriendAdmit(List<long> _ids, bool _isUseCw = true, RequestManager.RequestCb friendActionCb = null)
	{
		string	key = "OrderFriendAdmit";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		mFriendActionCb = friendActionCb;

		Singleton<UserStatus>.GetInstance().orderFriendAdmit = null;

		Dorbetor.Log.i(name + ": Request OrderFriendAdmit");

		ServerComm.Request<FriendAcceptResponse>(FriendAcceptRequest.Create(_ids.ToArray()),
			(data) => {
				List<bool> rslts = new List<bool>();
				foreach(int d in data.datas)
					rslts.Add(d != 0); 
				
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.orderFriendAdmit = rslts;

				UpdateFriendListStatus(us, _ids, rslts, /* from */ PlayerData.FRIEND_STAT.ACCEPT, /* to state */ PlayerData.FRIEND_STAT.FRIEND);
				UpdateBadgeFriendRelated();

				if(mFriendActionCb != null) mFriendActionCb();
				mFriendActionCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
			);
	}

	/// <summary>
	/// Rejects pending requests. Ids whose result is true become NO, then the badge is recomputed.
	/// </summary>
	public void RequestOrderFriendReject(List<long> _ids, bool _isUseCw = true, RequestManager.RequestCb friendActionCb = null)
	{
		string	key = "OrderFriendReject";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		mFriendActionCb = friendActionCb;

		Singleton<UserStatus>.GetInstance().orderFriendReject = null;

		Dorbetor.Log.i(name + ": Request OrderFriendReject");

		ServerComm.Request<FriendDenyResponse>(FriendDenyRequest.Create(_ids.ToArray()),
			(data) => {
				List<bool> rslts = new List<bool>();
				foreach(int d in data.datas)
					rslts.Add(d != 0); 

				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.orderFriendReject = rslts;

				UpdateFriendListStatus(us, _ids, rslts, /* from */ PlayerData.FRIEND_STAT.ACCEPT, /* to state */ PlayerData.FRIEND_STAT.NO);
				UpdateBadgeFriendRelated();

				if(mFriendActionCb != null) mFriendActionCb();
				mFriendActionCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}

	/// <summary>
	/// Removes friends. Ids whose result is true become NO in both lists.
	/// </summary>
	public void RequestOrderFriendDel(List<long> _ids, bool _isUseCw = true, RequestManager.RequestCb friendActionCb = null)
	{
		string	key = "OrderFriendDel";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		mFriendActionCb = friendActionCb;

		Singleton<UserStatus>.GetInstance().orderFriendDel = null;

		Dorbetor.Log.i(name + ": Request OrderFriendDel");

		ServerComm.Request<FriendRemoveResponse>(FriendRemoveRequest.Create(_ids.ToArray()),
			(data) => {
				List<bool> rslts = new List<bool>();
				foreach(int d in data.datas)
					rslts.Add(d != 0); 
				
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.orderFriendDel = rslts;

				// The cache is cleared, so a later friend request reply cannot re-add a friend
				// that was just removed.
				mFriendReqCache = null;

				UpdateFriendListStatus(us, _ids, rslts, /* from */ PlayerData.FRIEND_STAT.FRIEND, /* to state */ PlayerData.FRIEND_STAT.NO);

				if(mFriendActionCb != null) mFriendActionCb();
				mFriendActionCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
			);
	}

	public void RequestOrderFriendCall(List<int> _ids, bool _isUseCw = true)
	{
		string key = "OrderFriendCall";
		if (isCheck(key)) return;

		// 現状、アナウンスエリアはなし

	}

	/* ミッション用 */

	public void RetrieveMissionList(bool _isUseCw = true)
	{
		// Uses Checker.Read instead of Checker.Order. The reply replaces only the mission list,
		// and playerMissions is created first when it is null, so its other fields survive.
		string	key = "RetrieveMissionList";
		if (isCheck(key)) return;
		addCheck(Checker.Read, key);

		Dorbetor.Log.i(name + ": Request RetrieveMissionList");

		ServerComm.Request<MissionListResponse>(MissionListRequest.Create(),
			(data) => {
				List<PlayerData.Mission> ms = new List<PlayerData.Mission>();
				foreach (SSvPlayerDataMission ssv in data.list) {
					ms.Add(new PlayerData.Mission(ssv));
				}
				UserStatus us = Singleton<UserStatus>.GetInstance();
				if (us.playerMissions == null) us.playerMissions = new PlayerData.AcceptMissionResponse();
				us.playerMissions.mission = ms;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> OrderFactoryUseSpirit Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				// Orderフラグオフ
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}

	/// <summary>
	/// Unlike RetrieveMissionList, which swaps only the mission field, this reply replaces the
	/// whole playerMissions object.
	/// </summary>
	public void InformMissionComplete(long missionUniqId, bool _isUseCw = true)
	{
		string key = "InformMissionComplete";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);
		
		Dorbetor.Log.i(name + ": Inform MissionComplete");
		
		ServerComm.Request<MissionCompleteResponse>(MissionCompleteRequest.Create(missionUniqId),
			(data) => {
				// The key is released before the response is stored. The reply's mission list
				// replaces the player's; the whole response is kept only while a current order exists.
				delCheck(key);
				Singleton<UserStatus>.GetInstance().playerMissions = new PlayerData.AcceptMissionResponse(data.dat);

				OrderData od = Singleton<OrderDataManager>.GetInstance().CurrentOrder;

				if (od != null) {
					od.missionUpdate = data;
				}

			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				Dorbetor.Log.e(">>> Inform Mission Failure = " + (res.exception!=null ? res.exception.Message : string.Empty));
				delCheck(key);
				
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}
	
	
	/// <summary>
	/// Writes tutorial progress. A step lower than the stored one returns without taking the key or
	/// calling successCb, while an equal step is still sent. With 5 stored, step 3 is dropped and
	/// step 5 is sent. The check sits before addCheck, so the early return leaves no key held.
	/// </summary>
	public void RequestOrderWriteTutorialStep(RequestCb successCb, int _step, bool _isUseCw = true)
	{
		string key = "OrderWriteTutorialStep";
		if (isCheck(key)) {
			Dorbetor.Log.e(key + "is requesting now. new:");
			return;
		}

		if (successCb == null)
			successCb = new RequestCb(RequestCbEmpty);

		if (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep > _step)
			return ;

		addCheck(Checker.Order, key);

		ServerComm.Request<TutorialStepResponse>(TutorialStepRequest.Create(_step),
			(_data) => {
				Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep = _step;
				Dorbetor.Log.i("TutorialStep: " + _step);
				
				successCb();
				successCb = null;

				// Orderフラグオフ
				delCheck(key);
			},
			(Wam.ErrorMessageHandler)((ServerWebResponse res) => {
				delCheck(key);
				if (_isUseCw) { return false; } else { return true; }
			}),
			null
		);
	}

	/// <summary>
	/// Deletes one message by id through connectOrder with the session key. Success changes no
	/// local state and only releases the key.
	/// </summary>
	public void RequestOrderDeleteMessage(string _id, bool _isUseCw = true)
	{
		string	key = "OrderDeleteMessage";
		if (isCheck(key)) return;
		addCheck(Checker.Order, key);

		Hashtable param = new Hashtable();
		Dcs.CmnAccount.SessionKey sess = Singleton<UserStatus>.GetInstance().sKey;
		param.Add("skey", sess);
		param.Add("id", _id);
		
		string strMethod = "delete_message";
		
		connectOrder<bool>(strMethod, param, (_dat, _err, _httpcode, _recon) => {

			// エラーレスポンスチェック (エラーなら以下は処理しない)
			if(GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key) == true){ return; }

			// Orderフラグオフ
			delCheck(key);
		}
		);
	}
}
