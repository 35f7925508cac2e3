/*
 * Schedules local notifications when the app leaves the foreground and clears them on return.
 * Unity's pause, focus, destroy and quit events all call AppFocus. On losing focus with nothing
 * reserved, AppFocus gathers up to three Notify entries (stamina full and two factory completions)
 * through helpers that consult ChkStopPushing and DoPush. It then sends them one by one or as one
 * growing merged message, depending on the SDK level. PlayerPrefs persist the running and reserved
 * flags and the last title+message per type; the -999 fields cache the flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Ralnezo;

public class CommonLocalNotification :  Base {

	/// <summary>
	/// -999 means the value has not yet been read from PlayerPrefs.
	/// </summary>
	private int mAppIsRunning = -999;
	private int mMsgReserved = -999;
	private readonly string[] mMsgTypes =
	{
			"StpFull",
			"MagicComp",
			"DrugComp",
			"Mix"
	};

	public static int StpNotyId = 400;
	public static int MagFactoryNotyId = 101;
	public static int ChemistFactoryNotyId = 100;

	/// <summary>
	/// ゲーム実行中かどうか
	/// ゲーム終了時にtrue / ゲーム中はfalse が保存される
	/// </summary>
	private bool isGameRunning
	{
		get
		{
			if( mAppIsRunning == -999 )
			{
				// Read once, then served from the cached field.
				mAppIsRunning = PlayerPrefs.GetInt( "APRG_IS_RUNNING", 0 );;
			}
			return mAppIsRunning == 1;
		}
		set
		{
			mAppIsRunning = value ? 1 : 0;
			PlayerPrefs.SetInt( "APRG_IS_RUNNING", mAppIsRunning );
		}
	}

	/// <summary>
	/// 本コンポーネントによるPushが予約されているかどうか
	/// </summary>
	private bool isMsgReserved
	{
		get
		{
			if( mMsgReserved == -999 )
			{
				mMsgReserved = PlayerPrefs.GetInt( "APRG_IS_MSG_RESERVED", 0 );
			}
			return mMsgReserved == 1;
		}
		set
		{
			mMsgReserved = value ? 1 : 0;
			PlayerPrefs.SetInt( "APRG_IS_MSG_RESERVED", mMsgReserved );
		}
	}

	// =========================================================================
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// A forced clear removes anything an earlier session scheduled, even if the reserved flag
		// was lost.
		Dorbetor.Scene.DontDestroyOnLoad (this.gameObject);
		//ゲームに戻ってきたら設定している場合は削除
		ClearSetting(true);
	}

	// =========================================================================
	/// <summary>
	/// ポーズ
	/// </summary>
	void OnApplicationPause( bool _pause )
	{
		// A pause of true counts as losing focus.
		AppFocus( !_pause );
	}

	// =========================================================================
	/// <summary>
	/// フォーカス
	/// </summary>
	void OnApplicationFocus( bool isFocusing )
	{
		AppFocus( isFocusing );
	}

	// =========================================================================
	/// <summary>
	/// 破棄
	/// </summary>
	void OnDestroy()
	{ 
		// アプリ終了.
		AppFocus( false );
	}

	// =========================================================================
	/// <summary>
	//// アプリケーション終了イベント
	/// </summary>
	void OnApplicationQuit()
	{ 
		// アプリ終了.
		AppFocus( false );
	}

	/**
		設定クリア
	*/
	private void ClearSetting(bool force = false)
	{
		// Without force, there is nothing to clear while no message is reserved.
		if( !force && !isMsgReserved )
		{
			return;
		}

		for( int i = 0, l = mMsgTypes.Length; i < l; ++i )
		{
			// These keys hold the last title+message per type; deleting them lets the same text be
			// scheduled again.
			string saveKey = "notifyKey" + mMsgTypes[i];
			if( PlayerPrefs.HasKey( saveKey ) )
			{
				PlayerPrefs.DeleteKey( saveKey );
			}
		}

		RalnezoLocalNotification.ClearSetting();
		isMsgReserved = false;
	}

	/// <summary>
	/// アプリケーションフォーカスイベント
	/// </summary>
	public void AppFocus( bool isFocusing )
	{
		// Set first because ChkStopPushing refuses to schedule while this reads true, so on losing
		// focus it must already be false.
		this.isGameRunning = isFocusing;
		
		if( isFocusing )
		{
			ClearSetting();
		}
		else
		{
			// 一通もメッセージが予約されていなければ
			if( !isMsgReserved )
			{
				// Marked reserved before scheduling, so repeated pause, focus and quit events do
				// nothing until ClearSetting runs on return.
				isMsgReserved = true;

				// Notify削除情報初期化ここから --------------------------------------------
				Notify[] notifys = new Notify[3];

				for( int i = 0, l = notifys.Length; i < l; ++i )
				{
					notifys[i] = new Notify();
				}

				bool individualPush = true;


				// Below SDK 16 each entry is sent separately; otherwise the entries are merged.
				if( ArpgExtensions.VERSION_SDK_INT < 16 )
				{
				}
				else
				{
					individualPush = false;
				}

				// スタミナ値の準備 ---------------------------------------------

				SetLocalNotificationStpFull( mMsgTypes[0], CommonLocalNotification.StpNotyId, false, ref notifys[0] );


				// メダル精錬所の準備 -------------------------------------------

				SetLocalNotificationFactoryComp( (int)PlayerData.FactoryType.MAG, mMsgTypes[1], CommonLocalNotification.MagFactoryNotyId, false, ref notifys[1] );

				// 薬精錬所の準備 -------------------------------------------

				SetLocalNotificationFactoryComp( (int)PlayerData.FactoryType.CHEMIST, mMsgTypes[2], CommonLocalNotification.ChemistFactoryNotyId, false, ref notifys[2] );
				// Notify削除情報初期化ここまで --------------------------------------------

				
				// 一括PUSH
				int len = notifys.Length;
				if( 0 < len )
				{
					List<Notify> ntfyList = new List<Notify>();
					for( int i = 0, l = len; i < l; ++i )
					{
						ntfyList.Add( notifys[i] );
					}
					// Sorting by delay puts the earliest first; unfilled entries keep delay 0 and
					// a null message and are skipped below.
					ntfyList.Sort((Notify a, Notify b) =>
							{
								return a.mDelay.CompareTo(b.mDelay);
							});

					if( individualPush )
					{
						int reqId = 0;
						for( int i = 0, l = ntfyList.Count; i < l; ++i )
						{
							var info = ntfyList[i];

							if( !string.IsNullOrEmpty( info.mMsg ) )
							{
								++reqId;
								// reqId counts only the entries actually sent, giving 1, 2, 3.
								RalnezoLocalNotification.SetMessage( info.mId, info.mDelay, info.mTtl, info.mMsg , reqId , -999 );
							}
						}
					}
					else
					{
						// まとめてPUSHするOSの場合はここで処理.

						// 一連のPUSH系の設定を行う
						LocalSaveData localData = LocalSaveData.GetInstance();
					
						// スタミナMIX関係が送れていない場合は送信してはならない
						int pushId = 600;
						string saveKey =  "notifyKey" + mMsgTypes[3];
						// The merged push is abandoned when its own key is refused, for example
						// when the same Mix text is already stored.
						if( ChkStopPushing( saveKey, "PushTitleMix", "PushMessageMix", localData, LocalSaveData.PUSH_TYPE.ALL, pushId ) ) {
							return;
						}

						// Storing this text makes the next attempt stop in ChkStopPushing until
						// ClearSetting deletes the key.
						PlayerPrefs.SetString (saveKey, "PushTitleMixPushMessageMix");

						// 一発で送信するメッセージを構築して端末に送信.
						string mergedMessage = null;

						int reqId = 0;
						for( int i = 0, l = ntfyList.Count; i < l; ++i )
						{
							var info = ntfyList[i];
							if( !string.IsNullOrEmpty( info.mMsg ) )
							{
								// Each notification appends the next entry's text, so stamina at
								// 60 s and a factory at 120 s give a first push with the stamina
								// line and a second with both lines.
								string message = (mergedMessage == null) ? info.mMsg : mergedMessage + "\n" + info.mMsg;
								++reqId;
								// The first request id becomes 0; the last argument uses the
								// sorted position, so a skipped entry at 0 and a sent one at 1
								// give 601.
								RalnezoLocalNotification.SetMessage( pushId, info.mDelay, info.mTtl, message, (reqId==1)?(0):(reqId), pushId + i );
								mergedMessage = message;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// スタミナpushに関して処理
	/// </summary>
	private void SetLocalNotificationStpFull( string msgType, int msgId, bool individualPush , ref Notify notify )
	{
		// ステータス取得.
		var userStatus = UserStatus.GetInstance ();

		// スタミナMIX関係が送れていない場合は送信してはならない
		// そもそも送信しない設定の場合は送信してはならない
		string saveKey =  "notifyKey" + msgType;
		var localData = LocalSaveData.GetInstance ();
		string title = TextResourceManager.GetInstance().GetTextOrg("PushTitle" + msgType);
		string message = TextResourceManager.GetInstance().GetTextOrg("PushMessage" + msgType);
		// Title and message are looked up first because ChkStopPushing compares their
		// concatenation with the stored key.
		if( ChkStopPushing( saveKey, title, message, localData, LocalSaveData.PUSH_TYPE.STAMINA_FULL, msgId ) ) {
			return;
		}

		// 状態設定前.
		if( userStatus.playerState == null ) {
			return;
		}
		// スタミナが全回復ならぷっしゅしない .
		if( userStatus.playerState.stpMax <= userStatus.playerState.stpNow ) {
			// A full gauge needs no notification.
			return;
		}
		// 時間計算 .
		int delayTimeSec;
		// For example, max 100, used 10 and 180 seconds each give 16200 seconds, or 16,200,000 ms.
		int stamina = (userStatus.playerState.stpMax - userStatus.playerState.stpUse) * userStatus.playerState.stpHealSecInt; // 全回復までの時間.
		if( stamina < 0 ) {
			return;
		}
		delayTimeSec = stamina * 1000; //（ミリ秒にして）.

		DoPush( msgId, saveKey, title, message, individualPush, delayTimeSec , ref notify);
	}

	/// <summary>
	/// 建物精錬完了のPUSH設定
	/// </summary>
	/// <param name="type">PlayerData.Factoryのインデックス</param>
	/// <param name="msgType">メッセージタイプ</param>
	private void SetLocalNotificationFactoryComp( int type, string msgType, int msgId, bool individualPush , ref Notify notify )
	{
		// ステータス情報管理クラスのインスタンス.
		var userStatus = UserStatus.GetInstance();
		var localData = LocalSaveData.GetInstance ();
		string saveKey =  "notifyKey" + msgType;
		string title = TextResourceManager.GetInstance().GetTextOrg("PushTitle" + msgType);
		string message = TextResourceManager.GetInstance().GetTextOrg("PushMessage" + msgType);
		// フラグチェック.
		if( ChkStopPushing( saveKey, title, message, localData, LocalSaveData.PUSH_TYPE.COMP_FACTORY, msgId ) ) {
			return;
		}

		// 状態設定前.
		if( userStatus.playerFactories == null ) {
			return;
		}
		// キューに登録されているユニット数が0ならだめ.
		PlayerData.Factory factory = userStatus.playerFactories [type];
		// With no units queued there is nothing to finish.
		if( factory.createNum == 0) {
			return;
		}
		// 時間計算 .
		int delayTimeSec;
		string getData;
		long tmp = 0;
		// A true result from GetRemainTime skips this factory.
		if( Utility.GetRemainTime( factory.createEndTime, out getData, out tmp ) ) {
			tmp = 0;
			return;
		}
		// The cast happens before the multiplication, so the product is computed in int.
		delayTimeSec = (int)tmp * 1000; //（ミリ秒にして）.
		DoPush( msgId, saveKey, title, message, individualPush, delayTimeSec, ref notify );
	}

	/// <summary>
	/// ていし
	/// </summary>
	private bool ChkStopPushing( string saveKey, string title, string message, LocalSaveData sd, LocalSaveData.PUSH_TYPE pushType, int msgId )
	{
		// ゲームが起動している.
		if( isGameRunning ) {
			// No notification is scheduled while the game reports itself as running.
			return true;
		}
		// プッシュ通知
		if( !sd.pushList[0] || !sd.pushList[(int)pushType] )
			return true;
	
		// 前回と同じ送信を行っているならキャンセルと判断する.
		string push = title + message;
		// The same title+message as last time counts as already scheduled.
		if( PlayerPrefs.HasKey( saveKey ) && PlayerPrefs.GetString( saveKey ) == push ) {
			return true;
		}

		// すでにPushメッセージを登録していたら飛ばす
		if( RalnezoLocalNotification.HasMessage( message , msgId ) ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Records title+message before sending; the calls in AppFocus pass false, so they only fill
	/// the Notify entry for AppFocus to send.
	/// </summary>
	private void DoPush( int msgId, string saveKey, string title, string message, bool individualPush, int delay, ref Notify notify )
	{
		// このpushを設定したときの情報を登録という上書き
		PlayerPrefs.SetString (saveKey, title + message);

		if( individualPush )
		{
			// =============
			// push通知を飛ばす.
			// =============
			RalnezoLocalNotification.SetMessage( msgId, delay, title, message, -1, -999 );
		}
		else
		{
			notify.mId = msgId;
			notify.mTtl = title;
			notify.mMsg = message;
			notify.mDelay = delay;
		}
	}

	/// <summary>
	/// Mutable record filled by DoPush; a null mMsg marks an entry that AppFocus skips.
	/// </summary>
	private class Notify
	{
		public int mId;
		public string mMsg;
		public string mTtl;
		public int mDelay;

		public Notify(){
			mId = 0;
			mMsg = null;
			mTtl = null;
			mDelay = 0;
		}
	}
}
