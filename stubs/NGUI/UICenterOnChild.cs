// Stand-in for NGUI's UICenterOnChild (NGUI, not available here): springs the scroll view so that a child sits at the centre of the clip area; after a drag, the closest child is chosen.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView scrollView { get { return NGUITools.FindInParentsOnly<UIScrollView>(transform); } }

	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv == null || target == null) return;
		UIPanel p = sv.panel;
		Vector4 cr = p.finalClipRegion;
		Vector3 local = p.transform.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(cr.x - local.x, cr.y - local.y, 0f);
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		mCenteredObject = target.gameObject;
		sv.SpringBy(offset);
	}

	// Centres on the active child closest to the centre of the clip area.
	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null) return;
		UIPanel p = sv.panel;
		Vector4 cr = p.finalClipRegion;
		Vector3 centre = p.transform.TransformPoint(cr.x, cr.y, 0f);
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - centre).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = child; }
		}
		if (best != null) CenterOn(best);
	}
}
