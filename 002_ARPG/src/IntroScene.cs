using UnityEngine;

/// <summary>
/// First character-creation page: an introduction with one button that goes on to the gender page.
/// It also hands the model root and the model view it belongs to over to SceneBase, where all
/// pages turn and scale the model. It fades like the other pages and shows
/// the model at full height.
/// </summary>
internal class IntroScene : SceneBase {
	private UIWidget mWidget;
	private CustomEase.EaseVal mSceneAlphaEv;

	public IntroScene(Transform root, VoidDelegate clickEvent, Transform charaModelBase) {
		SceneBase.charaModelBase = charaModelBase;
		// The model root is CharaView/Camera3D/CharaModelHub; the model view sits on CharaView.
		SceneBase.equipModelView = charaModelBase.parent.parent.GetComponent<EquipModelView>();

		mWidget = root.GetComponent<UIWidget>();
		mWidget.alpha = 0f;
		mSceneAlphaEv = new CustomEase.EaseVal(0f);
		mWidget.gameObject.SetActive(false);

		EventListener.Get(root.BrutalFind("ConfirmBtn").gameObject).mOnClick = clickEvent;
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
		RotateResizeModel();
	}

	public override bool IsVisible() {
		return mWidget.gameObject.activeSelf;
	}
}
