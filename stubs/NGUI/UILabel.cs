// Stand-in for NGUI's UILabel (NGUI, not available here): a text widget. Without font data the printed size is estimated: half the font size per narrow character, the full size per wide (CJK) one, lines wrapped at the width.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	static readonly Regex sEncoding = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	string mText = "";
	UIFont mFont;
	int mFontSize = 16;
	Effect mEffectStyle = Effect.None;
	Color mEffectColor = Color.black;
	Overflow mOverflow = Overflow.ShrinkContent;
	NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	Vector2 mPrintedSize = Vector2.zero;
	string mProcessedText = "";
	bool mShouldBeProcessed = true;

	public bool supportEncoding = true;
	public int maxLineCount = 0;
	public int spacingX = 0;
	public int spacingY = 0;

	public string text
	{
		get { return mText; }
		set
		{
			string t = value ?? "";
			if (mText == t) return;
			mText = t;
			MarkAsChanged();
			if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
		}
	}

	public UIFont bitmapFont
	{
		// An unset font gives UIFont.defaultFont in this stub, whereas NGUI's UILabel returns null
		// until a font is assigned.
		get { if (mFont == null) mFont = UIFont.defaultFont; return mFont; }
		set { if (mFont != value) { mFont = value; MarkAsChanged(); } }
	}

	public UIFont font { get { return bitmapFont; } set { bitmapFont = value; } }

	public int fontSize { get { return mFontSize; } set { int s = Mathf.Clamp(value, 0, 256); if (s != mFontSize) { mFontSize = s; MarkAsChanged(); } } }
	public Effect effectStyle { get { return mEffectStyle; } set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } } }
	public Color effectColor { get { return mEffectColor; } set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } } }
	public Overflow overflowMethod { get { return mOverflow; } set { if (mOverflow != value) { mOverflow = value; MarkAsChanged(); } } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } } }

	public Vector2 printedSize { get { if (mShouldBeProcessed) ProcessText(); return mPrintedSize; } }

	public override int width { get { return base.width; } set { if (value != mWidth) { base.width = value; mShouldBeProcessed = true; } } }
	public override int height { get { return base.height; } set { if (value != mHeight) { base.height = value; mShouldBeProcessed = true; } } }

	public override void MarkAsChanged()
	{
		mShouldBeProcessed = true;
		base.MarkAsChanged();
	}

	// Wraps the text, works out its printed size and, by the overflow method, resizes the label, clamps or shrinks the text.
	public void ProcessText()
	{
		mShouldBeProcessed = false;
		string plain = supportEncoding ? sEncoding.Replace(mText, "") : mText;
		bool wrap = mOverflow != Overflow.ResizeFreely;
		int size = mFontSize;
		List<string> lines;
		Vector2 printed;
		for (;;)
		{
			lines = Wrap(plain, size, wrap ? mWidth : int.MaxValue, out printed);
			if (mOverflow == Overflow.ClampContent || maxLineCount > 0)
			{
				int fit = mOverflow == Overflow.ClampContent ? Mathf.Max(1, mHeight / Mathf.Max(1, size + spacingY)) : int.MaxValue;
				if (maxLineCount > 0) fit = Mathf.Min(fit, maxLineCount);
				if (lines.Count > fit) { lines.RemoveRange(fit, lines.Count - fit); printed.y = fit * (size + spacingY) - spacingY; }
			}
			if (mOverflow != Overflow.ShrinkContent || printed.y <= mHeight || size <= 1) break;
			--size;
		}
		mProcessedText = string.Join("\n", lines);
		mPrintedSize = printed;
		if (mOverflow == Overflow.ResizeFreely) { mWidth = Mathf.Max(2, Mathf.RoundToInt(printed.x)); mHeight = Mathf.Max(2, Mathf.RoundToInt(printed.y)); }
		else if (mOverflow == Overflow.ResizeHeight) mHeight = Mathf.Max(2, Mathf.RoundToInt(printed.y));
	}

	float CharWidth(char c, int size) { return (c < 0x1100 ? size * 0.5f : size) + spacingX; }

	List<string> Wrap(string s, int size, int maxWidth, out Vector2 printed)
	{
		List<string> lines = new List<string>();
		float widest = 0f;
		foreach (string para in s.Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			float w = 0f;
			foreach (char c in para)
			{
				float cw = CharWidth(c, size);
				if (w + cw > maxWidth && line.Length > 0)
				{
					lines.Add(line.ToString()); widest = Mathf.Max(widest, w);
					line.Length = 0; w = 0f;
					if (c == ' ') continue;
				}
				line.Append(c); w += cw;
			}
			lines.Add(line.ToString()); widest = Mathf.Max(widest, w);
		}
		printed = new Vector2(widest, s.Length == 0 ? 0f : lines.Count * (size + spacingY) - spacingY);
		return lines;
	}

	/// <summary>
	/// This stub passes the buffers to FillQuad once the processed text is non-empty, whereas
	/// NGUI's UILabel prints each glyph of the processed text into them.
	/// </summary>
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		if (mShouldBeProcessed) ProcessText();
		if (mProcessedText.Length > 0) FillQuad(verts, uvs, cols);
	}
}
