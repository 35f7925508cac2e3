// Stand-in for NGUI's UITexture (NGUI, not available here): a widget showing a whole texture (or the uvRect part of it).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Shader mShader;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { if (mTexture != null) return mTexture; return mMat != null ? mMat.mainTexture : null; }
		set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
	}

	public override Shader shader
	{
		get { if (mMat != null) return mMat.shader; return mShader; }
		set { mShader = value; MarkAsChanged(); }
	}

	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; MarkAsChanged(); } } }

	// Sizes the widget to the shown part of the texture.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex == null || (mType != Type.Simple && mType != Type.Filled)) return;
		width = Mathf.RoundToInt(tex.width * mRect.width);
		height = Mathf.RoundToInt(tex.height * mRect.height);
	}
}
