/*
 * Runs the CP purchase page as a MonoBehaviour and receives purchase-system events through
 * DEVPurchaseInterface. Show stores the completion callback, calls loadProductList and pushes a
 * keyboard/gamepad return handler. Hide reverses that, unregisters mPurchaseID from
 * CpPurchaseService and fades the page to zero, after which Update deactivates the object and
 * fires the callback. Each frame, Update also drives the navi-character request steps, the
 * trading-act fade, the loading indicator, the bonus-time labels and the Galletec balance-refresh
 * retry timer. ItemList builds one Item row per product from a hidden prefab copy.
 */
using UnityEngine;
using System.Collections.Generic;

// CP課金本体　main
public partial class CpPurchaseMain : MonoBehaviour, DEVPurchaseInterface
{
	// 戻るボタン
	private Transform mBtnReturnFrame = null;

	// PRC連携 課金情報取得リクエスト対応 パック商品の価格、名称を出力用
	List<InAppPurchaseControl.ProductInfo> pInfo = new List<InAppPurchaseControl.ProductInfo>();
	InAppPurchase.ProductInfo _info = new InAppPurchase.ProductInfo();

	// ページ アルファ
	private CustomEase.EaseVal mSceneAlphaEv = null;
	
	// ページ切り替え
	private UIPanel mOthersPanel = null;   // 戻るボタンなど出し入れする要素たち
	public UIPanel mScrollerPanel = null;  // メインコンテンツ、つまりスクローラー

	// 取引法アクトページ
	private UIPanel mTradingActPanel = null;
	/// <summary>
	/// Its value drives mTradingActPanel.alpha; reaching 1 opens the web view and reaching 0
	/// destroys it and hides the panel.
	/// </summary>
	private CustomEase.EaseVal mTradingActEv = null;
	
	// 商品リスト
	public UIScrollView mScrollView = null;
	/// <summary>
	/// Update calls updateTimeDisp on this every frame, so it must be non-null whenever the
	/// component is active.
	/// </summary>
	private ItemList mItemList = null;
	partial class ItemList
	{
		partial class Item
		{
			private GameObject mGo = null;
			private RequestManager.RequestCb mShowLoadingCb;
			
			private SSvCpProduct mProductData;      // 商品データ
			private SSvCpPrizepackPresent mPresent; // プレゼントデータ
			
			private UILabel mMessageLabel;  // プレゼント説明(期限の表示)
			
			private int callNum;
			private CpPurchaseMain mCpPurchaseMain;
			private bool isClick;
			private int falseCount;
			
			/// <summary>
			/// Clones the prefab under root at local height y and fills the price, name and CP
			/// labels by replacing placeholders. For example, with data.price 120, "[value]"
			/// becomes "120". The row and its BuyBtn both route clicks to PurchaseBtnClicked.
			/// </summary>
			public Item( Transform root, GameObject prefab, int ii, float y, SSvCpProduct data, RequestManager.RequestCb showLoadingCb,CpPurchaseMain cpPurchaseMain)
			{
				mCpPurchaseMain = cpPurchaseMain;
				mShowLoadingCb = showLoadingCb;
				mProductData = data;
				
				GameObject go = (GameObject)Instantiate( prefab );
				mGo = go;
				// The template copy is kept inactive, so each clone must be activated.
				go.SetActive( true );
				Transform t = go.transform;
				t.parent = root;
				t.localScale = Vector3.one;
				t.localPosition = new Vector3( 0f, y, 0f );
				
				// A null present list counts as zero presents, which hides BonusIcon and leaves
				// the message label empty.
				int presentNum = 0;
				if( data.prizepack_present_list != null )
				{
					presentNum = data.prizepack_present_list.Length;
				}
				
				string price = Singleton<TextResourceManager>.GetInstance().GetText("CpPurchasePrice", true);
				price = price.Replace("[value]", data.price.ToString());
				t.BrutalFind("CpValue/Lbl").GetComponent<UILabel>().text = price;
				
				// 商品名
				Transform prTran = t.BrutalFind("NamePriceWrapper");
				prTran.BrutalFind("NameLbl").GetComponent<UILabel>().text = data.item_name;
				// CP
				string cpStr = Singleton<TextResourceManager>.GetInstance().GetText("CpPurchaseInfo", true);
				cpStr = cpStr.Replace("[buy]", data.add_cp_buy.ToString() );
				cpStr = cpStr.Replace("[free]", data.add_cp_free.ToString() );
				prTran.BrutalFind("PriceLbl").GetComponent<UILabel>().text = cpStr;
				
				
				// プレゼント具合
				mMessageLabel = t.BrutalFind("InfoStr").GetComponent<UILabel>();
				// Cleared first so rows without a present show no text.
				mMessageLabel.text = string.Empty;
				if(presentNum > 0)
				{
					// 今回はひとつのパックにプレゼントアイテムは一種
					int index = 0;
					// Only the first present is read; any further entries are ignored.
					mPresent = data.prizepack_present_list[index];
					
					// プレゼントボーナス具合
					// 現在有効なプレゼント一覧からプレゼント表記を出す。
					updateTimeDisp();
				
					switch (mPresent.event_type)
					{
					// プレゼントなし
					case(0):
						break;
					case(3):
					case(4):
						break;
					}
				}
				else
				{
				}
				
				// プレゼントの具合
				bool isBonus = (presentNum != 0) ? true : false;
				t.BrutalFind("BonusIcon").gameObject.SetActive(isBonus);
				EventListener.Get(t.BrutalFind("BuyBtn").gameObject).mOnClick = PurchaseBtnClicked;
				EventListener.Get(t.gameObject).mOnClick = PurchaseBtnClicked;


			}
			
			// 現在時刻に対するプレゼント提供時間の更新
			public void updateTimeDisp()
			{
				// Rows without a present keep mPresent null and are skipped.
				if( mPresent != null )
				{
					// 期限表示
					long dispTime = mPresent.end / 1000;
					if( 0 > dispTime )
					{
						
						dispTime = 0;
					}
					// 残り時間の表示
					string strMessage = Utility.GetRemainModelTransfer(dispTime,false);
					
					string message = Utility.ConvMesString(mPresent.message, false);
					// The remaining-time text fills the "[time]" placeholder of the present's
					// message.
					message = message.Replace("[time]", strMessage);
					
					mMessageLabel.text = message;
				}
			}
			
			// 終了処理
			public void Uninit()
			{
				Destroy(mGo);
				mGo = null;
			}
		};
		
		// Itemのリストの親要素
		private Transform mRoot = null;
		
		// リストアイテムのプレハブ
		private GameObject mPrefab = null;
		
		// リストアイテムの高さ
		private float mitemHeight = 0;
		
		private List<Item> mItems = new List<Item>();
		
		/// <summary>
		/// Reads the row height from the CpItem sprite, keeps an inactive copy as the template and
		/// destroys the scene original so it does not show as a row.
		/// </summary>
		public ItemList( Transform root )
		{
			mRoot = root;
			
			// プレハブを取得．
			GameObject prefabSrc = root.BrutalFind( "CpItem" ).gameObject;
			mitemHeight = prefabSrc.GetComponent<UISprite>().height;
			
			// 複製は危険。prefabの変更を他へ反映しない
			mPrefab = (GameObject)Instantiate( prefabSrc );
			mPrefab.SetActive( false );
			Destroy( prefabSrc );
		}
		
		// リストのアイテムを終了処理
		public void UnsetList()
		{
			// Each row's object is destroyed before the list is cleared, so a later load starts
			// from an empty list.
			int count = mItems.Count;
			
			for( int i=0; i<count; i++ )
			{
				mItems[i].Uninit();
				mItems[i] = null;
			}
			mItems.Clear();
		}
		
		public void AddItem( int i, int height, SSvCpProduct data, RequestManager.RequestCb showLoadingCb ,CpPurchaseMain cpPurchaseMain )
		{
			// Rows stack downward: with a 100-unit sprite, height 2 places the row at y = -200.
			mItems.Add( new Item( mRoot, mPrefab, i, -mitemHeight*height, data, showLoadingCb ,cpPurchaseMain ) );
		}
		
		// 現在時刻に対するプレゼント提供時間の更新
		public void updateTimeDisp()
		{
			int num = mItems.Count;
			for( int i=0; i<num; i++ )
			{
				mItems[i].updateTimeDisp();
			}
		}
	};

	/// <summary>
	/// Passed to CpPurchaseService.dest in Hide and dialogOKBtn to remove this page's listener
	/// registration.
	/// </summary>
	private int mPurchaseID = 0;

	// 読み込み完了
	private bool mIsProductLoadEnd = false;

	/// <summary>
	/// Galletec refresh state: an armed flag, the uuid, the remaining retries and the earliest time
	/// the next request may run.
	/// </summary>
	bool galletec_RefreshActive = false;
	string galletec_uuid = string.Empty;
	int galletec_count = -1;
	System.DateTime galletec_time = System.DateTime.Now;

	// ティンカーを召喚するおじさん
	// MenuUserInfoから作る
	private MenuUserInfo.FairySummoner mFairySummoner = null;
	
	
	// 以下UserInfo with goto scene.
	public MenuUserInfo m_menuUserInfo;
	
	private FAIRY_STEP m_fairyStep = FAIRY_STEP.NO;
	/// <summary>
	/// Compared with m_fairyStep so each state's entry action runs once per change.
	/// </summary>
	private	FAIRY_STEP m_fairyStepHis = FAIRY_STEP.NO;
	private enum FAIRY_STEP
	{
		NO,
		REQUEST,
		SHOW,
		MAX
	}
	
	// Loading
	private GameObject mLoadingGo = null;
	private static string mBeforeCP = null;	// 購入による増減を表示するため

	// 金色の方の現在のCP表示
	private UILabel mCurrCpLbl;// 購入CPの合算値  小
	/// <summary>
	/// Its alpha follows the page fade so the label outline fades with the panels.
	/// </summary>
	private Color mCurrCpEffClr;
	
	// 完了条件 システム報酬購入CP受け渡し→購入ポップアップ削除→商品リスト削除→UIの終了処理
	private RequestManager.RequestCb mEndPurchasingSomeCp = null;
	
	void Awake()
	{
		AppDebug.Log("CpPurchaseMain:Awake");
	}
	
	void OnDestroy()
	{
		AppDebug.Log("CpPurchaseMain:Destroy");
		// Clearing the static cache makes CpPurchase search the scene again on its next start.
		CpPurchase.gCpPurchaseMain = null;
	
		// Loading
		if( mLoadingGo )
		{
			Transform cameraTran = GameObject.Find("UI Root (2D)/Camera").transform;
			if (cameraTran)
			{
				Transform systemPanelTran = cameraTran.Find("SystemPanel").transform;
				if (systemPanelTran)
				{
					Transform indicatorTran = Utility.FindChild( systemPanelTran, "Indicator" );
					if( indicatorTran )
					{
						// Instantiate names the copy made in GenLoading "IndConnect(Clone)", which
						// is how it is found here.
						GameObject goinIndIconeConect = indicatorTran.SafeFind("IndConnect(Clone)").gameObject;
						if( goinIndIconeConect )
						{
							Destroy( goinIndIconeConect );
							mLoadingGo = null;
						}
					}
				}
			}
		}
	}
	
	void Update()
	{
		// 以下UserInfo with goto scene.
		if( m_fairyStep != m_fairyStepHis )
		{
			switch( m_fairyStep )
			{
			case FAIRY_STEP.REQUEST:
				// Entry action for REQUEST: the navi-character request is sent once when the state
				// changes.
				MonoSingleton<RequestManager>.GetInstance().RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.CP_PURCHASE,false,true);
				break;
			case FAIRY_STEP.SHOW:
				break;
			}
			m_fairyStepHis = m_fairyStep;
		}
		switch( m_fairyStep )
		{
		case FAIRY_STEP.REQUEST:
			// Waits until RequestManager has finished before showing the summoner, then moves to
			// SHOW so it is not shown again.
			if( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() )
			{
				mFairySummoner.SetType(GameData.NAVI_CHARA_TYPE.CP_PURCHASE);
				mFairySummoner.Show();	// ここでシーンを移す処理があるので見えなくなります
				m_fairyStep = FAIRY_STEP.SHOW;
			}
			break;
		case FAIRY_STEP.SHOW:
			break;
		}
		// Runs every frame regardless of step, so mFairySummoner must be set before the first
		// Update.
		mFairySummoner.Step();
		
		
		
		// When Step reports true, the fade value goes to both panels and the CP label outline; the
		// loading and trading-act handling below wait until it reports false.
		if( mSceneAlphaEv.Step() )
		{
			float alpha = mSceneAlphaEv.Get();
			mOthersPanel.alpha = mScrollerPanel.alpha = alpha;
			
			mCurrCpEffClr.a = alpha;
			mCurrCpLbl.effectColor = mCurrCpEffClr;
			
			// Exact comparisons depend on the ease reaching its endpoints. Reaching 1 slides the
			// return button in. Reaching 0 deactivates the page and fires the completion callback,
			// which is then cleared.
			if( alpha == 1.0f )// ページ表示終了
			{
				mBtnReturnFrame.GetSafeComponent<UITweener>().PlayForward();
			}
			else if( alpha == 0.0f )// ページ非表示終了
			{
				gameObject.SetActive( false );
				mEndPurchasingSomeCp();
				mEndPurchasingSomeCp = null;
			}
		}
		else
		{
			// ロード表示
			if( isPurchaseReady()&&mIsProductLoadEnd )
			{
				HideLoading();
			}
			else
			{
				ShowLoading(true);
			}
			
			// 取引法アクト
			if( mTradingActEv.Step() )
			{
				mTradingActPanel.alpha = mTradingActEv.Get();
				
				if( mTradingActPanel.alpha == 1.0f )// ページ表示終了
				{
					// The page address is the notice URL followed by a text resource; the web view
					// is placed with Utility.GetWebRect(62).
					string url = Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlCpPurchaseBusinessAct");
					WebGUI.Init( url, Utility.GetWebRect(62) );
				}
				else if( mTradingActPanel.alpha == 0.0f )// ページ非表示終了
				{
					WebGUI.Destroy();
					mTradingActPanel.gameObject.SetActive( false );
				}
			}
		}
		
		// 購入商品リストのBonus期間表示をリアルタイム更新
		mItemList.updateTimeDisp();
		
		//Galletec
		Galletec_UpdateRefreshCP();
	}
	
	private void ReturnBtnClicked( GameObject go )
	{
		m_menuUserInfo.HideAgeVerification();
		// The rows are destroyed before Hide starts the fade-out.
		mItemList.UnsetList();
		Hide();
	}

	// # KeyboardGamepad事前登録する 
	private void ReturnBtnCode()
	{
		// Gamepad select reuses the return button's own click handling.
		mBtnReturnFrame.SendMessage("OnClick");
	}
	
	// 取引法アクトページを閉じる
	private void TradingActCloseBtnClicked( GameObject go )
	{
		mTradingActEv.To( 0.0f, 0.2f );
	}
	
	// 取引法アクトページを開く
	private void TradingActBtnClicked( GameObject go )
	{
		mTradingActPanel.gameObject.SetActive( true );
		mTradingActEv.To( 1.0f, 0.2f );
	}
	
	//=========================================================================
	// Loading
	//=========================================================================
	private void GenLoading( bool isOnGuard = true )
	{
		// Creates the indicator only once. It clones IndConnect, parents it under
		// SystemPanel/Indicator at (-90, -40), sets the touch guard to half alpha, and gives it
		// its own UIPanel at depth 8100 to draw above the page.
		if( mLoadingGo == null )
		{
			var prefab = GameObject.Find("Indicator").BrutalFind("IndConnect");
			
			mLoadingGo = (GameObject)Instantiate( prefab );
			Transform cameraTran = GameObject.Find("UI Root (2D)/Camera").transform;
			if (cameraTran)
			{
				Transform systemPanelTran = cameraTran.Find("SystemPanel").transform;
				if (systemPanelTran)
				{
					Transform indicatorTran = Utility.FindChild( systemPanelTran, "Indicator" );
					if( indicatorTran )
					{
						mLoadingGo.transform.parent = indicatorTran;
					}
				}
			}
			mLoadingGo.transform.localScale = Vector3.one;
			mLoadingGo.transform.position = Vector3.zero;
			mLoadingGo.transform.localPosition = new Vector3( -90f, -40f, 0.0f );
			GameObject guardGo = mLoadingGo.BrutalFind("IndGuardTouch");
			guardGo.GetComponent<UIWidget>().alpha = 0.5f;
			guardGo.SetActive(isOnGuard);
			
			UIPanel panel = mLoadingGo.AddComponent<UIPanel>();
			panel.depth = 8100;
		}
	}
	
	private void ShowBuyLoading()
	{
		ShowLoading(true);
	}
	
	private void ShowLoading( bool isOnGuard = true )
	{
		// Assumes GenLoading has already created mLoadingGo; the guard visibility follows
		// isOnGuard on every call, even when the indicator is already active.
		GameObject guardGo = mLoadingGo.BrutalFind("IndGuardTouch");
		if( !mLoadingGo.activeSelf )
		{
			mLoadingGo.SetActive( true );
			if( !isOnGuard && guardGo )
			{
				guardGo.GetComponent<UIWidget>().alpha = 0.5f;
			}
		}
		if( guardGo )
		{
			guardGo.SetActive(isOnGuard);
		}
	}
	
	private void HideLoading()
	{
		if( mLoadingGo.activeSelf )
		{
			mLoadingGo.SetActive( false );
		}
	}
	
	// 開く
	public void Show( RequestManager.RequestCb endPurchasingSomeCp )
	{
		// PRC連携 購入処理開始前に、週間課金情報を更新する
		Init();

		// Stored after Init and before the product load; Update fires and clears it when the
		// fade-out ends.
		mEndPurchasingSomeCp = endPurchasingSomeCp;
		
		loadProductList();
		
		// 広告枠を表示した時点でチュートリアルを先に進める
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.SHOW_MENU_CP );
		
		//KeyboardGamepad
		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = ReturnBtnCode } );
		// Paired with Hide, which removes the ReturnBtnCode event and re-enables the colliders.
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );
	}
	
	// 閉じる
	public void Hide()
	{
		KeyboardGamepad.removeEventContainsCb( ReturnBtnCode );
		KeyboardGamepad.EnablingColliders( true, float.MaxValue );
		
		HideLoading();
		// Unregisters this page's listener so purchase events stop reaching it while it fades out.
		CpPurchaseService.dest( mPurchaseID );
		mFairySummoner.Hide();
		
		mBtnReturnFrame.BrutalFind("BtnReturnEff").gameObject.SetActive(true);
		
		// 戻るボタンの初期位置に移動
		mBtnReturnFrame.GetSafeComponent<UITweener>().PlayReverse();
		
		// 最後がアルファ
		mSceneAlphaEv.To( 0.0f, 0.3f );
	}
	
	// ProductListを取得できませんでしたのダイアログを押したとき
	public void dialogOKBtn()
	{
		// Drops the current registration before retrying the product load.
		CpPurchaseService.dest( mPurchaseID );
		loadProductList();
	}

	//-----------------------------------------------------------------------------

	//################################################################
	//DEVPurchaseInterface
	public void OnFindAgeLimitRequest( Purchase.AGE_LIMIT_REQUEST status, int year, int month, int neterr_code )
	{
		m_menuUserInfo.showAgeVerification( status, year, month, neterr_code );	// ai_user_info.md
	}

	private void BackToInfoCb()
	{
		m_menuUserInfo.HideAgeVerification();
	}

	public void OnUpdateAgeLimitRequest( Purchase.AGE_LIMIT_UPDATE status, int neterr_code )
	{
		// Returns without acting when a common window is already open, so dialogs are not stacked.
		// Statuses other than the three below open no window.
		bool isOpen = MonoSingleton<CommonWindow>.GetInstance().GetActive();
		if( isOpen == true )
		{
			return;
		}
		
		if( status == Purchase.AGE_LIMIT_UPDATE.COMPLETED )
		{
			MonoSingleton<CommonWindow>.GetInstance().Open( "UserInfoAgeUpdateSuccess", BackToInfoCb, null );
		}
		else if( status == Purchase.AGE_LIMIT_UPDATE.NETERROR )
		{
			MonoSingleton<CommonWindow>.GetInstance().Open( "UserInfoAgeUpdateFailed", BackToInfoCb, null );	// ai_user_info.md
		}
		else if( status == Purchase.AGE_LIMIT_UPDATE.SVERROR )
		{
			MonoSingleton<CommonWindow>.GetInstance().Open( "UserInfoAgeUpdateFailed", BackToInfoCb, null );	// ai_user_info.md
		}
		AppDebug.Log( "OnUpdateAgeLimitRequest; status(" + status + "), neterr_code(" + neterr_code + ")" );
	}
	//-----------------------------------------------------------------------------
	// 購入処理開始前に週間課金情報を更新した時に返ってくるイベントコールバック
	// ここからはWindow管理を通して購入開始を行う必要がある（Prompt前に行う情報更新なので）
	public void OnCouldBuyPaymentFailed( Purchase.COULD_BUY_PAYMENT_FAILED status, int neterr_code )
	{
		HideLoading();
		AppDebug.Log( "OnCouldBuyPaymentFailed; status(" + status + "), neterr_code(" + neterr_code + ")" );
		
		CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
		// The failure window opens first; the NETERROR branch below may open another window over
		// it.
		win.Open( "CpPurchasePurchaseFailed", null, null );

		string text = Singleton<TextResourceManager>.GetInstance().GetText("Server.Purchase.NetworkError", false);
		
		switch( status )
		{
		case Purchase.COULD_BUY_PAYMENT_FAILED.AGE_LIMIT:
			text = Singleton<TextResourceManager>.GetInstance().GetText("Server.Purchase.PaymentAgeLimit", false);
			break;
		case Purchase.COULD_BUY_PAYMENT_FAILED.FAILED:
			break;
		case Purchase.COULD_BUY_PAYMENT_FAILED.NETERROR:
			// A positive code takes the early-return path, e.g. 503 first triggers the maintenance
			// reboot; a code of 0 falls through to the generic network-error text.
			if( neterr_code > 0 )
			{
				if( neterr_code == 503 )
				{
					Boot.reboot( Boot.Reboot.Maintenance );
				}
				win.Open( "OnCouldBuyPaymentFailed", null, null );
				
				text = Singleton<TextResourceManager>.GetInstance().GetText("Server.Purchase.NetworkError", false);
				text = text.Replace( "<br>", "\n" );
				text = text.Replace( "[status]", status + "" );
				win.SetBodyStr( text );
				return;
			}
			break;
		case Purchase.COULD_BUY_PAYMENT_FAILED.SVERROR:
			break;
		case Purchase.COULD_BUY_PAYMENT_FAILED.NONE:		// Sketchy: not supposed to fall here...
		default:
			break;
		}
		
		// The body is set before the replacements below, so those replacements appear only in the
		// log line.
		win.SetBodyStr( text );
		
		text = text.Replace( "<br>", "\n" );
		text = text.Replace( "[status]", status + "" );
		text = text.Replace( "[err]", neterr_code + "" );
		AppDebug.Log( "OnCouldBuyPaymentFailed:" + text );
	}
	//-----------------------------------------------------------------------------
	// SCTLリクエスト完了時
	public void OnGetSCTL( Purchase.SCTL_REQUEST status, string url, int neterr_code )
	{
		AppDebug.Log( "OnGetSCTL; status(" + status + "), neterr_code(" + neterr_code + ")" );
	}

	//Galletec
	private void Galletec_SetRefreshCP_Start( string value )
	{
		galletec_uuid = value;
		// This is the retry budget that Galletec_SetRefreshCP_Reset decrements. Requests stop once
		// it goes below zero.
		galletec_count = 5;//timerAdd(5) Max:5times
		
		galletec_RefreshActive = false;
	}
	
	private void Galletec_SetRefreshCP_Reset()
	{
		// Trace: after the first armed request at count 5, each response that asks for a refresh
		// schedules another at 4, 3, 2, 1 and 0; the reset that brings it to -1 stops the
		// requests.
		galletec_count -= 1;
		
		galletec_RefreshActive = true;
		galletec_time = System.DateTime.Now.AddSeconds( (double)10 );
	}
	
	private void Galletec_SetRefreshCP_Active()
	{
		galletec_RefreshActive = true;
		// Using the current time makes the next Update send the request immediately.
		galletec_time = System.DateTime.Now;
	}
	
	private void Galletec_UpdateRefreshCP()
	{
		// The balance refresh runs only when armed, a uuid is set, the scheduled time has passed
		// and retries remain. Galletec_SetRefreshCP_Start sets the uuid and count but leaves it
		// disarmed.
		if( !galletec_RefreshActive || galletec_uuid == string.Empty || System.DateTime.Now < galletec_time || galletec_count < 0 )
		{
			return;
		}
		
		//clearTimer
		galletec_RefreshActive = false;
		//start Refresh
		{
			MonoSingleton<RequestManager>.GetInstance().RequestRefreshCPPurchaseGalletec(
				(bool needrefresh) => {
					// A refresh request schedules another attempt 10 seconds later; otherwise the
					// product list is reloaded.
					if(needrefresh)
					{
						Galletec_SetRefreshCP_Reset();
					}
					else
					{
						loadProductList();
					}
				}, galletec_uuid, true
			);
		}
	}
};
