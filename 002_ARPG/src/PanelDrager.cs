using UnityEngine;

/// <summary>
/// Invisible drag surface of a scroll view: a widget with a box collider and a UIDragScrollView,
/// placed under the scroll view's content, so the list can be dragged anywhere, also between rows.
/// Update stretches it over the rectangle between two corners (or between two rows); while
/// disabled its collider takes no touches. The second constructor argument is the depth of the
/// surface widget (InfiniteScrollView puts it just below its rows).
/// </summary>
public class PanelDrager {
	private GameObject mGo;
	private UIWidget mWidget;
	private BoxCollider mCollider;

	public PanelDrager(UIScrollView sv, int yieldFrame = 0) {
		mGo = new GameObject("PanelDrager");
		mGo.layer = sv.gameObject.layer;
		mGo.transform.parent = sv.transform;
		mGo.transform.localPosition = Vector3.zero;
		mGo.transform.localScale = Vector3.one;
		mWidget = mGo.AddComponent<UIWidget>();
		mWidget.depth = yieldFrame;
		mWidget.pivot = UIWidget.Pivot.TopLeft;
		mCollider = mGo.AddComponent<BoxCollider>();
		mGo.AddComponent<UIDragScrollView>().scrollView = sv;
	}

	public GameObject gameObject {
		get { return mGo; }
	}

	public bool enabled {
		get { return mCollider.enabled; }
		set { mCollider.enabled = value; }
	}

	public float width {
		get { return mWidget.width; }
	}

	public float height {
		get { return mWidget.height; }
	}

	public float x {
		get { return mGo.transform.localPosition.x; }
		set { Vector3 p = mGo.transform.localPosition; p.x = value; mGo.transform.localPosition = p; }
	}

	public float y {
		get { return mGo.transform.localPosition.y; }
		set { Vector3 p = mGo.transform.localPosition; p.y = value; mGo.transform.localPosition = p; }
	}

	/// <summary>
	/// Covers the rectangle with the corners min and max (scroll-view content space) and returns its
	/// size. With restorePos the scroll view keeps its position; restrictWithinBounds then pulls the
	/// content back inside the panel.
	/// </summary>
	public Vector2 Update(UIScrollView sv, Vector3 min, Vector3 max, bool restorePos = true, bool restrictWithinBounds = false) {
		Vector3 svPos = sv.transform.localPosition;

		float left = Mathf.Min(min.x, max.x), right = Mathf.Max(min.x, max.x);
		float bottom = Mathf.Min(min.y, max.y), top = Mathf.Max(min.y, max.y);
		Vector2 size = new Vector2(right - left, top - bottom);

		mGo.transform.localPosition = new Vector3(left, top, 0f);
		mWidget.width = Mathf.RoundToInt(size.x);
		mWidget.height = Mathf.RoundToInt(size.y);
		Vector4 d = mWidget.drawingDimensions;
		mCollider.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, 0f);
		mCollider.size = new Vector3(d.z - d.x, d.w - d.y, 0f);

		if (restorePos) {
			sv.transform.localPosition = svPos;
		}
		if (restrictWithinBounds) {
			sv.RestrictWithinBounds(true);
		}
		return size;
	}

	/// <summary>Covers the rows from first to last, taking their own widget sizes in.</summary>
	public Vector2 Update(UIScrollView sv, Transform first, Transform last, bool restorePos = true, bool restrictWithinBounds = false) {
		Vector3 min, max, min2, max2;
		Corners(first, out min, out max);
		Corners(last, out min2, out max2);
		return Update(sv, Vector3.Min(min, min2), Vector3.Max(max, max2), restorePos, restrictWithinBounds);
	}

	public Vector2 Update(UIScrollView sv, UIWidget first, UIWidget last, bool restorePos = true, bool restrictWithinBounds = false) {
		return Update(sv, first.transform, last.transform, restorePos, restrictWithinBounds);
	}

	private void Corners(Transform row, out Vector3 min, out Vector3 max) {
		Vector3 p = row.localPosition;
		UIWidget w = row.GetComponent<UIWidget>();
		if (w == null) {
			min = max = p;
			return;
		}
		Vector4 d = w.drawingDimensions;
		min = new Vector3(p.x + d.x, p.y + d.y, 0f);
		max = new Vector3(p.x + d.z, p.y + d.w, 0f);
	}
}
