/*
 * Shows a modal profile popup for one player and runs its open and close animation. SetData fills
 * four helper panels found under the scene's Wrapper transform: friend action buttons, name and
 * level text, combat stats with a 3D model, and the comment with equipment icons. It then shows
 * the root and starts a scale ease that Update applies to the wrapper and dimmer each frame.
 * Dismiss lets CardStatus decide whether to send an edited comment to the server, and both
 * outcomes lead to the shrink. When the shrink ends, the close callback gets the cached detail
 * only if that request was sent, and null otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuCommonUserStatus : MonoBehaviour {
	private bool mIsInitialised;

	private GameObject mRootGo;
	private Transform mWrapperTran;
	private UIWidget mWrapperWidget;
	private Transform mRootTran;
	private GameObject mCloseBtn;

	private FriendAction mFriendAction;
	private PlayerStatus mPlayerStatus;
	private CharacterStatus mCharacterStatus;
	private CardStatus mCardStatus;

	private UIWidget mDimmerWidget;
	private PlayerDetailBtnCb mCloseCb;
	/// <summary>
	/// Set to true only on the DbUpdated path, where a comment update was requested. It decides
	/// whether the close callback receives the cached detail or null, and DeactiveGo resets it to
	/// false.
	/// </summary>
	private bool mCommentUpdated;

	/// <summary>
	/// When false, no easing runs and _DbUpdated closes the popup straight away instead of leaving
	/// that to Update.
	/// </summary>
	private bool mUseAnim = true;
	/// <summary>
	/// Starts fully transparent; Update raises its alpha to at most 128/255 as the popup opens.
	/// </summary>
	private Color mDimmerColor = new Color(0f, 0f, 0f, 0f);
	/// <summary>
	/// X and y are always written together, so the wrapper scales uniformly. 0.01 is the closed
	/// size and 1 the open size, and _DbUpdated and Update compare y against exactly these values.
	/// </summary>
	private Vector3 mRootScale = new Vector3(0.01f, 0.01f, 1f);
	/// <summary>
	/// Eases the shared scale between 0.01 and 1; it starts at the closed size.
	/// </summary>
	private CustomEase.EaseVal mRootScaleYEase = new CustomEase.EaseVal(0.01f);

	/// <summary>
	/// Hides every child of tran first, so a null card leaves them all hidden. Otherwise it shows
	/// only the child named after the rarity's string form plus "_evo_number" and picks its sprite
	/// from MenuEvoMain's table, indexed first by rarity and then by evo.
	/// </summary>
	public static void SetEvoNum(Transform tran, CardData cd) {
		for (int i = 0, max = tran.childCount; i < max; i++) {
			tran.GetChild(i).gameObject.SetActive(false);
		}

		if(cd == null) {
			return;
		}

		Transform t = tran.BrutalFind(cd.rarity + "_evo_number");
		UISprite sprite = t.GetComponent<UISprite>();

		sprite.spriteName = MenuEvoMain.m_evoNumSprs[(int)cd.rarity].nums[cd.evo];
		t.gameObject.SetActive(true);
	}


	/// <summary>
	/// Reports false until Awake has located the root object.
	/// </summary>
	public bool isActive {
		get {
			if(mRootGo == null) {
				return false;
			}
			return mRootGo.activeSelf;
		}
	}


	/// <summary>
	/// Guarded by mRootGo, so when SetData calls this before Unity does, the later engine call does
	/// not rebuild the helpers. Every call still ends by hiding the root, so the popup starts
	/// invisible.
	/// </summary>
	void Awake() {
		if(mRootGo == null) {
			GameObject camera = GameObject.Find("Camera/SystemPanel");
			mRootTran = camera.transform.Find("MenuCommonUserStatus");
			mRootGo = mRootTran.gameObject;
			mRootGo.SetActive(true);

			mWrapperTran = mRootTran.BrutalFind("Wrapper");
			mWrapperWidget = mWrapperTran.GetComponent<UIWidget>();
			mDimmerWidget = mRootTran.BrutalFind("Dimmer").GetComponent<UIWidget>();

			mCloseBtn = mWrapperTran.BrutalFind("CloseBtn").gameObject;
			EventListener.Get(mCloseBtn).mOnClick = CloseBtnClicked;

			mFriendAction = new FriendAction(mWrapperTran);
			mPlayerStatus = new PlayerStatus(mWrapperTran);
			mCharacterStatus = new CharacterStatus(mWrapperTran);
			mCardStatus = new CardStatus(mWrapperTran);

			// Shrinks the wrapper to the closed scale and clears the dimmer so the first opening
			// ease grows from nearly nothing.
			if(mUseAnim) {
				mWrapperTran.localScale = mRootScale;
				mDimmerWidget.color = mDimmerColor;
			}
		}
		mRootGo.SetActive(false);
	}


	void OnDestroy() {
		mCardStatus.Uninit();
	}


	private void CloseBtnClicked(GameObject go) {
		Dismiss();
	}


	/// <summary>
	/// Calls Awake itself when the lookups have not run yet. The override status, when given,
	/// replaces detail.actorStat for both the button set and comment editing. The override login
	/// text replaces the last-seen string.
	/// </summary>
	public void SetData(PlayerData.Detail playerDetail, PlayerDetailBtnCb closeCb, PlayerDetailBtnCb cancelBtnCb=null, PlayerDetailBtnCb chatBtnCb=null, PlayerDetailBtnCb friendRequestingBtnCb=null, PlayerDetailBtnCb limitReachedBtnCb=null, PlayerDetailBtnCb unfriendBtnCb=null, PlayerDetailBtnCb yesBtnsCb=null, PlayerDetailBtnCb noBtnsCb=null, PlayerData.FRIEND_STAT? overridenFndStat = null, string overridenLoginTime = null) {
		if(mRootGo == null) {
			Awake();
		}
		mCloseCb = closeCb;

		mPlayerStatus.SetData(playerDetail, overridenLoginTime);
		mCharacterStatus.SetData(playerDetail);
		mCardStatus.SetData(playerDetail, overridenFndStat);
		mFriendAction.SetFriendAction(playerDetail, cancelBtnCb, chatBtnCb, friendRequestingBtnCb, limitReachedBtnCb, unfriendBtnCb, yesBtnsCb, noBtnsCb, overridenFndStat);
		mRootGo.SetActive(true);

		// Grows to full size over 0.3 with a back-out curve; Update applies each step to the
		// transforms.
		if(mUseAnim) {
			mRootScaleYEase.To(1f, 0.3f, CustomEase.EaseFunc.BackOut);
		}

		// While the popup is open, the gamepad select button routes to DismissCode and collider
		// input is switched off through KeyboardGamepad; Dismiss undoes both.
		KeyboardGamepad.push(new KeyboardGamepad.Event {
			mSelectBtnCb = DismissCode
		});
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);
	}
	/// <summary>
	/// Same as the overload above, taking the detail from the given UserStatus.
	/// </summary>
	public void SetData(UserStatus status, PlayerDetailBtnCb closeCb, PlayerDetailBtnCb cancelBtnCb=null, PlayerDetailBtnCb chatBtnCb=null, PlayerDetailBtnCb friendRequestingBtnCb=null, PlayerDetailBtnCb limitReachedBtnCb=null, PlayerDetailBtnCb unfriendBtnCb=null, PlayerDetailBtnCb yesBtnsCb=null, PlayerDetailBtnCb noBtnsCb=null, PlayerData.FRIEND_STAT? overridenFndStat = null, string overridenLoginTime = null) {
		SetData(status.playerDetail, closeCb, cancelBtnCb, chatBtnCb, friendRequestingBtnCb, limitReachedBtnCb, unfriendBtnCb, yesBtnsCb, noBtnsCb, overridenFndStat, overridenLoginTime);
	}


	/// <summary>
	/// Sends an OnClick message to the close button object, so gamepad selection goes through
	/// whatever handles that button's click.
	/// </summary>
	private void DismissCode() {
		mCloseBtn.SendMessage("OnClick");
	}
	/// <summary>
	/// Reverses SetData's input setup, removing the pushed event by matching DismissCode.
	/// CardStatus then calls DbUpdated after a comment request completes, or calls DbNoUpdated at
	/// once when nothing needs sending.
	/// </summary>
	public void Dismiss() {
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		KeyboardGamepad.removeEventContainsCb(DismissCode);
		mCardStatus.DismissAndUpdateDb(DbUpdated, DbNoUpdated);
	}
	private void DbNoUpdated() {
		mCommentUpdated = false;
		_DbUpdated();
	}
	private void DbUpdated() {
		mCommentUpdated = true;
		_DbUpdated();
	}
	/// <summary>
	/// With animation, the shrink starts only if the scale is exactly 1, meaning the opening ease
	/// has finished; the callback and hiding then happen in Update. Without animation they happen
	/// here. This path leaves the cached detail and CommonUserStatus.mMenuCommonUserStatus as they
	/// are.
	/// </summary>
	private void _DbUpdated() {
		if(mUseAnim) {
			if(mRootScale.y == 1f) {
				mRootScaleYEase.To(0.01f, 0.3f, CustomEase.EaseFunc.ExpoIn);
			}
		} else {
			if(mCloseCb != null) {
				mCloseCb(mCommentUpdated ? mFriendAction.GetCachedPlayerDetail() : null);
			}
			mCloseCb = null;
			DeactiveGo();
		}
	}
	/// <summary>
	/// Removes the comment input handlers that CardStatus.SetData installed, so the hidden input no
	/// longer submits, and clears the flag for the next showing.
	/// </summary>
	private void DeactiveGo() {
		mCardStatus.UnSetData();
		mRootGo.SetActive(false);
		mCommentUpdated = false;
	}


	/// <summary>
	/// The easing block runs only on frames where Step returns true. The eased value becomes the
	/// uniform wrapper scale, and directional progress drives both alphas; for example, a progress
	/// of 0.5 gives a dimmer alpha of 64/255 and a wrapper alpha of 0.5.
	/// </summary>
	void Update() {
		if(mUseAnim && mRootScaleYEase.Step()) {

			float directionalProgress = mRootScaleYEase.GetDirectionalProgress();
			mRootScale.y = mRootScale.x = mRootScaleYEase.Get();
			mWrapperTran.localScale = mRootScale;

			mDimmerColor.a = 128f/255f * directionalProgress;
			mDimmerWidget.color = mDimmerColor;
			mWrapperWidget.alpha = directionalProgress;

			// Reaching the closed size finishes a dismissal. The close callback fires once and is
			// cleared, the cached detail is dropped, the root is hidden and the static reference
			// in CommonUserStatus is cleared.
			if((float)mRootScale.y == 0.01f) {
				if(mCloseCb != null) {
					mCloseCb(mCommentUpdated ? mFriendAction.GetCachedPlayerDetail() : null);
				}
				mCloseCb = null;
				mFriendAction.NullCachedPlayerDetail();
				DeactiveGo();
				CommonUserStatus.mMenuCommonUserStatus = null;
			}
		}

		// Runs every frame, whether or not an ease is active, so the model can attach as soon as
		// it has loaded.
		if(mCharacterStatus != null) {
			mCharacterStatus.UpdateActor();
		}
	}


	/// <summary>
	/// Holds the profile's detail and the caller's button callbacks. Each callback is one-shot: it
	/// is invoked with the cached detail after its action and then set to null, so it fires again
	/// only after another SetFriendAction.
	/// </summary>
	private class FriendAction {
		private PlayerDetailBtnCb mCancelBtnCb;
		private PlayerDetailBtnCb mChatBtnCb;
		private PlayerDetailBtnCb mFriendRequestingBtnCb;
		private PlayerDetailBtnCb mLimitReachedBtnCb;
		private PlayerDetailBtnCb mUnfriendBtnCb;
		private PlayerDetailBtnCb mYesBtnsCb;
		private PlayerDetailBtnCb mNoBtnsCb;
		private PlayerData.Detail mCachePlayerDetail;

		private GameObject mLimitReachedBtn;
		private GameObject mFriendRequestingBtn;
		private GameObject mUnfriendBtn;
		private GameObject mChatBtn;
		private GameObject mCancelBtn;
		private GameObject mYesNoBtn;


		/// <summary>
		/// Hides three buttons at construction; the chat, cancel and yes/no buttons keep their
		/// scene state until SetFriendAction runs. No click handler is attached to the
		/// limit-reached button here.
		/// </summary>
		public FriendAction(Transform root) {
			mLimitReachedBtn = root.BrutalFind("FriendActions/LimitReachedBtn").gameObject;
			mLimitReachedBtn.SetActive(false);
			mFriendRequestingBtn = root.BrutalFind("FriendActions/FriendRequestingBtn").gameObject;
			EventListener.Get(mFriendRequestingBtn).mOnClick = FriendRequestingBtnClicked;
			mFriendRequestingBtn.SetActive(false);

			mUnfriendBtn = root.BrutalFind("FriendActions/UnfriendBtn").gameObject;
			EventListener.Get(mUnfriendBtn).mOnClick = UnfriendBtnClicked;
			mUnfriendBtn.SetActive(false);
			mChatBtn = root.BrutalFind("FriendActions/ChatBtn").gameObject;
			EventListener.Get(mChatBtn).mOnClick = ChatBtnClicked;

			mCancelBtn = root.BrutalFind("FriendActions/CancelBtn").gameObject;
			EventListener.Get(mCancelBtn).mOnClick = CancelBtnClicked;

			mYesNoBtn = root.BrutalFind("FriendActions/YesNoBtns").gameObject;
			EventListener.Get(mYesNoBtn.BrutalFind("YesBtn")).mOnClick = YesBtnClicked;
			EventListener.Get(mYesNoBtn.BrutalFind("NoBtn")).mOnClick = NoBtnClicked;
		}


		public PlayerData.Detail GetCachedPlayerDetail() {
			return mCachePlayerDetail;
		}
		public void NullCachedPlayerDetail() {
			mCachePlayerDetail = null;
		}


		/// <summary>
		/// Stores the detail and callbacks, then chooses the button set from the override if one is
		/// given, or from detail.actorStat otherwise.
		/// </summary>
		public void SetFriendAction(PlayerData.Detail playerDetail, PlayerDetailBtnCb cancelBtnCb=null, PlayerDetailBtnCb chatBtnCb=null, PlayerDetailBtnCb friendRequestingBtnCb=null, PlayerDetailBtnCb limitReachedBtnCb=null, PlayerDetailBtnCb unfriendBtnCb=null, PlayerDetailBtnCb yesBtnsCb=null, PlayerDetailBtnCb noBtnsCb=null, PlayerData.FRIEND_STAT? overridenFndStat = null) {
			mCachePlayerDetail = playerDetail;
			mCancelBtnCb = cancelBtnCb;
			mChatBtnCb = chatBtnCb;
			mFriendRequestingBtnCb = friendRequestingBtnCb;
			mLimitReachedBtnCb = limitReachedBtnCb;
			mUnfriendBtnCb = unfriendBtnCb;
			mYesBtnsCb = yesBtnsCb;
			mNoBtnsCb = noBtnsCb;
			if(overridenFndStat != null) {
				SetFriendAction((PlayerData.FRIEND_STAT)overridenFndStat);
			} else {
				SetFriendAction(playerDetail.actorStat);
			}
		}
		/// <summary>
		/// Hides the five toggled buttons, then shows one set: NO shows request, FRIEND shows
		/// unfriend and chat, ACCEPT shows yes and no, and REQUEST shows cancel. Any other status
		/// leaves all five hidden. The limit-reached button is not touched.
		/// </summary>
		public void SetFriendAction(PlayerData.FRIEND_STAT act) {
			mChatBtn.SetActive(false);
			mFriendRequestingBtn.SetActive(false);
			mUnfriendBtn.SetActive(false);
			mYesNoBtn.SetActive(false);
			mCancelBtn.SetActive(false);

			if(act == PlayerData.FRIEND_STAT.NO) {
				mFriendRequestingBtn.SetActive(true);
			} else if(act == PlayerData.FRIEND_STAT.FRIEND) {
				mUnfriendBtn.SetActive(true);
				mChatBtn.SetActive(true);
			} else if(act == PlayerData.FRIEND_STAT.ACCEPT) {
				mYesNoBtn.SetActive(true);
			} else if(act == PlayerData.FRIEND_STAT.REQUEST) {
				mCancelBtn.SetActive(true);
			}
		}


		private void LimitReachedBtnClicked(GameObject go) {
			if(mLimitReachedBtnCb != null) {
				mLimitReachedBtnCb(mCachePlayerDetail);
				mLimitReachedBtnCb = null;
			}
		}
		/// <summary>
		/// Does nothing without a chat callback. Outside the "Friend" scene, it flags m_isMoveChat
		/// and loads that scene before invoking the callback.
		/// </summary>
		private void ChatBtnClicked(GameObject go) {
			if(mChatBtnCb != null) {
				if(Application.loadedLevelName.Equals("Friend") == false) {
					UserStatus status = Singleton<UserStatus>.GetInstance();
					status.m_isMoveChat = true;
					Dorbetor.Scene.LoadLevel("Friend", false);
				}

				mChatBtnCb(mCachePlayerDetail);
				mChatBtnCb = null;
			}
		}
		/// <summary>
		/// If the player appears in UserStatus.findFriends, the first entry with a matching id is
		/// sent; otherwise the request is built from the cached id and name.
		/// </summary>
		private void FriendRequestingBtnClicked(GameObject go) {
			UserStatus status = Singleton<UserStatus>.GetInstance();
			if(status.findFriends != null) {
				for(int i=0, iMax=status.findFriends.Count; i<iMax; i++) {
					if(status.findFriends[i].id == mCachePlayerDetail.id) {
						MonoSingleton<RequestManager>.GetInstance().FriendRequestingBtnClicked(status.findFriends[i], FriendRequestingCb);
						return;
					}
				}
			}
			// Actor list
			MonoSingleton<RequestManager>.GetInstance().FriendRequestingBtnClicked((long)mCachePlayerDetail.id, mCachePlayerDetail.actorName, FriendRequestingCb);
		}
		/// <summary>
		/// Reads the first entry of orderFriendReq. OVER returns to the request button and fires
		/// the limit callback, REQUESTED and SUCCESS both show cancel, ALREADY shows the friend
		/// set, and any other value leaves the buttons as they are. The requesting callback fires
		/// whatever the result.
		/// </summary>
		private void FriendRequestingCb() {
			switch(Singleton<UserStatus>.GetInstance().orderFriendReq[0]) {
				case OrderData.FRIEND_RESULT.OVER:
					SetFriendAction(PlayerData.FRIEND_STAT.NO);
					if(mLimitReachedBtnCb != null) {
						mLimitReachedBtnCb(mCachePlayerDetail);
						mLimitReachedBtnCb = null;
					}
					break;

				case OrderData.FRIEND_RESULT.REQUESTED:
					SetFriendAction(PlayerData.FRIEND_STAT.REQUEST);
					break;

				case OrderData.FRIEND_RESULT.ALREADY:
					SetFriendAction(PlayerData.FRIEND_STAT.FRIEND);
					break;

				case OrderData.FRIEND_RESULT.SUCCESS:
					SetFriendAction(PlayerData.FRIEND_STAT.REQUEST);
					break;
			}

			if(mFriendRequestingBtnCb != null) {
				mFriendRequestingBtnCb(mCachePlayerDetail);
				mFriendRequestingBtnCb = null;
			}
		}


		private void UnfriendBtnClicked(GameObject go) {
			MonoSingleton<RequestManager>.GetInstance().UnfriendBtnClicked(mCachePlayerDetail.id, mCachePlayerDetail.actorName, UnfriendRequestCb);
		}
		/// <summary>
		/// A true first entry in orderFriendDel returns to the request button; the unfriend
		/// callback fires either way.
		/// </summary>
		private void UnfriendRequestCb() {
			if(Singleton<UserStatus>.GetInstance().orderFriendDel[0]) {
				SetFriendAction(PlayerData.FRIEND_STAT.NO);
			}

			if(mUnfriendBtnCb != null) {
				mUnfriendBtnCb(mCachePlayerDetail);
				mUnfriendBtnCb = null;
			}
		}


		private void CancelBtnClicked(GameObject go) {
			MonoSingleton<RequestManager>.GetInstance().CancelBtnClicked(mCachePlayerDetail.id, CancelRequestCb);
		}
		/// <summary>
		/// A true first entry in orderFriendCancel returns to the request button; the cancel
		/// callback fires either way.
		/// </summary>
		private void CancelRequestCb() {
			if(Singleton<UserStatus>.GetInstance().orderFriendCancel[0]) {
				SetFriendAction(PlayerData.FRIEND_STAT.NO);
			}

			if(mCancelBtnCb != null) {
				mCancelBtnCb(mCachePlayerDetail);
				mCancelBtnCb = null;
			}
		}


		private void YesBtnClicked(GameObject go) {
			MonoSingleton<RequestManager>.GetInstance().YesBtnClicked(mCachePlayerDetail.id, YesRequestCb);
		}
		/// <summary>
		/// Leaves the buttons unchanged and only forwards the result to the yes callback.
		/// </summary>
		private void YesRequestCb() {
			if(mYesBtnsCb != null) {
				mYesBtnsCb(mCachePlayerDetail);
				mYesBtnsCb = null;
			}
		}


		private void NoBtnClicked(GameObject go) {
			MonoSingleton<RequestManager>.GetInstance().NoBtnClicked(mCachePlayerDetail.id, NoRequestCb);
		}
		/// <summary>
		/// A true first entry in orderFriendReject returns to the request button; the no callback
		/// fires either way.
		/// </summary>
		private void NoRequestCb() {
			if(Singleton<UserStatus>.GetInstance().orderFriendReject[0]) {
				SetFriendAction(PlayerData.FRIEND_STAT.NO);
			}

			if(mNoBtnsCb != null) {
				mNoBtnsCb(mCachePlayerDetail);
				mNoBtnsCb = null;
			}
		}
	}


	private class PlayerStatus {
		private UILabel mNameText;
		private UILabel mIdText;
		private UILabel mLvText;
		private UILabel mLastSeenText;


		public PlayerStatus(Transform root) {
			mNameText = root.BrutalFind("PlayerStatus/PlayerNameField/Text").GetComponent<UILabel>();
			mIdText = root.BrutalFind("PlayerStatus/IdField/Text").GetComponent<UILabel>();
			mLvText = root.BrutalFind("PlayerStatus/PlayerLvField/Text").GetComponent<UILabel>();
			mLastSeenText = root.BrutalFind("PlayerStatus/LastSeenField/Text").GetComponent<UILabel>();
		}


		/// <summary>
		/// A null or empty override falls back to the detail's last-login string with a fixed
		/// suffix appended.
		/// </summary>
		public void SetData(PlayerData.Detail detail, string overridenLoginTime) {
			mNameText.text = detail.actorName;
			mIdText.text = detail.searchId;
			mLvText.text = detail.level.ToString();
			if(String.IsNullOrEmpty(overridenLoginTime)) {
				mLastSeenText.text = detail.lastLoginTimeStr + "前";
			} else {
				mLastSeenText.text = overridenLoginTime;
			}
		}
	}


	private class CharacterStatus {
		private UILabel mActorScoreLbl;
		private UILabel mAtkLbl;
		private UILabel mDefLbl;
		private UILabel mHpLbl;
		private UILabel mMatkLbl;
		private UILabel mMdefLbl;
		private Transform mTrActorBase;
		private MenuModelView mModelView;

		/// <summary>
		/// mIsShowActor marks that a model was requested, and mIsSetActor marks that it has been
		/// attached.
		/// </summary>
		private bool mIsShowActor = false;
		private bool mIsSetActor = false;

		// 初回用.
		private bool mIsDispStart = false;


		public CharacterStatus(Transform root) {
			mActorScoreLbl = root.BrutalFind("CharacterStatus/TotalField/Text").GetComponent<UILabel>();
			mAtkLbl = root.BrutalFind("CharacterStatus/AtkField/Text").GetComponent<UILabel>();
			mDefLbl = root.BrutalFind("CharacterStatus/DefField/Text").GetComponent<UILabel>();
			mHpLbl = root.BrutalFind("CharacterStatus/HpField/Text").GetComponent<UILabel>();
			mMatkLbl = root.BrutalFind("CharacterStatus/MatkField/Text").GetComponent<UILabel>();
			mMdefLbl = root.BrutalFind("CharacterStatus/MdefField/Text").GetComponent<UILabel>();
			Transform obj = root.BrutalFind("CharacterStatus/ActorBase");
			mModelView = obj.GetComponent<MenuModelView>();
			mTrActorBase = obj.BrutalFind("Target/Root");
		}


		/// <summary>
		/// Writes the stats, then asks CommonActor to build the model; the NPC flag is true when
		/// actorStat is NPC. The flags reset below make UpdateActor attach the new model once it
		/// exists.
		/// </summary>
		public void SetData(PlayerData.Detail detail) {
			mActorScoreLbl.text = detail.actorScore.ToString();
			mAtkLbl.text = detail.actorPhysicAtk.ToString();
			mDefLbl.text = detail.actorPhysicDef.ToString();
			mHpLbl.text = detail.baseHp.ToString();
			mMatkLbl.text = detail.actorMagicAtk.ToString();
			mMdefLbl.text = detail.actorMagicDef.ToString();

			// プレイヤー選択画面.
			bool IsPlayerSel = true;
			MonoSingleton<CommonActor>.GetInstance().Create(detail.id,
			                                                detail.actorStat == PlayerData.FRIEND_STAT.NPC, false, IsPlayerSel);

			// 画像切り替え通知.
			mIsShowActor = true;
			mIsSetActor = false;

			// Clears any pending start from a previous player, so the new model is not scaled up
			// before it is attached.
			mIsDispStart = false;
		}


		// 表示アクター切り替え.
		public void UpdateActor() {
			// 初回用.
			if (mIsDispStart) {
				CommonActor cmnActor = MonoSingleton<CommonActor>.GetInstance();
				if (cmnActor.actor != null) {
					Transform tmAc = cmnActor.actor.transform;
					tmAc.localScale = Vector3.one;
					cmnActor.SetAnimStand();
					mIsDispStart = false;
				}
			}


			if ((mIsShowActor == true) && (mIsSetActor == false)) {
				Dorbetor.Log.i ("Update actor[UserStatus]");

				CommonActor cmnActor = MonoSingleton<CommonActor>.GetInstance();
				// Until CommonActor has built the model this block does nothing, and it is retried
				// on every call.
				if (cmnActor.actor != null) {
					// Actor.
					mModelView.SetScale(mModelView.MinScale);
					cmnActor.actor.GetComponent<SkinnedMeshRenderer>().updateWhenOffscreen = true;
					cmnActor.SetLightProbe(0);
					cmnActor.SetLayerGui();		// レイヤーを GUI にする.
					mTrActorBase.gameObject.SetActive(true);
					Transform tmAc = cmnActor.actor.transform;
					tmAc.parent = mTrActorBase;
					tmAc.localPosition = Vector3.zero;
					// Zero scale keeps the model invisible for the frame between attaching and
					// starting.
					tmAc.localScale = Vector3.zero;
					tmAc.rotation = Quaternion.identity;
					tmAc.gameObject.SetActive(true);

					mIsSetActor = true;

					// アニメーション番号により、開始を遅延.
					mIsDispStart = true;

					// 深度はカードより手前とする.
					cmnActor.SetUIDepth(mTrActorBase, 6200, true);
				}
			}
		}
	}


	/// <summary>
	/// Manages the comment field and either an equipment panel or a single card icon, plus an
	/// optional pickup banner. It also decides on dismissal whether the edited comment must be sent
	/// to the server.
	/// </summary>
	private class CardStatus {
		private UILabel mUserCommentText;
		private Texture mBlankCardTex;

		private TextureAssetCallBack mCardIconSCb;
		private UITexture mCardIconS;

		private GameObject mEditCommentBtn;
		private UIInputLostFocusSubmit mEditCommentInput;
		private Collider mEditCommentCollider;

		private PlayerData.Detail mUserdetail;

		private EqSet mEqSet;
		private PickupPlayer mPickupPlayer;


		public CardStatus(Transform root) {
			if(mBlankCardTex == null) {
				mBlankCardTex = (Texture)Resources.Load("Menu/card_blank_s", typeof(Texture));
			}

			// The layout decides the content: with an EqSet child, five equipment icons are used;
			// otherwise the single CardIconS texture is used. A PicupPlayer child is optional.
			Transform tr = root.BrutalFind("EqSet", false);
			if(tr != null) {
				mEqSet = new EqSet(tr);
			} else {
				mCardIconS = root.BrutalFind("CardIconS").GetComponent<UITexture>();
			}

			tr = root.BrutalFind("PicupPlayer", false);
			if(tr != null) {
				mPickupPlayer = new PickupPlayer(tr);
			}

			mUserCommentText = root.BrutalFind("PlayerStatus/UserComment/Text").GetComponent<UILabel>();
			mEditCommentInput = root.BrutalFind("PlayerStatus/UserComment").GetComponent<UIInputLostFocusSubmit>();
			// Kept so SetData can enable or disable the input and its collider together.
			mEditCommentCollider = mEditCommentInput.collider;
			mEditCommentBtn = root.BrutalFind("FriendActions/EditCommentBtn").gameObject;
			EventListener.Get(mEditCommentBtn).mOnClick = EditCommentBtnClicked;
		}
		public void Uninit() {
			mBlankCardTex = null;
		}
		/// <summary>
		/// Clears the handlers installed by SetData.
		/// </summary>
		public void UnSetData() {
			mEditCommentInput.onValidate = null;
			mEditCommentInput.onSubmit = null;
			mEditCommentInput.onLostFocus = null;
		}


		/// <summary>
		/// Only the USER status, after any override, makes the comment editable, with the input
		/// preloaded with the stored message. Every other status disables the input and its
		/// collider and hides the edit button.
		/// </summary>
		public void SetData(PlayerData.Detail detail, PlayerData.FRIEND_STAT? overridenFndStat = null) {
			mUserdetail = detail;
			mUserCommentText.text = detail.message;

			PlayerData.FRIEND_STAT actor_stat = detail.actorStat;
			if(overridenFndStat != null) {
				actor_stat = (PlayerData.FRIEND_STAT)overridenFndStat;
			}
			if(actor_stat == PlayerData.FRIEND_STAT.USER) {
				mEditCommentBtn.SetActive(true);
				mEditCommentInput.enabled = mEditCommentCollider.enabled = true;
				mEditCommentInput.value = detail.message;
			} else {
				mEditCommentBtn.SetActive(false);
				mEditCommentInput.enabled = mEditCommentCollider.enabled = false;
			}

			if(mEqSet != null) {
				mEqSet.SetData(detail, mBlankCardTex);

			} else {
				// Shows the blank card until the icon loads. Any loader from the previous showing
				// is marked stopped before a new one replaces it.
				mCardIconS.mainTexture = mBlankCardTex;
				if(mCardIconSCb != null) {
					mCardIconSCb.stop = true;
				}
				mCardIconSCb = new TextureAssetCallBack(ref mCardIconS, string.Empty, detail.actorIconS);

				EventListener.Get(mCardIconS.gameObject).mCardData = detail.weapon;
			}

			if(mPickupPlayer != null) {
				mPickupPlayer.SetData(detail);
			}

			// Pressing Enter and losing focus both go through OnUserCommentSubmit.
			mEditCommentInput.EnterToSubmitCb(OnUserCommentSubmit);
			mEditCommentInput.onLostFocus = new List<EventDelegate> {new EventDelegate(OnUserCommentSubmit)};
		}


		private char NoEndline(string text, int charIndex, char addedChar) {
			if(addedChar == '\n') {
				return '\0';
			} else {
				return addedChar;
			}
		}
		private void OnUserCommentSubmit() {
			mEditCommentInput.InvalidCharValidator();
			ArpgExtensions.DeselectAndUpdateDefault(mEditCommentInput);
		}

		/// <summary>
		/// Sends a request only when the input is enabled and the label text differs from the
		/// message stored at SetData. For example, stored "hi" edited to "hello" sends "hello" and
		/// later calls requestCb. Unchanged text, or someone else's profile, calls noRequestCb
		/// synchronously.
		/// </summary>
		public void DismissAndUpdateDb(RequestManager.RequestCb requestCb, RequestManager.RequestCb noRequestCb) {
			if(mEditCommentInput.enabled && (mUserCommentText.text != mUserdetail.message)) {
				MonoSingleton<RequestManager>.GetInstance().RequestUpdatingUserComment(requestCb, mUserCommentText.text);
			} else {
				noRequestCb();
			}
		}


		/// <summary>
		/// Selecting the input starts editing.
		/// </summary>
		private void EditCommentBtnClicked(GameObject go) {
			mEditCommentInput.isSelected = true;
		}


		// 所持装備.
		private class EqSet {
			private UITexture mWeaponTex;
			private UITexture mArmorTex;
			private UITexture mHelmetTex;
			private UITexture mRingTex;
			private UITexture mAmuletTex;

			private TextureAssetCallBack mWeaponCb;
			private TextureAssetCallBack mArmorCb;
			private TextureAssetCallBack mHelmetCb;
			private TextureAssetCallBack mRingCb;
			private TextureAssetCallBack mAmuletCb;


			public EqSet(Transform root) {
				mWeaponTex = root.BrutalFind("WeaponIcon").GetComponent<UITexture>();
				mArmorTex = root.BrutalFind("ArmorIcon").GetComponent<UITexture>();
				mHelmetTex = root.BrutalFind("HelmetIcon").GetComponent<UITexture>();
				mRingTex = root.BrutalFind("RingIcon").GetComponent<UITexture>();
				mAmuletTex = root.BrutalFind("AmuletIcon").GetComponent<UITexture>();
			}

			
			/// <summary>
			/// For any profile other than the current user's, every equipped card's state is
			/// overwritten with PRESENT on the shared detail object before the icons are set.
			/// </summary>
			public void SetData(PlayerData.Detail detail, Texture blankCardTex) {
				// フレンド情報の場合は所持、フレンドゲージが使用不可.
				if(detail.id != Singleton<UserStatus>.GetInstance().userId) {
					detail.weapon.state = CardData.STATE.PRESENT;
					detail.armor.state = CardData.STATE.PRESENT;
					detail.helmet.state = CardData.STATE.PRESENT;
					detail.ring.state = CardData.STATE.PRESENT;
					detail.amulet.state = CardData.STATE.PRESENT;
				}

				// 装備.
				SetTex (ref blankCardTex, ref mWeaponCb, ref mWeaponTex, ref detail.weapon);
				SetTex (ref blankCardTex, ref mArmorCb, ref mArmorTex, ref detail.armor);
				SetTex (ref blankCardTex, ref mHelmetCb, ref mHelmetTex, ref detail.helmet);
				SetTex (ref blankCardTex, ref mRingCb, ref mRingTex, ref detail.ring);
				SetTex (ref blankCardTex, ref mAmuletCb, ref mAmuletTex, ref detail.amulet);
			}


			/// <summary>
			/// Gets the tex.
			/// </summary>
			/// <param name="blankImg">Blank image.</param>
			/// <param name="cb">Call back.</param>
			/// <param name="tex">Tex.</param>
			/// <param name="cd">Card Data.</param>
			private void SetTex(ref Texture blankImg, ref TextureAssetCallBack cb, ref UITexture tex, ref CardData cd) {
				// Shows the blank image first and stops the slot's previous loader. A positive
				// stdId starts loading the card's small icon and attaches the card to the icon's
				// listener; zero or below leaves the slot blank and clears the attached card.
				tex.mainTexture = blankImg;
				if(cb != null) {
					cb.stop = true;
				}
				if(0 < cd.stdId) {
					cb = new TextureAssetCallBack(ref tex, string.Empty, cd.fileIconS);
					EventListener.Get(tex.gameObject).mCardData = cd;

				} else {
					EventListener.Get(tex.gameObject).mCardData = null;
				}
			}
		}


		private class PickupPlayer {
			private UILabel mPlyrNameLbl;
			private UITexture mBorderTex;
			private TextureAssetCallBack mBorderTexCb;


			public PickupPlayer(Transform root) {
				mBorderTex = root.GetComponent<UITexture>();
				mPlyrNameLbl = root.BrutalFind("PlayerName").GetComponent<UILabel>();
			}


			/// <summary>
			/// If either the pickup message or the border name is null or empty, the whole banner
			/// object is hidden. Otherwise the message is converted for display and a new border
			/// loader replaces the stopped previous one.
			/// </summary>
			public void SetData(PlayerData.Detail detail) {
				if(String.IsNullOrEmpty(detail.pickupMes) || String.IsNullOrEmpty(detail.pickupBorder)) {
					mBorderTex.gameObject.SetActive(false);

				} else {
					mPlyrNameLbl.text = detail.pickupMes.ConvMesString();

					if(mBorderTexCb != null) {
						mBorderTexCb.stop = true;
					}
					mBorderTexCb = new TextureAssetCallBack(ref mBorderTex, String.Empty, detail.pickupBorder);
				}
			}
		}
	}
}
