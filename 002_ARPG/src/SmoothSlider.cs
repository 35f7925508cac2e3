/*
 * Drives a UISlider from touch input through an ease instead of the slider's own input. Press and
 * drag events compute the touched value and set it as the ease target over 0.1. Step must be
 * called each frame to apply the eased value. Step also calls the callback, shows the value as a
 * 0–100 label, and plays a touch sound throttled by mInterval. The value property maps the
 * slider's 0–1 range to minX–maxX.
 */
using UnityEngine;

public class SmoothSlider {
	/// <summary>
	/// 現在の入力情報
	/// </summary>
	public enum State {
		Released,	/// 誰もさわって無い
		Hold,		/// Moveをホールド
		Draging,	/// Dragで移動状態
	};
	public State mState;

	// コールバック
	public delegate void UpdateDlg(float value);
	UpdateDlg mCb;

	UISlider mSlider;
	UIWidget mFgWgt;
	UILabel mLbl;
	CustomEase.EaseVal mEv;

	float mUiRootAdjustment;
	float mMinX;
	float mMaxX;

	/// <summary>
	/// The sound source is kept while easing continues, so it can be replayed instead of started
	/// anew.
	/// </summary>
	AudioSource mMogumoguSe;
	SoundManager sm;
	/// <summary>
	/// This is a countdown in seconds, lowered by deltaTime in Step. The sound may play only after
	/// it drops below zero, and then it resets to 0.3.
	/// </summary>
	private float mInterval = 0.3f;
	/// <summary>
	/// This is the last whole percent shown, so the sound fires only when that number changes.
	/// </summary>
	private int mPrvVal = 0;

	public SmoothSlider(UISlider slider, float uiRootAdjustment, float minX, float maxX, UpdateDlg cb)
	{
		mSlider = slider;
		mLbl = mSlider.GetComponent<SliderIntValue>().label;
		mUiRootAdjustment = uiRootAdjustment;
		mMinX = minX;
		mMaxX = maxX;
		mCb = cb;

		// Sliderの入力を無わす
		slider.enabled = false;
		EventListener.Get(slider.gameObject).mOnPress = OnPress;
		EventListener.Get(slider.gameObject).mOnDrag = OnDrag;

		mEv = new CustomEase.EaseVal(slider.value);
		mEv.SetEaseEquation(new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.QuadOut));
		mFgWgt = mSlider.foregroundWidget;
	}

	public void UnInit() {
		mEv = null;
		mSlider = null;
		mCb = null;
	}
	
	void OnPress(GameObject go, bool state) {
		// A press is handled as a zero-length drag, so it sets the target and enters Hold. Release
		// restores cleanup and sets Released.
		if(state) {
			SoundManager.GetInstance().PauseCleanUp();
			OnDrag(go, Vector2.zero);
		}
		else {
			SoundManager.GetInstance().ResumeCleanUp();
			mState = State.Released;
		}
	}
	
	void OnDrag(GameObject go, Vector2 delta) {
		float val = ScreenToValue(UICamera.lastTouchPosition);
		mEv.To(val, 0.1f);
		if(0.0f < delta.magnitude) {
			mState = State.Draging;
		}
		else {
			mState = State.Hold;
		}
	}

#region from UIProgressBar
	protected float ScreenToValue (Vector2 screenPos)
	{
		Transform ts = mSlider.transform;
		// The ray hits a plane through the slider facing its back. If the ray misses, the current
		// value is kept.
		Plane plane = new Plane(ts.rotation * Vector3.back, ts.position);
		float dist;
		Ray ray = UICamera.mainCamera.ScreenPointToRay(screenPos);
		if (!plane.Raycast(ray, out dist)) return mSlider.value;
		return LocalToValue( ts.InverseTransformPoint(ray.GetPoint(dist)) );
	}
	
	protected virtual float LocalToValue (Vector2 localPos)
	{
		Vector3[] corners = mFgWgt.localCorners;
		Vector3 size = corners[2] - corners[0];
		
		if (isHorizontal)
		{
			// For example, with corners at x -100 and 100 and a touch at 50, val is 150/200 =
			// 0.75, or 0.25 when inverted. There is no clamping here.
			float val = (localPos.x - corners[0].x) / size.x;
			return isInverted ? 1f - val : val;
		}
		else
		{
			float val = (localPos.y - corners[0].y) / size.y;
			return isInverted ? 1f - val : val;
		}
	}
#endregion
#region from UIProgressBar
	
	/// <summary>
	/// Is the progress bar horizontal?
	/// </summary>
	
	protected bool isHorizontal
	{
		get
		{
			return mSlider.fillDirection == UIProgressBar.FillDirection.LeftToRight ||
				mSlider.fillDirection == UIProgressBar.FillDirection.RightToLeft;
		}
	}
	
	/// <summary>
	/// Is the value inverted? If the bar is horizontal, then it whether it's right to left.
	/// </summary>
	
	protected bool isInverted
	{
		get
		{
			return (mSlider.fillDirection == UIProgressBar.FillDirection.RightToLeft ||
				mSlider.fillDirection == UIProgressBar.FillDirection.TopToBottom);
		}
	}
#endregion

	/// <summary>
	/// タッチイベントがfireしている場合はイベントの所でたたくのでここでhandlingする必要がない為。
	/// </summary>
	public void Step() {
		if(mEv.Step()) {
			mSlider.value = mEv.Get();
			mCb(mSlider.value);

			// SE
			int value = (int)(mSlider.value * 100.0f);
			bool dirty = false;
			if(mPrvVal != value) {
				mPrvVal = value;
				dirty = true;
			}
			if(dirty && mInterval < 0.0f) {
				if(mMogumoguSe == null) {
					sm = SoundManager.GetInstance ();
					// The first change plays through SoundManager. Later changes reapply the saved
					// SE volume and replay only if the sound has finished.
					mMogumoguSe = sm.Play ("mogumogu", SoundManager.VOL_SE,"Sound/SeSystem/sys_touch04" , 1.0f, 1.0f, false, SoundManager.PlayMode.Normal, 0.0f );
				}
				else {
					mMogumoguSe.volume = Singleton<LocalSaveData>.GetInstance().m_soundVolSe;
					if(!mMogumoguSe.isPlaying) {
						mMogumoguSe.Play ();
					}
				}
				mInterval = 0.3f;
			}

			// 値更新
			if(mLbl != null) {
				if(mSlider.value == 0.0f) {
					// Zero is shown with an NGUI colour tag.
					mLbl.text = "[FF0000]" + value;
				}
				else {
					mLbl.text = value.ToString();
				}
			}
		}
		else {
			// Once easing stops, the source is released, so the next movement starts a fresh play.
			if(mMogumoguSe != null) {
				sm = null;
				mMogumoguSe = null;
			}
		}
		mInterval -= Time.deltaTime;
	}

	public float value {
		get {
			float diff = mMaxX - mMinX;
			// For example, with min 10, max 30 and a slider at 0.25, the result is 10 + 20 × 0.25
			// = 15.
			return mMinX + (diff * mSlider.value);
		}
		set {
			float diff = mMaxX - mMinX;
			mSlider.value = (value - mMinX) / diff;
			// Resetting the ease stops it from pulling the slider back to an older target.
			mEv.Init(mSlider.value);
		}
	}
}
