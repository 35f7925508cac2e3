/*
 * Runs an animated on/off switch built from the child widgets On, Seeker and Off, plus a Lbl under
 * On and Off. SetState sets targets for three eases: the On widget's alpha, the seeker's x
 * position and a gray level (1 when active, 0.5 when inactive). LateUpdate applies them each
 * frame, or SetState writes them at once when immediate. A click flips the state and calls
 * mUiToggleCb, but only while the switch is active.
 */
using UnityEngine;

public class UiToggleBtn : MonoBehaviour {

    public delegate void UiToggleDlg();
    public UiToggleDlg mUiToggleCb;

    UIWidget mOnWidget;
    UIWidget mSeekerWgt;

    UIWidget mOffWidget;

    Transform mSeekerTran;
    Vector3 mSeekerLocPos = Vector3.zero;

    CustomEase.EaseVal mOnAlphaEv;

    /// <summary>
    /// Seeker local x positions: -34 when on and 34 when off.
    /// </summary>
    static readonly float mOffX = 34;
    static readonly float mOnX = -34;
    CustomEase.EaseVal mSeekerPosX;

    bool mLastOnoff = false;

    CustomEase.EaseVal mColorEv;
    Color mColor;
    
    public bool IsEnable = true;

    UIWidget mOnLblWgt;
    UIWidget mOffLblWgt;

    /// <summary>
    /// Reads the current gray level rather than a flag, so it is true whenever that value isn't
    /// exactly 0.5, including mid-fade.
    /// </summary>
    public bool isActivate{
        get{
            return mColorEv.Get() != 0.5f;
        }
    }

    void Awake()
    {
        // IsEnable gives the starting on/off state, and activate false makes the switch start
        // grayed, silent and ignoring clicks.
        Init(IsEnable, false);
    }

    public void Init(bool onoff, bool activate)
    {
        // A null mOnWidget marks the switch as uninitialized, so later calls do nothing until
        // Uninit clears it; use SetState to change the state after that.
        if (mOnWidget == null) {
            mOnWidget = ArpgExtensions.BrutalFind(transform, "On", true).GetComponent<UIWidget>();
            mSeekerTran = ArpgExtensions.BrutalFind(transform, "Seeker", true);
            mSeekerWgt = mSeekerTran.GetComponent<UIWidget>();
            mOffWidget = ArpgExtensions.BrutalFind(transform, "Off", true).GetComponent<UIWidget>();

            mSeekerLocPos = mSeekerTran.localPosition;

            mOnAlphaEv = new CustomEase.EaseVal(0);
            mSeekerPosX = new CustomEase.EaseVal(0);

            mColorEv = new CustomEase.EaseVal(1);

            mOnLblWgt = ArpgExtensions.BrutalFind(mOnWidget.transform, "Lbl", true).GetComponent<UIWidget>();
            mOffLblWgt = ArpgExtensions.BrutalFind(mOffWidget.transform, "Lbl", true).GetComponent<UIWidget>();

            EventListener.Get(gameObject).mOnClick = Toggle;

            SetState(onoff, activate, true);
        }
    }
    public void SetState(bool onoff, bool activate, bool immediate = false){
        // The click sound plays only while the switch is active; a UIPlaySound component must be
        // on this object.
        transform.GetComponent<UIPlaySound>().enabled = activate;
        // The immediate path snaps the eases and writes visuals directly, because Step writes only
        // when an ease reports a change.
        if(immediate){
            if(onoff){
                mOnAlphaEv.Init(1);
                mSeekerPosX.Init(mOnX);
            }else{
                mOnAlphaEv.Init(0);
                mSeekerPosX.Init(mOffX);
            }

            mSeekerLocPos.x = mSeekerPosX.Get();
            mSeekerTran.localPosition = mSeekerLocPos;

            if(activate){
                mColorEv.Init(1);
            }else{
                mColorEv.Init(0.5f);
            }


            // All widgets share the gray level, but only On takes the alpha; e.g. off and inactive
            // gives rgb 0.5, On alpha 0, and the others alpha 1.
            mColor.r = mColor.g = mColor.b = mColorEv.Get();
            mColor.a = mOnAlphaEv.Get();
            mOnWidget.color = mColor;
            mColor.a = 1.0f;
            mSeekerWgt.color = mColor;
            mOffWidget.color = mColor;
            mOnLblWgt.color = mColor;
            mOffLblWgt.color = mColor;
        }else{
            // The animated path only sets 0.3 s targets; Step applies them in later frames.
            if(onoff){
                mOnAlphaEv.To(1, 0.3f);
                mSeekerPosX.To(mOnX, 0.3f);
            }else{
                mOnAlphaEv.To(0, 0.3f);
                mSeekerPosX.To(mOffX, 0.3f);
            }

            if(activate){
                mColorEv.To(1, 0.3f);
            }else{
                mColorEv.To(0.5f, 0.3f);
            }
        }

        mLastOnoff = onoff;
    }

    void Step()
    {
        if (mOnAlphaEv.Step() || mColorEv.Step())
        {
            mColor.r = mColor.g = mColor.b = mColorEv.Get();
            mColor.a = mOnAlphaEv.Get();
            mOnWidget.color = mColor;
            mColor.a = 1.0f;
            mSeekerWgt.color = mColor;
            mOffWidget.color = mColor;
            mOnLblWgt.color = mColor;
            mOffLblWgt.color = mColor;
        }
        if (mSeekerPosX.Step())
        {
            mSeekerLocPos.x = mSeekerPosX.Get();
            mSeekerTran.localPosition = mSeekerLocPos;
        }
    }

    /// <summary>
    /// Clicks are ignored while inactive. The flip is animated and keeps the switch active, and
    /// mLastOnoff is updated before the callback, so GetState inside it returns the new state.
    /// </summary>
    void Toggle(GameObject go){
        if(!isActivate){
            return;
        }

        SetState(!mLastOnoff, true);

        if(mUiToggleCb != null){
            mUiToggleCb.Invoke();
        }
    }

    public bool GetState(){
        return mLastOnoff;
    }

    public void Uninit()
    {
        // Clearing mOnWidget also lets Init run its setup again.
        mOnWidget = null;
        mOffWidget = null;
        mSeekerWgt = null;
        mOnAlphaEv = null;
        mSeekerTran = null;
        mSeekerPosX = null;
        mUiToggleCb = null;
    }
	void LateUpdate () {
        Step();
	}

    void OnDestroy() {
        Uninit();
    }
}
