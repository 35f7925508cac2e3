// Stand-in for NGUI's UIRect (NGUI, not available here): common base of widgets and panels: alpha, a rectangle, and anchoring to another widget.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	Transform mAnchor;
	Vector4 mAnchorOffsets;

	// The closest widget or panel above this one. Where there is none and the parent stands for missing scene data, the parent gets a blank widget.
	public UIRect parent
	{
		get
		{
			Transform p = transform.parent;
			if (p == null) return null;
			UIRect r = NGUITools.FindInParentsOnly<UIRect>(p);
			if (r == null && p.gameObject.placeholder) r = p.GetComponent<UIWidget>();
			return r;
		}
	}

	public abstract float alpha { get; set; }

	// Corners of the rectangle in world space: bottom-left, top-left, top-right, bottom-right.
	public abstract Vector3[] worldCorners { get; }

	public abstract void SetRect(float x, float y, float width, float height);

	// Anchors all four edges to the target's rectangle with the given pixel offsets; a null target removes the anchor.
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		mAnchor = go != null ? go.transform : null;
		mAnchorOffsets = new Vector4(left, bottom, right, top);
		UpdateAnchors();
	}

	protected void UpdateAnchors()
	{
		if (mAnchor == null || transform.parent == null) return;
		UIRect[] rects = mAnchor.GetComponents<UIRect>();
		if (rects.Length == 0) return;
		Vector3[] c = rects[0].worldCorners;
		Transform p = transform.parent;
		Vector3 bl = p.InverseTransformPoint(c[0]), tr = p.InverseTransformPoint(c[2]);
		float x0 = bl.x + mAnchorOffsets.x, y0 = bl.y + mAnchorOffsets.y;
		SetRect(x0, y0, tr.x + mAnchorOffsets.z - x0, tr.y + mAnchorOffsets.w - y0);
	}

	protected virtual void Awake() { }
	protected virtual void OnEnable() { if (updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors(); }
	protected virtual void OnDisable() { }
	protected virtual void Start() { if (updateAnchors == AnchorUpdate.OnStart) UpdateAnchors(); }

	protected virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}
