using UnityEngine;

/// <summary>
/// Character-creation page for the gender: one option row ("Wrapper/Gender", Op0 = male, Op1 =
/// female) whose change calls the gender update, and a button that goes on to the face page. In
/// edit mode the row starts at the current actor's gender. It fades like the other pages and shows
/// the model at full height, facing forward.
/// </summary>
internal class GenderScene : SceneBase {
	private UIWidget mWidget;
	private CustomEase.EaseVal mSceneAlphaEv;
	private Option mGender;

	public GenderScene(Transform root, VoidDelegate clickEvent, UpdateDelegate updateGender) {
		mWidget = root.GetComponent<UIWidget>();
		mWidget.alpha = 0f;
		mSceneAlphaEv = new CustomEase.EaseVal(0f);
		mWidget.gameObject.SetActive(false);

		EventListener.Get(root.BrutalFind("ConfirmBtn").gameObject).mOnClick = clickEvent;

		int gender = 0;
		if (CharaCreationMain.isEditMode) {
			gender = Singleton<UserStatus>.GetInstance().playerActor.gender;
		}
		mGender = new Option(root.BrutalFind("Wrapper/Gender"), updateGender, gender);
	}

	public int GetGender() {
		return mGender.GetSelection();
	}

	public override void Uninit() {
		mGender.Uninit();
		mGender = null;
	}

	public override void Show(FittingRoom.OrderSheet sheet) {
		mWidget.gameObject.SetActive(true);
		mSceneAlphaEv.To(1f, 0.3f);

		mTagSize = 1f;
		mDoScale = true;
		mCurrSize = mEquipModelView.GetScale();
		mCurrQuat = mCharaModelBase.localRotation;
		mTagQuat = Quaternion.identity;
		mDoRot = true;
	}

	public override void Hide() {
		mSceneAlphaEv.To(0f, 0.3f);
	}

	public override void Step() {
		if (!mWidget.gameObject.activeSelf) return;

		if (mSceneAlphaEv.Step()) {
			float val = mSceneAlphaEv.Get();
			mWidget.alpha = val;
			if (val == 0f) mWidget.gameObject.SetActive(false);
		}
		mGender.Step();
		RotateResizeModel();
	}

	public override bool IsVisible() {
		return mWidget.gameObject.activeSelf;
	}
}
