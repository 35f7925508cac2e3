/*
 * Plays a gacha reveal sequence across a 3D camera subtree and a 2D UI subtree, then shows a
 * result window listing every reward drawn. The outer component resolves scene objects into a
 * static mGos array in LateInit and creates one instance of each state class. Its Update steps the
 * current state and the sound effects every frame. Show copies the draw parameters and rewards
 * from UserStatus into static fields shared by all states, then enters either the stand-by or the
 * seed-growing state. Each state fades a shared mask to black, swaps visible objects in
 * BlackOutCb, fades back and runs its own Step, while SwitchState ends one state and starts the
 * next; rewards move one at a time from mDrawCache into mDrawRslt until the result state lists
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaResult : MonoBhvEx {
	/// <summary>
	/// Root of the 3D scene objects, found under the main camera in OnInit; LateInit resolves every
	/// Main Camera path relative to it.
	/// </summary>
	GameObject m3dRootGo;
	/// <summary>
	/// This component's own GameObject and the root for every 2D UI path; deactivating it also
	/// stops this component's Update.
	/// </summary>
	GameObject m2dRootGo;

	/// <summary>
	/// Base of every screen state. Static members hold the data and sound effects shared by all
	/// states for one showing. Each instance keeps its own mask fade ease and pause timer, so a
	/// state only sees fade progress it started itself.
	/// </summary>
	abstract class StateMachine {
		/// <summary>
		/// Rewards already revealed, in reveal order; the result window lays them out from this
		/// list.
		/// </summary>
		static protected List<GameData.Reward> mDrawRslt;
		/// <summary>
		/// Rewards still waiting to be revealed; CardDrawingState takes index 0 each time, and
		/// ToResultState moves whatever is left into mDrawRslt.
		/// </summary>
		static protected List<GameData.Reward> mDrawCache;
		/// <summary>
		/// Reward currently being revealed by CardDrawingState; LetTheVoiceBeHeard reads it, so it
		/// must be set before a voice is scheduled.
		/// </summary>
		static protected GameData.Reward mCurrentReward;

		/// <summary>
		/// Tutorial dialog passed to Show; when set, StandByState and EndAnimState open tutorial
		/// pages and wait on them instead of running straight through.
		/// </summary>
		public static Action2DTutorial mTutorialWindow;

		/// <summary>
		/// Draw parameters copied from UserStatus.gachaResult in Show; SeedGrowingState uses them
		/// to pick which flower, drop, long or short animation and tama reaction to play.
		/// </summary>
		public static CardData.RARITY mFlowerType;
		public static GachaData.GachaRsltGrade mAuraGrade;
		public static GachaData.Result.DropType mDropType;
		public static bool mHasSplash;
		public static bool mUseLongAnim;
		public static GachaData.Result.TamaState mTamaState;

		/// <summary>
		/// Delayed, fading sound effects shared by all states; InitBaseCls creates them, AudioStep
		/// advances them every frame and UnInitBaseCls releases them.
		/// </summary>
		protected static AudioSourceDimer2 mStandBySe;
		protected static AudioSourceDimer2 mBallRiseSe;
		protected static AudioSourceDimer2 mBallDropSe;
		protected static AudioSourceDimer2 mDropSeedSe;
		protected static AudioSourceDimer2 mDropSplashSe;
		protected static AudioSourceDimer2 mDropLousLeavesSe;
		protected static AudioSourceDimer2 mDropLousBloomSe;
		protected static AudioSourceDimer2 mDropLousVibrationSe;
		protected static AudioSourceDimer2 mLightRise;

		/// <summary>
		/// Next button of the result window, set by ResultState.Init; ToEndAnimStateCode clicks it
		/// from the gamepad.
		/// </summary>
		protected static Transform mNextBtnTran;

		/// <summary>
		/// Per-state fade value for the shared mask sprite; _Step copies it into mMaskSpt.alpha.
		/// </summary>
		CustomEase.EaseVal mMaskAlphaEv = new CustomEase.EaseVal (0.0f);
		/// <summary>
		/// Full-screen transition sprite found in OnInit; every state writes its alpha from that
		/// state's own ease.
		/// </summary>
		public static UISprite mMaskSpt = null;

		/// <summary>
		/// Time before which another fade-to-black request is ignored.
		/// </summary>
		float pauseTimer;
		/// <summary>
		/// Setting true starts a 0.3 s fade to black unless one was requested in the last 0.6 s: a
		/// call at t=10 sets pauseTimer to 10.6, and a second call at t=10.3 is dropped. Setting
		/// false starts a 0.3 s fade back out. The sprite is activated before fading in, and _Step
		/// deactivates it once alpha returns to 0.
		/// </summary>
		public bool maskVisibility {
			set {
				if (value) {
					if (Time.time < pauseTimer) {
						return;
					}
					pauseTimer = Time.time + 0.6f;
					mMaskSpt.gameObject.SetActive (true);
					mMaskAlphaEv.To (1.0f, 0.3f);
				} else {
					mMaskAlphaEv.To (0.0f, 0.3f);
				}
			}
		}

		/// <summary>
		/// Appends the result's boxes to the pending queue and empties the revealed list. Both
		/// lists are created in InitBaseCls, so Show calls that first; the queue is appended to
		/// rather than replaced, but InitBaseCls has just made it new.
		/// </summary>
		public static void CacheCards (GachaData.Result rslt)
		{
			List<GameData.Reward> boxes = rslt.getBox;
			foreach(GameData.Reward box in boxes) {
				mDrawCache.Add (box);
			}

			mDrawRslt.Clear();
			mCurrentReward = null;
		}
		
		/// <summary>
		/// Plays the current reward's voice file on the voice channel, stopping any voice already
		/// playing; rewards without card data and rewards with no voice file stay silent.
		/// </summary>
		protected static void LetTheVoiceBeHeard ()
		{
			if(mCurrentReward.card == null) {
				return;
			}
			string name = mCurrentReward.voiceFile;
			if (name != null) {
				SoundManager snd = SoundManager.GetInstance ();
				snd.Stop (SoundManager.KEY_VOICE);
				if(name != null) {
					snd.PlayAb (SoundManager.KEY_VOICE, SoundManager.VOL_VOICE, name, false);
				}
			}
		}

		/// <summary>
		/// Creates fresh reveal lists for each showing. The sound effects are created only while
		/// mBallRiseSe is null, that is on the first showing or after UnInitBaseCls, so later
		/// showings reuse them.
		/// </summary>
		public static void InitBaseCls() {
			mDrawRslt = new List<GameData.Reward> ();
			mDrawCache = new List<GameData.Reward> ();

			if (mBallRiseSe == null) {
				mBallRiseSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_light03");
				mDropSeedSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_light02");
				mDropSplashSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_drop_seed01");
				mDropLousLeavesSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_light05");
				mDropLousBloomSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_light06");
				mDropLousVibrationSe = new AudioSourceDimer2 ("Sound/SeMenu/menu_counter02");
				mLightRise = new AudioSourceDimer2 ("Sound/SeMenu/menu_dir_light03");
			}
		}

		/// <summary>
		/// Releases everything the static base holds: clears and drops both reward lists, the
		/// current reward, the tutorial window and the mask sprite, and uninitialises each sound
		/// effect. UnLateInit calls it after every state's own Uninit.
		/// </summary>
		public static void UnInitBaseCls() {
			mMaskSpt = null;
			if(mDrawRslt != null) {
				for(int ii = 0, max = mDrawRslt.Count; ii < max; ++ii) {
					mDrawRslt[ii] = null;
				}
				mDrawRslt = null;
			}
			if(mDrawCache != null) {
				for(int ii = 0, max = mDrawCache.Count; ii < max; ++ii) {
					mDrawCache[ii] = null;
				}
				mDrawCache = null;
			}
			mCurrentReward = null;
			mTutorialWindow = null;

			if(mStandBySe != null) {
				mStandBySe.Uninit();
				mStandBySe = null;
			}
			if(mBallRiseSe != null) {
				mBallRiseSe.Uninit();
				mBallRiseSe = null;
			}
			if(mDropSeedSe != null) {
				mDropSeedSe.Uninit();
				mDropSeedSe = null;
			}
			if(mBallDropSe != null) {
				mBallDropSe.Uninit();
				mBallDropSe = null;
			}
			if(mDropSplashSe != null) {
				mDropSplashSe.Uninit();
				mDropSplashSe = null;
			}
			if(mDropLousLeavesSe != null) {
				mDropLousLeavesSe.Uninit();
				mDropLousLeavesSe = null;
			}
			if(mDropLousBloomSe != null) {
				mDropLousBloomSe.Uninit();
				mDropLousBloomSe = null;
			}
			if(mDropLousVibrationSe != null) {
				mDropLousVibrationSe.Uninit();
				mDropLousVibrationSe = null;
			}
			if(mLightRise != null) {
				mLightRise.Uninit();
				mLightRise = null;
			}
		}

		/// <summary>
		/// Advances the delay and volume fade of every existing sound effect; Update calls it once
		/// per frame after the current state's _Step.
		/// </summary>
		public void AudioStep() {
			if(mStandBySe != null) {
				mStandBySe.Step();
			}
			if(mBallRiseSe != null) {
				mBallRiseSe.Step();
			}
			if(mDropSeedSe != null) {
				mDropSeedSe.Step();
			}
			if(mBallDropSe != null) {
				mBallDropSe.Step();
			}
			if(mDropSplashSe != null) {
				mDropSplashSe.Step();
			}
			if(mDropLousLeavesSe != null) {
				mDropLousLeavesSe.Step();
			}
			if(mDropLousBloomSe != null) {
				mDropLousBloomSe.Step();
			}
			if(mDropLousVibrationSe != null) {
				mDropLousVibrationSe.Step();
			}
			if(mLightRise != null) {
				mLightRise.Step();
			}
		}
		/// <summary>
		/// Stops the sound effects in this list, which fades a playing one out over 0.2 s or
		/// cancels a pending delayed start; ResultState calls it before switching the BGM.
		/// </summary>
		public void AudioCancel() {
			Debug.Log("cancel all audio");
			if(mStandBySe != null) {
				mStandBySe.Stop();
			}
			if(mBallRiseSe != null) {
				mBallRiseSe.Stop();
			}
			if(mBallDropSe != null) {
				mBallDropSe.Stop();
			}
			if(mDropSplashSe != null) {
				mDropSplashSe.Stop();
			}
			if(mDropLousLeavesSe != null) {
				mDropLousLeavesSe.Stop();
			}
			if(mDropLousBloomSe != null) {
				mDropLousBloomSe.Stop();
			}
			if(mDropLousVibrationSe != null) {
				mDropLousVibrationSe.Stop();
			}
			if(mLightRise != null) {
				mLightRise.Stop();
			}
		}
		
		/// <summary>
		/// LateInit calls this once for each state after all states and mGos exist, so states can
		/// look up their scene objects here.
		/// </summary>
		virtual public void Init() {
		}
		/// <summary>
		/// Runs when this state's mask fade reaches full black, so visible objects can be swapped
		/// while the screen is covered.
		/// </summary>
		virtual public void BlackOutCb() {}
		/// <summary>
		/// Per-frame entry called from Update: advances the mask fade, then runs the state's own
		/// Step. When alpha reaches 1 it calls BlackOutCb and immediately starts fading out; when
		/// alpha reaches 0 it hides the mask.
		/// </summary>
		virtual public void _Step() {
			if(mMaskAlphaEv.Step()) {
				float alpha = mMaskAlphaEv.Get();
				mMaskSpt.alpha = alpha;
				if(alpha == 0.0f) {
					mMaskSpt.gameObject.SetActive(false);
				} else if(alpha == 1.0f) {
					BlackOutCb();
					maskVisibility = false;
				}
			}
			Step();
		}
		/// <summary>
		/// Lets Hidden() ask whether the state has finished hiding the screen; only EndAnimState
		/// overrides it.
		/// </summary>
		virtual public bool AnimComplete () {
			return false;
		}
		abstract public void Step();

		public void SkipBtnClicked(GameObject go) {
		}
		
		/// <summary>
		/// With null, hides every tracked object. Otherwise it activates exactly the listed objects
		/// and deactivates all others, comparing each GoIdx against the array, so order and
		/// duplicates in idxes do not matter.
		/// </summary>
		protected void ShowOnly(GoIdx[] idxes = null) {
			if(idxes == null) {
				for(int ii = 0, max = (int)GoIdx.Max; ii < max; ++ii) {
					mGos[ii].SetActive(false);
				}
			} else {
				for(int ii = 0, max = (int)GoIdx.Max; ii < max; ++ii) {
					bool active = false;
					for(int jj = 0, max2 = idxes.Length; jj < max2; ++jj) {
						if(ii == (int)idxes[jj]) {
							active = true;
							break;
						}
					}
					mGos[ii].SetActive(active);
				}
			}
		}

		/// <summary>
		/// Activates the listed objects without touching any others, so it adds to whatever
		/// ShowOnly left visible.
		/// </summary>
		protected void Show(GoIdx[] idxes) {
			for(int ii = 0, max = (int)GoIdx.Max; ii < max; ++ii) {
				for(int jj = 0, max2 = idxes.Length; jj < max2; ++jj) {
					if(ii == (int)idxes[jj]) {
						mGos[ii].SetActive(true);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Gamepad path to the skip: sends OnClick to the skip button so the same handler as a
		/// pointer click, ToResultState bound in StandByState.Init, runs.
		/// </summary>
		protected static void ToResultStateCode() {
			mGos[(int)GachaResult.GoIdx.SkipButton].SendMessage("OnClick");
		}
		/// <summary>
		/// Skip handler: moves every unrevealed reward into the revealed list in queue order, then
		/// switches to the result window, so skipping still lists all rewards.
		/// </summary>
		protected static void ToResultState(GameObject go) {
			for(int ii = 0, max = mDrawCache.Count; ii < max; ++ii) {
				mDrawRslt.Add(mDrawCache[ii]);
			}
			mDrawCache.Clear();
			SwitchState(StateMachineName.ResultState);
		}

		/// <summary>
		/// Gamepad path to the next button; the button is clicked only while it is active in the
		/// hierarchy, so input before the result window appears does nothing.
		/// </summary>
		protected static void ToEndAnimStateCode() {
			if(mNextBtnTran.gameObject.activeInHierarchy) {
				mNextBtnTran.SendMessage("OnClick");
			}
		}
		/// <summary>
		/// Next-button handler: asks UserStatus to run its present notification first, and only
		/// that callback switches to EndAnimState.
		/// </summary>
		protected static void ToEndAnimState(GameObject go) {
			UserStatus userState = Singleton<UserStatus>.GetInstance();
			userState.PresentNotify(PresentNotifyCb);
		}
		static void PresentNotifyCb() {
			SwitchState(StateMachineName.EndAnimState);
		}

		/// <summary>
		/// Ends the current state and starts the new one. Switching to the state already running
		/// does nothing unless force is set, which CardDrawingState uses to restart itself for the
		/// next card. mStateMachine must already be set, since End is called on it.
		/// </summary>
		protected static void SwitchState(StateMachineName newState, bool force = false) {
			if(force || mStateMachine != mStateMachines[(int)newState]) {
				mStateMachine.End();
				mStateMachine = mStateMachines[(int)newState];
				mStateMachine.Start();
			}
		}
		
		/// <summary>
		/// Clears the shared next-button reference; overrides call this base version first.
		/// </summary>
		virtual public void Uninit() {
			mNextBtnTran = null;
		}
		
		abstract public void Start();
		abstract public void End();
	};

	/// <summary>
	/// Tutorial entry state: opens tutorial page 10, fades to black, shows only the backgrounds,
	/// then moves to SeedGrowingState once the mask is clear and the tutorial is closed.
	/// </summary>
	class StandByState : StateMachine {
		override public void Init () {
			// The skip button is bound here for the whole sequence; every state that shows the
			// button relies on this binding.
			EventListener.Get(mGos[(int)GoIdx.SkipButton]).mOnClick = ToResultState;
		}

		override public void Start () {
			if(mTutorialWindow != null) {
				mTutorialWindow.Open(10);
			}
			maskVisibility = true;
		}
		override public void BlackOutCb() {
			ShowOnly (new GoIdx[]{GoIdx.Start_CMN_BG, GoIdx.Start_CMN_2DBG});
		}
		override public void Step() {
			// Both conditions must hold, so a tutorial still open after the fade-out keeps this
			// state waiting.
			if(mMaskSpt.alpha == 0.0f && !(mTutorialWindow != null && mTutorialWindow.isOpen)) {
				SwitchState(StateMachineName.SeedGrowingState);
			}
		}
		override public void End() {

		}
	};

	readonly float SKIP_SHIFT = 300;

	/// <summary>
	/// Plays the ball animation for mAuraGrade, then moves to SeedGrowingState when it ends, or to
	/// CardDrawingState at once on any input.
	/// </summary>
	class SeedDroppingState : StateMachine {
		float[] mAnimsLen;
		float mTimeTillNextState;

		/// <summary>
		/// Caches each grade's animation length once; grade L plays two objects together, so its
		/// length is the longer of the two.
		/// </summary>
		override public void Init () {
			mAnimsLen = new float[3];
			mAnimsLen[0] = mGos[(int)GoIdx.BallGrade01].AnimLength();
			mAnimsLen[1] = mGos[(int)GoIdx.BallGrade02].AnimLength();
			mAnimsLen[2] = Math.Max(mGos[(int)GoIdx.BallGrade03].AnimLength(), mGos[(int)GoIdx.BallGrade03b].AnimLength());
		}

		override public void Start () {
			ShowOnly (new GoIdx[]{GoIdx.Start_CMN_BG, GoIdx.Start_CMN_2DBG, GoIdx.Act_Start2D, GoIdx.BlackOut, GoIdx.SkipButton});
			// Only S, M and L set a deadline. Any other grade shows no ball and leaves
			// mTimeTillNextState at its earlier value, which is already in the past, so Step
			// leaves on its first frame.
			switch(mAuraGrade) {
				case GachaData.GachaRsltGrade.S: {
					Show (new GoIdx[]{GoIdx.BallGrade01});
					mTimeTillNextState = Time.time + mAnimsLen[0];
					break;
				}
				case GachaData.GachaRsltGrade.M: {
					Show (new GoIdx[]{GoIdx.BallGrade02});
					mTimeTillNextState = Time.time + mAnimsLen[1];
					break;
				}
				case GachaData.GachaRsltGrade.L: {
					Show (new GoIdx[]{GoIdx.BallGrade03, GoIdx.BallGrade03b});
					mTimeTillNextState = Time.time + mAnimsLen[2];
					break;
				}
			}
		
			// Ball rise sound starts after 0.05 s, fading from 0.8 to 0.4 of the SE volume over 2
			// s.
			mBallRiseSe.Play (0.05f, 0.8f, 0.4f, 2.0f);
		}
		override public void Step() {
			if (GamepadInput.hasAnyInputDown || Input.GetMouseButtonUp(0)) {
				SwitchState (StateMachineName.CardDrawingState);
			}
			if(mTimeTillNextState < Time.time) {
				SwitchState (StateMachineName.SeedGrowingState);
			}
		}
		override public void End() {
		}
	};
	
	/// <summary>
	/// Main flower animation: after the fade to black it shows the flower for mFlowerType, sets up
	/// the drop, splash and tama reactions and schedules their sounds. It moves to CardDrawingState
	/// when the animation ends or on any input.
	/// </summary>
	class SeedGrowingState : StateMachine {
		float mAnimLen;
		/// <summary>
		/// Time at which the tama voice plays; float.MaxValue means none is scheduled.
		/// </summary>
		float mTamaSeTimer = float.MaxValue;
		string mHanaVoie;
		override public void Init () {
		}

		override public void Start () {
			// mAnimLen stays 0 until BlackOutCb sets it, so Step cannot time out while the mask is
			// still fading in.
			mAnimLen = 0.0f;
			maskVisibility = true;
			mTamaSeTimer = float.MaxValue;
			mHanaVoie = null;
		}
		override public void BlackOutCb() {
			ShowOnly (new GoIdx[]{GoIdx.FlowerAct, GoIdx.GachaTamaAnim, GoIdx.BlackOut, GoIdx.SkipButton});

			// From here the gamepad select button triggers the skip through ToResultStateCode;
			// ResultState.Start removes this entry again.
			KeyboardGamepad.push(new KeyboardGamepad.Event(){mSelectBtnCb = ToResultStateCode});
			GameObject target = null;
			// Rarity to flower object: SR uses the HR object, SSR the SR object, UR the UR object
			// and R the R object, while N, HN and any other value share the N_HN object. HN also
			// forces a drop to be shown whatever mDropType was.
			switch (mFlowerType) {
				case CardData.RARITY.SR: {
					target = mGos[(int)GoIdx.FlowerActHR];
					break;
				}
				case CardData.RARITY.N: {
					target = mGos[(int)GoIdx.FlowerActNHn];
					break;
				}
				case CardData.RARITY.HN: {
					target = mGos[(int)GoIdx.FlowerActNHn];
					mDropType = GachaData.Result.DropType.HAS_DROP;
					break;
				}
				case CardData.RARITY.R: {
					target = mGos[(int)GoIdx.FlowerActR];
					break;
				}
				case CardData.RARITY.SSR: {
					target = mGos[(int)GoIdx.FlowerActSR];
					break;
				}
				case CardData.RARITY.UR: {
					target = mGos[(int)GoIdx.FlowerActUR];
					break;
				}
				default: {
					target = mGos[(int)GoIdx.FlowerActNHn];
					break;
				}
			}


			// EFFECT_DROP shows the drop with its success effect, HAS_DROP shows it without, and
			// NO_DROP hides the drop animation on the chosen flower and on every flower object.
			// The seed and splash sounds start 0.2 s and 2.5 s in.
			switch (mDropType) {
				case GachaData.Result.DropType.EFFECT_DROP: {
					target.BrutalFind("GachaDropAnim").SetActive(true);
					target.BrutalFind("GachaDropAnim/TransAnim/Success_Eff").SetActive(true);

					mDropSeedSe.Play (0.2f, 0.2f, 1.0f, 1.0f);
					mDropSplashSe.Play (2.5f, 0.0f, 2.0f, 0.2f);
					break;
				}
				case GachaData.Result.DropType.HAS_DROP: {
					target.BrutalFind("GachaDropAnim/TransAnim/Success_Eff").SetActive(false);

					target.BrutalFind("GachaDropAnim").SetActive(true);
					mDropSplashSe.Play (2.5f, 0.0f, 2.0f, 0.2f);
					mDropSeedSe.Play (0.2f, 0.2f, 1.0f, 1.0f);
					break;
				}
				case GachaData.Result.DropType.NO_DROP: {
					if(target != null) {
						target.BrutalFind("GachaDropAnim").SetActive(false);
					}
					mGos[(int)GoIdx.FlowerActHR].BrutalFind("GachaDropAnim").SetActive(false);
					mGos[(int)GoIdx.FlowerActNHn].BrutalFind("GachaDropAnim").SetActive(false);
					mGos[(int)GoIdx.FlowerActNHn].BrutalFind("GachaDropAnim").SetActive(false);
					mGos[(int)GoIdx.FlowerActR].BrutalFind("GachaDropAnim").SetActive(false);
					mGos[(int)GoIdx.FlowerActSR].BrutalFind("GachaDropAnim").SetActive(false);
					mGos[(int)GoIdx.FlowerActUR].BrutalFind("GachaDropAnim").SetActive(false);
					break;
				}
			}

			// Sound delays count from the black-out: leaves at 3.0 s and vibration at 4.2 s for
			// both lengths, while light rise and bloom come later in the long animation (8.5 s and
			// 7.7 s) than in the short one (5.8 s and 5.0 s).
			mDropLousLeavesSe.Play (3.0f, 0.0f, 2.0f, 0.2f);
			mDropLousVibrationSe.Play (4.2f, 0.2f, 1.0f, 1.0f);

			// Exactly one of the Long and Short branches is active, and the splash effect is set
			// inside that branch only.
			target.BrutalFind("Long").SetActive(mUseLongAnim);
			target.BrutalFind("Short").SetActive(!mUseLongAnim);

			if(mUseLongAnim) {
				target.BrutalFind("Long/eff_splashout").SetActive(mHasSplash);
				mLightRise.Play(8.5f, 0.6f, 2.0f, 0.2f);
				mDropLousBloomSe.Play (7.7f, 0.0f, 2.0f, 0.2f);
			} else {
				target.BrutalFind("Short/eff_splashout").SetActive(mHasSplash);
				mLightRise.Play(5.8f, 0.6f, 2.0f, 0.2f);
				mDropLousBloomSe.Play (5.0f, 0.0f, 2.0f, 0.2f);
			}

			target.SetActive(true);
			ArpgExtensions.CleatAllParticles(target.transform);

			// The deadline is the total animation and particle length minus 0.6 s; a 10 s flower
			// started at t=100 hands over at t=109.4.
			mAnimLen = Time.time + ArpgExtensions.GetAllAnimNParticleLength(target.transform) - 0.6f;

			// Midway plays the failure animation with a voice at 5.0 s, and Appear plays the
			// success animation and effect with a voice at 5.5 s; any other state plays neither.
			switch(mTamaState) {
				case GachaData.Result.TamaState.Midway: {
					mTamaSeTimer = Time.time + 5.0f;
					mHanaVoie = "voice_tamahana_surprise_02";
					Show (new GoIdx[]{GoIdx.GachaTamaAnimFail});
					break;
				}
				case GachaData.Result.TamaState.Appear: {
					mTamaSeTimer = Time.time + 5.5f;
					mHanaVoie = "voice_tamahana_surprise_03";
					Show (new GoIdx[]{GoIdx.GachaTamaAnimSuccess, GoIdx.GachaTamaAnimEffect});
					break;
				}
				default: {
					mTamaSeTimer = float.MaxValue;
					mHanaVoie = null;
					break;
				}
			}
		}
		override public void Step() {
			// The voice fires once, because the timer is reset to float.MaxValue and the name
			// cleared. It plays on its own channel key after stopping the standard voice key.
			if(mTamaSeTimer < Time.time) {
				mTamaSeTimer = float.MaxValue;
				if(mHanaVoie != null) {
					SoundManager snd = SoundManager.GetInstance ();
					snd.Stop (SoundManager.KEY_VOICE);
					snd.PlayAb ("hanaVoice", SoundManager.VOL_VOICE, mHanaVoie, false);
					mHanaVoie = null;
				}
			}
			if (GamepadInput.hasAnyInputDown || Input.GetMouseButtonUp(0)) {
				SwitchState (StateMachineName.CardDrawingState);
			}
			// The 0 < mAnimLen guard keeps the timeout off until BlackOutCb has run.
			if(0.0f < mAnimLen && mAnimLen < Time.time) {
				SwitchState (StateMachineName.CardDrawingState);
			}
		}
		override public void End() {}
	};
	
	/// <summary>
	/// Reveals one reward per pass. Each Start fades to black, BlackOutCb takes the next reward
	/// from the queue and lays out its card, and DetechSkip restarts this same state through a
	/// forced SwitchState until the queue is empty, then goes to ResultState. New weapons with
	/// model data get an extra reveal that loads a 3D model, shrinks the card away and shows the
	/// weapon.
	/// </summary>
	class CardDrawingState : StateMachine {
		/// <summary>
		/// The layout is chosen once per draw session; Deciding means it is not chosen yet.
		/// </summary>
		enum DrawType {
			Deciding,
			Single,
			Multiple,
		}
		DrawType mDrawType;
		/// <summary>
		/// Card textures for the multi and single layouts with their pending load callbacks; a new
		/// reward stops the previous callback before starting its own.
		/// </summary>
		UITexture mMultiCard;
		TextureAssetCallBack mMultiCardCb;
		UITexture mSingleCard;
		TextureAssetCallBack mSingleCardCb;
		/// <summary>
		/// The multi card's texture at Init, put back before each new icon loads so the previous
		/// reward's picture is not left showing meanwhile.
		/// </summary>
		Texture mBlankLTex;
		UILabel mChatTextLbl;
		/// <summary>
		/// StdIds already revealed. The list is kept for the life of this state object, so only the
		/// first reward with a given stdId is shown as new.
		/// </summary>
		List<int> mUsedStdIds = new List<int>();

		/// <summary>
		/// Weapon model loads in progress; DetechSkip stops them and Step drops them on timeout.
		/// </summary>
		FittingRoom.WeaponParts mModel1;
		FittingRoom.WeaponParts mModel2;

		override public void Init () {
			mDrawType = DrawType.Deciding;
			mMultiCard = mGos[(int)GoIdx.BaseCard_multi].BrutalFind("BaseCard10").GetComponent<UITexture>();
			mBlankLTex = mMultiCard.mainTexture;
			
			mSingleCard = mGos[(int)GoIdx.BaseCard_single].BrutalFind("BaseCard01").GetComponent<UITexture>();
			mChatTextLbl = mGos[(int)GoIdx.CharaWords].GetComponent<UILabel>();

			// The card shrink ease starts at 1, full size.
			mCardShrinkEv = new CustomEase.EaseVal (1.0f);
		}

		/// <summary>
		/// Releases the widget and texture references after the base clears the next button.
		/// </summary>
		override public void Uninit() {
			base.Uninit();
			mMultiCard = null;
			mSingleCard = null;
			mBlankLTex = null;
			mSingleCardCb = null;
			mMultiCardCb = null;
		}

		/// <summary>
		/// Stops the flower sounds still queued or fading from SeedGrowingState.
		/// </summary>
		override public void Start () {
			if(mDropSeedSe != null) {
				mDropSeedSe.Stop();
			}
			if(mDropSplashSe != null) {
				mDropSplashSe.Stop();
			}
			if(mDropLousLeavesSe != null) {
				mDropLousLeavesSe.Stop();
			}
			if(mDropLousBloomSe != null) {
				mDropLousBloomSe.Stop();
			}
			if(mDropLousVibrationSe != null) {
				mDropLousVibrationSe.Stop();
			}
			if(mLightRise != null) {
				mLightRise.Stop();
			}

			// More than one pending reward picks the multi layout. The choice holds until End sees
			// an empty queue, so every card of a 10-draw uses the multi layout.
			if(mDrawType == DrawType.Deciding) {
				if(mDrawCache.Count > 1) {
					mDrawType = DrawType.Multiple;
				} else {
					mDrawType = DrawType.Single;
				}
			}
			// Both weapon timers are cleared so nothing scheduled for the previous card fires
			// during the fade.
			maskVisibility = true;
			mWeaponNewDelay = float.MaxValue;
			mWeaponVoiceDelay = float.MaxValue;
		}

		/// <summary>
		/// Plays the upgrade sound and shows only the card effect group and skip button, plus the
		/// effect object for the reward's rarity, using the same SR to HR and SSR to SR mapping as
		/// the flowers with N_HN as the fallback. It hides every other object, so callers call Show
		/// afterwards to bring the card back.
		/// </summary>
		void ShowParticles() {
			SoundManager snd = SoundManager.GetInstance();
			snd.SimplePlaySE ("Sound/SeMenu/menu_facility_upgrade01", 0.0f);
			ShowOnly (new GoIdx[]{GoIdx.CardEff, GoIdx.SkipButton});
		
			GameObject target = null;
			switch(mCurrentReward.rarity) {
				case CardData.RARITY.SR: {
					target = mGos[(int)GoIdx.CardEffHR];
					break;
				}
				case CardData.RARITY.R: {
					target = mGos[(int)GoIdx.CardEffR];
					break;
				}
				case CardData.RARITY.SSR: {
					target = mGos[(int)GoIdx.CardEffSR];
					break;
				}
				case CardData.RARITY.UR: {
					target = mGos[(int)GoIdx.CardEffUR];
					break;
				}
				default: {
					target = mGos[(int)GoIdx.CardEffNHn];
					break;
				}
			}
			target.BrutalFind("Long").SetActive(mUseLongAnim);
			target.BrutalFind("Short").SetActive(!mUseLongAnim);
			target.SetActive(true);
			ArpgExtensions.CleatAllParticles(target.transform);
		}

		/// <summary>
		/// Runs at full black for each card: moves the head of the queue to the revealed list,
		/// decides whether a weapon reveal applies and lays out the card. It then either shows the
		/// card now or defers showing until the weapon model loads.
		/// </summary>
		override public void BlackOutCb() {
			mCharTextDelay = float.MaxValue;
			mCurrentReward = mDrawCache[0];

			// 武器だけ、icon送りしてから消滅させる
			// 消滅までの時間はアニメの再生
			// 消滅した後にもう一度新規表示

			bool isNew = mCurrentReward.isNew;
			if(isNew) {
				if(mUsedStdIds.Contains(mCurrentReward.stdId)) {
					isNew = false;
				} else {
					mUsedStdIds.Add(mCurrentReward.stdId);
				}
			}

			// Type 0 is a card; anything else is treated as an item, with rarity N when it has no
			// item data.
			bool isCard = mCurrentReward.type == 0;
			string chatText;
			CardData.RARITY rarity;
			if(isCard) {
				CardData cCrd = mCurrentReward.card[0];
				chatText = cCrd.getText;
				rarity = cCrd.rarity;
			} else {
				ItemData item = mCurrentReward.item;
				chatText = null;
				rarity = (item!=null?item.rarity:CardData.RARITY.N);
			}

			// The reward leaves the queue here, so DetechSkip sees the remaining count after this
			// card.
			mDrawCache.RemoveAt(0);

			mDrawRslt.Add(mCurrentReward);

			ShowOnly (new GoIdx[]{GoIdx.SkipButton});


			List<GoIdx> tmpGoIdx = new List<GoIdx>();
			// A weapon reveal needs a weapon card that is new and not an equip add-on. isWeapon is
			// taken before the add-on check, so add-on weapons still get the short voice delay
			// below.
			bool doWeaponNew;
			bool isWeapon = false;
				StdId.StdIdTypeDef weaponType;
			if(isCard) {
				CardData crd = mCurrentReward.card[0];
				doWeaponNew = (crd.type == CardData.TYPE.WEAPON);
				isWeapon = doWeaponNew;
				weaponType = (doWeaponNew ? StdId.TellRange (crd.stdId).type : StdId.StdIdTypeDef.Unknown);
				if(StdId.IsEquipAddon(crd.stdId)) {
					doWeaponNew = false;
					weaponType = StdId.StdIdTypeDef.Unknown;
				}
			} else {
				doWeaponNew = false;
				weaponType = StdId.StdIdTypeDef.Unknown;
			}
			if(doWeaponNew && !isNew) {
				doWeaponNew = false;
			}
			// Model names must be present for the weapon type: a sword needs model1 and tex1, a
			// hammer model2 and tex2, and a staff all four. Missing names fall back to the plain
			// card reveal.
			if(doWeaponNew) {
				if(weaponType == StdId.StdIdTypeDef.Sword && (mCurrentReward.model1 == null || mCurrentReward.tex1 == null)) {
					doWeaponNew = false;
				} else if(weaponType == StdId.StdIdTypeDef.Hammer && (mCurrentReward.model2 == null || mCurrentReward.tex2 == null)) {
					doWeaponNew = false;
				} else if(weaponType == StdId.StdIdTypeDef.Staff && (mCurrentReward.model1 == null || mCurrentReward.tex1 == null || mCurrentReward.model2 == null || mCurrentReward.tex2 == null)) {
					doWeaponNew = false;
				}
			}

			// The single and multi layouts differ only in which objects are used and in the stamp
			// delay, 1.5 s versus 1.0 s. Only R, SR, SSR and UR get a rarity banner and stamp
			// sound.
			if(mDrawType == DrawType.Single) {
				if(mSingleCardCb != null) {
					mSingleCardCb.stop = true;
				}
				mSingleCard.mainTexture = mBlankLTex;
				mSingleCardCb = new TextureAssetCallBack(ref mSingleCard, string.Empty, mCurrentReward.fileIconL);
				mSingleCard.alpha = 1.0f;
				tmpGoIdx.Add(GoIdx.BaseCard_single);

				if(mCurrentReward.rarity == CardData.RARITY.R) {
					tmpGoIdx.Add(GoIdx.BaseCard_singleR);
					mRaritySeTimer = Time.time + 1.5f;
				} else if(mCurrentReward.rarity == CardData.RARITY.SR) {
					tmpGoIdx.Add(GoIdx.BaseCard_singleSR);
					mRaritySeTimer = Time.time + 1.5f;
				} else if(mCurrentReward.rarity == CardData.RARITY.SSR) {
					tmpGoIdx.Add(GoIdx.BaseCard_singleSSR);
					mRaritySeTimer = Time.time + 1.5f;
				} else if(mCurrentReward.rarity == CardData.RARITY.UR) {
					tmpGoIdx.Add(GoIdx.BaseCard_singleUR);
					mRaritySeTimer = Time.time + 1.5f;
				} else {
					mRaritySeTimer = float.MaxValue;
				}

				// Without a weapon reveal, the character words appear once the banner group's
				// animation has played, and the NEW badge joins the card. With a reveal, the
				// weapon path or the timeout handles both later.
				if(!doWeaponNew) {
					mChatTextLbl.text = chatText;
					mCharTextDelay = Time.time + mGos[(int)GoIdx.BaseCard_singleR].transform.parent.gameObject.AnimLength();
					if(isNew) {
						tmpGoIdx.Add(GoIdx.BaseCard_singleNew);
					}
				}
			} else {
				if(mMultiCardCb != null) {
					mMultiCardCb.stop = true;
				}
				mMultiCard.mainTexture = mBlankLTex;
				mMultiCardCb = new TextureAssetCallBack(ref mMultiCard, string.Empty, mCurrentReward.fileIconL);
				mMultiCard.alpha = 1.0f;
				tmpGoIdx.Add(GoIdx.BaseCard_multi);

				if(mCurrentReward.rarity == CardData.RARITY.R) {
					tmpGoIdx.Add(GoIdx.BaseCard_multiR);
					mRaritySeTimer = Time.time + 1.0f;
				} else if(mCurrentReward.rarity == CardData.RARITY.SR) {
					tmpGoIdx.Add(GoIdx.BaseCard_multiSR);
					mRaritySeTimer = Time.time + 1.0f;
				} else if(mCurrentReward.rarity == CardData.RARITY.SSR) {
					tmpGoIdx.Add(GoIdx.BaseCard_multiSSR);
					mRaritySeTimer = Time.time + 1.0f;
				} else if(mCurrentReward.rarity == CardData.RARITY.UR) {
					tmpGoIdx.Add(GoIdx.BaseCard_multiUR);
					mRaritySeTimer = Time.time + 1.0f;
				} else {
					mRaritySeTimer = float.MaxValue;
				}

				if(!doWeaponNew) {
					mChatTextLbl.text = chatText;
					mCharTextDelay = Time.time + mGos[(int)GoIdx.BaseCard_multiR].transform.parent.gameObject.AnimLength();
					if(isNew) {
						tmpGoIdx.Add(GoIdx.BaseCard_multiNew);
					}
				}
			}

			((UnityEngine.Behaviour)mGos[(int)GoIdx.BaseCard_single].animation).enabled = true;
			((UnityEngine.Behaviour)mGos[(int)GoIdx.BaseCard_multi].animation).enabled = true;

			// Debug log of the reward with its reveal index and whether a weapon reveal was
			// chosen.
			TellBox(mCurrentReward, "draw["+mDrawRslt.Count+"]; doWeaponNew(" + (doWeaponNew ? "<color=red>t</color>" : "f") + ")\n", string.Empty, true);

			// Weapon reveal setup: the shrink ease runs over the CardL clip length, the character
			// icon and words are loaded into the weapon panel, and the 3D model loads start at a
			// hidden position.
			if(doWeaponNew) {
				GameObject weaponNewGo = mGos[(int)GoIdx.WeaponNew];
				ArpgExtensions.CleatAllParticles(weaponNewGo.transform);

				Transform cardLTrans = weaponNewGo.transform.BrutalFind("CardL");
				Animation cardLTransAnim = 	cardLTrans.animation;
				mCardShrinkWgt = (mDrawType == DrawType.Single ? mSingleCard : mMultiCard);
				mCardShrinkEv.FromTo(1.0f, 0.0f, cardLTransAnim[cardLTransAnim.clip.name].length);
				cardLTrans.gameObject.SetActive(false);

				Transform cardCTran = weaponNewGo.transform.BrutalFind("Chara/CardC");
				UITexture cardCTex = cardCTran.GetComponent<UITexture>();

				cardCTran.BrutalFind("CharaEff").gameObject.SetActive(rarity != CardData.RARITY.R);
			
				new TextureAssetCallBack(ref cardCTex, string.Empty, mCurrentReward.fileIconC);

				UILabel cardCWordLbl = weaponNewGo.transform.BrutalFind("CharaWords").GetComponent<UILabel>();
				cardCWordLbl.text = chatText;

				// This relies on rarity enum order: SR and every value after it gets the extra
				// effect.
				if(rarity >= CardData.RARITY.SR) {
					tmpGoIdx.Add(GoIdx.WeaponNewSrSsrEff);
				}

				// Models are first placed 3000 units below the view; ResetModelPos brings them
				// back to the origin once loaded.
				Vector3 hidePos = new Vector3(0.0f, -3000.0f, 0.0f);
				if(weaponType == StdId.StdIdTypeDef.Sword) {
					tmpGoIdx.Add(GoIdx.WeaponNewSword);

					Transform swordBase = mGos[(int)GoIdx.WeaponNewSword].transform;
					CleanWeaponModel(swordBase);
					mModel1 = new FittingRoom.WeaponParts ();
					mModel1.parent = swordBase.parent.gameObject;
					mModel1.goName = swordBase.name;
					mModel1.modelName = mCurrentReward.model1;
					mModel1.texName = mCurrentReward.tex1;
					mModel1.end_func = SwordLoaded;
					mModel1.run(hidePos);
					mModel2 = null;
					// mLoadedCnt is how many load callbacks must arrive: one for a sword or
					// hammer, and two for a staff, which loads the staff and the book separately.
					mLoadedCnt = 1;
				} else if(weaponType == StdId.StdIdTypeDef.Hammer) {
					tmpGoIdx.Add(GoIdx.WeaponNewHammer);

					Transform hammerBase = mGos[(int)GoIdx.WeaponNewHammer].transform;
					CleanWeaponModel(hammerBase);
					mModel1 = null;
					mModel2 = new FittingRoom.WeaponParts ();
					mModel2.parent = hammerBase.parent.gameObject;
					mModel2.goName = hammerBase.name;
					mModel2.modelName = mCurrentReward.model2;
					mModel2.texName = mCurrentReward.tex2;
					mModel2.end_func = HammerLoaded;
					mModel2.run(hidePos);
					mLoadedCnt = 1;
				} else if(weaponType == StdId.StdIdTypeDef.Staff) {
					tmpGoIdx.Add(GoIdx.WeaponNewStaff);

					Transform staffBase = mGos[(int)GoIdx.WeaponNewStaff].transform;
					CleanWeaponModel(staffBase.BrutalFind("staff"));
					CleanWeaponModel(staffBase.BrutalFind("book"));
					mModel1 = new FittingRoom.WeaponParts ();
					mModel1.parent = mGos[(int)GoIdx.WeaponNewStaff];
					mModel1.goName = "staff";
					mModel1.modelName = mCurrentReward.model1;
					mModel1.texName = mCurrentReward.tex1;
					mModel1.end_func = StaffLoaded;
					mModel1.run(hidePos);

					mModel2 = new FittingRoom.WeaponParts ();
					mModel2.parent = mGos[(int)GoIdx.WeaponNewStaff];
					mModel2.goName = "book";
					mModel2.modelName = mCurrentReward.model2;
					mModel2.texName = mCurrentReward.tex2;
					mModel2.end_func = StaffLoaded;
					mModel2.run(hidePos);
					mLoadedCnt = 2;
				}

				// Stored here as a duration, the animation length plus 0.5 s, which the load
				// callback turns into an absolute time. For example, 2.0 s of animation gives 2.5,
				// and a load finishing at t=50 sets the reveal for t=52.5.
				if(mDrawType == DrawType.Single) {
					mWeaponNewDelay = mGos[(int)GoIdx.BaseCard_singleR].transform.parent.gameObject.AnimLength() + 0.5f;
				} else {
					mWeaponNewDelay = mGos[(int)GoIdx.BaseCard_multiR].transform.parent.gameObject.AnimLength() + 0.5f;
				}

				// Loads get 6 s. Skipping is blocked until they finish or time out, and a non-null
				// tmpGoIdx marks the load as in progress.
				mModelLoadingTimeout = Time.time + 6.0f;
				mPreventSkipTime = float.MaxValue;
				this.tmpGoIdx = tmpGoIdx;
			} else {
				// Without a reveal, weapons still get their voice after 0.3 s. Skip opens after
				// 1.5 s for new rewards or 1.0 s otherwise. ShowParticles must run before Show
				// because it hides everything else.
				if(isWeapon) {
					mWeaponVoiceDelay = Time.time + 0.3f;
					mWeaponNewDelay = float.MaxValue;
				}
				mPreventSkipTime = Time.time + (isNew ? 1.5f : 1.0f);
				ShowParticles();
				Show (tmpGoIdx.ToArray());
			}
		}

		/// <summary>
		/// Destroys every child whose name does not contain Eff, leaving the effect children. Unity
		/// defers Destroy, so the cached child count stays valid during the loop.
		/// </summary>
		void CleanWeaponModel(Transform root) {
			for(int ii = 0, max = root.childCount; ii < max; ++ii) {
				Transform child = root.GetChild(ii);
				if(child.name.IndexOf("Eff") == -1) {
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
		}
		/// <summary>
		/// Moves every non-effect child to its parent's origin, pulling loaded models back from the
		/// hidden position.
		/// </summary>
		void ResetModelPos(Transform root) {
			for(int ii = 0, max = root.childCount; ii < max; ++ii) {
				Transform child = root.GetChild(ii);
				if(child.name.IndexOf("Eff") == -1) {
					root.GetChild(ii).localPosition = Vector3.zero;
				}
			}
		}

		/// <summary>
		/// Sword load done. Only when it is the last pending load, the load is still current and it
		/// has not timed out, it moves the model onto the sword object's layer, places it and shows
		/// the card with effects. It also allows skip after 4 s and starts the reveal countdown.
		/// </summary>
		int mLoadedCnt;
		void SwordLoaded() {
			--mLoadedCnt;
			if(mLoadedCnt == 0 && isModelTexLoading && isModelTexLoadingTimedout == false) {
				ArpgExtensions.ChangeLayersRecursively(mGos[(int)GoIdx.WeaponNewSword], mGos[(int)GoIdx.WeaponNewSword].layer);
				ResetModelPos(mGos[(int)GoIdx.WeaponNewSword].transform);
				
				ShowParticles();
				Show (tmpGoIdx.ToArray());
				
				mPreventSkipTime = Time.time + 4.0f;
				mWeaponNewDelay = Time.time + mWeaponNewDelay;
				
				tmpGoIdx = null;
			}
		}
		
		/// <summary>
		/// Same as SwordLoaded, for the hammer object.
		/// </summary>
		void HammerLoaded() {
			--mLoadedCnt;
			if(mLoadedCnt == 0 && isModelTexLoading && isModelTexLoadingTimedout == false) {
				ArpgExtensions.ChangeLayersRecursively(mGos[(int)GoIdx.WeaponNewHammer], mGos[(int)GoIdx.WeaponNewHammer].layer);
				ResetModelPos(mGos[(int)GoIdx.WeaponNewHammer].transform);

				ShowParticles();
				Show (tmpGoIdx.ToArray());
			
				mPreventSkipTime = Time.time + 4.0f;
				mWeaponNewDelay = Time.time + mWeaponNewDelay;
				
				tmpGoIdx = null;
			}
		}
		
		/// <summary>
		/// Shared by the staff and book loads; only the second callback, which brings mLoadedCnt to
		/// 0, finishes the reveal.
		/// </summary>
		void StaffLoaded() {
			--mLoadedCnt;
			if(mLoadedCnt == 0 && isModelTexLoading && isModelTexLoadingTimedout == false) {
				ArpgExtensions.ChangeLayersRecursively(mGos[(int)GoIdx.WeaponNewStaff], mGos[(int)GoIdx.WeaponNewStaff].layer);
				ResetModelPos(mGos[(int)GoIdx.WeaponNewStaff].transform.BrutalFind("staff"));
				ResetModelPos(mGos[(int)GoIdx.WeaponNewStaff].transform.BrutalFind("book"));
				
				ShowParticles();
				Show (tmpGoIdx.ToArray());
			
				mPreventSkipTime = Time.time + 4.0f;
				mWeaponNewDelay = Time.time + mWeaponNewDelay;
				
				tmpGoIdx = null;
			}
		}
		
		/// <summary>
		/// Objects to show once the model loads; non-null means a load is pending.
		/// </summary>
		List<GoIdx> tmpGoIdx;
		float mModelLoadingTimeout;
		float mPreventSkipTime;
		public bool isModelTexLoading {
			get {
				return tmpGoIdx != null;
			}
		}
		/// <summary>
		/// mModelLoadingTimeout starts at 0, so this is true until a load sets it; it is only read
		/// while a load is pending.
		/// </summary>
		bool isModelTexLoadingTimedout {
			get {
				return mModelLoadingTimeout < Time.time;
			}
		}
		/// <summary>
		/// While a load is pending, only timeout and skip are handled. On timeout the card is shown
		/// as a plain new reward with its NEW badge and voice, and the weapon reveal is cancelled.
		/// </summary>
		override public void Step() {
			if(isModelTexLoading) {
				if(isModelTexLoadingTimedout) {
					if(mModel1 != null) {
						Dorbetor.Log.e ("<color=red>unable to load model1;</color>\nmodelName(" + mModel1.modelName + "), modelTex(" + mModel1.texName + ")");
						mModel1 = null;
					}
					if(mModel2 != null) {
						Dorbetor.Log.e ("<color=red>unable to load model2;</color>\nmodelName(" + mModel2.modelName + "), modelTex(" + mModel2.texName + ")");
						mModel2 = null;
					}
					mWeaponVoiceDelay = Time.time + 0.3f;
					mPreventSkipTime = Time.time + 1.5f;
					ShowParticles();
					mWeaponNewDelay = float.MaxValue;
					if(mDrawType == DrawType.Single) {
						mCharTextDelay = Time.time + mGos[(int)GoIdx.BaseCard_singleR].transform.parent.gameObject.AnimLength();
						tmpGoIdx.Add(GoIdx.BaseCard_singleNew);
					} else {
						mCharTextDelay = Time.time + mGos[(int)GoIdx.BaseCard_multiR].transform.parent.gameObject.AnimLength();
						tmpGoIdx.Add(GoIdx.BaseCard_multiNew);
					}
					Show (tmpGoIdx.ToArray());
					tmpGoIdx = null;

				}
				DetechSkip();
				return;
			}
			// Each timer fires once and then resets to float.MaxValue.
			if(mRaritySeTimer < Time.time) {
				mRaritySeTimer = float.MaxValue;
				SoundManager snd = SoundManager.GetInstance();
				snd.SimplePlaySE("Sound/SeSystem/sys_stamp01", 0.0f);
			}
			if(mCharTextDelay < Time.time) {
				mCharTextDelay = float.MaxValue;
				mGos[(int)GoIdx.CharaWords].SetActive(true);
			}
			// Weapon reveal: after the delay, the first frame turns off the card's animations and
			// shows the weapon panel. Each frame then sets card alpha to a and parent scale to 1.2
			// × a, so a = 0.5 gives alpha 0.5 and scale 0.6. At a = 0 both card layouts are hidden
			// and the reveal ends.
			if(mWeaponNewDelay < Time.time && mCardShrinkEv.Step()) {
				if(!mGos[(int)GoIdx.WeaponNew].activeSelf) {
					((UnityEngine.Behaviour)mGos[(int)GoIdx.BaseCard_single].animation).enabled = false;
					((UnityEngine.Behaviour)mGos[(int)GoIdx.BaseCard_multi].animation).enabled = false;
					mGos[(int)GoIdx.WeaponNew].SetActive(true);
					mWeaponVoiceDelay = Time.time + 0.3f;
				}
				float a = mCardShrinkEv.Get();
				float scale = 1.2f * a;
				mCardShrinkWgt.alpha = a;
				mCardShrinkWgt.transform.parent.localScale = new UnityEngine.Vector3(scale, scale, 1.0f);
				if(a == 0.0f) {
					mWeaponNewDelay = float.MaxValue;
					mGos[(int)GoIdx.BaseCard_single].SetActive(false);
					mGos[(int)GoIdx.BaseCard_multi].SetActive(false);
				}
			}
			if(mWeaponVoiceDelay < Time.time) {
				mWeaponVoiceDelay = float.MaxValue;
				LetTheVoiceBeHeard();
			}
			DetechSkip();
		}
		/// <summary>
		/// After mPreventSkipTime, any input stops model loads and the voice. It then restarts this
		/// state for the next reward, or goes to the result window when the queue is empty.
		/// </summary>
		void DetechSkip() {
			if(Time.time < mPreventSkipTime) {
				return;
			}
			if (GamepadInput.hasAnyInputDown || Input.GetMouseButtonUp(0)) {
				if(mModel1 != null) {
					mModel1.stop = true;
				}
				if(mModel2 != null) {
					mModel2.stop = true;
				}
				SoundManager snd = SoundManager.GetInstance ();
				snd.Stop (SoundManager.KEY_VOICE);
				if(mDrawCache.Count > 0) {
					SwitchState (StateMachineName.CardDrawingState, true);
				} else {
					SwitchState (StateMachineName.ResultState);
				}
			}
		}

		/// <summary>
		/// Scheduled times, where float.MaxValue means not scheduled; mWeaponNewDelay briefly holds
		/// a duration instead, as set in BlackOutCb.
		/// </summary>
		float mCharTextDelay = float.MaxValue;
		float mWeaponNewDelay = float.MaxValue;
		float mWeaponVoiceDelay = float.MaxValue;
		CustomEase.EaseVal mCardShrinkEv;
		UIWidget mCardShrinkWgt;
		
		float mRaritySeTimer = float.MaxValue;
		
		/// <summary>
		/// Clearing tmpGoIdx ends the pending-load state, so Step and the load callbacks stop
		/// treating this card as loading. The layout decision is reset only after the last reward.
		/// </summary>
		override public void End() {
			mModel1 = null;
			mModel2 = null;
			tmpGoIdx = null;
			if(mDrawCache.Count == 0) {
				mDrawType = DrawType.Deciding;
			}
		}
	};
	
	/// <summary>
	/// Result window: pops in the tama character and balloon and lays out one icon per revealed
	/// reward; the next button leads to EndAnimState through the present notification.
	/// </summary>
	class ResultState : StateMachine {
		Transform mTamaTran;
		Vector3 mTamaScale;
		UIWidget mTamaWgt;
		CustomEase.EaseVal mTamaScaleEv;
		UIWidget mBalloonWdg;
		CustomEase.EaseVal mBalloonEv;
		Transform mItemListTran;
		GameObject mIconPrefab;
		UILabel mItemNumLbl;

		UserStatus mUserState;
		override public void Init () {
			mTamaTran = mGos[(int)GoIdx.ResultWindow].BrutalFind("Result_Tama").transform;
			mTamaWgt = mTamaTran.BrutalFind("00_Start_Tamahana").GetComponent<UIWidget>();
			mTamaScale = mTamaTran.localScale;
			mTamaScaleEv = new CustomEase.EaseVal (0.0f);
			mBalloonWdg = mTamaTran.BrutalFind("balloon").GetComponent<UIWidget>();
			mBalloonEv = new CustomEase.EaseVal (0.0f);

			GameObject nextBtn = mGos[(int)GoIdx.ResultWindow].BrutalFind("WindowBg/NextButton");
			mNextBtnTran = nextBtn.transform;
			EventListener.Get(nextBtn).mOnClick = ToEndAnimState;

			mItemNumLbl = mGos[(int)GoIdx.ResultWindow].BrutalFind("WindowBg/ResultBase/ItemNum").GetComponent<UILabel>();
			mItemListTran = mGos[(int)GoIdx.ResultWindow].BrutalFind("WindowBg/ResultBase/ItemList").transform;
			// The template icon is cloned into an inactive prefab and the original destroyed, so
			// every child of the item list is an icon made in Start that End can destroy.
			GameObject iconPrefab = mItemListTran.BrutalFind("GachaResultItemFrame").gameObject;
			mIconPrefab = (GameObject)GameObject.Instantiate(iconPrefab);
			mIconPrefab.SetActive(false);
			mIconPrefab.name = "prefab";
			UnityEngine.Object.Destroy(iconPrefab);
		}
		override public void Start () {

			// Replaces the skip gamepad entry with one for the next button.
			KeyboardGamepad.removeEventContainsCb(ToResultStateCode);
			KeyboardGamepad.push(new KeyboardGamepad.Event(){mSelectBtnCb = ToEndAnimStateCode});
			SoundManager snd = SoundManager.GetInstance ();
			AudioCancel();
			snd.PlayAb (SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true);
			maskVisibility = true;

			// Tama and balloon start hidden at scale 0 and alpha 0; BlackOutCb starts their eases.
			mTamaScaleEv.Init(0.0f);
			mTamaTran.localScale = mTamaScale * mTamaScaleEv.Get();
			mTamaWgt.alpha = 0.0f;

			mBalloonEv.Init(0.0f);
			mBalloonWdg.alpha = mBalloonEv.Get();

			mUserState = Singleton<UserStatus>.GetInstance();

			// Grid of five columns: x steps by (275 − (−275)) / 4 = 137.5, and rows step by −142.
			// Item 7 sits in column 2, row 1, at (0, −197); an eleventh item would start a third
			// row at y = −339.
			if(mDrawRslt.Count > 1) {
				float xBgn = -275.0f;
				float xEnd = 275.0f;
				float xShf = (xEnd - xBgn) / 4.0f;

				float yBgn = -55.0f;
				float yEnd = -197.0f;
				float yShf = yEnd - yBgn;

				for(int ii = 0, max = mDrawRslt.Count; ii < max; ++ii) {
					GameObject itemBase = (GameObject)GameObject.Instantiate(mIconPrefab);
					itemBase.SetActive(true);
					Transform itemBaseTran = itemBase.transform;
					itemBaseTran.name = "item" + ii;
					itemBaseTran.parent = mItemListTran;
					itemBaseTran.localScale = Vector3.one;
					int cnt = ii;
					itemBaseTran.localPosition = new Vector3(xBgn + xShf * (cnt % 5), yBgn + yShf * (cnt / 5), 0.0f);
					UpdateItem(itemBaseTran, mDrawRslt[ii]);
				}
			} else {
				// A single reward gets one centred large icon, so mDrawRslt must not be empty
				// here.
				GameObject itemBase = (GameObject)GameObject.Instantiate(mIconPrefab);
				itemBase.SetActive(true);
				Transform itemBaseTran = itemBase.transform;
				itemBaseTran.name = "item0";
				itemBaseTran.parent = mItemListTran;
				itemBaseTran.localScale = Vector3.one;
				itemBaseTran.localPosition = new Vector3(0.0f, -130.0f, 0.0f);
				UpdateItem(itemBaseTran, mDrawRslt[0]);
			}

			// Shows owned card stock against warehouse size.
			mItemNumLbl.text = mUserState.cardStock.Count + "/" + mUserState.playerState.wareHouseSize;
		
			mItemListTran.localPosition = new Vector3(0.0f, 170.0f, 0.0f);
			mItemListTran.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
		}

		/// <summary>
		/// A long press on a card icon opens its detail through CommonMiscStatus in the present
		/// state.
		/// </summary>
		void CardLongPressCb(GameObject go, object obj) {
			CardData cdt = (CardData) obj;
			CommonMiscStatus.GetInstance().SetData(cdt, false, true, null, CardData.STATE.PRESENT);
		}

		/// <summary>
		/// Fills one icon: cards get a long-press detail, and items get their owned count. The
		/// multi layout uses the small icon and NEW badge; the single layout uses the large icon,
		/// sizes the collider to it and uses its own NEW badge. The quantity label shows only for
		/// counts of 2 or more.
		/// </summary>
		void UpdateItem(Transform itemBase, GameData.Reward reward) {
			TellBox(reward, "set[" + itemBase.name.Replace("item", string.Empty) + "]");
			if(reward.type == 0) {
				EventListener el = EventListener.Get(itemBase.gameObject);
				el.mOnLongPressObj = CardLongPressCb;
				el.mObj = reward.card[0];
			} else if(reward.type == 1) {
				// Overwrites item.num on the reward itself with the current owned count.
				int num = mUserState.ItemNum (reward.item.stdId);
				reward.item.num = num;
				EventListener.Get(itemBase.gameObject).mItemData = reward.item;
			}
			if(mDrawRslt.Count > 1) {
				Transform itemIcon = itemBase.Find("ItemIcon");
				UITexture itemTex = itemIcon.GetComponent<UITexture>();
				new TextureAssetCallBack(ref itemTex, string.Empty, reward.fileIconS);
				itemBase.BrutalFind("NewItem").gameObject.SetActive (reward.isNew);
			} else {
				Transform item = itemBase.BrutalFind("ItemIcon");
				item.gameObject.SetActive (false);
				Transform oneItemPic = itemBase.BrutalFind ("OneItemIcon");
				oneItemPic.gameObject.SetActive (true);
				UITexture itemTex = (UITexture)itemBase.Find ("OneItemIcon").GetComponent<UITexture> ();
				new TextureAssetCallBack (ref itemTex, reward.fileIconL, string.Empty);

				BoxCollider iconCol = itemBase.gameObject.GetComponent<BoxCollider> ();
				Vector3 itemTexSize = (Vector3) itemTex.localSize;
				iconCol.size = (Vector3) itemTex.localSize;
				itemBase.BrutalFind ("OneNewItem").gameObject.SetActive (reward.isNew);
			}


			int num2 = reward.num;
	
			Transform matNum = itemBase.BrutalFind("MatNum");
			if(mDrawRslt.Count > 1) {
				matNum.localPosition = new Vector3(41.0f, -62.0f, 0.0f);
			} else {
				matNum.localPosition = new Vector3(84.0f, -128.0f, 0.0f);
			}

			if(num2 < 2) {
				matNum.gameObject.SetActive(false);
			} else {
				matNum.gameObject.SetActive(true);
				Transform matTrans = matNum.Find("Text");
				matTrans.GetComponent<UILabel>().text = num2.ToString();
			}
		}

		/// <summary>
		/// At full black, shows the result window; the tama scales up with a back-out ease over 0.6
		/// s while the balloon fade starts over 0.3 s.
		/// </summary>
		override public void BlackOutCb() {
			ShowOnly (new GoIdx[]{GoIdx.Start_CMN_BG, GoIdx.Start_CMN_2DBG, GoIdx.ResultWindow});
			mTamaScaleEv.To(1.0f, 0.6f, CustomEase.EaseFunc.BackOut);
			mBalloonEv.To(1.0f, 0.3f);
		}

		/// <summary>
		/// The balloon ease is stepped only on frames where the tama ease's Step returns false.
		/// </summary>
		override public void Step() {
			if(mTamaScaleEv.Step()) {
				mTamaWgt.alpha = mTamaScaleEv.GetDirectionalProgress();
				mTamaTran.localScale = mTamaScale * mTamaScaleEv.Get();
			} else if(mBalloonEv.Step()) {
				mBalloonWdg.alpha = mBalloonEv.Get();
			}
		}
		/// <summary>
		/// Destroys every icon made in Start so the next showing starts with an empty list.
		/// </summary>
		override public void End() {
			for(int ii = 0, max = mItemListTran.childCount; ii < max; ++ii) {
				UnityEngine.Object.Destroy(mItemListTran.GetChild(ii).gameObject);
			}
			mUserState = null;
		}
	};

	/// <summary>
	/// Reports whether the card state is waiting for a weapon model load; false before LateInit has
	/// run.
	/// </summary>
	public bool isModelTexLoading {
		get {
			if(mCardDrawingState == null) {
				return false;
			}
			return mCardDrawingState.isModelTexLoading;
		}
	}
	/// <summary>
	/// Final state: without a tutorial it fades to black, hides every object and deactivates both
	/// roots. The 2D root is this component's own object, so Update stops, the mask stays at alpha
	/// 1, and AnimComplete, and with it Hidden(), stays true.
	/// </summary>
	class EndAnimState : StateMachine {
		public delegate void SetRootActivateDlg(bool onoff);
		public SetRootActivateDlg mSetRootActivateCb;

		override public void Init () {
		}
		/// <summary>
		/// With a tutorial it hides the result window and opens page 11 instead of fading, so
		/// BlackOutCb does not run from this Start.
		/// </summary>
		override public void Start () {
			KeyboardGamepad.removeEventContainsCb(ToEndAnimStateCode);
			if(mTutorialWindow != null) {
				mGos[(int)GoIdx.ResultWindow].SetActive(false);
				mTutorialWindow.Open(11);
			} else {
				maskVisibility = true;
			}
		}

		override public void BlackOutCb() {
			Utility.ClearMemory(false);
			ShowOnly(null);
			mSetRootActivateCb (false);
		}

		override public void Step() {
		}
		override public void End() {
		}
		override public bool AnimComplete() {
			return mMaskSpt.alpha == 1.0f;
		}
		override public void Uninit() {
			base.Uninit();
			mSetRootActivateCb = null;
		}
	};
	
	/// <summary>
	/// Shows or hides the 3D and 2D roots together; EndAnimState receives this as its callback.
	/// </summary>
	void SetRootActivate(bool onoff) {
		m3dRootGo.SetActive(onoff);
		m2dRootGo.SetActive(onoff);
	}

	/// <summary>
	/// Finds both roots and the transition mask and leaves them hidden until Show; the mask starts
	/// fully transparent.
	/// </summary>
	protected override void OnInit() {
		m3dRootGo = GameObject.Find("Main Camera").BrutalFind("GachaResult");
		m2dRootGo = gameObject;	
		m3dRootGo.SetActive(false);
		m2dRootGo.SetActive(false);

		StateMachine.mMaskSpt = m2dRootGo.BrutalFind("TransitionMask").GetComponent<UISprite>();
		StateMachine.mMaskSpt.alpha = 0.0f;
		StateMachine.mMaskSpt.gameObject.SetActive(false);
	}

	/// <summary>
	/// Scene paths in the same order as GoIdx, one per entry before Max. Paths under Main
	/// Camera/GachaResult resolve from the 3D root and the others from the 2D root, so a new object
	/// needs a path and a GoIdx entry at the same position.
	/// </summary>
	string[] GoPaths = {
			"Main Camera/GachaResult/00_Start_CMN_BG",
				"Main Camera/GachaResult/02_FlowerAct",
					"Main Camera/GachaResult/02_FlowerAct/HR",
					"Main Camera/GachaResult/02_FlowerAct/N_HN",
					"Main Camera/GachaResult/02_FlowerAct/R",
					"Main Camera/GachaResult/02_FlowerAct/SR",
					"Main Camera/GachaResult/02_FlowerAct/UR",
				"Main Camera/GachaResult/03_CardEff",
					"Main Camera/GachaResult/03_CardEff/HR",
					"Main Camera/GachaResult/03_CardEff/N_HN",
					"Main Camera/GachaResult/03_CardEff/R",
					"Main Camera/GachaResult/03_CardEff/SR",
					"Main Camera/GachaResult/03_CardEff/UR",
			"UI Root (2D)/Camera/MenuPanel/GachaResult/00_Start_CMN_2DBG",
				"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D/BallGrade01",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D/BallGrade02",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D/BallGrade03",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D/BallGrade03b",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/01_Act_Start2D/BlackOut",
				"UI Root (2D)/Camera/MenuPanel/GachaResult/02_GachaTamaAnim",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/02_GachaTamaAnim/Failure",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/02_GachaTamaAnim/Success",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/02_GachaTamaAnim/Success_Eff",

				"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/Get_InforText/12_RGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/Get_InforText/13_HRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/Get_InforText/14_SRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/Get_InforText/15_SSRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/Get_InforText/16_URGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_multi/NEW",
				"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/Get_InforText/12_RGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/Get_InforText/13_HRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/Get_InforText/14_SRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/Get_InforText/15_SSRGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/Get_InforText/16_URGet",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_BaseCard_single/NEW",

				"UI Root (2D)/Camera/MenuPanel/GachaResult/03_WeaponNew",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_WeaponNew/WeaponObj/Weapon/Rotate/Sword",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_WeaponNew/WeaponObj/Weapon/Rotate/Hammer",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_WeaponNew/WeaponObj/Weapon/Rotate/Staff",
					"UI Root (2D)/Camera/MenuPanel/GachaResult/03_WeaponNew/WeaponObj/NewEff_SR_SSR",

				"UI Root (2D)/Camera/MenuPanel/GachaResult/04_ResultWindow",

				"UI Root (2D)/Camera/MenuPanel/GachaResult/SkipButton",
				"UI Root (2D)/Camera/MenuPanel/GachaResult/CharaWords",
	};


	/// <summary>
	/// Indexes into mGos and GoPaths; Max is the count of tracked objects.
	/// </summary>
	enum GoIdx {
		Start_CMN_BG,
		FlowerAct,
			FlowerActHR,
			FlowerActNHn,
			FlowerActR,
			FlowerActSR,
			FlowerActUR,
		CardEff,
			CardEffHR,
			CardEffNHn,
			CardEffR,
			CardEffSR,
			CardEffUR,
		Start_CMN_2DBG,
			Act_Start2D,
				BallGrade01,
				BallGrade02,
				BallGrade03,
				BallGrade03b,
				BlackOut,
			GachaTamaAnim,
				GachaTamaAnimFail,
				GachaTamaAnimSuccess,
				GachaTamaAnimEffect,

			BaseCard_multi,
				BaseCard_multiR,
				BaseCard_multiHR,
				BaseCard_multiSR,
				BaseCard_multiSSR,
				BaseCard_multiUR,
				BaseCard_multiNew,
			BaseCard_single,
				BaseCard_singleR,
				BaseCard_singleHR,
				BaseCard_singleSR,
				BaseCard_singleSSR,
				BaseCard_singleUR,
				BaseCard_singleNew,
			WeaponNew,
				WeaponNewSword,
				WeaponNewHammer,
				WeaponNewStaff,
				WeaponNewSrSsrEff,
			ResultWindow,
			SkipButton,
			CharaWords,
		Max,
	};

	/// <summary>
	/// Indexes into mStateMachines; Max is the number of states.
	/// </summary>
	enum StateMachineName {
		StandByState,
		SeedDroppingState,
		SeedGrowingState,
		CardDrawingState,
		ResultState,
		EndAnimState,
		Max,
	};
	
	/// <summary>
	/// These are static, so state instances reach them without a reference to the component.
	/// </summary>
	static StateMachine[] mStateMachines = null;
	
	static StateMachine mStateMachine = null;
	
	static GameObject[] mGos = null;
	/// <summary>
	/// Resolves every GoPaths entry by stripping its root prefix and searching under that root,
	/// hides each object and starts loading the gacha background. It then creates all states and
	/// calls Init on each only once all exist, since Init looks up objects and binds buttons.
	/// </summary>
	protected override void LateInit() {
		mGos = new GameObject[(int)GoIdx.Max];
		for(int ii = 0, max = (int)GoIdx.Max; ii < max; ++ii) {
			if(GoPaths[ii].IndexOf("Main Camera/GachaResult") > -1) {
				mGos[ii] = m3dRootGo.BrutalFind(GoPaths[ii].Replace("Main Camera/GachaResult/", string.Empty));
			} else if(GoPaths[ii].IndexOf("UI Root (2D)/Camera/MenuPanel/GachaResult") > -1) {
				mGos[ii] = m2dRootGo.BrutalFind(GoPaths[ii].Replace("UI Root (2D)/Camera/MenuPanel/GachaResult/", string.Empty));
			}
			mGos[ii].SetActive(false);
		}

		UITexture bgTex = mGos [(int)GoIdx.Start_CMN_2DBG].GetComponent<UITexture> ();
		new TextureAssetCallBack(ref bgTex, string.Empty, "Menu/menu_bg_gacha.jpg");

		mStateMachines = new StateMachine[(int)StateMachineName.Max];
		mStateMachines [(int)StateMachineName.StandByState] = new StandByState ();
		mStateMachines [(int)StateMachineName.SeedDroppingState] = new SeedDroppingState ();
		mStateMachines [(int)StateMachineName.SeedGrowingState] = new SeedGrowingState ();
		// Kept separately so isModelTexLoading can query it.
		mCardDrawingState = new CardDrawingState ();
		mStateMachines [(int)StateMachineName.CardDrawingState] = mCardDrawingState;
		mStateMachines [(int)StateMachineName.ResultState] = new ResultState ();
		EndAnimState eas = new EndAnimState ();
		eas.mSetRootActivateCb = new EndAnimState.SetRootActivateDlg (SetRootActivate);
		mStateMachines [(int)StateMachineName.EndAnimState] = eas;
		
		for (int ii = 0; ii < (int)StateMachineName.Max; ++ii) {
			mStateMachines [ii].Init ();
		}
	}

	CardDrawingState mCardDrawingState;

	/// <summary>
	/// Uninitialises each state, then the shared base data and sounds last.
	/// </summary>
	protected override void UnLateInit() {
		for(int ii = 0, max = mGos.Length; ii < max; ++ii) {
			mGos[ii] = null;
		}
		mGos = null;
		for (int ii = 0; ii < (int)StateMachineName.Max; ++ii) {
			mStateMachines [ii].Uninit ();
			mStateMachines [ii] = null;
		}
		mStateMachines = null;
		mCardDrawingState = null;

		StateMachine.UnInitBaseCls();
	}

	// Update is called once per frame
	void Update () {
		// Nothing is stepped until Show sets a state, or after Hide clears it; each frame the
		// state runs before the sound effects.
		if(mStateMachine != null) {
			mStateMachine._Step();
			mStateMachine.AudioStep();
		}
	}

	/// <summary>
	/// False while no state is set; otherwise, whether the current state has finished hiding the
	/// screen.
	/// </summary>
	public bool Hidden() {
		return mStateMachine == null ? false : mStateMachine.AnimComplete();
	}
	/// <summary>
	/// Drops the current state so Update stops stepping; it neither calls End nor deactivates
	/// anything.
	/// </summary>
	public void Hide() {
		mStateMachine = null;
	}

	public void PrepareToShow() {
	}
	/// <summary>
	/// Starts a showing: resets the shared lists and sounds, copies the draw parameters and rewards
	/// from UserStatus and switches the BGM. It enters StandByState with a tutorial or
	/// SeedGrowingState without one. That first Start is called directly rather than through
	/// SwitchState, so no previous state is ended.
	/// </summary>
	public void Show(Action2DTutorial tutorialWindow = null) {
		SecureInit();
		StateMachine.InitBaseCls();

		UserStatus userState = Singleton<UserStatus>.GetInstance();
		StateMachine.mFlowerType = userState.gachaResult.mFlowerType;
		StateMachine.mAuraGrade = userState.gachaResult.mAuraGrade;
		StateMachine.mDropType = userState.gachaResult.mDropType;
		StateMachine.mHasSplash = userState.gachaResult.mHasSplash;
		StateMachine.mUseLongAnim = userState.gachaResult.mUseLongAnim;
		StateMachine.mTamaState = userState.gachaResult.mTamaState;
		StateMachine.CacheCards (userState.gachaResult);
		StateMachine.mTutorialWindow = tutorialWindow;

		SoundManager snd = SoundManager.GetInstance ();
		snd.Stop (SoundManager.KEY_BGM);
		snd.PlayAb (SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_adv_normal03", true);

		if(tutorialWindow != null) {
			mStateMachine = mStateMachines[(int)StateMachineName.StandByState];
		} else {
			mStateMachine = mStateMachines[(int)StateMachineName.SeedGrowingState];
		}
		mStateMachine.Start();
		
		m3dRootGo.SetActive(true);
		m2dRootGo.SetActive(true);
	}

	/// <summary>
	/// Logs a titled list of rewards, one detail entry per reward, to both the debug log and the
	/// asset bundle loader's debug output.
	/// </summary>
	public static void TellBoxes(List<GameData.Reward> boxes, string ttl = null) {
		string str = "<color=red><b>" + (ttl != null ? "[" + ttl + "]" : ttl) + " size: " + boxes.Count + "</b></color>\n";
		for(int ii = 0; ii < boxes.Count; ++ii) {
			str += BoxDetail(boxes[ii], "[" + ii + "]", ", ");
		}
		Dorbetor.Log.d(str);
		AssetbundleLoader.getInstance().Debug(str);

	}
	/// <summary>
	/// Logs one reward's detail to the debug log and to the asset bundle loader's debug output.
	/// </summary>
	public static void TellBox(GameData.Reward box, string prefix = "", string subfix = "", bool printModelName = false)
	{
		Dorbetor.Log.d(BoxDetail(box, prefix, subfix, false));
		AssetbundleLoader.getInstance().Debug(BoxDetail(box, prefix, subfix, false));
	}
	/// <summary>
	/// Formats a reward as card, item or other, depending on which data it carries, with its stdId,
	/// rarity, name and a new or old marker; a card with an empty list falls through to the item or
	/// other form.
	/// </summary>
	private static string BoxDetail(GameData.Reward box, string prefix = "", string subfix = "", bool printModelName = false) {
		string itemName = box.name;
		if(box.card != null && box.card.Count > 0) {
			string str = "";
			if (printModelName) {str += "; model1(" + box.model1 + "), tex1(" + box.tex1 + "), model2(" + box.model2 + "), tex2(" + box.tex2 + ")"; }
			return prefix + ".crd: " + box.card[0].stdId + "." +  box.card[0].rarity + "." + itemName + "." + (box.isNew ? "<color=yellow>新</color>" : "古") + str + subfix;
		} else if(box.item != null) {
			return prefix + ".itm: " + box.item.stdId + "." + box.item.rarity + "." + itemName + "." + (box.isNew ? "<color=yellow>新</color>" : "古") + subfix;
		} else {
			return prefix + ".etc: " + box.stdId + "." + box.rarity + "." + itemName + "." + (box.isNew ? "<color=yellow>新</color>" : "古") + subfix;
		}
	}

	static string[] sprTboxTbl = {"木", "紅", "銀", "金", "　", "鍵木", "鍵銀", "鍵金"};

	/// <summary>
	/// Sound effect player with an optional start delay and a volume fade. Play schedules or starts
	/// playback, Step must run every frame to start delayed playback and apply the fade, and Stop
	/// fades out or cancels.
	/// </summary>
	public class AudioSourceDimer2 {
		string mName;
		AudioSource mAudioSource;
		CustomEase.EaseVal mVolDimSv;
		bool mIsDelayed;
		float mDelay = float.MaxValue;
		bool mLoop;
		
		public AudioSourceDimer2(string name) {
			mName = name;
		}
		/// <summary>
		/// Before any Play there is no fade, so this only cancels a pending start by pushing the
		/// delay to float.MaxValue. Otherwise it fades to 0 over 0.2 s, and Step stops the source
		/// when the volume reaches 0.
		/// </summary>
		public void Stop() {
			if(mVolDimSv == null) {
				mDelay = float.MaxValue;
				mIsDelayed = true;
			} else {
				mVolDimSv.To(0.0f, 0.2f);
			}
		}
		/// <summary>
		/// Both volumes are scaled by the saved SE volume, so a saved volume of 0.5 turns a fade of
		/// 0.2 to 1.0 into 0.1 to 0.5. A positive delay defers the start to Step; otherwise
		/// playback starts at once.
		/// </summary>
		public void Play(float delay = 0.0f, float volFrom = 0.0f, float volTo = 2.0f, float easeSpd = 0.2f, bool loop = false) {
			float dim = Singleton<LocalSaveData>.GetInstance().m_soundVolSe;
			volFrom *= dim;
			volTo *= dim;

			mVolDimSv = new CustomEase.EaseVal(volFrom);
			mVolDimSv.FromTo(volFrom, volTo, easeSpd);
			if(0.0f < delay) {
				mIsDelayed = true;
				mDelay = Time.time + delay;
				mLoop = loop;
			} else {
				PlayNow();
			}
		}
		/// <summary>
		/// Starts at the fade's starting volume; Step then moves it toward the target.
		/// </summary>
		void PlayNow() {
			float vol = mVolDimSv.GetFrom();
			mAudioSource = SoundManager.GetInstance().Play(mName, SoundManager.VOL_SE, mName, vol, 1, mLoop);
			mAudioSource.volume = vol;
			mIsDelayed = false;
		}
		/// <summary>
		/// Waits out the delay, then follows the fade each frame once a source exists, stopping it
		/// when the volume reaches exactly 0.
		/// </summary>
		public void Step() {
			if(mIsDelayed) {
				if(mDelay < Time.time) {
					PlayNow();
				} else {
					// wait the delay
					return;
				}
			}
			if(mAudioSource == null) {
				return;
			}
			if(mVolDimSv.Step()) {
				mAudioSource.volume = mVolDimSv.Get();
				if(mAudioSource.volume == 0.0f) {
					mAudioSource.Stop();
				}
			} 
		}
		/// <summary>
		/// Only drops references; it does not stop a source that is already playing.
		/// </summary>
		public void Uninit() {
			mAudioSource = null;
			mVolDimSv = null;
		}
		
	};

}
