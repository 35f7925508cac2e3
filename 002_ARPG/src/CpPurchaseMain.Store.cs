using UnityEngine;
using System.Collections.Generic;

// CP課金本体　store: page setup, product list and the buy button
public partial class CpPurchaseMain
{
	// 購入中 (store or server still answering)
	private bool mIsBuying = false;

	// 購入処理開始前の準備: parts are looked up on the first Show; every Show then starts the page afresh
	private void Init()
	{
		if( mSceneAlphaEv == null )
		{
			mBtnReturnFrame = transform.BrutalFind( "BtnReturnFrame", true );
			EventListener.Get( mBtnReturnFrame.gameObject ).mOnClick = ReturnBtnClicked;
			mOthersPanel = transform.BrutalFind( "Others", true ).GetComponent<UIPanel>();
			if( mScrollerPanel == null )
			{
				mScrollerPanel = mScrollView.GetComponent<UIPanel>();
			}
			mTradingActPanel = transform.BrutalFind( "TradingAct", true ).GetComponent<UIPanel>();
			EventListener.Get( transform.BrutalFind( "TradingActBtn", true ).gameObject ).mOnClick = TradingActBtnClicked;
			EventListener.Get( mTradingActPanel.transform.BrutalFind( "CloseBtn", true ).gameObject ).mOnClick = TradingActCloseBtnClicked;
			mItemList = new ItemList( mScrollView.transform );
			mFairySummoner = new MenuUserInfo.FairySummoner( transform.BrutalFind( "MenuFairy", true ) );
			mCurrCpLbl = transform.BrutalFind( "CurrCp/Lbl", true ).GetComponent<UILabel>();
			mCurrCpEffClr = mCurrCpLbl.effectColor;
			mSceneAlphaEv = new CustomEase.EaseVal( 0.0f );
			mTradingActEv = new CustomEase.EaseVal( 0.0f );
		}
		GenLoading();
		mIsBuying = false;

		mTradingActPanel.alpha = 0.0f;
		mTradingActPanel.gameObject.SetActive( false );
		mOthersPanel.alpha = mScrollerPanel.alpha = 0.0f;
		UpdateCp();

		gameObject.SetActive( true );
		mSceneAlphaEv.To( 1.0f, 0.3f );
		m_fairyStep = FAIRY_STEP.REQUEST;
	}

	// 現在のCP表示
	private void UpdateCp()
	{
		PlayerData.State state = Singleton<UserStatus>.GetInstance().playerState;
		mBeforeCP = ( state != null ) ? state.cp.ToString() : string.Empty;
		mCurrCpLbl.text = mBeforeCP;
	}

	// 商品リスト取得: the server's product list, with the store's name and price for each (pInfo)
	private void loadProductList()
	{
		mIsProductLoadEnd = false;
		mItemList.UnsetList();
		// 販売サービスへ登録し直す (Hide removes it)
		CpPurchaseService.dest( mPurchaseID );
		mPurchaseID = CpPurchaseService.init( this );
		MonoSingleton<RequestManager>.GetInstance().RequestCpProductionList( delegate( SSvCpProduct[] list ) {
			if( list == null )
			{
				list = new SSvCpProduct[0];
			}
			string[] ids = new string[list.Length];
			for( int i = 0; i < list.Length; i++ )
			{
				ids[i] = list[i].product_id;
			}
			if( InAppPurchaseControl.instance == null )
			{
				gameObject.AddComponent<InAppPurchaseControl>();
			}
			InAppPurchaseControl.instance.RequestProductList( ids, delegate( List<InAppPurchaseControl.ProductInfo> products ) {
				pInfo = products;
				mItemList.UnsetList();
				for( int i = 0; i < list.Length; i++ )
				{
					mItemList.AddItem( i, i, list[i], ShowBuyLoading, this );
				}
				mScrollView.ResetPosition();
				UpdateCp();
				mIsProductLoadEnd = true;
			} );
		}, Boot.GetPlatformID(), 0 );
	}

	// 購入できる状態か: registered with the purchase service, no purchase under way, no request pending
	private bool isPurchaseReady()
	{
		return mPurchaseID != 0 && !mIsBuying && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting();
	}

	partial class ItemList
	{
		partial class Item
		{
			// 購入ボタン: the purchase plug-in checks the buyer first, then the server opens the purchase and the store
			// takes the payment; CP is only ever what the server reports afterwards (Galletec refresh).
			private void PurchaseBtnClicked( GameObject go )
			{
				if( isClick || !mCpPurchaseMain.isPurchaseReady() )
				{
					return;
				}
				// 購入できるか: the plug-in's answers come back through CpPurchaseService to the page (OnFindAgeLimitRequest asks
				// for the age first; OnCouldBuyPaymentFailed refuses a purchase, e.g. over a minor's limit)
				if( !Purchase.couldBuyPayment( mProductData.price ) )
				{
					return;
				}
				callNum++;
				mShowLoadingCb();
				CpPurchaseMain main = mCpPurchaseMain;
				MonoSingleton<RequestManager>.GetInstance().RequestStartIapPurchaseGalletec( delegate( string uuid ) {
					isClick = true;
					main.mIsBuying = true;
					main.Galletec_SetRefreshCP_Start( uuid );
					main._info = new InAppPurchase.ProductInfo { productId = mProductData.product_id, title = mProductData.item_name };
					InAppPurchase.BuyProduct( mProductData.product_id, delegate( InAppPurchase.ProductInfo product, bool purchased, string transactionId, string receipt, string error ) {
						isClick = false;
						main.mIsBuying = false;
						if( purchased )
						{
							main.Galletec_SetRefreshCP_Active();
						}
						else
						{
							falseCount++;
							AppDebug.Log( "CpPurchase not purchased: " + product.productId + " " + error );
						}
					} );
				}, Boot.GetPlatformID(), 0, mProductData.product_id );
			}
		}
	}
}
