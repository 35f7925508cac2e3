using UnityEngine;

/// <summary>
/// Background and header of the friend scene ("FriendPanel/FriendBg"): background texture, header
/// ("Head") with the player's name and a badge shown while a group chat is open ("Head/Badge"), and
/// the return button ("BtnReturnFrame", sliding like the other scenes' return buttons, which sends
/// the friend controller back). isEnd is true once header and return button are gone.
/// </summary>
public class FriendBg : MenuBase {
	public FriendController frndCtrler;

	private SceneBackBtn mBackBtn;
	private GameObject mHead;
	private GameObject mBadge;
	private UILabel mNameLbl;
	private UITexture mBgTex;
	private TextureAssetCallBack mBgCb;

	public void Init() {
		Transform trBtn = transform.BrutalFind("BtnReturnFrame");
		mBackBtn = new SceneBackBtn(trBtn);
		EventListener.Get(trBtn.BrutalFind("ReturnBtn").gameObject).mOnClick = ReturnBtnClicked;
		mHead = transform.BrutalFind("Head").gameObject;
		mBadge = mHead.transform.BrutalFind("Badge").gameObject;
		mBadge.SetActive(false);
		mNameLbl = mHead.transform.BrutalFind("Name").GetComponent<UILabel>();
		mBgTex = transform.BrutalFind("Bg").GetComponent<UITexture>();
		mBgCb = new TextureAssetCallBack(ref mBgTex, string.Empty, "Menu/menu_bg_friend.jpg", null, true);
	}

	void Update() {
		if (mBackBtn != null) mBackBtn.Step();
	}

	private void ReturnBtnClicked(GameObject go) {
		frndCtrler.SetReturn();
	}

	public bool isEnd {
		get { return !mHead.activeSelf && !mBackBtn.activeSelf; }
	}

	public void SetData() {
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.playerActor == null) {
			Dorbetor.Log.e("Data is not received. at " + name);
			return;
		}
		mNameLbl.text = us.playerActor.name;
	}

	/// <summary>Shows the header (the group chat opens straight away).</summary>
	public void SetHeadStatus() {
		mHead.SetActive(true);
	}

	public void SetHeadBadge(bool show) {
		if (mBadge.activeSelf != show) mBadge.SetActive(show);
	}

	public void HideHeader() {
		mHead.SetActive(false);
	}

	public void OpenBtnReturn() {
		mBackBtn.Show();
	}

	public void CloseBtnReturn() {
		mBackBtn.Dismiss();
	}

	public bool GetIsReceivedAssets() {
		return mBgCb == null || mBgCb.IsReady;
	}
}
