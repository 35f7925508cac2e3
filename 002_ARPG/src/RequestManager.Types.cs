/*
 * Declares the nested types and callback signatures that the partial RequestManager uses around
 * its server requests. These include the action to take on an error response, the fields of an
 * account ban, delegate types for the various response handlers, a holder for two chat callbacks,
 * and two small cache records. Only RequestChatPostCbs carries behaviour; the rest are data shapes
 * and signatures.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Ionic.Zlib;

/// <summary>
/// コンテンツサーバとの通信を行うクラス
/// </summary>
//====================================================================================
// class RequestManager
//====================================================================================
public partial class RequestManager : MonoSingleton<RequestManager>
{
    //--------------------------------------------------
    // エラー時のレスポンス実装部
    //--------------------------------------------------
    // エラー発生時のアクション
    public partial class ErrorResponse
    {
        /// <summary>
        /// Values are explicit and grouped by range: 0 to 4 for the retry group, 100 for exit and
        /// 1000 for account ban, with gaps between the groups.
        /// </summary>
        public enum Action
        {
            //
            // リトライ系のレスポンス
            //
            Retry					= 0
        , Title					= 1
        , OK						= 2
        , Through				= 3
        , Relogin				= 4

            //
            // 終了系のレスポンス
            //
        , Exit					= 100

            //
            // アカウント停止系のレスポンス
            //
        , AccountBan      = 1000
        }
    }

    //--------------------------------------------------
    // エラー発生時のレスポンスで受け取るダータ
    //--------------------------------------------------
    public class AccountBanInfo
    {
        /// <summary>
        /// The ban details are kept as plain strings; created_time is not parsed into a date here.
        /// </summary>
        public string summary;
        public string message;

        public string created_time;
    }

    /// <summary> サーバからレスポンスを受け取るコールバック関数 </summary>
    public delegate void StdCallback<DataType>(DataType data, ErrorResponse err, int status_code, Reconnector recon);
    public delegate void RequestCb();
    public delegate void RequestDlg(string str);
    /// <summary> 何らかのリクエストが失敗したときのコールバック関数 </summary>
    public delegate void FailedResponse(ServerWebResponse res);
    public delegate void ConfirmLineAccountResponse(LineConfirmLineAccountResponse res);
    public delegate void LineAccountTransferResponse(LineLineAccountTransferResponse res);
    public delegate void ConfirmGalletecAccountResponse(GalletecConfirmGalletecAccountResponse res);
    public delegate void GalletecAccountTransferResponse2(GalletecAccountTransferResponse res);
    public delegate void EnemyModelResponse(SSvEnemyModel[] list);
    /// <summary> 宝箱受け取りレスポンスのコールバック関数 </summary>
    public delegate void TboxResponse(SSvTreasureBox[] list);
    public delegate void RequestFriendDetailDlg(PlayerData.Detail playerDetail);
    public delegate void FinishedDlg();
    public delegate void SuccessDlg(bool success);
    public delegate void OpenKeyBoxDlg(GameData.Reward reward);
    public delegate void IntResponseCb(int reward_size);
    public delegate void RequestGetEquipedDataCallBack(string iconS, float atk_speed, float move_speed);
    public delegate void RequestCpBuyCheckCb(int ret);
    public delegate void RequestCpProductionListCb(SSvCpProduct[] productList);
    public delegate void Customer(Dorbetor.HttpHandler hdl);
    public delegate void RequestLineInvitationRewardCb(LineInvitationRewardListResponse data);
    public delegate void LineInviteCb(LineLineInviteResponse data);

    /// <summary> ユーザーが存在するかどうかのチェックのコールバック </summary>
    public delegate void voidBoolDlg(bool success);
    public delegate void RequestGhostActorCb(PlayerData.Actor ghostActor, PlayerData.Friend friend);
    public delegate void RequestChatPostsDlg(GameData.ChatThread chatRoom);
    public delegate void PostToChatRoomDlg(List<GameData.ChatRecord> newPosts);
    /// <summary>
    /// Parameterless; it is the type of the last argument to StdCallback handlers.
    /// </summary>
    public delegate void Reconnector();

    // Takeoverの確認を行うコールバック
    public delegate void TakeoverCheckDlg(PlayerData.TakeOverAccount info);
    // Takeoverを行うコールバック
    public delegate void TakeoverInfoDlg(PlayerData.TakeOverInfo info);

    //----------------------
    // RequestChatPosts structs
    //----------------------
    public class RequestChatPostCbs
    {
        /// <summary>
        /// mRequestCb receives a whole chat thread and mUpdateCb a list of new records.
        /// </summary>
        public RequestManager.RequestChatPostsDlg mRequestCb = null;
        public RequestManager.PostToChatRoomDlg mUpdateCb = null;

        /// <summary>
        /// Returns false whenever tellTrue is false, whatever is registered. Only HasCb(true)
        /// reports whether either callback is set.
        /// </summary>
        public bool HasCb(bool tellTrue = false)
        {
            if( tellTrue )
                return mRequestCb != null || mUpdateCb != null;
            return false;
        }
        /// <summary>
        /// Calls mRequestCb with chatRoom, then mUpdateCb with newPosts, each only if set, and
        /// clears each right after its call, so one registration fires once. A callback that
        /// re-registers itself from inside its own call is cleared by the line that follows.
        /// </summary>
        public void PopulateCbs(GameData.ChatThread chatRoom, List<GameData.ChatRecord> newPosts)
        {
            if( mRequestCb != null )
            {
                mRequestCb(chatRoom);
                mRequestCb = null;
            }
            if( mUpdateCb != null )
            {
                 mUpdateCb(newPosts);
                 mUpdateCb = null;
            }
        }
    }

    class FlagData
    {
        /// <summary>
        /// A LocalSaveData server tag paired with a list of integer values.
        /// </summary>
        public LocalSaveData.SERVER_TAG tag;
        public List<int> val;
    }

    class FriendReqCache
    {
        /// <summary>
        /// A long key paired with a PlayerData.Friend record.
        /// </summary>
        public long mFid;
        public PlayerData.Friend mFriend;
    }
}
