// Stand-in for CopyClipBoardPlugin (native clipboard plug-in, origin unknown): keeps the text the game copies.
public static class CopyClipBoardPlugin
{
	static string clipBoard = "";

	// Host/test view of the clipboard.
	public static string text { get { return clipBoard; } }

	public static void SetClipBoard(string text) { clipBoard = text ?? ""; }
}
