/*
 * Builds a repeating, snapping, auto-advancing banner carousel on the home menu from the banner
 * list in UserStatus.playerHomePub. MenuHomeBanner does nothing until that data exists. After each
 * enable it filters the banners in DistributeBanner and wraps each one in a MyDataObj for
 * InfiniteScrollView. It shows the cursor container only when two or more banners remain, then
 * steps the scroll view every frame. InfiniteScrollView makes its views from the cursor prefab
 * through MyViewObj.Constructor. MyViewObj.SetData hands each banner and the MenuHomeMain
 * reference to the MenuHomeBannerCursor on that view, which loads the banner texture and forwards
 * a click to MenuHomeMain.ClickBanner.
 */
using System.Collections.Generic;
using UnityEngine;
using Galvitia;

public class MenuHomeBanner : Base {
public	GameObject		m_cursorPrefab;
public	MenuHomeMain	m_homeMain;
public	GameObject		m_goCursor;		// 入れ物

	private readonly float	CURSOR_SPAN = -380.0f;

public	Transform			m_trRoot;

	private UIScrollView	mSv;

	private List<GameData.HomeBanner> m_bannerList = new List<GameData.HomeBanner>();

	private STEP m_step = STEP.NO;
	private STEP m_stepHis;

	private InfiniteScrollView	mInfiniteSv;
	private bool				mChkVisibility;

	//********************************
	// 
	//********************************
	private enum STEP
	{
		NO = 0,
		CONNECT,
		DISP,
		MAX
	};

	//********************************
	// 
	//********************************
	private void Awake( ) {
		m_goCursor.SetActive( false );

		// DestroyImmediate removes the object within this call rather than at the end of the
		// frame, so it is already gone when the scroll view is configured below.
		DestroyImmediate( m_trRoot.BrutalFind( "RightDummy", true ).gameObject );

		mSv = m_trRoot.GetComponent<UIScrollView>();
		mSv.momentumAmount = 10f;		// その昔の値

		// The inspector value is replaced by this child of the root, and that child is the
		// template the scroll view clones for each view.
		m_cursorPrefab			= m_trRoot.BrutalFind( "MenuHomeBannerCursor", true ).gameObject;

		// Repeat mode, snapping and auto-advance are all switched on, with four extra view objects
		// and a bottom item margin of 15.
		InfiniteScrollView.Builder	builder = new InfiniteScrollView.Builder();
		builder.mScrollView				= mSv;
		builder.mItemMarginBotton		= 15.0f;
		builder.mPrefab					= m_cursorPrefab;
		builder.mConstructorCb			= MyViewObj.Constructor;
		builder.mNofExtraVos			= 4;
		builder.mRepeatMode				= true;
		builder.mSnap					= true;
		builder.mAutoNext				= true;
		mInfiniteSv	= new InfiniteScrollView( builder );
	}

	//********************************
	// 
	//********************************
	private void OnDestroy( ) {
		// Releases the scroll view built in Awake, which Awake must have created.
		mInfiniteSv.Uninit();
	}

	//********************************
	// 
	//********************************
	private void OnEnable( ) {
		// Resetting to NO makes Update rebuild the filtered list on every enable. m_stepHis keeps
		// its old value, so the CONNECT entry action runs again after the rebuild.
		m_step = STEP.NO;
	}

	//********************************
	// 
	//********************************
	private void Update( ) {
		// Until the public home data exists, the step machine is frozen and no banner work
		// happens.
		if ( Singleton<UserStatus>.GetInstance().playerHomePub == null ) {
			return;
		}
		if ( m_step != m_stepHis ) {
			switch( m_step ) {
			case STEP.NO:
				break;
			case STEP.CONNECT:
				SetData();
				break;
			case STEP.DISP:
				SetDisp();
				break;
			}
			m_stepHis = m_step;
		}

		switch( m_step ) {
		case STEP.NO:
			// Over later frames this runs as follows: NO filters the list and moves to CONNECT;
			// the next frame's entry branch calls SetData and the CONNECT case moves on to DISP;
			// the frame after that calls SetDisp and starts stepping the scroll view.
			DistributeBanner();
			m_step = STEP.CONNECT;
			break;
		case STEP.CONNECT:
			if ( IsReady() ) {
				m_step = STEP.DISP;
			}
			break;
		case STEP.DISP:
			OnDimensionsChanged();
			mInfiniteSv.Step();
			break;
		}
	}


	//********************************
	// 
	//********************************
	private void OnDragStarted() {
	}
	
	//********************************
	// 
	//********************************
	private void OnDragFinished() {
	}
	
	//********************************
	// 
	//********************************
	void OnMomentumMove() {
	}
	
	//********************************
	// 
	//********************************
	private void OnStoppedMoving() {
	}

	//********************************
	// 
	//********************************
	private void OnDimensionsChanged() {
		if ( mChkVisibility == false ) {
			return;
		}
	}
	
	//********************************
	// OnClippingMoved(UIPanel panel)
	//********************************
	private void OnClippingMoved(UIPanel panel) {
	}

	//********************************
	// 
	//********************************
	private void DistributeBanner( ) {
		m_bannerList.Clear();
		LineManagerApp lineManager = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		bool	connLine = false;
		// A null line manager counts as not logged in.
		if ( lineManager != null && lineManager.GetLoginState() == LineManager.LOGIN_STATE.LOGIN ) {
			// Lineログイン済み
			connLine = true;
		}
		List<GameData.HomeBanner>	srcList = Singleton<UserStatus>.GetInstance().playerHomePub.banner;
		long	now = Singleton<UserStatus>.GetInstance().playerBasic.now();
		for ( int i = 0; i < srcList.Count; i++ ) {
			// A banner is live when from <= now < to. For example, with from 100 and to 200, it
			// shows for now 100 through 199 and is dropped at 200.
			if ( srcList[i].from <= now && srcList[i].to > now ) {
				// LINE_INVITE and LINE_WEB banners are skipped unless the LINE login state is
				// LOGIN. All other actions pass whatever the login state.
				if ( connLine == false && ( srcList[i].action == GameData.BANNER_ACTION.LINE_INVITE || srcList[i].action == GameData.BANNER_ACTION.LINE_WEB ) ) {
					// LINE連携していない時Lineのみ表示しない
					continue;
				}
				m_bannerList.Add( srcList[i] );
			}
		}
	}

	//********************************
	// 
	//********************************
	private void SetData( ) {
		// An empty banner list produces an empty array, which is passed on as is.
		int	nofBn	= m_bannerList.Count;
		MyDataObj[]	ary = new MyDataObj[nofBn];
		for ( int i = 0; i < nofBn; i++ ) {
			ary[i]				= new MyDataObj();
			ary[i].mBanner		= m_bannerList[i];
			ary[i].mHomeMain	= m_homeMain;
		}
		mInfiniteSv.SetDataObjs( ary, 0, int.MaxValue );
		mInfiniteSv.Activate( false );
	}

	//********************************
	// 
	//********************************
	private void SetDisp( ) {
		// With zero or one banner, the cursor container stays hidden.
		m_goCursor.SetActive( m_bannerList.Count > 1 );
	}

	//********************************
	// ターゲットのDataがすべて取得できているか
	//********************************
	private bool IsReady( ) {
		// Because this returns true, CONNECT moves to DISP in the same frame that SetData runs.
		return true;
	}

	//============================================
	//============================================
	//============================================
	//********************************
	//
	//********************************
	class MyDataObj : IsvDataObj {
		public	GameData.HomeBanner	mBanner;
		public	MenuHomeMain		mHomeMain;

		public override void Uninit() {
		}
	}

	public class MyViewObj : IsvViewObj {
		private MenuHomeBannerCursor	mCursor;

		public MyViewObj( Transform tran, float x, float y ) : base( tran, x, y ) {
			mCursor = tran.GetComponent<MenuHomeBannerCursor>();
		}

		public override void Uninit() {
		}

		/// <summary>
		/// The cast needs the MyDataObj instances made in MenuHomeBanner.SetData. Any other
		/// IsvDataObj throws InvalidCastException here.
		/// </summary>
		public override void SetData( IsvDataObj dObj, bool selectedObjOnly = false ) {
			MyDataObj	data	= (MyDataObj)dObj;
			GameData.HomeBanner	banner	= data.mBanner;
			mCursor.Set( banner, data.mHomeMain );
		}

		/// <summary>
		/// Passed to the builder as mConstructorCb, so the scroll view creates every view through
		/// this method.
		/// </summary>
		public static IsvViewObj Constructor( Transform tran, float x, float y ) {
			return new MyViewObj( tran, x, y );
		}
	}
}

public class MenuHomeBannerCursor : Base {
public	UITexture		m_tex;

	private MenuHomeMain	m_homeMain;
	private AssetCallBackBase	m_cb;
	private GameData.HomeBanner	m_data;

	/// <summary>
	/// Returns false until Set has run; after that it reports the current texture callback's
	/// IsReady.
	/// </summary>
	public bool isReady {
		get {
			if ( m_cb == null ) {
				return false;
			}
			return m_cb.IsReady;
		}
	}

	//********************************
	// 
	//********************************
	public	Vector3	mPos;
	public	UIWidget	mWgt;
	public	bool		mVisible;

	//********************************
	// 
	//********************************
	public void Set( GameData.HomeBanner _data, MenuHomeMain _homeMain ) {
		m_homeMain = _homeMain;
		m_data = _data;
		
		// Each call replaces the earlier callback with a new texture load for this banner's file,
		// targeting m_tex by reference. A reused view therefore tracks only its latest banner.
		m_cb = new TextureAssetCallBack( ref m_tex, m_data.file );
	}

	//********************************
	// 
	//********************************
	public void OnClick( ) {
		// Needs Set to have run first, because both m_homeMain and m_data are assigned there.
		m_homeMain.ClickBanner( m_data.action, m_data.actionValue );
	}
}
