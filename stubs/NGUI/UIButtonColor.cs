// Stand-in for NGUI's UIButtonColor (NGUI, not available here): tints the target widget by button state (normal, hover, pressed, disabled), fading over duration.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected State mState = State.Normal;
	protected Color mDefaultColor;
	protected bool mInitDone = false;
	Color mFrom, mTo;
	float mFade = 1f;

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; }
	}

	protected UIWidget targetWidget
	{
		get
		{
			if (tweenTarget == null) return null;
			UIWidget[] w = tweenTarget.GetComponents<UIWidget>();
			return w.Length > 0 ? w[0] : null;
		}
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = targetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	protected Color ColorFor(State s)
	{
		switch (s)
		{
			case State.Hover: return hover;
			case State.Pressed: return pressed;
			case State.Disabled: return disabledColor;
			default: return mDefaultColor;
		}
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		UIWidget w = targetWidget;
		if (w == null) return;
		mTo = ColorFor(state);
		if (instant || duration <= 0f) { mFade = 1f; w.color = mTo; }
		else { mFrom = w.color; mFade = 0f; }
	}

	protected virtual void Start() { if (!mInitDone) OnInit(); }

	protected virtual void OnDisable()
	{
		if (mInitDone && tweenTarget != null) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver) { if (enabled) SetState(isOver ? State.Hover : State.Normal, false); }

	protected virtual void OnPress(bool isPressed) { if (enabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

	/// <summary>
	/// This stub fades the color itself here each frame on unscaled time, whereas NGUI's
	/// UIButtonColor starts a TweenColor on the target from SetState.
	/// </summary>
	protected virtual void Update()
	{
		if (mFade >= 1f) return;
		mFade = duration > 0f ? Mathf.Clamp01(mFade + Time.unscaledDeltaTime / duration) : 1f;
		UIWidget w = targetWidget;
		if (w != null) w.color = Color.Lerp(mFrom, mTo, mFade);
	}
}
