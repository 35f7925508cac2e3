// Stand-in for NGUI's UIRoot (NGUI, not available here): the top of a UI hierarchy; picks the virtual screen height and scales itself so one unit is one virtual pixel.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.FixedSize || scalingStyle == Scaling.FixedSizeOnMobiles) return manualHeight;
			int h = Mathf.Max(2, Screen.height);
			if (h < minimumHeight) return minimumHeight;
			if (h > maximumHeight) return maximumHeight;
			return h;
		}
	}

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

	// Virtual pixels per screen pixel for a screen of the given height.
	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (scalingStyle == Scaling.FixedSize || scalingStyle == Scaling.FixedSizeOnMobiles) return (float)manualHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}

	void Update()
	{
		float s = 2f / activeHeight;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - s) > 1e-6f || Mathf.Abs(ls.y - s) > 1e-6f || Mathf.Abs(ls.z - s) > 1e-6f) transform.localScale = new Vector3(s, s, s);
	}
}
