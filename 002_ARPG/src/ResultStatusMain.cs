/*
 * Runs the post-dungeon result screen as a chain of animated panels (an optional time bonus,
 * player experience, then money), followed by a final state that waits for the player. Show builds
 * one AnimBase subclass per State into mAnimBases and starts the first one. Update then steps the
 * current state once the frame's open scale has finished. Each state's Step calls the static
 * AnimBase.mSwitchStateCb, which LateInit points at SwitchState, to hand over to the next state it
 * was given. ExpUpLvUp drives a 0–100 gauge that wraps once per level gained, and AnimScale eases
 * the frame open and closed. The OK button first skips to the final state, then records tutorial
 * and clear flags, then closes the frame.
 */
using UnityEngine;


public class ResultStatusMain : MonoBhvEx
{
	private enum ANIMSEQ {
		WAIT,
		EXP_PLAYER_START,
		EXP_PLAYER,
		EXP_CHARA_START,
		EXP_CHARA,
		MONEY_START,
		END,
	}
	
	// ----------------------------------------------------------------
	public MenuCommonTutorial m_tutorial;
	public Transform m_lvUpAnimTran;
	public Transform m_timeBonusTran;
	public Transform m_gainedExpTran;
	public Transform m_gainedFloraTran;
	/// <summary>
	/// Kept apart from mAnimBases so OkBtnClicked can query the level-up popup without a cast.
	/// </summary>
	private GainedExp mGainedExpState;
	/// <summary>
	/// Starts as a bare AnimBase whose End does nothing, so the first SwitchState has a harmless
	/// state to end.
	/// </summary>
	private AnimBase mCurrentState = new AnimBase();
	/// <summary>
	/// Indexed by (int)State. The TimeBonus slot stays null when m_timeBonusTran is not assigned,
	/// so every loop over it checks for null.
	/// </summary>
	private AnimBase[] mAnimBases = new AnimBase[(int)State.Max];
	/// <summary>
	/// Starts at Max so the first SwitchState call never matches it and always runs.
	/// </summary>
	private State mCurrState = State.Max;
	/// <summary>
	/// Set on the first click after the sequence is done, so that the next click takes the closing
	/// branch.
	/// </summary>
	private bool m_isOpenTutorial;
	public enum State
	{
		TimeBonus,
		GainedExp,
		GainedFlora,
		NextPhase,
		Max,
	}
	private delegate void SwitchStateCb(State nextState);
	/// <summary>
	/// Static so the nested state classes can play sounds; LateInit sets it and UnLateInit clears
	/// it.
	/// </summary>
	private static SoundManager sm = null;
	
	// ----------------------------------------------------------------
	public void SwitchState(State nextState)
	{
		// A repeated request for the current state is ignored, so a state is never ended and
		// restarted by a duplicate switch. For example, with mCurrState at Max, Show's
		// SwitchState(GainedExp) ends the placeholder, starts GainedExp and records it.
		if (mCurrState != nextState) {
			mCurrentState.End();
			mCurrentState = mAnimBases[(int)nextState];
			mCurrentState.Start();
			mCurrState = nextState;
		}
	}
	
	// ----------------------------------------------------------------
	public State RESULT_STATE {
		get { return mCurrState; }
	}
	
	// ----------------------------------------------------------------
	private void OkBtnCode()
	{
		// Forwards the gamepad or keyboard select button as a click message on the Next button, so
		// both inputs share one path.
		mNextBtnCollider.SendMessage("OnClick");
	}
	
	// ----------------------------------------------------------------
	public void OkBtnClicked(GameObject go)
	{
		// While the level-up popup is inside its 0.5 s guard window, OK presses are dropped.
		if (mGainedExpState.isLvUpAnimVisible) {
			return;
		}
		if (mGainedExpState.requireLvUpAnim) {
			// A level-up is still pending, so sounds from reward points and the speed-clear badge
			// are muted before everything is skipped below.
			AnimBase.mMuteSe = true;
		}
		
		// TimeBonus, GainedExp and GainedFlora always report isDone false; only NextPhase inherits
		// true. Any press before NextPhase therefore skips every built state, including ones not
		// yet started, and then jumps to NextPhase.
		if (mCurrentState.isDone == false) {
			for(int i = 0, num = mAnimBases.Length; i < num; ++i) {
				if (mAnimBases[i] != null) {
					mAnimBases[i].Skip();
				}
			}
			Dorbetor.Log.d("state.max = " + State.NextPhase);
			SwitchState(State.NextPhase);
			NarrowClickRegion();
		}
		else if(m_isOpenTutorial == false)
		{
			int current_worldID = ActionSettings.getWorldID();
			Quest.Dungeon current_dungeon = ActionSettings.getDungeon();
			int current_areaID = current_dungeon.areaId;
			int current_dungeonID = current_dungeon.id;
			// A single id for the dungeon, combined from world, area and dungeon ids. It is also
			// cast directly to a tutorial flag in the multi, special and friend cases.
			int dungeonStdID = Quest.GetDungeonStdId(current_worldID, current_areaID, current_dungeonID);
			
			switch( (GameData.WORLD_ID)current_worldID)
			{
			case GameData.WORLD_ID.MULTI:
			{
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_MULTI);
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( (GameData.SEQ_TUTORIAL_FLAG)dungeonStdID);
			}
			break;
			case GameData.WORLD_ID.SPECIAL:
			{
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_SPECIAL);
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( (GameData.SEQ_TUTORIAL_FLAG)dungeonStdID);
			}
			break;
			case GameData.WORLD_ID.FRIEND:
			{
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_JOIN);
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( (GameData.SEQ_TUTORIAL_FLAG)dungeonStdID);
			}
			break;
			case GameData.WORLD_ID.NORMAL_MAX:
			{
				// Each tutorial dungeon id is compared on its own, so a dungeon matching one of
				// the three ids sets only that weapon's flag.
				if(dungeonStdID == m_tutorial.FLAG_TUT_SWORD_DID)
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_SWORD);
				if(dungeonStdID == m_tutorial.FLAG_TUT_HAMMER_DID)
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_HAMMER);
				if(dungeonStdID == m_tutorial.FLAG_TUT_STAFF_DID)
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.DUN_TUT_STAFF);
			}
			break;
			default:
			{
				// Other worlds below 90 only raise the best cleared single dungeon. For example,
				// with a stored 1203, clearing 1205 stores 1205, while replaying 1201 leaves 1203.
				if(current_worldID < 90)
				{
					int singleClearMax = Singleton<UserStatus>.GetInstance().playerBasic.clearSingleDungeon;
					if(dungeonStdID > singleClearMax)
						Singleton<UserStatus>.GetInstance().playerBasic.clearSingleDungeon = dungeonStdID;
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag( GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_SINGLE);
				}
			}
			break;
			}
			
			// When the tutorial is not open, the frame starts shrinking now. Open is still called,
			// and the flag below routes the next press to the last branch.
			if(m_tutorial.isOpen == false)
			{
				SetEndAnim();
			}
			m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.RESULT);
			m_isOpenTutorial = true;
		}
		else {
			SetEndAnim();
		}
	}
	
	// ----------------------------------------------------------------
	private void SetEndAnim()
	{
		// Removes the select-button callback pushed in Show, so the button no longer reaches this
		// screen while it closes.
		KeyboardGamepad.removeEventContainsCb( new KeyboardGamepad.Event.PhyBtnDlg(this.OkBtnCode) );
		// Shrinks the frame to zero over 0.2 s. Update keeps stepping mAnimScale, which fires
		// EventSetActiveFalse when progress reaches 1.
		mAnimScale.ScaleTo(0f, 0.2f, EventSetActiveFalse);
	}
	
	// ----------------------------------------------------------------
	private void EventSetActiveFalse()
	{
		Dorbetor.Log.d(name + ": Set Active false.");
		m_isDecide = false;
		// Deactivating the object stops Update, so no state is stepped until the next Show.
		gameObject.SetActive(false);
	}
	
	// ----------------------------------------------------------------
	private void NarrowClickRegion()
	{
		// Shrinks the Next button's hit box to 200×65 centred on the button. Once the sequence is
		// over, only the button itself accepts clicks.
		mNextBtnCollider.center = Vector3.zero;
		mNextBtnCollider.size = new Vector3(200, 65, 0);
	}
	
	private AnimScale mAnimScale;
	private BoxCollider mNextBtnCollider;
	
	// ----------------------------------------------------------------
	protected override void OnInit()
	{
		// The screen stays hidden until Show activates it.
		this.gameObject.SetActive(false);
	}
	public void LvUpAnimClicked(GameObject go)
	{
		// The popup cannot be dismissed during its 0.5 s guard window.
		if (mGainedExpState.isLvUpAnimVisible) {
			return;
		}
		// Plays the popup's exit tween. Hiding it at the end lets ExpUpLvUp.Step continue, because
		// Step waits while the popup is active.
		TweenPos.Get(m_lvUpAnimTran.gameObject, "GoAway")
		.SetEndCb(LvUpAnimEnd)
		.Play();
		
	}
	private void LvUpAnimEnd(GameObject go, string animName, object obj)
	{
		m_lvUpAnimTran.gameObject.SetActive(false);
	}
	
	// ----------------------------------------------------------------
	protected override void LateInit()
	{
		// Show and the nested states rely on sm, mAnimScale and mNextBtnCollider, which are all
		// set here.
		sm = SoundManager.GetInstance();
		EventListener.Get(m_lvUpAnimTran.gameObject).mOnClick = LvUpAnimClicked;
		
		Transform root = transform.BrutalFind("ResultFrame");
		root.gameObject.SetActive(true);
		
		Transform title = root.BrutalFind("ResultTitle");
		// Puts the title at its tweens' starting scale and alpha, so it begins from the same pose
		// as the tween.
		title.localScale = title.GetComponent<TweenScale>().from;
		title.GetComponent<UISprite>().alpha = title.GetComponent<TweenAlpha>().from;
		
		// Scales only Y and starts at 0, so the frame is collapsed until Show scales it to 1.
		mAnimScale = new AnimScale(root, false, true, 0f);
		
		mNextBtnCollider = root.BrutalFind("NextButton").GetComponent<BoxCollider>();
		EventListener.Get(mNextBtnCollider.gameObject).mOnClick = OkBtnClicked;
		
		// Shared by every state instance; OnDestroy clears it again.
		AnimBase.mSwitchStateCb = SwitchState;
	}
	
	protected override void UnLateInit()
	{
		sm.SimpleOneTimeCleanUp();
		sm = null;
	}
	
	// ----------------------------------------------------------------
	public void Show()
	{
		// Each call rebuilds all states from the current dungeonResult, so values from an earlier
		// result are not reused.
		SecureInit();
		
		Transform root = transform.BrutalFind("ResultFrame");
		Transform title = root.BrutalFind("ResultTitle");
		TweenScale titleScale = title.GetComponent<TweenScale>();
		title.localScale = titleScale.from;
		// Hides the title fully until its tweens bring it in.
		title.GetComponent<UIWidget>().alpha = 0f;
		
		if (m_timeBonusTran != null) {
			// The nextState arguments chain the states as TimeBonus → GainedExp → GainedFlora →
			// NextPhase.
			mAnimBases[(int)State.TimeBonus] = new TimeBonus(m_timeBonusTran, State.GainedExp, 1f);
		}
		mGainedExpState = new GainedExp(m_gainedExpTran, State.GainedFlora, 0.4f, m_lvUpAnimTran);
		mAnimBases[(int)State.GainedExp] = mGainedExpState;
		mAnimBases[(int)State.GainedFlora] = new GainedFlora(m_gainedFloraTran, State.NextPhase, 0.4f);
		mAnimBases[(int)State.NextPhase] = new NextPhase(NarrowClickRegion);
		// Starts at GainedExp when there is no time bonus panel.
		SwitchState(m_timeBonusTran != null ? State.TimeBonus : State.GainedExp);
		
		// Opens the frame over 0.2 s. Update does not step any state until this scale finishes.
		mAnimScale.ScaleTo(1f, 0.2f, AnimSeqStart);
		gameObject.SetActive(true);
		// The stamp sound is delayed by the title tween's delay, so it lines up with the title's
		// arrival.
		sm.SimplePlaySE("Sound/SeSystem/sys_stamp01", titleScale.delay);
		KeyboardGamepad.push(new KeyboardGamepad.Event() { mSelectBtnCb = OkBtnCode });
	}
	
	/// <summary>
	/// Passed as the open-scale end callback and does nothing; states start stepping from Update
	/// instead.
	/// </summary>
	public void AnimSeqStart()
	{
	}
	
	// ----------------------------------------------------------------
	private void Update()
	{
		// AnimScale.Step returns true while easing, so states pause while the frame opens or
		// closes. NextPhase reports done, so stepping stops there.
		if (mAnimScale.Step() == false && mCurrentState.isDone == false) {
			mCurrentState.Step();
		}
	}
	
	// ----------------------------------------------------------------
	private void OnDestroy()
	{
		mGainedExpState = null;
		// Each built state releases its helpers; null slots, such as a missing TimeBonus, are only
		// cleared.
		for(int i = 0, num = mAnimBases.Length; i < num; ++i) {
			if (mAnimBases[i] != null) {
				mAnimBases[i].Uninit();
			}
			mAnimBases[i] = null;
		}
		mAnimBases = null;
		mCurrentState = null;
		// Clears the static callback so no state can reach this destroyed object through it.
		AnimBase.mSwitchStateCb = null;
		mAnimScale.Uninit();
		mAnimScale = null;
	}

	// ----------------------------------------------------------------
	private class ExpUpLvUp {
		public delegate void UpdateWhileProgressDlg();
		/// <summary>
		/// Invoked on every moving step so the owning state can react to progress, such as reward
		/// markers or the level label.
		/// </summary>
		UpdateWhileProgressDlg mUpdateWhileProgressCb;
		public void Uninit()
		{
			mUpdateWhileProgressCb = null;
		}
		private float mEndVal;
		int mLv;
		CustomEase.EaseVal mExpEv;
		int mExpAnimRepeatCnt = 0;

		private AudioSource mAudio;
		private Transform mExpGaugeBar;
		private GameObject mNumGo;
		private UILabel mNumLbl;
		/// <summary>
		/// Absolute time until which the popup counts as visible and ignores clicks.
		/// </summary>
		private float mLvUpOkDelay;
		private GameObject mLvUpAnimGo;

		float animSeqTimer = 0f;
		public ExpUpLvUp(Transform root, float gainedVal, float startVal, float endVal, GameObject lvUpAnimGo = null, UpdateWhileProgressDlg updateWhileProgressCb = null)
		{
			mUpdateWhileProgressCb = updateWhileProgressCb;
			mLvUpAnimGo = lvUpAnimGo;
			if (mLvUpAnimGo != null) {
				mLvUpAnimGo.SetActive(false);
			}
			
			mEndVal = endVal;
			// The cast applies to startVal before the integer division, so 250.7 gives level 2.
			mLv = (int)startVal / 100;
			// The number of 100 boundaries crossed, for example 430/100 − 250/100 = 2. It is 0
			// when the gauge does not grow.
			mExpAnimRepeatCnt = endVal <= startVal ? 0 : ((int)endVal / 100) - ((int)startVal / 100);
			mExpEv = new CustomEase.EaseVal(0f);
			// With popups, only the position inside the current level is animated.
			if (needLoop) {
				ReSetEase(startVal % 100, mEndVal % 100);
			}
			else {
				ReSetEase(startVal, mEndVal);
			}
		
			mExpGaugeBar = root.BrutalFind("Gauge");
			mExpGaugeBar.localScale = new Vector3(mExpEv.Get() / 100f, 1f, 1f);
			Transform gaugeNow = root.Find("GaugeNow");
			if (gaugeNow != null) {
				// The optional GaugeNow bar stays at the starting value, marking where the gain
				// began.
				gaugeNow.localScale = new Vector3(startVal / 100f, 1f, 1f);
			}
			UpdateExpGauge();
			mAudio = mExpGaugeBar.GetComponent<AudioSource>();
			
			// The "+gain" label sits under the root's parent and stays hidden until the gauge
			// starts moving.
			mNumGo = root.parent.BrutalFind("UpNum").gameObject;
			mNumLbl = mNumGo.GetComponent<UILabel>();
			mNumLbl.text = "+" + gainedVal;
			mNumGo.SetActive(false);
		}
		
		bool needLoop
		{
			// Only GainedExp passes a popup object. TimeBonus passes null, so its gauge stops at
			// its first 100 instead of wrapping.
			get { return mLvUpAnimGo != null; }
		}
		
		public void Start()
		{
			animSeqTimer += Time.deltaTime;
		}
		
		// ----------------------------------------------------------------
		float mPause;
		public float pause
		{
			// Stores an absolute end time; Step reports busy until it passes. TimeBonus sets 0.5
			// after a reward point opens.
			set { mPause = Time.time + value; }
		}
		/// <summary>
		/// Returns true while still animating or waiting, and false once the final value is
		/// reached.
		/// </summary>
		public bool Step() {
			if (Time.time < mPause) {
				return true;
			}
			// Waits while the popup is shown; LvUpAnimClicked hides it to resume.
			if (needLoop && mLvUpAnimGo.activeSelf) {
				return true;
			}
			PlayAudio(mAudio);
			bool reSetRtn = mExpEv.Step();
			if (100f <= mExpEv.Get()) {
				mLv++;
				if (mUpdateWhileProgressCb != null) {
					mUpdateWhileProgressCb.Invoke();
				}
				
				// Without popups, reaching 100 ends the animation outright.
				if (needLoop == false) {
					NumAnimeActivate = false;
					if (mAudio.isPlaying) {
						mAudio.Stop();
					}
					return false;
				}
				UpdateExpGauge();

				sm.Stop(SoundManager.KEY_SE);
				sm.SimplePlayAB("act_jingle_lvup01");
				
				if (mAudio.isPlaying) {
					mAudio.Pause();
				}
				
				PlayerData.LvStatus prv = null;
				PlayerData.LvStatus next = null;
		
				// Indexed by level, so after mLv goes from 3 to 4 this compares playerRank[3] with
				// playerRank[4].
				prv = new PlayerData.LvStatus(GameData.playerRank[mLv - 1]);
				next = new PlayerData.LvStatus(GameData.playerRank[mLv]);
				
				ShowLvUpAnim(prv, next);
				
				// ReSetEase uses the remaining wrap count to choose between another full bar and
				// the final remainder.
				ReSetEase(0f, mEndVal % 100);
				return true;
			}
			else {
				if (mUpdateWhileProgressCb != null) {
					mUpdateWhileProgressCb.Invoke();
				}
				UpdateExpGauge();
				// A false result means the ease has finished below 100, so the target is reached
				// and the label and loop sound stop.
				if (reSetRtn == false) {
					NumAnimeActivate = false;
					if (mAudio.isPlaying) {
						mAudio.Stop();
					}
				}
				else {
					NumAnimeActivate = true;
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Lists only the stats that increased (stp, cost, hp), one per line, then always adds a
		/// recovery line. Appending to a null string yields just the new text, so the first line
		/// gets no leading newline.
		/// </summary>
		void ShowLvUpAnim(PlayerData.LvStatus s, PlayerData.LvStatus e) {
			TweenPos.Get(mLvUpAnimGo, "PopUp").Play();
			if (s == null || e == null) {
				mLvUpAnimGo.BrutalFind("Label").GetComponent<UILabel>().text = "client side に Lv 90 以後の data がないので、server side の対応お願い";
			}
			else {
				string message = null;
				if (s.stp < e.stp) {
					if (message != null) {
						message += "\n";
					}
					message += TextResSwapper.GetMsg("ResultLvUpMsgStp", true, new string[]{
						"[prv]", s.stp.ToString(),
						"[next]", e.stp.ToString()});
				}
				if (s.cost < e.cost) {
					if (message != null) {
						message += "\n";
					}
					message += TextResSwapper.GetMsg("ResultLvUpMsgCost", true, new string[]{
						"[prv]", s.cost.ToString(),
						"[next]", e.cost.ToString()});
				}
				if (s.hp < e.hp) {
					if (message != null) {
						message += "\n";
					}
					message += TextResSwapper.GetMsg("ResultLvUpMsgHp", true, new string[]{
						"[prv]", s.hp.ToString(),
						"[next]", e.hp.ToString()});
				}
				
				if (message != null) {
					message += "\n";
				}
				message += TextResSwapper.GetMsg("ResultLvUpMsgRecover", true, new string[]{});
				
				mLvUpAnimGo.BrutalFind("Label").GetComponent<UILabel>().text = message;
			}
			
			// Gives the popup a 0.5 s guard against accidental dismissal and OK presses.
			mLvUpOkDelay = Time.time + 0.5f;
			mLvUpAnimGo.SetActive(true);
		}
		
		public bool isLvUpAnimVisible {
			get {
				// With the default value of 0 this is false once any time has passed.
				return !(mLvUpOkDelay < Time.time);
			}
		}
		
		bool NumAnimeActivate {
			set {
				// After End has run, the label is only hidden. Otherwise true shows it, and false
				// plays its clip backwards from the end.
				if (mNoNeedNumGo) {
					mNumGo.SetActive(false);
				}
				else if (value) {
					if (mNumGo.activeSelf == false) {
						mNumGo.SetActive(true);
					}
				}
				else {
					AnimationState a = mNumGo.animation[mNumGo.animation.clip.name];
					a.speed = -1f;
					a.time = a.length;
					mNumGo.animation.Play(mNumGo.animation.clip.name);
				}
			}
		}
		
		public int lv {
			get { return mLv; }
		}
		
		public float progress {
			get { return mExpEv.Get(); }
		}
		
		/// <summary>
		/// Restarts the ease at stopAt toward the same target, over the original duration scaled by
		/// 1 − GetProgress(), so the gauge snaps to a reward point. For example, a 1 s ease at
		/// progress 0.6 continues for 0.4 s.
		/// </summary>
		public void RewardPt1SpTreatment(float stopAt)
		{
			float time = mExpEv.timeTaking;
			float invProgress = 1 - mExpEv.GetProgress();
			float to = mExpEv.GetTo();
			mExpEv.Init(stopAt);
			mExpEv.To(to, time * invProgress);
			UpdateExpGauge();
		}
		private void UpdateExpGauge()
		{
			float val = mExpEv.Get()/100f;
			mExpGaugeBar.localScale = new Vector3(val, 1f, 1f);
		}
		void ReSetEase(float from, float to) {
			if (0 < mExpAnimRepeatCnt) {
				// Full bars move at 200 units per second, so 50→100 takes 0.25 s. While wraps
				// remain, the to argument is ignored.
				float time = (100 - from) / 200f;
				mExpEv.FromTo(from, 100f, time, CustomEase.EaseFunc.CircOut);
				--mExpAnimRepeatCnt;
			}
			else {
				// The final remainder moves at 80 units per second, so 0→30 takes 0.375 s.
				float time = (to - from) / 80f;
				mExpEv.FromTo(from, to, time, CustomEase.EaseFunc.CircOut);
			}
		}
		void PlayAudio(AudioSource audio) {
			// The loop sound starts only when unmuted and idle; End mutes it, so it never restarts
			// after a skip.
			if (audio.mute == false && audio.isPlaying == false) {
				audio.volume = Singleton<LocalSaveData>.GetInstance().m_soundVolSe;
				audio.Play();
			}
		}
		
		public bool requireLvUpAnim {
			get {
				bool require = false;
				if (0 < mExpAnimRepeatCnt) {
					require = true;
				}
				// True when a wrap remains or the current ease aims at exactly 100; it only counts
				// when popups are used.
				if (mExpEv.GetTo() == 100f) {
					require = true;
				}
				return (require && needLoop);
			}
		}
		
		bool mNoNeedNumGo;
		/// <summary>
		/// Jumps straight to the final value. Sound is muted and the label hidden, so later calls
		/// stay quiet.
		/// </summary>
		public void End() {
			mNoNeedNumGo = true;
			NumAnimeActivate = false;
			mAudio.mute = true;
			
			bool showLvUpAnim = false;
			if (0 < mExpAnimRepeatCnt) {
				showLvUpAnim = true;
			}
			int bfLv = mLv;
			if (mExpEv.GetTo() == 100f) {
				showLvUpAnim = true;
				++mLv;
			}
			// The level is the current level, plus one if the running ease targets 100, plus the
			// remaining wraps. For example, mLv 2 mid-way through 50→100 with one wrap left gives
			// 4.
			mLv += mExpAnimRepeatCnt;
			int afLv = mLv;
			
			if (needLoop) {
				mExpEv.Init(mEndVal % 100);
			}
			else {
				mExpEv.Init(mEndVal);
			}
			UpdateExpGauge();
			if (showLvUpAnim && needLoop) {
				sm.Stop(SoundManager.KEY_SE);
				sm.SimplePlayAB("act_jingle_lvup01");
				UITweener[] tweens = mLvUpAnimGo.GetComponents<UITweener>();
				foreach (UITweener t in tweens) {
					t.ResetToBeginning();
				}
				foreach (UITweener t in tweens) {
					t.Play(true);
				}
				mAudio.Pause();
				
				PlayerData.LvStatus prv = null;
				PlayerData.LvStatus next = null;
				
				// One popup spans every skipped level, for example playerRank[2] to playerRank[4].
				prv = new PlayerData.LvStatus(GameData.playerRank[bfLv]);
				next = new PlayerData.LvStatus(GameData.playerRank[afLv]);
				
				ShowLvUpAnim(prv, next);
			}
			else {
				mAudio.Stop();
			}
			mExpAnimRepeatCnt = 0;
			// Copies the server result's player state when present; this runs from both the
			// TimeBonus and GainedExp instances.
			if (Singleton<UserStatus>.GetInstance().dungeonResult.state != null)
			{
				Singleton<UserStatus>.GetInstance().playerState = Singleton<UserStatus>.GetInstance().dungeonResult.state;
			}
		}
	}
	
	// ----------------------------------------------------------------
	private class AnimBase
	{
		/// <summary>
		/// Shared by all states; states call it from Step to move on, which ends them via
		/// SwitchState.
		/// </summary>
		public static SwitchStateCb mSwitchStateCb;
		protected GameObject mCatAnimGo;
		protected State mNextState = State.Max;
		/// <summary>
		/// Static, so once OkBtnClicked sets it, every state instance sees it.
		/// </summary>
		public static bool mMuteSe = false;
		
		public virtual void Start()
		{
		}
		public virtual bool Step()
		{
			return true;
		}
		public virtual void Skip()
		{
		}
		public virtual void End()
		{
		}
		public virtual bool isDone {
			// Defaults to done, which NextPhase inherits so that Update stops stepping it.
			get { return true; }
		}
		public virtual void Uninit()
		{
		}
	}
	
	// ------------------------------------------------------------------------
	// アニメーションイベントにより、発火する処理をまとめている.
	private class TimeBonusAnimEventReceiver : MonoBehaviour
	{
		public delegate void CheckSpeedyClearDlg();
		public CheckSpeedyClearDlg mCheckSpeedyClearCb;
		void Awake()
		{
			// Disabled so it has no per-frame cost; only its public methods are used.
			enabled = false;
		}
		
		// ----------------------------------------------------------------
		public void CheckSpeedyClear()
		{
			if (mCheckSpeedyClearCb == null) {
				return;
			}
			mCheckSpeedyClearCb.Invoke();
			// Cleared after one call so the callback runs at most once.
			mCheckSpeedyClearCb = null;
		}
		public void PlaySe(string seName)
		{
			sm.SimplePlaySE("Sound/SeSystem/" + seName);
		}
	}
	
	// ------------------------------------------------------------------------
	private class TimeBonus : AnimBase
	{
		private Transform mRoot;
		private float mWaitAnim;
		
		private RewardPt mRwdPt1;
		private RewardPt mRwdPt2;
		private ExpUpLvUp mUserExpUpLvUp;
		
		private float mDelay;
		private AnimationState mAnimationState;
		private float mPause = float.MaxValue;
		private float mCompMax;
		
		// ------------------------------------------------------------------------
		public TimeBonus(Transform root, State nextState, float pause = 0f, Transform lvUpTran = null) {
			DungeonData.Result result = Singleton<UserStatus>.GetInstance().dungeonResult;
			Quest.Dungeon Dungeon = ActionSettings.getDungeon();
			
			TimeBonusAnimEventReceiver r = root.gameObject.AddComponent<TimeBonusAnimEventReceiver>();
			r.mCheckSpeedyClearCb = CheckSpeedyClear;
			
			mRoot = root;
			mNextState = nextState;
			mAnimationState = mRoot.animation[mRoot.animation.clip.name];
			
			// Pt1 opens at compOpen1 and Pt2 at compMax. Either is already shown as obtained when
			// beforeHunt has reached it.
			mRwdPt1 = new RewardPt(root.BrutalFind("GaugeBase/Pt1"),
				Dungeon.compBoxType1, Dungeon.compItem1, Dungeon.compNum1, Dungeon.compOpen1, result.beforeHunt);
			mRwdPt2 = new RewardPt(root.BrutalFind("GaugeBase/Pt2"),
				Dungeon.compBoxType2, Dungeon.compItem2, Dungeon.compNum2, Dungeon.compMax, result.beforeHunt);

			float gaugeStart = root.BrutalFind("GaugeBase/Gauge").transform.localPosition.x;
			float gaugeEnd = mRwdPt2.x;
			// Places Pt1 along the gauge by its open rate. For example, a gauge starting at −200
			// with Pt2 at 200 and a rate of 0.25 puts Pt1 at −100.
			mRwdPt1.x = gaugeStart + ((gaugeEnd - gaugeStart) * Dungeon.compOpen1Rate);

			int clearTime = ActionSettings.LastResult.RemainTime;
			mRoot.BrutalFind("TimeBase/Time").GetComponent<UILabel>().text = Utility.GetTimeStr(clearTime, "mm:ss");
			mRoot.BrutalFind("PtsBase/Pts").GetComponent<UILabel>().text = Singleton<UserStatus>.GetInstance().dungeonResult.huntPoint.ToString();
			
			// ----------------------------------------------------------------
			mCompMax = Dungeon.compMax;

			// Converts points to percent of compMax. For example, compMax 200 with 50 before and
			// 150 after gives 25→75. With no popup the gauge stops when it fills.
			mUserExpUpLvUp = new ExpUpLvUp(mRoot.BrutalFind("GaugeBase"),  result.huntPoint, result.beforeHunt / mCompMax * 100, result.afterHunt / mCompMax * 100, null, UpdateWhileProgress);
			
			// ----------------------------------------------------------------
			if (mRwdPt1.x < -180f) {
				Transform t = root.BrutalFind("UpNum");
				UILabel l = t.GetComponent<UILabel>();
				l.pivot = UIWidget.Pivot.Left;
				l.ProcessText();
				Vector3 pos = t.parent.InverseTransformPoint(mRwdPt1.globalPos);
				pos.x += 100;
				ForcePosX f = t.gameObject.AddComponent<ForcePosX>();
				f.Init(pos.x);
			}
			else if (mRwdPt1.x < -139.6f) {
				Transform t = root.BrutalFind("UpNum");
				UILabel l = t.GetComponent<UILabel>();
				l.pivot = UIWidget.Pivot.Right;
				l.ProcessText();
				Vector3 pos = t.parent.InverseTransformPoint(mRwdPt1.globalPos);
				pos.x -= 60;
				ForcePosX f = t.gameObject.AddComponent<ForcePosX>();
				f.Init(pos.x);
			}
			
			// ----------------------------------------------------------------
			mCatAnimGo = root.BrutalFind("CategoryBase").gameObject;
			// Hidden until Step reveals it after the start delay.
			mRoot.gameObject.SetActive(false);
		}
		public override void Uninit()
		{
			mUserExpUpLvUp.Uninit();
			mUserExpUpLvUp = null;
		}
		
		public override void Start()
		{
			mCatAnimGo.SetActive(true);
			mDelay = Time.time + 0.3f;
			// The gauge waits for the 0.3 s delay plus the panel's clip length.
			mWaitAnim = mDelay + mRoot.animation.clip.length;
			mUserExpUpLvUp.Start();
			KeepMakingWidgetDirty.Begin(mRoot.GetComponent<UIWidget>(), 1f);
		}

		// ----------------------------------------------------------------
		public void CheckSpeedyClear()
		{
			if (Singleton<UserStatus>.GetInstance().dungeonResult.isHighSpeed) {
				// On a high-speed clear, the panel animation freezes and the badge appears. Step
				// resumes it after 1 s, and the gauge wait grows by the same second.
				mAnimationState.speed = 0;
				mRoot.BrutalFind("TimeBase/HSClearOn").gameObject.SetActive(true);
				if (AnimBase.mMuteSe == false) {
					sm.SimplePlaySE("Sound/SeMenu/menu_dir_card01");
				}
				mPause = Time.time + 1f;
				++mWaitAnim;
			}
		}

		// ----------------------------------------------------------------
		private void UpdateWhileProgress() {
			// Converts gauge percent back to points. For example, 30 % of compMax 200 is 60.
			float val = mUserExpUpLvUp.progress * mCompMax / 100f;
			if (mRwdPt1.UpdateProgress(val)) {
				// When Pt1 opens, the gauge snaps to its open point and then pauses 0.5 s.
				mUserExpUpLvUp.RewardPt1SpTreatment(mRwdPt1.openPt / mCompMax * 100);
				mUserExpUpLvUp.pause = 0.5f;
			}
			if (mRwdPt2.UpdateProgress(val)) {
				mUserExpUpLvUp.pause = 0.5f;
			}
		}

		// ------------------------------------------------------------------------
		public override bool Step()
		{
			// Runs once: setting mDelay to MaxValue prevents repeats, and the animation restarts
			// from its first frame.
			if (mDelay < Time.time) {
				mDelay = float.MaxValue;
				mRoot.gameObject.SetActive(true);
				sm.SimplePlaySE("Sound/SeSystem/sys_count01", 0.05f);
				mAnimationState.time = 0;
				mRoot.animation.Sample();
			}
			// mPause stays at MaxValue unless CheckSpeedyClear set it, so normally this never
			// fires.
			if (mPause < Time.time) {
				mPause = float.MaxValue;
				mAnimationState.speed = 1f;
			}
			if (Time.time < mWaitAnim) {
				return true;
			}
			if (mUserExpUpLvUp.Step()) {
				return true;
			}
			// Ends this state through SwitchState; from then on Update steps the next state.
			AnimBase.mSwitchStateCb(mNextState);
			return false;
		}
		public override void Skip()
		{
			// スキップで飛ばされたときでも、スピードクリアの演出を入れる.
			CheckSpeedyClear();
			
			// Jumps the gauge and level to their final values before the markers are updated
			// below.
			mUserExpUpLvUp.End();
			mRoot.gameObject.SetActive(true);
			mAnimationState.time = mAnimationState.length;
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
			
			float val = mUserExpUpLvUp.progress * mCompMax / 100f;
			// Opens any marker the final value has reached. UpdateProgress is a no-op for markers
			// that are already open.
			mRwdPt1.UpdateProgress(val);
			mRwdPt2.UpdateProgress(val);
		}
		public override void End()
		{
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
		}
		
		public override bool isDone {
			// Always false, so this state leaves only through mSwitchStateCb, never through
			// isDone.
			get { return false; }
		}

		// ------------------------------------------------------------------------
		private class RewardPt {
			private Transform mRoot;
			private GameObject mGetGo;
			private float mOpenPt;
			UIWidget mBoxWgt;
			/// <summary>
			/// Builds one reward marker, either as an item icon with a count shown only above 1, or
			/// as a treasure box sprite or texture. Already-reached markers start white with a
			/// static get icon; others start gray and keep their threshold.
			/// </summary>
			public RewardPt(Transform root, int boxType, string iconS, int itemNum, float open, float progress) {
				bool unlockedRewardPt = open <= progress;
				mRoot = root;
				
				Transform iconImg = mRoot.BrutalFind("ItemImg", false);
				if (iconImg != null) {
					mGetGo = mRoot.BrutalFind("GetIcon").gameObject;
					UITexture tex = iconImg.GetComponent<UITexture>();
					mBoxWgt = tex;
					new TextureAssetCallBack(ref tex, string.Empty, iconS, null);
					if (1 < itemNum) {
						mRoot.BrutalFind("MatNum").gameObject.SetActive(true);
						mRoot.BrutalFind("MatNum/Text").GetComponent<UILabel>().text = itemNum.ToString();
					}
					else {
						mRoot.BrutalFind("MatNum").gameObject.SetActive(false);
					}
				}
				else {
					mGetGo = mRoot.BrutalFind("Reward/GetIcon").gameObject;
					UISprite spr = mRoot.BrutalFind("Tbox").GetComponent<UISprite>();
					
					mBoxWgt = spr;
					bool spriteLoaded;
					string tboxIcon = Singleton<UserStatus>.GetInstance().GetTBoxIcon(boxType, out spriteLoaded);
					if (tboxIcon != null) {
						if (spriteLoaded) {
							spr.spriteName = tboxIcon;
						}
						else {
							UITexture tex = ArpgExtensions.ConvertToUITex(spr);
							new TextureAssetCallBack(ref tex, tboxIcon, null);
							mBoxWgt = tex;
						}
					}
				}
				
				mGetGo.SetActive(unlockedRewardPt);
				if (unlockedRewardPt) {
					mBoxWgt.color = ArpgExtensions.mColorWhite;
					mGetGo.transform.localScale = Vector3.one;
					mGetGo.animation.enabled = false;
				}
				else {
					mOpenPt = open;
					mBoxWgt.color = ArpgExtensions.mColorGray;
				}
			}
			public float x {
				get { return mRoot.localPosition.x; }
				set {
					Vector3 vec = mRoot.localPosition;
					vec.x = value;
					mRoot.localPosition = vec;
				}
			}
			public Vector3 globalPos {
				get { return mRoot.position; }
			}
			public bool UpdateProgress(float val) {
				// An active get icon means the marker is already open, which also covers markers
				// unlocked at construction with mOpenPt left at 0.
				if (mGetGo.activeSelf) {
					return false;
				}
				
				// Returns true only on the first call that reaches the threshold, which is when
				// TimeBonus snaps and pauses the gauge.
				if (mOpenPt <= val) {
					if (AnimBase.mMuteSe == false) {
						sm.SimplePlaySE("Sound/SeAction/act_get01");
					}
					mGetGo.SetActive(true);
					mBoxWgt.color = ArpgExtensions.mColorWhite;
					return true;
				}
				return false;
			}
			public float openPt {
				get { return mOpenPt; }
			}
		}
		
		/// <summary>
		/// Pins a transform's local x to a fixed value after all other updates each frame.
		/// </summary>
		private class ForcePosX : MonoBehaviour
		{
			private float mX;

			public ForcePosX()
			{
				mX = 0f;
			}
			public void Init(float x)
			{
				mX = x;
			}

			private void LateUpdate()
			{
				Vector3 pos = transform.localPosition;
				pos.x = mX;
				transform.localPosition = pos;
			}
		}
	}
	
	// ----------------------------------------------------------------
	class GainedExp : AnimBase
	{
		private Transform mRoot;
		private float mWaitAnim;
		
		private ExpUpLvUp mUserExpUpLvUp;
		private UILabel mLvLbl;
		
		private float mDelay;
		private AnimationState mAnimationState;
		private UILabel mRemainingLbl;
		private float mTransitionPause;
		private int mCurrLv;
		
		public GainedExp(Transform root, State nextState, float pause = 0, Transform lvUpAnimTran = null)
		{
			DungeonData.Result result = Singleton<UserStatus>.GetInstance().dungeonResult;
			// Added without a callback, so only its sound method can act here.
			TimeBonusAnimEventReceiver r = root.gameObject.AddComponent<TimeBonusAnimEventReceiver>();
			
			mRoot = root;
			mNextState = nextState;
			
			mUserExpUpLvUp = new ExpUpLvUp(mRoot.BrutalFind("PlayerLevel/GaugeBase"), result.addPlayerExp, result.playerBeforeExpPer, result.playerAfterExpPer, lvUpAnimTran.gameObject, UpdateWhileProgress);
			mAnimationState = mRoot.animation[mRoot.animation.clip.name];
			mLvLbl = mRoot.BrutalFind("PlayerLevel/LvNum/Val/Lbl").GetComponent<UILabel>();
			mCurrLv = mUserExpUpLvUp.lv;
			mLvLbl.text = mCurrLv.ToString();
			mRoot.BrutalFind("ExpBase/Exp").GetComponent<UILabel>().text = result.addPlayerExp.ToString();
			mRemainingLbl = mRoot.BrutalFind("PlayerLevel/RemainingWrapper/Val").GetComponent<UILabel>();
			// Zero remaining experience is shown as "-".
			mRemainingLbl.text = result.restPlayerExp == 0 ? "-" : result.restPlayerExp.ToString();
			mRemainingLbl.alpha = 0;
			
			Transform bonusRate = mRoot.BrutalFind("BonusRate");
			if (result.bonus != null && string.IsNullOrEmpty(result.bonus.exp) == false)
			{
				bonusRate.GetComponent<UILabel>().text = TextResSwapper.GetMsgOrg("ResultBonusExp", new string[]{ "[val]", result.bonus.exp.ToString() });
				bonusRate.gameObject.SetActive(true);
			}
			else
			{
				bonusRate.gameObject.SetActive(false);
			}

			mCatAnimGo = mRoot.BrutalFind("CategoryBase").gameObject;
			mRoot.gameObject.SetActive(false);
		}
		public override void Uninit()
		{
			mUserExpUpLvUp.Uninit();
			mUserExpUpLvUp = null;
		}
		
		public override void Start()
		{
			mCatAnimGo.SetActive(true);
			mDelay = Time.time + 0.3f;
			mWaitAnim = mDelay + mRoot.animation.clip.length;
			mUserExpUpLvUp.Start();
			KeepMakingWidgetDirty.Begin(mRoot.GetComponent<UIWidget>(), 1f);
		}
		
		private void UpdateWhileProgress() {
			if (mCurrLv != mUserExpUpLvUp.lv) {
				mCurrLv = mUserExpUpLvUp.lv;
				mLvLbl.text = mCurrLv.ToString();
			}
		}
		
		public override bool Step()
		{
			if (mDelay < Time.time) {
				mDelay = float.MaxValue;
				mRoot.gameObject.SetActive(true);
				sm.SimplePlaySE("Sound/SeSystem/sys_count01", 0.05f);
				mAnimationState.time = 0;
				mRoot.animation.Sample();
			}
			if (Time.time < mWaitAnim) {
				return true;
			}
			if (mUserExpUpLvUp.Step()) {
				return true;
			}
			// ----------------------------------------------------------------
			if (mTransitionPause == 0f) {
				mTransitionPause = Time.time + 0.3f;
				TweenAlpha.Begin(mRemainingLbl.gameObject, 0.3f, 1f);
				return true;
			}
			if (mTransitionPause < Time.time) {
				AnimBase.mSwitchStateCb(mNextState);
			}
			return false;
		}
		public override void Skip()
		{
			mUserExpUpLvUp.End();
			mRoot.gameObject.SetActive(true);
			mAnimationState.time = mAnimationState.length;
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
			TweenAlpha.Begin(mRemainingLbl.gameObject, 0.001f, 1f);
			// End may have changed the level, so the label is rewritten here.
			mLvLbl.text = mUserExpUpLvUp.lv.ToString();
		}
		public override void End()
		{
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
			TweenAlpha.Begin(mRemainingLbl.gameObject, 0.001f, 1f);
		}
		
		public override bool isDone {
			get { return false; }
		}
		/// <summary>
		/// Lets OkBtnClicked and LvUpAnimClicked see the popup guard window.
		/// </summary>
		public bool isLvUpAnimVisible {
			get {
				return mUserExpUpLvUp.isLvUpAnimVisible;
			}
		}
		public bool requireLvUpAnim {
			get {
				return mUserExpUpLvUp.requireLvUpAnim;
			}
		}
	}
	
	// ----------------------------------------------------------------
	class GainedFlora : AnimBase
	{
		private Transform mRoot;
		private float mWaitAnim;
		
		private float mDelay;
		private AnimationState mAnimationState;
		
		// ----------------------------------------------------------------
		private UILabel mFloraAtHandLbl;
		private AudioSource mFloraAtHandSe;
		private CustomEase.EaseVal mFloraAtHandEv;
		
		public GainedFlora(Transform root, State nextState, float pause = 0)
		{
			UserStatus st = Singleton<UserStatus>.GetInstance();
			DungeonData.Result result = st.dungeonResult;
			TimeBonusAnimEventReceiver r = root.gameObject.AddComponent<TimeBonusAnimEventReceiver>();
			
			mRoot = root;
			mNextState = nextState;
			mAnimationState = mRoot.animation[mRoot.animation.clip.name];
			
			int gained = result.afterMoney - result.beforeMoney;
			mRoot.BrutalFind("FloraBase/ItemNum").GetComponent<UILabel>().text = "+" + gained;
			mFloraAtHandLbl = mRoot.BrutalFind("Flora/Num").GetComponent<UILabel>();
			mFloraAtHandLbl.text = result.beforeMoney.ToString();
			mFloraAtHandSe = mFloraAtHandLbl.GetComponent<AudioSource>();
			
			// Set up in the constructor, so the count runs whenever Step first passes the wait
			// time.
			mFloraAtHandEv = new CustomEase.EaseVal(result.beforeMoney);
			mFloraAtHandEv.To(result.afterMoney, 0.75f);
			
			Transform bonusRate = mRoot.BrutalFind("BonusRate");
			if (result.bonus != null && string.IsNullOrEmpty(result.bonus.flora) == false)
			{
				bonusRate.GetComponent<UILabel>().text = TextResSwapper.GetMsgOrg("ResultBonusFlora", new string[]{ "[val]", result.bonus.flora.ToString() });
				bonusRate.gameObject.SetActive(true);
			}
			else
			{
				bonusRate.gameObject.SetActive(false);
			}

			mCatAnimGo = mRoot.BrutalFind("CategoryBase").gameObject;
			mRoot.gameObject.SetActive(false);
		}
		
		public override void Start()
		{
			mCatAnimGo.SetActive(true);
			mDelay = Time.time + 0.3f;
			mWaitAnim = mDelay + mRoot.animation.clip.length;
			
			KeepMakingWidgetDirty.Begin(mRoot.GetComponent<UIWidget>(), 1f);
		}
		
		public override bool Step()
		{
			if (mDelay < Time.time) {
				mDelay = float.MaxValue;
				mRoot.gameObject.SetActive(true);
				sm.SimplePlaySE("Sound/SeSystem/sys_count01", 0.05f);
				mAnimationState.time = 0;
				mRoot.animation.Sample();
			}
			if (Time.time < mWaitAnim) {
				return true;
			}
			if (mFloraAtHandEv.Step()) {
				// The label shows the whole-number part of the eased value, with a looping sound
				// while it moves.
				mFloraAtHandLbl.text = ((int)mFloraAtHandEv.Get()).ToString();
				PlayAudio(mFloraAtHandSe);
				return true;
			}
			if (mFloraAtHandSe.isPlaying) {
				mFloraAtHandSe.Stop();
			}
			AnimBase.mSwitchStateCb(mNextState);
			return false;
		}
		public override void Skip()
		{
			mRoot.gameObject.SetActive(true);
			mAnimationState.time = mAnimationState.length;
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
			
			// Jumps straight to the target and stops the loop sound.
			float val = mFloraAtHandEv.GetTo();
			mFloraAtHandEv.Init(val);
			mFloraAtHandLbl.text = ((int)val).ToString();
			if (mFloraAtHandSe.isPlaying) {
				mFloraAtHandSe.Stop();
			}
		}
		
		void PlayAudio(AudioSource audio) {
			if (audio.mute == false && audio.isPlaying == false) {
				audio.volume = Singleton<LocalSaveData>.GetInstance().m_soundVolSe;
				audio.Play();
			}
		}
		public override void End()
		{
			TweenAlpha.Begin(mCatAnimGo.BrutalFind("Eff"), 0.2f, 0f);
		}
		
		public override bool isDone {
			get { return false; }
		}
	}
	
	// ----------------------------------------------------------------
	private class NextPhase : AnimBase
	{
		public delegate void NarrowClickRegionDlg();
		private NarrowClickRegionDlg mNarrowClickRegionCb;
		public NextPhase(NarrowClickRegionDlg narrowClickRegionCb)
		{
			mNarrowClickRegionCb = narrowClickRegionCb;
		}
		public override void Start()
		{
			mNarrowClickRegionCb();
			// Dropped after use, so the narrowing runs once.
			mNarrowClickRegionCb = null;
		}
	}
	// ------------------------------------------------------------------------
	public class AnimScale
	{
		private Transform mRoot;
		private Vector3 mScale;
		private CustomEase.EaseVal mEv;
		private bool mScaleX;
		private bool mScaleY;
		private UIWidget mWdg;
		private UIPanel mPanel;
		private bool mAlphaReverse;
		private RequestManager.RequestCb mEndCb;
		public AnimScale(Transform root, bool scaleX, bool scaleY, float initScale = 1f, bool doAlpha = false)
		{
			mRoot = root;
			mScaleX = scaleX;
			mScaleY = scaleY;
			// Axes not selected keep scale 1; selected axes start at initScale.
			mScale = Vector3.one;
			mEv = new CustomEase.EaseVal(initScale);
			if (mScaleX) {
				mScale.x = initScale;
			}
			if (mScaleY) {
				mScale.y = initScale;
			}
			mRoot.localScale = mScale;
			// A widget takes precedence over a panel when both exist.
			if (doAlpha) {
				mWdg = root.GetComponent<UIWidget>();
				mPanel = root.GetComponent<UIPanel>();
			}
		}
		public void ScaleTo(float scaleTo, float time, RequestManager.RequestCb endCb = null, CustomEase.EaseVal.EaseEq eq = null, bool alphaReverse = false)
		{
			// Eases from the current value, replacing any earlier end callback.
			mEv.To(scaleTo, time, eq);
			mEndCb = endCb;
			mAlphaReverse = alphaReverse;
		}
		public void ScaleFromTo(float scaleFrom, float scaleTo, float time, RequestManager.RequestCb endCb = null, CustomEase.EaseVal.EaseEq eq = null, bool alphaReverse = false)
		{
			mEv.FromTo(scaleFrom, scaleTo, time, eq);
			mEndCb = endCb;
			mAlphaReverse = alphaReverse;
		}
		public bool Step()
		{
			// Returns true while easing; it returns false once idle, which is how Update knows the
			// frame is settled.
			if (mEv.Step()) {
				float val = mEv.Get();
				if (mScaleX) {
					mScale.x = val;
				}
				if (mScaleY) {
					mScale.y = val;
				}
				mRoot.localScale = mScale;
				
				if (mWdg != null) {
					if (mAlphaReverse) {
						mWdg.alpha = 1 - mEv.GetDirectionalProgress();
					}
					else {
						mWdg.alpha = mEv.GetDirectionalProgress();
					}
				}
				else if (mPanel != null) {
					if (mAlphaReverse) {
						mPanel.alpha = 1 - mEv.GetDirectionalProgress();
					}
					else {
						mPanel.alpha = mEv.GetDirectionalProgress();
					}
				}
				
				// The end callback fires once, on the step where progress reaches 1, and is then
				// cleared.
				if (mEv.GetProgress() == 1 && mEndCb != null) {
					mEndCb();
					mEndCb = null;
				}
				return true;
			}
			
			return false;
		}
		public float viewAlpha
		{
			// Valid only when doAlpha found a widget or panel.
			get { return (mWdg != null ? mWdg.alpha : mPanel.alpha); }
		}
		public void Uninit()
		{
			mEndCb = null;
		}
	}
}
