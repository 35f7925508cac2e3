using UnityEngine;

/// <summary>
/// Background and header of the map scene ("MapBg"): the area background ("Bg", loaded like
/// ResultBg's), the world title in the header ("Head/Title"), the return button
/// ("Head/ReturnPanel/BtnReturn") and the side buttons that switch the world type ("Side/BtnSingle",
/// "BtnMulti", "BtnSp", "BtnJoin"), each placed at the height the controller gives. SetBegin shows
/// the whole background, SetEnd hides it; isHidden tells when it is gone.
/// </summary>
public class MapBg : MenuBase {
	private UITexture mBg;
	private TextureAssetCallBack mBgCb;
	private UILabel mTitleLbl;
	private GameObject mReturnBtn;
	private GameObject mBoostBtnEff;
	private GameObject mReturnBtnEff;
	private Transform mBtnSingle, mBtnMulti, mBtnSp, mBtnJoin;

	void Awake() {
		mBg = transform.BrutalFind("Bg").GetComponent<UITexture>();
		mTitleLbl = transform.BrutalFind("Head/Title").GetComponent<UILabel>();
		mReturnBtn = transform.BrutalFind("Head/ReturnPanel/BtnReturn").gameObject;
		mReturnBtnEff = mReturnBtn.transform.BrutalFind("BtnReturnEff").gameObject;
		mBoostBtnEff = transform.BrutalFind("Left/BtnBoost/BtnBoostEff").gameObject;
		mBtnSingle = transform.BrutalFind("Side/BtnSingle");
		mBtnMulti = transform.BrutalFind("Side/BtnMulti");
		mBtnSp = transform.BrutalFind("Side/BtnSp");
		mBtnJoin = transform.BrutalFind("Side/BtnJoin");
	}

	public bool isHidden {
		get { return !gameObject.activeSelf; }
	}

	public void SetBegin() {
		gameObject.SetActive(true);
	}

	public void SetEnd() {
		gameObject.SetActive(false);
	}

	public void SetData() {
		if (Singleton<UserStatus>.GetInstance().playerState == null) {
			Dorbetor.Log.e("Data is not received. at " + name);
		}
	}

	public void SetWorldTitle(string title) {
		mTitleLbl.text = title;
	}

	/// <summary>Background of the area (Quest.Area.fileBg) of the given world.</summary>
	public void SetAreaBg(int worldId, int areaId) {
		var areas = Singleton<UserStatus>.GetInstance().playerAreas;
		if (areas == null || !areas.ContainsKey(worldId) || !areas[worldId].ContainsKey(areaId)) return;
		SetAreaBg(areas[worldId][areaId].fileBg);
	}

	public void SetAreaBg(string bgName) {
		if (mBg.mainTexture != null && mBg.mainTexture.name == bgName) return;
		if (mBgCb != null) mBgCb.stop = true;
		mBgCb = new TextureAssetCallBack(ref mBg, string.Empty, "Map/" + bgName + ".jpg", null, true);
	}

	public bool GetIsReceivedAssets() {
		return mBgCb == null || mBgCb.IsReady;
	}

	public void SetActiveBtnSingle(bool active, float y = 0f) { SetBtn(mBtnSingle, active, y); }
	public void SetActiveBtnMulti(bool active, float y = 0f) { SetBtn(mBtnMulti, active, y); }
	public void SetActiveBtnSp(bool active, float y = 0f) { SetBtn(mBtnSp, active, y); }
	public void SetActiveBtnJoin(bool active, float y = 0f) { SetBtn(mBtnJoin, active, y); }

	private void SetBtn(Transform btn, bool active, float y) {
		btn.gameObject.SetActive(active);
		if (active) {
			Vector3 p = btn.localPosition;
			p.y = y;
			btn.localPosition = p;
		}
	}

	public void OpenBtnReturn() {
		mReturnBtn.SetActive(true);
	}

	public void CloseBtnReturn() {
		mReturnBtn.SetActive(false);
	}

	/// <summary>Makes the return button flash to draw the eye to it.</summary>
	public void SetEnableBtnReturnEff() {
		mReturnBtnEff.SetActive(true);
	}

	public void SetEnableBtnBoostEff() {
		mBoostBtnEff.SetActive(true);
	}
}
