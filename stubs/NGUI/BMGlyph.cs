// Stand-in for NGUI's BMGlyph (NGUI, not available here): one character of a bitmap font.
public class BMGlyph
{
	public int index;
	public int width;
	public int height;
	public int advance;
}
