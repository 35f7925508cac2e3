/*
 * Slides a side menu along x between 125 (hidden) and -30 (shown), using 0.3-second eases applied
 * in Update. Show with a different nonzero y hides the menu first; once x reaches 125, Update
 * moves it to mNextY and slides it back in, and with no pending y it deactivates the object
 * instead.
 */
using UnityEngine;

public class MapSideMenu : MenuBase
{
    static readonly float	mShowX			= -30;
    static readonly float	mHideX			= 125;
    CustomEase.EaseVal		mXEv;
    Vector3					mLocPos;
    float					mNextY;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Awake already calls Init, so any later call returns here once the ease exists.
        if ( mXEv!=null ) { return; }
        mXEv			= new CustomEase.EaseVal(mHideX);
        mLocPos			= transform.localPosition;
        mLocPos.x		= mXEv.Get();
        transform.localPosition	= mLocPos;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if ( mXEv.Step() ) {
            mLocPos.x		= mXEv.Get();
            transform.localPosition	= mLocPos;
            
            if ( mLocPos.x == mHideX ) {
                // A value of 0 means no pending move, so y = 0 can never be a repositioning
                // target.
                if ( mNextY != 0 ) {
                    SetY( mNextY );
                    Show();
                    mNextY	= 0;
                } else {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void SetY( float y ) {
        mLocPos.y		= y;
        transform.localPosition	= mLocPos;
    }

    //---

    public void Show( float y=0 )
    {
        gameObject.SetActive(true);
        if ( y != 0 && mLocPos.y != y ) { // 違う位置になる場合は、待ばせて隠して、変え表示
            mNextY			= y;
            Hide();
        }
        else {
        mXEv.To( mShowX, 0.3f );
        }
    }

    public void Hide()
    {
        mXEv.To( mHideX, 0.3f );
    }
}
