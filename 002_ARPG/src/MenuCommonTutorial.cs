/*
 * Runs the sequenced tutorial pop-up window and steers the screens around it. Open picks the first
 * tutorial entry for a type whose saved flags and start conditions allow it, then shows its paged
 * text after a short delay. Click pages through the content. On the last page it either requests a
 * tutorial dungeon, requests a tutorial-step write for opened content, or closes. Update drives a
 * step machine that waits for the open delay, the reopen animation, and pending server requests
 * before SetEnd records completion in local save data. SetArrow points the home menu, map cursors
 * and card or factory lists at the tutorial's focus target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuCommonTutorial : Base
{
    
    public UITexture m_imageTex;		// Textureイメージ.
    public UILabel m_titleLabel;		// タイトルLabel.
    public UILabel m_infoLabel;		// 本文Label.
    public UILabel m_btnLabel;		// ボタンLabel.
    public Animation m_anim;
    public MenuHomeMain m_homeMain;
    public MenuFactoryItemList m_factoryItemList;
    public MenuSelBaseCard m_selBaseCard;
    public MenuTrainSel m_trainSel;
    public MenuAddonSel m_addonSel;

    public GameObject m_goCurBoost;
    public GameObject m_goCurGoHome;

	/// <summary>
	/// The tutorial being shown. It is null when nothing was selected and is cleared again by
	/// SetEnd after completion is saved.
	/// </summary>
	private GameData.SeqTutorial m_tutorial;
	/// <summary>
	/// One entry per "[page]" section of the content, rebuilt by SetData each time the window
	/// opens.
	/// </summary>
	private List<Content> m_contentList;
	/// <summary>
	/// Index into m_contentList; Click shows the next page while this is below Count - 1.
	/// </summary>
	private int m_contentPage;


    // 処理ステップ
	private enum STEP{
		NO,
		WAIT,	// オープン待ち.
		READY,	// 再オープン待ち.
		OPEN,	// オープン中.
		REQ_OPEN_CONTENT,	// コンテンツのオープン条件設定リクエスト中.
		CLOSE,
		REQ_DUNGEON,	// チュートリアルダンジョンリクエスト中.
		MATCHING,		// マッチング.
		MAX
	}
	private STEP m_step;
	private float m_stepTime;

	/// <summary>
	/// Delay before the open animation; Open sets it from _waitTime or falls back to
	/// WAIT_OPEN_TIME.
	/// </summary>
	private float m_waitOpenTime;
	private readonly float WAIT_OPEN_TIME = 0.6f;
    private readonly float ANIM_REOPEN_TIME = 0.5f;

    /// <summary>
    /// One page of tutorial text, with an optional image name taken from a leading "[image:NAME]"
    /// tag.
    /// </summary>
    private class Content
	{
		public string image;
		public string message;

		public Content(string _cont) {
			// Example: "[image:tut01]Hello" drops its first seven characters to leave
			// "tut01]Hello". The text up to "]" gives image "tut01", and the rest, "Hello",
			// becomes the message. The tag is expected at the start of the page.
			if(_cont.Contains("[image:")) {
				this.message = _cont;
				this.message = this.message.Substring (7);
				int i = this.message.IndexOf("]");
				this.image = this.message.Substring(0, i);
				this.message = Utility.ConvMesString(this.message.Substring(i + 1), false);
			} else {
				this.image = string.Empty;
				this.message = Utility.ConvMesString(_cont, false);
			}
		}
	}

	/// <summary>
	/// The returned lists are these readonly fields themselves, so a caller that changes one
	/// changes what later reads return.
	/// </summary>
	private readonly List<int> FOCUS_CARD_EQUIP_WEAPON_LIST = new List<int>(new int[] { 300008 });
    private readonly List<int> FOCUS_CARD_EQUIP_ITEM_LIST = new List<int>(new int[] { 200001 });
    private readonly List<int> FOCUS_CARD_TRAIN_BASE_LIST = new List<int>(new int[] { 300008 });
    private readonly List<int> FOCUS_CARD_TRAIN_MAT_LIST = new List<int>(new int[] { 350001 });
    private readonly List<int> FOCUS_MISSION_ITEM1_LIST = new List<int>(new int[] { 610001 });
    private readonly List<int> FOCUS_ADDON_SEL_LIST = new List<int>(new int[] { 301001 });


    public readonly int FLAG_CARD_EQUIP_SAKURA = 300008;

	/// <summary>
	/// Dungeon ids Click requests for the sword, hammer and staff tutorial flags.
	/// </summary>
	public readonly int FLAG_TUT_SWORD_DID = 900101;
	public readonly int FLAG_TUT_HAMMER_DID = 900102;
	public readonly int FLAG_TUT_STAFF_DID = 900103;


    /// <summary>
    /// Per-frame step machine. Open and Click move it out of NO; SetEnd returns it there.
    /// </summary>
    void Update() {
		switch (m_step) {
		case STEP.NO:
			gameObject.SetActive(false);
			break;
		case STEP.WAIT:
			// 待ってオープンアニメ開始.
			m_stepTime += Time.deltaTime;
			// Once m_waitOpenTime has passed, SetOpen fills the window and starts the open
			// animation.
			if(m_stepTime > m_waitOpenTime) {
				// ステップ終了.
				SetOpen();
				m_stepTime = 0f;
				m_step = STEP.READY;
			}
			break;
		// ANIM_REOPEN_TIME after the open animation starts, the reopen animation plays and the
		// window sits in OPEN waiting for Click.
		case STEP.READY:
			// 待ってオープンアニメ開始.
			m_stepTime += Time.deltaTime;
			if(m_stepTime > ANIM_REOPEN_TIME) {
				// 再アニメ.
                m_anim.Play("ActTutorialReopen");
				m_stepTime = 0f;
				m_step = STEP.OPEN;
			}
			break;
		case STEP.OPEN:
			break;
		case STEP.CLOSE:
			break;
		case STEP.REQ_OPEN_CONTENT:
			// Waits for the ordered tutorial-step write from SetOpenContentStep to finish before
			// completion is saved.
			if(RequestManager.Instance.GetIsOrderRequesting() == false) {
			
				// 終了.
				SetEnd();
			}
			break;
		case STEP.REQ_DUNGEON:
			// Once the player-dungeon request is done, the action settings are reset for a
			// single-player run of that dungeon.
			if(RequestManager.Instance.GetIsRequesting() == false) {
				ActionSettings.clearInviteDatas();
				ActionSettings.clearCpuDatas();
				// 通信固定.
                ActionSettings.matchingType = Matching.ConnectType.SINGLE;
                ActionSettings.ticketId = 0;
                ActionSettings.setDungeon(UserStatus.getInstance().playerDungeon);
                ActionSettings.setUserList( null);
                // With enableBeforeAdv the action change starts at once. Otherwise a matching
                // screen is created and the MATCHING step waits for a connection.
                if(UserStatus.getInstance().playerDungeon.enableBeforeAdv) {
                    m_homeMain.SetChangeAction();
                } else {
                    MenuMatching.Create("Tutorial");
                    m_step = STEP.MATCHING;
                }
			}
			break;
		case STEP.MATCHING:
			// Both a connection and an idle request queue are needed before the action change is
			// triggered.
			if(MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION
			   && RequestManager.Instance.GetIsRequesting() == false) {
				// リクエストの待ちにマッチングも含める.
				m_homeMain.SetChangeAction();
			}
			break;
		}
	}

	/// <summary>
	/// Stays true after SetEnd while the close animation is still playing.
	/// </summary>
	public bool isOpen {
		get {
			return (m_step != STEP.NO || m_anim.isPlaying);
		}
	}

	public GameData.SeqTutorial tutorial {
		get {
			return m_tutorial;
		}
	}

	/// <summary>
	/// Card or item ids the list screens highlight for the current focus. Without a tutorial or
	/// with any other focus it returns a new empty list.
	/// </summary>
	public List<int> focusCardList {
		get {
			GameData.SeqTutorial tut = this.tutorial;
			if(tut != null) {
				if(tut.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_EQUIP_WEAPON) {
					// カード装備武器.
					return this.FOCUS_CARD_EQUIP_WEAPON_LIST;
				}else if(tut.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_EQUIP_ITEM) {
                    // カード装備アイテム
                    return this.FOCUS_CARD_EQUIP_ITEM_LIST;
				} else if(tut.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_TRAIN_WEAPON_BASE) {
					// カード強化ベース.
					return this.FOCUS_CARD_TRAIN_BASE_LIST;
				} else if(tut.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_TRAIN_WEAPON_MAT) {
					// カード強化素材.
					return this.FOCUS_CARD_TRAIN_MAT_LIST;
				} else if(tut.focus == GameData.SEQ_TUTORIAL_FOCUS.MISSION_ITEM1) {
                    return this.FOCUS_MISSION_ITEM1_LIST;
                } else if (tut.focus == GameData.SEQ_TUTORIAL_FOCUS.ADDON_SEL) {
                    // わくわくアドオン
                    return this.FOCUS_ADDON_SEL_LIST;
                }
            }
			return new List<int>();
		}
	}

    // Open.
	public void Open(GameData.SEQ_TUTORIAL_TYPE _type, float _waitTime = -1f) {
        
		// A second Open is refused until the current tutorial returns to NO.
		if(m_step != STEP.NO) {
			Dorbetor.Log.e("Tutorial already opened.");
			return;
		}
		
		// With no matching tutorial or empty content nothing is shown. SetArrow still runs, so
		// arrows are cleared for null. An open-content step may still be requested so SetEnd can
		// record the entry.
		m_tutorial = GetTutorial(_type);
		if(m_tutorial == null || string.IsNullOrEmpty(m_tutorial.content)) {
			SetArrow();

			if(SetOpenContentStep()) {
				m_step = STEP.REQ_OPEN_CONTENT;
			}

			return;
		}
        
		// Input colliders stay off from here until Click turns them back on.
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);

		// Any negative _waitTime, including the default -1, selects WAIT_OPEN_TIME (0.6 seconds).
		if(_waitTime < 0f) {
	        m_waitOpenTime = WAIT_OPEN_TIME;
		} else {
			m_waitOpenTime = _waitTime;
		}
		m_step = STEP.WAIT;
		m_stepTime = 0;
        // Zero scale keeps the window invisible during WAIT until the open animation scales it.
        m_anim.transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
        Dorbetor.Log.i("Open Tutorial id:"+LocalSaveData.GetSeqTutId(m_tutorial));
    }
    
    /// <summary>
    /// Fills the labels, starts the open animation and binds the gamepad select button to
    /// ClickCode. Update sets READY again right after this returns.
    /// </summary>
    private void SetOpen() {
        SetData();

		// Rewinding first makes a repeated open start the animation from its first frame.
		m_anim.Rewind("ActTutorialOpen");
        m_anim.Play("ActTutorialOpen");
        SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_send01");
        m_step = STEP.READY;


		// プロローグ１が終わっている場合は常に「はじめてチュートリアル(かすみのクエスト「つえのつかいかた」.
        if (UserStatus.getInstance().playerBasic.tutorialStep == 14)
        {
            // When the saved tutorial step is exactly 14, an ordered write of step 15 is sent on
            // every tutorial open.
            RequestManager.Instance.RequestOrderWriteTutorialStep(null,15,true);
        }

        KeyboardGamepad.push(
           new KeyboardGamepad.Event
           {
               mSelectBtnCb = new KeyboardGamepad.Event.PhyBtnDlg(this.ClickCode),
           }
           );
    }
    
    private Transform mOkBtnTran;
    /// <summary>
    /// Lets a physical select button act like a tap by sending OnClick to the window's button
    /// frame, whose transform is looked up once and cached.
    /// </summary>
    public void ClickCode()
    {
        if(mOkBtnTran == null)
        {
            mOkBtnTran = this.transform.BrutalFind("TutorialWindow/Bg/BtnFrame");
        }
        mOkBtnTran.SendMessage("OnClick");
    }

    // ボタンクリック.
    public void Click() {
        // The gamepad callback and the collider state are undone first. A further page re-binds
        // them below, and the last page leaves them for the close path.
        KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.ClickCode));
        KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		// Example: with three pages and m_contentPage 0, the first click shows page 1 with "Next".
		// The second shows page 2 with "Ok", and the third falls through to the closing logic.
		if(m_contentList.Count > (m_contentPage + 1)) {
			m_contentPage++;
			
			m_infoLabel.text = m_contentList[m_contentPage].message;
			if(string.IsNullOrEmpty(m_contentList[m_contentPage].image) == false) {
				new TextureAssetCallBack(ref m_imageTex, string.Empty, "Menu/" + m_contentList[m_contentPage].image + ".png");
			}
			if(m_contentList.Count > (m_contentPage + 1)) {
				m_btnLabel.text = TextResourceManager.GetInstance().GetText("MenuTutorialBtnNext");
			} else {
				m_btnLabel.text = TextResourceManager.GetInstance().GetText("MenuTutorialBtnOk");
			}
            KeyboardGamepad.push(
               new KeyboardGamepad.Event
               {
                   mSelectBtnCb = new KeyboardGamepad.Event.PhyBtnDlg(this.ClickCode),
               }
               );
            KeyboardGamepad.EnablingColliders(false, float.MaxValue);
			return;
		}
		
		// Only the three dungeon flags start a dungeon request; every other flag goes on to the
		// open-content or close path.
		if(m_tutorial != null) {
			// 次の処理.
			switch(m_tutorial.flag) {
			case GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_SWORD:
				RequestManager.Instance.RequestPlayerDungeon(FLAG_TUT_SWORD_DID);
				m_step = STEP.REQ_DUNGEON;
				break;
			case GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_HAMMER:
				RequestManager.Instance.RequestPlayerDungeon(FLAG_TUT_HAMMER_DID);
				m_step = STEP.REQ_DUNGEON;
				break;
			case GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_STAFF:
				RequestManager.Instance.RequestPlayerDungeon(FLAG_TUT_STAFF_DID);
				m_step = STEP.REQ_DUNGEON;
				break;
			}
		}
		m_anim.Play("ActTutorialClose");
		// Gamepad input is paused while the window closes or requests are pending.
		KeyboardGamepad.Pause();
		if(m_step == STEP.REQ_DUNGEON) {
			// ダンジョンリクエスト中.
		} else if(SetOpenContentStep()) {
			// コンテンツ開放リクエスト中.
			m_step = STEP.REQ_OPEN_CONTENT;
		} else {
			// CLOSE idles in Update, and SetEnd runs 0.25 seconds later through Invoke.
			m_step = STEP.CLOSE;
			Invoke("SetEnd", 0.25f);
		}
	}
    
    /// <summary>
    /// Saves the tutorial as ended in local data, clears it and hides the window, which is what
    /// lets GetTutorial skip it next time.
    /// </summary>
    public void SetEnd()
    {
		if(m_tutorial != null) {
			// 完了設定.
			LocalSaveData.Instance.SetSeqTutEnd(m_tutorial);
			Dorbetor.Log.i("Tutorial End:" + m_tutorial.title);
			m_tutorial = null;
		}

        m_step = STEP.NO;
        gameObject.SetActive(false);
    }

	// オープンコンテンツの設定.
	private bool SetOpenContentStep() {
		// Returns true only when a tutorial-step write was sent. That happens when the tutorial
		// opens content whose required step is above the player's current step. Otherwise the
		// caller closes normally.
		if(m_tutorial != null) {
			if(m_tutorial.open != GameData.SEQ_TUTORIAL_CONTENT.NONE) {
				// コンテンツオープン　開始.
				int currentStep = UserStatus.getInstance().playerBasic.tutorialStep;
				int openStep = GameData.GetOpenContentStep(m_tutorial.open);
				if(currentStep < openStep) {
					RequestManager.Instance.RequestOrderWriteTutorialStep(null, openStep, true);
					return true;
				}
			}
		}
		return false;
	}

    //設定データからどのチュートリアルを開始するか判定しデータを取得する
    private GameData.SeqTutorial GetTutorial(GameData.SEQ_TUTORIAL_TYPE _type)
    {
        // Picks the first entry, in list order, for this type that can start. Types absent from
        // the table give null.
        if (UserStatus.getInstance().seqTutorial.ContainsKey(_type) == false)
        {
            return null;
        }
		List<GameData.SeqTutorial> list = UserStatus.getInstance().seqTutorial[_type];
		for(int i = 0; i < list.Count; i++) {
			// An entry qualifies when its flag is not yet set in local save data. NONE and DAIRY
			// entries also qualify while their own end record is missing.
			GameData.SeqTutorial tut = list[i];
			// 開始してないかどうか.
			if(LocalSaveData.Instance.GetIsSeqTutFlag(tut.flag) == false
            || ((tut.flag == GameData.SEQ_TUTORIAL_FLAG.NONE && LocalSaveData.Instance.GetIsSeqTutEnd(tut) == false)
            || (tut.flag == GameData.SEQ_TUTORIAL_FLAG.DAIRY && LocalSaveData.Instance.GetIsSeqTutEnd(tut) == false))) {
				// 開始条件を満たしているかどうか.
				if(this.GetIsPossible(tut)) {
                    // The limit-break trigger is consumed on every selection attempt, whether or
                    // not a tutorial is found.
                    ResetImmediatelyFlag();
                    return tut;
				}
			}
		}
        ResetImmediatelyFlag();
		return null;
    }

    /// <summary>
    /// Clears the one-shot limit-break flag that the TRAIN_LIMITBREAK start condition reads.
    /// </summary>
    private void ResetImmediatelyFlag()
    {
        UserStatus.getInstance().seqTutExecLimitBreak = false;
    }
    
    /// <summary>
    /// Does nothing without a tutorial. The tutorial's own image is shown now, while page images
    /// are preloaded here and applied when Click advances.
    /// </summary>
    private void SetData()
    {
		if(m_tutorial == null) {
			return;
		}

		
		if(string.IsNullOrEmpty(m_tutorial.image) == false) {
			new TextureAssetCallBack(ref m_imageTex, m_tutorial.image, "Menu/" + m_tutorial.image + ".png");
		}
		m_titleLabel.text = Utility.ConvMesString(m_tutorial.title, true);

		// コンテンツテキストをページに分ける.
		string[] list = m_tutorial.content.Split(new string[]{ "[page]" }, System.StringSplitOptions.None);

		// The split uses StringSplitOptions.None, so "A[page]B" gives two pages and an empty
		// section still becomes a page. Every page is built through Content.
		m_contentList = new List<Content>();
		for(int i = 0; i < list.Length; i++) {
			Content cont = new Content(list[i]);
			m_contentList.Add(cont);
		}
		m_contentPage = 0;

		// Page 0 always exists, since a split always yields at least one element.
		m_infoLabel.text = m_contentList[m_contentPage].message;
		if(m_contentList.Count > (m_contentPage + 1)) {
			m_btnLabel.text = TextResourceManager.GetInstance().GetText("MenuTutorialBtnNext");
		} else {
			m_btnLabel.text = TextResourceManager.GetInstance().GetText("MenuTutorialBtnOk");
		}

		// Preloading every page image keeps the wait short when Click changes pages.
		for(int i = 0; i < m_contentList.Count; i++) {
			if(string.IsNullOrEmpty(m_contentList[i].image) == false) {
				AssetbundleLoader2.getInstance().Load("Menu/" + m_contentList[i].image + ".png");
			}
		}

		
		// フォーカスアイテム表示.
		SetArrow();
    }
    
    //矢印表示処理
    private void SetArrow()
    {
		// The null branch is the only place the map cursors are switched off; the branch below
		// only switches them on.
		if(m_tutorial == null) {
			if(m_homeMain != null) {
				m_homeMain.SetTutArrow(GameData.SEQ_TUTORIAL_FOCUS.NONE);
			}
			if(m_goCurBoost != null) {
				m_goCurBoost.SetActive(false);
			}
			if(m_goCurGoHome != null) {
				m_goCurGoHome.SetActive(false);
			}
			return;
		}
        
		// Only focus values below MENU_MAX are passed to the home menu.
		if(m_homeMain != null) {
			// Values at or above MENU_MAX are not sent to the home menu.
			if(m_tutorial.focus < GameData.SEQ_TUTORIAL_FOCUS.MENU_MAX) {
				m_homeMain.SetTutArrow(m_tutorial.focus);
			}
		}
		if(m_goCurBoost != null) {
			if(m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.MAP_BOOST) {
                m_goCurBoost.SetActive(true);
            }
		}
		if(m_goCurGoHome != null) {
			if(m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.MAP_GOHOME) {
                m_goCurGoHome.SetActive(true);
            }
		}

		// 工房アイテム一覧用.
		if(m_factoryItemList != null) {
			// Either factory item focus makes the factory list refocus its target.
			if(m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.FCT_PHARMACY_ITEM
			|| m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.FCT_MAGIC_ITEM) {
				m_factoryItemList.SetFocus();
			}
		}

        // カードセレクト時.
        if (m_selBaseCard != null) {
            // These focus values make the base card selection refocus, so returning to the screen
            // highlights the target again.
            if (m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_TRAIN_WEAPON_BASE
                || m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.CARD_TRAIN_WEAPON_MAT
                || m_tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.ADDON_SEL) {
                
                // 画面戻る場合用に、フォーカスし直す.
                m_selBaseCard.SetFocus();
                
            }
        }
    }
    
    // チュートリアルを開始すると条件を満たしているかどうかのチェックする
    private bool GetIsPossible(GameData.SeqTutorial _tut)
    {
        // Every start condition must pass; the first failing one returns false and unknown
        // condition types are ignored.
        List<GameData.SeqTutorial.StartState> list = _tut.start;
        // Example: with max_step 10, the tutorial is refused once the player's tutorial step
        // reaches 10. A max_step of 0 disables this check.
        UserStatus user = UserStatus.getInstance();
        
        // 途中で再開できないもの用.
        if(_tut.max_step > 0 && _tut.max_step <= user.playerBasic.tutorialStep)
        {
        	return false;
        }

		string strTemp;
		// Read once here and shared by the three weapon-type conditions.
		CardData equipWeaponCard = user.GetCurrentEquipedCard (CardData.TYPE.WEAPON);
		
        for (int i = 0; i < list.Count; i++)
        {
            switch(list[i].type)
            {
                //指定したステージのクリアするまで
                //全チュートリアル共通で使う
				// ダンジョンは、コンテンツの呼び出しのあるストーリー.
				// 10000 ～ 999999.

				// フラグは、クエスト.
				// 500000 ～ 999999.
                case GameData.SEQ_TUTORIAL_START.DUN_CLEAR:
                    {
						// The id is checked by GetIsClearDungeon, which reads local flags or the
						// last cleared dungeon depending on its range.
						if(this.GetIsClearDungeon(list[i].stdId) == false) {
							return false;
						}
                    }
                    break;

                //指定のアイテムをn個持っている
                //全チュートリアル共通で使う
                case GameData.SEQ_TUTORIAL_START.ITEM:
                    {
                        // Passes when the player holds at least num of the given id.
                        if (user.StdIdNum(list[i].stdId) < list[i].num) return false;
                    }
                    break;

                //マップ上の特別ダンジョンが解放できるまで
                //Prologue3専用
                case GameData.SEQ_TUTORIAL_START.SP_DUNGEON:
                    {
                        // Passes from tutorial step 14 upward.
                        if (user.playerBasic.tutorialStep < 14) return false;
                    }
                    break;

                //プレイヤーのレベル
                case GameData.SEQ_TUTORIAL_START.PLAYER_LV:
                    {
                        if (user.playerState.level < list[i].num) return false;
                    }
                    break;

                //指定したステージをクリアしてない時
                case GameData.SEQ_TUTORIAL_START.DUN_NOTCLEAR:
                    {
                        if (GetIsClearDungeon(list[i].stdId)) return false;
                    }
                    break;

                //ローカルセーブに特定のチュートリアルをクリアしたフラグ
                case GameData.SEQ_TUTORIAL_START.CLEAR_FLAG:
                    {
						// num is read as a tutorial flag value that must already be set in local
						// save data.
						if(LocalSaveData.Instance.GetIsSeqTutFlag((GameData.SEQ_TUTORIAL_FLAG)list[i].num) == false) {
							// 開始条件を満たさない.
							return false;
						}
                    }
                    break;

                //所持スタミナがあと指定値でスタミナ0
                //かすみ回復につづくスタミナ御チュートリアルで使う
			    case GameData.SEQ_TUTORIAL_START.STP:
                    {
                        // Passes once stpUse is at least num.
                        if (user.playerState.stpUse < list[i].num) return false;
                    }
                    break;

                //指定キー番号のミッションを完了した
                //かすみ回復につづくスタミナ回復チュートリアルで使う
                case GameData.SEQ_TUTORIAL_START.KEY_MISSION:
                    {
                        Dorbetor.Log.i("TutorialKeyMission: " + UserStatus.getInstance().keyMissionStep
                            + " num:" + list[i].num);
                        // Requires an exact match, and keyMissionStep is reset to 0 when a
                        // tutorial is accepted.
                        if (user.keyMissionStep != list[i].num) return false;
                    }
                    break;
                //また殺しやがって！
                case GameData.SEQ_TUTORIAL_START.DUN_DEAD:
                    {
                        // Reads the last dungeon result, which is reset to No when a tutorial is
                        // accepted, so this fires once per result.
                        if (ActionSettings.LastResult.resultType != ActionSettings.ResultType.Dead) return false;
                    }
                    break;
                //追いつめられた
                case GameData.SEQ_TUTORIAL_START.DUN_TIMEOUT:
                    {
                        if (ActionSettings.LastResult.resultType != ActionSettings.ResultType.Timeout) return false;
                    }
                    break;

                #region 生産場から調合チュートリアル

                //ドラッグ薬生産完了したとき
                case GameData.SEQ_TUTORIAL_START.DRUG_COMPLETE:
                    {
                        // Missing factory data fails the condition instead of throwing.
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.PHARMACY] == null) return false;
                        // COMPLETE needs a positive count and GetRemainTime returning true. RUN
                        // below is the mirror case, needing a non-zero count and GetRemainTime
                        // returning false.
                        if (user.playerFactories[(int)GameData.FactoryType.PHARMACY].createNum <= 0 ||
                            !Utility.GetRemainTime(user.playerFactories[(int)GameData.FactoryType.PHARMACY].createEndTime, out strTemp)) return false;
                    }
                    break;
                //ドラッグ薬生産が0のとき
                case GameData.SEQ_TUTORIAL_START.DRUG_EMPTY:
                    {
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.PHARMACY] == null) return false;
                        if (user.playerFactories[(int)GameData.FactoryType.PHARMACY].createNum > 0) return false;
                    }
                    break;
                //ドラッグ薬生産が稼働してるとき
                case GameData.SEQ_TUTORIAL_START.DRUG_RUN:
                    {
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.PHARMACY] == null) return false;
                        if (user.playerFactories[(int)GameData.FactoryType.PHARMACY].createNum == 0 ||
                            Utility.GetRemainTime(user.playerFactories[(int)GameData.FactoryType.PHARMACY].createEndTime, out strTemp)) return false;
                    }
                    break;

                //魔法薬生産が完了したとき
                case GameData.SEQ_TUTORIAL_START.MAGIC_COMPLETE:
                    {
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.MAGIC] == null) return false;
                        if (user.playerFactories[(int)GameData.FactoryType.MAGIC].createNum <= 0 ||
                            !Utility.GetRemainTime(user.playerFactories[(int)GameData.FactoryType.MAGIC].createEndTime, out strTemp)) return false;
                    }
                    break;
                //魔法薬生産が0のとき
                case GameData.SEQ_TUTORIAL_START.MAGIC_EMPTY:
                    {
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.MAGIC] == null) return false;
                        if (user.playerFactories[(int)GameData.FactoryType.MAGIC].createNum > 0) return false;
                    }
                    break;
                //魔法薬生産が稼働してるとき
                case GameData.SEQ_TUTORIAL_START.MAGIC_RUN:
                    {
                        if (user.playerFactories == null || user.playerFactories[(int)GameData.FactoryType.MAGIC] == null) return false;
                        if (user.playerFactories[(int)GameData.FactoryType.MAGIC].createNum == 0 ||
                            Utility.GetRemainTime(user.playerFactories[(int)GameData.FactoryType.MAGIC].createEndTime, out strTemp)) return false;
                    }
                    break;
                #endregion
				//カード強化チュートリアル スタートフラグ カードを強化する *アビリティだけ除く
                case GameData.SEQ_TUTORIAL_START.TRAIN_NOTSEL_MAT:
                    {
                        // Passes only while the training screen exists and has no material cards
                        // selected.
                        if (m_trainSel == null || (m_trainSel.matCards != null && 0 < m_trainSel.matCards.Count))
                        {
                            return false;
                        }
                    }
                    break;
				//カード強化チュートリアル エンドフラグ カードを限界突破する *アビリティ強化も限界突破で完了する
                case GameData.SEQ_TUTORIAL_START.TRAIN_LIMITBREAK:
                    {
                        // Passes only when seqTutExecLimitBreak is set, and GetTutorial clears
                        // that flag after each selection.
                        if (user.seqTutExecLimitBreak != true)
                        {
                            return false;
                        }
                    }
                    break;
				//わくわくアドオンチュートリアル　暫定対応　※アドオン合成も限界突破も合わせての、使用素材ベースでの、スタートフラグとエンドフラグ
                case GameData.SEQ_TUTORIAL_START.ADDON_NOTSEL_MAT:
                    {
                        // Passes only while the add-on screen exists and has no material card.
                        if(m_addonSel == null || (m_addonSel.matCard != null))
                        {
                            return false;
                        }
                    }
                    break;

                case GameData.SEQ_TUTORIAL_START.EQUIP_SWORD:
                    {
						// No equipped weapon fails each of the three weapon conditions.
						if(equipWeaponCard == null) {
							return false;
						}
                        if (equipWeaponCard.subType != CardData.SubType.BLADE)
                        {
                            return false;
                        }
                    }
                    break;
                case GameData.SEQ_TUTORIAL_START.EQUIP_HAMMER:
                    {
						if(equipWeaponCard == null) {
							return false;
						}
						if (equipWeaponCard.subType != CardData.SubType.HAMMER)
                        {
                            return false;
                        }
                    }
                    break;
                case GameData.SEQ_TUTORIAL_START.EQUIP_STAFF:
                    {
						if(equipWeaponCard == null) {
							return false;
						}
						if (equipWeaponCard.subType != CardData.SubType.ROD)
                        {
                            return false;
                        }
                    }
                    break;
				//友達募集チュートリアル
                case GameData.SEQ_TUTORIAL_START.FRIEND_REQUEST:
                    {
                     
                        // Both the home batch data and its isFrined flag are needed.
                        if (user.playerHomeBatch == null)
                        {
                            return false;
                        }
                    
                        if(user.playerHomeBatch.isFrined != true)
                        {
                            return false;
                        }
                    }
                    break;
                // Condition types not listed here do not block the tutorial.
                default:
                    break;
            }
        }
        // Accepting a tutorial consumes the dungeon result and the key mission step, so those
        // triggers cannot start another tutorial.
        ActionSettings.LastResult.setResultType(ActionSettings.ResultType.No);
        user.keyMissionStep = 0;
        return true;
    }

	/// <summary>
	/// 指定ダンジョンIDがクリアしているかどうか.
	/// </summary>
	/// <returns><c>true</c> if is clear dungeon the specified _dungeonId; otherwise, <c>false</c>.</returns>
	/// <param name="_dungeonId">Dungeon identifier.</param>
	private bool GetIsClearDungeon(int _dungeonId) {
		// 見づらいが、調査のため一度分けて処理.
		if(10000 <= _dungeonId && _dungeonId < 1000000) {
			// Ids from 500000 up to 999999 are checked as local tutorial flags rather than as
			// dungeon progress.
			if (500000 <= _dungeonId && _dungeonId < 1000000) {
				// スペシャルクエストクリア済み判定.
				return Singleton<LocalSaveData>.GetInstance().GetIsSeqTutFlag((GameData.SEQ_TUTORIAL_FLAG)_dungeonId);
			}

			// ダンジョンクリア.
			UserStatus user = UserStatus.getInstance();
			// Missing player data counts as not cleared.
			if(user.playerBasic == null) {
				return false;
			}
			// Progress is compared as one increasing id. For example, with clearSingleDungeon
			// 25000, id 20000 counts as cleared and 30000 does not.
			int lastDungeonId = user.playerBasic.clearSingleDungeon;
			if(_dungeonId <= lastDungeonId) {
				// クリア済み.
				return true;
			}
		}
		// Ids below 10000 or at 1000000 and above always count as not cleared.
		return false;
	}
}
