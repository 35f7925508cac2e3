/*
 * Fades a UIWidget's alpha between two values by easing a 0–1 value. Activate eases toward 1 and
 * Deactivate toward 0, each over 0.3. Step must be called each frame to apply the eased value and
 * fire the shown or hidden callback.
 */
using UnityEngine;

public class ProceduralTweenAlpha
{
    public delegate void PtpDlg();

    private CustomEase.EaseVal mEv;
    private float mFrom;
    private float mDiff;
    private UIWidget mWgt;

	//TweenAlphaが付いている必要あり
    public ProceduralTweenAlpha( TweenAlpha tp )
    {
        // Copies from and to out of the TweenAlpha and sets the widget to the start alpha at once.
        // The ease starts at 0.
        mWgt = tp.transform.GetComponent<UIWidget>();
        mFrom = tp.from;
        mDiff = tp.to - mFrom;
        mEv = new CustomEase.EaseVal( 0, null );
        mWgt.alpha = mFrom;
    }

    public ProceduralTweenAlpha( float from, float to, UIWidget wgt )
    {
        mWgt = wgt;
        mFrom = from;
        mDiff = to - mFrom;
        mEv = new CustomEase.EaseVal( 0, null );
        mWgt.alpha = mFrom;
    }

    public void Activate()
    {
        mEv.To( 1.0f, 0.3f, null );
    }

    public void Deactivate()
    {
        mEv.To( 0.0f, 0.3f, null );
    }

    public void Step( PtpDlg shownCb, PtpDlg hiddenCb )
    {
        // Alpha is from + diff × eased value. For from 0.2 and to 1, diff is 0.8, so an eased 0.5
        // gives alpha 0.6.
        if ( mEv.Step() )
        {
            float now = mEv.Get();
            mWgt.alpha = mFrom + mDiff * now;

            // Callbacks fire only when the eased value equals exactly 1 or 0 on a step where
            // Step() returned true.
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
        }
    }

}
