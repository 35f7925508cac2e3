/*
 * Loads server data into the game's shared stores and sends small player actions back to the
 * server, all as methods on the request-manager singleton. Nearly every request follows one
 * pattern. A string key is tested with isCheck, marked with addCheck before sending, and released
 * with delCheck in the success callback, so a repeat call while one is outstanding returns early.
 * Results go into singletons such as UserStatus, LocalSaveData and GameData, or are handed to
 * caller delegates, and error handlers return a bool where false asks for the error modal. The
 * ranking list, user and reward requests read rankingEventData.event_id, so
 * RequestRankingEventData must have stored its result first; the friend confirmation flows keep
 * the target id and callback in instance fields between opening a window and the confirm press.
 */
using System.Collections;
using System.Collections.Generic;

using ARPG.Action;

public partial class RequestManager : MonoSingleton<RequestManager>
{
    #region マスターデータリクエスト

    // gd_cs_masterデータに関するリクエスト
    public void RequestMasterData(bool _isUseCw = true)
    {
        // MASTERDATA_KEY is both the whole-batch gate key and the prefix of every per-table key;
        // key + id appends the id's decimal text, so an id of 7 gives key followed by "7".
        string key = MASTERDATA_KEY;

        // A second gate, keyed by the shared MASTERDATA_KEY, sits on top of the per-id checks.
        if (!EnableOnceRequest(key))
        {
            // When EnableOnceRequest refuses the key, no table is marked or requested.
            return;
        }

        // The ids array only drives the per-table pending marks; each request below is written out
        // separately. Adding a table therefore needs an entry here plus a request whose callback
        // clears key + that id. The literal 28 must stay equal to the id used in its request and
        // in its delCheck.
        int[] ids = {
                (int)Resource.ResourceKeys.DATA_BASE_ID_SKILL,
                (int)Resource.ResourceKeys.DATA_BASE_ID_EFFECT,
                (int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY_ATTACK,
                (int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY,
                (int)Resource.ResourceKeys.DATA_BASE_ID_TIPS,
                (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON,
                (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_TYPE,
                (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_EFFECT_TYPE,
                (int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_SERIES,
                (int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_ATTACK,
                (int)Resource.ResourceKeys.DATA_BASE_ID_SKILL_ACTION,
                (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_RANK,
                (int)Resource.ResourceKeys.DATA_BASE_ID_TBOX_POS,
                (int)Resource.ResourceKeys.DATA_BASE_ID_NAVI_CHARA,
                (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_DIFFICULTY,
                (int)Resource.ResourceKeys.DATA_BASE_ID_TRADE_MENU,
                (int)Resource.ResourceKeys.DATA_BASE_ID_CP_IMMEDIATE,
                (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_SVDEF,
                28,
                (int)Resource.ResourceKeys.DATA_BASE_ID_CARD,
                (int)Resource.ResourceKeys.DATA_BASE_ID_FACE,
                (int)Resource.ResourceKeys.DATA_BASE_ID_HAIR,
        };

        // All ids are marked together below, so a mark still present on the last id means an
        // earlier call's batch has not cleared that table yet, and the method sends nothing.
        if (isCheck(key + ids[ids.Length - 1]))
        {
            // 最後まで着ていたら処理完了済とみなしていい筈なので戻す。
            return;
        }

        foreach (int id in ids)
        {
            // Every mark is placed before the first request goes out, so code polling the
            // per-table keys sees all tables as pending from the start; each success callback
            // later clears exactly its own key.
            addCheck(Checker.Read, key + id);
        }

        // The argument-less init runs before any request is sent, so it precedes every init(list)
        // call made by the skill, effect, enemy-attack and enemy callbacks.
        ARPG.Action.DataManager.get().init();

        // 0:ゲーム内共通スキルデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_SKILL, Boot.GetLanguage(), Boot.GetPlatformID()),
           (GetBaseDataResponse res) =>
           {
                // ARPG.Action
                ARPG.Action.DataManager.get().init(res.skill_list);
                // Each success callback stores its own list and then clears only its own table
                // mark; the failure handlers in this method leave the mark in place.
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_SKILL);
           },
           (ServerWebResponse res) =>
           {
               // Returning false asks for the error modal (see the handler comment in
               // RequestMeetingFreeChat), so with the default _isUseCw = true a failure is shown
               // to the player; passing false makes the handler return true instead.
               return !_isUseCw;
           });

        // 6:ゲーム内共通エフェクトデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_EFFECT, Boot.GetLanguage(), Boot.GetPlatformID()),
           (GetBaseDataResponse res) =>
           {
               // ARPG.Action
               ARPG.Action.DataManager.get().init(res.effect_list);
               delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_EFFECT);
           },
           (ServerWebResponse res) =>
           {
               return !_isUseCw;
           });

        // 10:ゲーム内共通敵の攻撃データ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY_ATTACK, Boot.GetLanguage(), Boot.GetPlatformID()),
           (GetBaseDataResponse res) =>
           {
               // ARPG.Action
               ARPG.Action.DataManager.get().init(res.enemy_attack_list);
               delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY_ATTACK);
           },
           (ServerWebResponse res) =>
           {
               return !_isUseCw;
           });

        // 9:ゲーム内共通の敵データ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY, Boot.GetLanguage(), Boot.GetPlatformID()),
           (GetBaseDataResponse res) =>
           {
               // ARPG.Action
               ARPG.Action.DataManager.get().init(res.enemy_list);
               delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY);
           },
           (ServerWebResponse res) =>
           {
               return !_isUseCw;
           });

        // 7:ゲーム内共通Tipsデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_TIPS, Boot.GetLanguage(), Boot.GetPlatformID()),
           (GetBaseDataResponse res) =>
           {
               // Tips are routed to ActionTutorial rather than DataManager; otherwise this block
               // follows the same store-then-clear order.
               ActionTutorial.initData(res.tips_list);
               delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_TIPS);
           },
           (ServerWebResponse res) =>
           {
               return !_isUseCw;
           });

        // 2:ゲーム内共通アドオンデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ADDON, Boot.GetLanguage(), Boot.GetPlatformID()),
       (GetBaseDataResponse res) =>
       {
           // The addon, addon-type, switch-type, series, rank and menu tables all go through
           // GameData.initMasterData, each passing its own response list.
           GameData.initMasterData(res.equip_addon_list);
           delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON);
       },
       (ServerWebResponse res) =>
       {
           return !_isUseCw;
       });

        // 3:ゲーム内共通アドオン分類データ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_TYPE, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                GameData.initMasterData(res.equip_addon_type_list);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_TYPE);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            });

        // 4:ゲーム内共通アドオン効果の条件分岐タイプデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_EFFECT_TYPE, Boot.GetLanguage(), Boot.GetPlatformID()),
          (GetBaseDataResponse res) =>
          {
              GameData.initMasterData(res.equip_addon_switch_type_list);
              delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_ADDON_EFFECT_TYPE);
          },
          (ServerWebResponse res) =>
          {
              return !_isUseCw;
          });

        // 5:ゲーム内共通アドオンシリーズデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_SERIES, Boot.GetLanguage(), Boot.GetPlatformID()),
          (GetBaseDataResponse res) =>
          {
              GameData.initMasterData(res.equip_series_list);
              delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_SERIES);
          },
          (ServerWebResponse res) =>
          {
              return !_isUseCw;
          });

        // 8:　装備品による攻撃用マスタデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_ATTACK, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                ActionPlayer.setInitData(res.equip_attack);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_EQUIP_ATTACK);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            });

        // 1:  攻撃マスタ取得API
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_SKILL_ACTION, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                // The skill-attack list goes to ActionPlayer.setInitData, the same entry point the
                // equip-attack block uses.
                ActionPlayer.setInitData(res.skill_attack_list);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_SKILL_ACTION);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            });

        // 18:プレイヤーランク
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_GAME_RANK, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                GameData.initMasterData(res.player_rank_list);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_RANK);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            });


        // 20:宝箱出現地点
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_TBOX_POS, Boot.GetLanguage(), Boot.GetPlatformID()),
            delegate (GetBaseDataResponse res)
            {
                // Treasure-box positions, navi characters, train data and shop types are written
                // onto the UserStatus singleton instead of a data manager.
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                // The treasure-box table is rebuilt from scratch on each load, one tboxTbl per
                // returned icon entry, so entries from an earlier load are dropped.
                userStatus.tboxTbl = new List<DungeonData.tboxTbl>();
                foreach (SSvTreasureBoxIcon loc in res.treasure_box_icon)
                {
                    userStatus.tboxTbl.Add(new DungeonData.tboxTbl(loc));
                }
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_TBOX_POS);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 15:ナビキャラクターマスター
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_NAVI_CHARA, Boot.GetLanguage(), Boot.GetPlatformID()),
            delegate (GetBaseDataResponse res)
            {
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                // Unlike the treasure-box table, the navi dictionary is created only when missing
                // and its entries are then overwritten by type. A repeated load therefore replaces
                // matching types and keeps any type the new response leaves out: with types 1 and
                // 2 stored and a response holding only type 1, type 2 survives.
                if (userStatus.gameNaviCharas == null)
                {
                    userStatus.gameNaviCharas = new Dictionary<GameData.NAVI_CHARA_TYPE, GameData.NaviChara>();
                }
                foreach (SSvNaviChara navi in res.navi_chara_list)
                {
                    userStatus.gameNaviCharas[(GameData.NAVI_CHARA_TYPE)navi.type]
                        = new GameData.NaviChara(navi);
                }
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_NAVI_CHARA);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 12:トレイン登場タイミング
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_GAME_DIFFICULTY, Boot.GetLanguage(), Boot.GetPlatformID()),
            delegate (GetBaseDataResponse res)
            {
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                // The train object and its growFuncs list are both replaced, and the list keeps
                // the response order of equip_train_list.
                userStatus.gameTrain = new GameData.Train();
                userStatus.gameTrain.growFuncs = new List<GameData.TrainGrowFunc>();
                foreach (SSvTrainGrowFunc gameTrain in res.equip_train_list)
                {
                    userStatus.gameTrain.growFuncs.Add(new GameData.TrainGrowFunc(gameTrain));
                }
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_DIFFICULTY);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 21:商品タイプ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_TRADE_MENU, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
           {
               UserStatus userStatus = Singleton<UserStatus>.GetInstance();
               // Dictionary.Add throws on a repeated key, so each shop type must appear at most
               // once in shop_type_list.
               userStatus.shopMenuList = new Dictionary<int, GameData.TradeMenu>();
               foreach (SSvShopType shopMenu in res.shop_type_list)
               {
                   userStatus.shopMenuList.Add(shopMenu.type, new GameData.TradeMenu(shopMenu));
               }
               delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_TRADE_MENU);
           },
           (ServerWebResponse res) =>
           {
               return !_isUseCw;
           }
        );

        // 22:CP使いたいイベント
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_CP_IMMEDIATE, Boot.GetLanguage(), Boot.GetPlatformID()),
            delegate (GetBaseDataResponse res)
            {
                CpImmediate.init(res.cp_immediate_list);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_CP_IMMEDIATE);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 23:GAME定数
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_GAME_SVDEF, Boot.GetLanguage(), Boot.GetPlatformID()),
            delegate (GetBaseDataResponse res)
            {
                GameSvDef.init(res.sv_def);
                delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_GAME_SVDEF);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 28:メニューマスター
        ServerComm.Request(GetBaseDataRequest.Create(28, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                GameData.initMasterData(res.menu_list);
                // The mark for this table is key + 28, matching the literal entry in ids.
                delCheck(key + 28);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );

        // 25:かんたん着せ替えマスタ　カード
        // 26:顔
        // 27:髪
        ServerCommRequestCallback<GetBaseDataResponse> callbackMaster = delegate (GetBaseDataResponse res) {
            FittingRoom.initBaseData(res.card_model_list);
            delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_CARD);
        };

        ServerCommRequestCallback<GetBaseDataResponse> callbackMasterFace = delegate (GetBaseDataResponse res) {
            FittingRoom.initBaseData(res.face_model_list);
            delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_FACE);
        };

        ServerCommRequestCallback<GetBaseDataResponse> callbackMasterHair = delegate (GetBaseDataResponse res) {
            FittingRoom.initBaseData(res.hair_model_list);
            delCheck(key + (int)Resource.ResourceKeys.DATA_BASE_ID_HAIR);
        };

        // The card, face and hair tables share this one error handler but keep separate success
        // callbacks, so each response clears only its own id's mark.
        ServerWebAccessManager.ErrorMessageHandler errCheckMaster =
            (ServerWebResponse res) =>
           {
               return !_isUseCw;
           };

        // The three dressing-room requests are sent in card, face, hair order, only after all
        // their callbacks have been built.
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_CARD, Boot.GetLanguage(), Boot.GetPlatformID()),
            callbackMaster, errCheckMaster
        );

        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_FACE, Boot.GetLanguage(), Boot.GetPlatformID()),
            callbackMasterFace, errCheckMaster
        );

        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_HAIR, Boot.GetLanguage(), Boot.GetPlatformID()),
            callbackMasterHair, errCheckMaster
        );
    }

    // gd_cs_masterデータに関するリクエスト（エネミー醸造所）
    public void RequestEnemyModel(EnemyModelResponse _res)
    {
        // A single fixed key is used rather than the MASTERDATA_KEY scheme, so only one
        // enemy-model load can be outstanding whichever callback is passed; a second call during
        // the load returns without ever invoking its _res.
        string key = "RequestEnemyModel";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // 30:醸造所エネミーマスターベースデータ
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_ENEMY_MODEL, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                // _res receives the raw enemy_model field; nothing is stored on the manager.
                _res(res.enemy_model);
                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                // Initial restart processing.
                delCheck(key);
                // The key is released first so that the recursive call passes the isCheck gate,
                // then the same request is reissued with the same _res. Returning true means no
                // error modal is requested for the failed attempt.
                RequestEnemyModel(_res);
                return true;
            }
        );
    }
    // 共通宝箱のラリティールーレットデータ取得
    public void RequestTbox(TboxResponse _res)
    {
        // Mirrors RequestEnemyModel: one fixed key, the treasure_box field handed to _res, and the
        // request reissued on failure.
        string key = "RequestTbox";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // 29:宝箱
        ServerComm.Request(GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_TBOX, Boot.GetLanguage(), Boot.GetPlatformID()),
            (GetBaseDataResponse res) =>
            {
                _res(res.treasure_box);
                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                // Initial restart processing.
                delCheck(key);
                RequestTbox(_res);
                return true;
            }
        );
    }

    #endregion


    // 見たことあるミッション設定

    // もう見たからこれ以上書き込まなくて良いデータの書き込み
    public void RequestSetLookMissionState(int mission_status_id, bool _isUseCw = true)
    {
        // Only the listed status ids are accepted. Any other id, 106 for example, is logged and
        // dropped before touching state or the server.
        switch (mission_status_id)
        {
            case 100:
            case 101:
            case 102:
            case 103:
            case 104:
            case 105:
            case 107:
            case 108:
                break;
            default:
                Dorbetor.Log.e("Unknown id : " + mission_status_id);
                return;
        }

        UserStatus userStatus = Singleton<UserStatus>.GetInstance();
        // An id already in lookMissionState is not written again, so while the list exists each id
        // is sent at most once through this method.
        if (userStatus.lookMissionState != null && userStatus.lookMissionState.Contains(mission_status_id))
        {
            return;
        }

        // The local list is updated before the request is sent, so a second call for the same id
        // is skipped even while the first write is in flight. When the list is still null, the
        // write is sent but nothing is recorded locally.
        if (userStatus.lookMissionState != null)
        {
            userStatus.lookMissionState.Add(mission_status_id);
        }
        // No check key guards this write and the success callback is empty, so callers get no
        // completion signal.
        ServerComm.Request(MissionClientStatusWriteRequest.Create(mission_status_id),
            (MissionClientStatusWriteResponse _dat) =>
            {
            },
            (ServerWebResponse res) =>
            {
                // 非同期リクエストなので失敗した時の処理はなし
                return !_isUseCw;
            }
        );
    }


    // もう見たからこれ以上書き込まなくて良いデータの取得
    public void RequestGetLookMissionState(bool _isUseCw = true)
    {
        string key = "GetLookMissionState";

        UserStatus us = Singleton<UserStatus>.GetInstance();
        // A non-null lookMissionState means the list was already fetched, so the request is
        // skipped entirely; this is what limits the fetch to one success.
        if (us.lookMissionState != null)
        {
            return;
        }
        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Order, key);

        ServerComm.Request(MissionStateRequest.Create(),
            (MissionStateResponse _dat) =>
            {
                // The list is created lazily here, so it stays null until this fetch succeeds, and
                // until then RequestSetLookMissionState sends writes without recording them.
                if (us.lookMissionState == null)
                {
                    us.lookMissionState = new List<int>();
                }

                if (_dat.clear_mission.ids != null)
                {
                    for (int i = 0; i < _dat.clear_mission.ids.Length; i++)
                    {
                        int lm_id = _dat.clear_mission.ids[i];
                        // Zero ids are skipped and duplicates are dropped, so ids [0, 101, 101]
                        // add only 101.
                        if (lm_id == 0)
                        {
                            continue;
                        }
                        if (!us.lookMissionState.Contains(lm_id))
                        {
                            us.lookMissionState.Add(lm_id);
                        }
                    }
                }
                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                Dorbetor.Log.e(">>> RequestGetLookMissionState Failure = " + ((res.exception != null) ? res.exception.Message : string.Empty));
                // This failure path releases the key, unlike the master-data handlers, so a later
                // call can fetch again.
                delCheck(key);
                return !_isUseCw;
            }
        );
    }

    // チュートリアルフラグの取得とデコード
    public void RequestGetFlagsData(bool _isUseCw = true)
    {
        string key = "GetFlagsData";

        // A non-empty tutorialEndList is taken as proof that the flags were decoded already; an
        // empty list, like a null one, lets the load proceed.
        if (Singleton<LocalSaveData>.GetInstance().tutorialEndList != null && Singleton<LocalSaveData>.GetInstance().tutorialEndList.Count > 0)
        {
            AssetbundleLoader.getInstance().Debug("TutorialFlag is already loaded.");
            return;
        }
        AssetbundleLoader.getInstance().Debug("TutorialFlag loading.");

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        ServerComm.Request(TutorialLoadRequest.Create(),
            (TutorialLoadResponse res) =>
            {
                Dictionary<LocalSaveData.SERVER_TAG, List<int>> flagDic = new Dictionary<LocalSaveData.SERVER_TAG, List<int>>();
                // Flags are grouped by tag in response order before decoding: (tag 1, 5), (tag 1,
                // 7), (tag 2, 3) become {1: [5, 7], 2: [3]}.
                foreach (SSvTutorialFlag data in res.flags)
                {
                    LocalSaveData.SERVER_TAG serverTag = (LocalSaveData.SERVER_TAG)data.tag;
                    if (!flagDic.ContainsKey(serverTag))
                    {
                        flagDic[serverTag] = new List<int>();
                    }
                    flagDic[serverTag].Add(data.val);
                }

                // decodeServerData receives the whole grouped map once, after the loop, so it sees
                // every tag from this response together.
                Singleton<LocalSaveData>.GetInstance().decodeServerData(flagDic);
                AssetbundleLoader.getInstance().Debug("TutorialFlag load complete.");
                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                return !_isUseCw;
            }
        );
    }

    // チュートリアルフラグの書き込み
    public void RequestPostFlagData(LocalSaveData.SERVER_TAG tag, int flag, bool _isUseCw = true)
    {
        // Only one flag write is in flight at a time. A write requested meanwhile is queued in
        // LocalSaveData instead, through AddPostTutorialFlag for FLAG and AddPostTutorialEnd for
        // END; a tag that is neither is neither queued nor sent.
        if (isCheck(POST_FLAGS_KEY))
        {
            if (tag == LocalSaveData.SERVER_TAG.FLAG)
            {
                Singleton<LocalSaveData>.GetInstance().AddPostTutorialFlag(flag);
            }
            if (tag == LocalSaveData.SERVER_TAG.END)
            {
                Singleton<LocalSaveData>.GetInstance().AddPostTutorialEnd(flag);
            }
            return;
        }
        addCheck(Checker.Order, POST_FLAGS_KEY);

        ServerComm.Request(TutorialSaveRequest.Create((int)tag, flag),
            (TutorialSaveResponse res) =>
            {
                // Releasing POST_FLAGS_KEY here makes IsPostFlagData turn false and lets the next
                // write go out directly.
                delCheck(POST_FLAGS_KEY);
            },
            (ServerWebResponse res) =>
            {
                Dorbetor.Log.e(">>> Reques OrderGetEventReward Failure = " + ((res.exception != null) ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    #region TboxRaririty ルーレットの結果から抽選
    /// <summary>
    /// Reports whether a tutorial flag write started by RequestPostFlagData is still outstanding.
    /// </summary>
    public bool IsPostFlagData()
    {
        return isCheck(POST_FLAGS_KEY);
    }

    public void RequestRarityTBox(bool _isUseCw = true)
    {
        string name = "RarityTBox";
        Dorbetor.Log.e(name + " 削除予定");
    }
    #endregion TboxRaririty ルーレットの結果から抽選

    // アクション実績ログを送る。
    public void RequestActionChatLog(string message, bool _isUseCw = true)
    {
        string key = "ActionChatLog";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Order, key);

        // The request is sent through connectOrder with a Hashtable holding the UserStatus sKey
        // and the message, unlike the typed ServerComm requests above.
        Hashtable hashTable = new Hashtable();
        hashTable.Add("skey", Singleton<UserStatus>.GetInstance().sKey);
        hashTable.Add("msg", message);

        string strMethod = "log_action_chat";
        connectOrder(strMethod, hashTable, (bool _datas, ErrorResponse _err, int _httpcode, Reconnector _recon) =>
        {
            // GetErrorResponce is given the key and method name; when it returns true, this
            // callback ends without reaching delCheck.
            if (GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key))
            {
                return;
            }
            delCheck(key);

        });

    }


    // 強化報酬成長テーブル取得取得
    public void RequestEquipGrowTable(bool _isUseCw = true)
    {
    }

    // ランキングイベントの取得
    public void RequestRankingEventData(bool _isUseCw = true)
    {
        string key = "RankingEventData";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // リクエスト送信
        Dorbetor.Log.i(name + ": ranking_event_data");
        ServerComm.Request(EventRankingDataRequest.Create(),
            (EventRankingDataResponse _data) =>
            {
                // データの格納
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                // The previous rankingEventData is replaced only on success, so readers keep the
                // old event until the new one arrives.
                userStatus.rankingEventData = new RankingEventData.EventData(_data.event_data);

                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                return _isUseCw;
            }
        );
    }



    // ランキングデータの取得
    public void RequestRankingListData(bool _isUseCw = true)
    {
        string key = "RankingListData";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // リクエスト送信
        Dorbetor.Log.i(name + ": ranking_list_data");
        UserStatus us = Singleton<UserStatus>.GetInstance();
        // rankingEventData.event_id is read when the request is built, so RequestRankingEventData
        // must have succeeded first; the fixed arguments 0 and 100 are passed unchanged on every
        // call.
        ServerComm.Request(EventRankingListRequest.Create(us.rankingEventData.event_id, 0, 100),
            (EventRankingListResponse _data) =>
            {
                // データの格納
                us = Singleton<UserStatus>.GetInstance();
                us.rankingList = RankingEventData.RankData.conv(_data.rank_list);

                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                return _isUseCw;
            }
        );
    }

    // ユーザーデータの取得
    public void RequestRankingUserData(bool _isUseCw = true)
    {
        string key = "RankingUserData";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // リクエスト送信
        Dorbetor.Log.i(name + ": ranking_user_data");
        UserStatus us = Singleton<UserStatus>.GetInstance();
        int uid = us.userId;

        // Pairs the current event id with the local UserStatus userId, so the response describes
        // that user's own ranking entry.
        ServerComm.Request(EventRankingUserDataRequest.Create(us.rankingEventData.event_id, uid),
            (EventRankingUserDataResponse _data) =>
            {
                // データの格納
                us = Singleton<UserStatus>.GetInstance();
                us.rankingUserData = new RankingEventData.UserData(_data.user_data);

                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                return _isUseCw;
            }
        );
    }



    // ランキング報酬リストの取得
    public void RequestRankingRewardList(bool _isUseCw = true)
    {
        string key = "RankingRewardList";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // リクエスト送信
        Dorbetor.Log.i(name + ": ranking_user_data");
        // Like the list and user requests, this depends on rankingEventData already being loaded;
        // event_id is read once, before sending.
        int event_id = Singleton<UserStatus>.GetInstance().rankingEventData.event_id;

        ServerComm.Request(EventRankingRewardDataRequest.Create(event_id),
            (EventRankingRewardDataResponse _data) =>
            {
                // データの格納
                UserStatus us = Singleton<UserStatus>.GetInstance();
                us.rankingRewardData = RankingEventData.RewardData.conv(_data.reward_data);

                delCheck(key);
            },
            (ServerWebResponse res) =>
            {
                return _isUseCw;
            }
        );
    }

    // スペシャルフレンドの取得
    public void RequestSpecialFriends(int type, bool _isUseCw = true)
    {
        // The guard key is the string "AssetBundleList", so this request is refused whenever that
        // key is already marked.
        string key = "AssetBundleList";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Read, key);

        // リクエスト送信
        Dorbetor.Log.i(name + ": asset buntle list");
        Hashtable param = new Hashtable();
        UserStatus us = Singleton<UserStatus>.GetInstance();
        param.Add("skey", us.sKey);
        param.Add("type", type);

        string strMethod = "special_friend";
        connectReadOnly(strMethod, param, (List<PlayerData.Friend> _datas, ErrorResponse _err, int _httpcode, Reconnector _recon) =>
        {
            if (GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key))
            {
                return;
            }

            // データの格納
            Singleton<UserStatus>.GetInstance().playerFriends = _datas;

            // The friends list is replaced wholesale before UpdateBadgeFriendRelated runs, so the
            // badge update sees the new list.
            UpdateBadgeFriendRelated();

            delCheck(key);

        }, -1);
    }

    #region フレンドリクエスト

    #region 管理
    public void NoBtnClicked(long friendId, RequestCb successCb)
    {
        // Reject and cancel send at once without a confirmation window, unlike unfriend and
        // friend-request, which open one first.
        SendNoRequest(friendId, successCb);
    }

    private void SendNoRequest(long friendId, RequestCb successCb)
    {
        // Collider input is disabled, with float.MaxValue as the second argument, before each
        // friend action is sent; each Send method wraps the single id in a one-element list for
        // the RequestOrderFriend calls.
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        List<long> _fids = new List<long>();
        _fids.Add(friendId);
        RequestOrderFriendReject(_fids, true, successCb);
    }

    public void YesBtnClicked(long friendId, RequestCb successCb)
    {
        UserStatus us = Singleton<UserStatus>.GetInstance();

        // フレンド数で足切り
        int friendCount = 0;
        // Only entries whose stat is FRIEND count toward the limit, so pending requests in the
        // same list do not. With friendMax 50 and 50 FRIEND entries, the over-limit window opens
        // and nothing is sent; with 49 the admit goes out. playerFriends must be non-null, as
        // after RequestSpecialFriends.
        List<PlayerData.Friend> ary = us.playerFriends;
        for (int i = 0, size = ary.Count; i < size; ++i)
        {
            if (ary[i].stat == PlayerData.FRIEND_STAT.FRIEND)
            {
                ++friendCount;
            }
        }

        if (us.playerState.friendMax <= friendCount)
        {
            MonoSingleton<CommonWindow>.GetInstance().Open("FriendCnfApprovalOver");
            return;
        }

        SendYesRequest(friendId, successCb);
    }

    /// <summary>
    /// Public, so a caller can admit without the friend-count check that YesBtnClicked performs.
    /// </summary>
    public void SendYesRequest(long friendId, RequestCb successCb)
    {
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        List<long> _fids = new List<long>();
        _fids.Add(friendId);
        RequestOrderFriendAdmit(_fids, true, successCb);
    }

    public void CancelBtnClicked(long friendId, RequestCb successCb)
    {
        SendCancelBtnClicked(friendId, successCb);
    }

    private void SendCancelBtnClicked(long friendId, RequestCb successCb)
    {
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        List<long> _fids = new List<long>();
        _fids.Add(friendId);
        RequestOrderFriendCancel(_fids, true, successCb);
    }

    public void UnfriendBtnClicked(long friendId, string friendName, RequestCb successCb)
    {
        // The id and callback wait in fields until the window's confirm callback
        // SendUnfriendRequest runs; a second click before confirming overwrites both, so the
        // confirm acts on the latest target.
        mFriendReqCache = new FriendReqCache() { mFid = friendId };
        mfriendActCbCache = successCb;

        CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
        win.Open("FriendSelDelete", SendUnfriendRequest);
        // The friend's name is prepended to the body text present after Open, so Open must run
        // before SetBodyStr.
        win.SetBodyStr(friendName + win.GetBodyStr());
    }

    private void SendUnfriendRequest()
    {
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        List<long> _fids = new List<long>();
        _fids.Add(mFriendReqCache.mFid);
        RequestOrderFriendDel(_fids, true, mfriendActCbCache);

        // The callback field is cleared once handed over, while mFriendReqCache is left in place.
        mfriendActCbCache = null;
    }

    public void FriendRequestingBtnClicked(PlayerData.Friend friend, RequestCb successCb)
    {
        // This overload also keeps the whole Friend object in the cache, though
        // SendFriendRequesting reads only mFid.
        mFriendReqCache = new FriendReqCache() { mFriend = friend, mFid = friend.id };
        mfriendActCbCache = successCb;

        _FriendRequestingBtnClicked(friend.name);
    }

    public void FriendRequestingBtnClicked(long friendId, string friendName, RequestCb successCb)
    {
        mFriendReqCache = new FriendReqCache() { mFid = friendId };
        mfriendActCbCache = successCb;

        _FriendRequestingBtnClicked(friendName);
    }

    private void _FriendRequestingBtnClicked(string friendName)
    {
        CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
        win.Open("FriendSelRequest", SendFriendRequesting);
        win.SetBodyStr(friendName + win.GetBodyStr());
    }

    private void SendFriendRequesting()
    {
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        List<long> _fids = new List<long>();
        _fids.Add(mFriendReqCache.mFid);
        RequestOrderFriendReq(_fids, true, mfriendActCbCache);

        mfriendActCbCache = null;
    }
    #endregion
    #endregion // フレンドリクエスト

    public void RequestMeetingFreeChat(RequestCb cb, int room_id, string text)
    {
        string key = "RequestMeetingFreeChat";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Order, key);
        // The callback is held in a field, invoked once on success and then cleared; on failure it
        // is not called, and the handler returns false to request the modal.
        mRequestMeetingFreeChatCb = cb;

        // リクエスト送信
        Dorbetor.Log.i(name + ": Request RequestMeetingFreeChat");

        ServerComm.Request(MeetingFreeChatRequest.Create(room_id, text),
            (MeetingFreeChatResponse data) =>
            {
                delCheck(key);
                Dorbetor.Log.i("Received RequestMeetingFreeChat");
                mRequestMeetingFreeChatCb();
                mRequestMeetingFreeChatCb = null;
            },
            (ServerWebResponse res) =>
            {
                Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + ((res.exception != null) ? res.exception.Message : string.Empty));
                delCheck(key);
                return false; // モーダルを表示する
            }

        );

    }

    public void RequestMessageSetting(RequestCb suc_cb, RequestCb err_cb, string text)
    {
        string key = "RequestMessageSetting";

        if (isCheck(key))
        {
            return;
        }

        addCheck(Checker.Order, key);
        mRequestMessageSettingSucCb = suc_cb;
        mRequestMessageSettingErrCb = err_cb;

        // リクエスト送信
        Dorbetor.Log.i(name + ": Request RequestMessageSetting");

        // Sends the same MeetingFreeChatRequest with room id 0, and unlike RequestMeetingFreeChat
        // it runs a separate error callback before returning false.
        ServerComm.Request(MeetingFreeChatRequest.Create(0, text),
            (MeetingFreeChatResponse data) =>
            {
                delCheck(key);
                Dorbetor.Log.i("Received RequestMessageSetting");
                mRequestMessageSettingSucCb();
                mRequestMessageSettingSucCb = null;
            },
            (ServerWebResponse res) =>
            {
                Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + ((res.exception != null) ? res.exception.Message : string.Empty));
                delCheck(key);
                mRequestMessageSettingErrCb();
                mRequestMessageSettingErrCb = null;
                return false; // モーダルを表示する
            }

        );
    }

    public void RequestAtomInviteUrl(RequestCb successCb = null, bool _isUseCw = true)
    {
        return;
    }

    private void LateUpdate()
    {
        // Unity calls LateUpdate once per frame after Update, so KeyboardGamepad advances one step
        // per frame here.
        KeyboardGamepad.Step();
    }

    private void OnLevelWasLoaded(int level)
    {
        // Unity sends OnLevelWasLoaded after each scene load, so CleanCb runs once per scene
        // change.
        KeyboardGamepad.CleanCb();
    }

    private static long ToLong(int x)
    {
        return (long)x;
    }

    public partial class ErrorResponse
    {
        /// <summary>
        /// ErrorResponse is the _err type in the connectOrder and connectReadOnly callbacks above,
        /// which pass it on to GetErrorResponce.
        /// </summary>
        public int code;

        public string mes;

        public Action action;
    }
}
