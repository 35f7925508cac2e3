/*
 * Slides a back button between two positions taken from its TweenPosition, driven by a CustomEase
 * value running between 0 and 1 that Step must advance each frame. The button is shown on
 * construction and deactivated once a dismiss brings the value back to 0.
 */
using UnityEngine;

//====================================================================================
// class SceneBackBtn
//====================================================================================
public class SceneBackBtn {
	private Transform	mRoot;
	private Vector3		from;
	private Vector3		diff;
	private float		duration;
	private float		delay;
	private CustomEase.EaseVal	mEv;

	/// <summary>
	/// Copies the tween's endpoints and timing, then destroys the TweenPosition and TweenerEvent so
	/// only Step moves the root. The root starts at from, inactive, until Show turns it on.
	/// </summary>
	public SceneBackBtn(Transform root) {
		mRoot = root;
		mRoot.gameObject.SetActive(false);

		TweenPosition pos = root.GetComponent<TweenPosition>();
		from = pos.from;
		diff = pos.to - from;
		duration = pos.duration;
		delay = pos.delay;
		Object.Destroy(pos);
		Object.Destroy(mRoot.GetSafeComponent<TweenerEvent>());

		root.localPosition = from;

		mEv = new CustomEase.EaseVal(0.0f, null);

		Show();
	}
	public Collider collider { get { return mRoot.collider; } }

	public void Show() {
		mEv.To(1.0f, duration, null);
		mRoot.gameObject.SetActive(true);
	}
	public void Dismiss() {
		mEv.To(0.0f, duration, null);
		// The tween's delay is applied only when dismissing, not when showing.
		mEv.pause = delay;
	}
	public void Step() {
		if (mEv.Step()) {
			float value = mEv.Get();
			// Position is from + diff × value, so e.g. 0.5 puts the button halfway; reaching
			// exactly 0 hides it.
			mRoot.localPosition = from + diff * value;
			if (value == 0.0f) {
				mRoot.gameObject.SetActive(false);
			}
		}
	}
	public bool activeSelf { get { return mRoot.gameObject.activeSelf; } }
}
