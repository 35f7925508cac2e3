using UnityEngine;

/// <summary>
/// Background and header of the menu scene ("MenuPanel/MenuBg"): the background texture, the
/// header with the player's name, level, money and stamina ("Head"), and the return button
/// ("BtnReturnFrame", sliding in and out like the other scenes' return buttons). Its return button
/// sends the menu back home through the controller.
/// </summary>
public class MenuBg : MenuBase {
	public MenuController menuController;

	private SceneBackBtn mBackBtn;
	private GameObject mHead;
	private UILabel mNameLbl;
	private UILabel mLvLbl;
	private UILabel mMoneyLbl;
	private UILabel mStpLbl;
	private UITexture mBgTex;
	private TextureAssetCallBack mBgCb;

	public void Init() {
		Transform trBtn = transform.BrutalFind("BtnReturnFrame");
		mBackBtn = new SceneBackBtn(trBtn);
		EventListener.Get(trBtn.BrutalFind("ReturnBtn").gameObject).mOnClick = ReturnBtnClicked;
		mHead = transform.BrutalFind("Head").gameObject;
		mNameLbl = mHead.transform.BrutalFind("Name").GetComponent<UILabel>();
		mLvLbl = mHead.transform.BrutalFind("Lv").GetComponent<UILabel>();
		mMoneyLbl = mHead.transform.BrutalFind("Money").GetComponent<UILabel>();
		mStpLbl = mHead.transform.BrutalFind("Stp").GetComponent<UILabel>();
		mBgTex = transform.BrutalFind("Bg").GetComponent<UITexture>();
		mBgCb = new TextureAssetCallBack(ref mBgTex, string.Empty, "Menu/menu_bg_home.jpg", null, true);
	}

	public void Uninit() {
		if (mBgCb != null) mBgCb.stop = true;
		mBgCb = null;
		mBackBtn = null;
		menuController = null;
	}

	void Update() {
		if (mBackBtn != null) mBackBtn.Step();
	}

	private void ReturnBtnClicked(GameObject go) {
		if (menuController != null) menuController.SetReturn();
	}

	/// <summary>Writes the player's current values into the header.</summary>
	public void SetData() {
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.playerState == null || us.playerActor == null) {
			Dorbetor.Log.e("Data is not received. at " + name);
			return;
		}
		mNameLbl.text = us.playerActor.name;
		mLvLbl.text = us.playerState.level.ToString();
		mMoneyLbl.text = us.playerState.money.ToString();
		mStpLbl.text = us.playerState.stpVal + "/" + us.playerState.stpMax;
	}

	public void OpenHeader() {
		mHead.SetActive(true);
	}

	public void CloseHeader() {
		mHead.SetActive(false);
	}

	public void OpenBtnReturn(bool immediate) {
		mBackBtn.Show();
	}

	public void CloseBtnReturn() {
		mBackBtn.Dismiss();
	}

	public bool GetIsReceivedAssets() {
		return mBgCb == null || mBgCb.IsReady;
	}
}
