/*
 * Drives the gacha screen's background and return button. Awake finds the button frame and the
 * background under this transform, wraps the frame in a SceneBackBtn that Update steps every
 * frame, and starts loading the gacha background image into the background texture. Showing or
 * dismissing the button through OpenBtnReturn and CloseBtnReturn also switches the keyboard and
 * gamepad colliders of the gacha top view on or off in step.
 */
using UnityEngine;

public class GachaBg : MenuBase
{
	private UISprite m_returnTitle;

	private UITexture m_bgTex;
	private TextureAssetCallBack m_cbTex;

	private SceneBackBtn			mBackBtn;

	// Use this for initialization
	void Awake ()
	{
		FindObj ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		mBackBtn.Step();
	}

	Transform	m_trHead;

	UISprite	m_gageExp;
	UISprite	m_gageStp;
	UILabel		m_strName;

	public bool backBtnActive{
		get{
			return mBackBtn.activeSelf;
		}
	}
	public void BkBtnDismiss(){
		mBackBtn.Dismiss();
	}
	public Collider collider{
		get{
			return mBackBtn.collider;
		}
	}

	/// <summary>
	/// 画像、ボタンの取得
	/// </summary>
	private void FindObj()
	{
		Transform trSceneBackBtn = base.transform.BrutalFind( "BtnReturnFrame" );
		mBackBtn = new SceneBackBtn( trSceneBackBtn );

		// ボタン
		Transform trBtnReturnTitle = trSceneBackBtn.BrutalFind( "BtnReturnTitle" );
		m_returnTitle = trBtnReturnTitle.GetSafeComponent<UISprite>();

		// 背景
		GameObject goBg = null;
		goBg = base.transform.BrutalFind( "Bg" ).gameObject;
		m_bgTex = goBg.GetSafeComponent<UITexture>();
		m_cbTex = new TextureAssetCallBack( ref m_bgTex, "Menu/menu_bg_gacha.jpg" );
	}

	public void OpenBtnReturn(){
		// mBackBtn is only set in Awake, so these null checks cover calls made before it runs.
		if( mBackBtn != null ){
			mBackBtn.Show();
			KeyboardGamepad.EnablingColliders( KeyboardGamepad.ViewIds.GACHA_TOP, true );
		}
	}
	public void CloseBtnReturn(){
		CloseBtnReturn( false );
	}
	public void CloseBtnReturn( bool immediate ){
		if( mBackBtn != null ){
			mBackBtn.Dismiss();
			KeyboardGamepad.EnablingColliders( KeyboardGamepad.ViewIds.GACHA_TOP, false );
		}
	}
	public bool GetIsReceivedAssets(){
		return true;
	}
	public void SetEnableReturnEff()
	{
	}
}
