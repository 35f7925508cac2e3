/*
 * Opens the CP purchase page from anywhere through static state. StartPurchasingSomeCp finds the
 * CpPurchaseMain under the "Camera" object, shows it with EndPurchasingSomeCp as its completion
 * callback, and runs the caller's hide callback for the return button. When the page finishes, the
 * stored show callback runs once and is cleared. GetIsActPurchasing reports busy while that
 * callback or the return-button frame is held.
 */
using UnityEngine;

// CP課金本体
// call CpPurchase.StartPurchasingSomeCp() at anywhere
internal class CpPurchase
{
	private static RequestManager.RequestCb mReturnBtnShowCb;
	
	// 戻るボタン
	private static Transform mBtnReturnFrame = null;
	
	// CpPurchaseMainにCP課金のすべてが詰まっている　フォルダ：Page/CpPurchase/
	public static CpPurchaseMain gCpPurchaseMain = null;
	
	// CP課金を生成
	public static void StartPurchasingSomeCp( RequestManager.RequestCb returnBtnShowCb, RequestManager.RequestCb returnBtnHideCb )
	{
		// Init runs before the callback is stored; it returns without showing the page when no
		// CpPurchaseMain is found.
		Init();
		
		mReturnBtnShowCb = returnBtnShowCb;	// 戻るボタンの表示をするコールバック
		if( returnBtnHideCb != null )
		{
			returnBtnHideCb();				// 戻るボタンの表示を消すコールバック
		}
	}
	
	// 課金生成 Init system
	private static void Init()
	{
		// 生成されていなければ生成
		if( gCpPurchaseMain == null )
		{
			// The search includes inactive children and takes the first match; the result stays
			// cached until EndPurchasingSomeCp clears it.
			Transform camera = GameObject.Find("Camera").transform;
			
			// see this..
			gCpPurchaseMain  = camera.GetComponentsInChildren<CpPurchaseMain>( true )[0];
		}
		
		if( gCpPurchaseMain == null )
		{
			// resource is not setted.
			Dorbetor.Log.e( "prefab CpPurchase could't be found at Camera/xxxxPanel/CpPurchase" );
			return;
		}
		
		// The page invokes this callback after its fade-out completes.
		gCpPurchaseMain.Show( EndPurchasingSomeCp );		// 命令
	}
	
	// 課金終了処理　CpPurchaseMain.Hide()を待つ
	private static void EndPurchasingSomeCp()
	{
		if( gCpPurchaseMain != null )
		{
			gCpPurchaseMain = null;
		}
		
		if( mReturnBtnShowCb != null )
		{
			mReturnBtnShowCb();		// 戻るボタンの表示をするコールバック
			// Cleared after the call, so GetIsActPurchasing turns false and the callback runs once
			// per start.
			mReturnBtnShowCb = null;
		}
		
		TweenShow();
	}
	
	//-----------------------------------------------------------------------
	//聞かれたら答えるよ通知　ホントはメインページが戻るボタンを出すコールバック仕様　ので、そっちで呼ばれるうちはコレでいい
	//聞かれたら答えるよ　戻るボタン幕下げ
	private static void TweenHide()
	{
		if( mBtnReturnFrame != null )
		{
			var twPos = mBtnReturnFrame.GetSafeComponent<TweenPosition>();
			if( twPos != null )
			{
				twPos.PlayReverse();
			}
			else
			{
				var animation = mBtnReturnFrame.animation;
				if( animation != null )
				{
					animation.Play( "MenuHeadBtnReturnClose", PlayMode.StopAll );
				}
			}
		}
	}

	//戻るボタン幕上げ   
	private static void TweenShow()
	{
		if( mBtnReturnFrame != null )
		{
			var twPos = mBtnReturnFrame.GetSafeComponent<TweenPosition>();
			if( twPos != null )
			{
				twPos.PlayForward();
			}
			else
			{
				var animation = mBtnReturnFrame.animation;
				if( animation != null )
				{
					animation.Play( "MenuHeadBtnReturnOpen", PlayMode.StopAll );
				}
			}
			mBtnReturnFrame = null;
		}
	}
	
	//-----------------------------------------------------------------------
	public static bool GetIsActPurchasing()
	{
		// どちらも幕上げが完了するまで
		// 戻るボタンのフレームが皿に乗っているなら購入処理中
		if( mBtnReturnFrame != null )
		{
			return true;
		}
		
		// あるいは、購入処理終了コールバックが seaveしてあるなら購入処理中
		if( mReturnBtnShowCb != null )
		{
			// Held from StartPurchasingSomeCp until EndPurchasingSomeCp, so a pending callback
			// means the page is open.
			return true;
		}
		return false;
	}
};
