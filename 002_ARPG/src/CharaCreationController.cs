using UnityEngine;

/// <summary>
/// Root controller of the CharaCreation scene, beside CharaCreationMain (the pages). Like
/// CharaSelectionController it boots what a standalone start needs, shows the connect indicator
/// while a request runs or while mShowLoading is set (CharaCreationMain sets it while the model is
/// rebuilt and once the blackout has started), and leaves the scene once the pages have faded out
/// behind the blackout and the request is done (the pages wait, inactive, for the face and hair
/// lists that it requests first): an edited character goes back to the menu, a new
/// one writes tutorial step 2 and goes on to the second introduction story.
/// </summary>
public class CharaCreationController : MonoBehaviour {
	private GameObject mGoConnect;
	private CharaCreationMain mCharaCreationMain;
	private GameObject mReturnBtn;
	private bool mSwitchingScene = false;

	/// <summary>
	/// Set from outside so the connect indicator stays up while a model loads.
	/// </summary>
	public bool mShowLoading = false;

	private void Awake() {
		GamepadInput.Start(null);
		Boot.Init();

		MonoSingleton<CommonWindow>.GetInstance().Load();
		Singleton<TextResourceManager>.GetInstance().Load();

		var root = GameObject.Find("UI Root (2D)/Camera").transform;
		var commonStuff = root.Find("SystemPanel");
		var indicator = Utility.FindChild(commonStuff.transform, "Indicator");
		mGoConnect = indicator.SafeFind("IndConnect").gameObject;
		mGoConnect.SetActive(false);
		mCharaCreationMain = root.BrutalFind("MenuPanel/CharaCreationMain").GetComponent<CharaCreationMain>();
		mCharaCreationMain.mCharacterController = this;
		// Only an edit, opened from the menu, has somewhere to go back to; a new character must be made.
		mReturnBtn = root.BrutalFind("MenuPanel/MenuBg/BtnReturnFrame").gameObject;
		mReturnBtn.SetActive(CharaCreationMain.isEditMode);
		KeyboardGamepad.set(new KeyboardGamepad.Event() { mSelectBtnCb = BtnReturnClicked });
		// A new player comes here from the first story without the player state: the creation's answer adds the new actor's
		// gear to the card stock, which reads the warehouse size from it.
		if (Singleton<UserStatus>.GetInstance().playerState == null) MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(false, true);
		// The pages read the face and hair lists as they wake, so they stay inactive until the lists are in.
		MonoSingleton<RequestManager>.GetInstance().RequestCharaPartsId(() => mCharaCreationMain.gameObject.SetActive(true));
	}

	/// <summary>
	/// The return button and the back key: an edit is left without saving where the pages allow it, through the same
	/// fade-out as a saved one, and Update then goes back to the menu.
	/// </summary>
	public void BtnReturnClicked() {
		if (!CharaCreationMain.isEditMode || mSwitchingScene || !mCharaCreationMain.gameObject.activeSelf || !mCharaCreationMain.canReturn) return;
		mReturnBtn.SetActive(false);
		mCharaCreationMain.HideCurrenView();
	}

	private void Update() {
		if (!mCharaCreationMain.gameObject.activeSelf) {
			SetDispConnect();
			return;
		}
		if (!mSwitchingScene && !mCharaCreationMain.IsVisible()
			&& !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
			&& !MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting()) {
			mSwitchingScene = true;
			mGoConnect.SetActive(true);
			if (CharaCreationMain.isEditMode) {
				Dorbetor.Scene.LoadLevel(SceneName.Menu.ToString(), false);
			} else {
				MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 2);
				AdvController.m_dungeonId = 0;
				AdvController.m_advType = AdvData.TYPE.INTRO2;
				Dorbetor.Scene.LoadLevel(SceneName.Adventure.ToString(), false);
			}
			return;
		}
		SetDispConnect();
	}

	private void SetDispConnect() {
		if (mSwitchingScene) return;

		bool show = mShowLoading || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting();
		if (mGoConnect.activeSelf != show) {
			mGoConnect.SetActive(show);
		}
	}
}
