/*
 * Looks up text by key, preferring a table loaded from server responses and falling back to a
 * built-in table of color tags. One of the initData overloads must run before fetched text can be
 * used. Until then isReady is false and only the fallback entries resolve. GetText passes the raw
 * string from GetTextOrg through Utility.ConvMesString with the frame flag. Both tables are
 * static, so every instance shares them.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
///   テキストリソースです.
/// </summary>
public class TextResourceManager : Singleton<TextResourceManager>{

	/// <summary>
	///   リクエスト先から帰ってきた内容を取りあえず保持しておく.
	/// </summary>
	public class Response {
		/// <summary>
		/// initData uses this as the dictionary key, and t on the next line becomes the stored
		/// text.
		/// </summary>
		public string n;
		public string t;
	}
	
	/// <summary>
	///   アクセス先から取得したデータを保持します.
	/// </summary>
	private static Dictionary<string, string> m_dataDict = null;

	/// <summary>
	///   通信でエラーが発生した際に利用する仮のデータです.
	/// </summary>
	private static Dictionary<string, string> m_defaultDict = new Dictionary<string, string>(){
		// フレーム色
		{"MesWhiteColorBase"   , "[3c1e0a]"},
		{"MesWhiteColorItem"   , "[e25500]"},
		{"MesWhiteColorSkill"  , "[0078ff]"},
		{"MesWhiteColorAddon"  , "[008200]"},
		{"MesWhiteColorWarning", "[dc0000]"},
		{"MesWhiteColorImportant", "[ff00b4]"},

		{"MesWhiteColorAttrNo"   , "[5f5f5f]"},
		{"MesWhiteColorAttrFire" , "[ff0000]"},
		{"MesWhiteColorAttrStorm", "[0a870a]"},
		{"MesWhiteColorAttrWater", "[009bbe]"},
		{"MesWhiteColorAttrHoly" , "[b47d00]"},
		{"MesWhiteColorAttrDark" , "[871ee6]"},


		// ウィンドウ色
		{"MesBlackColorBase"   , "[ffffff]"},
		{"MesBlackColorItem"   , "[ff8c00]"},
		{"MesBlackColorSkill"  , "[00beff]"},
		{"MesBlackColorAddon"  , "[00e600]"},
		{"MesBlackColorWarning", "[ff3c3c]"},
		{"MesBlackColorImportant", "[ff41b4]"},

		{"MesBlackColorAttrNo"   , "[b4b4b4]"},
		{"MesBlackColorAttrFire" , "[ff0000]"},
		{"MesBlackColorAttrStorm", "[0aaa00]"},
		{"MesBlackColorAttrWater", "[00d7ff]"},
		{"MesBlackColorAttrHoly" , "[f0ff32]"},
		{"MesBlackColorAttrDark" , "[a032ff]"},
	};

	/// <summary>
	///   データを受け取り済みか.
	/// </summary>
	public bool isReady {
		// Turns true once either initData overload has replaced the null table, even if the
		// supplied data was empty.
		get { return m_dataDict != null; }
	}

	/// <summary>
	///   指定したキーのデータを持っているか確かめる
	/// </summary>
	/// <param name="_name">指定キー文字列名</param>
	public bool HasText( string _name ){
		// A null or empty fetched table is skipped, and a fetched entry whose text is null or
		// empty counts as absent, so the fallback table is checked next.
		if(m_dataDict != null && m_dataDict.Count > 0){
			// アクセス先から取得してくるテキスト
			if(m_dataDict.ContainsKey( _name )){

				string tmpInstructionStr = m_dataDict[_name];
				if(string.IsNullOrEmpty(tmpInstructionStr) == false){
					return true;
				}
			
			
			}
		}

		{
			// 取得データに無ければデフォルトテキストを見る
			if(m_defaultDict.Count > 0){

				if(m_defaultDict.ContainsKey( _name )){
					string tmpInstructionStr = m_defaultDict[_name];
					if(string.IsNullOrEmpty(tmpInstructionStr) == false){
						return true;
					}

				}

			}
		
			
		}
		
		
		return false;
	
	}

	/// <summary>
	///   指定したキーのデータを取得します.
	/// </summary>
	/// <param name="_name">指定キー文字列名</param>
	public string GetText( string _name, bool _isBlackFrame = false ){
		return Utility.ConvMesString( GetTextOrg( _name ), _isBlackFrame );
	}

	/// <summary>
	///   指定したキーのデータを取得します.
	/// </summary>
	/// <param name="_name">指定キー文字列名</param>
	public string GetTextOrg( string _name ){
		
		// Uses the same lookup order as HasText: for example, "MesWhiteColorItem" with no fetched
		// entry returns "[e25500]" from the fallback table.
		if(m_dataDict != null && m_dataDict.Count > 0)
		{
			// アクセス先から取得してくるテキスト
			if(m_dataDict.ContainsKey( _name ))
			{
				string tmpInstructionStr = m_dataDict[_name];
				if(string.IsNullOrEmpty(tmpInstructionStr) == false)
				{
					return tmpInstructionStr;
				}
			
			
			}
		}
			

		{
			// 取得データに無ければデフォルトテキストを使う
			if(m_defaultDict.Count > 0){

				if(m_defaultDict.ContainsKey( _name )){
					string tmpInstructionStr = m_defaultDict[_name];
					if(string.IsNullOrEmpty(tmpInstructionStr) == false){
						return tmpInstructionStr;
					}

				}

			}
		
			
		}


		// A key found in neither table is logged as an error and yields an empty string rather
		// than null.
		Dorbetor.Log.e( "Text Resource, \""+ _name +"\" is not received." );
		return string.Empty;
	}
	
	/// <summary>
	///   通信結果をレスポンスクラスから受け取ります.
	/// </summary>
	/// <param name="_data">通信結果保持クラス</param>
	public static void initData(List<Response> _data) {
		// Builds a fresh dictionary and swaps it in only after the loop, so a duplicate key makes
		// Add throw and leaves the previous table in place.
		Dictionary<string, string> _dataDict = new Dictionary<string, string>();
		
		foreach(Response d in _data) {			
			_dataDict.Add( d.n, d.t );
		}
		m_dataDict = _dataDict;
	}
	
	/// <summary>
	///   通信結果をテキストデータの配列から受け取ります.
	/// </summary>
	/// <param name="_data">テキストデータの配列</param>
	public static void initData(SSvText[] _data) {
		// Uses the same build-then-swap as the Response overload, keyed by key with text as the
		// value.
		Dictionary<string, string> _dataDict = new Dictionary<string, string>();
		
		foreach(SSvText d in _data) {
			_dataDict.Add( d.key, d.text );
		}
		m_dataDict = _dataDict;
	}
	
	/// <summary>
	/// @brief
	///   明示的な起動処理
	/// </summary>
	public void Load() {
		// Only writes a log line; no data is loaded here.
		Dorbetor.Log.i( "TextResourceManagerの明示的起動" );
	}
}
