/*
 * Shows one mission's detail window and runs its close, clear-stamp and action-jump flows. SetInfo
 * fills the labels, progress gauge, reward icon and buttons from the mission and its state. It
 * also registers the keyboard/gamepad view and a select-button callback, opens the window and sets
 * the step to ACTIVE. BtnClose either plays the clear-stamp sequence for a cleared mission or
 * dismisses the window. BtnAct asks the home menu to check a banner action and enters READY_CLICK,
 * which blocks the buttons and SetClose until Update sees no request in flight, then jumps or
 * shows an error window.
 */
using System;
using UniEvent;
using UnityEngine;
using DeviceKit;

public class MenuMissionInfo : MonoBhvEx
{
	private MenuController mMenuController = null;
	public MenuHomeMain m_homeMain = null;

	public UILabel m_title = null;
	public UILabel m_condition = null;
	public UILabel m_achieve = null;
	public Transform m_trAchieveGage = null;
	public GameObject m_goFrame = null;
	public UILabel m_reward = null;
	public UITexture m_rewardIcon = null;
	public GameObject m_goClear = null;
	public GameObject m_goClearKirakira = null;
	/// <summary>
	/// Time.time after which the sparkle object is switched on; Update sets it to float.MaxValue
	/// once it fires, so the sparkle is enabled once per stamp.
	/// </summary>
	private float m_kirakiraTime = 0.0f;

	public GameObject m_goReceived = null;
	public GameObject m_goNew = null;
	public GameObject m_goStr = null;
	public GameObject m_goBtn = null;
	public GameObject m_goBtnSelect = null;
	public UILabel mBtnLbl = null;
	public UILabel mBtnSelOkLbl = null;
	public UILabel mBtnSelActLbl = null;

	public GameObject m_keyIconGo;
	public GameObject m_clientTitleGo;
		
	/// <summary>
	/// NO follows a close and lasts one frame, because Update turns it back into ACTIVE.
	/// READY_CLICK makes BtnClose, BtnAct, BtnCloseCode and SetClose return at once while a banner
	/// check request is pending.
	/// </summary>
	private enum STEP
	{
		NO,
		ACTIVE,
		READY_CLICK,
		MAX
	}

	private AssetCallBackBase m_iconCb;
	/// <summary>
	/// True from SetInfo until Dismiss; isEnd reports its negation.
	/// </summary>
	private bool m_isOpen = false;
	/// <summary>
	/// Reset by SetInfo and set by Update, so the frame quake and stamp sound play once per shown
	/// mission.
	/// </summary>
	private bool m_isQuake = false;
	private STEP m_step = STEP.NO;

	//受注ポリシーデータ
	public UILabel m_clientNameLbl = null;
	public UILabel m_requestInfoLbl = null;

	private PlayerData.Mission mCurrMission = null;
	private bool mOkBtnClicked = false;

	public bool isEnd
	{
		get { return (!m_isOpen); }
	}

	public MenuController menuController
	{
		set { this.mMenuController = value; }
	}

	public bool isOkBtnClicked
	{
		get { return this.mOkBtnClicked; }
	}

	protected override void OnInit()
	{
		// The window starts hidden; only SetInfo activates it.
		this.gameObject.SetActive(false);
	}

	protected override void UnLateInit()
	{
		this.mMenuController = null;
	}

	public PlayerData.Mission currMission
	{
		get { return this.mCurrMission; }
	}

	// 外部設定
	public void SetInfo(PlayerData.Mission _mission, bool _isSendPresentBox, GameData.MISSION_STAT missionState)
	{
		// SetInfo: the first call creates the MISSION_INFO_START view with the main button's
		// collider and the menu return button's collider; later calls restart that view instead of
		// creating another.
		SecureInit();

		KeyboardGamepad.ViewIds viewids = KeyboardGamepad.ViewIds.MISSION_INFO_START;
		if (!KeyboardGamepad.ViewExist(viewids))
		{
			KeyboardGamepad.StartAView(viewids
				, new Collider[] { m_goBtn.collider, GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider }
				, true, false
			);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewids);
		}

		this.mCurrMission = _mission;

		// ミッションタイトル
		this.m_title.text = _mission.title;

		// ミッション条件
		this.m_condition.text = Utility.ConvMesString(_mission.info, false);

		// New missions hide the progress row and centre the condition text. Other states raise the
		// condition by 24 units and show the progress label and gauge.
		if (missionState == GameData.MISSION_STAT.NEW || missionState == GameData.MISSION_STAT.NEW_ANIM)
		{
			this.m_condition.transform.localPosition = Vector3.zero;
			this.m_achieve.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			this.m_condition.transform.localPosition = new Vector3(0.0f, 24.0f, 0.0f);

			this.m_achieve.transform.parent.gameObject.SetActive(true);
			string goalLbl = Singleton<TextResourceManager>.GetInstance().GetText("MenuMissionAchieve", true);
			// The [num] and [max] placeholders in the text resource take the counts, e.g. 3 and
			// 10.
			goalLbl = goalLbl.Replace("[num]", _mission.achieveNum.ToString());
			goalLbl = goalLbl.Replace("[max]", _mission.achieveMax.ToString());
			this.m_achieve.text = goalLbl;
			// The gauge fill is the achieved fraction used as the X scale: achieveNum 3 of
			// achieveMax 10 gives 0.3.
			float gage = (float)_mission.achieveNum / (float)_mission.achieveMax;
			this.m_trAchieveGage.localScale = new Vector3(gage, 1.0f, 1.0f);
		}

		// 報酬内容、報酬アイコン
		this.m_reward.text = _mission.reward_txt;
		// The texture callback object is kept in m_iconCb until the next SetInfo replaces it.
		m_iconCb = new TextureAssetCallBack(ref this.m_rewardIcon, _mission.iconFile, null);
		EventListener.Get(this.m_rewardIcon.gameObject).mStdId = _mission.rewardStdId;

		// クリアダイナスのアニメステート
		this.m_goClear.SetActive(false);
		// Cleared missions show the single button labelled with clearBtn, and the present-box note
		// only when _isSendPresentBox is true. The stamp stays hidden until BtnClose.
		if (missionState == GameData.MISSION_STAT.CLEAR)
		{
			// ミッションのアニメステート
			this.m_goNew.SetActive(false);
			this.m_goReceived.SetActive(false);

			m_goStr.SetActive(_isSendPresentBox);
			m_goBtn.SetActive(true);
			this.m_goBtnSelect.SetActive(false);
			this.mBtnLbl.text = _mission.clearBtn;

			// When this cleared mission's key step equals the user's current key mission step and
			// that step is above 0, the current step is reset to 0.
			if (_mission.key_mission_step == Singleton<UserStatus>.GetInstance().keyMissionStep && Singleton<UserStatus>.GetInstance().keyMissionStep > 0)
			{
				Singleton<UserStatus>.GetInstance().keyMissionStep = 0;
			}
		}
		else
		{
			// ミッションのアニメステート
			this.m_goNew.SetActive(false);

			m_goStr.SetActive(false);
			this.m_goReceived.SetActive(true);
			// A mission with act above 0 gets the two-button pair, OK plus act_title, in place of
			// the single OK button.
			if (_mission.act > 0)
			{
				m_goBtn.SetActive(false);
				this.m_goBtnSelect.SetActive(true);
				this.mBtnSelOkLbl.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MissionButtonOk");
				this.mBtnSelActLbl.text = _mission.act_title;
			}
			else
			{
				m_goBtn.SetActive(true);
				this.m_goBtnSelect.SetActive(false);
				this.mBtnLbl.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MissionButtonOk");
			}

			SetKeyMissionStep(_mission.key_mission_step);
		}

		// 鍵マーク
		this.m_isQuake = false;
		m_clientTitleGo.SetActive(!_mission.isKeyMission);
		m_keyIconGo.SetActive(_mission.isKeyMission);

		// 受注ポリシーデータ
		this.m_clientNameLbl.text = _mission.client;
		this.m_requestInfoLbl.text = Utility.ConvMesString(_mission.message, true);

		// ウィンドウを開く
		this.gameObject.SetActive(true);
		this.m_isOpen = true;
		mOkBtnClicked = false;

		// Removing any earlier BtnCloseCode event before pushing a new one keeps repeated SetInfo
		// calls from stacking duplicate select-button callbacks.
		KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.BtnCloseCode));
		KeyboardGamepad.push(new KeyboardGamepad.Event { mSelectBtnCb = this.BtnCloseCode });

		this.m_step = STEP.ACTIVE;
	}

	/// <summary>
	/// Raises the key mission step and never lowers it. With a stored playerBasic step of 2, a
	/// _step of 3 writes 3 to both keyMissionStep and playerBasic and logs. A _step of 2 writes
	/// only keyMissionStep, and 1 or 0 changes nothing.
	/// </summary>
	void SetKeyMissionStep(int _step)
	{
		if (_step > 0 && Singleton<UserStatus>.GetInstance().playerBasic.keyMissionStep <= _step)
		{
			Singleton<UserStatus>.GetInstance().keyMissionStep = _step;
			if (_step > 0 && Singleton<UserStatus>.GetInstance().playerBasic.keyMissionStep < _step)
			{
				Singleton<UserStatus>.GetInstance().playerBasic.keyMissionStep = _step;

				Dorbetor.Log.i("WriteKeyMission: " + _step);
			}
		}
	}

	/// <summary>
	/// Select-button callback pushed by SetInfo; it hands over to the menu controller's return
	/// handling unless a banner check is pending.
	/// </summary>
	void BtnCloseCode()
	{
		if (m_step == STEP.READY_CLICK)
		{
			return;
		}
		mMenuController.SetReturnBtnCode();
	}

	// BTN:閉じる
	public void BtnClose()
	{
		// BtnClose: ignored while a banner check is pending; otherwise it records that OK was
		// pressed.
		if (m_step == STEP.READY_CLICK)
		{
			return;
		}
		
		mOkBtnClicked = true;

		// 閉じるボタンと完了ボタンの判別
		string labelText = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MissionButtonOk");
		// The touch sound depends on whether the single button currently shows the OK text or
		// another label, such as a clear button's text.
		if (this.mBtnLbl.text == labelText)
		{
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch01");
		}
		else
		{
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01");
		}

		// 閉じるボタンと完了ボタンの分岐
		if (m_isOpen)
		{
			// A cleared mission is not closed by the first press. The message switches to
			// clearMes, the button is relabelled OK and the stamp animation starts. Nulling
			// mCurrMission afterwards sends the next press to Dismiss.
			if (this.mCurrMission != null && this.mCurrMission.stat == GameData.MISSION_STAT.CLEAR)
			{
				this.m_requestInfoLbl.text = Utility.ConvMesString(this.mCurrMission.clearMes, true);
				this.mBtnLbl.text = labelText;
				this.m_goClear.SetActive(true);
				this.m_goClearKirakira.SetActive(false);
				// The sparkle is scheduled 0.3 s after the stamp clip ends, e.g. Time.time 10 with
				// a 1.2 s clip gives 11.5.
				this.m_kirakiraTime = Time.time + m_goClear.animation.clip.length + 0.3f;
			}
			else
			{
				this.Dismiss();
			}
			this.mCurrMission = null;
			this.m_step = STEP.NO;
		}
	}

	// BTN:アクション
	public void BtnAct()
	{
		// BtnAct does not jump at once. It asks m_homeMain to check the banner action and waits in
		// READY_CLICK for Update to act when the request finishes.
		if (m_step == STEP.READY_CLICK)
		{
			return;
		}
		m_homeMain.RequestCheckClickBanner((GameData.BANNER_ACTION)this.mCurrMission.act, this.mCurrMission.act_value);
		m_step = STEP.READY_CLICK;
	}

	/// <summary>
	/// ClickBanner reads mCurrMission before BtnClose nulls it, so this order matters. BtnClose
	/// only runs here because Update has already left READY_CLICK.
	/// </summary>
	private void ExecClick()
	{
		m_homeMain.ClickBanner((GameData.BANNER_ACTION)this.mCurrMission.act, this.mCurrMission.act_value);
		this.BtnClose();
		this.mMenuController.SetReturn();
	}

	// VC:側から閉じる
	public void SetClose()
	{
		// SetClose is the caller-side close: it is ignored during a pending banner check and does
		// nothing once the window is closed.
		if (m_step == STEP.READY_CLICK)
		{
			return;
		}

		if ( m_isOpen )
		{
			this.Dismiss();
			this.mCurrMission = null;
		}
	}

	/// <summary>
	/// Disables keyboard navigation until the next view starts, hides the window and removes the
	/// select callback; isEnd then reports true.
	/// </summary>
	private void Dismiss()
	{
		KeyboardGamepad.DisableTillNextView();
		this.gameObject.SetActive(false);
		KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.BtnCloseCode));
		this.m_isOpen = false;
	}

	void Update()
	{
		// 完了スタンプのフレーム
		if (this.m_goClear.activeSelf)
		{
			// Once the stamp animation stops playing, the frame quake and the stamp sound play a
			// single time.
			if (!this.m_isQuake && !m_goClear.animation.isPlaying)
			{
				this.m_goFrame.animation.Play("MenuMissionInfoQuake");
				this.m_isQuake = true;

				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_stamp01");
			}
			if (this.m_kirakiraTime < Time.time)
			{
				this.m_kirakiraTime = float.MaxValue;
				this.m_goClearKirakira.SetActive(true);
			}
		}

		// ステップ処理
		switch (m_step)
		{
			case STEP.NO:
				m_step = STEP.ACTIVE;
				break;
			case STEP.ACTIVE:
				break;
			// アクションでの遷移先で失敗処理対応
			case STEP.READY_CLICK:
				// Waits until no request is in flight. The step returns to ACTIVE before
				// ExecClick, so the BtnClose call inside it is not blocked.
				if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
				{
					m_step = STEP.ACTIVE;
					if (m_homeMain.IsEnableClickBanner((GameData.BANNER_ACTION)this.mCurrMission.act, this.mCurrMission.act_value))
					{
						ExecClick();
					}
					else
					{
						// When the action can no longer be taken, an error window opens and the
						// mission window stays open.
						MonoSingleton<CommonWindow>.GetInstance().Open("MissionCantJumpDungeon", null, null);
					}
				}
				break;
			default:
				break;
		}
	}
}
