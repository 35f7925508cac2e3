/*
 * Handles the naming step of character creation as two states: entry, where the name can be typed
 * or randomly refreshed, and a final check, where the text is locked and final confirm and cancel
 * buttons appear. ConfirmClicked validates the name and either opens an error window or switches
 * to the check state. FinalCancelClicked switches back. Step eases the panel, header and button
 * alphas each frame. The confirm and cancel buttons cross-fade through a single value: mBtnAlphaEv
 * drives the first confirm button directly and the final pair through one minus that value.
 */
#region

using UnityEngine;

#endregion

internal class NameScene : SceneBase {
    private UIWidget           mWidget;
    private CustomEase.EaseVal mSceneAlphaEv;

    /// <summary>
    /// The outer clickEvent is bound only to the final confirm button. The first confirm button
    /// runs ConfirmClicked in this class.
    /// </summary>
    public NameScene(Transform root, VoidDelegate clickEvent, KeyboardGamepad.Event.PhyBtnDlg clickEvtCode) {
        mClickEvtCode = clickEvtCode;
        mWidget = root.GetComponent<UIWidget>();

        mWidget.alpha = 0f;
        mSceneAlphaEv = new CustomEase.EaseVal(0f);
        mWidget.gameObject.SetActive(false);

        mCharLimitLabel = root.BrutalFind("Wrapper/EightCharLimit").gameObject.GetComponent<UILabel>();
        mCharLimitLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameMax");

        GameObject confirmBtn = root.BrutalFind("ConfirmBtn").gameObject;
        EventListener.Get(confirmBtn).mOnClick = ConfirmClicked;
        mConfirmBtnWgt = confirmBtn.GetComponent<UIWidget>();
        mConfirmBtnClr = confirmBtn.GetComponent<UIButtonColor>();
        // The initial layout is the entry state: the first confirm button is shown and both final
        // buttons are hidden. mBtnAlphaEv starting at 1 matches this layout.
        confirmBtn.SetActive(true);

        GameObject finalConfirmBtn = root.BrutalFind("FinalConfirmBtn").gameObject;
        EventListener.Get(finalConfirmBtn).mOnClick = clickEvent;
        mFinalConfirmBtnWgt = finalConfirmBtn.GetComponent<UIWidget>();
        mFinalConfirmBtnClr = finalConfirmBtn.GetComponent<UIButtonColor>();
        finalConfirmBtn.SetActive(false);

        mFinalCancelBtnTran = root.BrutalFind("FinalCancelBtn");
        GameObject finalCancelBtn = mFinalCancelBtnTran.gameObject;
        EventListener.Get(finalCancelBtn).mOnClick = FinalCancelClicked;
        mFinalCancelBtnWgt = finalCancelBtn.GetComponent<UIWidget>();
        mFinalCancelBtnClr = finalCancelBtn.GetComponent<UIButtonColor>();
        finalCancelBtn.SetActive(false);


        mBtnAlphaEv = new CustomEase.EaseVal(1f);

        mHeaderLbl      = root.BrutalFind("Wrapper/Name/Header").gameObject.GetComponent<UILabel>();
        mHeaderAlphaEv  = new CustomEase.EaseVal(1f);

        mInputCollider                = root.BrutalFind("Wrapper/Name/InputWrapper").gameObject.GetComponent<Collider>();
        mInputCollider.enabled        = true;
        mInputWrapperInput            = mInputCollider.gameObject.GetComponent<UIInputLostFocusSubmit>();
        // The invalid-character validator runs both when Enter submits the input and when it loses
        // focus.
        mInputWrapperInput.EnterToSubmitCb(OnInputSubmit);
        mInputWrapperInput.onLostFocus = new System.Collections.Generic.List<EventDelegate> { new EventDelegate(OnInputSubmit) };

        mTextFieldLbl           = root.BrutalFind("Wrapper/Name/InputWrapper/TextField").gameObject.GetComponent<UILabel>();

        Transform refreshBtnTran        = root.BrutalFind("Wrapper/BtnRefresh");
        mRefreshBtnObj         = refreshBtnTran.gameObject;
        EventListener.Get(mRefreshBtnObj).mOnClick = RefreshClicked;

        mInputWrapperInput.defaultText = string.Empty;
        // In edit mode the random-name button is hidden and the field is filled with the current
        // actor name.
        if (CharaCreationMain.isEditMode) {
            mRefreshBtnObj.SetActive(false);
            PlayerData.Actor actor = Singleton<UserStatus>.GetInstance().playerActor;
            mInputWrapperInput.value = actor.name;
        }
    }

    private void OnInputSubmit() {
        mInputWrapperInput.InvalidCharValidator();
    }

    private void ConfirmClicked(GameObject go) {
        string name = GetName();

        // The name is checked against a limit of 8. Each error case opens a message window keyed
        // by a text id and leaves the scene in the entry state.
        switch (name.InputCheck(8, false, true)) {
        case ArpgExtensions.InputCheckError.ExceedingMaxChar:
            MonoSingleton<CommonWindow>.GetInstance().Open("CharaCreationExceedingChar", null, null);
            // Cuts the text to its first 8 characters so the next attempt can pass.
            TrimName();
            break;
        case ArpgExtensions.InputCheckError.IsEmpty:
            MonoSingleton<CommonWindow>.GetInstance().Open("CharaCreationNameEmpty", null, null);
            break;
        case ArpgExtensions.InputCheckError.ProhibitedCharExist:
            MonoSingleton<CommonWindow>.GetInstance().Open("CharaCreationProhibitedExist", null, null);
            break;
        case ArpgExtensions.InputCheckError.HasSpace:
            MonoSingleton<CommonWindow>.GetInstance().Open("CharaCreationHasSpace", null, null);
            break;
        case ArpgExtensions.InputCheckError.NoError:
            // Success enters the check state. The model is re-aimed, the buttons swap and
            // cross-fade, the header fades in with new text and the input collider is disabled so
            // the name cannot be edited.
            SizeRot(false);
            mRefreshBtnObj.SetActive(false);
            mConfirmBtnWgt.gameObject.SetActive(false);
            mFinalConfirmBtnWgt.gameObject.SetActive(true);
            mFinalCancelBtnWgt.gameObject.SetActive(true);

            mBtnAlphaEv.To(0f, 0.3f);
            mHeaderLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameAlright");
            mHeaderLbl.alpha = 0f;
            mHeaderAlphaEv.FromTo(0f, 1f, 0.3f);

            mCharLimitLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameNotice");
            mInputCollider.enabled = false;

            // While the check state is shown, the gamepad select button triggers the cancel path
            // rather than the final confirm.
            KeyboardGamepad.push(new KeyboardGamepad.Event() {mSelectBtnCb = FinalCancelCode});
            break;
        }
    }

    private void FinalCancelCode() {
        // Simulates a click by sending OnClick to the cancel button's object.
        mFinalCancelBtnTran.SendMessage("OnClick");
    }

    /// <summary>
    /// This is the reverse of the success branch in ConfirmClicked. It restores the entry-state
    /// buttons, header, limit text and input collider, and removes the gamepad event pushed there.
    /// </summary>
    private void FinalCancelClicked(GameObject go) {
        KeyboardGamepad.removeEventContainsCb(FinalCancelCode);

        mConfirmBtnWgt.gameObject.SetActive(true);
        mFinalConfirmBtnWgt.gameObject.SetActive(false);
        mFinalCancelBtnWgt.gameObject.SetActive(false);

        mBtnAlphaEv.To(1f, 0.3f);
        mHeaderLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameEntering");
        mHeaderLbl.alpha = 0f;
        mHeaderAlphaEv.FromTo(0f, 1f, 0.3f);

        mCharLimitLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameMax");
        mInputCollider.enabled = true;

        // Hide passes null, so leaving the scene never re-shows the refresh button. Only a real
        // cancel click in creation mode does.
        if (!CharaCreationMain.isEditMode && go != null) {
            mRefreshBtnObj.SetActive(true);
        }
    }

    public string GetName() {
        return mInputWrapperInput.value;
    }

    public void NameIsEmpty() { }

    public void TrimName() {
        // Writes the first 8 characters of the displayed text to both the input value and the
        // label, keeping the two the same.
        mTextFieldLbl.text = mInputWrapperInput.value = mTextFieldLbl.text.Substring(0, 8);
    }

    public void SetName(string name) {
        mTextFieldLbl.text = mInputWrapperInput.value = name;
    }

    public override void Show(FittingRoom.OrderSheet sheet) {
        mIsMale = sheet.is_male;
        mWidget.gameObject.SetActive(true);
        mSceneAlphaEv.To(1f, 0.3f);

        SizeRot(true);

        mHeaderLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("CharaCreationNameEntering");

        KeyboardGamepad.push(new KeyboardGamepad.Event() {mSelectBtnCb = mClickEvtCode});
    }

    private void SizeRot(bool init) {
        mTagSize      = 1.7f;
        mDoScale      = true;
        mCurrSize     = mEquipModelView.GetScale();
        mCurrQuat     = mCharaModelBase.localRotation;
        // The model is scaled towards 1.7 and turned to 3 degrees for a male sheet or 45 degrees
        // otherwise. mIsMale comes from the last Show call.
        mTagQuat      = Quaternion.AngleAxis(mIsMale ? 3f : 45f, Vector3.up);
        mDoRot        = true;
    }

    public override void Hide() {
        KeyboardGamepad.removeEventContainsCb(mClickEvtCode);
        // Resets to the entry state so the next Show never opens on the final check.
        FinalCancelClicked(null);
        mSceneAlphaEv.To(0f, 0.3f);
    }

    public override void Step() {
        if (!mWidget.gameObject.activeSelf) return;

        if (mSceneAlphaEv.Step()) {
            float val = mSceneAlphaEv.Get();
            mWidget.alpha = val;
            if (val == 0f) mWidget.gameObject.SetActive(false);
        }

        if (mHeaderAlphaEv.Step()) {
            float val = mHeaderAlphaEv.Get();
            mHeaderLbl.alpha = val;
        }

        // One value cross-fades the two button sets. At 0.25 the first confirm button is at alpha
        // 0.25 and both final buttons are at 0.75. The UIButtonColor default colours get the same
        // alpha so their resting tint follows the fade.
        if (mBtnAlphaEv.Step()) {
            float val = mBtnAlphaEv.Get();
            mConfirmBtnWgt.alpha = val;
            Color clr = mConfirmBtnClr.defaultColor;
            clr.a = val;
            mConfirmBtnClr.defaultColor = clr;

            mFinalConfirmBtnWgt.alpha = 1f - val;
            mFinalCancelBtnWgt.alpha = 1f - val;

            clr = mFinalCancelBtnClr.defaultColor;
            clr.a = 1f - val;
            mFinalCancelBtnClr.defaultColor = mFinalConfirmBtnClr.defaultColor = clr;
        }
        RotateResizeModel();
    }

    public override bool IsVisible() {
        return mWidget.gameObject.activeSelf;
    }

    public void UpdateGender(int gender) {
        mGender = gender;
    }

    public void UpdateDefaultName() {
        if (!CharaCreationMain.isEditMode) {
            string[] nameTable = null;
            // mGender is 0 until UpdateGender sets it, so the male table is used by default.
            if (mGender == 0) {
                nameTable = DefaultNameManager.getMaleNameTable();
            } else {
                nameTable = DefaultNameManager.getFemaleNameTable();
            }
            int nameCount = nameTable.Length;
            // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
            // nameCount - 1.
            int id        = Random.Range(0, nameCount);

            mTextFieldLbl.text = mInputWrapperInput.value = nameTable[id];
        }
    }

    public void RefreshClicked(GameObject go) {
        UpdateDefaultName();
    }


    private UIWidget          mConfirmBtnWgt;
    private UIButtonColor     mConfirmBtnClr;
    private UIWidget          mFinalConfirmBtnWgt;
    private UIButtonColor     mFinalConfirmBtnClr;
    private UIWidget          mFinalCancelBtnWgt;
    private UIButtonColor     mFinalCancelBtnClr;
    private CustomEase.EaseVal mBtnAlphaEv;

    private UILabel            mHeaderLbl;
    private CustomEase.EaseVal mHeaderAlphaEv;

    private Collider          mInputCollider;
    private UIInputLostFocusSubmit mInputWrapperInput;
    private UILabel           mTextFieldLbl;

    private UILabel           mCharLimitLabel;

    private bool               mIsMale;

    private int                mGender;
    KeyboardGamepad.Event.PhyBtnDlg mClickEvtCode;
    GameObject                 mRefreshBtnObj;
    Transform                  mFinalCancelBtnTran;
}
