using UnityEngine;

/// <summary>
/// Base of the menu panels: the decide flag a controller polls, and tween helpers that replace a
/// position or alpha tween held in a field with a fresh one playing from 'from' to 'to'.
/// </summary>
public class MenuBase : Base {
	protected bool m_isDecide = false;

	public bool IsDecide {
		get { return m_isDecide; }
		set { m_isDecide = value; }
	}

	public void SetTweenPosition(GameObject go, ref TweenPosition anim, Vector3 from, Vector3 to, float duration = 0.5f, UITweener.Method method = UITweener.Method.EaseOut) {
		SafeDestroy(ref anim);
		anim = go.AddComponent<TweenPosition>();
		anim.from = from;
		anim.to = to;
		anim.method = method;
		anim.duration = duration;
	}

	public void SetTweenAlpha(GameObject go, ref TweenAlpha anim, float from, float to, float duration = 0.5f, UITweener.Method method = UITweener.Method.EaseOut) {
		SafeDestroy(ref anim);
		anim = go.AddComponent<TweenAlpha>();
		anim.from = from;
		anim.to = to;
		anim.method = method;
		anim.duration = duration;
	}
}
