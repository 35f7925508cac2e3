/*
 * Drives the gacha scene: on wake it loads shared resources, wires the gacha menu, result view and
 * background together, and picks a path from the player's tutorial step. Update runs a mode
 * machine that polls RequestManager through boot, two data-request batches and either the normal
 * gacha screen or a scripted tutorial draw, then loads the Menu or Adventure scene. Callbacks and
 * polls write mNextMode, and mMode follows it on the next Update, where that mode's entry action
 * runs once. A fade widget started by ToGachaResult hides the swap from menu to result, and a
 * connection indicator follows loading and requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaController : MonoBehaviour
{
	//--------------------------
	// メンバ変数.
	//--------------------------
	private UIWidget mViewSwitchBlackoutWidget;
	public CustomEase.EaseVal mViewSwitchBlackoutAlphaEv;

	private GameObject	mGoConnect;
	private IndConnect	mIndConnect;
	private MenuGachaMain	mMenuGachaMain;
	private GachaResult		mGachaResult;

	public Action2DTutorial m_tutorialWindow;
	/// <summary>
	/// mMode starts at None, so the first Update always sees it differ from mNextMode and enters
	/// WaitBoot.
	/// </summary>
	private Mode mMode;
	private Mode mNextMode = Mode.WaitBoot;
	private bool mIsTut;
	/// <summary>
	/// Set once by SwitchScene and never cleared here; from then on SetDispConnect leaves the
	/// indicator alone, so it stays shown until the scene changes.
	/// </summary>
	private	bool	mSwitchingScene;
	private Transform mReturnBtnTran;

	public enum Mode
	{
		None = 0,		
		WaitBoot,			// 起動前
		Login,				// ログイン		
		RequestData,	// データリクエスト
		RequestData2,	// データリクエスト２
		ToHome,				// ホーム遷移中.
		Gacha,				// ガチャ.
		ReqGachaTutData,	// チュートリアルGacha:リクエスト


		GachaTutStep1,		// チュートリアルGacha:オルフェを動かす
		GachaTutStep2,		// チュートリアルGacha:抽選結果を出す
		GachaTutStep3,		// チュートリアルGacha:報酬の獲得
		GachaTutStep4,
		MAX,
	}

	/// <summary>
	/// 起動.
	/// </summary>
	void Awake()
	{
		MonoSingleton<CommonActor>.Destroy();
		ArpgExtensions.GamepadInputInit(false);

		Boot.Init();

		MonoSingleton<CommonWindow>.GetInstance().Load();

		// テキストリソース読込.
		Singleton<TextResourceManager>.GetInstance().Load();
		Singleton<LocalSaveData>.GetInstance().Load();

		Transform	txRoot = GameObject.Find( "UI Root (2D)/Camera" ).transform;
		Transform	goSystemPanel = txRoot.Find( "SystemPanel" );

		Transform 	goIndicator = Utility.FindChild( goSystemPanel, "Indicator" );
		mGoConnect = goIndicator.SafeFind( "IndConnect" ).gameObject;
		mIndConnect = mGoConnect.GetComponent<IndConnect>();
		mGoConnect.SetActive ( false );
		
		// GachaResult is initialised before MenuGachaMain.Init, so the menu already holds a
		// prepared result view when it initialises.
		mGachaResult = txRoot.BrutalFind( "MenuPanel/GachaResult", true ).GetSafeComponent<GachaResult>();
		mGachaResult.Init();

		Transform	goBg = txRoot.BrutalFind( "MenuPanel/GachaBg", true );
		Transform	goMenuGachaMain = txRoot.BrutalFind( "MenuPanel/MenuGachaMain", true );
		mMenuGachaMain = goMenuGachaMain.GetComponent<MenuGachaMain>();
		mMenuGachaMain.gachaResult = mGachaResult;
		mMenuGachaMain.gachaController = this;
		mMenuGachaMain.gachaBg = goBg.GetComponent<GachaBg>();
		mMenuGachaMain.Init();

		UserStatus user = Singleton<UserStatus>.GetInstance ();
		// mIsTut ends up true whenever player basic data is missing or the tutorial step is
		// anything but 2; in that case the background stays shown and Start binds the gamepad
		// select button.
		if (user.playerBasic != null && user.playerBasic.tutorialStep == 2) 
		{
			goBg.gameObject.SetActive (false);
			mIsTut = false;
		} 
		else 
		{
			goBg.gameObject.SetActive(true);
			mIsTut = true;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Transform	txRoot = GameObject.Find( "UI Root (2D)/Camera" ).transform;
		mViewSwitchBlackoutWidget = txRoot.BrutalFind( "SystemPanel/ViewSwitchBlackout", true ).GetComponent<UIWidget>();
		mViewSwitchBlackoutWidget.alpha = 0.0f;
		mViewSwitchBlackoutWidget.gameObject.SetActive(true);			// 画面切替は常時有効にしておく.
		// The ease starts at 0 to match the widget, so Update only moves the alpha after
		// ToGachaResult gives it a target.
		mViewSwitchBlackoutAlphaEv = new CustomEase.EaseVal(0.0f);

		mNextMode = Mode.WaitBoot;

		// Only with mIsTut set is the return button looked up and the select button routed to
		// SetReturnCode.
		if (mIsTut) 
		{
			mReturnBtnTran = mMenuGachaMain.gachaBg.transform.BrutalFind("BtnReturnFrame", true);
			var cb = new KeyboardGamepad.Event();
			cb.mSelectBtnCb = SetReturnCode;
			KeyboardGamepad.set(cb);
		}
	}

	//! Update.
	void Update()
	{
		// 画面切替を処理する.
		if ( mViewSwitchBlackoutAlphaEv.Step() ) {
			float	alpha = mViewSwitchBlackoutAlphaEv.Get();
			mViewSwitchBlackoutWidget.alpha = alpha;
			// At full black the menu is swapped for the result view while hidden, then the fade
			// reverses to 0 over 0.25, mirroring the 0.25 fade-in started by ToGachaResult.
			if ( alpha == 1.0f ) {
				mMenuGachaMain.HideForGachaResult();
				mGachaResult.Show(null);
				mViewSwitchBlackoutAlphaEv.To( 0.0f, 0.25f );
			}
		}
		//--------------------------------------
		// モード変更時の初期化.
		//--------------------------------------
		if ( mMode != mNextMode )
		{
			mMode = mNextMode;
			switch ( mMode )
			{
				case Mode.WaitBoot:
					break;
					
				case Mode.Login:
					// The login callback moves on to RequestData without looking at the response.
					MonoSingleton<RequestManager>.GetInstance().Login ( 
						delegate(ServerWebResponse res) { mNextMode = Mode.RequestData; }
					);
					break;
					
				case Mode.RequestData:
					SetRequest ();
					break;

				case Mode.RequestData2:
					SetRequest2 ();
					break;

				case Mode.ReqGachaTutData:
					MonoSingleton<RequestManager>.GetInstance().RequestActTutorial ();
					break;

				case Mode.ToHome:
					mMenuGachaMain.Deactivate();
					mMenuGachaMain.gachaBg.BkBtnDismiss ();		// タップに反応させないように.
					break;
					
				case Mode.Gacha:
					mMenuGachaMain.DelayActive ();
					//ガチャ画面表示演出完了
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_GACHA);
					break;

				case Mode.GachaTutStep1:
					{
						UserStatus user =  Singleton< UserStatus >.GetInstance();
						// Builds a local gacha result instead of asking the server: the reward is
						// the first stock card that is a weapon and whose id matches a slot of the
						// active equipment set.
						user.gachaResult = new GachaData.Result();

						user.gachaResult.message = "オルフェ大地に立つ!!";
						user.gachaResult.effect = 12;

						List<GameData.Reward> Rewards = new List<GameData.Reward>();
						GameData.Reward reward = new GameData.Reward ();
						reward.card = new List<CardData> ();

						// 現在のサブ装備取得.
						PlayerData.EquipSetSheet  equip = user.actorEquiped.sheet [user.actorEquiped.sid];
						
						for (int i = 0, max = equip.eq.Count; i < max; ++i) 
						{
							for (int j = 0, max2 = user.cardStock.Count; j < max2; ++j) 
							{
								CardData card = user.cardStock [j];
								if ( card.id == equip.eq [i] && card.type == CardData.TYPE.WEAPON ) 
								{
									reward.card.Add (card);
									reward.name = card.name;
									reward.stdId = card.stdId;
									reward.model1 = "swd001_a00";
									reward.tex1 = "swd001_a00_0";
									// Setting both loop indices to their bounds ends both loops
									// after the first match; if no weapon matches, the reward has
									// no card and no name.
									i =max; j =max2;
								}
							}
						}
						reward.type = 0;
						reward.num = 1;
						reward.isNew = true;
						reward.isInPresentBox = true;

						Rewards.Add (reward);
						user.gachaResult.getBox = Rewards;

						mGachaResult.Show(m_tutorialWindow);
					}
					break;
			}
		}

		//--------------------------------------
		// モードの更新処理.
		//--------------------------------------
		switch ( mMode )
		{
		case Mode.WaitBoot:
			// No request is issued until Boot reports it has finished.
			if ( Boot.isFinishedBoot() )
			{
				mNextMode = Mode.RequestData;
			}
			break;

		case Mode.Login:
			break;

		case Mode.RequestData:
			// Each request mode waits until RequestManager reports no request in progress, so
			// SetRequest2 only runs after the first batch is answered.
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				mNextMode = Mode.RequestData2;
			}
			break;

		case Mode.RequestData2:
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) 
			{
				//初回チュートリアル完了後はチュートリアル用ガチャにならないので
				if ( Singleton< UserStatus >.GetInstance().playerBasic.tutorialStep == 2 ) {
					// Step 2 goes to the tutorial data request and then GachaTutStep1; any other
					// step goes to the normal Gacha mode.
					mNextMode = Mode.ReqGachaTutData;
				} else {
					mNextMode = Mode.Gacha;
				}
			}
			break;

		case Mode.ReqGachaTutData:
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) 
			{
				mNextMode = Mode.GachaTutStep1;
			}
			break;

		case Mode.Gacha:
			// 通信待ち.		
			break;

		case Mode.ToHome:
				// SwitchScene is called every frame here but only acts once, guarded by
				// mSwitchingScene.
				SwitchScene ();
				//ホームへ遷移.
				if (( mMenuGachaMain.machineState == MonoBhvEx.MachineState.Deactivated || mMenuGachaMain.machineState == MonoBhvEx.MachineState.Inited )
					&& 
					( !mMenuGachaMain.gachaBg.backBtnActive ) )
				{
					// The scene is left only once the menu is deactivated or back at Inited and
					// the back button is no longer active.
					SetHomeBatch ();
					Singleton< UserStatus >.GetInstance().mPresentDatas = null;
					Dorbetor.Scene.LoadLevel( "Menu", false );				
				}
			break;

		// The tutorial steps follow the tutorial window: Step1 waits for it to close, Step2 for it
		// to open again, Step3 for it to close again.
		case Mode.GachaTutStep1:
			if( !m_tutorialWindow.isOpen )
				mNextMode = Mode.GachaTutStep2;
			break;
		case Mode.GachaTutStep2:
			if( m_tutorialWindow.isOpen )
				mNextMode = Mode.GachaTutStep3;
			break;
		case Mode.GachaTutStep3:
			if( !m_tutorialWindow.isOpen )
			{
				int tutStep = Singleton< UserStatus >.GetInstance().playerBasic.tutorialStep;

				if( tutStep == 2 )
				{
					// Step 3 is written to the server without a callback and the Adventure scene
					// is loaded at once; returning here skips SetDispConnect for this frame.
					MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null,3);
					AdvController.m_dungeonId	= 10101;
					AdvController.m_advType		= AdvData.TYPE.BEFORE_DUNGEON;
					Dorbetor.Scene.LoadLevel( "Adventure", false );		
					return;
				}
			}
			break;
		}

		SetDispConnect();
	}

	/// <summary>
	/// Starts the fade to black and lets the result view prepare; the swap itself happens in Update
	/// when the alpha reaches 1.
	/// </summary>
	public void ToGachaResult() {
		mViewSwitchBlackoutAlphaEv.To( 1.0f, 0.25f );
		mGachaResult.PrepareToShow();
	}

	private void SwitchScene()
	{
		if( mSwitchingScene == false )
		{
			mSwitchingScene = true;
			mGoConnect.SetActive ( true );
		}
	}

	private void SetDispConnect()
	{
		if( mSwitchingScene == true )
			return;
		// 表示更新.
		if( mGachaResult.isModelTexLoading == true )
		{
			if( mGoConnect.activeSelf == false ) {
				mIndConnect.enabled = false;
				mGoConnect.SetActive ( true );
			}
		}
		else if ( MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) 
		{
			if( mGoConnect.activeSelf == false ) {
				mIndConnect.enabled = true;
				mGoConnect.SetActive ( true );
			}
		}
		else
		{
			if ( mGoConnect.activeSelf ) {
				mGoConnect.SetActive ( false );
			}
		}
	}

	public void SetReturnCode()
	{
		// The gamepad select button only presses the return button while the banner list is
		// showing.
		if( mMenuGachaMain.step != MenuGachaMain.Step.BannerList )
			return;
		mReturnBtnTran.SendMessage ("OnClick");
	}

	public void SetReturn()
	{
		// From the lineup, return only closes the lineup and stays in the scene.
		if( mMenuGachaMain.step == MenuGachaMain.Step.GachaLineUp )
		{
			mMenuGachaMain.CloseLineUp();
			return;
		}

		if (mMenuGachaMain.step != MenuGachaMain.Step.BannerList)
			return;
	
		if (MonoSingleton<RequestManager>.GetInstance ().GetIsRequesting ())
			return;

		switch ( mMode )
		{
		case Mode.Gacha:
			// Leaving for home needs mode Gacha, the banner list, a fully activated menu and no
			// request in flight; gamepad input is then disabled until the next view.
			if( mMenuGachaMain.step == MenuGachaMain.Step.BannerList && mMenuGachaMain.machineState == MonoBhvEx.MachineState.Activated)
			{
				KeyboardGamepad.DisableTillNextView();
				SwitchScene ();
				mNextMode = Mode.ToHome;
			}
			break;
		}
	}

	private void SetRequest()
	{
		RequestManager req = MonoSingleton<RequestManager>.GetInstance();
		// Without master data the full set of startup data is requested; otherwise only player
		// basic, current actor and sequence tutorial data are refreshed.
		if ( !req.GetIsEnableMasterData() ) {
			req.RequestMasterData();
			req.RequestSeqTutorial();
			req.RequestPlayerBasic(false);
			req.RequestPlayerState(false, true);
			req.RequestPlayerActors(false, true);
			req.RequestCurrentActor(false, true);
			req.RequestTradeShopMenu();
			req.RequestActTutorial();
			req.RequestGetLookMissionState();
			req.RequestGetFlagsData();

		} else {
			req.RequestPlayerBasic(false);
			req.RequestCurrentActor(false, true);
			req.RequestSeqTutorial();
		}	
	}

	private void SetRequest2()
	{
		RequestManager req = MonoSingleton<RequestManager>.GetInstance();
		req.RequestCardStock(false);
		req.RequestItemStock(false);
		req.RequestGachaBanner();
	}

	private void SetHomeBatch()
	{
		// Sets the home badge flag true as soon as one banner paid with something other than CP or
		// FLORA is affordable; e.g. a banner costing 5 with 7 held sets it and returns. With no
		// banner list or no home badge data the flag is left as it was.
		List<GachaData.Banner> banners = mMenuGachaMain.gachaList;
		if (banners == null)
			return;
		if (Singleton< UserStatus >.GetInstance ().playerHomeBatch == null)
			return;
		
		Singleton< UserStatus >.GetInstance ().playerHomeBatch.isGacha = false;
		for (int i = 0; i < banners.Count; i++) 
		{
			if (banners [i].costStdID != StdId.CP && banners [i].costStdID != StdId.FLORA) 
			{
				int num = Singleton< UserStatus >.GetInstance ().StdIdNum (banners [i].costStdID);
				if (banners [i].costValue <= num) {
					Singleton< UserStatus >.GetInstance ().playerHomeBatch.isGacha = true;
					return;
				}
			}
		}
	}
}
