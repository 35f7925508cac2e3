// Stand-in for NGUI's NGUIText (NGUI, not available here): only its text alignment choices are used.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
