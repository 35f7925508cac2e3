/*
 * Drives the hair step of character creation: a fading panel with hair style and hair colour
 * selectors, whose selected indices are read back through the getters. Show activates the panel,
 * fades it in over 0.3 s, aims the model rotation by gender and pushes a gamepad event that Hide
 * later removes before fading out. Step must run every frame: it applies the fade, deactivates the
 * panel at alpha 0 and steps both selectors and RotateResizeModel.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

internal class HairStyleScene : SceneBase {
    private UIWidget           mWidget;
    private CustomEase.EaseVal mSceneAlphaEv;
    private Option             mHairStyle;
    private Option             mHairColor;
    private OpGenderUpdater[]  mOpGenderUpdaters;
    private KeyboardGamepad.Event.PhyBtnDlg mClickEvtCode;

    public HairStyleScene(Transform root, VoidDelegate clickEvent, KeyboardGamepad.Event.PhyBtnDlg clickEvtCode,
      UpdateDelegate updateChara) {
        mClickEvtCode = clickEvtCode;
        mWidget = root.GetComponent<UIWidget>();

        mWidget.alpha = 0f;
        mSceneAlphaEv = new CustomEase.EaseVal(0f);
        mWidget.gameObject.SetActive(false);

        EventListener.Get(root.BrutalFind("ConfirmBtn").gameObject).mOnClick = clickEvent;

        // Edit mode starts the selectors from the saved actor; creation mode starts both at index
        // 0.
        if (CharaCreationMain.isEditMode) {
            int hairStyle = 0;

            PlayerData.Actor  actor      = Singleton<UserStatus>.GetInstance().playerActor;
            GameData.ActorParts actorParts = Singleton<UserStatus>.GetInstance().mActorParts;

            List<int> hairRef;
            if (actor.gender == 0) {
                hairRef = actorParts.maleHair;
            } else {
                hairRef = actorParts.femaleHair;
            }


            // The style selector works with positions in the gender's hair list, so the saved
            // hairStyle id is searched for. If hairRef is {3, 7, 9} and hairStyle is 9, the
            // selector starts at 2; an id missing from the list leaves it at 0.
            for (int i = 0, n = hairRef.Count; i < n; ++i) {
                if (hairRef[i] == actor.hairStyle) {
                    hairStyle = i;
                    break;
                }
            }

            mHairStyle = new Option(root.BrutalFind("Wrapper/HairStyle"), updateChara, hairStyle);
            // Hair colour is used as a selector index exactly as stored.
            mHairColor = new Option(root.BrutalFind("Wrapper/HairColor"), updateChara, actor.hairColor);
        } else {
            mHairStyle = new Option(root.BrutalFind("Wrapper/HairStyle"), updateChara, 0);
            mHairColor = new Option(root.BrutalFind("Wrapper/HairColor"), updateChara, 0);
        }


        // Six hair option slots, Op0 to Op5, each switched by SetGender.
        mOpGenderUpdaters = new OpGenderUpdater[] {
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op0")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op1")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op2")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op3")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op4")),
          new OpGenderUpdater(root.BrutalFind("Wrapper/HairStyle/Op5")),
        };
    }

    public override void Uninit() {
        mHairStyle.Uninit();
        mHairColor.Uninit();

        mHairStyle = null;
        mHairColor = null;
    }

    public int GetHairStyle() {
        return mHairStyle.GetSelection();
    }

    public int GetHairColor() {
        return mHairColor.GetSelection();
    }

    public void SetGender(int gender) {
        for (int i = 0, e = mOpGenderUpdaters.Length; i < e; ++i) {
            mOpGenderUpdaters[i].SetGender(gender);
        }
    }

    public override void Show(FittingRoom.OrderSheet sheet) {
        mWidget.gameObject.SetActive(true);
        mSceneAlphaEv.To(1f, 0.3f);

        mTagSize      = mEquipModelView.maxScale;
        mDoScale      = true;
        mCurrSize     = mEquipModelView.GetScale();
        mCurrQuat     = mCharaModelBase.localRotation;
        // Turns the model about the vertical axis to 317 degrees for a male sheet and 34 degrees
        // otherwise, and scales it towards the view's maxScale.
        mTagQuat      = Quaternion.AngleAxis(sheet.is_male ? 317f : 34f, Vector3.up);
        mDoRot        = true;

        KeyboardGamepad.push(new KeyboardGamepad.Event() {mSelectBtnCb = mClickEvtCode});
    }

    public override void Hide() {
        KeyboardGamepad.removeEventContainsCb(mClickEvtCode);
        mSceneAlphaEv.To(0f, 0.3f);
    }

    public override void Step() {
        // An inactive panel skips everything, including the selector steps, until Show activates
        // it again.
        if (!mWidget.gameObject.activeSelf) return;

        if (mSceneAlphaEv.Step()) {
            float val = mSceneAlphaEv.Get();
            mWidget.alpha = val;
            if (val == 0f) mWidget.gameObject.SetActive(false);
        }

        mHairStyle.Step();
        mHairColor.Step();

        RotateResizeModel();
    }

    public override bool IsVisible() {
        return mWidget.gameObject.activeSelf;
    }
}
