/*
 * Plays the result sequence after a base card is trained with material cards, then applies the
 * result to the stored card list. A caller sets baseCard and matCards and then enables the object.
 * Update runs a step machine: it waits for a session key, loads the card icons and waits for both
 * the request and the textures, then plays success or great effects. After that it shows a
 * limit-break panel and hands off to MenuTrainMainExpGage, polling its isEnd flag before the
 * result window appears. SetEnd only works in the result step; it writes the training outcome into
 * UserStatus, restores menu music and hides the object. Step timing uses m_stepTime, which is
 * reset on every step change.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuTrainMain : MonoBhvEx {
//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////
// Define.
	private enum STEP {
		NO = 0,
		WAIT_SKEY,
		WAIT_SERVER,
		TRAIN,
		LIMIT_BREAK,
		TRAIN_GAUGE,
		EFF,
		RESULT,
		END,
		
		MAX,
	};

//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////
// Public Member.
	[System.Serializable]
	public class TexAsset {
		public UITexture tex;
	}
//////////////////////////////////////////////////////////////////////
// GUI member.
	public MenuBg m_bg;
	public GameObject m_goEff;
	public GameObject m_goGreatEff;
	public GameObject m_goGreatText;
	public UILabel    m_greatRate;
	public GameObject m_goSuccessEff;
	public GameObject m_goSuccessText;
	public MenuTrainMainExpGage m_expGage;
	public GameObject m_goLimitAct;
	public MenuTrainResultWindow m_resultWindow;
	public GameObject m_goTapScreen;

	/// <summary>
	/// Filled in LateInit from all children of m_goEff, including inactive ones, and restarted or
	/// cleared by SetData and ResetEff.
	/// </summary>
	private ParticleSystem[] m_psList;
	public List<Animation> m_animList;

	public UITexture m_baseTex;
	public List<TexAsset> m_matTexList;
	/// <summary>
	/// One callback per requested texture; rebuilt by RequestCards and polled by IsReceivedAssets.
	/// </summary>
	private List<AssetCallBackBase> m_cbList;
	// 読込中表示用テクスチャー
	public Texture m_noTexFile;


//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////

	private readonly float GAUGE_BEGIN_TIME_SUCCESS = 2.8f;
	private readonly float GAUGE_BEGIN_TIME_GREAT   = 3.6f;
	/// <summary>
	/// Seconds the limit-break panel stays up before the exp gauge starts.
	/// </summary>
	private readonly float LIMIT_BREAK_PAUSE        = 1.3f;

//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////
// Private Member.
// Communication member.
	private CardData m_baseCard;
	private List<CardData> m_matCardList;
	/// <summary>
	/// Write-only; the base card must be set before the object is enabled, because RequestCards and
	/// SetDataPre read it.
	/// </summary>
	public CardData baseCard
	{
		set {m_baseCard = value;}
	}

	public List<CardData> matCards
	{
		set {m_matCardList = value;}
		get {return m_matCardList;}
	}

// Control member.
	private STEP m_step;
	/// <summary>
	/// Holds the step seen on the previous frame, so entry actions run once on the first Update
	/// after m_step changes.
	/// </summary>
	private STEP m_stepHis;

	private float m_stepTime;

	private OrderData.TRAIN_RESULT m_result;

//////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////

	protected override void OnInit()
	{
		InitCardTextures();
		// Starts hidden; enabling the object is what starts the sequence through OnEnable.
		this.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		m_psList = m_goEff.GetComponentsInChildren<ParticleSystem>(true);
	}

	protected override void UnLateInit()
	{
		if (m_psList != null) {
			for (int i = 0, max = m_psList.Length; i < max; ++i) {
				m_psList[i] = null;
			}
			m_psList = null;
		}
	}

	private void InitCardTextures()
	{
		m_baseTex.mainTexture = m_noTexFile;

		for (int i = 0, max = m_matTexList.Count; i < max; ++i) {
			m_matTexList[i].tex.mainTexture = m_noTexFile;
		}
	}

	private void OnEnable()
	{
		SecureInit();
		// With no session key, core systems are booted and loaded here, and the machine then waits
		// in WAIT_SKEY until a key appears.
		if (Singleton<UserStatus>.GetInstance().sKey == null) {
			Boot.Init();
			MonoSingleton<CommonWindow>.GetInstance().Load();
			Singleton<TextResourceManager>.GetInstance().Load();
			Singleton<LocalSaveData>.GetInstance().Load();
		}

		m_step = STEP.WAIT_SKEY;

		m_resultWindow.gameObject.SetActive(false);
		m_goTapScreen.SetActive(false);

		m_goSuccessEff.SetActive(false);
		m_goSuccessText.SetActive(false);
		m_goLimitAct.SetActive(false);
		m_goGreatEff.SetActive(false);
		m_goGreatText.SetActive(false);
		m_goEff.SetActive(false);
		m_expGage.Reset();

		for (int i = 0, max = m_animList.Count; i < max; ++i) {
			var a = m_animList[i];
			// Rewinds each animation's own clip to its start so a replay does not resume midway.
			a[a.clip.name].normalizedTime = 0;
		}
	}

	private void Update()
	{
		if (m_step != m_stepHis) {
			m_stepHis  = m_step;
			// The step timer restarts at zero on every step change, so the thresholds below count
			// from step entry.
			m_stepTime = 0;

			switch (m_step) {
			case STEP.WAIT_SKEY:
				break;
			case STEP.WAIT_SERVER:
				this.RequestCards();
				if (m_bg != null) {
					m_bg.CloseBtnReturn();
				}
				// Shows the gauge at the base card's own ratio while the server answers; for
				// example exp 30 of expMax 120 gives 0.25. SetData later overwrites it with the
				// server's value.
				this.SetDataPre();
				m_expGage.Reset();
				break;
			case STEP.TRAIN:
				this.SetData();
				break;
			case STEP.LIMIT_BREAK:
				var ud = Singleton<UserStatus>.GetInstance();
				// For example an after-card levelMax of 60 against a base levelMax of 50 gives 10,
				// so the panel shows and its label has [prv] replaced by 50 and [new] by 60.
				int lvMaxUp = ud.orderTrain.afterCard.levelMax - m_baseCard.levelMax;
				m_goLimitAct.SetActive(lvMaxUp > 0);
				if (m_goLimitAct.activeSelf) {
					SoundManager.GetInstance().SimplePlaySE("Sound/SeSystem/sys_touch_yes00", 0f);
				}
				// The label is filled even when the panel stays hidden.
				m_goLimitAct.BrutalFind("Pos/LvInfor", true).
					GetComponent<UILabel>().text =
					TextResSwapper.GetMsgOrg("TrainResultLimitUpText",
					new string[] {"[prv]", m_baseCard.levelMax.ToString(),
								  "[new]", ud.orderTrain.afterCard.levelMax.ToString() });
				m_stepTime = 0f;
				break;
			case STEP.TRAIN_GAUGE:
				break;
			case STEP.RESULT:
				m_resultWindow.gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}

		switch (m_step) {
		case STEP.WAIT_SKEY:
			if (Singleton<UserStatus>.GetInstance().sKey != null) {
				m_step = STEP.WAIT_SERVER;
			}
			break;
		case STEP.WAIT_SERVER:
			// Both conditions must hold: no request in flight and every icon texture loaded. The
			// server result is captured only then.
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() &&
				IsReceivedAssets()) {
				m_result = Singleton<UserStatus>.GetInstance().orderTrain.result;
				m_step   = STEP.TRAIN;
			}

			break;
		case STEP.TRAIN: {
			// The gauge is inactive here because OnEnable and WAIT_SERVER reset it; it becomes
			// active only when LIMIT_BREAK calls SetBegin.
			if (!m_expGage.gameObject.activeSelf) {
				if (Singleton<UserStatus>.GetInstance().orderTrain.result == OrderData.TRAIN_RESULT.GREAT) {
					if (m_stepTime > GAUGE_BEGIN_TIME_GREAT) {
						m_step = STEP.LIMIT_BREAK;
					}
				} else {
					if (m_stepTime > GAUGE_BEGIN_TIME_SUCCESS) {
						m_step = STEP.LIMIT_BREAK;
					}
				}
			}
		} break;
		case STEP.LIMIT_BREAK:
			// Once the pause has passed, the gauge starts and this step is left, so SetBegin runs
			// once.
			if (LIMIT_BREAK_PAUSE < m_stepTime) {
				m_expGage.SetBegin();
				m_step = STEP.TRAIN_GAUGE;
			}
			break;
		case STEP.TRAIN_GAUGE:
			if (m_expGage.isEnd) {
				m_step = STEP.RESULT;
			}
			break;
		case STEP.RESULT:
			// The activeSelf check makes the tap screen appear, and the gamepad event get pushed,
			// only once per result.
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() && !m_goTapScreen.activeSelf) {
				m_goTapScreen.SetActive(true);
				KeyboardGamepad.push(new KeyboardGamepad.Event() {
					mSelectBtnCb = this.SetEndCode,
				});
			}
			break;
		default:
			break;
		}

		// The time is added after the step logic, so a step's first frame sees a timer of zero.
		m_stepTime += Time.deltaTime;
	}

////////////////////////////////////////////////////////////

	private void SetEndCode()
	{
		m_goTapScreen.SendMessage("OnClick");
	}

	public void SetEnd()
	{
		// Calls outside RESULT are ignored, so early taps or presses cannot end the sequence
		// before the result is shown.
		if (m_step != STEP.RESULT) {
			return;
		}
		KeyboardGamepad.removeEventContainsCb(this.SetEndCode);

		m_step = STEP.END;
		ResetEff();
		if (m_bg != null) {
			m_bg.OpenBtnReturn(false);
		}
		m_goEff.SetActive(false);
		m_goSuccessText.SetActive(false);
		m_goGreatText.SetActive(false);
		// Stored data is updated first, and then the menu music replaces the looping effect sound
		// set in SetData.
		this.SetTrainResultToCard();
		SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true, SoundManager.PlayMode.Normal);
		this.InitCardTextures();
		this.gameObject.SetActive(false);
	}

	private void SetDataPre()
	{
		m_expGage.expGageBefore = (float)m_baseCard.exp / (float)m_baseCard.expMax;
	}

	private void SetData()
	{
		var ud = Singleton<UserStatus>.GetInstance();
		// The server's before and after values replace the local estimate from SetDataPre.
		m_expGage.expGageBefore = ud.orderTrain.beforePer;
		m_expGage.expGageAfter  = ud.orderTrain.afterPer;

		m_resultWindow.SetTrain(m_baseCard);

		switch (m_result) {
		case OrderData.TRAIN_RESULT.GREAT:
			m_goSuccessEff.SetActive(false);
			m_goSuccessText.SetActive(false);
			m_goGreatEff.SetActive(true);
			m_goGreatText.SetActive(true);
			m_greatRate.gameObject.SetActive(true);
			// The rate is formatted with one decimal place; for example 1.5 fills [rate] as "1.5".
			m_greatRate.text = Singleton<TextResourceManager>.GetInstance().GetText("TrainResultRateUp", true).Replace(
				"[rate]", ud.orderTrain.greatRate.ToString("n1"));
			SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_dir_card01", 2f);
			break;
		default:
			m_goSuccessEff.SetActive(true);
			m_goSuccessText.SetActive(true);
			m_goGreatEff.SetActive(false);
			m_goGreatText.SetActive(false);
			m_greatRate.gameObject.SetActive(false);
			SoundManager.GetInstance().PlayDelayed("Sound/SeAction/act_get01", 2f);
			break;
		}

		m_goEff.SetActive(true);
		// Clear, Simulate(0) and Play(true) restart each particle system and its children from an
		// empty state, so leftovers from an earlier run do not show.
		for (int i = 0, max = m_psList.Length; i < max; ++i) {
			m_psList[i].Clear();
			m_psList[i].Simulate(0);
			m_psList[i].Play(true);
		}
		for (int i = 0, max = m_animList.Count; i < max; ++i) {
			var a = m_animList[i];
			a[a.clip.name].normalizedTime = 0;
		}

		// Loops on the BGM channel until SetEnd swaps in the menu music.
		SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "eff_facility_blacksmith01", true, SoundManager.PlayMode.Normal);
		SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_dir_card02", 1f, 1f);
		SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_dir_hit01", 0.9f);
        
		// チュートリアルフラグを毎回セット.
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_TRAIN);

		// 限界突破に初めて成功したらチュートリアルフラグをセット.
		// サーバーの実装されているチュートリアルの仕様がめんどくなってるので
		// 限界突破チュートリアル完了もローカルで判断
		if (ud.orderTrain.afterCard.levelMax > m_baseCard.levelMax) {
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_LIMITBREAK);
			ud.seqTutExecLimitBreak = true;
		}

		// チュートリアルの途中だった場合(励んだのが２回目)はチュートリアル終了を通知
		int step = ud.playerBasic.tutorialStep;
		// Only a player whose tutorial step is WRITE_TRAIN gets a request to move it to END.
		if( step == (int)UserStatus.TUTORIAL_STEP.WRITE_TRAIN ) {
			MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, (int)UserStatus.TUTORIAL_STEP.END, true );
		}
	}

	private void ResetEff()
	{
		for (int i = 0, max = m_psList.Length; i < max; ++i) {
			m_psList[i].Clear();
		}
		for (int i = 0, max = m_animList.Count; i < max; ++i) {
			var a = m_animList[i];
			a[a.clip.name].normalizedTime = 0;
		}
	}

    private void RequestCards()
    {
        // The base card uses its large icon and the materials use medium icons, each shown as a
        // placeholder until its callback finishes loading.
        m_cbList = new List<AssetCallBackBase>();

        m_baseTex.mainTexture = m_noTexFile;
        MenuCommonUserStatus.SetEvoNum(m_baseTex.transform, m_baseCard);
        m_cbList.Add(new TextureAssetCallBack(ref m_baseTex, m_baseCard.fileIconL, null));

        // Slots without a material are hidden; with two materials, slots from index 2 up to
        // TRAIN_MAT_MAX are switched off.
        for (int i = 0; i < GameData.TRAIN_MAT_MAX; ++i) {
            if (i < m_matCardList.Count) {
                m_matTexList[i].tex.mainTexture = m_noTexFile;
                MenuCommonUserStatus.SetEvoNum(m_matTexList[i].tex.transform, m_matCardList[i]);
                m_cbList.Add(new TextureAssetCallBack(ref m_matTexList[i].tex, m_matCardList[i].fileIconM, null));
                m_matTexList[i].tex.gameObject.SetActive(true);
            } else {
                m_matTexList[i].tex.gameObject.SetActive(false);
            }
        }
    }

	private bool IsReceivedAssets()
	{
		// An empty list counts as ready.
		for (int i = 0; i < m_cbList.Count; ++i) {
			if (!m_cbList[i].IsReady) return false;
		}

		return true;
	}

	private void SetTrainResultToCard() {
		// ベースカード.
		CardData target = null;
		// The stored base card is found by id, and it must be present in cardStock, because target
		// is used without a null check.
		List<CardData> list = Singleton<UserStatus>.GetInstance().cardStock;
		for (int i = 0; i < list.Count; i++) {
			if (list[i].id == m_baseCard.id) {
				target = list[i];
				break;
			}
		}
		target.UpdateFromTrainOrder(Singleton<UserStatus>.GetInstance().orderTrain);
		// 素材カード.
		int rareSpirit = 0;
		// Rare spirit from every material is summed, and each material is removed from the stock
		// by list equality.
		for (int i = 0; i < m_matCardList.Count; ++i) {
			// レアリティスピリット.
			rareSpirit += m_matCardList[i].rareSpirit;
			// 素材カードのぶん カードストックから削除.
			Singleton<UserStatus>.GetInstance().cardStock.Remove(m_matCardList[i]);
		}

		// Money is replaced by the server's total, not adjusted by a cost.
		Singleton<UserStatus>.GetInstance().playerState.money = Singleton<UserStatus>.GetInstance().orderTrain.money;
		// レアリティスピリット 加算.
		Singleton<UserStatus>.GetInstance().AddStdIdData(StdId.ITEM_RARE_SPIRIT, rareSpirit);
		// カード情報の再計算.
		Singleton<UserStatus>.GetInstance().CalcCurrentActorDetail();
	}
	
}
