/*
 * Runs the face step of character creation: a panel with face type, skin colour and eye colour
 * selectors that share the updateChara callback and report their chosen indices. Show activates
 * the panel, starts a 0.3 s fade to full alpha, seeds the inherited model scale and rotation
 * fields and pushes a gamepad event. Hide removes that event and fades out. Step must run every
 * frame to advance the fade, the selectors and RotateResizeModel.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

internal class FaceScene : SceneBase {
    private UIWidget           mWidget;
    private CustomEase.EaseVal mSceneAlphaEv;
    private Option             mFaceType;
    private Option             mSkinColor;
    private Option             mEyeColor;
    private OpGenderUpdater[]  mOpGenderUpdaters;
    private KeyboardGamepad.Event.PhyBtnDlg mClickEvtCode;

    public FaceScene(Transform root, VoidDelegate clickEvent, KeyboardGamepad.Event.PhyBtnDlg clickEvtCode,
      UpdateDelegate updateChara) {
        mClickEvtCode = clickEvtCode;
        mWidget = root.GetComponent<UIWidget>();

        mWidget.alpha = 0f;
        mSceneAlphaEv = new CustomEase.EaseVal(0f);
        mWidget.gameObject.SetActive(false);

        EventListener.Get(root.BrutalFind("ConfirmBtn").gameObject).mOnClick = clickEvent;

        // In edit mode the selectors start from the saved actor; otherwise each one starts at
        // index 0.
        if (CharaCreationMain.isEditMode) {
            int faceId = 0;

            PlayerData.Actor  actor      = Singleton<UserStatus>.GetInstance().playerActor;
            GameData.ActorParts actorParts = Singleton<UserStatus>.GetInstance().mActorParts;
            List<int>         faceRef;
            if (actor.gender == 0) {
                faceRef = actorParts.maleFace;
            } else {
                faceRef = actorParts.femaleFace;
            }

            // The face selector uses list positions, not stored face ids, so the actor's faceStyle
            // is looked up in the list for its gender. With maleFace {10, 12, 15} and faceStyle
            // 12, faceId becomes 1; if nothing matches, faceId stays 0.
            for (int i = 0, n = faceRef.Count; i < n; ++i) {
                if (faceRef[i] == actor.faceStyle) {
                    faceId = i;
                    break;
                }
            }


            mFaceType  = new Option(root.BrutalFind("Wrapper/FaceType"), updateChara, faceId);
            // Skin and eye colours are passed as stored, with no lookup, so the saved values serve
            // directly as selector indices.
            mSkinColor = new Option(root.BrutalFind("Wrapper/BodyColor"), updateChara, actor.skinColor);
            mEyeColor  = new Option(root.BrutalFind("Wrapper/EyeColor"), updateChara, actor.eyeColor);
        } else {
            mFaceType  = new Option(root.BrutalFind("Wrapper/FaceType"), updateChara, 0);
            mSkinColor = new Option(root.BrutalFind("Wrapper/BodyColor"), updateChara, 0);
            mEyeColor  = new Option(root.BrutalFind("Wrapper/EyeColor"), updateChara, 0);
        }

        // One updater per face option slot, Op0 to Op4. SetGender forwards the gender to each of
        // them.
        mOpGenderUpdaters = new OpGenderUpdater[] {
          new OpGenderUpdater(root.BrutalFind("Wrapper/FaceType/Op0")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/FaceType/Op1")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/FaceType/Op2")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/FaceType/Op3")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/FaceType/Op4")),
        };
    }

    /// <summary>
    /// After this the selector fields are null, so Step and the getters must not be called again.
    /// </summary>
    public override void Uninit() {
        mClickEvtCode = null;

        mFaceType.Uninit();
        mSkinColor.Uninit();
        mEyeColor.Uninit();

        mFaceType  = null;
        mSkinColor = null;
        mEyeColor  = null;
    }

    public int GetFaceType() {
        return mFaceType.GetSelection();
    }

    public int GetSkinColor() {
        return mSkinColor.GetSelection();
    }

    public int eyeColor {
        get {
            return mEyeColor.GetSelection();
        }
        set {
            mEyeColor.SetSelection(value);
        }
    }

    public int eyeColorMax {
        get {
            return mEyeColor.GetMaxSelection();
        }
    }

    public void SetGender(int gender) {
        for (int i = 0, e = mOpGenderUpdaters.Length; i < e; ++i) {
            mOpGenderUpdaters[i].SetGender(gender);
        }
    }

    public override void Show(FittingRoom.OrderSheet sheet) {
        mWidget.gameObject.SetActive(true);
        mSceneAlphaEv.To(1f, 0.3f);

        // The scale target is the view's maxScale and the rotation target is identity. The current
        // values are read from the model so the change starts from its present pose.
        mTagSize      = mEquipModelView.maxScale;
        mDoScale      = true;
        mCurrSize     = mEquipModelView.GetScale();
        mCurrQuat     = mCharaModelBase.localRotation;
        mTagQuat      = Quaternion.identity;
        mDoRot        = true;

        KeyboardGamepad.push(new KeyboardGamepad.Event() {mSelectBtnCb = mClickEvtCode});
    }

    public override void Hide() {
        // Removes every queued gamepad event holding this scene's confirm callback, undoing the
        // push made in Show.
        KeyboardGamepad.removeEventContainsCb(mClickEvtCode);
        mSceneAlphaEv.To(0f, 0.3f);
    }

    public override void Step() {
        // Hide leaves the panel active. It is deactivated below once the fade reaches 0, and only
        // then does IsVisible return false.
        if (!mWidget.gameObject.activeSelf) return;

        if (mSceneAlphaEv.Step()) {
            float val = mSceneAlphaEv.Get();
            mWidget.alpha = val;
            if (val == 0f) mWidget.gameObject.SetActive(false);
        }


        mFaceType.Step();
        mSkinColor.Step();
        mEyeColor.Step();

        RotateResizeModel();
    }

    public override bool IsVisible() {
        return mWidget.gameObject.activeSelf;
    }
}
