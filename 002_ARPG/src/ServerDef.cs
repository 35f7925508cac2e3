/**
 サーバー設定
 */
public class ServerDef
{
	/// <summary>
	/// Root endpoints per environment, all ending in "/socialsv/" as convertUrl expects.
	/// </summary>
	public const string
		rootURL_Service			= "http://lb.service.example/socialsv/",
		rootURL_Linux				= "http://lb.service.example/socialsv/",
		rootURL_Bryan				= "http://10.1.11.216:8080/socialsv/",
		rootURL_Gene				= "http://10.1.1.224:8080/socialsv/",
		rootURL_Omar				= "http://10.1.1.223:8080/socialsv/",
		rootURL_Shiki				= "http://10.1.10.233:8080/socialsv/";
	
	
	/// <summary>
	/// The check code always reflects Boot's current server version.
	/// </summary>
	public static string simServerCheckCode {
		get {
			return Boot.getServerVersion();
		}
		
		// Assignments are accepted but discarded, so the value cannot be overridden.
		set {
			// READONLY
		}
	}
	
	public const string
		simSchema					= "http://";

	public const string
		userAgent_SIM				= "DORBETOR Web Client for Fortesia",
		userAgent_CHAT				= "DORBETOR Web Client for CHAT 2013";

	// ダイジェスト計算用ソルトコード
	public const string
		digestSalt					= "ABCDEFGH";
	

	// デバッグ用暗号化キー
	public const string
		encryptKeyDummy				= "DEBUG_KEY_PLACEHOLDER";		
	

	// Proxyサーバー関連.
	public const string proxyHost	= "";
	/// <summary>
	/// An empty host with port 0 leaves the proxy unset.
	/// </summary>
	public const int proxyPort		= 0;

	// サーバーエラーの種類 (ServerWebResponseException.state: CommonWindow.Open と同じ番号)
	public const int
		ERROR_TYPE_RETRY			= 0,
		ERROR_TYPE_ALERT			= 1,
		ERROR_TYPE_FATAL			= 2;
	
}
