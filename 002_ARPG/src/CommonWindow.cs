/*
 * Shows a single persistent modal dialog whose heading, body, button labels, button count and URLs
 * come from templates keyed by name, and queues further requests while one is visible. Templates
 * are loaded through the static initData overloads; Open clones the named template into m_data,
 * fills the labels, wires the callbacks and keyboard or gamepad selection, then shows the window.
 * Opening while the window is visible appends a WaitList entry, and the text and callback setters
 * then write into that entry instead of the screen. A button press or Close hides the window, runs
 * any callback and opens the oldest queued entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonWindow : MonoSingleton<CommonWindow> {
	public void Load() {
        Dorbetor.Log.i("CommonWindow的明示起動");
	}

	/// <summary>
	/// Keeps this object across scene loads so the queue and the current window state survive scene
	/// changes.
	/// </summary>
	private void Awake()
	{
        //シーン遷移で削除されないように
        Dorbetor.Scene.DontDestroyOnLoad(gameObject);
    }

    //-------------------------------

    GameObject m_goWindow = null;		//ウインドウ

	UILabel m_head = null;		//ヘッド
	UILabel m_body = null;		//ボディ

	UILabel m_btn = null;		//中央ボタン
	UILabel m_btn1 = null;		//右ボタン
    UILabel m_btn2 = null;      //左ボタン

	/// <summary>
	/// Run by OnClickBtn1 and OnClickBtn2 respectively, after the window has been hidden.
	/// </summary>
	CallBack m_btn1CallBack = null;  //コールバック
    CallBack m_btn2CallBack = null;  //コールバック

    TweenAlpha m_anim = null; //アルファアニメ用

	public delegate void CallBack();
	public enum MODE
	{
		NO,
		BTN1,	//中央ボタン
		BTN2,	//右左ボタン
		MAX,
	}
	public enum DECIDE
	{
		NO,
		BTN1,	//中央ボタン
		BTN2,	//右左ボタン
		MAX,
	}

	Data m_data = new Data();

    /// <summary>
    /// One Open request made while the window was visible. Text fields stay null unless a setter is
    /// called while this is the last queued entry, and null keeps the template value, except the
    /// title, which OpenNext applies as an empty string.
    /// </summary>
    private class WaitList
    {
        public string mName;
        public CommonWindow.CallBack mBtn1Callback;
        public CommonWindow.CallBack mBtn2Callback;

        public string mTitle;
        public string mBody;
        public string mBtn1Str;
        public string mBtn2Str;
    };

    /// <summary>
    /// First in, first out: OpenNext always takes index 0.
    /// </summary>
    private List<WaitList> mWaitList = new List<WaitList>();

    public class Data {
		public MODE mode;
		public string type;
		public string headStr;
		public string bodyStr;
		public string btn1Str;
		public string btn2Str;
        public string btn1Url;
        public string btn2Url;

        /// <summary>
        /// Fallback used until an Open finds its template; its type "CmnWinErr" makes OnClickBtn1
        /// quit the application when no button-1 callback is set.
        /// </summary>
        public Data() {
			mode = MODE.BTN1;
			type = "CmnWinErr";
			headStr = "ネットワークエラー";
			bodyStr = "[3c1e0a]沒有辦法取得數據取[br]把應用程式結束";
			btn1Str = "是";
			btn2Str = string.Empty;
			btn1Url = string.Empty;
			btn2Url = string.Empty;
		}

        public Data( SSvCommonWindowData data ) {
            mode = (MODE)data.mode;
            type = data.type;
            headStr = data.head_str;
            bodyStr = data.body_str;
            btn1Str = data.btn1_str;
            btn2Str = data.btn2_str;
            btn1Url = data.url1;
            btn2Url = data.url2;
		}

		/// <summary>
		/// Shallow copy, so edits made to m_data while shown, such as overwriteTitle writing
		/// headStr, do not change the stored template; every field is a string or an enum.
		/// </summary>
		public Data Clone() {
			return (Data)MemberwiseClone();
		}
  	}
    
    //コモンウィンドウのデータ群を準備
	public static void initData(List<Data> data ) {
		// Built locally and assigned only after the loop; a duplicate type is logged, then
		// Dictionary.Add throws and m_dataDict keeps its old value.
		Dictionary<string,Data> dic = new Dictionary<string, Data>();
		for(int i = 0 , max = data.Count; i < max; ++i ) {
			if( dic.ContainsKey( data[i].type ) ) {
                Dorbetor.Log.e("CommonWindow : This key is already exists. :"+ data[i].type + ":"+ i.ToString());
			}
			dic.Add( data[i].type, data[i] );
		}
		m_dataDict = dic;
	}

    //コモンウィンドウのデータ群を準備
    public static void initData(SSvCommonWindowData[] data)
    {
        // Same duplicate handling as the list overload: logged, then Add throws before m_dataDict
        // is replaced.
        Dictionary<string, Data> dic = new Dictionary<string, Data>();
        foreach (SSvCommonWindowData elem in data)
        {
            if (dic.ContainsKey(elem.type))
            {
                Dorbetor.Log.e("CommonWindow : This key is already exists. :" + elem.type);
            }
            dic.Add(elem.type, new Data(elem));
        }
        m_dataDict = dic;
    }

    //コモンウィンドウのデータが準備できているか？
    public bool isReady
	{
		// Instance property over the static dictionary; it only reports whether an initData call
		// has completed.
		get{ return m_dataDict != null; }
	}

    //選択したボタンを返す
	public DECIDE GetDecide
	{
		get{ return m_decide; }
	}

    //表示状態
	public bool GetActive()
	{
        //ひとつでも開いていた場合は
        if (m_goWindow == null) return false;
        return m_goWindow.activeSelf;
	}

    //開く(サーバーエラー専用）
    public void Open(ServerWebResponse _res , CallBack _btn1CallBack , CallBack _btn2CallBack )
    {
        // Both buttons get non-null wrapper lambdas, so if "CmnSelStandard" is not registered the
        // error fallback picks BTN2 mode; the exception message replaces the template body.
        Open("CmnSelStandard", () => { if (_btn1CallBack != null) _btn1CallBack(); }, () => { if (_btn2CallBack != null) _btn2CallBack(); });
        SetBodyStr(_res.exception.Message);

        //WWWをDestroyする
        WebGUI.Destroy();
    }

	//開く(サーバーエラー専用）
	public void Open(ServerWebResponse _res , CallBack _btn1CallBack = null ) {
        // Stays -1 when the exception is not a ServerWebResponseException, which falls into the
        // default branch and is handled like state 2.
        int state = -1;

		ServerWebResponseException request = _res.exception as ServerWebResponseException;
	
        if (request != null)	state = request.state;

        // With templates loaded, the "NetErr" template supplies the texts; without them Open takes
        // its error path, so the heading and button label are set explicitly in the else branch.
        if (isReady)
        {
            //データのダウンロードを行える
            //UIを初期化済みとする
            switch (state)
            {
                // State 0 opens nothing and sets no body text, but WebGUI is still
                // destroyed below.
                case 0:
                    break;
                case 1:
                    Open("NetErr", () =>
                    {
                        if (_btn1CallBack != null) _btn1CallBack();
                    }, null);
                    break;
                case 2:
                default:
                    // State 2 and unknown states abort all server requests, run the caller's
                    // callback, then reboot to logout, in that order.
                    Open("NetErr", () =>
                    {
                        ServerWebAccessManager.ForceAbortAll();
                        if (_btn1CallBack != null) _btn1CallBack();
                        Boot.reboot(Boot.Reboot.Logout);
                    }, null);
                    break;
            }
        }
        else
        {
            //データのダウンロードを行えない
            //UIも初期化されていないので注意
            switch (state)
            {
                case 0:
                    break;
                case 1:
                    // m_dataDict is null here, so Open keeps the previous m_data strings and picks
                    // BTN1 mode because only the first callback is non-null.
                    Open(string.Empty,() =>
                    {
                        if (_btn1CallBack != null) _btn1CallBack();
                    }, null);
                    SetHeadStr(string.Empty);
                    SetBtn1Str("OK");
                    break;
                case 2:
                default:
                    Open(string.Empty, () =>
                    {
                        ServerWebAccessManager.ForceAbortAll();
                        if (_btn1CallBack != null) _btn1CallBack();
                        Boot.reboot(Boot.Reboot.Logout);
                    }, null);
                    SetHeadStr(string.Empty);
                    SetBtn1Str("To title");
                    break;
            }
        }
        // Applied after Open so it overrides the template or leftover body; if Open queued the
        // request, the text lands in the queued entry.
        if (state != 0) SetBodyStr(_res.exception.Message);
        //WWWをDestroyする
        WebGUI.Destroy();
	}
  
    /// <summary>
    /// These helpers write into the queued entry when the last Open was queued, otherwise into
    /// m_data and the visible labels. This one alone turns null into an empty string instead of
    /// ignoring it.
    /// </summary>
    private void overwriteTitle(string str)
    {
        if (str == null) str = string.Empty;
        if(mLastWaitList != null ) {
            mLastWaitList.mTitle = str;
        } else { 
            m_data.headStr = str;
            m_head.text = str;
        }
    }

    private void overwriteBody( string str ) {
        if (str == null) return;
        if (mLastWaitList != null)
        {
            mLastWaitList.mBody = str;
        }
        else
        {
            m_data.bodyStr = str;
            m_body.text = str;
        }
    }
    private void overwriteBtn1Str(string str)
    {
        if (str == null) return;
        if (mLastWaitList != null)
        {
            mLastWaitList.mBtn1Str = str;
        }
        else
        {
            // The same text goes to the centre and right labels because which one is visible
            // depends on the mode.
            m_btn.text = str;
            m_btn1.text = str;
        }
    }

    private void overwriteBtn2Str( string str )
    {
        if (str == null) return;
        if (mLastWaitList != null)
        {
            mLastWaitList.mBtn2Str = str;
        }
        else
        {
            m_btn2.text = str;
        }
    }

    private void overwriteBtn1Callback( CallBack cb )
    {
        if (cb == null) return;
        if (mLastWaitList != null)
        {
            mLastWaitList.mBtn1Callback = cb;
        }
        else { 
            m_btn1CallBack = cb;
        }
    }
    private void overwriteBtn2Callback(CallBack cb)
    {
        if (cb == null) return;
        if (mLastWaitList != null)
        {
            mLastWaitList.mBtn2Callback = cb;
        }
        else
        {
            m_btn2CallBack = cb;
        }
    }

    /// <summary>
    /// Open runs first so the template is applied, then the stored overrides go on top. If a
    /// callback already reopened the window, this Open re-queues the entry at the tail and
    /// RemoveAt(0) drops the head, so the overrides land on the new tail copy.
    /// </summary>
    private void OpenNext()
    {
        //待ち行列が出来ていれば順に開いていく
        if (mWaitList.Count > 0)
        {
            WaitList wait = mWaitList[0];
            Open(wait.mName, wait.mBtn1Callback, wait.mBtn2Callback);
            overwriteTitle(wait.mTitle);
            overwriteBody(wait.mBody);
            overwriteBtn1Str(wait.mBtn1Str);
            overwriteBtn2Str(wait.mBtn2Str);

            mWaitList.RemoveAt(0);
        }
    }

    //待ち行列にすでに同じ質問が登録されているかどうか
    public bool isExistInWaitList(string name)
    {
        // Compares names only and ignores the window currently on screen.
        foreach( WaitList elem in mWaitList)
        {
            if (elem.mName == name) return true;
        }
        return false;
    }

    //開く(通常）
    public void Open(string _name,	CallBack _btn1CallBack = null , CallBack _btn2CallBack = null )
    {
        Dorbetor.Log.d("CommonWindow.Open " + _name);
        // While visible the request is only recorded; mLastWaitList makes later Set calls target
        // it, e.g. Open("X") then SetBodyStr("y") stores "y" for X.
        if (GetActive())
        {
            var w = new WaitList();
            w.mName = _name;
            w.mBtn1Callback = _btn1CallBack;
            w.mBtn2Callback = _btn2CallBack;

            mWaitList.Add( w );

            mLastWaitList = w;

            Dorbetor.Log.w("CommonWindow.Open Add WaitList");

            return;
        }
        // Cleared so the setters target the visible window again.
        mLastWaitList = null;
		// The window and label references are looked up again on every direct open.
		GetGameObject();
		bool error = false;
		//データ未取得時
		if (m_dataDict == null)
		{
            Dorbetor.Log.e("Common window setting is not loaded.");
			error = true;
		}
		//登録されていない時
		else if (!m_dataDict.ContainsKey(_name))
		{
            Dorbetor.Log.e("Can't find common window type.: " + _name);
			error = true;
		}
		
		// On error only the mode changes; heading, body, button texts, type and URLs stay as
		// m_data held them, initially the default network-error Data. With no callbacks the mode
		// is NO, which reaches the default branch below and toggles no buttons.
		if (error)
		{
            //ボタン数が辻褄が合わない場合、最低限の２択表示
			m_data.mode = MODE.NO;
			if (_btn1CallBack != null) m_data.mode = MODE.BTN1;
			if (_btn2CallBack != null) m_data.mode = MODE.BTN2;
		}
		else
		{
			m_data = m_dataDict[_name].Clone();
		}

		if (m_anim) 
        {
            GameObject.Destroy(m_anim);
            m_anim = null;
        }
		// Fades the window from alpha 0 to 1 over 0.3 seconds; any earlier tween is destroyed
		// first so only one TweenAlpha sits on the window.
		SetTweenAlpha( m_goWindow, ref m_anim , 0.0f , 1.0f , 0.3f );

        //テキストの設定
		SetHeadStr( m_data.headStr );	//ヘッド
		// Pivot and colour are reset because callers may have changed them with SetBodyStrAlign or
		// SetBodyColor for an earlier window.
		SetBodyStrAlign( UIWidget.Pivot.Top );//ボディの配置
        SetBodyColor(Color.white);//色は指定しない
        SetBodyStr(m_data.bodyStr );	//ボディ
		SetBtn1Str( m_data.btn1Str );	//中央ボタン
		SetBtn2Str( m_data.btn2Str );	//右左ボタン

        //コールバックの設定
		m_btn1CallBack  = _btn1CallBack;	//中央ボタン
		m_btn2CallBack  = _btn2CallBack;	//右左ボタン


        //表示ボタンの処理・・・ボタンの数で変わる
        Transform tranParentCenter = m_btn.transform.parent;
        Transform tranParentBtn1 = m_btn1.transform.parent;
        Transform tranParentBtn2 = m_btn2.transform.parent;

        // mBtnTran is the button that keyboard or gamepad select clicks through OnClickBtnCode;
        // colliders are switched off until a button press or Close switches them back on.
        switch (m_data.mode)
        {
            case MODE.BTN1:
                //中央ボタン
                tranParentCenter.gameObject.SetActive(true);
                tranParentBtn1.gameObject.SetActive(false);
                tranParentBtn2.gameObject.SetActive(false);
                mBtnTran = tranParentCenter;

                {
                    //押下
                    var ev = new KeyboardGamepad.Event();
                    ev.mSelectBtnCb = this.OnClickBtnCode;
                    KeyboardGamepad.push(ev);
                    //他ボタンを遮断
                    KeyboardGamepad.EnablingColliders(false, float.MaxValue);
                }
                break;
            case MODE.BTN2:
                //最小限中央ボタンをけす
                m_btn.transform.parent.gameObject.SetActive(false);
                tranParentBtn1.gameObject.SetActive(true);
                tranParentBtn2.gameObject.SetActive(true);
                //どちらかのボタンのコールバックだが、クローズのみはブラックボタン扱い
                if (m_btn1CallBack == null && m_btn2CallBack != null)
                {
                    mBtnTran = tranParentBtn1;
                }
                else
                {
                    mBtnTran = tranParentBtn2;
                }
                {
                    //押下
                    var ev = new KeyboardGamepad.Event();
                    ev.mSelectBtnCb = this.OnClickBtnCode;
                    KeyboardGamepad.push(ev);
                    //他ボタンを遮断
                    KeyboardGamepad.EnablingColliders(false, float.MaxValue);
                }
                break;
            default:
                Dorbetor.Log.e("CommonWindow mode error. "+m_data.mode);
                break;
        }


        // Reset before showing so GetDecide reports NO until a button is pressed.
        m_decide  = DECIDE.NO;	//ボタンの押された状態
		m_goWindow.SetActive(true);			//表示オン
        
        //WWWをDestroyする
        WebGUI.Destroy();
	
    }

    /// <summary>
    /// Changes the buttons of the window already shown without touching callbacks or the queue. A
    /// lone btn2Txt moves into btn1Txt, so ("A", null) and (null, "A") both give one centre button;
    /// both null logs an error and changes nothing.
    /// </summary>
    public void UpdateButtonMode(string btn1Txt, string btn2Txt = null)
    {
        if (btn1Txt == null && btn2Txt != null)
        {
            btn1Txt = btn2Txt;
            btn2Txt = null;
        }

        MODE mode = MODE.NO;

        if (btn1Txt != null && btn2Txt != null)
        {
            mode = MODE.BTN2;
        }
        else if (btn1Txt != null && btn2Txt == null)
        {
            mode = MODE.BTN1;
        }

        //表示ボタンの処理・・・ボタンの数で変わる
        Transform tranParentCenter = m_btn.transform.parent;
        Transform tranParentBtn1 = m_btn1.transform.parent;
        Transform tranParentBtn2 = m_btn2.transform.parent;

        switch(mode)
        {
            case MODE.BTN1:
                //中央ボタン
                tranParentCenter.gameObject.SetActive(true);
                tranParentBtn1.gameObject.SetActive(false);
                tranParentBtn2.gameObject.SetActive(false);

                SetBtn1Str(btn1Txt);

            	// The previous select event is removed before a new one is pushed, so only one
            	// remains.
            	KeyboardGamepad.removeEventContainsCb(this.OnClickBtnCode);
                mBtnTran = tranParentCenter;
                {
                    //押下
                    var ev = new KeyboardGamepad.Event();
                    ev.mSelectBtnCb = this.OnClickBtnCode;
                    KeyboardGamepad.push(ev);
                    //他ボタンを遮断
                    KeyboardGamepad.EnablingColliders(false, float.MaxValue);
                }
                break;
            case MODE.BTN2:
                //最小限中央ボタンをけす
                m_btn.transform.parent.gameObject.SetActive(false);
                tranParentBtn1.gameObject.SetActive(true);
                tranParentBtn2.gameObject.SetActive(true);

                SetBtn1Str(btn1Txt);
                SetBtn2Str(btn2Txt);

            	KeyboardGamepad.removeEventContainsCb(this.OnClickBtnCode);
                //どちらかのボタンのコールバックだが、クローズのみはブラックボタン扱い
                if (m_btn1CallBack == null && m_btn2CallBack != null)
                {
                    mBtnTran = tranParentBtn1;
                }
                else
                {
                    mBtnTran = tranParentBtn2;
                }
                {
                    //押下
                    var ev = new KeyboardGamepad.Event();
                    ev.mSelectBtnCb = this.OnClickBtnCode;
                    KeyboardGamepad.push(ev);
                    //他ボタンを遮断
                    KeyboardGamepad.EnablingColliders(false, float.MaxValue);
                }
                break;
            default:
                // Logs m_data.mode, the mode from the last Open, not the local mode computed here.
                Dorbetor.Log.e("CommonWindow mode error. "+m_data.mode);
                break;
        }
    }

    /// <summary>
    /// True when the left button's container is active, which only BTN2 mode switches on.
    /// </summary>
    public bool is2BtnMode
    {
        get{
            //２ボタンが表示されていれば
            return m_btn2.transform.parent.gameObject.activeSelf;
        }
    }

	//ヘッド文字列セット
	public void SetHeadStr( string _str )
	{
		// Null or empty becomes empty so ConvMesString always gets a string; the heading passes
		// true and the body passes false as its second argument.
		if (string.IsNullOrEmpty( _str ))
		{
			_str = string.Empty;
		}
		overwriteTitle( Utility.ConvMesString(_str , true) );
	}

	//ヘッド文字列取得
	public string GetHeadStr()
	{
		// Reflects m_data, which the setters update only when the window was opened directly, not
		// queued.
		return m_data.headStr;
	}

	//ボディ分セット
	public void SetBodyStr( string _str )
	{
        Debug.Log("commonwindow SetBodyStr: " + _str);
        if (string.IsNullOrEmpty( _str ))
		{
			_str = string.Empty;
		}
		overwriteBody( Utility.ConvMesString(_str, false ) );
	}

    //文字を置換
    public void SetBodyReplace(string src, string dst )
    {   
        // Works on the text the window will show: the queued override, else the named template
        // body converted as SetBodyStr would, else the visible label. Returns silently when
        // templates are missing or the queued name is unknown.
        string body;
        if (mLastWaitList != null)
        {
            body = mLastWaitList.mBody;
            if (body == null)
            {
                Data tmpl;
                if (m_dataDict == null || !m_dataDict.TryGetValue(mLastWaitList.mName, out tmpl)) return;
                body = Utility.ConvMesString(string.IsNullOrEmpty(tmpl.bodyStr) ? string.Empty : tmpl.bodyStr, false);
            }
        }
        else
        {
            body = m_body.text;
        }
        body = body.Replace(src, dst);
        overwriteBody(body);
    }

    //文字列の色変更
    public void SetBodyColor( Color color )
    {
        // Unlike the text setters, this and SetBodyStrAlign write straight to the visible label
        // even when the last Open was queued.
        m_body.color = color;
    }

    public void SetBodyPosZ(float z)
    {
       // Looks up the window first so this works before any Open.
       GetGameObject();

        Vector3 p = m_goWindow.transform.localPosition;
        p.z = z;
        m_goWindow.transform.localPosition = p;
    }

	//ボディ文字列取得
	public string GetBodyStr()
	{
		return m_data.bodyStr;
	}

	//ボディの配置セット
	public	void SetBodyStrAlign( UIWidget.Pivot _pivot )
	{
		m_body.pivot = _pivot;
	}


	//ボタン1(中央・右)文字列セット
	public void SetBtn1Str( string _str )
	{
        overwriteBtn1Str(_str);
    } 
	//ボタン2(左)文字列セット
	public void SetBtn2Str( string _str )
	{
        overwriteBtn2Str(_str);
    }
	//コールバックの設定
	public void SetBtn1CallBack( CallBack _callBack )
	{
        // A null callback is ignored, so these setters cannot clear a callback.
        overwriteBtn1Callback( _callBack );
	}
	//コールバックの設定
	public void SetBtn2CallBack( CallBack _callBack )
	{
        overwriteBtn2Callback( _callBack );
    }



	Transform mBtnTran = null;
	private void OnClickBtnCode() {
		// Simulates a click on the button chosen by Open or UpdateButtonMode.
		mBtnTran.SendMessage("OnClick");
	}
	//ボタン1押された
	public void OnClickBtn1() {

        // Input is restored and the window hidden before the callback, so a callback that calls
        // Open shows its window at once instead of queueing.
        KeyboardGamepad.removeEventContainsCb(this.OnClickBtnCode);
        KeyboardGamepad.EnablingColliders(true, float.MaxValue);

        m_decide = DECIDE.BTN1;

		Base.SafeDestroy ( ref m_anim );
		m_goWindow.SetActive( false );
		if( m_btn1CallBack != null ) {
			m_btn1CallBack();
		}

        Dorbetor.Log.i("Cw OnClick Btn1");
        
        // With the default error data and no callback, pressing the button quits the application.
        if( m_btn1CallBack == null 
			&& m_data.type.CompareTo("CmnWinErr") == 0 ) { // error.
			Dorbetor.Log.e( "CommonWindow error." );
			Application.Quit();
		}

        //待ち行列が出来ていれば順に開いていく
        OpenNext();

        // m_data is read after the callback and OpenNext, so if either opened a window the URL
        // comes from that window's data.
        if ( ! string.IsNullOrEmpty( m_data.btn1Url ) )
		{
            Application.OpenURL(m_data.btn1Url);
		}
	}

	//ボタン2押された
	public void OnClickBtn2()
	{
        //キーボードとゲームパッドを有効にする
        KeyboardGamepad.removeEventContainsCb(this.OnClickBtnCode);
        KeyboardGamepad.EnablingColliders(true, float.MaxValue);

        m_decide = DECIDE.BTN2;
		
        Base.SafeDestroy ( ref m_anim );
		m_goWindow.SetActive( false );
		if( m_btn2CallBack != null ) {
			m_btn2CallBack();
		}

        Dorbetor.Log.i("Cw OnClick Btn2");

        //待ち行列が出来ていれば順に開いていく
         OpenNext();

        if ( ! string.IsNullOrEmpty( m_data.btn2Url ) )
		{
            Application.OpenURL(m_data.btn2Url );
		}
	}

	//ウィンドウの消去
	public void Close()
	{
        // Hides without running any callback, leaving GetDecide as NO, then shows the next queued
        // entry.
        KeyboardGamepad.removeEventContainsCb(this.OnClickBtnCode);
        KeyboardGamepad.EnablingColliders(true, float.MaxValue);

        m_decide = DECIDE.NO;

		Base.SafeDestroy ( ref m_anim );
        if( m_goWindow != null ) { m_goWindow.SetActive( false ); } 

        //待ち行列が出来ていれば順に開いていく
        OpenNext();
	}

	//UIGameObjectの取得
	private	void GetGameObject()
	{   
        // Found by name on every call; the window and its five labels must exist under "UI Root
        // (2D)" with these names.
        var uiRoot = GameObject.Find("UI Root (2D)").transform;
		
		var CmnWin = Utility.FindChild(uiRoot, "MenuCommonWindow");

		m_goWindow = CmnWin.gameObject;
		var goCenterBtn = ArpgExtensions.SafeFind(CmnWin,"BtnCenter").transform;
		var goRightBtn  = ArpgExtensions.SafeFind(CmnWin,"BtnRight").transform;
		var goLeftBtn   = ArpgExtensions.SafeFind(CmnWin,"BtnLeft").transform;

        Transform goTempTrans = null;
        goTempTrans = ArpgExtensions.SafeFind(CmnWin, "HeadStr");
        m_head = ArpgExtensions.GetSafeComponent<UILabel>(goTempTrans);

        goTempTrans = ArpgExtensions.SafeFind(CmnWin, "BodyStr");
        m_body = ArpgExtensions.GetSafeComponent<UILabel>(goTempTrans);

        goTempTrans = ArpgExtensions.SafeFind(goCenterBtn, "BtnCenterStr");
        m_btn = ArpgExtensions.GetSafeComponent<UILabel>(goTempTrans);

        goTempTrans = ArpgExtensions.SafeFind(goRightBtn, "BtnRightStr");
        m_btn1 = ArpgExtensions.GetSafeComponent<UILabel>(goTempTrans);

        goTempTrans = ArpgExtensions.SafeFind(goLeftBtn, "BtnLeftStr");
        m_btn2 = ArpgExtensions.GetSafeComponent<UILabel>(goTempTrans);
        
    }

	//TweenAlpha作成
	void SetTweenAlpha( GameObject _go , ref TweenAlpha _anim , float _from , float _to , float _dur = 0.5f )
    {
		Base.SafeDestroy(ref _anim);
		_anim = _go.AddComponent<TweenAlpha>();
		_anim.from = _from;
		_anim.to = _to;
		_anim.method = UITweener.Method.EaseOut;
		_anim.duration = _dur;
	}

	//-----static変数---------------------

	private static DECIDE m_decide = DECIDE.NO;		//選んだ結果
	/// <summary>
	/// Static and shared by all instances, so initData can fill the templates before the singleton
	/// exists.
	/// </summary>
	private static Dictionary<string,Data> m_dataDict = null;	//登録された情報

    /// <summary>
    /// Non-null only between a queued Open and the next direct Open, and while set it makes every
    /// text and callback setter target that entry.
    /// </summary>
    private WaitList mLastWaitList = null;
}
