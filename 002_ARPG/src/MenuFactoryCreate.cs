/*
 * A factory production panel that slides in from the side, shows the chosen factory's item name,
 * heading, icon and remaining time, and plays different effects for ongoing, fairy-finished,
 * completed and cancelled production. SetBegin fills the labels from the player's factory entry,
 * registers the gamepad focus colliders and eases the panel's x from 1000 to 186, while SetEnd
 * stops every effect and eases it back. LateUpdate moves the panel while that ease runs and, once
 * the panel has arrived, polls the remaining time each frame, which drives SetProductionAnim
 * through the ProductionState values. Nested helper classes each wrap one effect.
 */
using UnityEngine;

public class MenuFactoryCreate : MonoBhvEx {
	/// <summary>
	/// Set by SetEnd and read by SetCreateInfo, which picks Cancled instead of Completed when the
	/// time runs out; SetBegin does not reset it.
	/// </summary>
	bool mIsCalcelEnd;

	/// <summary>
	/// LateUpdate compares the eased x with these two values by exact equality to detect that the
	/// slide has arrived.
	/// </summary>
	readonly float	mShowX = 186f;
	readonly float	mHideX = 1000f;

	/// <summary>
	/// 100 acts as "no factory chosen": SetCreateInfo returns early for it; any other value indexes
	/// playerFactories.
	/// </summary>
	int m_type = 100;

	MenuBtnFairy	mMenuBtnFairyRef = null;
	UILabel			m_createItemName;
	UILabel			mHeadingLabel;
	UILabel			m_createItemTime;
	UITexture		m_createItemIcon;

	TextureAssetCallBack	m_iconCallBack;

	public MenuCreateItemBtnTarget	m_btnDecide;
	CustomEase.EaseVal	mPosXEv;
	ProductionState		mProductionState;

	FairyCompletionAnim	mFairyCompletionAnim;
	FairyCompletedAnim	mFairyCompletedAnim;
	StateOngoingAnim	mStateOngoingAnim;
	StateCompletedAnim	mStateCompletedAnim;

	public bool isFairyAnimEnd{
		get{ return mFairyCompletionAnim.isEnd; }
	}
	public float animEndTime{
		get{ return mFairyCompletionAnim.animEndTime; }
	}

	/// <summary>
	/// Does nothing when the state is unchanged, so the per-frame polling can call it freely
	/// without restarting effects. An oldState of None means the panel has just opened, so effects
	/// get short delays that let the 0.5 s slide-in progress first.
	/// </summary>
	public void SetProductionAnim(ProductionState productionState)
	{
		if(mProductionState != productionState)
		{
			ProductionState oldState = mProductionState;
			mProductionState = productionState;
			switch(productionState)
			{
				case ProductionState.OnGoing:
					mMenuBtnFairyRef.Activate(false);
					mStateCompletedAnim.Hide();
					mStateOngoingAnim.Show();
					m_createItemIcon.color = ArpgExtensions.mColorGray;
					// For example, opening straight into production fades the ongoing label in
					// after 0.3 s; switching from another state fades it in at once.
					mStateOngoingAnim.SetDelay(oldState == ProductionState.None ? 0.3f: 0f);
					break;

				case ProductionState.UseFairy:
					mStateCompletedAnim.Hide();
					mStateOngoingAnim.Hide();
					mFairyCompletionAnim.Start();
					mMenuBtnFairyRef.Deactivate(false);
					break;

				// Transient state: stops the fairy burst and recurses into Completed, so
				// mProductionState ends as Completed and the recursion sees UseFairyAnimEnd as
				// oldState, giving the completed particles zero delay.
				case ProductionState.UseFairyAnimEnd:
					mFairyCompletionAnim.Stop();
					SetProductionAnim(ProductionState.Completed);
					break;

				case ProductionState.Completed:
				case ProductionState.Cancled:
					m_createItemIcon.color = ArpgExtensions.mColorWhite;
					// The completed label's delay is only set on opening; otherwise it keeps
					// whatever value was last assigned.
					if(oldState == ProductionState.None)
					{
						mStateCompletedAnim.SetDelay(0.3f);
						mFairyCompletedAnim.SetDelay(0.5f);
						
					}
					else
					{
						mFairyCompletedAnim.SetDelay(0f);
					}
					mMenuBtnFairyRef.Deactivate(false);
					mStateOngoingAnim.Hide();
					// A cancelled production only resets the icon colour and time text, without
					// the completion effects.
					if(mProductionState != ProductionState.Cancled)
					{
						mFairyCompletedAnim.Start();
						mStateCompletedAnim.Show();
					}
					string resultString;
					// Shows the text that GetRemainTime yields for an end time of zero as the
					// finished display.
					Utility.GetRemainTime(0, out resultString);
					m_createItemTime.text = resultString;
					break;
			}
		}
	}
	public MenuBtnFairy menuBtnFairyRef{
		set{mMenuBtnFairyRef = value;}
	}
	public int type{
		set{
			m_type = value;
			// The button is updated only if it has been assigned.
			if( m_btnDecide )
			{
				m_btnDecide.type = this.m_type;
			}
		}
	}

	/// <summary>
	/// The two 3D effects are moved to the icon's world position so their particles appear over the
	/// icon. The panel starts inactive at x = 1000, and the ease starts at the same value, so
	/// nothing moves until SetBegin.
	/// </summary>
	protected override void OnInit()
	{
		m_createItemIcon   = this.transform.Find("ItemIcon").GetSafeComponent<UITexture>();

		Transform root3d = UIRoot3D.GetTransform.Find("MenuPanel3D/MenuFactoryMain");
		mFairyCompletionAnim = new FairyCompletionAnim(root3d);
		mFairyCompletedAnim = new FairyCompletedAnim(root3d);
		root3d.BrutalFind("MenuFactoryCompletionEffect", true).transform.position = this.m_createItemIcon.transform.position;
		root3d.BrutalFind("MenuFactoryCompletedEffect", true).transform.position = this.m_createItemIcon.transform.position;
		mStateOngoingAnim = new StateOngoingAnim(this.transform.Find("StateAnimWrapper/OnGoing"));
		mStateCompletedAnim = new StateCompletedAnim(this.transform.Find("StateAnimWrapper/Completed"));

		this.m_createItemTime   = this.transform.Find("ProductionRemainingTime/Text").GetSafeComponent<UILabel>();
		this.m_createItemName   = this.transform.Find("ItemName").GetSafeComponent<UILabel>();
		this.mHeadingLabel = this.transform.Find("Heading/Text").GetSafeComponent<UILabel>();

		m_btnDecide.Init();
		m_btnDecide.factoryCreate = this;
		mPosXEv = new CustomEase.EaseVal(mHideX, null);
		Vector3 pos = this.transform.localPosition;
		pos.x = mHideX;
		this.transform.localPosition = pos;
		gameObject.SetActive(false);
	}

	protected override void LateInit(){}
	protected override void UnLateInit(){}

	/// <summary>
	/// Reaching 186 marks the panel Activated; reaching 1000 marks it Deactivated and deactivates
	/// it, which also resets the production state.
	/// </summary>
	void LateUpdate() {
		if(mPosXEv.Step())
		{
			Vector3 pos = this.transform.localPosition;
			pos.x = mPosXEv.Get();
			this.transform.localPosition = pos;
			if (pos.x == mShowX)
			{
				mMachineState = MachineState.Activated;
			}
			else if (pos.x == mHideX)
			{
				mMachineState = MachineState.Deactivated;
				EventSetActiveFalse();
			}
		}
		else if (mMachineState == MachineState.Activated)
		{
			// isAnimEnded is checked before SetCreateInfo so the fairy path reaches Completed
			// first. Reading it disarms the timer, so it reports true only once per fairy Start.
			if (mFairyCompletionAnim.isAnimEnded)
			{
				SetProductionAnim(ProductionState.UseFairyAnimEnd);
			}
			SetCreateInfo(true);
			mStateOngoingAnim.Step();
			mStateCompletedAnim.Step();
		}
	}
	/// <summary>
	/// Requires m_type to be a valid key of playerFactories. The [item] and [num] pairs are
	/// placeholder and replacement strings for the two message templates.
	/// </summary>
	void SetData()
	{
		var	userStatus = Singleton<UserStatus>.GetInstance();
		m_btnDecide.type = m_type;
		Dorbetor.Log.i("SetData: "+m_type);
		PlayerData.Factory factoryData = userStatus.playerFactories[m_type];
		m_createItemName.text = TextResSwapper.GetMsg("MenuFactoryCreateName", true, new string[]{"[item]", factoryData.createName, "[num]", factoryData.createNum.ToString()});
		mHeadingLabel.text = TextResSwapper.GetMsg("MenuFactoryCreateTitle", true, new string[]{"[item]", factoryData.createName, "[num]", factoryData.createNum.ToString()});
		this.m_createItemIcon.gameObject.SetActive(true);
		EventListener.Get(this.m_createItemIcon.gameObject).mStdId = userStatus.playerFactories[m_type].stdId;

		// 	工房素材アイコンの設定
		m_iconCallBack = new TextureAssetCallBack(ref this.m_createItemIcon,
								string.Empty,
								userStatus.playerFactories[m_type].fileCreateIcon
								);

		// Called with IsUpdate false, so an unfinished production moves to OnGoing here.
		SetCreateInfo(false);
		string resultString;
		long   diffSec;
		bool   bComplete = Utility.GetRemainTime(Singleton<UserStatus>.GetInstance().playerFactories[m_type].createEndTime, out resultString, out diffSec);

		const KeyboardGamepad.ViewIds	viewId = KeyboardGamepad.ViewIds.FACTORY_CREATING_START;
		// The first open creates the gamepad view over four colliders; later opens restart it.
		if(!KeyboardGamepad.ViewExist(viewId))
		{
			KeyboardGamepad.StartAView(viewId, new[]{this.transform.BrutalFind("BtnDecide", true).collider,
														      this.transform.parent.BrutalFind("MenuFactoryFairyBtn", true).collider,
														      this.transform.parent.BrutalFind("MenuFactoryBanner/BtnFrame", true).collider,
														      GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider}, true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewId);
		}
		// Relies on the enum order: UseFairy, UseFairyAnimEnd, Completed and Cancled all pass.
		if(ProductionState.UseFairy <= mProductionState)
		{
			KeyboardGamepad.EnablingColliders(bComplete );
		}
	}

	void SetCreateInfo(bool IsUpdate = false)
	{
		if (m_type == 100)
		{
			return;
		}

		string resultString;
		long   diffSec;
		bool   bComplete = Utility.GetRemainTime(Singleton<UserStatus>.GetInstance().playerFactories[m_type].createEndTime, out resultString, out diffSec);
		// Applies only while the state is None or OnGoing. Once time is up, it closes the common
		// window and unblocks MenuFactoryMain's receive and cancel handling.
		if(mProductionState <= ProductionState.OnGoing && diffSec <= 0)
		{
			MonoSingleton<CommonWindow>.GetInstance().Close();

			var mMenuFactoryMainRef = GameObject.Find("MenuPanel/" + "MenuFactoryMain");
			if (mMenuFactoryMainRef != null)
			{
				MenuFactoryMain s = mMenuFactoryMainRef.GetComponent("MenuFactoryMain") as MenuFactoryMain;
				if (s != null)
				{
					s.UnBlockReceiveOrCancel();
				}
			}
		}
		// The per-frame calls (IsUpdate true) only refresh the time text. Only SetData's call can
		// switch from None, Cancled or Completed back to OnGoing.
		if(!bComplete)
		{
			m_createItemTime.text = resultString;
			if(!IsUpdate)
			{
				if(mProductionState == ProductionState.None || mProductionState == ProductionState.Cancled || mProductionState == ProductionState.Completed)
				{
					SetProductionAnim(ProductionState.OnGoing);
				}
			}
		}
		else
		{
			// UseFairy and later states are left alone, so a running fairy burst finishes through
			// isAnimEnded rather than being cut short here.
			if(mProductionState <= ProductionState.OnGoing)
			{
				SetProductionAnim(mIsCalcelEnd ? ProductionState.Cancled : ProductionState.Completed);
			}
		}
	}
	/// <summary>
	/// m_type must be set before SetData, which reads it; the slide starts after the data is
	/// filled.
	/// </summary>
	public void SetBegin(int type)
	{
		SecureInit();

		m_type = type;
		gameObject.SetActive(true);
		SetData();
		SetBeginAnim();
	}

	void SetBeginAnim()
	{
		mMachineState = MachineState.Activating;
		mPosXEv.To(mShowX, 0.5f);
	}
	/// <summary>
	/// Every effect is stopped at once, while the panel itself slides out over 0.5 s. LateUpdate
	/// deactivates it on arrival.
	/// </summary>
	void SetEndAnim()
	{
		mMenuBtnFairyRef.Deactivate(false);
		mStateOngoingAnim.Dismiss();
		mStateCompletedAnim.Dismiss();
		mFairyCompletionAnim.Stop();
		mFairyCompletedAnim.Stop();
		mMachineState = MachineState.Deactivating;
		mPosXEv.To(mHideX, 0.5f);
	}

	public void SetEnd(bool isWithoutEffect)
	{
		// Gamepad input is disabled only when the panel is shown or showing.
		if(mMachineState == MachineState.Activated || mMachineState == MachineState.Activating)
		{
			KeyboardGamepad.DisableTillNextView();
		}
		mIsCalcelEnd = isWithoutEffect;
		SetEndAnim();
	}

	public void EventSetActiveFalse()
	{
		Dorbetor.Log.i(name+": Set Active false.");
		// Resetting to None makes the next open use the opening delays in SetProductionAnim.
		mProductionState = ProductionState.None;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Order matters: SetData and SetCreateInfo compare these values with &lt;=.
	/// </summary>
	public enum ProductionState
	{
		None,
		OnGoing,
		UseFairy,
		UseFairyAnimEnd,
		Completed,
		Cancled
	}
	class FairyCompletionAnim{
		ParticleSystem	mSparkingPtcl;
		ParticleSystem	mCardFlashPtcl;
		Animator		mAnimator;
		float			mCardFlashLength;
		float			mAnimEndTime;
		float			mCompletionAnimTimer;

		public FairyCompletionAnim(Transform root3d){
			root3d.Find("MenuFactoryCompletionEffect").gameObject.SetActive(true);
			mSparkingPtcl	= root3d.Find("MenuFactoryCompletionEffect/particle_yousei/Particle System").particleSystem;
			mCardFlashPtcl	= root3d.Find("MenuFactoryCompletionEffect/particle_yousei/Particle System/card_flash").particleSystem;
			// For example, a start delay of 0.5 s and a duration of 2 s give 1.5 s after Start,
			// which is when isAnimEnded first reports true.
			mCardFlashLength= mCardFlashPtcl.startDelay + mCardFlashPtcl.duration/2f;
			mAnimator		= root3d.Find("MenuFactoryCompletionEffect/particle_yousei").GetComponent<Animator>();
			Stop();
		}

		public void Start()
		{
			mSparkingPtcl.time = 0f;
			mSparkingPtcl.Play();
			mCardFlashPtcl.time = 0f;
			mCardFlashPtcl.Play();
			mAnimator.speed = 1f;
			mAnimator.Play("particle_yousei01", 0, 0f);
			mCompletionAnimTimer = Time.time + mCardFlashLength;
			// The full sparking length, read by isEnd. This is separate from the earlier
			// card-flash deadline.
			mAnimEndTime = Time.time + mSparkingPtcl.startDelay + mSparkingPtcl.duration;
		}
		public void Stop()
		{
			mCompletionAnimTimer = 0f;
			mCardFlashPtcl.time = mSparkingPtcl.time = 0f;
			mSparkingPtcl.Stop();
			mCardFlashPtcl.Stop();
			// Speed zero freezes the animator on its current frame.
			mAnimator.speed = 0f;
		}

		public bool isAnimEnded{
			get{
				// A timer of zero means disarmed, which is the state after Stop or after one true
				// result.
				if(0f < mCompletionAnimTimer && mCompletionAnimTimer < Time.time)
				{
					mCompletionAnimTimer = 0f;
					return true;
				}
				return false;
			}
		}
		public float animEndTime{
			// This returns the card-flash deadline, not mAnimEndTime, and it becomes zero once
			// consumed or stopped.
			get{return mCompletionAnimTimer;}
		}
		public bool isEnd{
			get{return mAnimEndTime < Time.time;}
		}
	
	}

	class FairyCompletedAnim{
		ParticleSystem	mCompletedPtcl;

		public FairyCompletedAnim(Transform root3d){
			root3d.Find("MenuFactoryCompletedEffect").gameObject.SetActive(true);
			mCompletedPtcl	= root3d.Find("MenuFactoryCompletedEffect/Main").particleSystem;
			Stop();
		}

		public void Start()
		{
			mCompletedPtcl.time = 0f;
			mCompletedPtcl.Play();
		}
		public void Stop()
		{
			mCompletedPtcl.time = 0f;
			mCompletedPtcl.Stop();
		}
		public void SetDelay(float delay)
		{
			// The start delay takes effect on the next Play.
			mCompletedPtcl.startDelay = delay;
		}
	}

	/// <summary>
	/// Fades the ongoing container's alpha through an ease that only applies when Step is called
	/// each frame. Hide only fades out and leaves the object active, while Dismiss clears it at
	/// once.
	/// </summary>
	class StateOngoingAnim{
		GameObject		mRootObj;
		UIWidget 		mRootObjWidget;
		CustomEase.EaseVal	mRootObjWidgetAlphaEase = new CustomEase.EaseVal(0f);
		TweenPosition[] mTweens;

		public StateOngoingAnim(Transform root){
			mRootObj			= root.gameObject;
			mRootObjWidget 		= mRootObj.GetSafeComponent<UIWidget>();
			mRootObjWidget.alpha= 0f;
			mTweens				= new TweenPosition[ root.childCount];
			for(int i = 0, length = root.childCount; i < length; i++)
			{
				mTweens[i] = root.GetChild(i).GetComponent<TweenPosition>();
			}
			mRootObj.SetActive(false);
		}
		public void Show(){
			mRootObjWidgetAlphaEase.To(1f, 0.3f);
			for(int i = 0, length = mTweens.Length; i < length; i++)
			{
				// Rewinds each child position tween so the motion restarts with every Show.
				mTweens[i].ResetToBeginning();
			}
			mRootObj.SetActive(true);
		}
		public void Hide(){
			mRootObjWidgetAlphaEase.To(0f, 0.3f);
		}
		public void Dismiss(){
			mRootObjWidget.alpha = 0f;
			mRootObjWidgetAlphaEase.Init(0f);
			mRootObj.SetActive(false);
		}
		public void Step(){
			if(mRootObjWidgetAlphaEase.Step())
			{
				float value = mRootObjWidgetAlphaEase.Get();
				mRootObjWidget.alpha = value;
			}
		}
		public void SetDelay(float time){
			// Sets the ease's pause, which SetProductionAnim uses as a delay before the next fade.
			mRootObjWidgetAlphaEase.pause = time;
		}
	}

	/// <summary>
	/// The completed label bounces from scale 4 down to 1 while fading in. FactoryUpgradedAnim
	/// plays once per Show, on the first Step after the scale ease leaves its pause.
	/// </summary>
	class StateCompletedAnim{
		private bool mExplosiveShown;
		MenuFactoryDetail.FactoryUpgradedAnim mFactoryUpgradedAnim;
		GameObject		mRootObj;
		Transform 		mRoot;
		readonly float	maxScale = 4f;
		UIWidget 		mRootObjWidget;
		CustomEase.EaseVal			mAlphaEase = new CustomEase.EaseVal(0f);
		CustomEase.EaseVal			mScaleEase;
		TweenScale		mTweenScale;

		public StateCompletedAnim(Transform root){
			// The upgraded effect is looked up as a child two levels above the given root.
			mFactoryUpgradedAnim = new MenuFactoryDetail.FactoryUpgradedAnim(root.parent.parent.Find("MenuFactoryUpgradedAnim"), false);
			mRoot				= root;
			mRootObj			= root.gameObject;
			mScaleEase			= new CustomEase.EaseVal(maxScale);
			mRootObjWidget 		= root.Find("Text").GetSafeComponent<UIWidget>();
			mRootObjWidget.alpha= 0f;
			mTweenScale			= root.Find("Text").GetSafeComponent<TweenScale>();
			mRootObj.SetActive(false);
		}
		public void Show(){
			mExplosiveShown = false;
			mAlphaEase.To(1f, 0.3f);
			mScaleEase.To(1f, 1f, CustomEase.EaseFunc.BounceOut);
			mRootObj.SetActive(true);
		}
		void FactoryUpgraded(){}
		public void Hide(){
			// Marking the effect as already shown keeps it from firing while hiding; the scale
			// jumps back to 4 immediately.
			mExplosiveShown = true;
			mAlphaEase.To(0f, 0.3f);
			mScaleEase.Init(maxScale);
		}
		public void Dismiss(){
			mScaleEase.Init(maxScale);
			mRootObjWidget.alpha = 0f;
			mAlphaEase.Init(0f);
			mRootObj.SetActive(false);
			mFactoryUpgradedAnim.Hide();
		}
		public void Step(){
			if(mScaleEase.Step())
			{
				// isPaused stays true during the delay set by SetDelay, so the effect waits until
				// the bounce actually begins.
				if(!mExplosiveShown && !mScaleEase.isPaused)
				{
					mExplosiveShown = true;
					mFactoryUpgradedAnim.Show(FactoryUpgraded, false);
				}
				mRoot.localScale = Vector3.one * mScaleEase.Get();
			}
			if(mAlphaEase.Step())
			{
				mRootObjWidget.alpha = mAlphaEase.Get();
			}
		}
		public void SetDelay(float time){
			mAlphaEase.pause = time;
			// Alpha and scale share one delay so the fade and the bounce start together.
			mScaleEase.pause = time;
		}
	}
}
