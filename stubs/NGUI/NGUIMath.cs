// Stand-in for NGUI's NGUIMath (NGUI, not available here): bounds of the widgets under a transform, expressed in another transform's space.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(wc);
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
