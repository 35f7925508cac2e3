/*
 * Shows a panel that slides in with a position tween once server requests have finished and its
 * texture callbacks report ready. Update steps a small state machine from NO through REQUEST and
 * REQUEST_ASSETS to SHOW, running each step's entry work once on the frame the step changes,
 * tracked through m_stepHis. Touch callbacks set and clear mPauseLoop, and closing the friend
 * detail window clears it as well.
 */
using UnityEngine;

public class GachaGetter: Base 
{
	public GameObject m_prefab;
	public GameObject m_goList;

	public UITweener m_activeTweener;
	
	private TextureAssetCallBack[] m_texsCb;
	private UITexture[] m_texs;
	private GameObject[] m_getterObject;
	private static readonly float GETTER_CHANGE_TIME = 5.0f;
	private float m_GetterChangeTimer = GETTER_CHANGE_TIME;
	private int m_GetterChangeCount = 0;
	private bool mPauseLoop;

	private enum STEP
	{
		NO = 0,
		REQUEST,
		REQUEST_ASSETS,
		SHOW,
		
		MAX
	}
	
	private STEP m_step = STEP.NO;
	private STEP m_stepHis = STEP.NO;

	// Use this for initialization
	void Awake () 
	{
		m_goList.SetActive ( false );
		// m_activeTweener must be a TweenPosition, since the cast throws otherwise; the panel is
		// parked at the tween's start and the tweener disabled until SetGachaGetter plays it.
		TweenPosition twTrans = (TweenPosition)m_activeTweener;
		twTrans.delay = 0.2f;
		twTrans.transform.localPosition = twTrans.from;
		twTrans.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//---------------------------------------
		// ステップ変更時の初期化処理.
		//---------------------------------------
		if ( m_step != m_stepHis ) 
		{
			switch ( m_step ) 
			{
			case STEP.NO:
				break;
				
			case STEP.REQUEST:
				break;
				
			case STEP.REQUEST_ASSETS:
				InitGachaGetter ();
				RequestAssets ();
				break;
				
			case STEP.SHOW:
				SetGachaGetter ();
				break;
			}
			
			m_stepHis = m_step;
		}
		
		//---------------------------------------
		// ステップ進行管理.
		//---------------------------------------
		switch ( m_step ) 
		{
		case STEP.NO:
			m_step = STEP.REQUEST;
			break;
			
		case STEP.REQUEST:
			// 通信終了待ち
			if( !MonoSingleton<RequestManager>.GetInstance ().GetIsRequesting() )
			{
				m_step = STEP.REQUEST_ASSETS;
			}
			break;
			
		case STEP.REQUEST_ASSETS:
			//テクスチヤ全部の取得をまちます
			if ( m_texsCb != null && m_texsCb.Length > 0 && m_texsCb[0] != null && m_texsCb[0].IsReady  ) 
			{
				m_step = STEP.SHOW;
			}
			break;
			
		case STEP.SHOW:
			UpdateGachaGetter ();
			break;
		}
	}

	public void SetEnd()
	{
		// Play sets the reverse direction, ResetToBeginning rewinds to that direction's start, and
		// the second Play runs it from there, so the slide-out always starts from the fully shown
		// position.
		m_activeTweener.Play(false);
		m_activeTweener.ResetToBeginning();
		m_activeTweener.Play(false);
	}

	private void InitGachaGetter () 
	{
	}
	
	private void GachaGetterFrameTouchStart (GameObject go) 
	{
		mPauseLoop = true;
	}
	
	private void GachaGetterFrameTouchEnd (GameObject go) 
	{
		mPauseLoop = false;
	}
	
	private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
	{
		// The close callback resumes the loop paused by a touch; the limit-reached callback opens
		// the friend-request limit error window.
		MonoSingleton<CommonUserStatus>.GetInstance().SetData( playerDetail,
		                                                      CommonUserStatusCloseCb,
		                                                      null,
		                                                      null,
		                                                      null,
		                                                      LimitReachedBtnCb, 
		                                                      null, 
		                                                      null,
		                                                      null );
	}
	
	private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
	{
		mPauseLoop = false;
	}
	
	private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("FriendReqErrOver", null, null);
	}
	
	private void SetGachaGetter()
	{
		m_goList.SetActive ( true );
		//スタート管理
		m_GetterChangeCount = 0;
		m_getterObject[0].SetActive ( true );
		m_GetterChangeTimer = GETTER_CHANGE_TIME;	// 固定of５秒
		m_activeTweener.Play(true);
		m_activeTweener.ResetToBeginning();
		m_activeTweener.Play(true);
	}
	
	private void UpdateGachaGetter()
	{

	}
	
	private void RequestAssets()
	{
	}
	
	private bool GetIsReceivedAssets()
	{
		// Returns true for an empty array, and false as soon as one callback is not ready.
		foreach ( TextureAssetCallBack cb in m_texsCb )
		{
			if( !cb.IsReady )
				return false;
		}
		return true;
	}
}
