// Stand-in for NGUI's BMFont (NGUI, not available here): a bitmap font's glyph table. The font files are not available, so the table holds no glyph data and every character gets a glyph of the font's size.
using System.Collections.Generic;

public class BMFont
{
	public int charSize = 16;
	Dictionary<int, BMGlyph> mDict = new Dictionary<int, BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		BMGlyph g;
		if (!mDict.TryGetValue(index, out g))
		{
			int w = index < 0x1100 ? charSize / 2 : charSize;
			g = new BMGlyph { index = index, width = w, height = charSize, advance = w };
			mDict[index] = g;
		}
		return g;
	}
}
