/*
 * Drives a bulk asset-bundle download panel. OnActivate fades the panel in, reads the bundle list
 * from AssetbundleLoader2 and enters Checking, where Update scans a few entries per frame and
 * stops at Ready on the first missing bundle or Finished if none is missing. The start button
 * toggles Ready and Loading; while Loading, Update hands one missing bundle to the loader each
 * time it is idle. mCount is the shared index of the next entry for both scans and also drives the
 * gauge and label.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>一括ダウンロード制御クラス</summary>
public class BundleDownload : MonoBhvEx
{
	/// <summary>動作モード</summary>
	private enum Mode {
		Checking = 0, // ダウンロード済みチェック
		Ready, // 待機中：ダウンロードはされていない
		Loading, // DL中
		Finished, // DL完了
		Error, // エラー
	}

	// アニメーション用パラメーター
	private CustomEase.EaseVal mEv;

	// 参照
	private UIPanel mRootPnl;
	private UISprite mSprite;
	private UILabel mLabel;

	private GameObject mStartBtnGo;

	private Mode mMode = Mode.Ready;

	private List<EzfulAssetBundle.Data> mAllData;
	private int mCount;

	/// <summary>
	/// OnInitはゲーム起動後に一度だけ呼ばれる。
	/// 以降、他のデータから初期化してLateInitを呼び出して終了してもらう。
	/// </summary>
	protected override void OnInit() {
		gameObject.SetActive(false);
	}

	protected override void LateInit() {
		mEv = new CustomEase.EaseVal( 0.0f );

		mRootPnl = transform.GetComponent<UIPanel>();
		mSprite = mRootPnl.transform.Find( "gauge" ).GetComponent<UISprite>();
		mLabel = mRootPnl.transform.Find( "gauge/progressLabel" ).GetComponent<UILabel>();

		mStartBtnGo = transform.BrutalFind( "StartBtn", true ).gameObject;
		GameObject closeBtn = transform.BrutalFind( "CloseBtn", true ).gameObject;

		EventListener.Get( mStartBtnGo ).mOnClick = StartDownloadCb;
		EventListener.Get( closeBtn ).mOnClick = CloseWinCb;

		// Immediate deactivation leaves alpha 0, state Deactivated and the object inactive until
		// OnActivate.
		OnDeactivate( true );
	}// LateInit()

	// メニューを開いたときの処理をする
	protected override void OnActivate( bool immediate = false ) {
		Debug.Log("OnActivate; immediate(" + immediate + ")");
		if( immediate == true ){
			mMachineState = MachineState.Activated;
			mRootPnl.alpha = 1.0f;
			mEv.Init( 1.0f );
		} else {
			mMachineState = MachineState.Activating;
			mEv.To( 1.0f, 0.3f, null );
		}
		gameObject.SetActive( true );

		// The list is re-read on every opening and mCount restarts at 0, so checking always begins
		// at the first entry.
		mAllData = AssetbundleLoader2.getInstance().getAllData();
		mCount = 0;
		mMode = Mode.Checking;
		changeButton(-1);
	}// OnActivate()

	// メニューを閉じたときの処理
	protected override void OnDeactivate( bool immediate = false ) {
		Debug.Log("OnDeactivate; immediate(" + immediate + ")");
		if( immediate == true ){
			mMachineState = MachineState.Deactivated;
			mRootPnl.alpha = 0.0f;
			mEv.Init( 0.0f );
			gameObject.SetActive( false );
		} else {
			mMachineState = MachineState.Deactivating;
			mEv.To( 0.0f, 0.3f, null );
		}
	}// OnDeactivate()

	// 毎フレーム行う処理
	private void Update() {
		// 動作制御。
		if( mEv.Step() == true ){
			float aWork = mEv.Get();
			mRootPnl.alpha = aWork;
			// Exact 1 or 0 means the fade reached an end; 0 also hides the whole object.
			if( aWork == 1 ){
				mMachineState = MachineState.Activated;
			} else if( aWork == 0 ){
				mMachineState = MachineState.Deactivated;
				gameObject.SetActive( false );
			}
		}
		switch( mMode ){
		case Mode.Checking :
			// At most 10 entries per frame: with 25 bundles all present, Finished is reached on
			// the third frame.
			for( int i = 0; i < 10; ++i ) {
				// mCount is not advanced past a missing bundle, so Loading later starts from that
				// entry.
				if( !AssetbundleLoader2.getInstance().isDownloaded(mAllData[mCount]) ){
					mMode = Mode.Ready;
					changeButton(0);
					playSound(false);
					break;
				}
				if( ++mCount == mAllData.Count ){
					mMode = Mode.Finished;
					changeButton(2);
					playSound(true);
					break;
				}
			}
			break;
		case Mode.Ready : // 待機中
			break;
		case Mode.Loading : // DL中
			if( !AssetbundleLoader2.getInstance().isBusy() ){
				if( mCount == mAllData.Count ){
					Dorbetor.Log.d("Finish!!");
					mMode = Mode.Finished;
					changeButton(2);
					playSound(true);

					CommonWindow win = MonoSingleton<CommonWindow>.GetInstance();
					if( win.isReady ){
						win.Open("BundleDownload", delegate(){}, null);
						win.SetHeadStr("一括ダウンロード完了");
						win.SetBtn1Str("OK");
						win.SetBodyStr("一括ダウンロードが完了しました。");
					} else {
						// Mode returns to Ready with mCount still equal to the total, so the next
						// start press comes straight back to this branch.
						mMode = Mode.Ready;
					}
				} else {
					// Skips up to 10 present entries and starts at most one download per idle
					// frame; mCount++ moves past the queued entry.
					for( int i = 0; i < 10; ++i ) {
						if( !AssetbundleLoader2.getInstance().isDownloaded(mAllData[mCount]) ){
						    AssetbundleLoader2.getInstance().Download(mAllData[mCount++]);
							break;
						} else if( ++mCount == mAllData.Count ){
							break;
						}
					}
				}
			}
			break;
		case Mode.Finished : // 完了
			break;
		case Mode.Error : // エラー
			break;
		}
		// Example: 7 of 20 handled gives fillAmount 0.35 and label 35% (7/20); the percent uses
		// integer division, so 1 of 3 shows 33%.
		mSprite.fillAmount = (float)mCount / mAllData.Count;
		if( mMode == Mode.Checking ) {
			mLabel.text = "Checking...";
		} else {
			mLabel.text = (100 * mCount / mAllData.Count).ToString() + "% (" + mCount + "/" + mAllData.Count + ")";
		}
	}// Update()

	private void changeButton(int mode){
		if( mode == -1 ){
			mStartBtnGo.SetActive( false );
		} else {
			mStartBtnGo.SetActive( true );
			UIButton btn = mStartBtnGo.GetComponent<UIButton>();
			// 0 shows the start sprite, 1 the stop sprite, any other value (2 on completion) the
			// no-download sprite.
			string spName = ( mode == 0 ? "Btn_DLStart" :
							  mode == 1 ? "Btn_DLStop" : 
							  "Btn_NoDL" );
			btn.normalSprite = spName;
			btn.hoverSprite = spName;
			btn.pressedSprite = spName;
		}
	}

	private void playSound(bool dec){
		string name = dec ? "sys_touch01" : "sys_touch_no02";
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/" + name, 1,1);
	}

	private void StartDownloadCb(GameObject go){
		// Checking, Finished and Error ignore the press; pausing keeps mCount, so resuming
		// continues from the same entry.
		if( mMode == Mode.Ready ){
			Debug.Log("StartDownloadCb");
			mMode = Mode.Loading;
			changeButton(1);
			playSound(true);
		} else if( mMode == Mode.Loading ){
			mMode = Mode.Ready;
			changeButton(0);
			playSound(false);
		}
	}

    /** 閉じるボタン処理 */
    private void CloseWinCb( GameObject go ){
        if( mCloseWinCb != null ){
            mCloseWinCb();
        }
    }

	/// <summary>dynamicに読み込んだWin閉じますよって教える奴</summary>
	public RequestManager.RequestCb mCloseWinCb;
}
