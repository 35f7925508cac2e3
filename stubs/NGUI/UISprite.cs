// Stand-in for NGUI's UISprite (NGUI, not available here): a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; if (mPanel != null) mPanel.SetDirty(); } } }

	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } } }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	// The atlas entry of the current sprite name (null without an atlas or when the atlas lacks that name).
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		if (sd == null || (mType != Type.Simple && mType != Type.Filled)) return;
		width = sd.width;
		height = sd.height;
	}
}
