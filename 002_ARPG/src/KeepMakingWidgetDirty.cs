using UnityEngine;

/// <summary>
/// Keeps a widget and the widgets below it marked as changed every frame for a while, so NGUI
/// redraws them while a tween or an animation moves, scales or fades their parent.
/// </summary>
public class KeepMakingWidgetDirty : MonoBehaviour
{
	private float mEndTime;

	/// <summary>
	/// Starts (or extends) keeping wgt dirty for duration seconds; the helper removes itself after.
	/// </summary>
	public static void Begin(UIWidget wgt, float duration)
	{
		KeepMakingWidgetDirty kmwd = wgt.GetComponent<KeepMakingWidgetDirty>();
		if (kmwd == null)
		{
			kmwd = wgt.gameObject.AddComponent<KeepMakingWidgetDirty>();
		}
		kmwd.mEndTime = Mathf.Max(kmwd.mEndTime, Time.time + duration);
		kmwd.enabled = true;
	}

	void LateUpdate()
	{
		UIWidget[] wgts = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < wgts.Length; i++)
		{
			wgts[i].MarkAsChanged();
		}
		if (mEndTime <= Time.time)
		{
			Destroy(this);
		}
	}
}
