/*
 * Shows a web view on the title screen with a URL taken from UserStatus, plus an optional frame
 * holding a close button. Closing works only when enableExit was set true before the object was
 * enabled, since OnEnable uses that flag to show the frame. The back key is routed to the frame's
 * close button, and Update polls the web view status each frame to show or hide the loading or
 * error label.
 */
using UnityEngine;


/**
 *	タイトル用Web画面.
 */
public class TitleWeb : Base
{
	
	/** 親オブジェクト. */
	public GameObject	m_goWebFrame;

	/** ステータスラベル(テスト用). */
	public UILabel	mStatusLabel;
	

	/** 閉じれるかどうか. */
	private bool	m_enableExit	= false;
	
	/** 閉じれるかどうか(参照). */
	public bool enableExit {
		set {
			m_enableExit = value;
		}
	}
	
	
	/**
	 *	有効化.
	 */
	private void OnEnable()
	{
		//	タイトルmainwebviewを呼ぶ.
		string url = Singleton<UserStatus>.GetInstance().titleWebUrl;
		WebGUI.Init( url, Utility.GetWebRect( 62f ) );
		
		
		// The frame carrying the close button is visible only when exit is allowed.
		m_goWebFrame.SetActive(m_enableExit);
		
		// 戻るキー
		KeyboardGamepad.push( new KeyboardGamepad.Event { mSelectBtnCb = SetCloseCode } );
	}

	/**
	 *	webを閉じる(リスナー用)
	 */
	private void SetCloseCode()
	{
		// Sends OnClick to the header close button, so the back key follows the same path as
		// tapping it.
		m_goWebFrame.BrutalFind("Header/BtnClose", true).SendMessage("OnClick");
	}

	/**
	 *	webを閉じる.
	 */
	public void SetClose()
	{
		// Without exit enabled, the web view stays open and the back-key handler stays registered.
		if(!m_enableExit){
			return;
		}
		
		// The handler is removed before tearing down so the back key no longer targets the
		// destroyed frame.
		KeyboardGamepad.removeEventContainsCb( SetCloseCode );
		

		m_goWebFrame.SetActive(false);
		
		//	ここでwebを終了する.
		WebGUI.Destroy();
		
		gameObject.SetActive(false);
		
		Dorbetor.Log.i( "Close TitleWeb." );
	}
	
	
	
	/**
	 *	Web画面をPOP.
	 */
	public void SetReturn()
	{
		string jscode = "history.back();";
		WebGUI.eval( jscode );
	}
	
	
	/**
	 *	フレーム更新.
	 */
	private void Update()
	{
		// ステータス表示.
		bool status_display = false;
		string status_text = string.Empty;

		int status = WebGUI.getStatus();

		// Negative status shows an error, zero shows loading, and any positive value hides the
		// label.
		if (status < 0) {
			// エラー.
			status_display	= true;
			status_text		= "NETWORK ERROR";
		} else if (status == 0) {
			// 通信中.
			status_display	= true;
			status_text		= "NOW LOADING";
		}

		mStatusLabel.gameObject.SetActive( status_display );
		mStatusLabel.text	= status_text;
	}
}
