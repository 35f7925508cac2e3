/*
 * Sends the game's server requests for shop and reward lists, tutorial data, character creation
 * and editing, card training, evolution and addon, crafting workshop actions, item use and sale,
 * stamina recovery and dungeon start, and applies each response to the UserStatus singleton. Every
 * request is guarded by a string key: isCheck makes a second call return while the first is
 * pending, addCheck sets the key before sending, and delCheck clears it in the callbacks. Success
 * delegates write the new data into UserStatus and often adjust item, CP or money counts locally.
 * Failure delegates log and return a bool built from _isUseCw. The five workshop requests share
 * one combined guard.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Entity;

public partial class RequestManager : MonoSingleton<RequestManager>
{
	//====================================
	// お店交換リスト取得
	//====================================
	public void RequestEventChangeShopList(bool _isUseCw = true)
	{
		// The key acts as a lock for this request. While it is set, later calls return without
		// sending anything.
		string key = "ReqEventChangeShopList";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Read, key);
		Dorbetor.Log.i(name + ": Request EventChangeShopList");
		ServerComm.Request(
			EventChangeShopListRequest.Create()
			, delegate(EventChangeShopListResponse _data)
			{
				// The list is stored in UserStatus.shopDict under slot 2. RequestEventRewardList
				// uses slot 3, so the two lists do not overwrite each other.
				convertShopResponse(2, _data.shop_data);
				delCheck(key);
				
				Dorbetor.Log.i("Received EventChangeShopList :");
			}
			, delegate(ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> Reques EventChangeShopList Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				// The failure delegate returns the negation of _isUseCw and does not call
				// delCheck. After a failure the key stays set, and later calls return at once.
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 交換リスト取得
	//====================================
	public void RequestEventRewardList(bool _isUseCw = true)
	{
		string key = "ReqEventRewardList";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Read, key);
		Dorbetor.Log.i(name + ": Request EventRewardList");
		ServerComm.Request(
			EventRewardListRequest.Create()
			, delegate (EventRewardListResponse _data)
			{
				// Stored under slot 3 of shopDict.
				convertShopResponse(3, _data.shop_data);
				delCheck(key);

				Dorbetor.Log.i("Received EventRewardList :");
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> Reques EventRewardList Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	// ショップ情報の変換
	private void convertShopResponse(int _type, SSvShopData _shop_data)
	{
		// Creates shopDict on first use, then replaces or adds the entry for _type, so the latest
		// response is kept. For example, two calls with type 2 leave a single TradeShop built from
		// the second response.
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.shopDict == null)
		{
			us.shopDict = new Dictionary<int, GameData.TradeShop>();
		}
		if (us.shopDict.ContainsKey(_type))
		{
			us.shopDict[_type] = new GameData.TradeShop(_shop_data);
		}
		else
		{
			us.shopDict.Add(_type, new GameData.TradeShop(_shop_data));
		}
	}

	//------------------------------------
	// チュートリアルアクション取得
	//------------------------------------
	public void RequestActTutorial(bool _isUseCw = true)
	{
		string key = "RequestActTutorial";
		// A non-null actTutorial means the data is already loaded, so no request is sent while it
		// stays set. Unlike the other requests, no log line or failure delegate is used here, and
		// _isUseCw is not read.
		if (Singleton<UserStatus>.GetInstance().actTutorial != null || isCheck(key))
		{
			return;
		}
		addCheck(Checker.Read, key);
		ServerComm.Request<GetBaseDataResponse>(GetBaseDataRequest.Create(13, Boot.GetLanguage(), Boot.GetPlatformID()), delegate (GetBaseDataResponse res)
		{
			// The dictionary is rebuilt from scratch on each response. Dictionary.Add throws if
			// two entries share the same type, and that throw happens before delCheck.
			Singleton<UserStatus>.GetInstance().actTutorial = new Dictionary<int, GameData.ActTutorial>();
			foreach (SSvActTutorial actTutorial in res.act_tutorial_list)
			{
				Singleton<UserStatus>.GetInstance().actTutorial.Add(actTutorial.type, new GameData.ActTutorial(actTutorial));
			}
			delCheck(key);
		});
	}

	//------------------------------------
	// チュートリアルシーケンス取得
	//------------------------------------
	public void RequestSeqTutorial(bool _isUseCw = true)
	{
		string key = "RequestSeqTutorial";
		// Same rule as the action tutorial: the request is skipped while seqTutorial is already
		// loaded.
		if (Singleton<UserStatus>.GetInstance().seqTutorial != null || isCheck(key))
		{
			return;
		}
		addCheck(Checker.Read, key);
		ServerComm.Request<GetBaseDataResponse>(GetBaseDataRequest.Create(14, Boot.GetLanguage(), Boot.GetPlatformID()), delegate (GetBaseDataResponse res)
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			Singleton<UserStatus>.GetInstance().seqTutorial = new Dictionary<GameData.SEQ_TUTORIAL_TYPE, List<GameData.SeqTutorial>>();
			foreach (SSvSeqTutorial seqTutorial in res.seq_tutorial_list)
			{
				// Entries are grouped by their int type cast to SEQ_TUTORIAL_TYPE. A list is
				// created the first time each type appears, so duplicate types are collected
				// rather than rejected.
				if (!us.seqTutorial.ContainsKey((GameData.SEQ_TUTORIAL_TYPE)seqTutorial.type))
				{
					us.seqTutorial.Add((GameData.SEQ_TUTORIAL_TYPE)seqTutorial.type, new List<GameData.SeqTutorial>());
				}
				us.seqTutorial[(GameData.SEQ_TUTORIAL_TYPE)seqTutorial.type].Add(new GameData.SeqTutorial(seqTutorial));
			}
			// After grouping, each list is sorted by its "sortPriority" member, so the order
			// within a type follows that value rather than the order the server sent.
			foreach(List<GameData.SeqTutorial> seqTutorials in us.seqTutorial.Values)
			{
				CollectionSort<GameData.SeqTutorial>.Sort(seqTutorials, "sortPriority");
			}
			delCheck(key);
		}, delegate(ServerWebResponse res)
		{
			return !_isUseCw;
		});
	}

	//====================================
	// キャラクター登録
	//====================================
	public void RequestOrderEntryNewActor(RequestManager.RequestCb successCb, string name, int gender, int faceType, int skinColor, int eyeColor, int hairStyle, int hairColor, bool _isUseCw = true)
	{
		string key = "OrderEntryNewActor";
		if (this.isCheck(key))
		{
			return;
		}
		// A null callback is replaced with RequestCbEmpty, so the success path can invoke it
		// without a null check.
		if (successCb == null)
		{
			successCb = new RequestManager.RequestCb(this.RequestCbEmpty);
		}
		// Order requests use Checker.Order, while list fetches use Checker.Read.
		this.addCheck(RequestManager.Checker.Order, key);
		ServerComm.Request<RegistActorResponse>(RegistActorRequest.Create(name, gender, faceType, skinColor, eyeColor, hairStyle, hairColor), delegate (RegistActorResponse _data)
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			
			// 作成コスト処理
			if(us.itemStock != null)
			{
				// 作成チケットがあるか？
				if (us.StdIdNum(StdId.ITEM_CHARA_CREATION_TICKET) >= 1)
				{
					// 作成チケットを消費
					us.AddStdIdData(StdId.ITEM_CHARA_CREATION_TICKET, -1);
				}else
				if( us.StdIdNum(StdId.CP) >= us.playerHomePub.charaCreationCp )
				{
					// The creation cost is deducted locally. One creation ticket is used if any is
					// held; otherwise charaCreationCp is taken from CP if enough is held. If
					// neither applies, nothing is deducted, and the whole step is skipped when
					// itemStock is null. Example: 0 tickets, 500 CP and a cost of 300 leave 200
					// CP.
					us.AddStdIdData(StdId.CP, -us.playerHomePub.charaCreationCp);
				}
			}

			us.playerActor = PlayerData.Actor.ssvActorConv(_data.new_actor.actor);
			// At tutorial step 2 or below, the card stock and equipment lists are reset to empty
			// before the new actor's equipment is added.
			if (us.playerBasic.tutorialStep <= 2)
			{
				us.cardStock = new List<CardData>();
				us.equipedList = new List<PlayerData.EquipedData>();
			}
			us.AddRewards(GameData.Reward.ssvRewardConv(_data.new_actor.reward), true);
			List<PlayerData.EquipSetSheet> inSheet = PlayerData.EquipSetSheet.ssvEquipSetSheetConv(_data.new_actor.equip.sheet);
			int ct = 0;
			int ict = inSheet.Count;
			// Pads each equipment sheet's eq list to at least five entries with 0L. A sheet
			// holding 3 ids gets two zeros appended; a sheet with 5 or more is left as is.
			while (ct < ict)
			{
				int cnt = inSheet[ct].eq.Count;
				if (cnt < 5)
				{
					int cnt2 = cnt;
					while (cnt2 < 5)
					{
						inSheet[ct].eq.Add(0L);
						cnt2++;
					}
				}
				ct++;
			}
			// The new equipment set is both appended to equipedList and made the current
			// actorEquiped.
			PlayerData.EquipedData equipedData = new PlayerData.EquipedData(_data.new_actor.equip);
			us.equipedList.Add(equipedData);
			us.actorEquiped = equipedData;
			// Clearing the cached actor list and detail to null forces them to be rebuilt from
			// fresh data.
			us.playerActorList = null;
			us.playerDetail = null;
			// The callback runs before delCheck, so the key is still set while the callback
			// executes. Setting successCb to null afterwards drops the captured reference.
			successCb.Invoke();
			successCb = null;
			this.delCheck(key);
		}, delegate (ServerWebResponse res)
		{
			this.delCheck(key);
			return !_isUseCw;
		});
		// RequestPlayerActors is called right after sending, not inside the callback, so it starts
		// while registration is still pending.
		this.RequestPlayerActors(true, true);
	}

	//====================================
	// キャラクター編集
	//====================================
	public void RequestOrderEditActor(RequestManager.RequestCb successCb, string name, int gender, int faceType, int skinColor, int eyeColor, int hairStyle, int hairColor, bool _isUseCw = true)
	{
		string key = "OrderEditActor";
		if (this.isCheck(key))
		{
			return;
		}
		if (successCb == null)
		{
			successCb = new RequestManager.RequestCb(this.RequestCbEmpty);
		}
		this.addCheck(RequestManager.Checker.Order, key);
		ServerComm.Request<EditActorResponse>(EditActorRequest.Create(name, gender, faceType, skinColor, eyeColor, hairStyle, hairColor), delegate (EditActorResponse _data)
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			// The edit fee is subtracted locally as the fixed GameSvDef.CharaEditFlora; it is not
			// read from the response.
			us.playerState.money -= GameSvDef.CharaEditFlora;
			us.playerActor = PlayerData.Actor.ssvActorConv(_data.edit_actor.actor);
			successCb.Invoke();
			successCb = null;
			this.delCheck(key);
		}, delegate (ServerWebResponse res)
		{
			this.delCheck(key);
			return !_isUseCw;
		});
		// As in creation, the actor list refresh is sent without waiting for this response.
		this.RequestPlayerActors(true, true);
	}

	//====================================
	// 修練開始
	//====================================
	public void RequestOrderTrain(long _cardId, List<long> _matIds, bool _isUseCw = true)
	{
		string key = "OrderTrain";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);
		// orderTrain is cleared before sending and set only on success, so a non-null value means
		// this request's result has arrived.
		Singleton<UserStatus>.GetInstance().orderTrain = null;
		Dorbetor.Log.i(name + ": Request OrderTrain");

		string triger = "try_train";
		ServerComm.Request<CardComposeResponse>(
			CardComposeRequest.Create(_cardId, _matIds.ToArray())
			, delegate(CardComposeResponse _data)
			{
				// The failure delegate below does not call delCheck, so the key stays set after a
				// failure.
				Singleton<UserStatus>.GetInstance().orderTrain = new OrderData.Train(_data.order_train);
				delCheck(key);
			}
			, delegate(ServerWebResponse res)
			{
				return !_isUseCw;
			}
		);
	}

    //====================================
    // 進化リクエスト 
    //====================================
    public void RequestOrderEvo(CardData cardData, bool _isUseCw = true)
    {
		// cardData must be non-null, because its id is read before the lock check.
		long _cardId = cardData.id;
		string key = "OrderEvo";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);
		// Same pattern as training: orderEvo stays null until the response sets it.
		Singleton<UserStatus>.GetInstance().orderEvo = null;
		Dorbetor.Log.i(name + ": Request OrderEvo");

		string triger = "try_evolution";
		ServerComm.Request<CardEvolveResponse>(
			CardEvolveRequest.Create(_cardId)
			, (CardEvolveResponse _data) =>
			{
				Singleton<UserStatus>.GetInstance().orderEvo = new OrderData.Evo(_data.evo_data);
				delCheck(key);

				Dorbetor.Log.i("Received OrderEvo :");
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> Reques OrderEvo Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
    }

	//====================================
	// 装飾強化リクエスト
	//====================================
	public void RequestOrderAddon(CardData _tagCd, int _tagSlotIdx, CardData _matCd, int _matSlotIdx, int _vibStoneNum, int tranStoneNum,bool _isUseCw = true)
	{
		// Both cards must be non-null; their ids are read before the lock check.
		long tagCdId = _tagCd.id;
		long matCdId = _matCd.id;
		string key = "OrderAddon";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);
		Singleton<UserStatus>.GetInstance().orderAddon = null;
		Dorbetor.Log.i(name + ": Request OrderAddon");
		Debug.Log("<color=red>requestManager</color>: cardId("+tagCdId+").slot("+_tagSlotIdx+"), matId("+matCdId+").slot("+_matSlotIdx+"), vibStoneNum("+_vibStoneNum+"), tranStoneNum("+tranStoneNum+")");
		string triger = "try_addon";
		ServerComm.Request<CardAddonResponse>(
			CardAddonRequest.Create(tagCdId, matCdId, _vibStoneNum, _tagSlotIdx, _matSlotIdx)
			, delegate(CardAddonResponse _dat)
			{
				UserStatus us = Singleton<UserStatus>.GetInstance();
				// matAddon starts as a new empty Addon. When is_success is 0, orderAddon reports
				// this empty addon.
				CardData.Addon matAddon = new CardData.Addon();

				// On success, the material's addon at _matSlotIdx moves to the target at
				// _tagSlotIdx. It replaces an existing slot or is appended when the index equals
				// or exceeds the count. Example: a target with 2 addons and _tagSlotIdx 2 gets a
				// third addon.
				if (_dat.is_success != 0)
				{
					// 成功していたら装飾を入れ替え(入れ物は共通)
					matAddon   = _matCd.addon[_matSlotIdx];

					if (_tagSlotIdx < _tagCd.addon.Count)
					{
						// 装飾があるなら交換
						_tagCd.addon[_tagSlotIdx] = matAddon;
					}
					else
					{
						// 装飾が無いのでそのまま追加
						_tagCd.addon.Add(matAddon);
					}
				}
				// rareSpirit is read before RemoveCards deletes the material card. The card is
				// removed whether or not the addon succeeded.
				int rs = _matCd.rareSpirit;
				us.RemoveCards(new List<long>
				{
					_matCd.id
				});
				// Stones are used up to the number held, and any shortfall is paid in CP at
				// addonStoneCp each. Example: 5 requested, 3 held and a rate of 10 use 3 stones
				// and 20 CP.
				int vibNum = _vibStoneNum;
				int _cp = 0;
				if (_vibStoneNum > us.StdIdNum(StdId.ITEM_ADDON_STONE))
				{
					vibNum = us.StdIdNum(StdId.ITEM_ADDON_STONE);
					_cp = (_vibStoneNum - vibNum) * us.playerHomePub.addonStoneCp;
				}
				us.AddStdIdData(StdId.ITEM_ADDON_STONE, -vibNum);
				us.AddStdIdData(StdId.CP, -_cp);		// 装飾に必要な CP

				// Money is taken from the response total rather than computed locally.
				us.playerState.money = _dat.money;

				// レアスピリットは破棄した分を救済的に付与する
				us.AddStdIdData(StdId.ITEM_RARE_SPIRIT, rs);

				// useVibStoneNum records the requested stone count, which can exceed the number of
				// stones actually removed.
				us.orderAddon = new OrderData.Addon();
				us.orderAddon.isSuccess  = (_dat.is_success == 0) ? false : true;
				us.orderAddon.cutinType  = _dat.cutinType;
				us.orderAddon.money      = _dat.money;
				us.orderAddon.addonInfo  = matAddon.detail;
				us.orderAddon.addAddon   = matAddon;
				us.orderAddon.useVibStoneNum = _vibStoneNum;
				// 終了
				delCheck(key);
			}
			, delegate(ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> RequestOrderAddon Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(key);
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// Returns true if any workshop request is pending. All five workshop methods check this
	/// combined guard, so only one of them runs at a time, while each still sets only its own key.
	/// </summary>
	private bool isCheckFactory()
	{
		return isCheck("OrderFactoryCreate")
			|| isCheck("OrderFactoryCancel")
			|| isCheck("OrderFactoryComplete")
			|| isCheck("OrderFactoryUpGrade")
			|| isCheck("OrderFactoryUseSpirit");
	}

	//====================================
	// 工房製作開始／アイテム作成／素材調合
	//====================================
	public void RequestOrderFactoryCreate(int _type, int _itemStdId, int _itemNum, GameData.RecipeData _recipe, bool _isUseCw = true)
	{
		string key = "OrderFactoryCreate";
		if (isCheckFactory())
		{
			return;
		}
		addCheck(Checker.Order, key);
		Dorbetor.Log.i(name + ": Request OrderFactoryCreate");
		ServerComm.Request(
			CraftItemExecRequest.Create(_type, _itemStdId, _itemNum)
			, delegate (CraftItemExecResponse data)
			{
				UserStatus us = Singleton<UserStatus>.GetInstance();
				// The workshop slot _type is replaced with the response state, and then
				// UpdateRecipeMaterial is applied with _recipe.
				us.playerFactories[_type] = new PlayerData.Factory(data.dat);
				delCheck(key);
				us.UpdateRecipeMaterial(_recipe);

				Dorbetor.Log.i("Received OrderFactoryCreate :");
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> OrderFactoryCreate Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(key);
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 工房製作キャンセル
	//====================================
	public void RequestOrderFactoryCancel(int _type, bool _isUseCw = true)
	{
		string key = "OrderFactoryCancel";
		if (isCheckFactory())
		{
			return;
		}
		addCheck(Checker.Order, key);
		Dorbetor.Log.i(name + ": Request OrderFactoryCancel");
		ServerComm.Request(
			CraftItemCancelRequest.Create(_type)
			, delegate (CraftItemCancelResponse data)
			{
				Singleton<UserStatus>.GetInstance().playerFactories[_type] = new PlayerData.Factory(data.dat);
				delCheck(key);

				Dorbetor.Log.i("Received OrderFactoryCancel :");
			}
			, delegate (ServerWebResponse res)
			{
				delCheck(key);
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 工房製作完了受取
	//====================================
	public void RequestOrderFactoryComplete(int _type, RequestManager.RequestCb requestOrderFactoryCompleteCb, bool _isUseCw = true)
	{
		string key = "OrderFactoryComplete";
		if (isCheckFactory())
		{
			return;
		}
		addCheck(Checker.Order, key);
		// The callback is kept in a field and invoked without a null check, so it must not be
		// null. Because the combined guard allows only one workshop request at a time, the field
		// is not overwritten while a completion is pending.
		mRequestOrderFactoryCompleteCb = requestOrderFactoryCompleteCb;
		Dorbetor.Log.i(name + ": Request OrderFactoryComplete");
		ServerComm.Request(
			CraftItemReceiveRequest.Create(_type)
			, delegate(CraftItemReceiveResponse data)
			{
				PlayerData.CompleteFactory factoryData = new PlayerData.CompleteFactory(data.dat);
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.playerFactories[_type] = factoryData.factory;
				delCheck(key);

				Dorbetor.Log.i("Received OrderFactoryComplete :");

				// 報酬をセット
				us.AddReward(factoryData.reward, false);
				// 製作完了を知らせる
				mRequestOrderFactoryCompleteCb.Invoke();

				mRequestOrderFactoryCompleteCb = null;
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(key);
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 工房工房鍛冶場増設
	//====================================
	public void RequestOrderFactoryUpGrade(int _type, bool _isUseCw = true)
	{
		string key = "OrderFactoryUpGrade";
		if (isCheckFactory())
		{
			return;
		}
		addCheck(Checker.Order, key);
		Dorbetor.Log.i(name + ": Request OrderFactoryUpGrade");
		ServerComm.Request(
			CraftShopUpgradeExecRequest.Create(_type)
			, delegate(CraftShopUpgradeExecResponse data)
			{
				PlayerData.Factory factory = new PlayerData.Factory(data.dat);
				UserStatus us = Singleton<UserStatus>.GetInstance();
				// 消費したアイテムを消す
				us.UpdateRecipeMaterial(us.playerFactories[_type].upGradeRecipe);
				us.playerFactories[_type] = factory;
				// The cached item list for this workshop is dropped and then fetched again with
				// RequestGameFactoryItems.
				us.gameFactoryItems[_type] = null;
				us.gameFactoryItems.Remove(_type);
				RequestGameFactoryItems(_type, false, true);
				delCheck(key);

				Dorbetor.Log.i("Received OrderFactoryUpGrade :");
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> OrderFactoryUpGrade Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				delCheck(key);
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 工房スピリット使用
	//====================================
	public void RequestOrderFactoryUseSpirit(int _type, int _consumeType, RequestManager.RequestCb cb, bool _isUseCw = true)
	{
		string key = "OrderFactoryUseSpirit";
		if (isCheckFactory())
		{
			return;
		}
		addCheck(Checker.Order, key);
		Dorbetor.Log.i(name + ": Request OrderFactoryUseSpirit : " + _type + " : " + _consumeType);
		ServerComm.Request(
			CraftShorteningRequest.Create(_type, _consumeType)
			, delegate(CraftShorteningResponse data)
			{
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.playerFactories[_type] = new PlayerData.Factory(data.dat);
				// _consumeType 1 removes one of item 203003, and 0 subtracts spiritCp from id
				// 10001. Any other value changes only the slot state.
				if (_consumeType == 1)
				{
					us.AddStdIdData(203003, -1);
				}
				else if (_consumeType == 0)
				{
					us.AddStdIdData(10001, -us.playerHomePub.spiritCp);
				}
				delCheck(key);

				Dorbetor.Log.i("Received OrderFactoryUseSpirit :");
			}
			, delegate (ServerWebResponse res)
			{
				delCheck(key);
				Dorbetor.Log.e(">>> OrderFactoryUseSpirit Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	//====================================
	// ブーストアイテム使用
	//====================================
	public void RequestOrderUseBoostItem(int _itemStdId, bool _isUseCw = true)
	{
		string key = "OrderUseBoostItem";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);

		ServerComm.Request(
			BoostItemUseRequest.Create(_itemStdId),
			delegate(BoostItemUseResponse data)
			{
				// boost_time is divided by 1000 with integer division; for example, 90500 becomes
				// 90.
				Singleton<UserStatus>.GetInstance().playerState.boostTime = data.boost_time / 1000L;
				Singleton<UserStatus>.GetInstance().playerState.boostTitle = data.boost_title;
				Singleton<UserStatus>.GetInstance().AddStdIdData(_itemStdId, -1);
				delCheck(key);
			}
			, delegate(ServerWebResponse res)
			{
				delCheck(key);
				Dorbetor.Log.e(">>> RequestOrderUseBoostItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	//====================================
	// アイテム売却
	//====================================
	public void RequestOrderSellItem(int _itemStdId, int _num, bool _isUseCw = true)
	{
		string key = "OrderSellItem";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);
		ServerComm.Request(
			ItemSellRequest.Create(_itemStdId, _num),
			delegate(ItemSellResponse data)
			{
				// Money is set from the response total, and the item count is lowered locally by
				// _num.
				Singleton<UserStatus>.GetInstance().playerState.money = data.money;
				Singleton<UserStatus>.GetInstance().AddStdIdData(_itemStdId, -_num);
				delCheck(key);
			}
			, delegate(ServerWebResponse res)
			{
				delCheck(key);
				Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	//====================================
	//カード売却
	//====================================
	public void RequestOrderSellCard(List<long> _cards, bool _isUseCw = true)
	{
		string key = "OrderSellCard";
		// A null or empty list returns before the lock is taken, so no request is sent.
		if (_cards == null || _cards.Count == 0)
		{
			return;
		}
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);
		ServerComm.Request(
			CardSellRequest.Create(_cards.ToArray()),
			delegate(CardSellResponse _data)
			{
				UserStatus us = Singleton<UserStatus>.GetInstance();
				us.playerState.money = _data.total_flora;
				// The rare spirit count is overwritten with the response total through
				// SetStdIdData, not added to.
				us.SetStdIdData(StdId.ITEM_RARE_SPIRIT, _data.total_rare_stone);
				us.RemoveCards(_cards);
				delCheck(key);
			}
			, delegate(ServerWebResponse res)
			{
				delCheck(key);
				return !_isUseCw;
			}
		);
	}

	//====================================
	// 完済
	//====================================
	public void SendRecoverStpRequest(RequestManager.RequestCb successCb)
	{
		// Always passes true for _isUseCw.
		RequestOrderCureStp(true,successCb);
	}

	public void RequestOrderCureStp(bool _isUseCw = true, RequestManager.RequestCb cureStpActionCb = null)
	{
		string key = "OrderCureStp";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);

		// The callback is kept in a field. The key guard ensures only one callback is stored at a
		// time.
		mCureStpActionCb = cureStpActionCb;

		string triger = "recover_stamina";
		int isUseItem=0;
		UserStatus us = Singleton<UserStatus>.GetInstance();
		// The request asks to use an item (1) when at least one stamina medicine is held, and 0
		// otherwise.
		int itemCnt = us.ItemNum(StdId.ITEM_STP_MEDICINE);
		if(itemCnt > 0)
		{
			isUseItem = 1;
		}

		ServerComm.Request<UserRecoverApResponse>(UserRecoverApRequest.Create(isUseItem), delegate (UserRecoverApResponse _data)
		{
			if (_data.is_success == 1)
			{
				// スタミナを完全回復する
				UserStatus us2 = Singleton<UserStatus>.GetInstance();
				// stpVal is set to stpNow plus stpMax.
				us2.playerState.stpVal = (us2.playerState.stpNow + us2.playerState.stpMax);
				// ここでアイテムを外す処理
				int itemCnt2 = us2.ItemNum(StdId.ITEM_STP_MEDICINE);
				// The item count is checked again at response time. If no medicine is held,
				// cureStpCp is taken from CP instead.
				if(itemCnt2 > 0)
				{
					us2.AddStdIdData(StdId.ITEM_STP_MEDICINE, -1);
				}else
				{
					us2.AddStdIdData(StdId.CP, -us2.playerHomePub.cureStpCp);
				}
				
				if (mCureStpActionCb != null)
				{
					mCureStpActionCb();
				}
				mCureStpActionCb = null;
			}
			// The key is released whether or not is_success is 1. The callback runs only when it
			// is 1.
			delCheck(key);
		}, delegate(ServerWebResponse res)
		{
			Dorbetor.Log.e(">>> Reques OrderCureStp(UserRecoverApRequest) Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
			// Result code 20109 frees the key but changes no local state. Any other failure here
			// leaves the "OrderCureStp" key set, so later calls return at once.
			if (res.res_code == 20109)
			{
				// 治療回数が上限に達していたら、isSuccess==1 と同じ流れ
				delCheck(key);
			}
			return !_isUseCw;
		});
	}

	//====================================
	// ダンジョン開始
	//====================================
	public void RequestOrderBeginDungeon(long _ticketid, Matching.ConnectType connect_type, List<int> _userIds, RequestManager.FailedResponse endCb, bool _isUseCw = true)
	{
		string key = "OrderBeginDungeon";
		if (isCheck(key))
		{
			return;
		}
		addCheck(Checker.Order, key);

		// Maps the connection type to the integer codes 0 to 4. A type not listed here stays 0.
		int type = 0;
		switch (connect_type)
		{
			case Matching.ConnectType.SINGLE:
				type = 0;
				break;
			case Matching.ConnectType.OPEN:
				type = 1;
				break;
			case Matching.ConnectType.INVITE:
				type = 2;
				break;
			case Matching.ConnectType.TICKET:
				type = 3;
				break;
			case Matching.ConnectType.JOIN:
				type = 4;
				break;
		}
		// Only type 0 keeps the caller's ids, and null becomes an empty list. For example, OPEN
		// with ids 5 and 7 sends a count of 0 and no ids.
		if (type != 0 || _userIds == null)
		{
			_userIds = new List<int>();
		}

		ServerComm.Request(
			QuestStartRequest.Create(_ticketid, type, _userIds.Count, _userIds.ToArray())
			, (QuestStartResponse _data) =>
			{
				// endCBをコール
				endCb(null);
				// endCb receives null on success and the failing response on failure, so it must
				// be non-null. It runs before delCheck, so a new begin request made from inside
				// endCb returns at once.
				delCheck(key);
				
				Dorbetor.Log.i("Received OrderBeginDungeon :");
			}
			, delegate (ServerWebResponse res)
			{
				Dorbetor.Log.e(">>> Reques OrderBeginDungeon Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				
				// endCBをコール
				endCb(res);
				delCheck(key);
				// Returns true regardless of _isUseCw.
				return true;	// エラーダイアログはRequestOrderBeginDungeon側で出す
			}
		);
	}
}
