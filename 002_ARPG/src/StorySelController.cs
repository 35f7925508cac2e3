/*
 * State machine for the story selection scene. When mNextMode changes, Update runs one-time entry
 * work and then polls the current mode. It waits for a session key, then for requests to finish,
 * then shows StorySelMain, and finally loads the Menu or Adventure scene. StorySelMain reports
 * choices back through SetMode. The connect indicator shows while a scene change is pending or a
 * request is running.
 */
using UnityEngine;

public class StorySelController : MonoBehaviour {
	public enum Mode{
		None = 0,

		RequestKey,
		RequestData,
		Home,
		Story,
		ToStoryScene,

		MAX,
	};

	private GameObject			mGoConnect;
	private Mode				mMode;
	/// <summary>
	/// mMode starts at None, so the first Update always sees a change and enters RequestKey.
	/// </summary>
	private Mode				mNextMode = Mode.RequestKey;
	private GameObject			mBtnReturnObj;
	private StorySelMain		mStorySelMain;
	private Transform			mReturnBtnTran;

	private float 				mSwitchSceneDelay;

	void Awake(){
		GamepadInput.Start(null);
		
		Transform camera = GameObject.Find( "UI Root (2D)/Camera" ).transform;
		
		Boot.Init();
		MonoSingleton<CommonWindow>.GetInstance().Load();
		Singleton<TextResourceManager>.GetInstance().Load();
		
		Transform systemPanel	= camera.Find("SystemPanel").transform;
		Transform indicator		= Utility.FindChild( systemPanel, "Indicator" );

		mGoConnect 			= indicator.SafeFind( "IndConnect" ).gameObject;
		mGoConnect.SetActive( false );

		mBtnReturnObj		= camera.BrutalFind( "MenuPanel/StoryBg/BtnReturnWrapper", true ).gameObject;
		mStorySelMain		= camera.BrutalFind( "MenuPanel/StorySelMain", true ).GetComponent<StorySelMain>();
	}
	void Start () {
		mNextMode		= Mode.RequestKey;
		mReturnBtnTran	= mBtnReturnObj.transform;
		// The gamepad select button is routed to the return button as if it had been clicked.
		KeyboardGamepad.set( new KeyboardGamepad.Event(){ mSelectBtnCb=BackBtnCode });
	}
	void BackBtnCode(){
		mReturnBtnTran.SendMessage( "OnClick" );
	}
	void Update () {
		if( mMode != mNextMode ){
			mMode = mNextMode;
			switch( mMode ){
			case Mode.RequestKey:break;
			case Mode.RequestData:break;
			// Entering Home reverses the return-button tween, and the button deactivates itself
			// when the tween finishes; the Home poll below waits for that.
			case Mode.Home:
				{
					UITweener tweener = mBtnReturnObj.GetSafeComponent<UITweener>();
					tweener.delay = 0f;
					tweener.Play( false );

					EventDelegate finished = new EventDelegate();
					finished.Set( mBtnReturnObj.GetSafeComponent<TweenerEvent>(), "SetActiveFalse" );
					tweener.onFinished.Add( finished );
				}
				break;
			case Mode.Story:
				mStorySelMain.Show( SetMode );
				break;
			case Mode.ToStoryScene:
				// Adds a 0.3 s pause before the Adventure scene loads.
				mSwitchSceneDelay	= Time.time + 0.3f;
				break;
			}
		}
		switch( mMode ){
		case Mode.RequestKey:
			if( Singleton<UserStatus>.GetInstance().sKey!=null ){
				mNextMode = Mode.RequestData;
			}
			break;
		case Mode.RequestData:
			if( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ){
				mNextMode = Mode.Story;
			}
			break;
		case Mode.Story:
			break;
		case Mode.Home:
			// Menu loads only once the story panel has faded to 0 and the return button has
			// deactivated.
			if( mStorySelMain.isHidden && !mBtnReturnObj.activeSelf ){
				Singleton<UserStatus>.GetInstance().mPresentDatas = null;
				Dorbetor.Scene.LoadLevel("Menu", false);
			}
			break;
		case Mode.ToStoryScene:
			if( mSwitchSceneDelay<Time.time ){
				Dorbetor.Scene.LoadLevel("Adventure", false );
			}
			break;
		}
		SetDispConnect();
	}
	void SetActiveFalse(){
		mBtnReturnObj.SetActive(false);
	}
	
	void SetMode( Mode mode ){
		mNextMode = mode;
	}
	private void SetDispConnect(){
		// The indicator turns on as soon as a scene change is requested, and also while any
		// request is running.
		if( mNextMode == Mode.Home
		 || mNextMode == Mode.ToStoryScene
		 || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ){
			if( !mGoConnect.activeSelf ){
				mGoConnect.SetActive(true);
			}
		}else{
			if( mGoConnect.activeSelf ){
				mGoConnect.SetActive(false);
			}
		}
	}
	public void SetReturn(){
		mNextMode = Mode.Home;
	}
}
