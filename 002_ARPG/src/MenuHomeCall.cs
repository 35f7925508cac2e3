/*
 * Runs the home-menu popup that offers a dungeon, either as a ticket invitation or as a join
 * request, and leads into party setup, matching or closing. SetOpen, which does nothing while the
 * tutorial step is below 15, copies the popup, requests its dungeon and shows the window squashed
 * flat with the shade behind it. Update waits in PREREQ_DUNGEON until requests finish, then
 * RealOpen fills the labels, stage info and bonus list, plays the open animation and routes
 * gamepad select to the refuse button. OnClickOk opens an STP window through EqSetSwitch when the
 * dungeon costs more STP than stpUse, and otherwise closes and shows party setup. EqSetSwitch
 * reports step numbers back through SetNextStepCb. REQ_DUNGEON sets ActionSettings and then either
 * hands over through setChangeActionCb or starts matching. CLOSE waits for the animation and the
 * switch, then hides the object and calls closeWinCb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////

/// <summary>
/// ホームステージ選択
/// </summary>
public class MenuHomeCall : MonoBhvEx {

public		GameObject 		m_goTitleInvite;
public		GameObject 		m_goTitleJoin;
public		UILabel 		m_infoLabel;
public		UILabel 		m_playerTitleLabel;
public		UILabel 		m_playerNameLabel;
public		UILabel 		m_questTitleLabel;
public		UILabel 		m_questNameLabel;
public		UILabel 		m_btnOkLabel;
public		UILabel 		m_btnNgLabel;
public		GameObject 		m_Shade;
public		GameObject		m_goExt;
public		UILabel			m_extLabel;

readonly float		EXP_CHANGE_TIME	= 1.0f;

/// <summary>
/// Invoked with true when matching starts and with false once a connection is made. It is called
/// without a null check on that path, so it must be set before the dungeon path runs.
/// </summary>
public delegate void IsForceConnectDlg( bool x );
		IsForceConnectDlg mIsForceConnectCb;
public	IsForceConnectDlg	isForceConnectCb {
			set { mIsForceConnectCb = value; }
		}
public delegate void SetChangeActionDlg( );
		/// <summary>
		/// mSetChangeActionCb is called unchecked when leaving for the dungeon. mCloseWinCb runs
		/// after the window hides and may be null.
		/// </summary>
		SetChangeActionDlg mSetChangeActionCb;
		SetChangeActionDlg mCloseWinCb;

public	SetChangeActionDlg	setChangeActionCb {
			set { mSetChangeActionCb = value; }
		}
public	SetChangeActionDlg	closeWinCb {
			set { mCloseWinCb = value; }
		}

public	Animation	m_windowAnim;

	private	PlayerData.HomePopup	m_popup;

	private	Matching.ConnectType	m_matingType;

	private List<string>	m_extList;
	private float			m_extTime;
	private int				m_extCt;

	private STEP m_step = STEP.NO;

/// <summary>
/// True for every step strictly between NO and END, including PREREQ_DUNGEON while the window is
/// still waiting on the dungeon request.
/// </summary>
public	bool		isOpen	{ get { return m_step != STEP.NO && m_step != STEP.END; } }

	//********************************
	private void SetNextStepCb( int nextStep ) {
		// The int is cast straight to STEP, so callers must report values of this enum. Only
		// REQ_DUNGEON has extra entry work here: it clears the stored popup's action and starts
		// the close animation while the dungeon request is still pending.
		m_step = (STEP)nextStep;
		switch ( m_step ) {
		case STEP.REQ_DUNGEON:
			Singleton<UserStatus>.GetInstance().playerHomePopup.action = PlayerData.HomePopup.ACT.NO;
			m_windowAnim.Play( "MenuHomeCallClose" );
			break;
		}
	}

	private EqSetSwitch	mEqSetSwitch;
	private bool		mToDungeon;

	protected override void OnInit() {
	}

	protected override void LateInit() {
		Transform	tran = base.transform.BrutalFind( "EqSetSwitch", true );
		// The switch is found by name under this object. It reports steps through SetNextStepCb,
		// and Update steps it every frame, so LateInit must run before the first Update.
		mEqSetSwitch = new EqSetSwitch( tran , SetNextStepCb, 4 );
	}

	protected override void UnLateInit() {
		if ( mEqSetSwitch != null ) {
			mEqSetSwitch.Uninit();
		}
		// Dropping the callbacks means nothing set by the owner is called after teardown.
		mIsForceConnectCb	= null;
		mSetChangeActionCb	= null;
		mCloseWinCb			= null;
	}

	//********************************
	// 
	//********************************
	private void Update() {
		switch( m_step ) {
		case STEP.PREREQ_DUNGEON:
			// The window is filled only after the dungeon request from SetOpen has finished, so
			// RealOpen reads the new playerDungeon.
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				RealOpen();
				m_step = STEP.OPEN;
			}
			break;

		case STEP.OPEN:		// 開いた時演出
			break;

		case STEP.REQ_DUNGEON:		// ダンジョン選出確認
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				Dorbetor.Log.i( "End req_dungeon" );

				// 「はじめましてのクエストだ」フラグをたてる。
				MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState(9, true);
				// mToDungeon makes CLOSE leave the colliders disabled when this popup leads into a
				// dungeon.
				mToDungeon = true;
				Quest.Dungeon	d = Singleton<UserStatus>.GetInstance().playerDungeon;
				ActionSettings.setDungeon( d );
				ActionSettings.setUserList( null );
				ActionSettings.matchingType = m_matingType;
				// The ticket id comes from the copy made in SetOpen, not from the live popup in
				// UserStatus.
				ActionSettings.ticketId = m_popup.ticketId;
				if ( d.enableBeforeAdv ) {
					// 開戦前会話ありならマッチングはしない
					m_step = STEP.PROCEED_CLOSE;
					mSetChangeActionCb();
				}
				else {
					MenuMatching.Create( "Call" );
					m_step = STEP.MATCHING;
					mIsForceConnectCb( true );
				}
			}
			break;

		case STEP.MATCHING:
			// Matching ends only when MenuMatching reports a connection and RequestManager has no
			// request pending. The forced connection is then released and the handover starts.
			if ( MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				Dorbetor.Log.i( "End Matching" );
				mSetChangeActionCb();
				mIsForceConnectCb( false );
				m_step = STEP.PROCEED_CLOSE;
			}
			break;

		case STEP.EQ_SET_SWITCH_END:
			// Colliders are enabled again before the normal close, because RealOpen disabled them.
			KeyboardGamepad.EnablingColliders( true );
			m_step = STEP.CLOSE;
			break;
		case STEP.CLOSE:
			// Closing waits until both the close animation has stopped and the EqSetSwitch object
			// is inactive. Until then the step stays CLOSE.
			if ( !m_windowAnim.isPlaying && !mEqSetSwitch.activeSelf ) {
				if ( Singleton<UserStatus>.GetInstance().playerHomePopup != null ) {
					Singleton<UserStatus>.GetInstance().playerHomePopup.action = PlayerData.HomePopup.ACT.NO;
				}
				m_step = STEP.END;
				if ( mToDungeon ) {
					// ダンジョンにいくとき書かなくていい
				}else {
					KeyboardGamepad.EnablingColliders( true );
				}
				// Removes the gamepad event pushed in RealOpen, so select no longer triggers the
				// refuse button.
				KeyboardGamepad.removeEventContainsCb( OnClickNgCode );
				gameObject.SetActive( false );
				if ( mCloseWinCb != null ) {
					mCloseWinCb();
				}
				m_Shade.SetActive(false);
			}
			break;
		}
		// The switch is stepped on every frame whatever the current step, and the bonus text
		// rotation below runs the same way.
		mEqSetSwitch.Step();

		// 拡張情報ロールアウト
		UpdateExt();
	}

	//********************************
	// 
	//********************************
	public void SetOpen( PlayerData.HomePopup _popup ) {
		// A tutorialStep of 14 or lower ignores the popup entirely and leaves the step unchanged;
		// 15 or above opens it.
		if ( Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep < 15 ) {
			// TUTORIAL_STEP 選出後
			return;
		}
		SecureInit();
		m_step = STEP.PREREQ_DUNGEON;
		mToDungeon = false;

		// appveでそのまま利用できなくなるので複製する
		m_popup = new PlayerData.HomePopup( _popup );
		// The dungeon is requested with one argument for TICKET popups and another for all other
		// actions. Update picks up the result in PREREQ_DUNGEON.
		MonoSingleton<RequestManager>.GetInstance().RequestPlayerDungeon( _popup.dungeonStdId, m_popup.action == PlayerData.HomePopup.ACT.TICKET ? 3 : 1, 0 );
		
		// ポップアップを白く引き伸ばした表示をしているので次フレームまで最小にはしておかないと一瞬うつる
		ArpgExtensions.BrutalFind( transform, "Window" ).localScale = new Vector3(1,0,1);
		gameObject.SetActive( true );
		m_Shade.SetActive( true );
	}

	//********************************
	// 
	//********************************
	private void RealOpen( ) {
		// If the stored popup is null, the labels are left as they were, although Update still
		// moves the step to OPEN.
		PlayerData.HomePopup _popup = m_popup;
		SecureInit();
		if ( _popup == null ) {
			return;
		}

		if ( _popup.action == PlayerData.HomePopup.ACT.TICKET )	 {
			// チケットによる誘い。
			m_goTitleInvite.SetActive(true);
			m_goTitleJoin.SetActive(false);
			m_infoLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupInviteInfo" );
			m_playerTitleLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupInvitePlayerTitle" );
			m_playerNameLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupInvitePlayerName" );
			// The [friend] placeholder in the text resource is replaced with the name of the
			// player who sent the popup.
			m_playerNameLabel.text = m_playerNameLabel.text.Replace( "[friend]", _popup.actorName );
			m_questNameLabel.text = _popup.questName;
			m_btnOkLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupInviteBtnOk" );
			m_btnNgLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupInviteBtnNg" );
			// The chosen connect type is stored for REQ_DUNGEON, which copies it into
			// ActionSettings.matchingType.
			m_matingType = Matching.ConnectType.TICKET;
			// 小鳥のさえずり
			SoundManager.GetInstance().PlayOneShot( "Sound/SeSystem/sys_send01" );
		} else {
			// 救援要請
			m_goTitleInvite.SetActive(false);
			m_goTitleJoin.SetActive(true);
			m_infoLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupJoinInfo" );
			m_playerTitleLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupJoinPlayerTitle" );
			m_playerNameLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupJoinPlayerName" );
			m_playerNameLabel.text = m_playerNameLabel.text.Replace( "[friend]", _popup.actorName );
			m_questNameLabel.text = _popup.questName;
			m_btnOkLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupJoinBtnOk" );
			m_btnNgLabel.text = Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupJoinBtnNg" );
			m_matingType = Matching.ConnectType.JOIN;
			SoundManager.GetInstance().PlayOneShot( "Sound/SeSystem/sys_touch01" );
		}
		// 侵攻度,数字ステージ,属性
		Transform	lvTran	= transform.BrutalFind( "Window/BoseLvBg" );
		Transform	numTran	= transform.BrutalFind( "Window/StageCountBg" );
		Transform	attrTran= transform.BrutalFind( "Window/QuestPlate/Attribute" );
		
		Quest.Dungeon	d = Singleton<UserStatus>.GetInstance().playerDungeon;
		if ( d != null ) {
			d.stp	= m_popup.requiredStp;		// STP表示はサーバからきた値を使わないとズレる
		}
		
		if ( d != null ) {
			// A tower dungeon with towerLv above 0 shows the level plate. Otherwise a non-empty
			// stageNum shows the stage number plate, and if neither applies both plates are
			// hidden. For example, a tower with towerLv 0 and stageNum "3" shows the stage plate.
			if ( d.dungeonType == GameData.DUNGEON_TYPE.TOWER && 0 < _popup.towerLv ) {
				numTran.gameObject.SetActive( false );
				lvTran.gameObject.SetActive( true );
				lvTran.BrutalFind( "StageNum" ).GetComponent<UILabel>().text = _popup.towerLv.ToString();
			}else if ( !string.IsNullOrEmpty( d.stageNum ) ) {
				lvTran.gameObject.SetActive( false );
				numTran.gameObject.SetActive( true );
				numTran.BrutalFind( "Lbl" ).GetComponent<UILabel>().text = TextResSwapper.GetMsgOrg("MapDungeonStageNum", "[num]", d.stageNum.ToString() );
			} else {
				lvTran.gameObject.SetActive( false );
				numTran.gameObject.SetActive( false );
			}
			// The attribute enum's integer value indexes the icon name table directly.
			attrTran.GetComponent<UISprite>().spriteName = CardData.AttrIconNames[(int)d.attr];
			attrTran.gameObject.SetActive(true);
			base.transform.BrutalFind( "Window/STPPlate/LabelName" ).GetComponent<UILabel>().text = d.stp.ToString();
		} else {
			lvTran.gameObject.SetActive( false );
			numTran.gameObject.SetActive( false );
			attrTran.gameObject.SetActive( false );
		}

		// 拡張情報
		if ( _popup.bonus != null && _popup.bonus.enable ) {
			m_goExt.SetActive( true );
			m_extList = new System.Collections.Generic.List<string>();
			AddExtInfo( Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupBoostFlora" ), _popup.bonus.flora );
			AddExtInfo( Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupBoostExp" ), _popup.bonus.exp );
			AddExtInfo( Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupBoostComp" ), _popup.bonus.comp );
			AddExtInfo( Singleton<TextResourceManager>.GetInstance().GetText( "MenuPopupBoostDrop" ), _popup.bonus.drop );
			m_extLabel.text = m_extList[0];
			m_extCt		= 0;
			m_extTime	= EXP_CHANGE_TIME;
		} else {
			m_extList	= null;
			m_goExt.SetActive( false );
		}


		m_step = STEP.OPEN;
		m_windowAnim.Stop();
		m_windowAnim.Play( "MenuHomeCallOpen" );

		MonoSingleton<RequestManager>.GetInstance().RequestCardStock( false, true );

		// Colliders stay disabled while the popup is open, and the pushed gamepad event maps
		// select to OnClickNgCode.
		KeyboardGamepad.EnablingColliders( false );
		KeyboardGamepad.push( new KeyboardGamepad.Event()   {
			mSelectBtnCb = OnClickNgCode
		});
	}

	private Transform	mRefuseBtnTran;

	/// <summary>
	/// Finds the refuse button once and caches it. Each gamepad select then sends OnClick to that
	/// button, as a tap would.
	/// </summary>
	private void OnClickNgCode()
	{
		if ( mRefuseBtnTran == null ) {
			mRefuseBtnTran = transform.BrutalFind( "Window/BtnNg" );
		}
		mRefuseBtnTran.SendMessage( "OnClick" );
	}

	//********************************
	//
	//********************************
	public void OnClickNg() {
		// Refusing closes the window and clears the action on the live popup in UserStatus.
		m_step	= STEP.CLOSE;
		m_windowAnim.Play( "MenuHomeCallClose" );
		Singleton<UserStatus>.GetInstance().playerHomePopup.action = PlayerData.HomePopup.ACT.NO;
	}

	//********************************
	//
	//********************************
	public void OnClickOk()  {
		UserStatus us = Singleton<UserStatus>.GetInstance();
		// For example, with a dungeon stp of 30 and stpUse of 25, the STP window opens and
		// VisibilityToggleCb can hide this panel meanwhile. With a dungeon stp of 25, the popup
		// closes and party setup is shown.
		if ( us.playerDungeon.stp > us.playerState.stpUse ) {
			// STP不足-> スイッチする
			mEqSetSwitch.CallSetStpWindow( us.playerDungeon, VisibilityToggleCb , false );
		}else {
			// STP問題ない-> パーティ再設定
			m_step = STEP.CLOSE;
			m_windowAnim.Play( "MenuHomeCallClose" );

			// 編成しちゃったら最後への返りなんかしないからここでさようなら
			KeyboardGamepad.removeEventContainsCb( OnClickNgCode );

			mEqSetSwitch.Show(7,3, Singleton<UserStatus>.GetInstance().playerDungeon );
		}
	}

	private void VisibilityToggleCb( bool onoff ) {
		// The panel is hidden by alpha alone, so this object stays active and keeps running Update
		// while it is invisible.
		GetComponent<UIPanel>().alpha = onoff ? 1.0f : 0.0f;
	}

	//********************************
	//
	//********************************
	private void UpdateExt() {
		// 拡張情報
		if ( m_extList == null || m_extList.Count <= 0 ) {
			return;
		}
		// Each time the timer runs out, the index advances and wraps to 0 at the end of the list.
		// With three entries the label cycles 0, 1, 2, 0 about once per second. The timer drops by
		// the frame time after this check.
		if ( m_extTime <= 0.0f ) {
			m_extCt ++;
			if ( m_extCt >= m_extList.Count ) {
				m_extCt = 0;
			}
			m_extLabel.text = m_extList[m_extCt];
			m_extTime = EXP_CHANGE_TIME;
		}
		m_extTime -= Time.deltaTime;
	}

	//********************************
	//
	//********************************
	private void AddExtInfo( string _str, string _info ) {
		if ( !string.IsNullOrEmpty( _info ) ) {
			// The [rate] placeholder in the resource text is replaced by the bonus value.
			_str = _str.Replace( "[rate]", _info );
			m_extList.Add( _str );
		}
	}

	//********************************
	// プロセスの最後を強制実行
	//********************************
	public	void	Proceed() {
		// The call is forwarded to EqSetSwitch with a null argument, and this popup's own step is
		// left unchanged.
		mEqSetSwitch.Proceed( null );
	}

//********************************
//
//********************************
private enum STEP
{
	/// <summary>
	/// The values are implicit from 0 in declaration order: REQ_DUNGEON is 3, EQ_SET_SWITCH is 4
	/// and EQ_SET_SWITCH_END is 7. SetNextStepCb turns reported ints back into these values, so
	/// reordering the enum changes which step an int selects.
	/// </summary>
	NO = 0,
	PREREQ_DUNGEON,
	OPEN,
	REQ_DUNGEON,
	EQ_SET_SWITCH,
	MATCHING,
	BEGIN_DUNGEON,
	EQ_SET_SWITCH_END,
	CLOSE,
	PROCEED_CLOSE,
	END,
	MAX
};


}
