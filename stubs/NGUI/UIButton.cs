// Stand-in for NGUI's UIButton (NGUI, not available here): a UIButtonColor that also swaps sprites by state, can be disabled through its collider, and runs its onClick delegates when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	string mHoverSprite;
	string mPressedSprite;
	string mDisabledSprite;

	public string normalSprite { get { if (!mInitDone) OnInit(); return mNormalSprite; } set { if (!mInitDone) OnInit(); mNormalSprite = value; if (mState == State.Normal) SetSprite(value); } }
	public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; if (mState == State.Hover) SetSprite(value); } }
	public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; if (mState == State.Pressed) SetSprite(value); } }
	public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; if (mState == State.Disabled) SetSprite(value); } }

	// Enabled when the component is on and its collider (if any) is on; setting it switches the collider and the disabled state.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = ownCollider;
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = ownCollider;
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	Collider ownCollider { get { Collider[] c = GetComponents<Collider>(); return c.Length > 0 ? c[0] : null; } }

	UISprite targetSprite
	{
		get
		{
			if (tweenTarget == null) return null;
			UISprite[] s = tweenTarget.GetComponents<UISprite>();
			return s.Length > 0 ? s[0] : null;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		UISprite sp = targetSprite;
		if (sp != null && mNormalSprite == null) mNormalSprite = sp.spriteName;
	}

	void SetSprite(string name)
	{
		UISprite sp = targetSprite;
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(string.IsNullOrEmpty(mHoverSprite) ? mNormalSprite : mHoverSprite); break;
			case State.Pressed: SetSprite(string.IsNullOrEmpty(mPressedSprite) ? mNormalSprite : mPressedSprite); break;
			case State.Disabled: SetSprite(string.IsNullOrEmpty(mDisabledSprite) ? mNormalSprite : mDisabledSprite); break;
		}
	}

	protected override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	protected virtual void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}
