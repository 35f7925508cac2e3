using UnityEngine;

/// <summary>
/// Sits on a list root that is moved or scaled as a whole (slide-in tweens): SetChildWidget takes
/// the widgets below it, and in every frame in which the root has moved or been scaled they are
/// marked as changed, so NGUI redraws them at their new place.
/// </summary>
public class CheckChildWidgetChanged : MonoBehaviour
{
	private UIWidget[] mChildWidgets = new UIWidget[0];
	private Vector3 mLastPos;
	private Vector3 mLastScale;

	/// <summary>Takes the widgets now below this object (call it after the list has been built).</summary>
	public void SetChildWidget()
	{
		mChildWidgets = GetComponentsInChildren<UIWidget>(true);
		mLastPos = transform.localPosition;
		mLastScale = transform.localScale;
	}

	void LateUpdate()
	{
		Vector3 pos = transform.localPosition;
		Vector3 scale = transform.localScale;
		if (pos == mLastPos && scale == mLastScale)
		{
			return;
		}
		mLastPos = pos;
		mLastScale = scale;
		for (int i = 0; i < mChildWidgets.Length; i++)
		{
			if (mChildWidgets[i] != null)
			{
				mChildWidgets[i].MarkAsChanged();
			}
		}
	}
}
