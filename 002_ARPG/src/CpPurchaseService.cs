using UnityEngine;
using System.Collections.Generic;

// pf(Program Fund)wrap
public class CpPurchaseService : MonoBehaviour
{
	private class CallbackPack{
		public DEVPurchaseInterface cb;
	};

	// init key
	private static Dictionary<int,CallbackPack> initKey = new Dictionary<int,CallbackPack>();

	// singleton
	private static CpPurchaseService instance=null;

	//  touki use
	//--------------------------------------------------------
	private static DEVPurchaseWrap cbWrap = new DEVPurchaseWrap();
	//--------------------------------------------------------
	//--------------------------------------------------------
	class DEVPurchaseWrap : DEVPurchaseInterface{
		public void update(){
		}
		/* 年齢データの設定フラグのチェック完了通知
		*	@param	status
		*				GET_FINISH		= 1		//!< データ取得完了(取得できたかは不明)
		*				GET_POST_FAILED,		//!< 取得失敗(POST送信失敗)
		*				GET_REPLY_FAILED,		//!< 取得失敗(返答データのパース失敗)
		*				GET_PARAM_FAILED,		//!< 取得失敗(取得パラメータalm_statusが3以外)
		*				SET_FINISH,				//!< 成功(POST送信完了)
		*				SET_POST_FAILED,		//!< 失敗(POST送信失敗)
		*				SET_QUERY_FAILED,		//!< 失敗(URLクエリ生成失敗)
		*				SET_URL_FAILED,			//!< 失敗(URL生成失敗)
		*				SET_ALNUM_FAILED,		//!< 失敗(数値化地不正)
		*				SET_BIRTH,				//!< 失敗(未来日付 or 現実的範囲外 ※これより先は、request.alm_statusに800000を足したものを指定できます)
		*				SET_AGE_OVER,			//!< 失敗(未成年 無効の成人年齢を登録ユーザー)
		* @param	neterr_code		ネットワーク通信エラーコード(デバッグ用)
		*
		*/
		public void OnFindAgeLimitRequest( Purchase.AGE_LIMIT_REQUEST status, int year, int month, int neterr_code )
		{
			// Any exception thrown by a listener is swallowed. The listeners after it are skipped
			// for this event.
			try{
				foreach( KeyValuePair<int,CallbackPack> kp in initKey ){
					if( kp.Value == null || kp.Value.cb == null ){
						continue;
					}
					kp.Value.cb.OnFindAgeLimitRequest( status, year, month, neterr_code );
				}
			}
			catch(System.Exception ){
			}
		}
		/* 年齢データの設定フラグのチェック完了通知
		*	@param	status
		*				COMPLETED = 0			//!< 年齢データの更新完了
		*				NETERROR,				//!< 年齢データの更新失敗 ネットワークエラー
		*				SVERROR					//!< 年齢データの更新失敗 サーバーエラー
		*	@param	neterr_code		ネットワーク通信エラーコード(デバッグ用)
		*
		*/
		public void OnUpdateAgeLimitRequest( Purchase.AGE_LIMIT_UPDATE status, int neterr_code )
		{
			try{
				foreach( KeyValuePair<int,CallbackPack> kp in initKey ){
					if( kp.Value == null || kp.Value.cb == null ){
						continue;
					}
					kp.Value.cb.OnUpdateAgeLimitRequest( status, neterr_code );
				}
			}
			catch(System.Exception e){
				AppDebug.Log ("OnUpdateAgeLimitRequest err "+e);
			}
		}
		/* 購入できるかチェック完了通知
		*	@param	status
		*				START		= 0	//!< 課金開始可能
		*				AGE_LIMIT,			//!< 課金開始不可 年齢制限
		*				FAILED,				//!< 課金開始不可 処理失敗
		*				NETERROR,			//!< 課金開始不可 ネットワークエラー
		*				SVERROR				//!< 課金開始不可 サーバーエラー
		*	@param	neterr_code		ネットワーク通信エラーコード(デバッグ用)
		*
		*/
		public void OnCouldBuyPaymentFailed( Purchase.COULD_BUY_PAYMENT_FAILED status, int neterr_code )
		{
			try{
				foreach( KeyValuePair<int,CallbackPack> kp in initKey ){
					if( kp.Value == null || kp.Value.cb == null ){
						continue;
					}
					kp.Value.cb.OnCouldBuyPaymentFailed( status, neterr_code );
				}
			}
			catch(System.Exception e){
				AppDebug.Log ("OnCouldBuyPaymentFailed err "+e);
			}
		}
		/* SCTLのURLを取得
		*	@param	status
		*				SUCCESS		= 0		//!< 成功
		*				FAILED_NODATA,		//!< 失敗(返答データがおかしい/取得できなかった)
		*				FAILED_NO_INIT,		//!< 失敗(初期化ができていなくてcommUtilがない)
		*				FAILED_NO_COMMU,	//!< 失敗(commUtilがない)
		*				FAILED_ERROR_PARAM,	//!< 失敗(commUtilからのParamエラー)
		*				RESULT_FAILED		//!< 失敗(更新/取得が通信が失敗した)
		*	@param	url				URL
		*	@param	neterr_code		ネットワーク通信エラーコード(デバッグ用)
		*
		*/
		public void OnGetSCTL( Purchase.SCTL_REQUEST status, string url, int neterr_code )
		{
			// There is no try here, so a listener's exception reaches the caller.
			foreach( KeyValuePair<int,CallbackPack> kp in initKey ){
				if( kp.Value == null || kp.Value.cb == null ){
					continue;
				}
				kp.Value.cb.OnGetSCTL( status, url, neterr_code );
			}
		}
		
	};
	//--------------------------------------------------------
	//--------------------------------------------------------
	private bool mIsInit = false;

	void Awake()
	{
		// Only the first instance survives and runs initSystem. Later copies destroy themselves.
		if( instance == null )
		{
			// for singleton
			instance=this;
			//???化中にdestoryされると窓が閉じれないので
			Dorbetor.Scene.DontDestroyOnLoad (gameObject);

			initSystem();
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	void OnDestroy()
	{
		// 購入処理の系
		Purchase.destroy();
	}
	
	void Update()
	{
		if( cbWrap != null )
			cbWrap.update();
	}

	private void initSystem(){
		// initSystem runs once per instance.
		if( mIsInit )
		{
			return;
		}
		mIsInit = true;
		//システムダイアログなしの設定
		Purchase.enableSystemDialog( false );
		//何重にも読んでも、内部で一回のみしか合体化していないはず
		Purchase.init( gameObject, (DEVPurchaseInterface)cbWrap );
	}

	// start singleton
	// とりあえず手動でこれを呼んでください．
	// return id      used by dest
	public static int init( DEVPurchaseInterface _cb=null ){
		// さぁ始めよう
		AppDebug.Log("CpPurchaseService start");
		// single?ton
		if( instance == null )
		{
			// 貴方が誰かは知らないけど、私を呼び出すのね。
			var go = new GameObject("CpPurchaseService");
			go.AddComponent<CpPurchaseService>();
		}
		// The id defaults to 1. If that id is already taken, random ids from 0 to 999999 are drawn
		// until a free one turns up. Without a callback, nothing is registered.
		int id = 1;
		if( _cb != null ){
			var callpack = new CallbackPack();
			callpack.cb = _cb;
			while( initKey.ContainsKey(id) ){
				id = (int)(UnityEngine.Random.value * 1000000);
			}
			initKey[id] = callpack;
		}
		return id;
	}
	// 終了登録
	public static void dest( int id ){
		// Unknown ids are ignored.
		if( initKey.ContainsKey(id) ){
			initKey.Remove(id);
		}
	}
	// 課金サービス強制終了
	public static void destroy(){
		if( instance != null ){
			Destroy( instance.gameObject );
		}
		// All registrations are dropped, not only this instance's.
		initKey = new Dictionary<int, CallbackPack>();
	}

	#region 年齢確認
	public static void dispAge(){
		// Age calls do nothing until init has created the service.
		if( instance == null ){
			AppDebug.Log("dont start PurchaseService");
			return;
		}
		Purchase.dispAgeLimitUserData();
	}
	public static void getAge(){
		if( instance == null ){
			AppDebug.Log("dont start PurchaseService");
			return;
		}
		Purchase.findAgeLimitUserData();
	}
	public static void setAge( int year, int month ){
		if( instance == null ){
			AppDebug.Log("dont start PurchaseService");
			return;
		}
		// Year and month are passed to Purchase as strings.
		Purchase.updateAgeLimitUserData( ""+year , ""+month );
	}
	#endregion 年齢確認
};
