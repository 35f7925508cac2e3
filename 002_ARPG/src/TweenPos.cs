/*
 * Tweens a GameObject's local position from one point to another, easing each axis on its own with
 * a separate duration, delay and curve. FromTo or Play resets the position to the start and hands
 * each axis to a CustomEase.EaseVal. Update then steps all three eases every frame and writes the
 * combined position. When no axis changes any more, the component disables itself and fires a
 * one-shot end callback. Get finds or adds the instance for a given animation name, and SetEndCb
 * chains onto the FromTo call.
 */
using UnityEngine;

public class TweenPos : MonoBehaviour {
    /// <summary>
    /// Holds one ease type per axis; the single-argument constructor gives all three axes the same
    /// type.
    /// </summary>
    public class EaseType3{
        public CustomEase.EaseType mX = CustomEase.EaseType.QuadInOut;
        public CustomEase.EaseType mY = CustomEase.EaseType.QuadInOut;
        public CustomEase.EaseType mZ = CustomEase.EaseType.QuadInOut;
        public EaseType3(CustomEase.EaseType type){
            mX = mY = mZ = type;
        }
        public EaseType3(CustomEase.EaseType x, CustomEase.EaseType y, CustomEase.EaseType z){
            mX = x; mY = y; mZ = z;
        }
    }
    /// <summary>
    /// Called once after the tween finishes, with this GameObject, mAnimName and the object passed
    /// to SetEndCb.
    /// </summary>
    public delegate void EndDlg(GameObject go, string animName, object obj);

    [HideInInspector]    public Vector3 mTo;
    [HideInInspector]    public Vector3 mFrom;
    /// <summary>
    /// Duration and delay are kept per axis, with the x, y and z components used as three separate
    /// values.
    /// </summary>
    [HideInInspector]    public Vector3 mDuration;
    [HideInInspector]    public Vector3 mDelay;
    [HideInInspector]    public string mAnimName = string.Empty;
    [HideInInspector]    public bool mUnifyCurve = true;
    [HideInInspector]    public CustomEase.EaseType mCurveX = CustomEase.EaseType.QuadInOut;
    [HideInInspector]    public CustomEase.EaseType mCurveY = CustomEase.EaseType.QuadInOut;
    [HideInInspector]    public CustomEase.EaseType mCurveZ = CustomEase.EaseType.QuadInOut;
    /// <summary>
    /// Sampled curves built from the ease types by InitCurve and UpdateCurve; Update moves the
    /// position through the EaseVal objects, not through these curves.
    /// </summary>
    [HideInInspector]    public AnimationCurve _CurveX;
    [HideInInspector]    public AnimationCurve _CurveY;
    [HideInInspector]    public AnimationCurve _CurveZ;

    Vector3 mPos;
    CustomEase.EaseVal mXEv;
    CustomEase.EaseVal mYEv;
    CustomEase.EaseVal mZEv;

    object mObj;
    public EndDlg mEndCb;

    /// <summary>
    /// Samples the ease equation at 50 evenly spaced times; t = i/49, so the first key sits at 0
    /// and the last exactly at 1.
    /// </summary>
    Keyframe[] GenKeyframe(CustomEase.EaseType curve){
        Keyframe[] keys = new Keyframe[50];
        float step = 1.0f / (float)(keys.Length);
        for(int i=0, icount=keys.Length; i<icount; ++i){
            float t = (float)(i)/(float)(icount-1);
            float v = CustomEase.EaseFunc.GetEq(curve)(t, 0, 1, 1);
            keys[i] = new Keyframe(t, v);
        }

        return keys;
    }
    /// <summary>
    /// Without force, builds only the curves that are still null, so curves already set are kept.
    /// </summary>
    public void InitCurve(bool force=false)
    {
        if(_CurveX == null || force)
            _CurveX = new AnimationCurve(GenKeyframe(mCurveX));
        if(_CurveY == null || force)
            _CurveY = new AnimationCurve(GenKeyframe(mCurveY));
        if(_CurveZ == null || force)
            _CurveZ = new AnimationCurve(GenKeyframe(mCurveZ));
    }
    /// <summary>
    /// Rebuilds only the axes whose ease type actually changed, which avoids regenerating all 50
    /// keyframes per axis.
    /// </summary>
    public void UpdateCurve(CustomEase.EaseType x,CustomEase.EaseType y,CustomEase.EaseType z)
    {

        if(mCurveX != x)
        {
            mCurveX = x;
            _CurveX = new AnimationCurve(GenKeyframe(mCurveX));
        }
        if(mCurveY != y)
        {
            mCurveY = y;
            _CurveY = new AnimationCurve(GenKeyframe(mCurveY));
        }
        if(mCurveZ != z)
        {
            mCurveZ = z;
            _CurveZ = new AnimationCurve(GenKeyframe(mCurveZ));
        }
    }
    /// <summary>
    /// Runs its setup only once, because a non-null mXEv means the eases already exist. The first
    /// run snaps the transform to mFrom.
    /// </summary>
    public void Init ()
    {
        InitCurve(false);

        if (mXEv != null ) {
            return;
        }
        
        mPos = transform.localPosition = mFrom;
        mXEv = new CustomEase.EaseVal(mPos.x);
        mYEv = new CustomEase.EaseVal(mPos.y);
        mZEv = new CustomEase.EaseVal(mPos.z);
    }
    void Awake() {
        Init();
    }
    /// <summary>
    /// Start replays from the stored mFrom, mTo, mDuration, mDelay and curve fields. The float
    /// overload of FromTo writes those fields, but the Vector3 overload does not.
    /// </summary>
    void Start ()
    {
        Play();


    }
    public void Play()
    {
        FromTo(mFrom, mTo, mDuration, mDelay, new EaseType3(mCurveX, mCurveY, mCurveZ));
    }
    public void PlayDelay(float delay)
    {
        this.mDelay = new Vector3(delay, delay, delay);
        Play();
    }
    
    //set all curve as type
    public  TweenPos FromTo(Vector3 from, Vector3 to, float duration=0.3f, float delay = 0, CustomEase.EaseType? easeType = null){
        this.mFrom = from;
        this.mTo = to;

        this.mDuration.x = this.mDuration.y = this.mDuration.z = duration;
        this.mDelay.x = this.mDelay.y = this.mDelay.z = delay;

        if(easeType != null)
            UpdateCurve(easeType.Value, easeType.Value, easeType.Value);

        FromTo(mFrom, mTo, mDuration, mDelay, new EaseType3(this.mCurveX, this.mCurveY, this.mCurveZ));
        return this;
    }
    
    //set curve for x, y, z sep
    public void FromTo(Vector3 from, Vector3 to, Vector3 duration, Vector3 delay ,EaseType3 easeType) {
        // Init must run first so the three EaseVal objects exist even if Awake has not run yet.
        Init();
        mPos = transform.localPosition = from;
        mXEv.FromTo(from.x, to.x, duration.x, CustomEase.EaseFunc.GetEq(easeType.mX));
        mYEv.FromTo(from.y, to.y, duration.y, CustomEase.EaseFunc.GetEq(easeType.mY));
        mZEv.FromTo(from.z, to.z, duration.z, CustomEase.EaseFunc.GetEq(easeType.mZ));
        // Each axis's delay is stored as that ease's pause, so axes can start at different times.
        mXEv.pause = delay.x;
        mYEv.pause = delay.y;
        mZEv.pause = delay.z;
        // Re-enabling is needed because Update disables the component when the previous tween
        // finished.
        enabled = true;
    }
    // Update is called once per frame
    void Update () {
        // An axis counts as updated only when its Step returns true, and the position is written
        // only if at least one axis changed.
        bool on_update = false;
        if(mXEv.Step())
        {
            mPos.x = mXEv.Get();
            on_update = true;
        }
        if(mYEv.Step())
        {
            mPos.y = mYEv.Get();
            on_update = true;
        }
        if(mZEv.Step())
        {
            mPos.z = mZEv.Get();
            on_update = true;
        }

        if(on_update)
        {
            transform.localPosition = mPos;
        }else
        {
            enabled = false;
            if(mEndCb != null)
            {
                // The callback and its object are cleared before the call, so a callback that
                // registers a new one through SetEndCb is not wiped afterwards.
                object tmp_obj = mObj;
                EndDlg tmp_cb = mEndCb;
                mObj = null;
                mEndCb = null;
                tmp_cb(gameObject, mAnimName, tmp_obj);
            }
        }
    }

    public TweenPos SetEndCb(EndDlg endCb, object obj = null){
        mEndCb = endCb;
        mObj = obj;
        return this;
    }
    static public TweenPos Get (GameObject go, string animationName = null) {
        TweenPos anim = null;
        // With no name, the first TweenPos on the object is returned. With a name, the first one
        // whose mAnimName matches is returned.
        if (string.IsNullOrEmpty(animationName)) {
            anim =  go.GetComponent<TweenPos>();
        } else {
            TweenPos[] details = go.GetComponents<TweenPos>();
            for (int i = 0, icount = details.Length; i < icount; i++)
            {
                if(details[i].mAnimName == animationName)
                {
                    anim = details[i];
                    break;
                }
            }
        }
        
        if (anim == null) {
            // A newly added component keeps an empty mAnimName, so a later lookup by name finds it
            // only if the caller sets mAnimName.
            anim = go.AddComponent<TweenPos>();
        }
        
        return anim;
    }

    /// <summary>
    /// Drops the callback, curves and eases so this component holds no references after it is
    /// destroyed.
    /// </summary>
    void OnDestroy() {
        mEndCb = null;
        _CurveX = null;
        _CurveY = null;
        _CurveZ = null;
        mXEv = null;
        mYEv = null;
        mZEv = null;
    }
}
