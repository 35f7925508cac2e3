/*
 * Drives a pop-in and pop-out animation for one button transform from a single eased value running
 * between 0 and 1. The constructor hides the object at scale 0 and alpha 0 with clicks disabled.
 * Show eases toward 1 and activates the object; Hide eases back toward 0. The caller must call
 * Step every frame: it applies the value to scale and widget alpha, deactivates the object once
 * fully hidden and re-enables the button once fully shown.
 */
using UnityEngine;

public class AdvSetOutBtn {
	public AdvSetOutBtn( Transform tran, bool lessJumpy=false, bool doScale=true ){
		mDoScale			= doScale;
		mBtnTran			= tran;
		mScale				= mBtnTran.localScale;

		mWidget				= mBtnTran.GetComponent<UIWidget>();
		if( mWidget!=null ){
			mWidget.alpha		= 0f;
		}

		mUiBtn				= mBtnTran.GetComponent<UIButton>();
		if( mUiBtn!=null ){
			mUiBtn.enabled		= false;
			Color d			= mUiBtn.defaultColor;
			d.a				= 1f;
			mUiBtn.defaultColor	= d;
		}

		mScaleEv			= new CustomEase.EaseVal( 0f );
		if( mDoScale ){
			mScale.x			= mScale.y = mScaleEv.Get();
			mBtnTran.localScale	= mScale;
		}
		mBtnTran.gameObject.SetActive( false );
		mLessJumpy			= lessJumpy;
	}

	public bool isDoingScale {
		get{ return mDoScale; }
	}

	public void Show( float pause=0f, float easeLen = 0.4f ){
		// Skipping when the target is already 1 stops repeated Show calls from restarting the
		// ease.
		if( mScaleEv.GetTo()!=1f ){
			if( mUiBtn!=null ){
				mUiBtn.enabled		= false;
			}
			if( mLessJumpy ){
				mScaleEv.To( 1f, easeLen, new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOut ) );
			}else{
				mScaleEv.To( 1f, easeLen, new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOutDramatic2 ) );
			}
			mScaleEv.pause		= pause;
			mBtnTran.gameObject.SetActive( true );
		}
	}

	public bool notMoving {
		// True only at either end of the range, meaning fully hidden or fully shown.
		get{ float currV = mScaleEv.Get(); return currV==0f || currV==1f; }
	}
	public float progress {
		get{ return mScaleEv.GetDirectionalProgress(); }
	}
	public bool Step(){
		if( mScaleEv.Step() ) {
			if( mDoScale ){
				mScale.x = mScale.y = mScaleEv.Get();
				mBtnTran.localScale = mScale;
			}
			float prog = mScaleEv.GetDirectionalProgress();
			if( mWidget!=null){
				mWidget.alpha = prog;
			}
			if( prog==0f && mScaleEv.GetTo()==0f ){
				mBtnTran.gameObject.SetActive( false );
			}else{
				if( prog==1f && mUiBtn!=null ){
					mUiBtn.enabled = true;
					//ここでdefaultをいじるのは、UIWidget側での制御が失われてしまう問題の暫定回避のため
					Color d = mUiBtn.defaultColor;
					d.a = 1f;
					mUiBtn.defaultColor = d;
				}
			}
			return true;
		}
		return false;
	}
	public bool btnEnable {
		set{ mUiBtn.isEnabled = value; }
	}

	public void Hide(){
		if( mScaleEv.GetTo()!=0f ){
			// Hiding uses a shorter 0.2 s QuadIn ease and disables clicks at once, before the fade
			// finishes.
			mScaleEv.To( 0f, 0.2f, new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.QuadIn ) );
			if( mUiBtn!=null ){
				mUiBtn.enabled		= false;
			}
		}
	}
	#region - Member Variables -
	private Transform			mBtnTran;
	private Vector3				mScale;
	private CustomEase.EaseVal	mScaleEv;
	private UIWidget			mWidget;
	private UIButton			mUiBtn;
	private bool				mLessJumpy;
	private bool				mDoScale			= true;
	#endregion
}
