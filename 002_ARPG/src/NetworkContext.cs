/// <summary>
/// Connection settings shared by the request classes and ServerWebAccessControl. The URLs are set
/// by ServerComm (SetRootURL / SetURL / SetChatURL); nothing here names a server.
/// </summary>
public static class NetworkContext
{
	/** ルートURL (CommonGetUrl の送り先) */
	public static string rootURL = string.Empty;
	/** 共通URL */
	public static string commonURL = string.Empty;
	/** ゲームサーバーURL */
	public static string baseURL = string.Empty;
	/** チャットURL */
	public static string chatURL = string.Empty;
	/** Basic認証 (ユーザー名が空なら送らない) */
	public static string authUser = string.Empty;
	public static string authPassword = string.Empty;
	/** タイムアウト[ms] */
	public static int timeoutMsec = 30000;
}
