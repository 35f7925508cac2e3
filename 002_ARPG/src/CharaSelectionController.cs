/*
 * Runs the character selection start-up as a mode machine in Update. Each new mode runs its entry
 * action once, such as firing requests, showing the selection panel or loading "Menu". The mode
 * then waits until RequestManager is idle or the panel is hidden before moving on. A connection
 * indicator is shown whenever loading is flagged or any request is pending.
 */
using UnityEngine;

public class CharaSelectionController : MonoBehaviour
{
	public enum Mode
	{
		None,
		RequestKey,
		RequestData,
		RequestData2,
		CharacterSelection,
		Home,
		
		MAX
	}
	
	private GameObject mGoConnect;
	/// <summary>
	/// mMode starts at None, so the first Update sees a difference and enters RequestKey.
	/// </summary>
	private Mode mNextMode = Mode.RequestKey;
	private Mode mMode;
	private GameObject mCharacterSelMainGo;
	private CharaSelectionMain mCharacterSelMain;
	
	////////////////////////////////////////////////
	// 制御

	private GameObject mReturnBtn;
	private bool mSwitchingScene = false;
	public bool mShowLoading = false;
	////////////////////////////////////////////////
	// 実装
	
	private void Awake()
	{
		GamepadInput.Start(null);
		Boot.Init();
		
		MonoSingleton<CommonWindow>.GetInstance().Load();
		Singleton<TextResourceManager>.GetInstance().Load();
			
		var root = GameObject.Find("UI Root (2D)/Camera").transform;
		var commonStuff = root.Find("SystemPanel");
		var indicator = Utility.FindChild(commonStuff.transform, "Indicator");
		mGoConnect = indicator.SafeFind("IndConnect").gameObject;
		mGoConnect.SetActive(false);
		mCharacterSelMainGo = root.BrutalFind("MenuPanel/CharaSelectionMain").gameObject;
		mCharacterSelMain = mCharacterSelMainGo.GetComponent<CharaSelectionMain>();
		mCharacterSelMain.mCharaSelController = this;
 		mCharacterSelMainGo.SetActive(true);
		
		mReturnBtn = root.BrutalFind("MenuPanel/MenuBg/BtnReturnFrame").gameObject;
		// The return button is parked at its tween's start position and kept hidden until player
		// data has loaded.
		mReturnBtn.transform.localPosition = mReturnBtn.GetComponent<TweenPosition>().from;
		mReturnBtn.SetActive(false);
		
		var equipBg = root.BrutalFind("MenuPanel/MenuBg/Bg").GetComponent<UITexture>();
		// Loads the menu background into the texture through the callback object.
		new TextureAssetCallBack(ref equipBg, string.Empty, "Menu/menu_bg_equip.jpg", null);
		
		mNextMode = Mode.RequestKey;
	}
	
	public void BtnReturnClicked()
	{
		HideAwayReturnBtn();
		mCharacterSelMain.RequestActorSelCb();
	}
	
	/// <summary>
	/// Playing the tween in reverse moves the button back to its start position with no delay.
	/// </summary>
	public void HideAwayReturnBtn()
	{
		var tween = mReturnBtn.GetComponent<TweenPosition>();
		tween.delay = 0f;
		tween.PlayReverse();
	}
	
	private void Update()
	{
		// ----------------------------------
		// Mode変更
		// ----------------------------------
		if (mMode != mNextMode)
		{
			mMode = mNextMode;
			switch (mMode)
			{
				case Mode.RequestKey:
					break;
				case Mode.RequestData:
					MonoSingleton<RequestManager>.GetInstance().RequestPlayerBasic(false, true);
					MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(false, true);
					break;
				case Mode.RequestData2:
					MonoSingleton<RequestManager>.GetInstance().RequestItemStock(false, true);
					MonoSingleton<RequestManager>.GetInstance().RequestPlayerActors(false, true);
					break;
				case Mode.CharacterSelection:
					mCharacterSelMain.Show();
					break;
				case Mode.Home:
					Dorbetor.Scene.LoadLevel("Menu");
					break;
			}
		}
		
		// 状態
		switch (mMode)
		{
			// Waits until no request is in flight and the user's sKey is set.
			case Mode.RequestKey:
				if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false
					&& Singleton<UserStatus>.GetInstance().sKey != null)
				{
					mNextMode = Mode.RequestData;
				}
				break;
			// Each data mode waits until both of its requests have finished before moving on.
			case Mode.RequestData:
				if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
				{
					mNextMode = Mode.RequestData2;
				}
				break;
			case Mode.RequestData2:
				if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
				{
					mReturnBtn.SetActive(true);
					mNextMode = Mode.CharacterSelection;
				}
				break;
			// The selection panel reporting itself hidden ends selection and loads "Menu" on the
			// next frame.
			case Mode.CharacterSelection:
				if (mCharacterSelMain.IsVisible() == false)
				{
					mNextMode = Mode.Home;
				}
				break;
		}
		
		SetDispConnect();
	}
	
	/// <summary>
	/// Once latched, SetDispConnect stops toggling, so the indicator stays on.
	/// </summary>
	private void SwitchScene()
	{
		if (mSwitchingScene == false)
		{
			mSwitchingScene = true;
			
			mGoConnect.SetActive(true);
		}
	}
	
	private void SetDispConnect()
	{
		if (mSwitchingScene == true)
		{
			return ;
		}
		
		// The loading flag or either kind of pending request keeps the indicator on; SetActive is
		// only called when the state changes.
		if (mShowLoading || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
		{
			if (mGoConnect.activeSelf == false)
			{
				mGoConnect.SetActive(true);
			}
		}
		else
		{
			if (mGoConnect.activeSelf == true)
			{
				mGoConnect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Jumps to Home from any mode; the next Update runs its entry and loads "Menu".
	/// </summary>
	public void SetReturn()
	{
		mNextMode = Mode.Home;
	}
}
