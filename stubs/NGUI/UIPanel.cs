// Stand-in for NGUI's UIPanel (NGUI, not available here): owns the widgets below it, sorts them by depth into draw calls, and holds the clip region that scroll views move.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	public Clipping clipping = Clipping.None;
	public int startingRenderQueue = 3000;
	public List<UIWidget> widgets = new List<UIWidget>();
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	float mAlpha = 1f;
	int mDepth = 0;
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipOffset = Vector2.zero;
	Vector2 mClipSoftness = new Vector2(4f, 4f);
	bool mRebuild = true;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	// Centre (x, y) and size (z, w) of the clip area in the panel's space, before the clip offset.
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	// The clip area actually used: the base region moved by the clip offset (or the view size when the panel does not clip).
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping == Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	// Older name of the clip region; reads include the clip offset, writes set the base region.
	public Vector4 clipRange
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
		set { mClipRange = new Vector4(value.x - mClipOffset.x, value.y - mClipOffset.y, value.z, value.w); }
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (clipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adj, Screen.height * adj);
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float hx = r.z * 0.5f, hy = r.w * 0.5f;
			Transform t = transform;
			return new Vector3[] { t.TransformPoint(r.x - hx, r.y - hy, 0f), t.TransformPoint(r.x - hx, r.y + hy, 0f), t.TransformPoint(r.x + hx, r.y + hy, 0f), t.TransformPoint(r.x + hx, r.y - hy, 0f) };
		}
	}

	// Sets the clip area: centre (x, y) and size in the panel's space.
	public override void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x, y, Mathf.Max(2f, width), Mathf.Max(2f, height));
	}

	public void SetDirty() { mRebuild = true; }

	public void AddWidget(UIWidget w)
	{
		if (w == null) return;
		w.panel = this;
		if (!widgets.Contains(w)) widgets.Add(w);
		mRebuild = true;
	}

	public void RemoveWidget(UIWidget w)
	{
		if (w == null) return;
		if (widgets.Remove(w)) { w.drawCall = null; mRebuild = true; }
	}

	public void SortWidgets() { widgets.Sort((a, b) => a.depth.CompareTo(b.depth)); }

	// Sorts the widgets by depth and batches neighbours sharing a material into draw calls with rising render queues.
	public void RebuildAllDrawCalls()
	{
		mRebuild = false;
		SortWidgets();
		drawCalls.Clear();
		UIDrawCall dc = null;
		foreach (UIWidget w in widgets)
		{
			if (w == null || !w.isActiveAndEnabled) continue;
			Material mat = w.material;
			if (dc == null || dc.baseMaterial != mat)
			{
				dc = new UIDrawCall();
				dc.panel = this;
				dc.baseMaterial = mat;
				dc.renderQueue = startingRenderQueue + drawCalls.Count;
				drawCalls.Add(dc);
			}
			dc.depthStart = Mathf.Min(dc.depthStart, w.depth);
			dc.depthEnd = Mathf.Max(dc.depthEnd, w.depth);
			w.OnFill(dc.verts, dc.uvs, dc.cols);
			w.drawCall = dc;
		}
	}

	protected override void OnUpdate() { }

	void LateUpdate() { if (mRebuild) RebuildAllDrawCalls(); }
}
