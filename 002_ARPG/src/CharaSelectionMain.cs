/*
 * Runs the character selection screen: nine slots list the player's actors, one detail panel shows
 * the tapped actor, and a button toggles delete mode. Show fills the slots from the user's actor
 * list and fades the root in; Update steps every ease and only handles input animation while the
 * root is fully opaque. Confirming an actor sends a set-current request, and picking create opens
 * a cost window. Either path records a leaving mode and fades the root out, and Update loads the
 * next scene once alpha reaches 0. Slot 0 is never stepped or put into delete mode here.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaSelectionMain : MonoBehaviour
{
		public CharaSelectionController mCharaSelController;
		private UIWidget mRootWdt;
		private CustomEase.EaseVal mRootEv;

		/// <summary>
		/// One slot per child "CharaSlot0" to "CharaSlot8", filled in list order by Show.
		/// </summary>
		private CharaSlot[] mCharaSlots = new CharaSlot[9];

		private ActorDetail mActorDetail;

		private UISprite mDelModeBtnSprite;

		private CustomEase.EaseVal mDelModeBtnEv;

		/// <summary>
		/// Only the RGB channels are driven, by mDelModeBtnEv: 1 is full brightness, 0.5 is the
		/// dimmed look used when fewer than two actors exist.
		/// </summary>
		private UnityEngine.Color mDelModeBtnColor = ArpgExtensions.mColorWhite;

		/// <summary>
		/// Stays None until ActorCreateCb or RequestActorSelCb sets it; Update reads it only once
		/// the root has faded to 0, so it picks the scene to load.
		/// </summary>
		private State mLeavingSceneMode;

		private UIWidget mActivedBlinkerWg;

		private CustomEase.EaseVal mActivedBlinkerEv;

		private bool mDelMode;

		/// <summary>
		/// The root starts transparent and its ease at 0, so nothing shows until Show eases it to
		/// 1.
		/// </summary>
		void Awake ()
		{
				mRootWdt = transform.GetComponent<UIWidget> ();
				mRootWdt.alpha = 0f;
		
				mRootEv = new CustomEase.EaseVal (0f);

				mActorDetail = new ActorDetail (
						transform.BrutalFind ("ActorDetail"),
						new CharaSelActorFunc (ActorSelCb)
				);

				for (int i = 0, max = mCharaSlots.Length; i < max; i++) {
						// Every slot gets the same shared detail panel and the same two callbacks.
						mCharaSlots [i] = new CharaSlot (transform.BrutalFind ("CharaSlot" + i), mActorDetail, DelModeSwitch, ActorCreateCb);
				}

				Transform tmpTr;
				tmpTr = transform.BrutalFind ("DelModeBtn");
				EventListener.Get (tmpTr.gameObject).mOnClick = DelModeBtnClicked;
				mDelModeBtnSprite = tmpTr.GetComponent<UISprite> ();
				mDelModeBtnEv = new CustomEase.EaseVal (1f);
				// The blinker is a child of the delete-mode button and pulses while delete mode is
				// on.
				mActivedBlinkerWg = tmpTr.BrutalFind ("ActivedBlinker").GetComponent<UIWidget> ();
				mActivedBlinkerEv = new CustomEase.EaseVal (0f);
				mActivedBlinkerEv.SetEaseEquation (new CustomEase.EaseVal.EaseEq (CustomEase.EaseFunc.QuadOut));
				mActivedBlinkerWg.alpha = mActivedBlinkerEv.Get ();
		}

		/// <summary>
		/// Ignored with fewer than two actors, matching the dimmed button state set by
		/// DelModeSwitch.
		/// </summary>
		private void DelModeBtnClicked (GameObject go)
		{
				UserStatus userStatus = Singleton<UserStatus>.GetInstance ();

				if (userStatus.playerActorList.Count < 2) {
						return;
				}

				mDelMode = !mDelMode;

				if (mDelMode) {
						// Update restarts this 0 to 0.18 ramp each time it ends while the target
						// is non-zero, which gives the blink.
						mActivedBlinkerEv.To (0.18f, 1f);
						mActivedBlinkerWg.gameObject.SetActive (true);
				} else {
						// The fade-out length is 1 minus the current progress, e.g. 0.6 when the
						// ramp is 40% done.
						mActivedBlinkerEv.To (0f, 1f - mActivedBlinkerEv.GetProgress ());
				}

				//（CharaSlot 0 番は今選択している星晶獣であり、決して削除できないので）
				for (int i = 1, max = mCharaSlots.Length; i < max; i++) {
						mCharaSlots [i].SetDelMode (mDelMode);
				}
		}

		delegate void CharaSelBoolFunc (bool val);

		/// <summary>
		/// Sets the delete-mode button brightness from the actor count; immediate jumps straight to
		/// the value, otherwise the ease runs over 0.3 and Update applies later frames.
		/// </summary>
		private void DelModeSwitch (bool immediate = false)
		{
				//キャラ１体のみなのでボタンを押せなく
				UserStatus userStatus = Singleton<UserStatus>.GetInstance ();

				if (userStatus.playerActorList.Count < 2) {
						if (immediate) {
								mDelModeBtnEv.Init (0.5f);
						} else {
								mDelModeBtnEv.To (0.5f, 0.3f);
						}
				} else {
						if (immediate) {
								mDelModeBtnEv.Init (1f);
						} else {
								mDelModeBtnEv.To (1f, 0.3f);
						}
				}

				// Applied here too so the immediate case takes effect without waiting for Update.
				mDelModeBtnColor.r = mDelModeBtnColor.g = mDelModeBtnColor.b = mDelModeBtnEv.Get ();
				mDelModeBtnSprite.color = mDelModeBtnColor;
		}

		/// <summary>
		/// Reached from a slot's create confirmation; Update then loads the creation scene in edit
		/// mode once the fade ends.
		/// </summary>
		private void ActorCreateCb ()
		{
				mLeavingSceneMode = State.Create;
				mCharaSelController.HideAwayReturnBtn ();
				mRootEv.To (0f, 0.3f);
		}

		delegate void CharaSelVoidFunc ();

		/// <summary>
		/// Called by the detail panel's confirm button; the screen only leaves after the request
		/// reports back through RequestActorSelCb.
		/// </summary>
		private void ActorSelCb (PlayerData.ActorDetail actor)
		{
				MonoSingleton<RequestManager>.GetInstance ().RequestSetCurrentActor (
						RequestActorSelCb,
						actor
				);
		}

		delegate void CharaSelActorFunc (PlayerData.ActorDetail actor);

		public void RequestActorSelCb ()
		{
				mLeavingSceneMode = State.Actor;
				mCharaSelController.HideAwayReturnBtn ();
				mRootEv.To (0f, 0.3f);
		}

		void Start ()
		{
				// The object stays inactive, so Update does not run, until Show activates it.
				gameObject.SetActive (false);
		}

		void Update ()
		{
				// While the root fades, only the alpha and name outlines move; the other
				// animations wait.
				if (mRootEv.Step ()) {
						float alpha = mRootEv.Get ();

						mRootWdt.alpha = alpha;
						for (int i = 0, max = mCharaSlots.Length; i < max; i++) {
								mCharaSlots [i].SetLblEffectAlpha (alpha);
						}
				} else if (mRootWdt.alpha == 1f) {
						if (mActivedBlinkerEv.Step ()) {
								mActivedBlinkerWg.alpha = mActivedBlinkerEv.Get ();
						} else if (mActivedBlinkerEv.GetTo () == 0f) {
								mActivedBlinkerWg.gameObject.SetActive (false);
						} else {
								mActivedBlinkerEv.FromTo (0f, 0.18f, 1f);
						}

						// Starts at 1 so slot 0 is skipped, the same as in delete mode.
						for (int i = 1, max = mCharaSlots.Length; i < max; i++) {
								mCharaSlots [i].Step ();
						}

						mActorDetail.Step ();

						if (mDelModeBtnEv.Step ()) {
								mDelModeBtnColor.r = mDelModeBtnColor.g = mDelModeBtnColor.b = mDelModeBtnEv.Get ();
								mDelModeBtnSprite.color = mDelModeBtnColor;
						}
				} else if (mRootWdt.alpha == 0f) {
						if (mLeavingSceneMode == State.Actor) {
								Dorbetor.Scene.LoadLevel ("Menu", false);
						} else if (mLeavingSceneMode == State.Create) {
								CharaCreationMain.isEditMode = true;
								Dorbetor.Scene.LoadLevel ("CharaCreation", false);
						}
				}
		}

		/// <summary>
		/// Used both as the screen's leaving mode (Actor, Create) and as each slot's state (None,
		/// Actor, Del, Create).
		/// </summary>
		enum State
		{
				None,
				Actor,
				Del,
				Create,
		}
	
		public void Show ()
		{
				gameObject.SetActive (true);
		
				UserStatus userStatus = Singleton<UserStatus>.GetInstance ();
				List<PlayerData.ActorDetail> list = userStatus.playerActorList;
				int count = list.Count;
				bool enableCreateBtn = true;
				// With 3 actors, slots 0 to 2 show actors, slot 3 gets the enabled create button,
				// and slots 4 to 8 are greyed and disabled.
				for (int i = 0, max = mCharaSlots.Length; i < max; i++) {
						if (i < count) {
								mCharaSlots [i].Show (list [i]);
						} else {
								mCharaSlots [i].Show (null, enableCreateBtn);
								enableCreateBtn = false;
						}
				}

				DelModeSwitch (true);

				mRootEv.To (1f, 0.3f);
		}
	
		public bool IsVisible ()
		{
				return true;
		}

		void OnDestroy ()
		{
				mActorDetail.Uninit ();
		}

		/// <summary>
		/// Modal panel with one actor's large icon and stats; the dimmer's alpha is kept at half
		/// the wrapper's, e.g. 0.4 when the wrapper is at 0.8.
		/// </summary>
		private class ActorDetail
		{
				public ActorDetail (Transform root, CharaSelActorFunc actorSelCb)
				{
						//general
						mWrapperEv = new CustomEase.EaseVal (0f);
						mWrapperWdg = root.BrutalFind ("Wrapper").GetComponent<UIWidget> ();
						mDimmerWdg = root.BrutalFind ("Dimmer").GetComponent<UIWidget> ();
				
						mDimmerWdg.alpha = mWrapperWdg.alpha = mWrapperEv.Get ();
						mDimmerWdg.alpha /= 2f;
				
						mActorSelCb = actorSelCb;
						mRootGo = root.gameObject;
						Transform wrap = root.BrutalFind ("Wrapper/CharacterStatus");
						mIconL = root.BrutalFind ("Wrapper/CardIconL").GetComponent<UITexture> ();
						mNameLbl = wrap.BrutalFind ("NameField/Text").GetComponent<UILabel> ();
						mAtkLbl = wrap.BrutalFind ("AtkField/Text").GetComponent<UILabel> ();
						mDefLbl = wrap.BrutalFind ("DefField/Text").GetComponent<UILabel> ();
						mMAtkLbl = wrap.BrutalFind ("MatkField/Text").GetComponent<UILabel> ();
						mMDefLbl = wrap.BrutalFind ("MdefField/Text").GetComponent<UILabel> ();

						EventListener.Get (root.BrutalFind ("Wrapper/ConfirmBtn").gameObject).mOnClick = ConfirmBtnClicked;

						EventListener.Get (root.BrutalFind ("Wrapper/CloseBtn").gameObject).mOnClick = CloseBtnClicked;

						mRootGo.SetActive (false);
				}

				/// <summary>
				/// Static, so it is shared by every ActorDetail and set by the latest constructor
				/// call.
				/// </summary>
				private static CharaSelActorFunc mActorSelCb = null;
		
				/// <summary>
				/// Clears the saved texture reference when the screen is destroyed.
				/// </summary>
				public void Uninit ()
				{
						mBlankTex = null;
				}

				//long press
				private void OnLongPressCard (GameObject go)
				{
						if (mActor == null) {
								return;
						}
						// Passes the actor's weapon id to the shared status object with no
						// completion callback.
						MonoSingleton<CommonMiscStatus>.GetInstance ().SetData (
								mActor.weaponStdId, (RequestManager.RequestCb)null
						);
				}

		private void ConfirmBtnClicked (GameObject go)
		{
						if (mActor == null) {
								return;
						}
						// Leads to ActorSelCb and the set-current request; the panel itself is not
						// faded here.
						mActorSelCb (mActor);
						// The actor is cleared after confirm, so a second confirm before the next
						// Show does nothing.
						mActor = null;
				}

				/// <summary>
				/// Puts back the texture saved by Show, drops the reference, and fades out; Step
				/// deactivates the panel when alpha reaches 0.
				/// </summary>
				private void CloseBtnClicked (GameObject go)
				{
						mIconL.mainTexture = mBlankTex;
						mBlankTex = null;
						mWrapperEv.To (0, 0.3f);
				}

				/// <summary>
				/// Expects a non-null actor; slots call it only in the Actor state, where Show
				/// stored one.
				/// </summary>
				public void Show (PlayerData.ActorDetail actor)
				{
						mActor = actor;
		
						//初期化
						mRootGo.SetActive (false);
						mBlankTex = mIconL.mainTexture; //黒テクスチャにするために必要
						EventListener.Get (mIconL.gameObject).mOnLongPress = OnLongPressCard;
						
						// Loads the actor's large icon into mIconL.
						mTexLoadCb = new TextureAssetCallBack (ref mIconL, string.Empty, mActor.iconL);
						
						mNameLbl.text = mActor.name;
						mAtkLbl.text = mActor.atk.ToString ();
						mDefLbl.text = mActor.def.ToString ();
						mMAtkLbl.text = mActor.matk.ToString ();
						mMDefLbl.text = mActor.mdef.ToString ();
						
						mRootGo.SetActive (true);
						
						mWrapperEv.To (1f, 0.3f);
				}
		
				/// <summary>
				/// Same half-alpha rule for the dimmer as the constructor; the panel is switched
				/// off only when the fade ends at exactly 0.
				/// </summary>
				public void Step ()
				{
						if (mWrapperEv.Step ()) {
								float alpha = mWrapperEv.Get ();
				
								mDimmerWdg.alpha = mWrapperWdg.alpha = mWrapperEv.Get ();
								mDimmerWdg.alpha /= 2f;

								if (alpha == 0) {
										mRootGo.SetActive (false);
								}
						}
				}

				private GameObject mRootGo;
				private Texture mBlankTex;

				private UITexture mIconL;
				private UILabel mNameLbl;
				private UILabel mAtkLbl;
				private UILabel mDefLbl;
				private UILabel mMAtkLbl;
				private UILabel mMDefLbl;

				private TextureAssetCallBack mTexLoadCb;

				private CustomEase.EaseVal mWrapperEv;
				private UIWidget mWrapperWdg;
				private UIWidget mDimmerWdg;

				private PlayerData.ActorDetail mActor;
		}

		/// <summary>
		/// One tile that shows an actor, a create-new button, or a greyed placeholder; its state
		/// decides what a tap does.
		/// </summary>
		private class CharaSlot
		{
				public CharaSlot (Transform root, ActorDetail actorDetail, CharaSelBoolFunc delModeSwitchCb, CharaSelVoidFunc actorCreateCb)
				{
						mActorDetail = actorDetail;
						mDelModeSwitchCb = delModeSwitchCb;
						mActorCreateCb = actorCreateCb;
			
						//general
						EventListener.Get (root.gameObject).mOnTouchEnd = SlotClicked;
						// Taps go to SlotClicked and long presses to SlotLongPressed for the whole
						// tile.
						EventListener.Get (root.gameObject).mOnLongPress = SlotLongPressed;
			
						Transform charWrap = root.BrutalFind ("CharaWrapper");
						mRootWgt = root.GetComponent<UIWidget> ();
						mNameWrapperWgt = charWrap.BrutalFind ("NameWrapper").GetComponent<UIWidget> ();
						mCharWrapperWg = charWrap.GetComponent<UIWidget> ();
						// Both faces start hidden; Show activates the one that matches the slot.
						mCharWrapperWg.gameObject.SetActive (false);
						mCreateNewBtnWg = root.BrutalFind ("CreateNew").GetComponent<UISprite> ();
						mCreateNewBtnWg.gameObject.SetActive (false);
						mIconS = charWrap.BrutalFind ("IconS").GetComponent<UITexture> ();
						mNameLbl = charWrap.BrutalFind ("NameWrapper/Lbl").GetComponent<UILabel> ();
						// Keeps the label's outline RGB so only the alpha changes later.
						mOutlineColor = mNameLbl.effectColor;
			
						//del
						mDelBtnSprite = charWrap.BrutalFind ("DelBtn").GetComponent<UISprite> ();
						mDelBtnEv = new CustomEase.EaseVal (0);
						mDelBtnSprite.alpha = mDelBtnEv.Get ();
						mDelBtnSprite.gameObject.SetActive (false);
				}

				//long press
				private void SlotLongPressed (GameObject go)
				{
						if (mActor == null) {
								return;
						}
						MonoSingleton<CommonMiscStatus>.GetInstance ().SetData (
								mActor.weaponStdId, (RequestManager.RequestCb)null
						);
				}
		
				/// <summary>
				/// None state (greyed placeholder) does nothing; the Create branch checks tickets
				/// first, then CP.
				/// </summary>
				private void SlotClicked (GameObject go)
				{
						if (mState == State.Actor) {
								mActorDetail.Show (mActor);
				
						} else if (mState == State.Del) {
								MonoSingleton<CommonWindow>.GetInstance ().Open ("CharaSelDelActor", DestroyChara, null);
				
						} else if (mState == State.Create) {
								CommonWindow window = MonoSingleton<CommonWindow>.GetInstance ();
								int ticketNum = Singleton<UserStatus>.GetInstance ().StdIdNum (StdId.ITEM_CHARA_CREATION_TICKET);
								if (0 < ticketNum) {
										window.Open ("CharaSelCreateActorTicket", CreateChara, null);
										// The body is read after Open so its [cost] and [stock]
										// placeholders belong to this window; a ticket always
										// costs 1 here.
										string str = MonoSingleton<CommonWindow>.GetInstance ().GetBodyStr ();
										str = str.Replace ("[cost]", "1");
										str = str.Replace ("[stock]", ticketNum.ToString ());
										window.SetBodyStr (str);
					
								} else {
										int uterStock = Singleton<UserStatus>.GetInstance ().playerState.cp;
										int cost = Singleton<UserStatus>.GetInstance ().playerHomePub.charaCreationCp;
					
										// E.g. cost 300 with 500 CP opens the spend window; with
										// 200 CP the unable window offers the CP purchase instead.
										if (cost <= uterStock) {
												window.Open ("CharaSelCreateActorCp", CreateChara, null);
												string str = MonoSingleton<CommonWindow>.GetInstance ().GetBodyStr ();
												str = str.Replace ("[cost]", cost.ToString ());
												str = str.Replace ("[stock]", uterStock.ToString ());
												window.SetBodyStr (str);
						
										} else {
												window.Open ("CharaSelUnableToCreateActor", SetToBuyCp, null);
												string str = MonoSingleton<CommonWindow>.GetInstance ().GetBodyStr ();
												str = str.Replace ("[cost]", cost.ToString ());
												str = str.Replace ("[stock]", uterStock.ToString ());
												window.SetBodyStr (str);
										}
								}
						}
				}

		/// <summary>
		/// Runs when the delete window is confirmed and asks the server to remove this slot's
		/// actor.
		/// </summary>
		private void DestroyChara ()
				{
						MonoSingleton<RequestManager>.GetInstance ().RequestDelActor (DestroyCharaCb, mActor);
				}

				/// <summary>
				/// After deletion the slot leaves delete mode, cross-fades to a create button, and
				/// the main button is re-dimmed if one actor remains.
				/// </summary>
				private void DestroyCharaCb ()
				{
						SetDelMode (false);
						SwitchMode (State.Create);
						mDelModeSwitchCb (false);
				}

				private void CreateChara ()
				{
						mActorCreateCb ();
				}
		
				/// <summary>
				/// An actor slot gets its ease at 1 so it appears without a fade; an empty slot
				/// starts at 0 and is a live create button only when enableCreateBtn is true.
				/// </summary>
				public void Show (PlayerData.ActorDetail actor, bool enableCreateBtn = false)
				{
						// The tween target decides which widget reacts to a press; a greyed slot
						// disables the button entirely.
						UIButtonColor btn = mRootWgt.GetComponent<UIButtonColor> ();
						btn.enabled = true;
			
						if (actor != null) {
								btn.tweenTarget = mIconS.gameObject;
								mActor = actor;
								TextureAssetCallBack tex = new TextureAssetCallBack (ref mIconS, string.Empty, actor.iconS);
						
								mNameLbl.text = actor.name;
								mCharWrapperWg.gameObject.SetActive (true);
						
								mCharWrapperEv = new CustomEase.EaseVal (1f);
								mState = State.Actor;
						} else {
								mCreateNewBtnWg.gameObject.SetActive (true);
								mCharWrapperEv = new CustomEase.EaseVal (0f);
								if (!enableCreateBtn) {
										mCreateNewBtnWg.color = ArpgExtensions.mColorGray;
										mState = State.None;
										btn.enabled = false;
								} else {
										btn.tweenTarget = mCreateNewBtnWg.gameObject;
										mState = State.Create;
								}
						}
				}
		
				/// <summary>
				/// No-op when the state is unchanged; the face being faded in is activated here,
				/// and Step deactivates the hidden one at the end of the fade.
				/// </summary>
				public void SwitchMode (State state)
				{
						if (mState != state) {
								mState = state;
								if (mState == State.Actor) {
										mCharWrapperEv.To (1f, 0.3f);
										mCharWrapperWg.gameObject.SetActive (true);
								} else if (mState == State.Create) {
										mCharWrapperEv.To (0f, 0.3f);
										mCreateNewBtnWg.gameObject.SetActive (true);
								}
						}
				}
		
				/// <summary>
				/// Turning on only affects slots showing an actor; turning off only affects slots
				/// in Del, so empty slots are left alone.
				/// </summary>
				public void SetDelMode (bool onoff)
				{
						UIButtonColor btn = mRootWgt.GetComponent<UIButtonColor> ();
						if (onoff) {
								if (mState == State.Actor) {
										btn.tweenTarget = mDelBtnSprite.gameObject;
										mDelBtnSprite.gameObject.SetActive (true);
										mDelBtnEv.To (1f, 0.3f);
										mState = State.Del;
								}
		
						} else if (mState == State.Del) {
								btn.tweenTarget = mIconS.gameObject;
								mState = State.Actor;
								mDelBtnEv.To (0f, 0.3f);
								mState = State.Actor;
						}
				}
		
				/// <summary>
				/// Lets the name outline follow the root's fade, which the label's widget alpha
				/// alone does not cover.
				/// </summary>
				public void SetLblEffectAlpha (float alpha)
				{
						mOutlineColor.a = alpha;
						mNameLbl.effectColor = mOutlineColor;
				}
		
				public void Step ()
				{
						if (mCharWrapperEv.Step ()) {
								float alpha = mCharWrapperEv.Get ();
				
								mCharWrapperWg.alpha = alpha;
								// Cross-fade: the create button's alpha is the complement of the
								// character wrapper's.
								mCreateNewBtnWg.alpha = 1f - alpha;
								mOutlineColor.a = alpha;
								mNameLbl.effectColor = mOutlineColor;
				
								if (alpha == 1f) {
										mCreateNewBtnWg.gameObject.SetActive (false);
								} else if (alpha == 0f) {
										mCharWrapperWg.gameObject.SetActive (false);
								}
						}
			
						if (mDelBtnEv.Step ()) {
								float alpha = mDelBtnEv.Get ();
								mDelBtnSprite.alpha = alpha;
								// Dims the tile as the delete button appears: alpha 0 gives 1, 0.5
								// gives 0.75, and 1 gives 0.5.
								float c = 0.5f + ((1f - alpha) / 2f);
								mObjColor.b = mObjColor.g = mObjColor.r = c;
								mIconS.color = mRootWgt.color = mObjColor;
								UnityEngine.Color col = mObjColor;
				
								mNameWrapperWgt.color = mObjColor;
				
								mNameLbl.color = mIconS.color = col;
				
								if (alpha == 0f) {
										mDelBtnSprite.gameObject.SetActive (false);
								}
						}
				}

				//cp buy
				public void SetToBuyCp ()
				{
						CpPurchase.StartPurchasingSomeCp (OpenBtnReturn, CloseBtnReturn);
				}

				private void OpenBtnReturn ()
				{
						GameObject menuBg = GameObject.Find ("MenuBg");
						if (menuBg != null) {
								menuBg.GetComponent<MenuBg> ().OpenBtnReturn (false);
						}
				}

				private void CloseBtnReturn ()
				{
						GameObject menuBg = GameObject.Find ("MenuBg");
						if (menuBg != null) {
								menuBg.GetComponent<MenuBg> ().CloseBtnReturn ();
						}
				}

				private UnityEngine.Color mOutlineColor;

				private UIWidget mRootWgt;
				private UIWidget mNameWrapperWgt;
				private UIWidget mCharWrapperWg;
				private CustomEase.EaseVal mCharWrapperEv;
				private UISprite mCreateNewBtnWg;

				private UITexture mIconS;
				private UILabel mNameLbl;

				private UISprite mDelBtnSprite;
				private CustomEase.EaseVal mDelBtnEv;

				private UnityEngine.Color mObjColor = ArpgExtensions.mColorWhite;

				//共通
		private static CharaSelBoolFunc mDelModeSwitchCb;
		private static CharaSelVoidFunc mActorCreateCb;
		private static ActorDetail mActorDetail = null;
		
				//中で変化
				private State mState;

				//通信で変化
				private PlayerData.ActorDetail mActor;
		}
}
