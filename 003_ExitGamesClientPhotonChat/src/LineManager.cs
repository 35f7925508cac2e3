/*
 * Holds a Unity singleton login module, a small per-frame step runner, screen-size helpers, a
 * hand-written JSON reader with its exception type, a singleton base class and a chat channel
 * message store. LineManager derives from SingletonBase, so Awake registers the first instance and
 * keeps it across scene loads. Start then loads Init into the Procedure, and the first Update runs
 * Init, which sets the shared initialized flag and empties the step. Until that frame, guest login
 * and SendMessage report false through their callbacks, and IsLoginSuccess returns false.
 * ServerSimpleJSON walks one string with a shared cursor, each j-method starting at the current
 * character and leaving the cursor just past what it read, and reports syntax failures as
 * JSONFormatException with a code and position. ChatChannel keeps senders and messages in two
 * lists that its methods grow and clear together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// LINE モジュール
/// </summary>
public abstract class LineManager : SingletonBase<LineManager>
{
    /// <summary>
    /// Protected, so only a derived class can be constructed; LineManager itself is abstract.
    /// </summary>
    protected LineManager()
    {
    }

    /// <summary>
    /// Static, so the login state is shared by every LineManager instance and outlives the
    /// singleton object. initLoginInfo resets it to NONE, and RequestGuestLogin moves it to
    /// GUEST_LOGIN.
    /// </summary>
    public static LOGIN_STATE m_LoginState = LOGIN_STATE.NONE;

    /// <summary>
    /// 利用可能な状態か
    /// </summary>
    private static bool m_Initialized = false;

    /// <summary>
    /// Per-frame step runner: Start loads Init into it and Update calls Execute every frame, so
    /// whatever Func holds runs once per frame until it is set to null. It starts empty, so an
    /// Update before Start does nothing.
    /// </summary>
    private Procedure m_Proc = new Procedure(null);

    /// <summary>
    /// Cleared only by initLoginInfo; GetAccessToken returns it as it is.
    /// </summary>
    private string m_AccessToken = string.Empty;

    /// <summary>
    /// Set only by SetUserProfile and cleared by initLoginInfo, together with m_userName.
    /// </summary>
    private string m_userID = string.Empty;

    private string m_userName = string.Empty;

    private int m_UserFriendMax = 0;

    /// <summary>
    /// Virtual so a derived manager can supply its own ID; no member here reads it.
    /// </summary>
    public virtual string m_ApplicationID
    {
        get
        {
            return "LG_APP_ID";
        }
    }

    /// <summary>
    /// Virtual so a derived manager can change it; the base returns 20, and no member here reads
    /// it.
    /// </summary>
    public virtual int m_TimeoutInterval
    {
        get
        {
            return 20;
        }
    }

    #region MONOBEHAVIOUR_FUNCTION

    /// <Summary>
    /// イベントの初期化を行います。
    /// </Summary>
    protected virtual void Start()
    {
        // Init is deferred to the first Update, so IsReady stays false for the rest of this frame;
        // callers that poll IsReady must wait at least one frame.
        this.m_Proc.Func = this.Init;
    }
    
    /// <Summary>
    /// 毎Frame事に行う処理を記述します。
    /// </Summary>
    protected virtual void Update()
    {
        // Runs the current step; once Init has cleared Func, this call does nothing each frame.
        this.m_Proc.Execute();
    }

    /// <summary>
    /// アプリフォーカス状態が切り替わったタイミングでコールされます。（エディタでは動作しません）
    /// </summary>
    /// <param name="pauseStatus">一時停止状態</param>
    protected virtual void OnApplicationPause(bool pauseStatus)
    {
    }
    #endregion MONOBEHAVIOUR_FUNCTION

    /// <summary>
    /// ログインリクエストがキャンセルされた時に呼ばれます。
    /// </summary>
    protected virtual void OnLoginRequestCancel()
    {
    }

    /// <summary>
    /// オブジェクトが開始および実行されているかを返します
    /// </summary>
    /// <returns>
    /// オブジェクトが開始されているかどうか
    /// </returns>
	public bool IsReady()
	{
		// True once Init has run in the first Update. The flag is static, so it stays true after
		// this instance is destroyed.
		return m_Initialized;
	}
	
	/// <summary>
	/// 処理を実行中かを返します。(MonoBehaviourが有効である必要があります)
	/// </summary>
	/// <returns>
	/// 実行中の処理があればtrue
	/// </returns>
    public bool IsExecProces()
    {
		// Func is non-null only between Start and the first Update, while Init is still waiting to
		// run.
		return (this.m_Proc.Func != null) ? true : false;
	}

    /// <summary>
    /// プロファイル情報を設定する
    /// </summary>
    /// <param name="userName">ユーザ名</param>
    /// <param name="userID">ユーザID</param>
    public void SetUserProfile(string userName, string userID)
    {
        // Stores both values without checking the initialized flag or the login state, and accepts
        // null or empty strings as given.
        m_userID = userID;
        m_userName = userName;
        
        return;
    }

    /// <summary>
    /// UserIDを取得する
    /// </summary>
    public string GetUserId()
    {
        return this.m_userID;
    }
    /// <summary>
    /// ユーザ名を取得する
    /// </summary>
    public string GetUserName()
    {
        return this.m_userName;
    }

    public string GetAccessToken()
    {
        return this.m_AccessToken;
    }

    /// <summary>
    /// ログイン状態を取得する
    /// </summary>
    public LOGIN_STATE GetLoginState()
    {
        // Reads the static state, so it reflects changes made through any instance.
        return m_LoginState;
    }

    /// <summary>
    /// ログインが完了しているかを返す
    /// </summary>
    public bool IsLoginSuccess()
    {
        // Both conditions are needed. A GUEST_LOGIN state, for example, returns false here, so a
        // guest login does not count as a completed login.
        if (!m_Initialized)
        {
            return false;
        }
        if (m_LoginState == LOGIN_STATE.LOGIN)
        {
            return true;
        }
        return false;
    }

    public int GetUserFriendMax()
    {
        return m_UserFriendMax;
    }

    /// <summary>
    /// ログイン情報を初期化する
    /// </summary>
    public void initLoginInfo()
    {
        // Before Init has run, this returns without clearing anything, so a profile set earlier
        // stays in place.
        if (!m_Initialized)
        {
            return;
        }
        m_AccessToken = string.Empty;
        m_LoginState = LOGIN_STATE.NONE;
        m_UserFriendMax = 0;
        m_userID = string.Empty;
        m_userName = string.Empty;
    }

    #region GUEST_LOGIN

    /// <summary>
    /// ゲストログインを行う
    /// </summary>
    /// <param name="_strAppUserID">ゲスト名</param>
    /// <param name="endcb">終了時のコールバック</param>
    public void RequestGuestLogin(string _strAppUserID, GuestLoginResponse endcb)
    {
        // Before initialization, the callback is invoked at once with false and the state is left
        // unchanged.
        if (!m_Initialized)
        {
            endcb(false);
            return;
        }
        // The state passes through REQUEST_GUEST_LOGIN and ends as GUEST_LOGIN within the same
        // call, before the callback runs.
        m_LoginState = LOGIN_STATE.REQUEST_GUEST_LOGIN;
        m_LoginState = LOGIN_STATE.GUEST_LOGIN;
        // The callback runs synchronously, before RequestGuestLogin returns.
        endcb(true);
    }

    /// <summary>
    /// ログイン情報を削除する
    /// </summary>
    public void RequestDeleteAuthInfo()
    {
        // Forwards to PostLogout; the stored token, profile and state are reset by initLoginInfo
        // instead.
        PostLogout();
    }

    #endregion GUEST_LOGIN
    #region SEND_MESSAGE

    /// <summary>
    /// メッセージを送る
    /// </summary>
    /// <param name="_strTemplateId">メッセージテンプレート名</param>
    /// <param name="_strMessage">送るメッセージ</param>
    /// <param name="requestUserID">送るユーザのID、複数人なら「,」で区切る</param>
    /// <param name="endcb"></param>
    public void SendMessage(string _strTemplateId, string _strMessage, string requestUserID, SendMessageResponse endcb)
    {
        // Both branches report false through the callback; only the initialized branch writes the
        // log line.
        if (!m_Initialized)
        {
            endcb(false);
            return;
        }

        endcb(false);
        AppLog("LineManager::SendMessage()");
        return;
    }

    #endregion SEND_MESSAGE

	/// <summary>
	/// ログイン状態を確認する
	/// </summary>
    public void checkAuthValid(checkAuthValidResponse endcb)
    {
        // Calls back with false without checking the initialized flag, then logs the call.
        endcb(false);
        AppLog("LineManager::checkAuthValid()");
        return;
    }

    #region PRIVATE_FUNC

    /// <summary>
    /// ログイン後処理
    /// </summary>
    private static void PostLogin()
    {
    }

    private static void PostLogout()
    {
        return;
    }

    /// <summary>
    /// サービス終了時にこの関数を呼び出す
    /// </summary>
    private static void Quit()
    {
        AppLog("LineManager::Quit");
    }

    /// <summary>
    /// ログメソッド
    /// </summary>
    /// <param name="_mes">ログ出力メッセージ</param>
    private static void AppLog(string _mes)
    {
        // Every log line from this class goes through AppDebug.Log.
        AppDebug.Log(_mes);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        // Runs once, from the procedure on the first Update after Start. It sets the static flag
        // that IsReady, IsLoginSuccess and the request methods check.
        m_Initialized = true;
        // 待機中処理をやめる
        m_Proc.Func = null;
    }

    #pragma warning disable RECODE_ERROR_CODE_NAME_001
    /// <summary>
    /// Values are assigned explicitly and skip numbers, so reordering members does not change them;
    /// EC_UNKNOWN is the only negative value.
    /// </summary>
    public enum ErrorCode
    {
        EC_NONE = 0,
        EC_INTERNAL_ERROR = 1,
        EC_INVALID_INPUT_PARAM = 2,
        EC_LOGIN_DETECTED_CHEAT = 11,
        EC_LOGIN_CANCEL = 12,
        EC_LOGIN_PROFILE_ERROR = 13,
        EC_LOGIN_DETECTED_APP_MODIFICATION = 15,
        EC_LOGIN_DETECTED_BLUESTACK = 16,
        EC_EXPIRED_ACCESS_TOKEN = 21,
        EC_NOT_EXIST_ACCESS_TOKEN = 22,
        EC_CHANNEL_API_FAIL = 31,
        EC_PLATFORM_MISSING_CONFIGURATION = 41,
        EC_PLATFORM_AUTHORIZATION_AGENT_NOT_AVAILABLE = 42,
        EC_PLATFORM_INTERNAL_INCONSISTENCY = 43,
        EC_PLATFORM_INVALID_SERVER_RESPONSE = 44,
        EC_PLATFORM_AUTHORIZATION_FAILED = 46,
        EC_UNKNOWN = -1
    }
    #pragma warning restore RECODE_ERROR_CODE_NAME_001

    #pragma warning disable RECODE_NAME_004
    /// <summary>
    /// ログイン状態
    /// </summary>
    public enum LOGIN_STATE
    {
        // ログアウト状態
        NONE,

        // ログイン済み
        LOGIN,

        // ゲストログイン済み
        GUEST_LOGIN,

        // ログイン失敗
        FAILED,

        // ログインリクエスト中
        REQUEST_LOGIN,

        // ゲストログインリクエスト中
        REQUEST_GUEST_LOGIN
    }

    //ログイン状態が失敗の場合のエラー
    public enum LOGIN_ERROR_STATE
    {
        /// <summary>
        /// NONE is the enum's zero value, and so the default for an unset field of this type.
        /// </summary>
        NONE,
        NULL_API_INSTANCE,//要求するべきAPIが存在しない
        NULL_AUTH_INFO,//認証失敗要因で作られなかった
        FAILED_LOGIN,//ログインの成功と失敗が入る
        FAILED_WEB_LOGIN,//ログインの成功と失敗が入る
        FAILED_AUTHORIZATION,//認証失敗
        FAILED_INVALID_SERVER_RESPONSE,//ログイン失敗
    }

    /// <summary>
    /// ゲストログインレスポンス
    /// </summary>
    /// <param name="success">ゲストログイン済みかどうか</param>
    public delegate void GuestLoginResponse(bool success);
    #pragma warning restore RECODE_NAME_004

    /// <summary>
    /// メッセージ送信レスポンス
    /// </summary>
    /// <param name="success">送信に成功した場合true</param>
    public delegate void SendMessageResponse(bool success);

    #pragma warning disable RECODE_NAME_004
    /// <summary>
    /// authorization取得レスポンス
    /// </summary>
    /// <param name="success">有効である場合true</param>
    public delegate void checkAuthValidResponse(bool success);
    #pragma warning restore RECODE_NAME_004

    #endregion PRIVATE_FUNC

    /// <summary>
    /// シングルトン初期化
    /// </summary>
    protected override void OnSingletonAwake()
    {
    }

    /// <summary>
    /// 後始末
    /// </summary>
    protected override void OnSingletonDestroy()
    {
    }
}
/// <summary>
/// Procedure
/// </summary>
public class Procedure
{

	// constructor ----------
    public Procedure() { m_Func = null; }
    /// <summary>
    /// constructor : 汎用手順
    /// </summary>
	public Procedure( System.Action f ) { m_Func = f; }
    // ---------- constructor



	#region In/OUT member
    /// <summary>
    /// member : 汎用手順
    /// </summary>
    private System.Action m_Func = null;
    /// <summary>
    /// Setting Func replaces the current step without running it; the next Execute call runs it.
    /// </summary>
    public System.Action Func
	{
		set
		{
			// Logs the new target before the swap, only when Verbose is on.
			VerbosePrint( value );
			m_Func = value;
		}
		get{ return m_Func; }
	}
    /// <summary>
    /// member : 実行関数
    /// </summary>
    public System.Action FuncExec
    {
        // Write-only. Unlike Func, this setter runs the new step at once, inside the setter, and
        // later Execute calls run it again.
        set
        {
            VerbosePrint(value);
            m_Func = value;
            Execute();
        }
    }

    /// <summary>
    /// member : 実行時に出力するログ状態
    /// </summary>
    private bool m_Verbose = false;
	/// <summary>
	/// Off by default; only VerbosePrint reads it.
	/// </summary>
	public bool Verbose
	{
		get{ return m_Verbose; }
		set{ m_Verbose = value; }
	}
	#endregion In/OUT member



	// destructor ----------
	~Procedure() { m_Func = null; }
	// ---------- destructor
    
    
    /// <summary>
    /// 処理の実行
    /// </summary>
    public void Execute()
    {
        // The null check turns an empty procedure into a no-op, which is how LineManager idles
        // after Init.
        if (m_Func != null)
        {
            m_Func();
        }
    }



	/// <summary>
	/// ログ出力
	/// </summary>
	/// <param name="func">処理したい関数</param>
	private void VerbosePrint( System.Delegate func )
	{
		if( Verbose == true )
		{
			// func.Method.Name gives the target method's name; a null value logs as (null).
			AppDebug.Log( "Procedure Set to Function \"" + ( func != null ? func.Method.Name : "(null)" ) + "\"" );
		}
	}
}
public class ScreenInfo
{
    /// <summary>
    /// Unity's Screen.width and Screen.height give the current screen size in pixels.
    /// </summary>
    public static int GetRenderScreenWidth()
    {
        return UnityEngine.Screen.width;
    }

    public static int GetRenderScreenHeight()
    {
        return UnityEngine.Screen.height;
    }
}

// ServerMessageParser.cs から移植するのだ
public class ServerSimpleJSON
{
    /// <summary>
    /// The whole input; parse normalizes its line endings before any reading starts.
    /// </summary>
    private string stBuffer;
    /// <summary>
    /// Shared cursor: each j-method reads from here and leaves it just past what it consumed.
    /// </summary>
    private int iIndex;
    /// <summary>
    /// Starts at 1 and counts the newlines that skipSpace passes; exception positions use iIndex
    /// instead.
    /// </summary>
    private int iLine;
    /// <summary>
    /// When true, jNumber returns each number as its source text, trailing spaces trimmed, instead
    /// of a long or float.
    /// </summary>
    private bool boolAllString;

    public ServerSimpleJSON(string stJSONString, bool boolAllString)
    {
        this.stBuffer = stJSONString;
        this.iIndex = 0;
        this.iLine = 1;

        this.boolAllString = boolAllString;

        // レスポンスが0バイトだった場合は解析を行わず終了
        if (this.stBuffer.Length == 0)
        {
            // An empty string is rejected before any parsing, with ERRCODE_RESPONSE_NONE and index
            // 0.
            throw new JSONFormatException(
                JSONFormatException.ERRCODE_RESPONSE_NONE,
                0,
                "*** NO RESPONSE ***");
        }
    }

    public System.Collections.Generic.Dictionary<string, object> parse()
    {
        try
        {
            // CRLF is replaced first, then lone CR, so "\r\n" becomes one '\n' rather than two,
            // and skipSpace counts each line break once.
            stBuffer = stBuffer.Replace("\r\n", "\n");
            stBuffer = stBuffer.Replace("\r", "\n");
            // The top level must be an object, and no whitespace is skipped first, so a leading
            // space or '[' fails in jObject.
            return (this.jObject());
        }
        catch (System.Exception)
        {
            // The bare throw rethrows with the original stack trace, so JSONFormatException
            // reaches the caller unchanged.
            throw;
        }
    }

    public void updateIndex()
    {
        this.iIndex++;
    }

    public void backwardIndex()
    {
        this.iIndex--;
    }

    public void skipSpace()
    {
        // Stops at the first non-whitespace character. Running off the end of the buffer throws
        // IndexOutOfRangeException from the string indexer, not JSONFormatException.
        while ((stBuffer[this.iIndex] == ' ') ||
          (stBuffer[this.iIndex] == '\t') ||
          (stBuffer[this.iIndex] == '\r') ||
          (stBuffer[this.iIndex] == '\n'))
        {
            if (stBuffer[this.iIndex] == '\n')
            {
                iLine++;
            }
            iIndex++;
        }

        return;
    }

    public bool checkChar(char chKeyword)
    {
        // Consumes the character only on a match, so a failed check leaves the cursor on the
        // offending character for the error message.
        if (stBuffer[this.iIndex] == chKeyword)
        {
            this.iIndex++; return (true);
        }

        return (false);
    }

    public System.Collections.Generic.Dictionary<string, object> jObject()
    {
        System.Collections.Generic.Dictionary<string, object> dictionaryObject = new System.Collections.Generic.Dictionary<string, object>();

        if (this.checkChar('{') == false)
        {
            throw new JSONFormatException(
                JSONFormatException.ERRCODE_NO_BRACKET_OPEN,
                this.iIndex,
                this.iIndex.ToString() + ": オブジェクトは '{' ではじまるべきです、'{' がありません (" + this.stBuffer[this.iIndex] + ")");
        }

        this.skipSpace();
        while (stBuffer[this.iIndex] != '}')
        {
            this.skipSpace();

            if (this.checkChar('\"') == false)
            {
                throw new JSONFormatException(
                    JSONFormatException.ERRCODE_NO_DQUOTE,
                    this.iIndex,
                    this.iIndex.ToString() + ": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" +
                    this.stBuffer[this.iIndex] + ")");
            }

            // checkChar has already consumed the opening quote, which is where jString expects to
            // start.
            string stVariableName = this.jString();

            this.skipSpace();

            if (this.checkChar(':') == false)
            {
                throw new JSONFormatException(
                    JSONFormatException.ERRCODE_NO_COLON,
                    this.iIndex,
                    this.iIndex.ToString() + ": オブジェクト名の次はコロンであるべきです、コロンがありません (" + this.stBuffer[this.iIndex] + ")");
            }

            this.skipSpace();

            // A repeated name overwrites the earlier value through the indexer, so the last one
            // wins.
            dictionaryObject[stVariableName] = this.jValue();

            this.skipSpace();

            // A comma is consumed if present; the loop then tests for '}' again.
            if (stBuffer[this.iIndex] == ',')
            {
                this.updateIndex();
            }

        }

        this.skipSpace();

        // The loop only ends on '}', so this check consumes it.
        if (this.checkChar('}') == false)
        {
            throw new JSONFormatException(
                JSONFormatException.ERRCODE_NO_BRACKET_CLOSE,
                this.iIndex,
                this.iIndex.ToString() + ": オブジェクトの最後は '}' であるべきです、'}'がありません (" + this.stBuffer[this.iIndex] + ")");
        }

        return (dictionaryObject);
    }

    /// <summary>
    /// Starts just after the opening quote and scans to the next unescaped quote; a backslash skips
    /// the following character, so \" does not end the string. Example: for ab\"c" with the cursor
    /// on a, the backslash at 2 skips to 3, the scan stops on the quote at 5 and the cursor ends at
    /// 6.
    /// </summary>
    public string jString()
    {
        int iStringHead = this.iIndex;

        while (this.stBuffer[this.iIndex] != '"')
        {
            if (stBuffer[this.iIndex] == '\\')
            {
                updateIndex();
            }

            this.updateIndex();
        }

        this.updateIndex();

        // The cursor sits one past the closing quote, hence the -1: the example slices 5
        // characters, ab\"c, which Regex.Unescape turns into ab"c.
        return System.Text.RegularExpressions.Regex.Unescape(this.stBuffer.Substring(iStringHead, this.iIndex - iStringHead - 1));
    }

    public object jValue()
    {
        // Dispatches on the first character. The string, true, false and null cases step past that
        // character before handing off, while numbers, objects and arrays read it again
        // themselves.
        switch (stBuffer[this.iIndex])
        {
            case '\"':
                this.updateIndex();
                return (this.jString());
            case '-':
            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
                return (this.jNumber());
            case '{':
                return (this.jObject());
            case '[':
                return (this.jArray());
            // Letters match in either case, and jTrue uppercases the rest, so TRUE and True are
            // accepted as well as true.
            case 't':
            case 'T':
                this.updateIndex();
                return (this.jTrue());
            case 'f':
            case 'F':
                this.updateIndex();
                return (this.jFalse());
            case 'n':
            case 'N':
                this.updateIndex();
                return (this.jNull());
            default:
                throw new JSONFormatException(
                    JSONFormatException.ERRCODE_VALUE_HEAD_INVALID,
                    this.iIndex,
                    this.iIndex.ToString() + ": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + this.stBuffer[this.iIndex] + ")");
        }
    }

    /// <summary>
    /// Takes every character up to the next '}', ']' or ',', so spaces before the delimiter are
    /// part of the slice. Both parsers below accept trailing whitespace, and the all-string mode
    /// trims it.
    /// </summary>
    public object jNumber()
    {
        int iNumberHead = this.iIndex;

        while ((stBuffer[this.iIndex] != '}') && (stBuffer[this.iIndex] != ']') && (stBuffer[this.iIndex] != ','))
        {
            this.updateIndex();
        }

        string stNumber = this.stBuffer.Substring(iNumberHead, this.iIndex - iNumberHead);
        if (boolAllString) { return stNumber.TrimEnd(); } // 全て文字列の特殊対応

        long iValue = 0;
        float sfValue = 0;

        // A dot chooses float, otherwise long. An exponent without a dot, such as 1e5, goes to
        // long.TryParse and fails with ERRCODE_VALUE_INT.
        if (stNumber.IndexOf('.') >= 0)
        {
            // InvariantCulture fixes '.' as the decimal mark whatever the device locale, so "3.5"
            // gives 3.5f. AllowThousands would also allow ',', but the scan never includes one.
            if (float.TryParse(stNumber, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out sfValue) == false)
            {
                throw new JSONFormatException(
                    JSONFormatException.ERRCODE_VALUE_FLOAT,
                    this.iIndex,
                    this.iIndex.ToString() + ": 値（浮動小数点）の取得に失敗しました、構文解析を中止します");
            }

            return (sfValue);
        }
        else
        {
            // Uses the current culture and the default integer style; values outside the long
            // range fail and throw ERRCODE_VALUE_INT.
            if (long.TryParse(stNumber, out iValue) == false)
            {
                throw new JSONFormatException(
                    JSONFormatException.ERRCODE_VALUE_INT,
                    this.iIndex,
                    this.iIndex.ToString() + ": 値（整数）の取得に失敗しました、構文解析を中止します");
            }

            return (iValue);
        }
    }

    public System.Collections.Generic.List<object> jArray()
    {
        List<object> arrayObject = new List<object>();

        if (this.checkChar('[') == false)
        {
            throw new JSONFormatException(
                JSONFormatException.ERRCODE_VALUE_ARRAY_OPEN,
                this.iIndex,
                this.iIndex.ToString() + ": 配列は '[' ではじまるべきです、'[' がありません (" + this.stBuffer[this.iIndex] + ")");
        }

        this.skipSpace();

        // Elements are read until ']' and each goes through jValue, so arrays and objects nest as
        // deep as the call stack allows.
        while (this.stBuffer[this.iIndex] != ']')
        {
            this.skipSpace();
            arrayObject.Add(this.jValue());

            this.skipSpace();
            if (this.stBuffer[this.iIndex] == ',')
            {
                this.updateIndex();
            }
        }
        this.skipSpace();

        if (this.checkChar(']') == false)
        {
            throw new JSONFormatException(
                JSONFormatException.ERRCODE_VALUE_ARRAY_CLOSE,
                this.iIndex,
                this.iIndex.ToString() + ": 配列の最後は ']' であるべきです、']'がありません (" + this.stBuffer[this.iIndex] + ")");
        }

        return (arrayObject);
    }

    public bool jTrue()
    {
        // jValue has consumed the 't', so three letters remain. If fewer than three characters are
        // left, Substring throws ArgumentOutOfRangeException, not JSONFormatException.
        if (stBuffer.Substring(this.iIndex, 3).ToUpper() == "RUE")
        {
            this.iIndex += 3;
            return (true);
        }

        throw new JSONFormatException(
            JSONFormatException.ERRCODE_VALUE_TRUE,
            this.iIndex,
            this.iIndex.ToString() + ": true を検知できませんでした");
    }

    public bool jFalse()
    {
        // The 'f' was consumed by jValue, so four more letters are compared, in either case.
        if (stBuffer.Substring(this.iIndex, 4).ToUpper() == "ALSE")
        {
            this.iIndex += 4;
            return (false);
        }

        throw new JSONFormatException(
            JSONFormatException.ERRCODE_VALUE_FALSE,
            this.iIndex,
            this.iIndex.ToString() + ": false を検知できませんでした");
    }

    public object jNull()
    {
        // Compares the three letters after the 'n' that jValue consumed, in either case, and moves
        // the cursor past them on a match.
        if (stBuffer.Substring(this.iIndex, 3).ToUpper() == "ULL")
        {
            this.iIndex += 3;
            return (true);
        }

        throw new JSONFormatException(
            JSONFormatException.ERRCODE_VALUE_NULL,
            this.iIndex,
            this.iIndex.ToString() + ": null を検知できませんでした");
    }
}

/// <summary>
/// Exceptionを継承し、JSONの解析の際発生しうるエラーを定義する
/// </summary>
public class JSONFormatException : System.Exception
{
    // エラー定義
    public const int
        ERRCODE_UNKNOWN = 0,                // 原因不明
        ERRCODE_RESPONSE_NONE = 1,          // レスポンスが無い

        ERRCODE_NO_BRACKET_OPEN = 0x10,     // ブラケットOPEN忘れ
        ERRCODE_NO_DQUOTE = 0x11,           // 引用符忘れ
        ERRCODE_NO_COLON = 0x12,            // コロン忘れ
        ERRCODE_NO_BRACKET_CLOSE = 0x13,    // ブラケットCLOSE忘れ

        ERRCODE_VALUE_HEAD_INVALID = 0x20,  // 値の開始文字が规定されているの範囲外
        ERRCODE_VALUE_FLOAT = 0x21,         // 値（実数）取得失敗
        ERRCODE_VALUE_INT = 0x22,           // 値（整数）取得失敗
        ERRCODE_VALUE_TRUE = 0x23,          // 値（論理？）取得失敗
        ERRCODE_VALUE_FALSE = 0x24,         // 値（論理？）取得失敗
        ERRCODE_VALUE_NULL = 0x25,          // 値（論理？）取得失敗
        ERRCODE_VALUE_ARRAY_OPEN = 0x28,    // 配列ブラケットOPEN忘れ
        ERRCODE_VALUE_ARRAY_CLOSE = 0x29,   // 配列ブラケットCLOSE忘れ

        ERRCODE_VALUE_DATETIME_SPLIT1 = 0x30,   // "="分割失敗
        ERRCODE_VALUE_DATETIME_SPLIT2 = 0x31,   // ":"分割失敗
        ERRCODE_VALUE_DATETIME_SPLIT3 = 0x32,   // "-"分割失敗

        ERRCODE_VALUE_DATETIME_YEAR = 0x38,     // 日付解析（年）失敗
        ERRCODE_VALUE_DATETIME_MONTH = 0x39,    // 日付解析（月）失敗
        ERRCODE_VALUE_DATETIME_DAY = 0x3a,      // 日付解析（日）失敗
        ERRCODE_VALUE_DATETIME_HOUR = 0x3b,     // 日付解析（時）失敗
        ERRCODE_VALUE_DATETIME_MINUTE = 0x3c,   // 日付解析（分）失敗
        ERRCODE_VALUE_DATETIME_SECOND = 0x3d;   // 日付解析（秒）失敗

    // メンバー変数
    public int ErrorCode;
    /// <summary>
    /// For parse errors, this is the buffer position where the error was detected, the same number
    /// that starts the message.
    /// </summary>
    public int Index;

    public JSONFormatException(int errorCode, int index, string message)
        : base(message)
    {
        this.ErrorCode = errorCode;
        this.Index = index;

        return;
    }
}

/// <summary>
/// シングルトン基底クラス
/// このクラスを継承してシングルトンを実装します
/// 継承側はDelegate宣言に対応するEvent宣言を持っていないものをTypeにします
/// </summary>
public class SingletonBase<Type> : MonoBehaviour where Type : UnityEngine.MonoBehaviour
{
    /// <summary> インスタンス </summary>
    private static Type s_Instance = null;

    /// <summary>
    /// インスタンスゲッタ
    /// </summary>
    public static Type Instance
    {
        // Null until the first Type instance wakes, and null again after that instance is
        // destroyed.
        get { return s_Instance; }
    }

    #region MONOBEHAVIOUR_FUNCTION

    /// <summary>
    /// 初期化処理を呼びます。
    /// シーンが代われば無条件でDestroyしてしまいます。
    /// </summary>
    private void Awake()
    {
        // 既にインスタンスが存在する場合、自分を削除する。
        if (null != s_Instance)
        {
            // A later copy destroys its whole GameObject, not only this component, so other
            // components on that object go with it.
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }

        // Instance に代入できない場合
        s_Instance = this as Type;
        // The cast yields null when this component is not a Type; the object is then destroyed and
        // s_Instance stays null.
        if (null == s_Instance)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }

        // Runs the derived hook before DontDestroyOnLoad, and only for the instance that won.
        this.OnSingletonAwake();

        // 初期化
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Destroy時に呼ばれます。
    /// 自分自身のインスタンスを持っていた部分をnullにします。
    /// </summary>
    private void OnDestroy()
    {
        // 自分のインスタンスなら消す
        if (s_Instance == this)
        {
            // The check above means a duplicate destroyed in Awake neither clears the live
            // instance nor runs its cleanup hook.
            s_Instance = null;

            this.OnSingletonDestroy();
        }
    }

    #endregion MONOBEHAVIOUR_FUNCTION

    /// <summary>
    /// Empty hooks for derived classes; LineManager overrides both with empty bodies.
    /// </summary>
    protected virtual void OnSingletonAwake() { }
    protected virtual void OnSingletonDestroy() { }
}
namespace ExitGames.Client.Photon.Chat
{
    /// <summary>A channel of communication in Photon Chat, updated by ChatClient and provided to IChatClientListener.</summary>
    /// <remarks>This is a thin wrapper around the basic dictionary we use internally.</remarks>
    public class ChatChannel
    {
        /// <summary>Name of the channel.</summary>
        public readonly string Name;

        /// <summary>All the messages sent into this channel. Senders and Messages are index-aligned.</summary>
        public readonly List<string> Senders = new List<string>();

        /// <summary>All messages in this channel.</summary>
        public readonly List<System.Object> Messages = new List<System.Object>();


        /// <summary>Used internally to create new channels. This does not create a channel on the server!</summary>
        public ChatChannel(string name)
        {
            this.Name = name;
        }

        /// <summary>Indicates if this channel is private (which changes how messages are routed).</summary>
        public bool IsPrivate { get; protected internal set; }

        /// <summary>Gets the number of messages currently cached for this channel.</summary>
        public int MessageCount { get { return this.Messages.Count; } }

        /// <summary>
        /// Appends to both lists together, so Senders[i] still names the sender of Messages[i].
        /// </summary>
        public void Add(string sender, System.Object message)
        {
            this.Senders.Add(sender);
            this.Messages.Add(message);
        }

        /// <summary>
        /// Callers must pass arrays of equal length to keep the two lists index-aligned.
        /// </summary>
        public void Add(string[] senders, object[] messages)
        {
            this.Senders.AddRange(senders);
            this.Messages.AddRange(messages);
        }

        /// <summary>
        /// Clears both lists together; Name and IsPrivate are kept.
        /// </summary>
        public void ClearMessages()
        {
            this.Senders.Clear();
            this.Messages.Clear();
        }
    }
}
