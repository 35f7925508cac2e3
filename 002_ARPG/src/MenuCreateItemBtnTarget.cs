/*
 * Drives a factory button that relabels and reskins itself according to whether the production
 * timer in playerFactories[m_type] has finished. Init caches the sprite, button, sound and title
 * label once, and Start and Update both call SetTitle. mComplete remembers the last state applied,
 * so the visuals are rewritten only when the timer state differs from it. Switching to the
 * finished look also waits for factoryCreate.isFairyAnimEnd.
 */
using UnityEngine;

//-----------------------------------------
//製作ボタンスクリプト
//-----------------------------------------
public class MenuCreateItemBtnTarget : MenuBase
{
	// ---[[variable]]--- //

	int m_id;
	MenuFactoryCreate m_factoryCreate;

	// タイトル
	UILabel m_title;

	/// <summary>
	/// 製作が終了しているか
	/// </summary>
	bool mComplete = false;

	UISprite mBtnDecideSprite = null;
	UIButton mBtnDecideBtn = null;
	UIPlaySound mBtnDecideSound;

	bool mInited = false;

	/// <summary>
	/// 100 is the starting value; SetTitle does nothing until the type setter stores another value,
	/// which then indexes playerFactories.
	/// </summary>
	int m_type = 100;

	public int type
	{
		set { m_type = value; }
	}

	public MenuFactoryCreate factoryCreate
	{
		set { m_factoryCreate = value; }
	}

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Awake calls this too, so the flag keeps a later external call from repeating the
		// component lookups.
		if( mInited )	{	return;	}
		mInited = true;
		mBtnDecideSprite = gameObject.GetSafeComponent<UISprite>();
		mBtnDecideBtn	= gameObject.GetSafeComponent<UIButton>();
		mBtnDecideSound	= gameObject.GetSafeComponent<UIPlaySound>();
		
		// 初期化
		m_title = transform.Find("BtnTitle").GetSafeComponent<UILabel>();
	}
	
	// ---[[System function]]--- //
	private void Start()
	{
		SetTitle();
	}

	private void Update()
	{
		SetTitle();
	}

	// ---[[functor]]--- //

	public int id
	{
		set {m_id = value;}
		get { return m_id; }
	}

	/// <summary>
	/// ボタンに表示するタイトルの文字列を設定する
	/// </summary>
	void SetTitle()
	{
		if( m_type == 100 ) { return; }
		string timeStr;
		var end = Utility.GetRemainTime( Singleton<UserStatus>.GetInstance().playerFactories[m_type].createEndTime, out timeStr );

		if( end != mComplete )
		{
			AudioClipQueue queue = new AudioClipQueue();
			if( end )
			{
				// If the animation has not ended, mComplete stays false, so end still differs next
				// frame and this check repeats until the flag turns true; m_factoryCreate must be
				// set by the time the timer ends.
				if( m_factoryCreate.isFairyAnimEnd )
				{
					mComplete = end;
					m_title.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuFactoryMainReceiveBtnLabel", true );
					var sprName = "MenuCmnBtnS";
					mBtnDecideSprite.spriteName = sprName;
					mBtnDecideBtn.normalSprite = sprName;
					mBtnDecideSound.audioClip = queue.Get( SoundSetting.SysTouchYes );

					// コライダを有効にする
					KeyboardGamepad.EnablingColliders( true, float.MaxValue );
				}
			}
			else
			{
				mComplete = end;
				m_title.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuFactoryMainCancelBtnLabel", true );
				var sprName = "MenuCmnBtnSRed";
				mBtnDecideSprite.spriteName = sprName;
				mBtnDecideBtn.normalSprite = sprName;
				mBtnDecideSound.audioClip = queue.Get( SoundSetting.SysTouchNo );

				// コライダを有効にする
				KeyboardGamepad.EnablingColliders( true, float.MaxValue );
			}
		}
	}
}
