/*
 * Recommendation window opened from the equipment main menu. OpenWindow, only when the main menu
 * allows equipment changes, registers seven option buttons and the close button as a gamepad view,
 * or restarts that view if it already exists. It then shows the window and pushes a select
 * callback that clicks the close button. SetRecommend passes the chosen id to the main menu and
 * closes. CloseWindow removes that callback, hides the window and hands control back to the main
 * menu.
 */
using UnityEngine;

public class EquipRecommendWindow : Base {
    //メニューメイン
    public MenuEquipMain m_MenuEquipMain;

    Transform mCloseWinBtnTran;

	// Use this for initialization
	void Start () {
	
	}

    public void CloseWindowCode()
    {
        // mCloseWinBtnTran is only set by OpenWindow, so this needs the window to have been opened
        // first.
        mCloseWinBtnTran.SendMessage("OnClick");
    }

	//ウィンドウ閉じる
	public void CloseWindow()
	{
        KeyboardGamepad.DisableTillNextView();
        // Removes the callback pushed in OpenWindow, so a later select press does not reach this
        // closed window.
        KeyboardGamepad.removeEventContainsCb(CloseWindowCode);

        gameObject.SetActive( false );
		
		//装備メイン起動
        m_MenuEquipMain.ViewStartByRecommen();
    }
	
	//ウィンドウ開く
	public void OpenWindow()
	{
        if (!m_MenuEquipMain.eqChangeBtnEnable)
        {
            return;
        }

        KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MY_ROOM_EQ_RECOMMEND_START;
        if (!KeyboardGamepad.ViewExist(vid))
        {
            KeyboardGamepad.StartAView(vid,
                new Collider[] { transform.BrutalFind("NeutralBtn", true).collider, 
                    transform.BrutalFind("FireBtn", true).collider,
                    transform.BrutalFind("StrBtn", true).collider,
                    transform.BrutalFind("WaterBtn", true).collider,
                    transform.BrutalFind("WindBtn", true).collider,
                    transform.BrutalFind("DarkBtn", true).collider,
                    transform.BrutalFind("HolytBtn", true).collider,
                    transform.BrutalFind("CloseBtn", true).collider
                }, true, false);
        }
        else
            KeyboardGamepad.RestartExistView(vid);

		gameObject.SetActive( true );

        // The close button is cached here so CloseWindowCode can send it OnClick.
        mCloseWinBtnTran = this.transform.BrutalFind("CloseBtn", true);
        KeyboardGamepad.push(new KeyboardGamepad.Event() { mSelectBtnCb = CloseWindowCode });
    }
	
	//レコメンドウィンドウ
	public void SetRecommend( int id )
	{
		m_MenuEquipMain.SetRecommendArms( id );
		
		//ウィンドウ閉じる
		CloseWindow();
	}
}
