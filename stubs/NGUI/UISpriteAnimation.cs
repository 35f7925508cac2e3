// Stand-in for NGUI's UISpriteAnimation (NGUI, not available here): steps the sprite on its object through the atlas sprites whose names start with namePrefix, framesPerSecond times a second; without such sprites only the frame counter advances.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public bool loop = true;

	int mFPS = 30;
	UISprite mSprite;
	List<string> mSpriteNames = new List<string>();
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	void Start() { RebuildSpriteList(); }

	void RebuildSpriteList()
	{
		if (mSprite == null) { UISprite[] s = GetComponents<UISprite>(); mSprite = s.Length > 0 ? s[0] : null; }
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sd in mSprite.atlas.spriteList)
			if (sd != null && (string.IsNullOrEmpty(namePrefix) || sd.name.StartsWith(namePrefix))) mSpriteNames.Add(sd.name);
		mSpriteNames.Sort();
	}

	void Update()
	{
		if (!mActive || mFPS <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mSpriteNames.Count && mSpriteNames.Count > 0)
			{
				if (!loop) { mIndex = mSpriteNames.Count - 1; mActive = false; break; }
				mIndex = 0;
			}
		}
		if (mSprite != null && mIndex < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[mIndex];
	}
}
