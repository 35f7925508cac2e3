/*
 * Sends server requests that raise inventory, friend and equipment limits, fetch actor parts,
 * update the profile comment, run in-app purchase steps, switch or delete actors, edit auto-reply
 * words and drive chat, all on the RequestManager singleton. Most methods share one pattern: a
 * string key is tested with isCheck and registered with addCheck so an identical call made while
 * one is in flight returns early. The request then goes through ServerComm, or connectOrder for
 * the actor calls, and the success handler writes results into the UserStatus singleton before
 * calling the caller's callback and releasing the key with delCheck. The chat methods keep pending
 * callbacks in fields such as mRequestChatEntryCb and mRequestChatPostCbs, which also block
 * repeats, and chat start sends the chat_auth_key that chat entry stores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dcs;

public partial class RequestManager : MonoSingleton<RequestManager>
{
	/// <summary>
	/// Asks the server to enlarge the equipment warehouse, paying with consume_type. The response's
	/// value becomes the new wareHouseSize, and its cost id and value are recorded through
	/// SetStdIdData before the callback runs.
	/// </summary>
	public void RequestEqWarehouseExpanding(RequestCb successCb, int consume_type, bool _isUseCw = true)
	{
		var strEqWarehouseExpanding = "EqWarehouseExpanding";
		// The literal key is the duplicate guard, so a second call made before the first finishes
		// is dropped silently and its callback never runs.
		if (isCheck(strEqWarehouseExpanding)) return;
		// Substituting RequestCbEmpty lets the success handler call successCb without a null test.
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strEqWarehouseExpanding);
		ServerComm.Request(
			ExtendLimitRequest.Create(ExtendLimitRequest.RequestID.EQUIP_BOX,consume_type),
			(ExtendLimitResponse data) =>
			{
				var player = Singleton<UserStatus>.GetInstance();
				player.SetStdIdData(data.dat.cost_std_id, data.dat.cost_value);
			
				player.playerState.wareHouseSize = data.dat.value;
				successCb();
				successCb = null;
				// The key is released only after the callback, so a new expansion started from
				// inside the callback is still blocked by isCheck.
				delCheck(strEqWarehouseExpanding);
			},
			(ServerWebResponse res) =>
			{
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(strEqWarehouseExpanding);
				// With the default _isUseCw of true this returns false to ServerComm, and true
				// when the caller passes false; the meaning of that flag is decided inside
				// ServerComm.
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Same flow as the warehouse expansion, but the returned value is stored as friendMax. Note
	/// the parameter order here puts consume_type before the callback.
	/// </summary>
	public void RequestFriendSlotExpanding(int consume_type,RequestCb successCb, bool _isUseCw = true)
	{
		var strFriendSlotExpanding = "FriendSlotExpanding";
		if (isCheck(strFriendSlotExpanding)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strFriendSlotExpanding);
		ServerComm.Request(
			ExtendLimitRequest.Create(ExtendLimitRequest.RequestID.FRIEND_SLOT, consume_type),
			(ExtendLimitResponse data) =>
			{
				var player = Singleton<UserStatus>.GetInstance();
				player.SetStdIdData(data.dat.cost_std_id, data.dat.cost_value);

				player.playerState.friendMax = data.dat.value;
				successCb();
				successCb = null;
				delCheck(strFriendSlotExpanding);
			},
			(ServerWebResponse res) =>
			{
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(strFriendSlotExpanding);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Raises the number of equipment set sheets, then pads actorEquiped.sheet with empty sheets
	/// until its count matches the new equipMax.
	/// </summary>
	public void RequestEquipSlotExpanding(int consume_type,RequestCb successCb, bool _isUseCw = true)
	{
		var strEquipSlotExpanding = "EquipSlotExpanding";
		if (isCheck(strEquipSlotExpanding)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strEquipSlotExpanding);
		ServerComm.Request(
			ExtendLimitRequest.Create(ExtendLimitRequest.RequestID.EQUIP,consume_type),
			(ExtendLimitResponse data) =>
			{
				var player = Singleton<UserStatus>.GetInstance();
				player.SetStdIdData(data.dat.cost_std_id, data.dat.cost_value);

				player.playerState.equipMax = data.dat.value;
				var sheets = player.actorEquiped.sheet;
				// Worked example: equipMax 5 and 3 existing sheets give num 2, so two sheets are
				// appended with sid 3 and 4, because sid reads sheets.Count before each Add. If
				// num is zero or negative the loop does nothing and no sheet is removed.
				var num = player.playerState.equipMax - sheets.Count;
				// The list sizes are copied from sheets[0], so the list must already hold at least
				// one sheet, and every new sheet gets that sheet's item and equip slot counts.
				var Item_Num = sheets[0].it.Count;
				var Equip_Num = sheets[0].eq.Count;
				for (var i = 0; i < num; i++)
				{
					var it = new List<int>(Item_Num);
					// The lists are filled with zeros rather than only given a capacity, so each
					// new sheet has the full slot count with every slot empty.
					for (var j = 0; j < Item_Num; j++) it.Add(0);
					var eq = new List<long>(Equip_Num);
					for (var j = 0; j < Equip_Num; j++) eq.Add(0);
					sheets.Add(new PlayerData.EquipSetSheet { it = it, eq = eq, sid = sheets.Count });
				}

				successCb();
				successCb = null;
				delCheck(strEquipSlotExpanding);
			},
			(ServerWebResponse res) =>
			{
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(strEquipSlotExpanding);
				return !_isUseCw;
			}
		);
	}


	/// <summary>
	/// Fetches the actor parts base data for the current language and platform, and replaces
	/// mActorParts with a new ActorParts built from the returned list.
	/// </summary>
	public void RequestCharaPartsId(RequestCb successCb, bool _isUseCw = true)
	{
		var strOrder = "RequestCharaPartsId";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		// A failed request releases the check, so later calls can be sent again.
		ServerComm.Request(
			GetBaseDataRequest.Create(GetBaseDataRequest.RequestType.ACTOR_PRTS, Boot.GetLanguage(), Boot.GetPlatformID()),
			(GetBaseDataResponse res) =>
				{
					UserStatus us = Singleton<UserStatus>.GetInstance();
					us.mActorParts = new GameData.ActorParts(res.actor_parts_list);
					successCb();
					successCb = null;
					delCheck(strOrder);
				},
				(ServerWebResponse res) =>
				{
					delCheck(strOrder);
					return !_isUseCw;
				}, null);
	}

	/// <summary>
	/// Sends msg together with the current actor name in a UserRenameRequest.
	/// </summary>
	public void RequestUpdatingUserComment(RequestCb successCb, string msg, bool _isUseCw = true)
	{
		var strOrder = "RequestUpdatingUserComment";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);

		string name = Singleton<UserStatus>.GetInstance().playerActor.name;
		string strMethod = "set_user_comment";
		ServerComm.Request(
			UserRenameRequest.Create(msg , name),
			(UserRenameResponse _data)=>
				{
					// The local message is updated and the callback runs only when is_success is
					// 1. For any other value the key is still released, but the caller hears
					// nothing back.
					if(_data.is_success == 1){
						Singleton<UserStatus>.GetInstance().playerDetail.message = msg;
						successCb();
						successCb = null;
					}
					delCheck(strOrder);
				},
				(ServerWebResponse res) =>
				{
					delCheck(strOrder);
					return !_isUseCw;
				}
			);
	}

	/// <summary>
	/// Asks the server whether a product qualifies for the status reported as FREE or NO_FREE, and
	/// passes a CpBuyStatus to the callback.
	/// </summary>
	public void RequestCpBuyCheck(RequestCpBuyCheckCb successCb, int platform, int store, string product_id, bool _isUseCw = true)
	{
		var strOrder = "RequestCpBuyCheck";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapCpBuyCheckRequest.Create(platform, store, product_id),
			(IapCpBuyCheckResponse _data)=>
			{
				// Any nonzero is_cp_buy maps to FREE, and zero maps to NO_FREE.
				if (_data.is_cp_buy != 0) {
					successCb(ServerProtocol.IapCpBuyCheckResponse.CpBuyStatus.FREE);
				} else {
					successCb(ServerProtocol.IapCpBuyCheckResponse.CpBuyStatus.NO_FREE);
				}
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				var resCode = res.res_code;
				switch(resCode){
				// Response code 50208 is turned into an ALREADY_FREE result: the callback runs,
				// the key is released and true is returned regardless of _isUseCw. Other failure
				// codes go to the return below it.
				case 50208:
					successCb(ServerProtocol.IapCpBuyCheckResponse.CpBuyStatus.ALREADY_FREE);
					successCb = null;
					delCheck(strOrder);
					return true;
				}
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Fetches the product list and hands data.product_list straight to the callback. Unlike the
	/// other methods, a null successCb is not replaced here, so callers must pass one.
	/// </summary>
	public void RequestCpProductionList(RequestCpProductionListCb successCb, int platform, int store, bool _isUseCw = true)
	{
		var strOrder = "RequestCpProductionList";
		if (isCheck(strOrder)) return;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapCpProductListRequest.Create(platform, store),
			(IapCpProductListResponse _data)=>
			{
				successCb(_data.product_list);
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Sends a year and month to the age change endpoint, and only calls the callback on success,
	/// since no response data is read.
	/// </summary>
	public void RequestUserAgeChangeExec(RequestCb successCb, int year, int month, bool _isUseCw = true)
	{
		var strOrder = "RequestUserAgeChangeExec";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapUserAgeChangeExecRequest.Create(year,month),
			(IapUserAgeChangeExecResponse _data)=>
			{
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Sends a uuid to the under-age purchase confirmation endpoint and only calls the callback on
	/// success.
	/// </summary>
	public void RequestConfirmIapUnderAge(RequestCb successCb, string uuid, bool _isUseCw = true)
	{
		var strOrder = "RequesConfirmIapUnderAge";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapConfirmIapUnderAgeRequest.Create(uuid),
			(IapConfirmIapUnderAgeResponse _data)=>
			{
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}


	/// <summary>
	/// Completes a store purchase by sending the transaction id and receipt data. The cp value from
	/// the response is then written to the StdId.CP entry before the callback runs.
	/// </summary>
	public void RequestCompleteIapPurchaseApple(RequestCb successCb, int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, bool _isUseCw = true)
	{
		var strOrder = "RequesCompleteIapPurchaseApple";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapCompleteIapPurchaseAppleRequest.Create(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox),
			(IapCompleteIapPurchaseAppleResponse _data)=>
			{
				var player = Singleton<UserStatus>.GetInstance();
				player.SetStdIdData(StdId.CP, _data.cp);
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Starts a store purchase for product_id. It uses its own guard key, separate from the
	/// matching complete call, so a start and a complete can be in flight at the same time.
	/// </summary>
	public void RequestStartIapPurchaseApple(RequestCb successCb, int lang, int platform, int store, string bundle_id, string product_id, bool _isUseCw = true)
	{
		var strOrder = "RequesStartIapPurchaseApple";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapStartIapPurchaseAppleRequest.Create(lang, platform, store, bundle_id, product_id),
			(IapStartIapPurchaseAppleResponse _data)=>
			{
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Same flow as the first purchase completion, using the second store's request types, and it
	/// also stores the returned cp under StdId.CP.
	/// </summary>
	public void RequestCompleteIapPurchaseGoogle(RequestCb successCb, int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox, bool _isUseCw = true)
	{
		var strOrder = "RequesCompleteIapPurchaseGoogle";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapCompleteIapPurchaseGoogleRequest.Create(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox),
			(IapCompleteIapPurchaseGoogleResponse _data)=>
			{
				var player = Singleton<UserStatus>.GetInstance();
				player.SetStdIdData(StdId.CP, _data.cp);
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Starts a purchase through the second store's request type and only calls the callback on
	/// success.
	/// </summary>
	public void RequestStartIapPurchaseGoogle(RequestCb successCb, int lang, int platform, int store, string bundle_id, string product_id, bool _isUseCw = true)
	{
		var strOrder = "RequesStartIapPurchaseGoogle";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			IapStartIapPurchaseGoogleRequest.Create(lang, platform, store, bundle_id, product_id),
			(IapStartIapPurchaseGoogleResponse _data)=>
			{
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Starts a purchase and passes the server's uniq_id to the callback as a RequestDlg.
	/// </summary>
	public void RequestStartIapPurchaseGalletec(RequestDlg successCb, int platform, int store, string product_id, bool _isUseCw = true)
	{
		var strOrder = "RequestStartIapPurchaseGalletec";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			GalletecPurchaseStartRequest.Create(platform, store, product_id),
			(GalletecPurchaseStartResponse _data)=>
			{
				successCb(_data.uniq_id);
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Refreshes cp after a purchase, and reports false or true to the callback depending on the
	/// response code.
	/// </summary>
	public void RequestRefreshCPPurchaseGalletec(voidBoolDlg successCb, string uuid,bool _isUseCw = true)
	{
		var strOrder = "RequestRefreshCPPurchaseGalletec";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			GalletecPurchaseCPRefreshRequest.Create(uuid),
			(GalletecPurchaseCPRefreshResponse _data)=>
			{
				// cp is overwritten before res_code is examined, so the local value follows the
				// server even when the callback is not called.
				Singleton<UserStatus>.GetInstance().playerState.cp = _data.cp;
                Debug.Log("RequestRefreshCPPurchaseGalletec- cp:"+_data.cp.ToString()+" rescode:"+_data.res_code.ToString());
				// res_code 0 reports false and -3 reports true. Any other code calls no callback,
				// although the key is still released.
				if (_data.res_code == 0) {
					successCb(false);
				} else if (_data.res_code == -3) {
					successCb(true);
				}
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				delCheck(strOrder);
				// On failure the key is released before the callback runs, so the callback may
				// start a new refresh, and the callback receives false.
				successCb(false);
				successCb = null;
				return !_isUseCw;
			}
		);
	}


	/// <summary>
	/// Makes actorDetail the current actor through the set_current_actor order, sending the session
	/// key and actor id in a Hashtable.
	/// </summary>
	public void RequestSetCurrentActor( RequestCb successCb, PlayerData.ActorDetail actorDetail, bool _isUseCw = true)
	{
		var strOrder = "RequestSetCurrentActor";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		var data = new Hashtable();
		data.Add("skey" , Singleton<UserStatus>.GetInstance().sKey);
		data.Add("aid" , actorDetail.id);
		var strMethod = "set_current_actor";
		connectOrder<bool>(
			strMethod,
			data,
			(bool _data, ErrorResponse _err, int _httpcode, Reconnector _recon) =>
			{
				// When GetErrorResponce returns true the handler stops here, so none of the state
				// below changes and the callback is not called.
				if (GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, strOrder, false))
				return;
				var us = Singleton<UserStatus>.GetInstance();
				// Clearing playerActor and playerDetail drops the old actor's data, and whatever
				// code reads these later must cope with them being null.
				us.playerActor = null;
				us.playerDetail = null;
				if(us.equipedList != null) {
					for ( int i = 0, now = us.equipedList.Count; i < now; i++ )
					{
						// Every entry is checked, so if several entries share the actor id the
						// last one wins. If none match, actorEquiped keeps its previous value.
						if(us.equipedList[i].actor_id == actorDetail.id) {
							us.actorEquiped = us.equipedList[i];
						}
					}
				}
				successCb();
				successCb = null;
				delCheck(strOrder);
			}, -1
		);
	}

	/// <summary>
	/// Deletes an actor through del_actor. On success it clears the cached current actor data when
	/// that actor was the one deleted, and removes the actor from playerActorList.
	/// </summary>
	public void RequestDelActor( RequestCb successCb, PlayerData.ActorDetail actor, bool _isUseCw = true)
	{
		var strOrder = "RequestDelActor";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		var data = new Hashtable();
		data.Add("skey" , Singleton<UserStatus>.GetInstance().sKey);
		data.Add("aid" , actor.id);
		var strMethod = "del_actor";
		connectOrder<bool>(
			strMethod,
			data,
			(bool _data, ErrorResponse _err, int _httpcode, Reconnector _recon ) =>
			{
				if (GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, strOrder, false))
					return;
				var us = Singleton<UserStatus>.GetInstance();
				if (us.playerActor != null && us.playerActor.id == actor.id) {
					us.playerActor = null;
					us.playerDetail = null;
					us.cardStock = null;
				}
				// Only the first entry with a matching id is removed; the break also prevents the
				// loop from indexing past the list after RemoveAt shrinks it.
				for ( int i = 0, now = us.playerActorList.Count; i < now; i++ )
				{
					if(us.playerActorList[i].id == actor.id) {
						us.playerActorList.RemoveAt(i);
						break;
					}
				}
				successCb();
				successCb = null;
				delCheck(strOrder);
			}, -1
		);
	}

	/// <summary>
	/// Downloads the auto-reply words and replaces mAutoWords with a new list holding one AutoWord
	/// for each returned entry, in server order.
	/// </summary>
	public void RequestAutoWords(RequestCb successCb, bool _isUseCw = true)
	{
		var strOrder = "RequestAutoWords";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		ServerComm.Request(
			AutowordsListRequest.Create(),
			(AutowordsListResponse data) =>
			{
				var status = new List<GameData.AutoWord>();
				foreach (var autoWord in data.awords)
					status.Add(new GameData.AutoWord(autoWord));

				Singleton<UserStatus>.GetInstance().mAutoWords = status;
				successCb();
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Sends edited auto-reply words as four parallel arrays and, on success, copies toggle and msg
	/// back into the cached mAutoWords.
	/// </summary>
	public void UpdateAutoWords(voidBoolDlg successCb, List<GameData.AutoWord> autoWords, bool _isUseCw = true)
	{
		var strOrder = "UpdatingAutoWords";
		if (isCheck(strOrder)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		addCheck(Checker.Order, strOrder);
		var data = new Hashtable();

		data.Add("skey" , Singleton<UserStatus>.GetInstance().sKey);
		data.Add("words" , autoWords);
		var strMethod = "set_msg_setting_autowords";
		var ids = new int[autoWords.Count];
		var titles = new string[autoWords.Count];
		var messages = new string[autoWords.Count];
		var states = new int[autoWords.Count];
		var i = 0;
		foreach (var autoWord in autoWords)
		{
			ids[i] = autoWord.id;
			// A null title is sent as "title" and a null msg as "message", so every array slot
			// holds a string; toggle becomes 1 or 0.
			titles[i] = autoWord.title ?? "title";
			messages[i] = autoWord.msg ?? "message";
			states[i] = autoWord.toggle ? 1 : 0;
			i += 1;
		}


		ServerComm.Request(
			AutowordsEditRequest.Create(ids, titles, messages, states),
			(AutowordsEditResponse _data) =>
			{
				for (int j = 0, n = autoWords.Count; j < n; j++)
				{
					// mAutoWords is indexed by each word's id, so each id must be a valid index
					// into that list. For example, id 2 updates mAutoWords[2]. msg is copied as
					// given, so a null msg stays null locally even though "message" was sent.
					Singleton<UserStatus>.GetInstance().mAutoWords[autoWords[j].id].toggle = autoWords[j].toggle;
					Singleton<UserStatus>.GetInstance().mAutoWords[autoWords[j].id].msg = autoWords[j].msg;
				}
				successCb(true);
				successCb = null;
				delCheck(strOrder);
			},
			(ServerWebResponse res) =>
			{
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				// On failure the callback receives false, while on success it receives true.
				successCb(false);
				successCb = null;
				delCheck(strOrder);
				return !_isUseCw;
			}
		);
	}


	/// <summary>
	/// Enters chat and stores the returned key as chat_auth_key, which RequestChatStart sends next.
	/// </summary>
	public void RequestChatEntry(RequestCb successCb, bool _isUseCw = true)
	{
		var strOrder = "RequestChatEntry";
		// A pending entry callback blocks a second request as well as the order check. The
		// callback and check are cleared when the request succeeds or fails.
		if (mRequestChatEntryCb != null) return;
		if (isCheck(strOrder)) return;
		addCheck(Checker.Order, strOrder);
		if (successCb == null) successCb = RequestCbEmpty;
		mRequestChatEntryCb = successCb;
		ServerComm.Request(
			ChatEntryRequest.Create(),
			(ChatEntryResponse _data) =>
				{
					UserStatus us = Singleton<UserStatus>.GetInstance();
					us.chat_auth_key = _data.key;
					string[] ns = _data.room_list;
					delCheck(strOrder);
					// mRequestChatEntryCb is cleared only after it runs, so a RequestChatEntry
					// issued from inside the callback returns early.
					mRequestChatEntryCb();
					mRequestChatEntryCb = null;
				},
				(ServerWebResponse res) =>
				{
					delCheck(strOrder);
					mRequestChatEntryCb = null;
					return !_isUseCw;
				}
			);
	}

	/// <summary>
	/// Starts chat using the stored chat_auth_key, and on success refreshes the chat block list.
	/// </summary>
	public void RequestChatStart(RequestCb successCb, bool _isUseCw = true)
	{
		var strOrder = "RequestChatStart";
		// Like chat entry, the start callback and check are cleared when the request succeeds or
		// fails.
		if (mRequestChatStartCb != null) return;
		if (isCheck(strOrder)) return;
		addCheck(Checker.Order, strOrder);
		if (successCb == null) successCb = RequestCbEmpty;
		mRequestChatStartCb = successCb;
		ServerComm.Request(
			ChatStartRequest.Create(Singleton<UserStatus>.GetInstance().chat_auth_key),
			(ChatStartResponse _data) =>
				{
					UserStatus us = Singleton<UserStatus>.GetInstance();
					// The block list is rebuilt only when the response carries one; a null
					// black_list leaves the previous list in place.
					if (_data.black_list != null) {
						us.chat_black_list = new List<int>();
						us.chat_black_list.AddRange(_data.black_list);
					}
					delCheck(strOrder);
					mRequestChatStartCb();
					mRequestChatStartCb = null;
				},
				(ServerWebResponse res) =>
				{
					delCheck(strOrder);
					mRequestChatStartCb = null;
					return !_isUseCw;
				}
		);
	}

	/// <summary>
	/// Fetches a thread's member list and writes it to thread.members. There is no duplicate guard
	/// and no callback, so callers must read members later.
	/// </summary>
	public void RequestChatMembers( GameData.ChatThread thread, bool _isUseCw = true)
	{
		if (thread == null) return;
		ServerComm.Request(
			ChatGetMemberListRequest.Create(thread.threadId),
			(ChatGetMemberListResponse _data) =>
				{
					thread.members = PlayerData.Friend.conv(_data.member_list);
				},
				(ServerWebResponse res) =>
				{
					return !_isUseCw;
				}
			);
	}

	/// <summary>
	/// Reloads the group chat room list. It is blocked while mIsExitingRoom is set or while a
	/// previous list request still holds mRequestChatListCb.
	/// </summary>
	public void RequestChatRooms(RequestCb successCb, bool _isUseCw = true)
	{
		if (mIsExitingRoom) return;
		if (mRequestChatListCb != null) return;
		if (successCb == null) successCb = RequestCbEmpty;
		mRequestChatListCb = successCb;
		// mChatRooms is nulled before sending, so readers see null until the response arrives, and
		// it stays null if the request fails.
		Singleton<UserStatus>.GetInstance().mChatRooms = null;
		Dorbetor.Log.i(name + ": Request Chat List");
		CmnAccount.SessionKey sKey = Singleton<UserStatus>.GetInstance().sKey;
		ServerComm.Request(
			ChatGroupRoomListRequest.Create(),
			(ChatGroupRoomListResponse _data) =>
				{
				UserStatus us;
				long chatRoomId;
					us = Singleton<UserStatus>.GetInstance();
					us.mChatRooms = GameData.ChatThread.ssvConv(_data.chat_thread_list);
					us.InitRoomExts();
					for (int i = 0, now = us.mChatRooms.Count; i < now; i++) {
						GameData.ChatThread room = us.mChatRooms[i];
						chatRoomId = room.threadId;
						us.AddRoomExt(chatRoomId);

						// lastBbsTime is raised to the newest room time. For example, with
						// lastBbsTime 10 and room times 8, 15 and 12, it ends at 15, and it never
						// goes down.
						if (us.playerHomeBatch.lastBbsTime < room.time) 
							us.playerHomeBatch.lastBbsTime = room.time;
					}
					mRequestChatListCb();
					mRequestChatListCb = null;
				},
				(ServerWebResponse res) =>
				{
					// A failed room list request also discards chat_auth_key, so a later chat
					// start has no key until chat entry runs again.
					Singleton<UserStatus>.GetInstance().chat_auth_key = null;
					mRequestChatListCb = null;
					return !_isUseCw;
				}
		);
	}

	/// <summary>
	/// Reports whether any chat thread still has a pending post callback.
	/// mRequestChatPostForceTellingTrue forces the stricter tellTruth test for every thread.
	/// </summary>
	public bool IsUpdatingChatPosts(bool tellTruth = false)
	{
		if (mRequestChatPostForceTellingTrue) {
			tellTruth = true;
		}
		foreach (RequestChatPostCbs val in mRequestChatPostCbs.Values) {
			if (val.HasCb(tellTruth)) return true;
		}
		return false;
	}

	/// <summary>
	/// Overload for callers that want the one-shot request callback; the update callback is left
	/// null and becomes RequestCbEmpty.
	/// </summary>
	public void RequestChatPosts(RequestChatPostsDlg successCb, GameData.ChatThread chatRoom, long latestTime = 0, bool _isUseCw = true) { 
		RequestChatPosts(successCb, null, chatRoom, latestTime, _isUseCw);
	}

	/// <summary>
	/// Overload for callers that want the post update callback instead of the request callback.
	/// </summary>
	public void RequestChatPosts(PostToChatRoomDlg updateChatPostsCb, GameData.ChatThread chatRoom, long latestTime = 0, bool _isUseCw = true) {
		RequestChatPosts(null, updateChatPostsCb, chatRoom, latestTime, _isUseCw);
	}

	/// <summary>
	/// Loads posts for one thread. A timeStamp of 0 means a full reload, and any other value
	/// appends newer posts to the posts already cached for that thread.
	/// </summary>
	void RequestChatPosts(RequestChatPostsDlg successCb, PostToChatRoomDlg updateChatPostsCb, GameData.ChatThread room, long timeStamp = 0, bool _isUseCw = true)
	{
		bool hadStart = mRequestChatPostCbs.ContainsKey(room.threadId);
		// Callbacks are tracked per thread id, and a new request for a thread whose callbacks are
		// still pending is dropped. Requests for different threads can run at once.
		if (hadStart && mRequestChatPostCbs[room.threadId].HasCb(true)) return;
		if (successCb == null) successCb = RequestCbEmpty;
		if (updateChatPostsCb == null) updateChatPostsCb = RequestCbEmpty;
		if (!hadStart) {
			mRequestChatPostCbs[room.threadId] = new RequestChatPostCbs{
				mRequestCb = successCb, 
				mUpdateCb = updateChatPostsCb
			};
		}else{
			// The existing entry object is reused and only its callbacks are replaced.
			mRequestChatPostCbs[room.threadId].mRequestCb = successCb;
			mRequestChatPostCbs[room.threadId].mUpdateCb = updateChatPostsCb;
		}
		Dorbetor.Log.i(name + ": Request Chat Thread");
		ServerComm.Request(
			ChatRequest.Create(room.threadId, string.Empty, timeStamp),
			(ChatResponse data) =>
				{
					var players = GameData.ChatRecord.ssvConv(data.chat_record_list);
					var us = Singleton<UserStatus>.GetInstance();
					bool needsInit = us.mChatPosts == null || us.mLookChatRoomId != room.threadId;
					// The cached posts are rebuilt when none exist, when another thread was being
					// viewed, or when timeStamp is 0. Otherwise new records are appended to the
					// current list.
					if (needsInit || timeStamp == 0) {
						us.mChatPosts = new List<GameData.ChatRecord>();
						us.mLookChatRoomId = room.threadId;
					}

					int arrCount = players.Count;
					if (0 < arrCount) {
						for (int i = 0; i < arrCount; ++i)
						{
							var playerRecord = players[i];
							if (playerRecord != null) {
								us.mChatPosts.Add(playerRecord);
							}
						}
					}

					int chatLen = us.mChatPosts.Count;
					if (0 < chatLen) {
						// After sorting, the last post is taken as the newest one.
						CollectionSort<GameData.ChatRecord>.Sort(us.mChatPosts, "sortTime");
						// puts latest sv_time to the dateTime of the ChatThread
						us.UpdateLastestReadTime(room, us.mChatPosts[chatLen-1].sv_time);
					}else{
						// forces latest local_time to dateTime of the ChatThread
						long localTime = room.time * 1000;
						// With no posts, the room's own time times 1000 is used instead; a room
						// time of 42 gives 42000.
						us.UpdateLastestReadTime(room, localTime);
					}

					// The popup badge is recomputed only after the read time is updated, so this
					// thread counts as read.
					us.chatPopupBadge = us.StillHaveUnreadRoom("reqPosts; updtBadge; ");

					// The entry is looked up again by thread id, so it finds the entry created or
					// updated for this thread when the request started.
					mRequestChatPostCbs[room.threadId].PopulateCbs(room, us.mChatPosts);
				},
				(ServerWebResponse res) =>
				{
					var resCode = res.res_code;
					switch(resCode){
					// Response code 9900197 opens a CommonWindow with an empty close action and
					// returns true whatever _isUseCw is.
					case 9900197:
						MonoSingleton<CommonWindow>.GetInstance().Open(res, delegate { });
						return true;
					}
					return !_isUseCw;
				}
			);
	}
	
	/// <summary>
	/// Asks the server to join the given room. The success handler only reads the response into
	/// locals and changes no cached state, and there is no duplicate guard or callback.
	/// </summary>
	public void RequestChatRoomJoin(GameData.ChatThread chatRoom, bool _isUseCw = true)
	{
		ServerComm.Request(
			ChatGroupRoomJoinRequest.Create(chatRoom.threadId),
			(ChatGroupRoomJoinResponse _data) =>
				{
					int isAlreadyFree = _data.is_already_free;
					long joinRoomId = _data.join_room;
					string resMsg = _data.message;
				},
				(ServerWebResponse res) =>
				{
					return !_isUseCw;
				}
		);
	}
}
