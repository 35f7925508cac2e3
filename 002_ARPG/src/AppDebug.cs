/// <summary>
/// Debug log of the app modules (purchase, LINE, web access); written at debug level.
/// </summary>
public static class AppDebug {
	public static void Log(string msg) {
		Dorbetor.Log.d(msg);
	}
}
