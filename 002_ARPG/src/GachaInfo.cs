/*
 * Rotates a set of info images, one per entry in the user's gachaInfo list, with cross-fading
 * tweens. After requests finish, InitGachaInfo creates a UITexture per entry and RequestAssets
 * starts one texture load per entry into that array, so the two must run in that order. SHOW
 * starts as soon as the first texture is ready, and UpdateGachaInfo then moves to the next image
 * each time the current view time runs out, switching only when that image has loaded.
 */
using UnityEngine;

public class GachaInfo: Base {

	public GameObject m_infoImagePrefab;
	public GameObject m_goList;

	public UITweener m_activeTweener;

	private TextureAssetCallBack[] m_infoTexsCb;
	private UITexture[] m_infoTexs;
	private float	m_InfoChangeTimer;
	private int 	m_InfoChangeCount;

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
		// The prefab is deactivated so every clone made from it starts hidden.
		m_infoImagePrefab.SetActive ( false );
		m_goList.SetActive ( false );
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
				InitGachaInfo ();
				RequestAssets ();
				break;
				
			case STEP.SHOW:
				SetGachaInfo ();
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
			if ( m_infoTexsCb != null && m_infoTexsCb.Length > 0 && m_infoTexsCb[ 0 ].IsReady  ) 
			{
				m_step = STEP.SHOW;
			}
			break;
			
		case STEP.SHOW:
			UpdateGachaInfo ();
			break;
		}
	}

	public void SetEnd()
	{
		m_activeTweener.Play(false);
		m_activeTweener.ResetToBeginning();
		m_activeTweener.Play(false);
	}

	private void InitGachaInfo () 
	{
		int infoCount = Singleton<UserStatus>.GetInstance().gachaInfo.Count;

		m_infoTexs = new UITexture[ infoCount ];
		
		for( int i = 0; i < infoCount; i++ )
		{
			GameObject infoImg = (GameObject)Object.Instantiate (m_infoImagePrefab);
			infoImg.transform.parent = m_goList.transform;
			infoImg.transform.localRotation = Quaternion.identity;
			// Every image sits at the same local position, so only the one made active and given
			// the higher depth is seen.
			infoImg.transform.localPosition = new Vector3(33.0f, -53.0f, 0.0f);
			infoImg.transform.localScale = Vector3.one;
			infoImg.name = "GachaInfoImage" + i.ToString();
		
			m_infoTexs[ i ] = infoImg.GetSafeComponent<UITexture>();
		}
	}

	private void SetGachaInfo()
	{
		m_goList.SetActive ( true );
		//スタート管理
		m_InfoChangeCount = 0;
		// SHOW is reached only when at least one entry exists, so index 0 is valid here.
		m_infoTexs[0].gameObject.SetActive ( true );
		// viewTime is scaled by 0.01 to give seconds; a viewTime of 500 gives 5 seconds.
		m_InfoChangeTimer = Singleton<UserStatus>.GetInstance().gachaInfo[ 0 ].viewTime*0.01f;
		m_activeTweener.Play(true);
		m_activeTweener.ResetToBeginning();
		m_activeTweener.Play(true);
	}

	private void UpdateGachaInfo()
	{
		m_InfoChangeTimer -= Time.deltaTime;

		if( m_InfoChangeTimer < 0.0f )
		{
			// The index wraps to 0 past the last entry: with 3 entries, after index 2 comes 0.
			// With one entry nextCount equals the current index and no switch ever happens.
			int nextCount = m_InfoChangeCount + 1;
			int infoCount = Singleton<UserStatus>.GetInstance().gachaInfo.Count;
			if( nextCount >= infoCount )
				nextCount = 0;
			// If the next image is not loaded yet, or is the one shown, the timer stays negative
			// and the switch is tried again every frame.
			if( nextCount != m_InfoChangeCount && m_infoTexsCb[ nextCount ].IsReady )
			{
				// The outgoing image drops to depth 2 and plays its tween backwards; a one-shot
				// onFinished delegate then calls SetActiveFalse on it.
				m_infoTexs[ m_InfoChangeCount ].depth = 2;
				UITweener tw = m_infoTexs[ m_InfoChangeCount ].gameObject.GetSafeComponent<UITweener>();
				tw.Play(false);
				tw.ResetToBeginning();
				tw.Play(false);

				EventDelegate ed = new EventDelegate();
				ed.Set ( m_infoTexs[ m_InfoChangeCount ].gameObject.GetSafeComponent<TweenerEvent>(), "SetActiveFalse" );
				EventDelegate.Add(tw.onFinished, ed, true);

				m_InfoChangeCount = nextCount;
				m_InfoChangeTimer = Singleton<UserStatus>.GetInstance().gachaInfo[ m_InfoChangeCount ].viewTime*0.01f;
				m_infoTexs[ m_InfoChangeCount ].gameObject.SetActive( true );

				// The incoming image gets depth 3 so it draws above the one fading out.
				m_infoTexs[ m_InfoChangeCount ].depth = 3;
				tw = m_infoTexs[ m_InfoChangeCount ].gameObject.GetSafeComponent<UITweener>();
				tw.Play(true);
				tw.ResetToBeginning();
				tw.Play(true);

			}
		}
	}
	
	private void RequestAssets()
	{
		int infoCount = Singleton<UserStatus>.GetInstance().gachaInfo.Count;
		
		m_infoTexsCb = new TextureAssetCallBack[ infoCount ];
		
		for( int i = 0; i < infoCount; i++ )
		{
			// The ref argument points at the array slot created in InitGachaInfo.
			m_infoTexsCb[ i ] = new TextureAssetCallBack( ref m_infoTexs[ i ],
		                                                     string.Empty,
		                                                     Singleton<UserStatus>.GetInstance().gachaInfo[ i ].infoImage,
		                                                     TexLoadedCb,
			                                                 false );
		}
	}
	
	/// <summary>
	/// Each image is hidden once its texture has loaded; SetGachaInfo and UpdateGachaInfo then show
	/// the images one at a time.
	/// </summary>
	private void TexLoadedCb( GameObject go )
	{
		go.SetActive( false );
	}
	
	private bool GetIsReceivedAssets()
	{
		// Returns true for an empty array, and false as soon as one callback is not ready.
		foreach ( TextureAssetCallBack cb in m_infoTexsCb )
		{
			if( !cb.IsReady )
				return false;
		}
		return true;
	}

}
