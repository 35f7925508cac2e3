// Stand-in for NGUI's TweenAlpha (NGUI, not available here): tweens the alpha of the widget or panel on its object from 'from' to 'to'.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	float mAlpha = 1f;

	UIRect rect
	{
		get
		{
			if (mRect == null) { UIRect[] r = GetComponents<UIRect>(); mRect = r.Length > 0 ? r[0] : null; }
			return mRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : mAlpha; }
		set { mAlpha = value; if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
