// Stand-in for NGUI's UIWidget (NGUI, not available here): a rectangle drawn by a panel, holding its colour, alpha, depth, size and pivot; subclasses fill geometry in OnFill.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	protected Material mMat;
	protected UIPanel mPanel;

	public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			UIPanel p = mPanel;
			if (p != null) p.RemoveWidget(this);
			mDepth = value;
			if (p != null) p.AddWidget(this);
		}
	}

	public virtual int width { get { return mWidth; } set { int w = Mathf.Max(2, value); if (w != mWidth) { mWidth = w; MarkAsChanged(); } } }
	public virtual int height { get { return mHeight; } set { int h = Mathf.Max(2, value); if (h != mHeight) { mHeight = h; MarkAsChanged(); } } }

	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; MarkAsChanged(); } } }

	// Where the pivot sits inside the rectangle: (0,0) bottom-left to (1,1) top-right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// Rectangle in the widget's own space: x0, y0, x1, y1.
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * width, y0 = -o.y * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}

	public Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			return new Vector3[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	public UIPanel panel
	{
		get { if (mPanel == null) CreatePanel(); return mPanel; }
		set { mPanel = value; }
	}

	public virtual Material material { get { return mMat; } set { if (mMat != value) { RemoveFromPanel(); mMat = value; CreatePanel(); } } }
	public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }
	public virtual Shader shader { get { Material m = material; return m != null ? m.shader : null; } set { } }

	// Called when what the widget shows changes. Geometry is not drawn here, so the panel re-batches only when widgets, depths or materials change.
	public virtual void MarkAsChanged() { }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	// Places the rectangle with its bottom-left corner at (x, y) in the parent's space.
	public override void SetRect(float x, float y, float width, float height)
	{
		Vector2 o = pivotOffset;
		int w = Mathf.RoundToInt(width), h = Mathf.RoundToInt(height);
		this.width = w;
		this.height = h;
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(x + o.x * w, y + o.y * h, pos.z);
	}

	// The widget's geometry in its own space; the plain widget draws nothing.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	protected void FillQuad(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Vector4 d = drawingDimensions;
		verts.Add(new Vector3(d.x, d.y)); verts.Add(new Vector3(d.x, d.w)); verts.Add(new Vector3(d.z, d.w)); verts.Add(new Vector3(d.z, d.y));
		uvs.Add(new Vector2(0f, 0f)); uvs.Add(new Vector2(0f, 1f)); uvs.Add(new Vector2(1f, 1f)); uvs.Add(new Vector2(1f, 0f));
		Color32 c = mColor;
		cols.Add(c); cols.Add(c); cols.Add(c); cols.Add(c);
	}

	// Finds the panel this widget belongs to; with none above it, the root gets one (as NGUI does).
	void CreatePanel()
	{
		if (!isActiveAndEnabled || transform == null) return;
		UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
		if (p == null) p = transform.root.gameObject.AddComponent<UIPanel>();
		p.AddWidget(this);
	}

	void RemoveFromPanel()
	{
		if (mPanel != null) mPanel.RemoveWidget(this);
		mPanel = null;
	}

	protected override void Awake() { base.Awake(); }

	protected override void OnEnable()
	{
		base.OnEnable();
		if (mPanel == null) CreatePanel();
	}

	protected override void OnDisable()
	{
		RemoveFromPanel();
		base.OnDisable();
	}

	// Fits the box collider on this object to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector4 d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}

	protected override void OnUpdate() { }
}
