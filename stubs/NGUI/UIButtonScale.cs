// Stand-in for NGUI's UIButtonScale (NGUI, not available here): scales the target up while the button is pressed.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mInitDone;

	void Init()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mInitDone) Init();
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}

	void OnDisable() { if (mInitDone && tweenTarget != null) tweenTarget.localScale = mScale; }
}
