/*
 * Runs the monthly login-bonus screen as a step machine driven from Update. SetBegin activates the
 * object and enters BEGIN, which waits for the UserStatus login-bonus data and for RequestManager
 * to finish requesting. It then fills the 25 day icons and today's item in SetData and moves to
 * OPEN, which slides the Frame in and fades the widget up. After SHOW_TIME it enters SHOW, which
 * stamps today's icon and binds the gamepad select button. SetSkip moves SHOW to ENDING, which
 * plays the tween back out until EndingEndCb sets END, and isEnd reports that.
 */
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// ログインボーナス
/// </summary>
public class MenuLoginBonus : Base
{

	/// <summary>
	/// NO is never entered as a step; SetBegin writes it into m_stepHis so that the next Update
	/// sees a change and runs BEGIN's entry.
	/// </summary>
	enum STEP {
		NO = 0,
		BEGIN,
		OPEN,
		SHOW,
		ENDING,
		END,
		MAX,
	}
	public List<MenuLoginBonusIcon> m_iconList;
	public MenuFairy m_fairy;
	public UITexture m_todayIcon;
	public MenuItemBaseTarget m_todayTarget;
	public UILabel m_title;
	public GameObject m_goInPresentBox;

	AssetCallBackBase m_cb;
	STEP m_step;
	/// <summary>
	/// Holds the step seen on the previous frame; comparing it with m_step lets each step's entry
	/// action run only once.
	/// </summary>
	STEP m_stepHis;
	/// <summary>
	/// Holds the seconds spent in the current step. It is reset on every step change, and OPEN
	/// compares it against SHOW_TIME.
	/// </summary>
	float m_stepTime;
	ProceduralTweenPos mPos;  //アニメするとき用の拡大率用
	UIWidget mWgt; //アニメするときのアルファ値用
	Transform mSkipBtnTran;

	string ICON_SPR_HEAD = "card_s_";
	/// <summary>
	/// Also the number of entries read from m_iconList and itemList in SetData, so both lists need
	/// at least 25 items.
	/// </summary>
	int LOGIN_BONUS_MAX = 25;	//ログインボーナスの受け取る最大日数

	float SHOW_TIME = 1.0f;

	public bool isEnd {
		get { return m_step == STEP.END; }
	}

	/// <summary>
	/// アニメーションのON/OFF
	/// </summary>
	/// <param name="onoff">on/off</param>
	private void AnimeToggle(bool onoff) {

		Transform tran = base.transform.BrutalFind("Frame");

		//アニメ時はX軸を変えて戻す
		Vector3 vec = tran.localPosition;
		// The tween runs between x 900 and the Frame's current local position, with y and z kept,
		// so opening slides the Frame in from that offset and closing slides it back out.
		vec.x = 900.0f;

		mPos = new ProceduralTweenPos(vec
		                                            , tran.localPosition
		                                            , tran);

		mWgt = base.gameObject.GetComponent<UIWidget>();

		//OnとOffの場合分け
		if (onoff) {

			//フェアリー
			m_fairy.SetBegin(true);
			// Alpha starts at 0 and then follows mPos.ratio in the OPEN step of Update.
			mWgt.alpha = 0.0f;

			mPos.ev.Init(0.0f);
			mPos.Activate(0.3f);

		} else {

			//フェアリー
			m_fairy.SetEnd();
			AnimationState animeState = animation[animation.clip.name];

			mWgt.alpha = 1.0f;

			mPos.ev.Init(1.0f);
			mPos.Deactivate(0.3f);
		}
	}
	
	// Update is called once per frame
	void Update () {

		//状態が変わっていれば
		if (m_step != m_stepHis) {
			
			// Entry actions run once, on the first frame a new step is seen, before that step's
			// per-frame work below.
			switch (m_step) {
			case STEP.BEGIN :

				break;
				
			case STEP.OPEN :
				
				AnimeToggle(true);
				
				break;
			case STEP.SHOW :
				
				this.SetShow();
				
				break;
			case STEP.ENDING :
				
				AnimeToggle(false);
				
				break;
			}
			
			m_stepHis = m_step;
			m_stepTime = 0.0f;
		}
		
		switch (m_step) {
		case STEP.NO:
			break;
			
		case STEP.BEGIN : 

			UserStatus status = Singleton<UserStatus>.GetInstance ();

			//ログインボーナスのデータが取れなかったら終わる
			if (status.playerLoginBonus == null 
				|| status.playerLoginBonus.itemList == null
				|| status.playerLoginBonus.rewardIconS == null) {

				m_step = STEP.END;
				gameObject.SetActive(false);
				return;
			}

			//通信が終わっていたらデータを渡して開始
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
				SetData ();
				m_step = STEP.OPEN;
			}
			
			break;
			
		case STEP.OPEN :
			
			// When Step returns true, the widget's alpha is taken from the tween ratio.
			// EndingEndCb is the delegate passed to Step, and it is the code that sets END.
			if (mPos.Step(null, new ProceduralTweenPos.PtpDlg(EndingEndCb))) {
				if(mWgt != null) mWgt.alpha = mPos.ratio;
			}
			
			// With SHOW_TIME at 1.0, SHOW starts on the first frame after more than one second in
			// OPEN. m_stepTime is increased after this check, so the check uses the time up to the
			// previous frame.
			if (m_stepTime > this.SHOW_TIME) {
				m_step = STEP.SHOW;
			}

			break;
			
		case STEP.SHOW :
			break;
			
		case STEP.ENDING :
			//破棄処理にいれる
			if (mPos.Step(null, new ProceduralTweenPos.PtpDlg(EndingEndCb))) {
				if(mWgt != null) mWgt.alpha = mPos.ratio;
			}
			break;
		case STEP.END :
			break;
		}
		
		m_stepTime += Time.deltaTime;
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	void EndingEndCb() {
		// Reaching END makes isEnd true. The tween and widget references are dropped here and
		// rebuilt by AnimeToggle on the next OPEN.
		m_step = STEP.END;
		mPos = null;
		mWgt = null;
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public void SetBegin() {
		m_step = STEP.BEGIN;
		m_stepHis = STEP.NO;
		m_stepTime = 0.0f;
		
		// Re-enabling the object lets Update run again, even after an earlier missing-data END hid
		// it.
		this.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// //サーバからのデータを表示する
	/// </summary>
	void SetData() {
		
		UserStatus status = Singleton<UserStatus>.GetInstance ();
		
		// とりあえず毎日
		m_title.text = TextResSwapper.GetMsg("MenuLoginBonusMonth", true, new string[]{"[month]", status.playerLoginBonus.month.ToString()});

		// ボーナスがあるかどうか判定
		int loginNum = Singleton<UserStatus>.GetInstance().playerLoginBonus.loginNum;
		// A count of zero or less is only logged, and the code below still runs with that value.
		if (loginNum <= 0) {
			Dorbetor.Log.e ( "Login Bonus Num Error. :" + loginNum);
		}
		
		bool isFeatured = false;
		
		// 各アイテム情報セット
		List<PlayerData.LoginBonusItem> itemList = status.playerLoginBonus.itemList;
		// For loginNum 3, icons 0 and 1 are marked accepted, icon 2 (today) is left for the stamp
		// in SetShow, and icon 3 is the only one flagged as next. From icon 2 on, any item with
		// num above 1 shows its count. When loginNum is 25 or more, every icon is accepted and
		// none is flagged.
		for (int i = 0; i < LOGIN_BONUS_MAX; i++) {
			
			m_iconList [i].Reset ();
			// Only days whose item id is above 0 get a texture and a target; the others keep the
			// icon hidden since Awake.
			if(itemList [i].stdId > 0) {
				m_iconList [i].Set (itemList [i].stdId, this);
			}
			
			// 受領済み設定
			if (i < loginNum - 1 || loginNum >= LOGIN_BONUS_MAX) {
				m_iconList[i].isAccept = true;
			}
			
			// 次のアイテム
			if (i >= loginNum && !isFeatured) {
				m_iconList[i].isFeature = true;
				isFeatured = true;
			} else {
				m_iconList[i].isFeature = false;
			}
			
			// 数を拡大して表示する場合
			if (i >= loginNum - 1 && itemList[i].num > 1) {
				
				//とりあえず昨日分含める
				m_iconList[i].SetNum(itemList [i].num);
			}
		}
		
		// 本日分のアイテムのデータセット
		if (loginNum <= LOGIN_BONUS_MAX && Singleton<UserStatus>.GetInstance().playerLoginBonus.itemList[loginNum - 1].stdId > 0) {
			m_cb = new TextureAssetCallBack(ref m_todayIcon, ICON_SPR_HEAD + itemList[loginNum - 1].stdId.ToString());
			m_todayTarget.loginBonus = this;
			m_todayTarget.stdId = itemList[loginNum - 1].stdId;
			
			// 数を拡大して表示する場合
			if (itemList[loginNum - 1].num > 1) {
				m_todayTarget.SetNum(itemList[loginNum - 1].num);
			}
		}

		//データがあったら表示
		if (Singleton<UserStatus>.GetInstance().playerLoginBonus.rewardIconS != null) {
			m_goInPresentBox.SetActive(true);
		}

		//フェアリーの音声
		SetFairyVoiceList(Singleton<UserStatus>.GetInstance().playerLoginBonus);
	}
	
	/// <summary>
	/// 表示開始
	/// </summary>
	void SetShow() {
		
		// アニメ再生
		
		int loginNumber = Singleton<UserStatus>.GetInstance().playerLoginBonus.loginNum;
		// Play turns on the icon's effect, so day loginNumber appears accepted once it is stamped.
		// The fairy sound plays first, and the stamp sound is requested with a 0.5 delay.
		if (loginNumber <= LOGIN_BONUS_MAX) {
			m_iconList[loginNumber - 1].Play();
			
			//SE
			SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_facility_fairy01");
			SoundManager.GetInstance().PlayDelayed("Sound/SeSystem/sys_stamp01", 0.5f);
		}

		//戻るを押してその先
		KeyboardGamepad.push(new KeyboardGamepad.Event{
			mSelectBtnCb = SetSkipCode,
		});
	}

	private void SetSkipCode() {

		if (mSkipBtnTran == null) {
			mSkipBtnTran = base.transform.BrutalFind("Frame");
		}

		// Sends OnClick to Frame, so gamepad input goes through the same handler as a click on it.
		mSkipBtnTran.SendMessage("OnClick");
	}

	/// <summary>
	/// ラストイベント
	/// </summary>
	public void SetSkip() {

		//BGまで消える
		if (m_step == STEP.SHOW) {
			m_step = STEP.ENDING;
			//開始は消える
			KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(SetSkipCode));
		}
	}

	private void SetFairyVoiceList(PlayerData.LoginBonus _bonus) {
		List<string> nameList = new List<string>();
		string message = _bonus.message;
		// "[br]" markers in the server message become line breaks, and the fairy gets a voice list
		// with this one entry.
		message = message.Replace("[br]", "\n");
		nameList.Add(message);
		m_fairy.voiceList = nameList;
		Dorbetor.Log.i ("SetVoice");
	}

}
