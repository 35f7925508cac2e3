// Stand-in for NGUI's UIScrollView (NGUI, not available here): scrolls its content by moving its own transform and moving the panel's clip offset the other way; drags, momentum and springing back inside the bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float momentumAmount = 35f;
	public Vector2 relativePositionOnReset = Vector2.zero;
	public Vector3 currentMomentum = Vector3.zero;
	public UICenterOnChild centerOnChild;

	UIPanel mPanel;
	bool mPressed;
	bool mDragging;
	Vector3 mSpringTarget;
	bool mSpringing;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return mPressed && mDragging; } }

	// Bounds of the content widgets in the scroll view's own space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	void Awake() { mPanel = GetComponent<UIPanel>(); }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public void ResetPosition()
	{
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
		SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
	}

	// Scrolls so the clip area shows the content at x (0 left .. 1 right) and y (0 top .. 1 bottom).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return;
		Vector4 cr = panel.finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector3 shift = Vector3.zero;
		if (movement != Movement.Vertical)
		{
			float cx = b.size.x <= cr.z ? b.min.x + hx : Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
			shift.x = cx - cr.x;
		}
		if (movement != Movement.Horizontal)
		{
			float cy = b.size.y <= cr.w ? b.max.y - hy : Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
			shift.y = cy - cr.y;
		}
		mSpringing = false;
		MoveRelative(-shift);
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	// Moves the content back so it covers the clip area (or sits at its top-left when smaller); springs there unless instant.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return false;
		Vector4 cr = panel.finalClipRegion;
		Vector2 soft = panel.clipSoftness;
		float hx = cr.z * 0.5f - soft.x, hy = cr.w * 0.5f - soft.y;
		Vector3 c = Vector3.zero;
		if (horizontal && movement != Movement.Vertical)
		{
			float minX = cr.x - hx, maxX = cr.x + hx;
			if (b.size.x <= maxX - minX || b.min.x > minX) c.x = minX - b.min.x;
			else if (b.max.x < maxX) c.x = maxX - b.max.x;
		}
		if (vertical && movement != Movement.Horizontal)
		{
			float minY = cr.y - hy, maxY = cr.y + hy;
			if (b.size.y <= maxY - minY || b.max.y < maxY) c.y = maxY - b.max.y;
			else if (b.min.y > minY) c.y = minY - b.min.y;
		}
		if (c.sqrMagnitude < 0.0001f) return false;
		if (instant) MoveRelative(c);
		else SpringBy(c);
		return true;
	}

	// Starts a spring that moves the content by offset over the next frames.
	internal void SpringBy(Vector3 offset)
	{
		currentMomentum = Vector3.zero;
		mSpringTarget = (mSpringing ? mSpringTarget : transform.localPosition) + offset;
		mSpringing = true;
	}

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) { currentMomentum = Vector3.zero; mDragging = false; mSpringing = false; return; }
		mDragging = false;
		if (centerOnChild != null) centerOnChild.Recenter();
		else if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds(false);
	}

	// Follows the current touch's movement (in screen pixels, scaled by the UIRoot) along the allowed axes.
	public void Drag()
	{
		if (!mPressed || UICamera.currentTouch == null) return;
		mDragging = true;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		Vector3 d = (Vector3)UICamera.currentTouch.delta * adj;
		if (movement == Movement.Horizontal) d.y = 0f;
		else if (movement == Movement.Vertical) d.x = 0f;
		d.z = 0f;
		MoveRelative(d);
		float dt = Mathf.Max(Time.unscaledDeltaTime, 0.001f);
		if (dragEffect != DragEffect.None) currentMomentum = Vector3.Lerp(currentMomentum, d * (momentumAmount * 0.01f) / dt, 0.67f);
	}

	void LateUpdate()
	{
		float dt = Time.unscaledDeltaTime;
		if (mSpringing)
		{
			Vector3 pos = transform.localPosition;
			Vector3 next = Vector3.Lerp(pos, mSpringTarget, Mathf.Clamp01(13f * dt));
			if ((mSpringTarget - next).sqrMagnitude < 0.01f) { next = mSpringTarget; mSpringing = false; }
			MoveRelative(next - pos);
			return;
		}
		if (mPressed || currentMomentum.sqrMagnitude < 0.01f) { if (!mPressed) currentMomentum = Vector3.zero; return; }
		MoveRelative(currentMomentum * dt);
		currentMomentum = Vector3.Lerp(currentMomentum, Vector3.zero, Mathf.Clamp01(9f * dt));
		if (currentMomentum.sqrMagnitude < 0.01f)
		{
			currentMomentum = Vector3.zero;
			if (centerOnChild != null) centerOnChild.Recenter();
			else if (restrictWithinPanel) RestrictWithinBounds(false);
		}
	}
}
