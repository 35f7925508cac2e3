/*
 * Drives the home screen of the menu. SetBegin resets the state and starts loading the background,
 * the weapon-spirit texture and voice, and the balloon textures. Update then waits for those loads
 * and for any pending server request before it opens the actor, runs the home tutorial and plays
 * the opening animations. Button handlers do one of three things: open an overlay sub-menu
 * (GuardMask plus a KeyboardGamepad view and a pushed close event), record a target mode through
 * the selectMode setter, or store a scene name in m_loadSceneName. A chosen mode or pending scene
 * leads to SetEndAnim, whose delayed EventSetEndEndAnim deactivates the object and loads the
 * scene; m_isDecide and the two select-mode fields block further choices while this runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The MonoBhvEx hooks OnInit, LateInit and UnLateInit set up and tear down references. The object
/// starts inactive: SetBegin switches it on and EventSetEndEndAnim switches it off.
/// </summary>
public class MenuHomeMain : MonoBhvEx {
	private MenuController	mMenuController;
	
	/// <summary>
	/// Scene waiting to be loaded; empty means none. Only literals or string.Empty are ever
	/// assigned, so the value is never null and the Length check in EventSetEndEndAnim is valid. A
	/// non-empty value makes Update start the close once the home is ready, or at once on a direct
	/// action.
	/// </summary>
	private string			m_loadSceneName = string.Empty;
	/// <summary>
	/// Despite its name and comment, this value is used only as the delay between the opening
	/// animations in SetBeginAnim and EventSetEndBeginAnim, which marks the home ready.
	/// </summary>
	private readonly float	LOAD_SCENE_TIME = 0.5f; //シーンを切り替えるまでの1フェーズアウト時間

	/// <summary>
	/// SetBeginAnim opens the header through this inspector reference, while SetEndAnim closes it
	/// through mMenuBg, which the controller supplies via the menuBg setter.
	/// </summary>
	public MenuBg				m_menuBg;
	public GameObject		 	SubMenuListBase;
	public GameObject			SubMenuBsBase;
	public GameObject			SubMenuDungeonBase;
	public GameObject			SubMenuHouseBase;
	public MenuHomeSubExchange	SubMenuExchangeBase;
	public GameObject			SubMenuSoundSettingBase;
	public GameObject			SubMenuInviRequestBase;
	public MenuHomeControlSetting SubMenuControlSettingBase;
	public MenuHomePushSetting	SubMenuPushSettingBase;
	/// <summary>
	/// Full-screen mask shown while a sub-menu panel is open; each matching close handler hides it
	/// again.
	/// </summary>
	public GameObject			GuardMask;
	public BundleDownload		m_bundleDownload;
	/// <summary>
	/// Shown only when the tutorial step is 15 or higher, and hidden below that, each time
	/// SetBeginAnim runs.
	/// </summary>
	public List<GameObject>		m_closeInTutorialList;

	/// <summary>
	/// Indexed by the integer value of GameData.SEQ_TUTORIAL_CONTENT. Animation clip names are
	/// built from it, such as "MenuHomeBtn" + name + "Open", "Release" or "Close". Entry 0 is
	/// empty, so SetCloseContentAnim skips that index. Several contents share one facility name and
	/// therefore the same clips.
	/// </summary>
	private readonly string[] MAIN_CONTENT_NAME_TBL = {
		string.Empty,
		"House",	"House",		"House",
		"Blacksmith",	"Blacksmith",	"Blacksmith",
		"Drug",		"Magic",	"Bar",
		"Dungeon",	"Dungeon",	"Dungeon",	"Dungeon",
		"Gacha",	"House",
	};

	public GameObject		WeaponSpiritBase;
	/// <summary>
	/// InitWeaponSpirit indexes this table with (int)cd.attr of the main weapon card to pick the
	/// sprite for the name plate; attribute 0 maps to the "No" entry.
	/// </summary>
	private static readonly string[] sprWeaponSpiritNameBaseTbl = {	//属性→スプライト名
		"No",	"MenuHomeKenreiBaseFIRE",	"MenuHomeKenreiBaseWATER",	"MenuHomeKenreiBaseSTORM",	"MenuHomeKenreiBaseHOLY",	"MenuHomeKenreiBaseDARK",	"MenuHomeKenreiBaseNEUTRAL"
	};

	public MenuController menuController { set { mMenuController = value; } }
	/// <summary>
	/// True while a scene name is pending, from the moment a handler sets it until
	/// EventSetEndEndAnim clears it for a normal load.
	/// </summary>
	public bool	isSwitchingScene{get{return !string.IsNullOrEmpty(m_loadSceneName);}}

	/// <summary>
	/// The selectMode setter puts m_selectModeTime 1.41 s after a choice (0.41 + 1), so this stays
	/// true for that long after every accepted choice.
	/// </summary>
	public bool	isSubMenuSwitching{get{return Time.time < m_selectModeTime;}}

    /// <summary>
    /// Looks up the HomeCall child and deactivates it, then wires or clears both of its callbacks
    /// together, so a connect callback is never left without a change-action hook. The hook it
    /// installs is SetChangeAction. UnLateInit assigns null here to detach both callbacks.
    /// </summary>
    public MenuHomeCall.IsForceConnectDlg isForceConnectCb
    {
        set 
        {
            MenuHomeCall call = transform.BrutalFind("HomeCall", true).GetComponent<MenuHomeCall>();;
            call.gameObject.SetActive(false);

            if (value == null)
            {
                call.isForceConnectCb = null;
                call.setChangeActionCb = null;
            }
            else
            {
                call.isForceConnectCb = value;
                call.setChangeActionCb = SetChangeAction;
            }
        }
    }

	public MenuHomeActorInfo	m_actorInfo;
	public Animation			m_btnFunctionAnim;
	public Animation			m_btnBoxAnim;
	public Animation			m_homeInfoAnim;
	public Animation			m_btnBannerAnim;
	// メニュー情報
	public UILabel				m_remainCp;

	// Eff ルート
	public GameObject			m_goHomeEffRoot;

	// 背景
	private MenuBg				mMenuBg;
	public MenuBg menuBg { set { mMenuBg = value; } }

	// チュートリアル
	public MenuCommonTutorial	m_tutorial;
	public List<GameObject>		m_tutArrowList;
	public List<GameObject>		m_tutSubArrowList;
	public GameObject			m_tutArrowEquipToItem;
	public UILabel				m_tutArrowMissionLbl;

	// メインコンテンツ
	public List<GameObject>		m_openContentList;
	/// <summary>
	/// The open, closed, appear and animation lists here are all indexed by the integer value of
	/// GameData.SEQ_TUTORIAL_CONTENT, like MAIN_CONTENT_NAME_TBL. Entries may be null, and
	/// SetOpenMainContent and SetOpenSubContent check for that before use.
	/// </summary>
	public List<GameObject>		m_closedContentList;
	public List<GameObject>		m_appearContentList;
	public List<Animation>		m_contentBtnAnimList;
	public List<Animation>		m_contentClosedAnimList;
	public Animation			m_dungeonIconAnim;

	// サブコンテンツ
	public List<GameObject>		m_openSubContentList;
	public List<GameObject>		m_closedSubContentList;
	public List<GameObject>		m_appearSubContentList;

	/// <summary>
	/// Created at most once, on the first SetBeginAnim whose text resource names a home effect;
	/// later openings reuse it.
	/// </summary>
	private PrefabAssetCallBack	m_homeEffCb;

	private delegate void RequestCallBack();
	/// <summary>
	/// Single slot for a follow-up callback. A handler that assigns it replaces any earlier
	/// callback still waiting. Update calls it once the request manager reports no request in
	/// progress, then clears it, and skips the rest of its frame while a request is still running.
	/// </summary>
	private RequestCallBack		m_requestCb;

	/// <summary>
	/// 特定版専用の肩代わりコード
	/// </summary>
	private void GalletecOverrideOpenSubMenu()
	{
		// Runs from OpenSubMenu after its generic button toggles. It lines up the download button
		// with the pass button, then applies the enable flags from GameData.menuInfo to the user
		// and pass buttons. GameObject.Find only returns active objects, so only buttons that are
		// active at this moment are touched.
		GameObject pass = GameObject.Find("Btn12_pass");
		if( pass != null )
		{
			GameObject download = GameObject.Find("Btn14_download");
			if( download != null )
			{
				if( pass.transform.position != download.transform.position )
				{ // DLは次に来てくれる予定なのだが、もし来なかった時の保険です
					download.transform.position = pass.transform.position;
				}
			}
		}

		GameObject user = GameObject.Find("Btn13_user");
		if( user != null )
		{
			user.SetActive(GameData.menuInfo[204].enable);
		}
		// The pass button is looked up again here, after the position fix above, before its
		// visibility is applied.
		pass = GameObject.Find("Btn12_pass");
		if( pass != null )
		{
			pass.SetActive(GameData.menuInfo[203].enable);
		}
	}

	//----------------------------- ＭＭＢ継承メンバ -----------------------------
	protected override void OnInit()
	{
		// Keeps the home hidden until SetBegin activates it, and initialises the control-setting
		// panel once for the life of the component.
		Dorbetor.Log.i( "MenuHomeMain OnInit");
		gameObject.SetActive(false);
		SubMenuControlSettingBase.Init();
	}

	protected override void LateInit()
	{
		// m_MenuInfo may come from the inspector; if it does not, it is found under HomeInfo. Then
		// the banner click is routed to ClickBanner, and the info panel's Y scale is set to 0 so
		// it stays invisible until its open clip in SetBeginAnim scales it up.
		if (m_MenuInfo == null)
		{
			m_MenuInfo = transform.BrutalFind("HomeInfo", true).GetComponent<MenuHomeInfo>(); 
		}
		m_MenuInfo.Init();
		m_MenuInfo.clickBannerCb = ClickBanner;
		m_homeInfoAnim.transform.localScale = new Vector3(1f, 0f, 1f);
	}

	protected override void UnLateInit()
	{
		// Clears the references set from outside. Assigning null to isForceConnectCb goes through
		// its setter, which also clears both callbacks on HomeCall.
		mMenuController	= null;
		mMenuBg			= null;
		isForceConnectCb = null;
		m_MenuInfo		= null;
	}
	//----------------------------------------------------------------------------

	public void SetEnd()
	{
		//シーンを切り替える時はすぐ閉じないと間に合わない
		m_isDecide = true;
		// m_isDecide is set before the animations so that every handler that checks it ignores
		// taps from this point on. SetEndAnim ignores repeat calls through m_isSetEndAnim, so
		// reaching it both from here and from Update is harmless.
		SetEndAnim();
	}

	public MenuHomeInfo	m_MenuInfo;

	/// <summary>
	/// Set once both background textures are ready and the actor is opened; SetBegin resets it so
	/// the sequence runs again on each entry.
	/// </summary>
	private bool m_homeActive = false;
	/// <summary>
	/// Set when Update has started SetBeginAnim, so the opening plays only once per SetBegin.
	/// </summary>
	private bool m_isBeginHome = false;
	/// <summary>
	/// Set by EventSetEndBeginAnim, 0.5 s after the opening starts. Update starts a pending scene
	/// or mode only after this is set, unless the request is a direct action.
	/// </summary>
	private bool m_isReadyHome = false;
	/// <summary>
	/// Set by SetChangeAction so that Update can begin the close before m_isReadyHome is set.
	/// </summary>
	private bool m_isDirectAction = false;
	private bool m_isExecTutorial = false;
	private bool m_isSetEndAnim = false;
	/// <summary>
	/// Counts the frames spent waiting for the weapon-spirit assets. It is not reset in SetBegin.
	/// </summary>
	private int m_abTimeOutCt = 0;
	
    /// <summary>
    /// Update calls this once per SetBegin, after the home tutorial check passes. If m_isDecide is
    /// already set, it returns early and leaves the close that is already running alone.
    /// </summary>
    private void SetBeginAnim()
    {
        Dorbetor.Log.i("MenuHomeMain SetBeginAnim");
        // A content tapped before the opening ran has already started the close (SetEnd); it is left to finish.
        if (m_isDecide) return;
        ArpgExtensions.disableSetReturn = false;
        // Cancels any EventSetEndEndAnim still pending from an earlier close, so it cannot hide
        // the home that is being opened now.
        CancelInvoke("EventSetEndEndAnim");
        bool isEnableTutorial = (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep >= 15);
        for (int i = 0; i < m_closeInTutorialList.Count; i++)
        {
            m_closeInTutorialList[i].SetActive(isEnableTutorial);
        }

        m_menuBg.OpenHeader();

        // 演出エフェクトのセットアップ
        m_goHomeEffRoot.SetActive(false);

        // The effect root stays inactive until EventSetEndBeginAnim. If the text resource is
        // empty, no effect prefab is ever loaded.
        if (m_homeEffCb == null)
        {
            string homeEffName = Singleton<TextResourceManager>.GetInstance().GetTextOrg("FileMenuHomeEff");
            if (string.IsNullOrEmpty(homeEffName) == false)
            {
                m_homeEffCb = new PrefabAssetCallBack(ref m_goHomeEffRoot, homeEffName, "Adv/" + homeEffName);
            }
        }

        // ダンジョンエフェクト
        if (m_contentBtnAnimList[(int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE].transform.parent.gameObject.activeSelf == true)
        {
            // The dungeon button's open clip plays only when the button's parent is active.
            m_contentBtnAnimList[(int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE].Play("MenuHomeBtnDungeonOpen");
        }

        // ダンジョンアイコンエフェクト
        m_dungeonIconAnim.Play();

        // メインコンテンツ表示切り替え
        SetOpenMainContent();

        m_btnFunctionAnim.Play("MenuHomeBtnFunctionOpen");
        m_btnBoxAnim.Play("MenuHomeBtnBoxOpen");
        m_homeInfoAnim.Play("MenuHomeHomeInfoOpen");
        m_btnBannerAnim.Play("MenuHomeBtnBannerOpen");

        // After 0.5 s, EventSetEndBeginAnim marks the home ready. Scene names or start modes set
        // before then wait in Update until that point.
        Invoke("EventSetEndBeginAnim", LOAD_SCENE_TIME);
    }

    /// <summary>
    /// SetEndAnim cancels this call if a close starts within the 0.5 s, so a closing home never
    /// becomes ready again.
    /// </summary>
    private void EventSetEndBeginAnim()
    {
        m_goHomeEffRoot.SetActive(true);
        m_isReadyHome = true;
    }

	/// <summary>
	/// Plays every closing animation and schedules EventSetEndEndAnim one second later.
	/// m_isSetEndAnim makes any further call a no-op until EventSetEndEndAnim resets it.
	/// </summary>
	private void SetEndAnim()
	{
		if (m_isSetEndAnim == true)
		{
			return;
		}
		
		// Stops gamepad input until the next view is started, so no further button can be picked
		// during the close.
		KeyboardGamepad.DisableTillNextView();
		m_isSetEndAnim = true;

		// 演出エフェクト
		CancelInvoke("EventSetEndBeginAnim");

		// SetCloseContentAnim returns early for any content whose entry in MAIN_CONTENT_NAME_TBL
		// is empty, so only named facilities get a close clip.
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE);

		// メインコンテンツ表示切り替え
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.EQUIP);
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.TRAIN);
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.DRUG);
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.MAGIC);
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.BAR);
		SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT.GACHA);

		m_btnFunctionAnim.Play("MenuHomeBtnFunctionClose");
		m_btnBoxAnim.Play("MenuHomeBtnBoxClose");
		m_homeInfoAnim.Play("MenuHomeHomeInfoClose");
		m_btnBannerAnim.Play("MenuHomeBtnBannerClose");

		// Picks the background transition by the chosen mode and hides the matching facility's
		// appear marker. GACHA plays no background clip at all. Any mode not listed, including NO
		// when the close comes from a scene name alone, plays MenuHomeBgGoSub.
		switch (m_selectMode)
		{
			case MenuController.MODE.DUNGEON:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoDungeon");	break;
			case MenuController.MODE.PHARMACY:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoPharmacy");
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.DRUG].SetActive(false);
				break;
			case MenuController.MODE.EQUIP:
			case MenuController.MODE.WAREHOUSE:
			case MenuController.MODE.ITEM:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoHome");
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.EQUIP].SetActive(false);
				break;
			case MenuController.MODE.MAGIC:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoMagic");
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.MAGIC].SetActive(false);
				break;
			case MenuController.MODE.TRAIN:
			case MenuController.MODE.EVOLUTION:
			case MenuController.MODE.ADDON:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoBlackSmith");
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN].SetActive(false);
				break;
			case MenuController.MODE.MISSION:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoExchange");
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.BAR].SetActive(false);
				break;
			case MenuController.MODE.GACHA:
				m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.GACHA].SetActive(false);	break;
			default:
				m_bgTex.gameObject.animation.Play("MenuHomeBgGoSub");	break;
		}
		m_bgFrTex.gameObject.animation.Play("MenuHomeBgFrontGo");

		WeaponSpiritBase.animation.Play("MenuHomeSpiritFadeOut");

		m_actorInfo.SetEnd();

		mMenuBg.CloseHeader();
		m_goHomeEffRoot.SetActive(false);

		// Sets the return-disable flag. SetBegin and SetBeginAnim set it back to false when the
		// home opens again.
		ArpgExtensions.disableSetReturn = true;
		Invoke("EventSetEndEndAnim", 1f);
	}

	/// <summary>
	/// Resets every state flag so the next SetBegin starts clean, then hides the home. If a scene
	/// is pending, ActionMain is handed to MenuMatching.SetActionScene and the name is kept; any
	/// other name is copied, cleared and loaded.
	/// </summary>
	private void EventSetEndEndAnim()
	{
		Dorbetor.Log.d(name + ": Set Active false.");
		m_isDecide = false;
		m_isBeginHome = false;
		m_isReadyHome = false;
		m_isExecTutorial = false;

		m_isSetEndAnim = false;
		m_isDirectAction = false;

		gameObject.SetActive(false);

		// A Length check is enough because m_loadSceneName is never null.
		if( 0 < m_loadSceneName.Length ){
			// シーン遷移要求がある場合はシーン切り替え
			// ここに散らばるとメンテに負担をかけそうだが、複雑な遷移ではないのでここでまとめる
			if( m_loadSceneName.CompareTo("ActionMain") == 0 ){
				// マッチに演出放り投げ
				MenuMatching.SetActionScene();
			}else{
				string sceneName = m_loadSceneName;
				m_loadSceneName = string.Empty;	// 誰か触ると走るなら、切り替え始めてからにしないと。
				Dorbetor.Scene.LoadLevel(sceneName, false);
			}
		}
	}

	/// <summary>
	/// Registers the gamepad view for the home buttons. The collider array order sets the
	/// navigation order, as the existing comment notes. The view is built only the first time;
	/// later calls, after SetBegin or after a sub-menu closes, restart it instead.
	/// </summary>
	private void ViewStart()
	{
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform right     = transform.BrutalFind("RightAnchor", true);
			Transform function  = right.BrutalFind("FunctionBtnBase", true);
			Transform facility  = transform.BrutalFind("FacilityBtnBase", true);
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					// 上
					right.BrutalFind("BoxBtnBase/BtnPresent", true).collider        // プレゼントボックス
						,function.BrutalFind("BtnMenu", true).collider              // メニュー
						,function.BrutalFind("BtnFriend", true).collider            // フレンド
						,facility.BrutalFind("BtnHouse/HouseIcon", true).collider   // ハウス
						// 左下
						,function.BrutalFind("BtnShop", true).collider              // ショップ
						// 下
						,facility.BrutalFind("BtnDrug/DrugIcon", true).collider     // 薬舗
						,facility.BrutalFind("BtnMagic/MagicIcon", true).collider   // 神殿
						,facility.BrutalFind("BtnBar/BarIcon", true).collider       // 酒場
						,function.BrutalFind("BtnGacha", true).collider             // ガチャ
						,facility.BrutalFind("BtnBlacksmith/BlacksmithIcon", true).collider // 鍛冶屋
						,facility.BrutalFind("BtnDungeon/DungeonIcon", true).collider       // 狩り場

				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}
	}

	/// <summary>
	/// Entry point for each visit to the home screen. It refreshes the info panel, activates the
	/// object, clears both select modes so the setter will accept the next choice, and closes every
	/// sub-menu. It then starts the background, weapon-spirit and balloon loads and resets the
	/// flags, which makes Update rerun the whole opening sequence.
	/// </summary>
	public void SetBegin()
	{
		Dorbetor.Log.i( "MenuHomeMain SetBegin");
		SecureInit();

		//インフォ更新
		m_MenuInfo.Show();
		ViewStart();

		gameObject.SetActive(true);
		// Both fields equal NO, so the selectMode setter's acceptance test passes for the first
		// choice.
		m_selectMode = m_selectModeDecide = MenuController.MODE.NO;
		ArpgExtensions.disableSetReturn = false;

		m_isDecide = false;
		
		SubMenuListBase.SetActive(false);	// サブメニュー系を閉じます
		SubMenuBsBase.SetActive(false);
		SubMenuDungeonBase.SetActive(false);
		SubMenuHouseBase.SetActive(false);
		SubMenuSoundSettingBase.SetActive(false);
		SubMenuPushSettingBase.Init();

        // The BundleDownload component may come from the inspector; if it does not, it is found
        // under SubMenu/BundleDownload, and it is re-initialised on every visit.
        if (m_bundleDownload == null)
        {
             m_bundleDownload = transform.BrutalFind("SubMenu/BundleDownload", true).GetComponent<BundleDownload>();
        }
		m_bundleDownload.Init();
		GuardMask.SetActive(false);

		// Update activates this only when the texture and voice assets are ready and the card and
		// equip data exist.
		WeaponSpiritBase.SetActive(false);	// 特件内でActivate

		InitWeaponSpirit();					// サブメニューを操作した時点でテクスチャの準備が必要ですが。。。まぁO.K.かな。
		InitBg();
		InitBalloon();

		m_tutArrowMissionLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("MenuHomeMissionInfo", true);

		SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true, SoundManager.PlayMode.Normal);

		m_homeActive = false;
		m_isBeginHome = false;
		m_isReadyHome = false;
		m_isExecTutorial = false;
		m_isDirectAction = false;
	}

	/// <summary>
	/// Passed as the confirm callback of the dialog in CharaEditValidation. It does nothing while
	/// returns are disabled; otherwise it sets the scene name, and Update then starts the close.
	/// </summary>
	private void Go2CharaEdit(){
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		CharaCreationMain.isEditMode = true;
		m_loadSceneName = "CharaCreation";
	}
	/// <summary>
	/// Checks each equip set for a card with a non-zero mGenderLimit. Each offending set's 1-based
	/// number is added once, because j = jMax ends the inner loop. Example: limited cards in sets 0
	/// and 2 give "1,3" for [setNo] in a dialog with no confirm callback, so no scene change. With
	/// no offending set, a confirm dialog shows the current money and calls Go2CharaEdit on yes.
	/// </summary>
	private void CharaEditValidation(){
		// 装鎧変更の警告ダイアログを出すかを判定します
		CommonWindow window = MonoSingleton<CommonWindow>.GetInstance();
		UserStatus us = Singleton<UserStatus>.GetInstance();
		List<string> emergencySetList = new List<string>();
		for(int i = 0, max = us.actorEquiped.sheet.Count; i < max; i++){
			PlayerData.EquipSetSheet sheet = us.actorEquiped.sheet[i];
			List<CardData> cards = us.eqSetEuipCards( i );
			for(int j = 0, jMax = cards.Count; j < jMax; j++){
				CardData cardData = cards[j];
				if( cardData == null ) continue;
				// 性別で引っかかっているので、きぐるみにしての一番最後のサムゲにひっかしています
				if( 0 != cardData.mGenderLimit ){
					emergencySetList.Add((i + 1).ToString());
					j = jMax;
				}
			}
		}
		if( 0 < emergencySetList.Count ){
			window.Open( "CharaCreationRetryConfFailed", null, null );	// message
			window.SetBodyStr( window.GetBodyStr().Replace("[setNo]", string.Join(",",emergencySetList.ToArray())) );
		}else{
			window.Open( "CharaCreationRetryConfirm", Go2CharaEdit, null );	// message
			window.SetBodyStr( window.GetBodyStr().Replace("[Flora]", us.playerState.money.ToString()) );
		}
	}

	private void Update()
	{
		// ユーザー詳細リクエスト完了待ち
		if( userDetailRequested && ! MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ){
			MonoSingleton<CommonUserStatus>.GetInstance().SetData( Singleton<UserStatus>.GetInstance(), null, null, null, null, null, null, null, null, null );
			userDetailRequested = false;
		}

		// Both callbacks exist only after InitBg has run in SetBegin, so until then the rest of
		// Update does nothing.
		if (m_bgCb == null || m_bgFrCb == null)
		{//背景の用意が終わってない
			return;
		}

		if( m_requestCb != null ){
			if( ! MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ){
				m_requestCb();
				m_requestCb = null;
			}else{
				return;
			}
		}
		// Runs once per SetBegin, on the first frame both background textures are ready.
		if (m_homeActive == false && m_bgCb.IsReady && m_bgFrCb.IsReady)
		{
			m_actorInfo.Open();
			
			//背景アニメ開始
			PlayBg();
			m_homeActive = true;
		}

		// True only when no scene is pending and no start mode was requested from outside, for
		// example by a banner.
		bool isRetMenu = (string.IsNullOrEmpty(m_loadSceneName) && Singleton<UserStatus>.GetInstance().mHomeStartMode == MenuController.MODE.NO);
		// Opens the home tutorial once per visit, and only when the home is active, the screen is
		// a plain return to the menu, and the player factory data contains keys 0 and 1.
		if (m_homeActive == true && m_isExecTutorial == false && isRetMenu == true && 
		    Singleton<UserStatus>.GetInstance().playerFactories != null &&
		    Singleton<UserStatus>.GetInstance().playerFactories.ContainsKey(0) &&
		    Singleton<UserStatus>.GetInstance().playerFactories.ContainsKey(1))
		{//チュートリアル確認
			m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.HOME, -1f);
			Dorbetor.Log.i("Exec Tutorial!");
			m_isExecTutorial = true;
		}
		
		if (m_isBeginHome == false)
		{
			// The opening plays after the tutorial check has run on a plain return, or at once
			// when a scene or start mode is pending, but never while the tutorial window is open.
			// Example: a banner sets mHomeStartMode, so isRetMenu is false and the opening starts
			// without the tutorial.
			if (((isRetMenu == true && m_isExecTutorial == true) || isRetMenu == false) &&
				m_tutorial.isOpen == false)
			{
				SetBeginAnim();
				m_isBeginHome = true;
			}
		}

		// Shows the weapon spirit once per SetBegin, after the home is active and both asset
		// callbacks report ready.
		if (m_WeaponActive == false && m_homeActive == true)
		{
			if (m_WeaponSpiritTexCb.IsReady && m_WeaponSpiritVoiceCb.IsReady && 
			    Singleton<UserStatus>.GetInstance().cardStock != null && Singleton<UserStatus>.GetInstance().actorEquiped != null)
			{//エラー処理はいらないと思う
				WeaponSpiritBase.SetActive(true);
				WeaponSpiritBase.animation.Play("MenuHomeSpiritFadeIn");

				CardData cd = Singleton<UserStatus>.GetInstance().GetMainEquipedCard(CardData.TYPE.WEAPON);
				EventListener.Get(m_WeaponSpiritColli).mCardData = cd;

				m_WeaponSpiritVoice.clip = m_WeaponSpiritVoiceData.clip;
				m_WeaponActive = true;
			}
			else if ((++m_abTimeOutCt) == 600)
			{
				// The counter is pre-incremented on every frame the assets are not ready. The
				// equality test logs the error only on the 600th such frame, and waiting continues
				// after it.
				Dorbetor.Log.e("HomeMain AssetBundle TimeOut :" + m_WeaponSpiritTexCb.IsReady + " " + m_WeaponSpiritVoiceCb.IsReady);
			}
		}
		
		UpdateBalloon();
		UpdatePostFlagData();
		
		// A choice sets m_selectModeTime to now + 1.41, so this catches m_selectModeDecide up 0.41
		// s later. Example: a choice at t = 10 becomes the decided mode at t > 10.41, and until
		// then the setter refuses new choices.
		if (m_selectModeDecide != m_selectMode && m_selectModeTime - 1f < Time.time)
		{//一時的に新しい入力を受け付ける
			m_selectModeDecide = m_selectMode;
		}
		
		// A start mode set from outside is applied only after the home is ready and any earlier
		// choice has settled. It is then reset to NO so it is applied just once.
		if (Singleton<UserStatus>.GetInstance().mHomeStartMode != MenuController.MODE.NO && m_selectMode == m_selectModeDecide && m_isReadyHome == true)
		{
			selectMode = Singleton<UserStatus>.GetInstance().mHomeStartMode;
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.NO;
		}
		
		// A pending scene starts the close when the home is ready, or at once for a direct action.
		// m_isDecide stops this from firing again on later frames.
		if (string.IsNullOrEmpty(m_loadSceneName) == false)
		{
			if (m_isReadyHome == true || m_isDirectAction == true)
			{
				if (m_isDecide == false)
				{
					m_isDecide = true;
					SetEndAnim();
				}
			}
		}
	}

	//--------------------------------------------
	//@武器精霊

	public UITexture m_WeaponSpiritTex;
	private TextureAssetCallBack	m_WeaponSpiritTexCb;
	//
	public SoundPlayer			m_WeaponSpiritVoice;
	private AudioAssetCallBack	m_WeaponSpiritVoiceCb;
	private AudioAssetCallBack.Data m_WeaponSpiritVoiceData;
	//
	public GameObject			m_WeaponSpiritColli;
	/// <summary>
	/// Cleared by InitWeaponSpirit and set by Update once the spirit is shown.
	/// </summary>
	private bool	m_WeaponActive;
	
	/// <summary>
	/// Needs a main weapon card, since cd is dereferenced at once. The texture and voice asset
	/// names are built from the card's stdId. The name plate sprite is picked from the attribute
	/// table, the label is set to the card name, and m_WeaponActive is cleared so Update shows the
	/// spirit after loading.
	/// </summary>
	private void InitWeaponSpirit()
	{
		CardData cd = Singleton<UserStatus>.GetInstance().GetMainEquipedCard(CardData.TYPE.WEAPON);

		m_WeaponSpiritTexCb = new TextureAssetCallBack(ref m_WeaponSpiritTex, "card_c_" + cd.stdId, string.Empty);
		
		string soundName = "voice_home_" + cd.stdId;//"voice_home_000000000";
		m_WeaponSpiritVoiceCb = new AudioAssetCallBack(ref m_WeaponSpiritVoiceData, soundName, string.Empty, string.Empty, false);

		WeaponSpiritBase.transform.FindChild("NameBase").GetComponent<UISprite>().spriteName = sprWeaponSpiritNameBaseTbl[(int)cd.attr];
		WeaponSpiritBase.transform.FindChild("NameBase/NameText").GetComponent<UILabel>().text = cd.name;

		m_WeaponActive = false;
	}

	//--------------------------------------------
	//@Bg

	public UITexture m_bgTex;
	public UITexture m_bgFrTex;
	private TextureAssetCallBack	m_bgCb;
	private TextureAssetCallBack	m_bgFrCb;
	
	/// <summary>
	/// Both asset names come from text resources. The second constructor argument adds a Menu/ path
	/// with .jpg for the back layer and .png for the front layer.
	/// </summary>
	private void InitBg()
	{
		string bgAdrs = Singleton<TextResourceManager>.GetInstance().GetTextOrg("FileMenuHomeBg");
		m_bgCb = new TextureAssetCallBack(ref m_bgTex, bgAdrs, "Menu/" + bgAdrs + ".jpg");
		
		string bgFrAdrs = Singleton<TextResourceManager>.GetInstance().GetTextOrg("FileMenuHomeBgFront");
		m_bgFrCb = new TextureAssetCallBack(ref m_bgFrTex, bgFrAdrs, "Menu/" + bgFrAdrs + ".png");
	}
	
	private void PlayBg()
	{
		m_bgTex.gameObject.animation.Stop();		//止めてから再生しないと無反応みたい
		m_bgTex.gameObject.animation.Play("MenuHomeBgFadeIn");
		m_bgFrTex.gameObject.animation.Stop();
		m_bgFrTex.gameObject.animation.Play("MenuHomeBgFrontFadeIn");
	}

	//--------------------------------------------
	//
	public MenuController.MODE GetSelectedMode()
	{
		// Returns the decided mode, which lags behind a new choice by 0.41 s as described in
		// Update.
		return m_selectModeDecide;
	}

	/// <summary>
	/// m_selectMode is the latest accepted choice and m_selectModeDecide the value exposed to the
	/// controller. A new choice is allowed only while the two are equal.
	/// </summary>
	private	MenuController.MODE m_selectMode			= MenuController.MODE.NO;
	private	MenuController.MODE m_selectModeDecide		= MenuController.MODE.NO;
	private readonly float SELECT_MODE_DELAY            = 0.41f;
	private float m_selectModeTime = 0f;
	/// <summary>
	/// A write is accepted only when no earlier choice is still settling. An accepted write records
	/// the mode, sets the settle time and calls SetEnd, so choosing a mode also starts closing the
	/// home. A write made while a choice is settling is silently dropped.
	/// </summary>
	private MenuController.MODE selectMode	
	{ 
		set{
			if (m_selectMode == m_selectModeDecide)
			{
				m_selectMode = value;
				m_selectModeTime = Time.time + SELECT_MODE_DELAY + 1f;
				SetEnd();
			}
		}
	}

	/// <summary>
	/// Close-button transforms, each found on first use by its matching *Code handler and reused
	/// afterwards.
	/// </summary>
	private Transform mSubMenuCloseTran;
	private Transform mSubMenuBsCloseTran;
	private Transform mSubMenuExchangeCloseTran;
	private Transform mSubMenuHouseCloseTran;
	private Transform mSubDungeonCloseTran;
	private Transform mSubControlSettingCloseTran;
	private Transform mSubSoundSettingCloseTran;
	private Transform mSubInviRequestCloseTran;
	private Transform mSubPushSettingCloseTran;
	private Transform mSubBundleLoaderCloseTran;
		
	// メニューを開閉する処理
	private void OpenSubMenu()
	{
		// The pushed event's select button clicks the list's close button. CloseSubMenu removes it
		// again by the same callback.
		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = CloseSubMenuCode });

		// The list is activated first because GameObject.Find only returns active objects; buttons
		// under an inactive list could not be found by the toggles below.
		SubMenuListBase.SetActive(true);
		GameObject temp = null;
		// オブジェクト引いて存在確認して、有効化、という処理が多い
		if( ( temp = GameObject.Find("Btn10_serial") ) != null )
		{
			temp.SetActive( GameData.menuInfo[201].enable );
		}
		if( ( temp = GameObject.Find("Btn11_invite") ) != null )
		{
			temp.SetActive( GameData.menuInfo[202].enable );
		}
		if( ( temp = GameObject.Find("Btn15_tempContentOpen") ) != null )
		{
			temp.SetActive( GameData.menuInfo[301].enable );
		}
		GalletecOverrideOpenSubMenu();
		// The navigation view is built once with a fixed collider order and restarted on later
		// openings.
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.MENU_SUB_MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform subMenuListBase = SubMenuListBase.transform;
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					// １列目
					subMenuListBase.BrutalFind("Btn7_push", true).collider
						,subMenuListBase.BrutalFind("Btn0_profile", true).collider		// プロフィール
						,subMenuListBase.BrutalFind("Btn20_request", true).collider		// リクエスト
						,subMenuListBase.BrutalFind("Btn8_sound", true).collider		// サウンド設定
						,subMenuListBase.BrutalFind("Btn2_shop", true).collider			// ショップ
					// ２列目
						,subMenuListBase.BrutalFind("Btn9_info", true).collider			// 総合インフォメーション
						,subMenuListBase.BrutalFind("Btn12_pass", true).collider		// パスコード
						,subMenuListBase.BrutalFind("Btn17_tempOption", true).collider	// オプション
						,subMenuListBase.BrutalFind("Btn14_download", true).collider	// ダウンロード一時停止のオプション描画部分
						,subMenuListBase.BrutalFind("Btn18_tempHelp", true).collider	// ヘルプ
					// ３列目
						,subMenuListBase.BrutalFind("Btn4_story", true).collider		// ストーリー
						,subMenuListBase.BrutalFind("Btn13_user", true).collider		// ユーザー情報
						,subMenuListBase.BrutalFind("Btn19_tempWeb", true).collider		// ウェブ
						,subMenuListBase.BrutalFind("Btn1_charaSel", true).collider		// キャラ選択
						,subMenuListBase.BrutalFind("Btn5_controller", true).collider	// コントローラー
						,subMenuListBase.BrutalFind("Btn3_cp", true).collider			// CP購入
						,subMenuListBase.BrutalFind("Btn10_serial", true).collider		// シリアル
						,subMenuListBase.BrutalFind("BtnClose", true).collider
						,subMenuListBase.BrutalFind("Btn6_message", true).collider		// お知らせ
						,subMenuListBase.BrutalFind("Btn15_tempContentOpen", true).collider
						,subMenuListBase.BrutalFind("Btn11_invite", true).collider	// 招待

				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}

		// The LINE invite button is shown only when a line manager exists and reports LOGIN; in
		// every other case it is hidden.
		Boolean lineActible = false;	// 匿名プロフの申請が終わっていないとAndroid版は成立しない
		LineManagerApp lm = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		if( lm != null ){
			if( lm.GetLoginState() == LineManager.LOGIN_STATE.LOGIN ){
				lineActible = true;
			}
		}
		if( ( temp = GameObject.Find("Btn20_lineinvite") ) != null ){
			temp.SetActive( lineActible );
		}
	}
	/// <summary>
	/// Sends OnClick to the close button, so the gamepad select path runs the same handler as a tap
	/// on that button.
	/// </summary>
	private void CloseSubMenuCode(){
		if( mSubMenuCloseTran == null ){
			mSubMenuCloseTran = SubMenuListBase.transform.BrutalFind("BtnClose", true);
		}
		mSubMenuCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	/// <summary>
	/// Hides the list, removes its gamepad event and restarts the home view. Sub-menu handlers that
	/// open another panel call this first, so the home view is restarted before the new panel takes
	/// input.
	/// </summary>
	private void CloseSubMenu()
	{
		SubMenuListBase.SetActive(false);
		KeyboardGamepad.removeEventContainsCb( CloseSubMenuCode );
		// 閉じた結果戻るのでフィルタをかける。フィルタを消すには、どう工夫してもDisableTillNextViewの利用が必須
		KeyboardGamepad.DisableTillNextView();
		ViewStart();
	}
	/// <summary>
	/// Does nothing during a close. Otherwise it refreshes the CP label, shows the mask, opens the
	/// list, replays its tweens and records the SHOW_MENU tutorial flag.
	/// </summary>
	public void PressOpenSubMenuList()
	{
		if( m_isDecide){
			return;
		}

		m_remainCp.text = Singleton<UserStatus>.GetInstance().playerState.cp.ToString();

		GuardMask.SetActive(true);

		OpenSubMenu();
		
		// ResetToBeginning followed by Play(true) restarts every tween forward, so each reopening
		// animates from the start again.
		UITweener[] tweens = SubMenuListBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}

		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_MENU);
	}

	public void PressCloseSubMenuList()
	{
		GuardMask.SetActive(false);
		CloseSubMenu();
	}

	/// <summary>
	/// The URL must be in totalInfoUrl before SetSelTotalInfo chooses TOTAL_INFO, because choosing
	/// a mode starts the close at once.
	/// </summary>
	public void PressOpenSubSerialCode()
	{
		Singleton<UserStatus>.GetInstance().totalInfoUrl = Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlSerialCode");
		SetSelTotalInfo();
		GuardMask.SetActive(false);
		CloseSubMenu();
	}
 
	/// <summary>
	/// Builds the URL from the notice base plus a text-resource path, asks for mission state 104,
	/// and leaves RequestLookMissionCb for Update to run once the request finishes.
	/// </summary>
	public void PressOpenSubVariousInfoSel()
	{
		Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL() + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlVariousNews");
		SetSelTotalInfo();
		GuardMask.SetActive(false);
		// ミッション消化
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState( 104, true );
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}

	/// <summary>
	/// Closes the list, asks the controller to fetch the login bonus again, and sets the view-mode
	/// flag on the user status.
	/// </summary>
	public void PressOpenChkLoginBonus(){
		GuardMask.SetActive(false);
		CloseSubMenu();
		mMenuController.ReRequestLoginBonus();
		Singleton<UserStatus>.GetInstance().mLoginBonusViewMode = true;
	}

	/// <summary>
	/// SuccessAtomInviteUrlCallBack opens the returned URL when the request succeeds.
	/// </summary>
	public void PressOpenSubInvitation()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestAtomInviteUrl( SuccessAtomInviteUrlCallBack, true );
	}

	/// <summary>
	/// Refused while returns are disabled or a close is running. It shows the blacksmith panel,
	/// hides the TRAIN appear marker and refreshes the three sub-buttons from the tutorial
	/// progress. Its close event is pushed before the view starts.
	/// </summary>
	public void PressOpenSubMenuBlacksmith()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		if (m_isDecide)
		{
			return;
		}
		
		GuardMask.SetActive(true);

		SubMenuBsBase.SetActive(true);
		UITweener[] tweens = SubMenuBsBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}

		m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN].SetActive(false);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.TRAIN);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.EVO);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.ADDON);

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuBlacksmithCode });
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.BLACKSMITH_SUB_MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform transform = SubMenuBsBase.transform;
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					transform.BrutalFind("BtnClose", true).collider
						,transform.BrutalFind("BtnTrain", true).collider
						,transform.BrutalFind("BtnEvo", true).collider
						,transform.BrutalFind("BtnAddon", true).collider

				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}
	}
	private void PressCloseSubMenuBlacksmithCode(){
		if( mSubMenuBsCloseTran == null ){
			mSubMenuBsCloseTran = SubMenuBsBase.transform.BrutalFind("BtnClose", true);
		}
		mSubMenuBsCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	/// <summary>
	/// Blocks input until the next view, removes the close event, hides the panel and restarts the
	/// home view.
	/// </summary>
	public void PressCloseSubMenuBlacksmith()
	{
		KeyboardGamepad.DisableTillNextView();
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuBlacksmithCode );

		GuardMask.SetActive(false);
		SubMenuBsBase.SetActive(false);
		ViewStart();
	}
	
	public void PressOpenBlacksmithClosed()
	{
		// Locked contents only open a message window by key; the handlers below it that open a
		// closed-content message work the same way, with no callbacks.
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeBlacksmithClosed", null, null);
	}
	
	public void PressOpenSubBsEvoClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubBsEvoClosed", null, null);
	}
	
	public void PressOpenSubBsAddonClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubBsAddonClosed", null, null);
	}

	/// <summary>
	/// Same guards and flow as the blacksmith panel. The exchange panel is filled from shopMenuList
	/// before it is shown, and its close event is pushed after the view starts.
	/// </summary>
	public void PressOpenSubMenuExchange()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		if (m_isDecide)
		{
			return;
		}
		
		GuardMask.SetActive(true);

		SubMenuExchangeBase.Set(Singleton<UserStatus>.GetInstance().shopMenuList);
		SubMenuExchangeBase.gameObject.SetActive(true);
		UITweener[] tweens = SubMenuExchangeBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.SHOP_SUB_MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform transform = SubMenuExchangeBase.transform;
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					// １列目
					transform.BrutalFind("BtnClose", true).collider
						,transform.BrutalFind("BtnShop", true).collider
						,transform.BrutalFind("BtnEx1", true).collider
						,transform.BrutalFind("BtnEx1", true).collider
						,transform.BrutalFind("BtnEx2", true).collider
						,transform.BrutalFind("BtnEx0", true).collider

				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuExchangeCode });
	}
	private void PressCloseSubMenuExchangeCode(){
		if( mSubMenuExchangeCloseTran == null ){
			mSubMenuExchangeCloseTran = SubMenuExchangeBase.transform.BrutalFind("BtnClose", true);
		}
		mSubMenuExchangeCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuExchange()
	{
		KeyboardGamepad.DisableTillNextView();
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuExchangeCode );

		GuardMask.SetActive(false);
		SubMenuExchangeBase.gameObject.SetActive(false);
		ViewStart();
	}

	/// <summary>
	/// Same guards as the other facility panels. The EQUIP appear marker is hidden, and the four
	/// house sub-buttons are refreshed from the tutorial progress. The gamepad colliders are looked
	/// up under SubMenu/SubMenuHouseFrame rather than under SubMenuHouseBase.
	/// </summary>
	public void PressOpenSubMenuHouse()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		if (m_isDecide)
		{
			return;
		}

		m_appearContentList[(int)GameData.SEQ_TUTORIAL_CONTENT.EQUIP].SetActive(false);
		GuardMask.SetActive(true);

		SubMenuHouseBase.SetActive(true);
		UITweener[] tweens = SubMenuHouseBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}

		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.EQUIP);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.WAREHOUSE);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.SELL);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.CHARA_EDIT);
		
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.HOME_SUB_MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform transform = this.transform.BrutalFind("SubMenu/SubMenuHouseFrame", true);
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					// １列目
						transform.BrutalFind("BtnClose", true).collider
					    ,transform.BrutalFind("BtnWarehouse", true).collider
					    ,transform.BrutalFind("BtnSell", true).collider
					    ,transform.BrutalFind("BtnEquip", true).collider
				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}
		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuHouseCode });
	}
	private void PressCloseSubMenuHouseCode(){
		if( mSubMenuHouseCloseTran == null ){
			mSubMenuHouseCloseTran = SubMenuHouseBase.transform.BrutalFind("BtnClose", true);
		}
		mSubMenuHouseCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
		
	}
	public void PressCloseSubMenuHouse()	// private以前が無力だったので、Publicに任せて見ます(´・ω・｀)
	{
		KeyboardGamepad.DisableTillNextView();
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuHouseCode );

		GuardMask.SetActive(false);
		SubMenuHouseBase.SetActive(false);
		ViewStart();
	}
	
	public void PressOpenHouseClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeHouseClosed", null, null);
	}
	
	public void PressOpenGachaClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeGachaClosed", null, null);
	}
	
	public void PressOpenSubHmWarehouseClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubHmWarehouseClosed", null, null);
	}
	
	public void PressOpenSubHmSellClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubHmSellClosed", null, null);
	}
	
	public void PressOpenSubHmCharaEditClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubStyleClosed", null, null);
	}
	
	/// <summary>
	/// Same guards as the other facility panels. It refreshes the four dungeon entry buttons from
	/// the tutorial progress before building the view.
	/// </summary>
	public void PressOpenSubMenuDungeon()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		if (m_isDecide)
		{
			return;
		}
		
		GuardMask.SetActive(true);

		SubMenuDungeonBase.SetActive(true);
		UITweener[] tweens = SubMenuDungeonBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}

		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_MULTI);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_SP);
		SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_JOIN);

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuDungeonCode });
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.DUNGEON_SUB_MENU_START;
		if( ! KeyboardGamepad.ViewExist(viewId)){
			Transform transform = SubMenuDungeonBase.transform;
			// イベント順番に依存
			KeyboardGamepad.StartAView(
				viewId,
				new Collider[]
				{
					// １列目
					transform.BrutalFind("BtnSingle", true).collider
						,transform.BrutalFind("BtnMulti", true).collider
						,transform.BrutalFind("BtnSp", true).collider
						,transform.BrutalFind("BtnJoin", true).collider
						,transform.BrutalFind("BtnClose", true).collider

				}, true
			);
		}else{
			KeyboardGamepad.RestartExistView(viewId);
		}
	}
	private void PressCloseSubMenuDungeonCode(){
		if( mSubDungeonCloseTran == null ){
			mSubDungeonCloseTran = SubMenuDungeonBase.BrutalFind("BtnClose", true).transform;
		}
		mSubDungeonCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuDungeon()
	{
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuDungeonCode );
		KeyboardGamepad.DisableTillNextView();

		GuardMask.SetActive(false);
		SubMenuDungeonBase.SetActive(false);
		// When a mode has already been chosen, the home is closing, so the home view is not
		// restarted.
		if( m_selectMode == MenuController.MODE.NO ){
			ViewStart();
		}
	}
	
	public void PressOpenSubDunMultiClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunMultiClosed", null, null);
	}
	
	public void PressOpenSubDunSpClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunSpClosed", null, null);
	}
	
	public void PressOpenSubDunJoinClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunJoinClosed", null, null);
	}
	
	/// <summary>
	/// Closes the list first, then opens the control panel, asks for mission state 102 and pushes a
	/// close event.
	/// </summary>
	public void PressOpenSubControlSetting()
	{
		if (m_isDecide)
		{
			return;
		}
		CloseSubMenu();
		
		GuardMask.SetActive(true);
		SubMenuControlSettingBase.Activate(false);
		// ミッション消化
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState( 102, true );
		m_requestCb = RequestLookMissionCb;

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuControlSettingCode });
		// Turns gamepad colliders off while the panel is open; PressCloseSubMenuControlSetting
		// turns them back on.
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );

	}
	private void PressCloseSubMenuControlSettingCode(){
		if( mSubControlSettingCloseTran == null ){
			mSubControlSettingCloseTran = SubMenuControlSettingBase.transform.BrutalFind("BtnClose", true);
		}
		mSubControlSettingCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuControlSetting()
	{
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuControlSettingCode );
		KeyboardGamepad.EnablingColliders( true, float.MaxValue );
		GuardMask.SetActive(false);
		SubMenuControlSettingBase.Deactivate(false);
	}
	
	/// <summary>
	/// Same pattern as the control panel, with a tweened panel. No mission request is sent here, so
	/// RequestLookMissionCb runs as soon as the request manager is idle.
	/// </summary>
	public void PressOpenSubMenuSoundSetting()
	{
		if (m_isDecide)
		{
			return;
		}
		CloseSubMenu();
		
		GuardMask.SetActive(true);
		SubMenuSoundSettingBase.SetActive(true);
		UITweener[] tweens = SubMenuSoundSettingBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}

		m_requestCb = RequestLookMissionCb;

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuSoundSettingCode });
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );
	}
	private void PressCloseSubMenuSoundSettingCode(){
		if( mSubSoundSettingCloseTran == null ){
			mSubSoundSettingCloseTran = SubMenuSoundSettingBase.transform.BrutalFind("BtnClose", true);
		}
		mSubSoundSettingCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuSoundSetting()
	{
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuSoundSettingCode );
		KeyboardGamepad.EnablingColliders( true, float.MaxValue );
		GuardMask.SetActive(false);
		SubMenuSoundSettingBase.SetActive(false);
	}
	
	/// <summary>
	/// Opens the request panel over the closed list and pushes a close event; gamepad colliders are
	/// left as they are.
	/// </summary>
	public void PressOpenSubMenuInviRequest()
	{
		if (m_isDecide)
		{
			return;
		}
		CloseSubMenu();
		
		GuardMask.SetActive(true);
		SubMenuInviRequestBase.SetActive(true);
		UITweener[] tweens = SubMenuInviRequestBase.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuInviRequestCode });
	}
	private void PressCloseSubMenuInviRequestCode(){
		if( mSubInviRequestCloseTran == null ){
			mSubInviRequestCloseTran = SubMenuInviRequestBase.transform.BrutalFind("BtnClose", true);
		}
		mSubInviRequestCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuInviRequest()
	{
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuInviRequestCode );
		GuardMask.SetActive(false);
		SubMenuInviRequestBase.SetActive(false);
	}

	/// <summary>
	/// Works through mHomeStartMode instead of the setter, so Update applies LINE_INVITATION only
	/// once the home is ready and no choice is settling.
	/// </summary>
	public void PressOpenSubMenuLineInvitation()
	{
		Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.LINE_INVITATION;
		GuardMask.SetActive(false);
		// ミッション消化
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}

	/// <summary>
	/// Same pattern as the control panel, with mission state 103.
	/// </summary>
	public void PressOpenSubMenuPushSetting()
	{
		if (m_isDecide)
		{
			return;
		}
		CloseSubMenu();
		
		GuardMask.SetActive(true);
		SubMenuPushSettingBase.Activate();

		// ミッション消化
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState( 103, true );
		m_requestCb = RequestLookMissionCb;

		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuPushSettingCode });
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );
	}
	private void PressCloseSubMenuPushSettingCode(){
		if( mSubPushSettingCloseTran == null ){
			mSubPushSettingCloseTran = SubMenuPushSettingBase.transform.BrutalFind("BtnClose", true);
		}
		mSubPushSettingCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	public void PressCloseSubMenuPushSetting()
	{
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuPushSettingCode );
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		GuardMask.SetActive(false);
		SubMenuPushSettingBase.Deactivate();
	}
	
	public GameObject			MenuMsgSettingBase;
	/// <summary>
	/// The mode is chosen before the list closes, so the close has started by the time CloseSubMenu
	/// restarts the home view.
	/// </summary>
	public void PressOpenSubMsgSetting()
	{
		selectMode = MenuController.MODE.MSG_SETTING;
		GuardMask.SetActive(false);
		// ミッション消化
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}
	
	public GameObject			MenuPresentBoxBase;
	public void PressOpenPresentBox()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		//HidePresentBoxの中でSetActiveが発生して毎フレーム動作することになるので、こっちでSetActive
		selectMode = MenuController.MODE.PRESENT_BOX;
		MenuPresentBoxBase.SetActive(true);
	}

	/// <summary>
	/// Unlike most mode handlers, this one has no return-disable check, so only the selectMode
	/// acceptance rule limits it.
	/// </summary>
	public void PressOpenMessage()
	{
		selectMode = MenuController.MODE.MESSAGE;
	}
	public void PressOpenMission()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		selectMode = MenuController.MODE.MISSION;
	}
	public void PressOpenMissionClosed(){
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeBarClosed", null, null);
	}

	/// <summary>
	/// Chooses the shop mode, then closes the list and its mask through the public close handler.
	/// </summary>
	public void PressOpenItemShop()
	{
		selectMode = MenuController.MODE.ITEM_SHOP;
		PressCloseSubMenuList();
	}
	
	public void PressOpenExchange0()
	{
		selectMode = MenuController.MODE.RARE_CHANGE;
		PressCloseSubMenuExchange();
	}
	
	public void PressOpenExchange1()
	{
		selectMode = MenuController.MODE.EVENT_CHANGE;
		PressCloseSubMenuExchange();
	}
	
	public void PressOpenExchange2()
	{
		selectMode = MenuController.MODE.EVENT_REWARD;
		PressCloseSubMenuExchange();
	}

	/// <summary>
	/// Starts the CP purchase with no callbacks and closes the list; no mode is chosen, so the home
	/// stays open.
	/// </summary>
	public void PressOpenCpPurchase()
	{
		CpPurchase.StartPurchasingSomeCp(null, null );
		PressCloseSubMenuList();
	}

	/// <summary>
	/// Only sets the scene name. Update starts the close once the home is ready.
	/// </summary>
	public void PressOpenSubActorSel()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		m_loadSceneName = "CharaSelection";
	}

	bool userDetailRequested = false;
	/// <summary>
	/// Without a cached player detail, it sends a request with no callback, and Update shows the
	/// status window once the request manager is idle. With a cached detail, it shows the window at
	/// once. Either way it asks for mission state 100.
	/// </summary>
	public void PressOpenSubMenuUserStatus()
	{
		// 自分で見ればいいのだが
		if( Singleton<UserStatus>.GetInstance().playerDetail == null ){
			MonoSingleton<RequestManager>.GetInstance().RequestPlayerDetail( Singleton<UserStatus>.GetInstance().userId );	// コールバックも渡さない＝ダイアログチェック無しで表示できないので
			userDetailRequested = true;
		}else{
			// サブメニューが重なるので自制しよう
			MonoSingleton<CommonUserStatus>.GetInstance().SetData(Singleton<UserStatus>.GetInstance(),null, null, null, null, null, null, null, null, null);
		}
		// ミッション消化
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState( 100, true );
		m_requestCb = RequestLookMissionCb;

		GuardMask.SetActive(false);
		CloseSubMenu();
	}
	
	/// <summary>
	/// Sets the StorySel scene and asks for mission state 101. While that request is running,
	/// Update returns before it checks the pending scene, so the close waits for the request to
	/// finish.
	/// </summary>
	public void PressOpenSubMenuStoryOverview()
	{
		m_loadSceneName = "StorySel";
		GuardMask.SetActive(false);
		// ミッション消化
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState( 101, true );
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}
	
	public void PressOpenSubMenuUserInfo()
	{
		selectMode = MenuController.MODE.USER_INFO;
		GuardMask.SetActive(false);
		// ミッション消化
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}

	/// <summary>
	/// Requests the asset bundle list for "win". BundleLoaderDataReady then runs from Update once
	/// the request manager is idle, and only then is the download window shown.
	/// </summary>
	public void PressOpenSubMenuBundleDownloader()
	{
		if (m_isDecide)
		{
			return;
		}
		CloseSubMenu();
		
		GuardMask.SetActive(true);
		Debug.Log("RequestAssetBundleList");
		MonoSingleton<RequestManager>.GetInstance().RequestAssetBundleList("win");
		m_requestCb = BundleLoaderDataReady;
		
		KeyboardGamepad.push( new KeyboardGamepad.Event(){ mSelectBtnCb = PressCloseSubMenuBundleLoaderCode });
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );
	}
	
	/// <summary>
	/// Shows the download window and gives it PressCloseSubMenuBundleLoader as its close callback.
	/// </summary>
	public void BundleLoaderDataReady()
	{
		Debug.Log("show the UI");
		m_bundleDownload.Activate(false);
		m_bundleDownload.mCloseWinCb = PressCloseSubMenuBundleLoader;
	}

	private void PressCloseSubMenuBundleLoaderCode(){
		if( mSubBundleLoaderCloseTran == null ){
			mSubBundleLoaderCloseTran = m_bundleDownload.transform.BrutalFind("CloseBtn", true);
		}
		mSubBundleLoaderCloseTran.SendMessage("OnClick");	// このメソッドに直接依存してます
	}
	/// <summary>
	/// Clears the window's close callback before deactivating it, then removes the gamepad event
	/// and turns colliders back on.
	/// </summary>
	public void PressCloseSubMenuBundleLoader()
	{
		Debug.Log("CloseWinCb");
		m_bundleDownload.mCloseWinCb = null;
		m_bundleDownload.Deactivate(false);
		KeyboardGamepad.removeEventContainsCb( PressCloseSubMenuBundleLoaderCode );
		KeyboardGamepad.EnablingColliders( true, float.MaxValue );
		GuardMask.SetActive(false);
	}

	public void PressOpenSubMenuModelTransfer()
	{
		selectMode = MenuController.MODE.MODEL_TRANSFER;
		GuardMask.SetActive(false);
		// ミッション消化
		m_requestCb = RequestLookMissionCb;
		
		CloseSubMenu();
	}

	/// <summary>
	/// Sets the Credit scene with no guard checks.
	/// </summary>
	public void PressOpenSubMenuCredit()
	{
		m_loadSceneName = "Credit";
	}

	/// <summary>
	/// The Set* handlers below each choose one mode through the setter; PHARMACY and MAGIC also
	/// refuse while returns are disabled.
	/// </summary>
	public void SetSelTrain()
	{
		selectMode = MenuController.MODE.TRAIN;
	}
	
	public void SetSelEvolution()
	{
		selectMode = MenuController.MODE.EVOLUTION;
	}
	
	public void SetSelAddon()
	{
		selectMode = MenuController.MODE.ADDON;
	}
	
	public void SetSelDrug()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		selectMode = MenuController.MODE.PHARMACY;
	}
	public void SetSelDrugClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeDrugClosed", null, null);
	}
	
	public void SetSelMagic()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}
		selectMode = MenuController.MODE.MAGIC;
	}
	
	public void SetSelMagicClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeMagicClosed", null, null);
	}

	public void SetSelEquip()
	{
		selectMode = MenuController.MODE.EQUIP;
	}
	
	public void SetSelWarehouse()
	{
		selectMode = MenuController.MODE.WAREHOUSE;
	}

	public void SetSelItem()
	{
		selectMode = MenuController.MODE.ITEM;
	}

	/// <summary>
	/// Asks for mission state 107, then runs the equip-set check, which either blocks the change or
	/// asks for confirmation.
	/// </summary>
	public void SetSelCharaEdit()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState(107, true);
		m_requestCb = RequestLookMissionCb;
		CharaEditValidation();
	}

	/// <summary>
	/// Forwards the fixed id -999 to SetSelGachaBanner.
	/// </summary>
	public void SetSelGacha(int _gachaId)
	{
		SetSelGachaBanner(-999);
	}

	/// <summary>
	/// Stores the start id, then chooses GACHA, which starts the close through the setter, and sets
	/// the Gacha scene that EventSetEndEndAnim loads.
	/// </summary>
	private void SetSelGachaBanner(int _gachaId)
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}

		Singleton<UserStatus>.GetInstance().mGachaStartId = _gachaId;
		selectMode = MenuController.MODE.GACHA;
		m_loadSceneName = "Gacha";
	}
	
	/// <summary>
	/// The caller must have set totalInfoUrl beforehand, as every caller here does.
	/// </summary>
	public void SetSelTotalInfo()
	{
		selectMode = MenuController.MODE.TOTAL_INFO;
	}

	/// <summary>
	/// The four map handlers below each set a start world and dungeon 0, select the Map scene and
	/// record one tutorial flag.
	/// </summary>
	public void SetChangeMapSingle()
	{
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.NO;
		Singleton<UserStatus>.GetInstance().mMapStartDungeonId = 0;
		selectMode = MenuController.MODE.DUNGEON;
		m_loadSceneName = "Map";
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SINGLE);
	}
	
	public void SetChangeMapMulti()
	{
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.MULTI;
		Singleton<UserStatus>.GetInstance().mMapStartDungeonId = 0;
		selectMode = MenuController.MODE.DUNGEON;
		m_loadSceneName = "Map";
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_MULTI);
	}
	
	public void PressOpenDunMultiClosed()
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunMultiClosed", null, null);
	}
	
	/// <summary>
	/// Chooses no mode, so the close starts from Update through the pending Map scene. In
	/// SetEndAnim this plays the default background clip.
	/// </summary>
	public void SetChangeMapSpecial( string areaIdStr )
	{
		// 余裕があるならテーブルにしましょう、だが割と仕様変更あるからなぁ。。。
		Singleton<UserStatus>.GetInstance().mMapStartDungeonId = 0;
		int areaId;
		// A numeric value is stored as the ranking area id. Any other value, including null, falls
		// back to the SPECIAL world.
		if( int.TryParse(areaIdStr, out areaId) ){
			Singleton<UserStatus>.GetInstance().mMapStartFromRankingAreaId = areaId;
		}else{
			// 現行ではこっち
			Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.SPECIAL;
		}
		m_loadSceneName = "Map";
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SPECIAL);
	}
	
	public void SetChangeMapJoin()
	{
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.FRIEND;
		Singleton<UserStatus>.GetInstance().mMapStartDungeonId = 0;
		selectMode = MenuController.MODE.DUNGEON;
		m_loadSceneName = "Map";
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_JOIN);
	}

	/// <summary>
	/// ダンジョンIDを明示的に指定して開くマップ
	/// バナーからしか使われないと思う
	/// </summary>
	private void SetChangeMapDungeonInfo(string _dungeonIdStr)
	{
		// まず変数にします
		int dungeonId = 0;
		// An id that fails to parse is logged and the method continues with 0.
		if( int.TryParse(_dungeonIdStr, out dungeonId) == false ){
			Dorbetor.Log.e("Unknown dungeon ID :" + _dungeonIdStr );
		}
		// データテーブル取得（ここバラしたい系メソッドだぁ）
		int world = Quest.GetDungeonWorld(dungeonId);
		GameData.WORLD_ID	type = Quest.TellDungeonType(world);
		// グローバル放りこみ
		Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.NO;
		Singleton<UserStatus>.GetInstance().mMapStartDungeonId = dungeonId;
		// 状態移行
		selectMode = MenuController.MODE.DUNGEON;
		m_loadSceneName = "Map";
		// The tutorial flag follows the world type: MULTI gives PLAY_DUN_MULTI, SPECIAL gives
		// PLAY_DUN_SPECIAL, and any other type gives SHOW_DUN_SINGLE.
		switch(type){
			case GameData.WORLD_ID.MULTI:
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_MULTI);
				break;
			case GameData.WORLD_ID.SPECIAL:
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_SPECIAL);
				break;
			default:
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SINGLE);
				break;
		}
	}

	/// <summary>
	/// Opens the friend scene with chat mode off. It does nothing while returns are disabled.
	/// </summary>
	public void SetChangeFriend()
	{
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}

		m_loadSceneName = "Friend";
		Singleton<UserStatus>.GetInstance().m_isMoveChat = false;
	}
	
	/// <summary>
	/// An empty or unparsable index leaves room id 0. The friend scene then opens with chat mode
	/// on.
	/// </summary>
	public void SetChangeGroupChat(string _idx)
	{
		long roomId = 0;
		if (string.IsNullOrEmpty(_idx) == false)
		{
			if (long.TryParse(_idx, out roomId) == false)
			{
				roomId = 0;
			}
		}
		m_loadSceneName = "Friend";
		UserStatus us = Singleton<UserStatus>.GetInstance();
		us.m_isMoveChat = true;
		us.directStartingRoomId = roomId;
	}

	/// <summary>
	/// The HomeCall change-action hook. It is refused while returns are disabled or a close is
	/// running.
	/// </summary>
	public void SetChangeAction()
	{
		//戻るスタックを積み上げ中はお断りする
		if( ArpgExtensions.isSetReturnDisabled ){
			return;
		}

		if( m_isDecide ){
			return;
		}
		// ドラッグログイン直後、Mtからのフラグが残っているときだけ特別扱い
		if( ActionSettings.getDungeon().enableBeforeAdv ){
			// When the dungeon has enableBeforeAdv, the Adventure scene is loaded with the dungeon
			// id and the before-dungeon type. Otherwise ActionMain is used, which
			// EventSetEndEndAnim hands to MenuMatching.
			AdvController.m_dungeonId = ActionSettings.getDungeon().stdId;
			AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
			m_loadSceneName = "Adventure";
		}else{
			m_loadSceneName = "ActionMain";
		}

		// Lets Update start the close before the home is marked ready.
		m_isDirectAction = true;
	}
	
	/// <summary>
	/// Fills the shared status window with the fetched detail. Each button callback below only
	/// dismisses the window, and the close callback does nothing.
	/// </summary>
	private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().SetData(playerDetail, CommonUserStatusCloseCb, CancelBtnCb, ChatBtnCb, FriendRequestingBtnCb, LimitReachedBtnCb, UnfriendBtnCb, YesBtnsCb, NoBtnsCb);
	}
	private void CancelBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void ChatBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void UnfriendBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void YesBtnsCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void NoBtnsCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
	{
	}
	/// <summary>
	/// Ignored while returns are disabled. Some actions start at once: gacha, maps, friend, chat
	/// and the web view. Others only set mHomeStartMode, which Update applies once the home is
	/// ready. WEB and LINE_WEB open an external browser, and PICKUP_USER starts a request.
	/// </summary>
	public void ClickBanner(GameData.BANNER_ACTION _act, string _value)
	{
		if ( ArpgExtensions.isSetReturnDisabled ){
			return;
		}

		switch(_act)
		{
		case GameData.BANNER_ACTION.NO:
			break;
			
		case GameData.BANNER_ACTION.GACHA:
			// An empty or non-numeric value gives gacha id 0.
			int gachaId = 0;
			if (string.IsNullOrEmpty(_value) == false)
			{
				if (int.TryParse(_value, out gachaId) == false)
				{
					gachaId = 0;
				}
			}
			SetSelGachaBanner(gachaId);
			break;
			
		case GameData.BANNER_ACTION.SHOP:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.ITEM_SHOP;
			break;

		case GameData.BANNER_ACTION.SP_DUNGEON:
			SetChangeMapSpecial( _value );
			break;
			
		// Replaces the [NoticeUrl] and [HelpUrl] placeholders with the configured bases before
		// opening the link outside the app.
		case GameData.BANNER_ACTION.WEB:
			string url = _value;
			url = url.Replace("[NoticeUrl]", Utility.NoticeURL());
			url = url.Replace("[HelpUrl]", Utility.HelpURL());
			Application.OpenURL(url);
			break;

		// Same placeholder replacement, but the page is shown through the TOTAL_INFO mode inside
		// the app.
		case GameData.BANNER_ACTION.WEB_VIEW:
			string url2 = _value;
            url2 = url2.Replace("[NoticeUrl]", Utility.NoticeURL());
            url2 = url2.Replace("[HelpUrl]", Utility.HelpURL());
			Singleton<UserStatus>.GetInstance().totalInfoUrl = url2;
			SetSelTotalInfo();
			break;

		case GameData.BANNER_ACTION.MULTI_DUNGEON:
			SetChangeMapMulti();
			break;
		
		case GameData.BANNER_ACTION.GROUP_CHAT:
			SetChangeGroupChat(_value);
			break;

		case GameData.BANNER_ACTION.LINE_INVITE:
			//招待インフォメーション
			PressOpenSubMenuLineInvitation();
			break;

		case GameData.BANNER_ACTION.LINE_WEB:
			string url3 = _value;
			Application.OpenURL(url3);
			break;

		case GameData.BANNER_ACTION.CP_PURCHASE:
			//CPとお知らせの変換は消滅してこれだけ残しました
			PressOpenCpPurchase();
			break;

		case GameData.BANNER_ACTION.DUNGEON_INFO:
			// 期間限定(SP)ダンジョンバナー
			SetChangeMapDungeonInfo(_value);
			break;

		case GameData.BANNER_ACTION.TRADE_SPIRIT:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.RARE_CHANGE;
			break;

		case GameData.BANNER_ACTION.TRADE_CHANGE:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.EVENT_CHANGE;
			break;

		case GameData.BANNER_ACTION.TRADE_ACCEPT:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.EVENT_REWARD;
			break;

		case GameData.BANNER_ACTION.MISSION:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.MISSION;
			break;

		case GameData.BANNER_ACTION.FRIEND_DUNGEON:
			SetChangeMapJoin();
			break;

		case GameData.BANNER_ACTION.TRAIN:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.TRAIN;
			break;

		case GameData.BANNER_ACTION.EVO:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.EVOLUTION;
			break;

		case GameData.BANNER_ACTION.ADDON:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.ADDON;
			break;

		case GameData.BANNER_ACTION.PHARMACY:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.PHARMACY;
			break;

		case GameData.BANNER_ACTION.MAGIC:
			Singleton<UserStatus>.GetInstance().mHomeStartMode = MenuController.MODE.MAGIC;
			break;

		case GameData.BANNER_ACTION.FRIEND:
			SetChangeFriend();
			break;

		// The friend detail is requested only when the value parses as an int.
		case GameData.BANNER_ACTION.PICKUP_USER:
			int targetId = 0;
			if (string.IsNullOrEmpty(_value) == false && int.TryParse(_value, out targetId))
			{
				MonoSingleton<RequestManager>.GetInstance().RequestFriendDetail( RequestFriendDetailCb, targetId );
			}
			break;
		}
	}

	/// <summary>
	/// For DUNGEON_INFO, a parsable id triggers a request for the player's dungeons in that
	/// dungeon's world and area; a bad id is only logged. GACHA and every other action send
	/// nothing.
	/// </summary>
	public void RequestCheckClickBanner(GameData.BANNER_ACTION _act, string _value)
	{
		switch(_act)
		{
		case GameData.BANNER_ACTION.GACHA:
			break;

        case GameData.BANNER_ACTION.DUNGEON_INFO:
			int dungeonId = 0;
			if (string.IsNullOrEmpty(_value) == false)
			{
				if (int.TryParse(_value, out dungeonId))
				{
					int worldId = Quest.GetDungeonWorld(dungeonId);
					int areaId = Quest.GetDungeonArea(dungeonId);
					MonoSingleton<RequestManager>.GetInstance().RequestPlayerDungeons(worldId, areaId, Quest.WorldId2QuestStartMode(worldId));
				}
				else
				{
					Dorbetor.Log.e( "BannerAct[DungeonInfo] Bad dungeon id: " + _value );
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// GACHA and every action not listed are always clickable.
	/// </summary>
	public bool IsEnableClickBanner(GameData.BANNER_ACTION _act, string _value)
	{
		switch(_act)
		{
		case GameData.BANNER_ACTION.GACHA:
			return true;

		// Clickable only when the id parses, its area exists in playerDungeons, the dungeon exists
		// in that area, and it is not closed. Example: a parsable id whose area key is missing
		// returns false.
		case GameData.BANNER_ACTION.DUNGEON_INFO:
			int dungeonId = 0;
			if (string.IsNullOrEmpty(_value) == false)
			{
				if (int.TryParse(_value, out dungeonId))
				{
					int areaId = Quest.GetDungeonArea(dungeonId);
					Dictionary<int, Dictionary<int, Quest.Dungeon>> allDungeons = Singleton<UserStatus>.GetInstance().playerDungeons;
					if (!allDungeons.ContainsKey(areaId)) 
					{
						return false;
					}
					Dictionary<int, Quest.Dungeon> dungeonDic = allDungeons[areaId];
					if (!dungeonDic.ContainsKey(dungeonId))
					{
						return false;
					}
					Quest.Dungeon dungeon = dungeonDic[dungeonId];
					if (dungeon.isClose)
					{
						return false;
					}
					return true;
				}
				return false;
			}
			return false;

		default:
			return true;
		}
	}

	/// <summary>
	/// Hides every active arrow except the focused one in both lists, then shows the focused one in
	/// each list if present. (int)_focus must be a valid index in both lists.
	/// </summary>
	public void SetTutArrow(GameData.SEQ_TUTORIAL_FOCUS _focus)
	{
		for (int i = 0; i < m_tutArrowList.Count; i++)
		{
			if (m_tutArrowList[i] != null && m_tutArrowList[i].activeSelf == true && i != (int)_focus)
			{
				m_tutArrowList[i].SetActive(false);
			}
		}
		for (int i = 0; i < m_tutSubArrowList.Count; i++)
		{
			if (m_tutSubArrowList[i] != null && m_tutSubArrowList[i].activeSelf == true && i != (int)_focus)
			{
				m_tutSubArrowList[i].SetActive(false);
			}
		}

		// The equip-to-item arrow is shown only for the EQUIP_ITEM focus and hidden for every
		// other focus.
		if (_focus != GameData.SEQ_TUTORIAL_FOCUS.EQUIP_ITEM)
		{
			m_tutArrowEquipToItem.SetActive(false);
		}

		if (m_tutArrowList[(int)_focus] != null)
		{
			m_tutArrowList[(int)_focus].SetActive(true);
		}

		if (m_tutSubArrowList[(int)_focus] != null)
		{
			m_tutSubArrowList[(int)_focus].SetActive(true);
		}
		
		if (_focus == GameData.SEQ_TUTORIAL_FOCUS.EQUIP_ITEM)
		{
			m_tutArrowEquipToItem.SetActive(true);
		}
	}
	
	/// <summary>
	/// Goes through the step-to-content table and opens or locks each main content by the current
	/// tutorial step.
	/// </summary>
	private void SetOpenMainContent()
	{
		List<GameObject> contentList = new List<GameObject>();
		UserStatus us = Singleton<UserStatus>.GetInstance();
		
		// Covers table entries 0 to 21, one per tutorial step.
		for (int i = 0; i < 22; i++)
		{
			int mainContent = (int)GameData.tutorialStepOpenContentTbl[i];
			string btnName = "MenuHomeBtn" + MAIN_CONTENT_NAME_TBL[mainContent];
			
			// contentList records open objects already handled, so the first, lowest step for a
			// content decides its state and later steps are skipped. Example: a content listed at
			// steps 5 and 10 with the player at step 7 is opened at step 5.
			if (contentList.Contains(m_openContentList[mainContent]) == false)
			{//まだ処理してないコンテンツ
				// A step at or below the player's step counts as reached.
				if (i <= us.playerBasic.tutorialStep)
				{//開放されているコンテンツの処理
					if (m_openContentList[mainContent] != null)
					{
						m_openContentList[mainContent].SetActive(true);
					}
					if (m_closedContentList[mainContent] != null)
					{
						m_closedContentList[mainContent].SetActive(false);
					}
					
					// The first time a content is seen open, it plays the Release clip, closes the
					// locked icon, shows the appear marker and records it in openedMainContentTbl.
					// Later visits play the plain Open clip and hide the marker.
					if (us.openedMainContentTbl[mainContent] == false)
					{
						if (m_contentBtnAnimList[mainContent] != null)
						{
							m_contentBtnAnimList[mainContent].Play(btnName + "Release");
							
							if (m_contentClosedAnimList[mainContent] != null)
							{
								m_contentClosedAnimList[mainContent].Play("MenuStandbyIcon" + MAIN_CONTENT_NAME_TBL[mainContent] + "Close");
							}
							
							if (m_appearContentList[mainContent] != null)
							{
								m_appearContentList[mainContent].SetActive(true);
							}
						}
						
						us.openedMainContentTbl[mainContent] = true;
					}
					else
					{
						if (m_contentBtnAnimList[mainContent] != null)
						{
							m_contentBtnAnimList[mainContent].Play(btnName + "Open");
							
							if (m_appearContentList[mainContent] != null)
							{
								m_appearContentList[mainContent].SetActive(false);
							}
						}
					}
				}
				else
				{
					// A content not reached yet hides its open object and shows the locked icon
					// with its Open clip.
					if (m_openContentList[mainContent] != null)
					{
						m_openContentList[mainContent].SetActive(false);
					}
					if (m_contentClosedAnimList[mainContent] != null)
					{
						m_contentClosedAnimList[mainContent].gameObject.SetActive(true);
						m_contentClosedAnimList[mainContent].Play(btnName + "Open");
					}
				}
			}
			
			// The object is added even when it has just been handled, so repeated entries are
			// skipped.
			contentList.Add(m_openContentList[mainContent]);
		}
	}
	
	/// <summary>
	/// Returns early for indexes with an empty name. Otherwise it plays the Close clip on the
	/// button when its parent is active, and on the locked icon when that is present and active.
	/// </summary>
	private void SetCloseContentAnim(GameData.SEQ_TUTORIAL_CONTENT c)
	{
		if (string.IsNullOrEmpty(MAIN_CONTENT_NAME_TBL[(int)c]) == true)
		{
			return;
		}
		
		string btnName = "MenuHomeBtn" + MAIN_CONTENT_NAME_TBL[(int)c] + "Close";
		
		// Unlike the closed-icon list, this list entry is not checked for null.
		if (m_contentBtnAnimList[(int)c].transform.parent.gameObject.activeSelf == true)
		{
			m_contentBtnAnimList[(int)c].Play(btnName);
		}
		if (m_contentClosedAnimList[(int)c] != null && m_contentClosedAnimList[(int)c].gameObject.activeSelf == true)
		{
			m_contentClosedAnimList[(int)c].Play(btnName);
		}
	}
	
	private void SetOpenSubContent(GameData.SEQ_TUTORIAL_CONTENT _content)
	{
		bool opend = false;
		UserStatus us = Singleton<UserStatus>.GetInstance();
		// The content counts as open if any step from 0 up to the player's step, at most 21, maps
		// to it in the table.
		for (int i = 0; i < 22; i++)
		{
			if (i <= us.playerBasic.tutorialStep)
			{
				if (GameData.tutorialStepOpenContentTbl[i] == _content)
				{
					opend = true;
					break;
				}
			}
		}
		
		// The first opening shows the appear marker and records it in openedSubContentTbl; later
		// openings hide the marker. In both cases the open button is shown and the locked one
		// hidden.
		if (opend == true)
		{
			if (Singleton<UserStatus>.GetInstance().openedSubContentTbl[(int)_content] == false)
			{
				if (m_appearSubContentList[(int)_content] != null)
				{
					m_appearSubContentList[(int)_content].SetActive(true);
				}
				Singleton<UserStatus>.GetInstance().openedSubContentTbl[(int)_content] = true;
			}
			else
			{
				if (m_appearSubContentList[(int)_content] != null)
				{
					m_appearSubContentList[(int)_content].SetActive(false);
				}
			}
			if (m_openSubContentList[(int)_content] != null)
			{
				m_openSubContentList[(int)_content].SetActive(true);
			}
			if (m_closedSubContentList[(int)_content] != null)
			{
				m_closedSubContentList[(int)_content].SetActive(false);
			}
		}
		else
		{
			// A sub-content not reached yet shows only its locked button.
			if (m_openSubContentList[(int)_content] != null)
			{
				m_openSubContentList[(int)_content].SetActive(false);
			}
			if (m_closedSubContentList[(int)_content] != null)
			{
				m_closedSubContentList[(int)_content].SetActive(true);
			}
			if (m_appearSubContentList[(int)_content] != null)
			{
				m_appearSubContentList[(int)_content].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only logs; handlers assign it so that Update waits until the request manager is idle before
	/// it goes on.
	/// </summary>
	private void RequestLookMissionCb()
	{
		Dorbetor.Log.i("RequestLookMissionCallBack.");
		// 応答？を受け取ったら受信者側で任意に
	}
	
	public void SuccessAtomInviteUrlCallBack()
	{
		Application.OpenURL(Singleton<UserStatus>.GetInstance().atomInviteUrl);
	}
	
	/// <summary>
	/// Writes tutorial step 22, which is above every step 0 to 21 that the content loops check, so
	/// each content counts as reached.
	/// </summary>
	public void SetDebugOpenAllContent()
	{
		// チュートリアル終了として、すべてのコンテンツを開放する
		MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 22, true);
	}

	/// <summary>
	/// Runs every frame and sends nothing while a flag post is already in flight.
	/// </summary>
	private void UpdatePostFlagData()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.IsPostFlagData() == true) 
		{
			return;
		}
		
		LocalSaveData lsd = Singleton<LocalSaveData>.GetInstance();
		// Each pending value greater than 0 is posted once and then removed from local save data,
		// so it is not sent again.
		if (lsd.GetPostTutorialFlag() > 0) 
		{
			rm.RequestPostFlagData(LocalSaveData.SERVER_TAG.FLAG, lsd.GetPostTutorialFlag());
			lsd.RemovePostTutorialFlag(lsd.GetPostTutorialFlag());
		}

		if (lsd.GetPostTutorialEnd() > 0) 
		{
			rm.RequestPostFlagData(LocalSaveData.SERVER_TAG.END, lsd.GetPostTutorialEnd());
			lsd.RemovePostTutorialEnd(lsd.GetPostTutorialEnd());
		}
	}

	/// <summary>
	/// Both lists are indexed by balloon type; entries may be null.
	/// </summary>
	public List<UITexture>	m_balloonTextureList;
	public List<UILabel>	m_balloonLabelList;
	/// <summary>
	/// Texture loads keyed by balloon id. UpdateBalloon removes an entry once its texture is ready.
	/// </summary>
	private Dictionary<int, AssetCallBackBase> m_balloonTextureCbDict;
	/// <summary>
	/// Balloons grouped by type, in the order they appear in playerHomePub.balloon.
	/// </summary>
	private Dictionary<int, List<GameData.HomeBalloon>> m_balloonTypeListDict;
	
	private List<BalloonCtrl> m_balloonCtrlList;
	
	/// <summary>
	/// Rotation state for one balloon type: step is the index into that type's list, and time
	/// counts frames since the last switch.
	/// </summary>
	private class BalloonCtrl
	{
		public int step;
		public int time;
		
		public BalloonCtrl()
		{
			step = 0;
			time = 0;
		}
	};
	
	/// <summary>
	/// Groups the balloons, then rebuilds the texture table and one control per type. It returns
	/// early when there is no balloon data. For each type present, the first balloon sets the
	/// texture and label. Texture loads happen only at tutorial step 15 or above.
	/// </summary>
	private void InitBalloon()
	{
		DistributeBalloon();
		
		//--------------------------------------
		
		if (m_balloonTextureCbDict == null)
		{
			m_balloonTextureCbDict = new Dictionary<int, AssetCallBackBase>();
		}
		else
		{
			m_balloonTextureCbDict.Clear();
		}
		
		// Types 0 to 17 are handled. UpdateBalloon indexes m_balloonCtrlList directly by type key,
		// so every type must fall in that range.
		int balloonTypeMax = 18;
		
		if (m_balloonCtrlList == null)
		{
			m_balloonCtrlList = new List<BalloonCtrl>();
		}
		else
		{
			m_balloonCtrlList.Clear();
		}
		for (int i = 0; i < balloonTypeMax; i++)
		{
			m_balloonCtrlList.Add(new BalloonCtrl());
		}
		
		
		PlayerData.HomePub homePub = Singleton<UserStatus>.GetInstance().playerHomePub;
		if (homePub == null)
		{
			return;
		}
		
		if (homePub.balloon == null)
		{
			return;
		}
		
		bool isEnableTutorial = (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep >= 15);
		
		for (int i = 0; i < balloonTypeMax; i++)
		{
			bool isActive = false;
			if (m_balloonTypeListDict.ContainsKey(i) == true)
			{
				// Index 0 always exists, because DistributeBalloon creates a type's list only when
				// it adds a balloon to it.
				GameData.HomeBalloon hb = m_balloonTypeListDict[i][0];
				
				if (string.IsNullOrEmpty(hb.file) == false && isEnableTutorial == true)
				{
					if (m_balloonTextureList[hb.type] != null)
					{
						UITexture balloonTex = m_balloonTextureList[hb.type];
						m_balloonTextureCbDict.Add(hb.id, new TextureAssetCallBack(ref balloonTex, hb.file));
					}
				}
				
				if (string.IsNullOrEmpty(hb.title) == false && m_balloonLabelList[hb.type] != null)
				{
					m_balloonLabelList[hb.type].text = Utility.ConvMesString(hb.title, (hb.is_black > 0));
				}
				else if (m_balloonLabelList[hb.type] != null)
				{
					m_balloonLabelList[hb.type].text = string.Empty;
				}
				
				isActive = true;
			}
			
			// Below tutorial step 15, or for a type with no balloon, that texture object is
			// hidden.
			if (isEnableTutorial == false || isActive == false)
			{
				if (m_balloonTextureList[i] != null)
				{
					m_balloonTextureList[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Rotates every type that has more than one balloon. It does nothing when InitBalloon has not
	/// run or the tutorial step is below 15.
	/// </summary>
	private void UpdateBalloon()
	{
		if (m_balloonCtrlList == null)
		{
			return;
		}
		
		bool isEnableTutorial = (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep >= 15);
		if (isEnableTutorial == false)
		{
			return;
		}
		
		foreach (int key in m_balloonTypeListDict.Keys)
		{
			if (m_balloonTypeListDict.ContainsKey(key) == false)
			{
				continue;
			}
			
			int listCount = m_balloonTypeListDict[key].Count;
			if (listCount > 1)
			{//複数あったら表示を切り替える
				GameData.HomeBalloon hb = m_balloonTypeListDict[key][m_balloonCtrlList[key].step];
				// Switches once the frame count exceeds hb.time * 60. Example: time 5 gives a
				// limit of 300, so the switch happens on the frame the counter reaches 301.
				if (m_balloonCtrlList[key].time > hb.time * 60)
				{
					//ちゃんと読めるまでループ
					bool isLoading = false;
					// A texture still loading holds the current balloon; the check repeats every
					// frame until the load finishes.
					if (m_balloonTextureCbDict.ContainsKey(hb.id) == true)
					{
						if (m_balloonTextureCbDict[hb.id].IsReady == false)
						{
							isLoading = true;
						}
						else
						{//一回消しておかないとTexureAssetの方が参照し続けて開放してくれない
							m_balloonTextureCbDict.Remove(hb.id);
						}
					}
					// Advances the step and wraps to 0 at the list end. Example: with 3 balloons,
					// step 2 goes back to 0. It then resets the frame counter and shows the next
					// balloon.
					if (isLoading == false)
					{
						//ステップ更新
						m_balloonCtrlList[key].step++;
						if (m_balloonCtrlList[key].step >= listCount)
						{
							m_balloonCtrlList[key].step = 0;
						}
						m_balloonCtrlList[key].time = 0;
						GameData.HomeBalloon hb2 = m_balloonTypeListDict[key][m_balloonCtrlList[key].step];
						// A new texture is loaded only when the file name differs from the
						// previous balloon's.
						if (hb2.file.CompareTo(hb.file) != 0)
						{
							UITexture balloonTex = m_balloonTextureList[hb2.type];
							m_balloonTextureCbDict.Add(hb.id, new TextureAssetCallBack(ref balloonTex, hb2.file));
						}
						if (string.IsNullOrEmpty(hb.title) == false && m_balloonLabelList[hb.type] != null)
						{
							m_balloonLabelList[hb2.type].text = Utility.ConvMesString(hb2.title, (hb2.is_black > 0));
						}
						else if (m_balloonLabelList[hb2.type] != null)
						{
							m_balloonLabelList[hb2.type].text = string.Empty;
						}
					}
				}
			}
			// Counts every frame, including frames for types with a single balloon, which never
			// switch.
			m_balloonCtrlList[key].time++;
		}
	}
	
	/// <summary>
	/// Clears and rebuilds the per-type lists from playerHomePub. The lists stay empty when there
	/// is no home data or no balloon data.
	/// </summary>
	private void DistributeBalloon()
	{
		//状態(とりあえずタイプごと)ごとにリストを作る
		if (m_balloonTypeListDict == null)
		{
			m_balloonTypeListDict = new Dictionary<int, List<GameData.HomeBalloon>>();
		}
		else
		{
			m_balloonTypeListDict.Clear();
		}
		
		PlayerData.HomePub homePub = Singleton<UserStatus>.GetInstance().playerHomePub;
		if (homePub == null)
		{
			return;
		}
		
		if (homePub.balloon == null)
		{
			return;
		}
		
		for (int i = 0; i < homePub.balloon.Count; i++)
		{
			if (m_balloonTypeListDict.ContainsKey(homePub.balloon[i].type) == false)
			{
				List<GameData.HomeBalloon> l_hb = new List<GameData.HomeBalloon>();
				m_balloonTypeListDict.Add(homePub.balloon[i].type, l_hb);
			}
			
			m_balloonTypeListDict[homePub.balloon[i].type].Add(homePub.balloon[i]);
		}
	}
	
	//-------------
	private enum OPEN_CONTENT_EFF
	{
		HIDE = 0,
		OPEN = 1,
		SHOW_MAIN = 2,
		SHOW_SUB = 3,
		MAX,
	}
}
