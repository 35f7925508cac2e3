// Stand-in for NGUI's UIBasicSprite (NGUI, not available here): common base of UISprite and UITexture: how the image is laid out and how much of it is filled.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	protected Type mType = Type.Simple;
	protected float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { float f = Mathf.Clamp01(value); if (mFillAmount != f) { mFillAmount = f; MarkAsChanged(); } }
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (mType == Type.Filled && mFillAmount < 0.001f) return;
		FillQuad(verts, uvs, cols);
	}
}
