using UnityEngine;

/// <summary>
/// Base of the character-creation pages (intro, gender, face, hair style, name). The model's scale
/// and turn are shared by all pages: a page's Show sets the targets and Step calls RotateResizeModel,
/// which eases the current size and rotation toward them by spdOffset of the remaining gap each call.
/// equipModelView and charaModelBase are the model view and the model root the pages work on; they
/// are set by whoever builds the pages and cleared by UnInitBaseCls.
/// </summary>
public abstract class SceneBase {
	public static EquipModelView equipModelView;
	public static Transform charaModelBase;
	public static float spdOffset = 0.1f;
	public static float tagSize = 1f;
	public static float currSize = 1f;
	public static Quaternion tagQuat = Quaternion.identity;
	public static Quaternion currQuat = Quaternion.identity;
	public static bool doScale = false;
	public static bool doRot = false;

	protected EquipModelView mEquipModelView { get { return equipModelView; } }
	protected Transform mCharaModelBase { get { return charaModelBase; } }
	protected float mTagSize { get { return tagSize; } set { tagSize = value; } }
	protected float mCurrSize { get { return currSize; } set { currSize = value; } }
	protected Quaternion mTagQuat { get { return tagQuat; } set { tagQuat = value; } }
	protected Quaternion mCurrQuat { get { return currQuat; } set { currQuat = value; } }
	protected bool mDoScale { get { return doScale; } set { doScale = value; } }
	protected bool mDoRot { get { return doRot; } set { doRot = value; } }

	public virtual void Show(FittingRoom.OrderSheet sheet) {
	}

	public virtual void Hide() {
	}

	public virtual void Step() {
	}

	public virtual void Uninit() {
	}

	public virtual bool IsVisible() {
		return false;
	}

	protected void RotateResizeModel() {
		if (doScale && equipModelView != null) {
			currSize += (tagSize - currSize) * spdOffset;
			equipModelView.SetScale(currSize);
		}
		if (doRot && charaModelBase != null) {
			currQuat = Quaternion.Slerp(currQuat, tagQuat, spdOffset);
			charaModelBase.localRotation = currQuat;
		}
	}

	public static void UnInitBaseCls() {
		equipModelView = null;
		charaModelBase = null;
	}
}
