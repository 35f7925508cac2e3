using UnityEngine;

/// <summary>
/// Moves a Transform's localPosition between two points by driving an eased 0..1 progress value; the
/// caller must call Step every frame. Position twin of ProceduralTweenAlpha.
/// </summary>
public class ProceduralTweenPos
{
    public delegate void PtpDlg();

    private CustomEase.EaseVal mEv;
    private Vector3 mFrom;
    private Vector3 mDiff;
    private Transform mTran;

    public ProceduralTweenPos( Vector3 from, Vector3 to, Transform tran )
    {
        mTran = tran;
        mFrom = from;
        mDiff = to - mFrom;
        mEv = new CustomEase.EaseVal( 0, null );
        // The transform starts at the from position, matching progress 0, until Activate is called.
        mTran.localPosition = mFrom;
    }

    public CustomEase.EaseVal ev { get { return mEv; } }

    /// <summary>Current progress, 0 at the from position and 1 at the to position.</summary>
    public float ratio { get { return mEv.Get(); } }

    public void Activate( float duration )
    {
        mEv.To( 1.0f, duration, null );
    }

    public void Deactivate( float duration )
    {
        mEv.To( 0.0f, duration, null );
    }

    /// <summary>
    /// The position is only written while the ease reports movement; the shown or hidden callback
    /// fires when progress is exactly 1 or 0. Returns whether it moved this frame.
    /// </summary>
    public bool Step( PtpDlg shownCb, PtpDlg hiddenCb )
    {
        if ( !mEv.Step() )
        {
            return false;
        }
        float now = mEv.Get();
        mTran.localPosition = mFrom + mDiff * now;

        if ( now == 1.0f )
        {
            if ( shownCb != null )
            {
                shownCb();
            }
        }
        else if ( now == 0.0f )
        {
            if ( hiddenCb != null )
            {
                hiddenCb();
            }
        }
        return true;
    }
}
