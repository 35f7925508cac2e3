/*
 * Drives a factory detail panel that holds two sub-frames, one for producing an item and one for
 * expanding the facility, and sends each setter to the frame picked by mCurrViewMode. SetViewMode
 * must therefore be called before the setters and before activation. Activating shows the chosen
 * frame, binds its cancel button and pushes a keyboard/gamepad event whose select button presses
 * cancel. Deactivating hides the frame and the upgrade animation, then Update disables the object
 * after a short delay, once the frame reports Deactivated. The nested FactoryUpgradedAnim plays
 * the upgrade tweens, sounds and particles, and runs a callback when it ends.
 */
using UnityEngine;

using Dorbetor;

public class MenuFactoryDetail : MonoBhvEx
{
	public enum ViewMode
	{
		None = 0,

		ItemProduction,
		FirmExpanding,
	}

#region window
	private MenuItemProducingFrame mMenuItemProducingFrame;
	private MenuFirmExpandingFrame mMenuFirmExpandingFrame;
	private UILabel mItemProducingCfmBtnLbl;
	private UILabel mFirmExpandingCfmBtnLbl;

	public MenuFactoryMain mMenuFactoryMain;
#endregion

	/// <summary>
	/// None falls into the else branches of most setters, so it behaves like item production there.
	/// OnActivate, Update and CancelClick do nothing for a frame in None.
	/// </summary>
	private ViewMode mCurrViewMode = ViewMode.None;

	private FactoryUpgradedAnim mFactoryUpgradedAnim;
	private Transform mItemProduceCancelBtnTran;
	private Transform mFirmExpandCancelBtnTran;
	/// <summary>
	/// float.MaxValue means no hide is pending, because Update's `mHideCntDown &lt; Time.time` can
	/// never be true with that value.
	/// </summary>
	private float mHideCntDown = float.MaxValue;

	/// <summary>
	/// Write-only. The target frame depends on the current mode, so the mode must be set first.
	/// </summary>
	public GameData.RecipeData recipe
	{
		set 
		{
			if(mCurrViewMode == ViewMode.FirmExpanding)
				mMenuFirmExpandingFrame.Recipe = value;
			else 
				mMenuItemProducingFrame.Recipe = value;
		}
	}
	public void SetHeading1(string label)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mMenuFirmExpandingFrame.SetHeading1(label);
		else 
			mMenuItemProducingFrame.SetHeading1(label);
	}
	public void SetHeading2(string label)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mMenuFirmExpandingFrame.SetHeading2(label);
		else 
			mMenuItemProducingFrame.SetHeading2(label);
	}
	/// <summary>
	/// Only acts in FirmExpanding mode. It also gives lv to the animation, which then shows lv as
	/// "before" and lv + 1 as "after".
	/// </summary>
	public void SetUpgradeLv(int lv)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
		{
			mMenuFirmExpandingFrame.SetUpgradeLv(lv);
			mFactoryUpgradedAnim.SetLvBeforeAfter(lv);
		}
	}
	public void SetConfirmBtnLabel(string label)
	{
		// Both frames' confirm labels get the same text, whatever the mode.
		mItemProducingCfmBtnLbl.text = mFirmExpandingCfmBtnLbl.text = label;
	}
	public void SetMoneyAtHand(int val)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mMenuFirmExpandingFrame.SetMoneyAtHand(val);
		else 
			mMenuItemProducingFrame.SetMoneyAtHand(val);
	}
	public void SetProductionCost(int val)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mMenuFirmExpandingFrame.SetProductionCost(val);
		else 
			mMenuItemProducingFrame.SetProductionCost(val);
	}
	public void SetItemHolding(string titemName, int val)
	{
		// A null name is ignored. FirmExpanding mode deliberately does nothing here.
		if(titemName == null)return;

		if(mCurrViewMode == ViewMode.FirmExpanding){}
		else mMenuItemProducingFrame.SetItemHolding(titemName, val);
	}
	public void ConstructBenefitList(System.Collections.Generic.List<GameData.FactoryItem> newItems
		, System.Collections.Generic.List<GameData.FactoryItem> costDownItems
		, System.Collections.Generic.List<GameData.FactoryItem> spdUpItems)
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mMenuFirmExpandingFrame.ConstructBenefitList(newItems, costDownItems, spdUpItems);
	}
	public void SetViewMode(ViewMode viewMode){mCurrViewMode = viewMode;}
	public bool IsShortMat()
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			return mMenuFirmExpandingFrame.GetIsShortMat();
		else 
			return mMenuItemProducingFrame.GetIsShortMat();
	}
	/// <summary>
	/// True only when the recipe price is strictly greater than the player's money in the
	/// UserStatus singleton, so equal money counts as enough. It reads Recipe from the active
	/// frame, so the recipe must already be set.
	/// </summary>
	public bool IsShortMoney()
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			return mMenuFirmExpandingFrame.Recipe.price > Singleton<UserStatus>.GetInstance().playerState.money;
		else 
			return mMenuItemProducingFrame.Recipe.price > Singleton<UserStatus>.GetInstance().playerState.money;
	}
	

	/// <summary>
	/// The animation is built with the external flag set, which wires the digit sprites, the
	/// black-mask click and the particle object, and leaves the total animation length at 0. Both
	/// confirm buttons go to ConfirmClicked, and the panel ends up hidden.
	/// </summary>
	protected override void OnInit()
	{
		mFactoryUpgradedAnim = 
			new FactoryUpgradedAnim(base.transform.BrutalFind("MenuFactoryUpgradedAnim"), true);
			
		// The null checks let a second OnInit keep frames that were already looked up.
		if(mMenuItemProducingFrame == null)
		{
			Transform found = base.transform.BrutalFind("MenuItemProducingFrame");
			mMenuItemProducingFrame = found.GetSafeComponent<MenuItemProducingFrame>();
			mMenuItemProducingFrame.Init();
			EventListener.Get(found.BrutalFind("ConfirmBtn").gameObject).mOnClick = ConfirmClicked;
			mItemProducingCfmBtnLbl = found.BrutalFind("ConfirmBtn").BrutalFind("Label").GetSafeComponent<UILabel>();
			mItemProduceCancelBtnTran = found.BrutalFind("CancelBtn");
		}
		if(mMenuFirmExpandingFrame == null)
		{
			Transform found = base.transform.BrutalFind("MenuFirmExpandingFrame");
			mMenuFirmExpandingFrame = found.GetSafeComponent<MenuFirmExpandingFrame>();
			mMenuFirmExpandingFrame.Init();
			EventListener.Get(found.BrutalFind("ConfirmBtn").gameObject).mOnClick = ConfirmClicked;
			mFirmExpandingCfmBtnLbl = found.BrutalFind("ConfirmBtn").BrutalFind("Label").GetSafeComponent<UILabel>();
			mFirmExpandCancelBtnTran = found.BrutalFind("CancelBtn");
		}
		
		base.gameObject.SetActive(false);
	}
	
	
	protected override void UnLateInit()
	{
		mFactoryUpgradedAnim.Uninit();
	}


	protected override void OnActivate(bool immediate = false)
	{
		// Cancels a hide left pending by an earlier deactivate, so Update does not switch off the
		// panel that is being reopened.
		mHideCntDown = float.MaxValue;

		if(mCurrViewMode == ViewMode.FirmExpanding)
		{
			mMenuFirmExpandingFrame.Activate(false);
			// The cancel handler is bound again on every activation because CancelClick clears it
			// after use.
			EventListener.Get(mFirmExpandCancelBtnTran.gameObject).mOnClick = this.CancelClick;
		}
		else if(mCurrViewMode == ViewMode.ItemProduction)
		{
			mMenuItemProducingFrame.Activate(false);
			EventListener.Get(mItemProduceCancelBtnTran.gameObject).mOnClick = this.CancelClick;
		}

		// OnDeactivate removes this event by the same CancelClickCode callback, so both must refer
		// to the same method.
		KeyboardGamepad.push(new KeyboardGamepad.Event() { mSelectBtnCb = this.CancelClickCode });
		base.gameObject.SetActive(true);
	}
	protected override void OnDeactivate(bool immediate = false)
	{
		KeyboardGamepad.removeEventContainsCb(this.CancelClickCode);

		if(mCurrViewMode == ViewMode.FirmExpanding) 
			mMenuFirmExpandingFrame.Deactivate(false);
		else 
			mMenuItemProducingFrame.Deactivate(false);

		mFactoryUpgradedAnim.Hide();

		// Starting 0.55 s from now, Update checks each frame whether the frame has finished
		// deactivating.
		mHideCntDown = Time.time + 0.55f;
	}

	private void Update()
	{
		// Example: deactivated at Time.time 10 gives 10.55. Each frame after that, the active
		// frame's state is checked, and EventSetActiveFalse runs once it reads Deactivated. In
		// None mode neither branch matches, so the panel is never disabled here.
		if(mHideCntDown < Time.time)
		{
			if(ViewMode.FirmExpanding == mCurrViewMode)
			{
				if(mMenuFirmExpandingFrame.machineState == MonoBhvEx.MachineState.Deactivated)
					EventSetActiveFalse();
			}
			else if(ViewMode.ItemProduction == mCurrViewMode)
			{
				if(mMenuItemProducingFrame.machineState == MonoBhvEx.MachineState.Deactivated)
					EventSetActiveFalse();
			}
		}

		// The animation is stepped every frame, even while a hide is pending.
		mFactoryUpgradedAnim.Step();
	}

	private void ConfirmClicked(GameObject go)
	{
		// m_isDecide is an inherited flag, and EventSetActiveFalse clears it again.
		m_isDecide = true;
	}
	
	/// <summary>
	/// The gamepad press is sent as an OnClick message to the cancel button itself, so it takes the
	/// same handler path as a pointer click.
	/// </summary>
	private void CancelClickCode()
	{
		if(mCurrViewMode == ViewMode.FirmExpanding)
			mFirmExpandCancelBtnTran.SendMessage("OnClick");
		else
			mItemProduceCancelBtnTran.SendMessage("OnClick");
	}
	private void CancelClick(GameObject go)
	{
		// The handler is cleared so that further clicks do not call SetReturn again before
		// OnActivate binds it anew.
		if(mCurrViewMode == ViewMode.FirmExpanding)
			EventListener.Get(mFirmExpandCancelBtnTran.gameObject).mOnClick = null;
		else if(mCurrViewMode == ViewMode.ItemProduction)
			EventListener.Get(mItemProduceCancelBtnTran.gameObject).mOnClick = null;
		
		mMenuFactoryMain.SetReturn();
	}
#region Animation
	/// <summary>
	/// Plays the facility upgrade effect: before/after level digits, tweens on five parts, sounds
	/// and particles. It calls the callback passed to Show when it ends, either from Hide or when
	/// Step sees the end time pass.
	/// </summary>
	public class FactoryUpgradedAnim
	{
		public delegate void VoidDelegate();

		private UISprite[] mAfterLv = new UISprite[2];
		private UISprite[] mBeforeLv = new UISprite[2];

		private GameObject mRoot;
		private Transform mCircle1Tran;
		private Transform mCircle2Tran;
		private Transform mCircle3Tran;
		private Transform mHaloTran;
		private Transform mLevelupTran;
		/// <summary>
		/// The longest delay + duration of the tweens on the five parts, or the longest clip on
		/// their direct children. It is computed only when useExtAnim is false; otherwise it stays
		/// 0, so Show sets no end time.
		/// </summary>
		private float mTotalAnimLength = 0f;
		private float mAnimEndTime;
		private VoidDelegate mEndAnimCb;
		
		private GameObject mMenuFactoryCompletedFxObj;
		private ParticleSystem[] mMenuFactoryCompletedFxPs;
		
		
		/// <summary>
		/// With useExtAnim, the particle object is switched on only while its ParticleSystems are
		/// collected, because a plain GetComponentsInChildren skips inactive objects. It is then
		/// switched off until Show.
		/// </summary>
		public FactoryUpgradedAnim(Transform root, bool useExtAnim = true)
		{
			mRoot = root.gameObject;
			mCircle1Tran = root.Find("circle1");
			mCircle2Tran = root.Find("circle2");
			mCircle3Tran = root.Find("circle3");
			mHaloTran = root.Find("halo");
			mLevelupTran = root.Find("Levelup");
			
			if(useExtAnim)
			{
				mAfterLv[0] = root.BrutalFind("AnimExt/After_Lv/Number01").GetComponent<UISprite>();
				mAfterLv[1] = root.BrutalFind("AnimExt/After_Lv/Number02").GetComponent<UISprite>();
				
				mBeforeLv[0] = root.BrutalFind("AnimExt/Befor_Lv/Number01").GetComponent<UISprite>();
				mBeforeLv[1] = root.BrutalFind("AnimExt/Befor_Lv/Number02").GetComponent<UISprite>();
				
				EventListener.Get(root.Find("AnimExt/BlackMask").gameObject).mOnClick = this.ExtAnimClicked;
				
				mMenuFactoryCompletedFxObj = UIRoot3D.GetTransform.Find("MenuPanel3D").BrutalFind("MenuFactoryMain/MenuFactoryUpgradedAnim/AnimExt").gameObject;
				mMenuFactoryCompletedFxObj.SetActive(true);
				mMenuFactoryCompletedFxPs = mMenuFactoryCompletedFxObj.GetComponentsInChildren<ParticleSystem>();
				mMenuFactoryCompletedFxObj.SetActive(false);
			}
			else
			{
				GetAnimLength(mCircle1Tran, ref mTotalAnimLength);
				GetAnimLength(mCircle2Tran, ref mTotalAnimLength);
				GetAnimLength(mCircle3Tran, ref mTotalAnimLength);
				GetAnimLength(mHaloTran, ref mTotalAnimLength);
				GetAnimLength(mLevelupTran, ref mTotalAnimLength);
			}
		}
		/// <summary>
		/// Example: lv 9 gives before "9", which hides the second digit and sets "Lv9", and after
		/// "10", which shows both digits as "Lv1" and "Lv0".
		/// </summary>
		public void SetLvBeforeAfter(int lv)
		{
			string lvStr = lv.ToString();
			string afterLvStr = (lv + 1).ToString();
			
			if(1 < lvStr.Length)
			{
				mBeforeLv[1].gameObject.SetActive(true);
				mBeforeLv[0].spriteName = "Lv" + lvStr[0];
				mBeforeLv[1].spriteName = "Lv" + lvStr[1];
			}
			else 
			{
				mBeforeLv[1].gameObject.SetActive(false);
				mBeforeLv[0].spriteName = "Lv" + lvStr[0];
			}
			
			if(1 < afterLvStr.Length)
			{
				mAfterLv[1].gameObject.SetActive(true);
				mAfterLv[0].spriteName = "Lv" + afterLvStr[0];
				mAfterLv[1].spriteName = "Lv" + afterLvStr[1];
			}
			else 
			{
				mAfterLv[1].gameObject.SetActive(false);
				mAfterLv[0].spriteName = "Lv" + afterLvStr[0];
			}
		}
		
		/// <summary>
		/// The sounds start at 0 s, 0.4 s and 1.9 s. Each tween restarts from its beginning. wzLvUp
		/// decides whether the Levelup part is shown. The particles are cleared so the effect
		/// starts from empty.
		/// </summary>
		public void Show(VoidDelegate endAnimCb, bool wzLvUp = true)
		{
			SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_facility_upgrade01", 1f, 1f);
			SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_dir_light02", 0.4f);
			SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_counter01", 1.9f);
			mRoot.SetActive(true);
			RestarAllTween(mCircle1Tran);
			RestarAllTween(mCircle2Tran);
			RestarAllTween(mCircle3Tran);
			RestarAllTween(mHaloTran);
			RestarAllTween(mLevelupTran);
			mEndAnimCb = endAnimCb;
			
			// With a length of 0, the end time stays 0, so Step never fires and Hide is never
			// blocked by time.
			if(0f < mTotalAnimLength)
				mAnimEndTime = Time.time + mTotalAnimLength;
			else 
				mAnimEndTime = 0; 

			mLevelupTran.gameObject.SetActive(wzLvUp);
			
			if(mMenuFactoryCompletedFxObj != null)
			{
				mMenuFactoryCompletedFxObj.SetActive(true);
				for(int i = 0, max = mMenuFactoryCompletedFxPs.Length; i < max; i++)
				{
					mMenuFactoryCompletedFxPs[i].Clear();
				}
			}
		}

		private void ExtAnimClicked(GameObject go)
		{
			Hide();
		}

		public void Hide()
		{
			// Clicking the mask before the animation's end time does nothing. When the end time is
			// 0, this check always passes.
			if(Time.time < mAnimEndTime)
			{
				return;
			}
			
			if(mEndAnimCb != null)
			{
				// The callback is cleared before it is invoked, so a Hide triggered from inside
				// the callback cannot run it a second time.
				VoidDelegate cb = mEndAnimCb;
				mEndAnimCb = null;
				cb();
			}
			
			mAnimEndTime = 0;
			mRoot.SetActive(false);
			
			if(mMenuFactoryCompletedFxObj != null)
			{
				mMenuFactoryCompletedFxObj.SetActive(false);
			}
		}
		/// <summary>
		/// Updates maxLen in place, so successive calls keep the longest length across all parts.
		/// Tweeners are read on the transform itself; Animation components are read only on its
		/// direct children, using each one's default clip.
		/// </summary>
		private float GetAnimLength(Transform tran, ref float maxLen)
		{
			UITweener[] ts = tran.GetComponents<UITweener>();
			if(ts != null)
			{
				for(int i = 0, max = ts.Length; i < max; i++)
				{
					maxLen = Mathf.Max(maxLen, ts[i].delay + ts[i].duration);
				}
			}
			
			for(int i = 0, max = tran.childCount; i < max; i++)
			{
				Animation[] anims = tran.GetChild(i).GetComponents<Animation>();
				if(anims != null)
				{
					for(int j = 0; j < anims.Length; j++)
					{
						maxLen = Mathf.Max(maxLen, anims[j][anims[j].clip.name].length);
					}
				}
			}
			
			return maxLen;
		}
		/// <summary>
		/// ResetToBeginning before Play makes a finished tween replay from its start.
		/// </summary>
		public void RestarAllTween(Transform tran)
		{
			UITweener[] ts = tran.GetComponents<UITweener>();
			if(ts != null)
			{
				for(int i = 0, max = ts.Length; i < max; i++)
				{
					ts[i].ResetToBeginning();
					ts[i].Play();
				}
			}
		}

		/// <summary>
		/// Fires only when an end time is set (positive) and has passed. The time is zeroed first,
		/// so each Show fires this at most once.
		/// </summary>
		public void Step()
		{
			if(0f < mAnimEndTime && mAnimEndTime < Time.time)
			{
				mAnimEndTime = 0f;
			
				mEndAnimCb();
				mRoot.SetActive(false);
			}
		}
		
		/// <summary>
		/// Returns early when no end callback is pending.
		/// </summary>
		public void Uninit()
		{
			if(mEndAnimCb == null) return;
			
			mEndAnimCb = null;
			
			if(null != mMenuFactoryCompletedFxPs)
			{
				for(int i = 0, max = mMenuFactoryCompletedFxPs.Length; i < max; ++i)
				{
					mMenuFactoryCompletedFxPs = null;
				}
			}
			mMenuFactoryCompletedFxPs = null;
		}
	}
#endregion

	
	public void StartFactoryUpgradedAnim(FactoryUpgradedAnim.VoidDelegate endAnimCb)
	{
		mFactoryUpgradedAnim.Show(endAnimCb);
	}

	/// <summary>
	/// Resetting the mode to None means the next use must call SetViewMode again before setting
	/// data or activating.
	/// </summary>
	public void EventSetActiveFalse()
	{
		Dorbetor.Log.d(name + ": Set Active false.");
		
		m_isDecide = false;
		mCurrViewMode = ViewMode.None;
		
		gameObject.SetActive(false);
	}
}
