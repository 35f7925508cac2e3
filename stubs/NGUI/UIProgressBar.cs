// Stand-in for NGUI's UIProgressBar (NGUI, not available here): a 0..1 value shown by a foreground widget; a change runs the onChange delegates with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected float mValue = 1f;

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			float after = this.value;
			if (before == after) return;
			ForceUpdate();
			if (current == null && NGUITools.GetActive(this))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	// Shows the value: a filled sprite gets it as its fill amount.
	public void ForceUpdate()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
	}
}
