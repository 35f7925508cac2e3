/*
 * Shows special login bonuses one at a time, using UserStatus.playerLoginBonusSps as a queue.
 * OnActivate shows the popup only when the list is non-empty and its first entry has a banner.
 * PopulateBonus then fills the title, fairy voice, banner, reward icon and count from entry 0,
 * removes that entry, and binds the gamepad keys. Hide either crossfades to the next entry, which
 * Update fills when mTimer expires, or deactivates when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスSPクラス
/// </summary>
public class MenuLoginBonusSp : MonoBhvEx
{
	#region 変数

	private UITexture mBonusTex = null;
	private GameObject mInPresentBoxGo = null;
	private UITexture mRewardTex = null;
	private UILabel mTitleLbl = null;
	private MenuFairy mFairy = null;
	
	private GameObject mNumGo = null;
	private UILabel mNumLbl = null;

	Transform mSkipBtnTran = null;

	/// <summary>
	/// float.MaxValue means no timed step is pending, and Hide proceeds only while the timer holds
	/// this value.
	/// </summary>
	private float mTimer = float.MaxValue;
	#endregion 変数

	#region Monobehaviour,BCL

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void OnInit()
	{
		// Starts hidden; OnActivate decides whether to show it.
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// 設定処理
	/// </summary>
	protected override void LateInit()
	{
		mFairy = transform.BrutalFind("MenuFairy").GetComponent<MenuFairy>();
		
		mTitleLbl = transform.BrutalFind("ModeTitle/StrModeTitle").GetComponent<UILabel>();
		
		mRewardTex = transform.BrutalFind("TodayBonus_sp/BonusFrame/BonusTex").GetComponent<UITexture>();
		mInPresentBoxGo = transform.BrutalFind("TodayBonus_sp/MsgInPresentBox").gameObject;
		
		mBonusTex = transform.BrutalFind("Frame/ListFrame_sp/Texture").GetComponent<UITexture>(); 
		
		mNumGo = transform.BrutalFind("TodayBonus_sp/BonusFrame/MatNum").gameObject;
		mNumLbl = transform.BrutalFind("TodayBonus_sp/BonusFrame/MatNum/Text").GetComponent<UILabel>();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void UnLateInit()
	{
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="immediate">遷移スキップフラグ</param>
	protected override void OnActivate(bool immediate = false)
	{
		UserStatus status = Singleton<UserStatus>.GetInstance();
		
		bool isPopup = true;
		
		// Only the first queued entry is checked for a banner; entries after it are shown through
		// Hide without this check.
		if (status.playerLoginBonusSps == null || status.playerLoginBonusSps.Count == 0)
		{
			isPopup = false;
		}
		else
		{
			PlayerData.LoginBonusSp playerLoginBonusSp = status.playerLoginBonusSps[0];
			
			if (playerLoginBonusSp.banner == null)
			{
				isPopup = false;
			}
		}
		
		if (!isPopup)
		{
			// With nothing to show, the state goes straight to Deactivated, so no exit animation
			// or timer runs.
			this.mMachineState = MonoBhvEx.MachineState.Deactivated;
			base.gameObject.SetActive(false);
			
			return;
		}
		
		PopulateBonus();
		animation.CrossFade("MenuLoginBonusSP0");
		SoundManager.GetInstance().SimplePlaySE("Sound/SeMenu/menu_equip_change01", 0.27f);
		
		this.mMachineState = MonoBhvEx.MachineState.Activated;
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	/// <param name="immediate">遷移スキップフラグ</param>
	protected override void OnDeactivate(bool immediate = false)
	{
		// Drops any gamepad binding to HideCode before closing, on both paths.
		KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(HideCode));
		if (immediate)
		{
			this.mTimer = float.MaxValue;
			this.mMachineState = MonoBhvEx.MachineState.Deactivated;
			base.gameObject.SetActive(false);
		}
		else
		{
			animation.CrossFade("MenuLoginBonusSP2");
			// A non-immediate close waits for the length of the Animation's default clip, and then
			// Update hides the object; for example, a 0.5 s clip hides it 0.5 s after this call.
			this.mTimer = Time.time + animation[animation.clip.name].length;
			this.mMachineState = MonoBhvEx.MachineState.Deactivating;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if (this.mMachineState == MonoBhvEx.MachineState.Activated)
		{
			if (this.mTimer < Time.time)
			{
				this.mTimer = float.MaxValue;
				// The default clip is halted while the next entry is filled and then resumed at
				// normal speed. This happens midway through the SP1 transition started in Hide.
				animation[animation.clip.name].normalizedSpeed = 0f;
				
				PopulateBonus();
				
				animation[animation.clip.name].normalizedSpeed = 1f;
				// The second argument is 1 minus half the default clip length; for example, a 1.2
				// s clip gives 0.4.
				SoundManager.GetInstance().SimplePlaySE("Sound/SeMenu/menu_equip_change01", 1f - animation[animation.clip.name].length / 2f);
			}
		}
		else if (this.mMachineState == MonoBhvEx.MachineState.Deactivating)
		{
			if (this.mTimer < Time.time)
			{
				this.mTimer = float.MaxValue;
				this.mMachineState = MonoBhvEx.MachineState.Deactivated;
				base.gameObject.SetActive(false);
			}
		}
	}

	private void HideCode()
	{
		if (mSkipBtnTran == null)
		{
			mSkipBtnTran = base.transform.BrutalFind("Frame");
		}
		
		// Sends OnClick to Frame, so gamepad input takes the same path as a click on it.
		mSkipBtnTran.SendMessage("OnClick");
	}
	#endregion Monobehaviour,BCL

	/// <summary>
	/// 送りボタン
	/// </summary>
	public void Hide()
	{
		// A press is ignored while the popup is opening, closing or animating, or while it waits
		// to fill the next entry.
		if(this.mMachineState == MonoBhvEx.MachineState.Activated
			&& !animation.isPlaying
			&& this.mTimer == float.MaxValue)
		{
			KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(HideCode));
			UserStatus status = Singleton<UserStatus>.GetInstance();
			
			// PopulateBonus has already removed the shown entry, so Count here is the number of
			// entries still waiting.
			if (0 < status.playerLoginBonusSps.Count)
			{
				animation.CrossFade("MenuLoginBonusSP1");
				// The next entry is filled halfway through; for example, 0.6 s later for a 1.2 s
				// default clip.
				this.mTimer = Time.time + animation[animation.clip.name].length / 2f;
			}
			else
			{
				this.Deactivate();
			}
		}
	}
	
	/// <summary>
	/// 日替わりボーナスの設定
	/// </summary>
	private void PopulateBonus()
	{
		UserStatus status = Singleton<UserStatus>.GetInstance();
		
		// Indexing [0] throws on an empty list, so callers must check Count first, as OnActivate
		// and Hide do.
		PlayerData.LoginBonusSp playerLoginBonusSp = status.playerLoginBonusSps[0];
		
		this.mTitleLbl.text = playerLoginBonusSp.title;
		
		mFairy.voiceList = new List<string> { playerLoginBonusSp.message };
		
		new TextureAssetCallBack(ref mBonusTex, string.Empty, "SpLogin/" + playerLoginBonusSp.banner + ".png");
		new TextureAssetCallBack(ref mRewardTex, string.Empty, "Card/" + playerLoginBonusSp.rewardIconS + ".png");
		
		if (playerLoginBonusSp.rewardNum < 2)
		{
			this.mNumGo.SetActive(false);
		}
		else
		{
			this.mNumLbl.text = playerLoginBonusSp.rewardNum.ToString();
			this.mNumGo.SetActive(true);
		}
		
		// Removing entry 0 is what advances the queue, and each call to this method consumes one
		// entry.
		status.playerLoginBonusSps.RemoveAt(0);
		
		// Both the select button and any key route to HideCode. Each populate pushes a new
		// binding, and Hide or OnDeactivate removes it.
		KeyboardGamepad.push(new KeyboardGamepad.Event{
			mSelectBtnCb = HideCode,
			mAnyKeyCb = HideCode
		});
	}
}
