/*
 * Drives the friend list page: showing it plays the tweeners forward, builds the list of friends
 * and resets the character talk through the controller. Hiding it plays the tweeners in reverse
 * and deactivates the object once the first tweener finishes. The same class handles the friend
 * slot expansion button, choosing between a ticket, CP or a CP purchase. The controller setter
 * must be called before SetBegin, because SetBegin calls into the controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendListMain : MonoBhvEx
{
	public UITweener[] ActiveTweeners;

	public FriendList m_FriendList;

	private bool m_bFriendDelete;

	private FriendController mFrndController;

	/// <summary>
	/// Also hands the controller to the list, so that both use the same instance.
	/// </summary>
	public FriendController frndController
	{
		set
		{
			this.mFrndController = value;
			this.m_FriendList.fndController = value;
		}
	}

	protected override void OnInit()
	{
		this.m_FriendList.Init();
		base.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		this.m_isDecide = false;
	}

	protected override void UnLateInit()
	{
		this.mFrndController = null;
	}

	/// <summary>
	/// Write-only. Marks the given friend id in the list as having a pending request, using the
	/// delete button type.
	/// </summary>
	public int isRequesting
	{
		set
		{
			this.m_FriendList.isRequestingFid(value, FriendList.BtnType.Del);
		}
	}

	public void SetBegin()
	{
		base.SecureInit();
		base.gameObject.SetActive(true);
		this.SetBeginAnim();
		this.m_FriendList.GenList(PlayerData.FRIEND_STAT.FRIEND, true);
		this.mFrndController.InitCharaTalk();
	}

	/// <summary>
	/// Looks for the player's own entry in the friend list and copies in the message from the
	/// player's detail. The list is rebuilt only when the controller is on the FRIENDLIST step, and
	/// the search stops at the first match. Nothing changes if the player's id is not in the list.
	/// </summary>
	public void UpdateUserInfo(FriendController.STEP step)
	{
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		List<PlayerData.Friend> playerFriends = instance.playerFriends;
		int userId = instance.userId;
		int i = 0;
		int count = playerFriends.Count;
		while (i < count)
		{
			PlayerData.Friend friend = playerFriends[i];
			if (friend.id == userId)
			{
				friend.message = instance.playerDetail.message;
				if (step == FriendController.STEP.FRIENDLIST)
				{
					this.m_FriendList.GenList(PlayerData.FRIEND_STAT.FRIEND, true);
				}
				break;
			}
			i++;
		}
	}

	public void SetEnd()
	{
		this.SetEndAnim();
	}

	/// <summary>
	/// True only when the list has finished and this object is inactive, so callers can wait on it
	/// after SetEnd.
	/// </summary>
	public bool isEnd
	{
		get
		{
			return this.m_FriendList.isEnd && !base.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// The first Play sets the direction, so ResetToBeginning rewinds to that direction's start;
	/// the second Play then runs the tween from there.
	/// </summary>
	private void SetBeginAnim()
	{
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			uITweener.Play(true);
			uITweener.ResetToBeginning();
			uITweener.Play(true);
		}
	}

	private void SetEndAnim()
	{
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			uITweener.Play(false);
			uITweener.ResetToBeginning();
			uITweener.Play(false);
		}
		EventDelegate eventDelegate = new EventDelegate();
		// The delegate is bound by method name, so renaming EventSetActiveFalse would stop the
		// page from hiding. It is added as one-shot on the first tweener only, so ActiveTweeners
		// must not be empty.
		eventDelegate.Set(this, "EventSetActiveFalse");
		EventDelegate.Add(this.ActiveTweeners[0].onFinished, eventDelegate, true);
		this.m_FriendList.SetEnd();
	}

	/// <summary>
	/// Runs when the reverse tween ends. It replays the forward setup before deactivating, so the
	/// tweeners sit at their forward start for the next SetBegin.
	/// </summary>
	public void EventSetActiveFalse()
	{
		this.m_isDecide = false;
		this.SetBeginAnim();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Tries four cases in order. If the slot limit is already reached, the maxed-out window opens.
	/// Otherwise any ticket stock wins (request type 1, cost 1). Failing that, enough CP leads to a
	/// CP request (type 0). Else a failure window offers a CP purchase. Example: slot cost 100 and
	/// CP 80 lead to the failure window, with [cost]=100 and [stock]=80.
	/// </summary>
	public void RequestFriendExpandingBtn()
	{
		CommonWindow instance = MonoSingleton<CommonWindow>.GetInstance();
		UserStatus instance2 = Singleton<UserStatus>.GetInstance();
		if (instance2.playerHomePub.friendMaxSize == instance2.playerState.friendMax)
		{
			instance.Open("FriendSlotMaxedOut", null, null);
			return;
		}
		int num = Singleton<UserStatus>.GetInstance().StdIdNum(StdId.ITEM_FRIEND_EXPANDING_TICKET);
		if (0 < num)
		{
			instance.Open("FriendSlotExpandingTicket", delegate
			{
				MonoSingleton<RequestManager>.GetInstance().RequestFriendSlotExpanding(1, new RequestManager.RequestCb(this.ExpandingSuccess), true);
			}, null);
			// The placeholders are replaced after Open, so the body text read back is the text of
			// the window that was just opened.
			string text = instance.GetBodyStr();
			text = text.Replace("[cost]", "1");
			text = text.Replace("[stock]", num.ToString());
			instance.SetBodyStr(text);
			return;
		}
		int cp = Singleton<UserStatus>.GetInstance().playerState.cp;
		int friendSlotCp = Singleton<UserStatus>.GetInstance().playerHomePub.friendSlotCp;
		if (friendSlotCp <= cp)
		{
			instance.Open("FriendSlotExpandingCp", delegate
			{
				MonoSingleton<RequestManager>.GetInstance().RequestFriendSlotExpanding(0, new RequestManager.RequestCb(this.ExpandingSuccess), true);
			}, null);
			string text2 = instance.GetBodyStr();
			text2 = text2.Replace("[cost]", friendSlotCp.ToString());
			text2 = text2.Replace("[stock]", cp.ToString());
			instance.SetBodyStr(text2);
			return;
		}
		instance.Open("FriendSlotExpandingFailed", new CommonWindow.CallBack(this.OpenCpPurchase), null);
		string text3 = instance.GetBodyStr();
		text3 = text3.Replace("[cost]", friendSlotCp.ToString());
		text3 = text3.Replace("[stock]", cp.ToString());
		instance.SetBodyStr(text3);
	}

	private void ExpandingSuccess()
	{
		KeyboardGamepad.EnablingColliders(false, 3.40282347E+38f);
		// Once the success window closes, the controller refreshes the friend count.
		MonoSingleton<CommonWindow>.GetInstance().Open("FriendSlotExpandingSuccess", new CommonWindow.CallBack(this.mFrndController.UpdateFriendNum), null);
	}

	public void OpenCpPurchase()
	{
		CpPurchase.StartPurchasingSomeCp(new RequestManager.RequestCb(this.OpenBtnReturn), new RequestManager.RequestCb(this.CloseBtnReturn));
	}

	private void OpenBtnReturn()
	{
		// FriendBg is looked up by name each time; if it is absent, nothing happens.
		GameObject gameObject = GameObject.Find("FriendBg");
		if (gameObject != null)
		{
			gameObject.GetComponent<FriendBg>().OpenBtnReturn();
		}
	}

	private void CloseBtnReturn()
	{
		GameObject gameObject = GameObject.Find("FriendBg");
		if (gameObject != null)
		{
			gameObject.GetComponent<FriendBg>().CloseBtnReturn();
		}
	}
}
