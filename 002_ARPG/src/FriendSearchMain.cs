/*
 * Coordinates the friend search page, which switches between the input form and the result list.
 * mSearchRsltMode records which one should be shown. A search sends RequestFindFriends and hides
 * the form, but the result list is not opened there: Update opens it on the first frame when the
 * request manager is idle. Too-long input is cut back and written into the field instead of being
 * searched.
 */
using UnityEngine;

public class FriendSearchMain : MonoBhvEx
{
	private FriendController mFrndController;

	public UITweener[] ActiveTweeners;

	public FriendSearchInput m_SerchInput;

	public FriendSearchResult m_SerchResult;

	public FriendList m_FriendList;

	private bool mSearchRsltMode;

	private bool m_bRequestFriend;

	/// <summary>
	/// Passes the controller on to the result list and the friend list as well.
	/// </summary>
	public FriendController frndController
	{
		set
		{
			this.mFrndController = value;
			this.m_SerchResult.frndController = value;
			this.m_FriendList.fndController = value;
		}
	}

	protected override void OnInit()
	{
		this.m_FriendList.Init();
		this.m_SerchResult.Init();
		base.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		this.m_SerchInput.Init();
		this.m_isDecide = false;
	}

	protected override void UnLateInit()
	{
		this.mFrndController = null;
	}

	public int isRequesting
	{
		set
		{
			this.m_SerchResult.isRequestingFid(value);
		}
	}

	public void SetBegin()
	{
		base.SecureInit();
		base.gameObject.SetActive(true);
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			uITweener.Play(true);
			uITweener.ResetToBeginning();
			uITweener.Play(true);
		}
		// In result mode only the input form is closed; Update opens the results. Otherwise the
		// input form is shown and any open results are closed.
		if (this.mSearchRsltMode)
		{
			if (this.m_SerchInput.gameObject.activeSelf)
			{
				this.m_SerchInput.SetEnd();
			}
		}
		else
		{
			this.m_SerchInput.SetBegin();
			KeepMakingWidgetDirty.Begin(base.GetComponent<UIWidget>(), 0.3f);
			if (this.m_SerchResult.gameObject.activeSelf)
			{
				this.m_SerchResult.SetEnd();
			}
		}
	}

	public void SetEnd()
	{
		if (this.m_SerchInput.gameObject.activeSelf)
		{
			this.m_SerchInput.SetEnd();
		}
		if (this.m_SerchResult.gameObject.activeSelf)
		{
			this.m_SerchResult.SetEnd();
		}
		base.gameObject.SetActive(false);
	}

	public bool isEnd
	{
		get
		{
			return this.m_FriendList.isEnd && !base.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Opens the results only when result mode is on, the results are not yet open and no request
	/// is in flight, which is after the find-friends response. Opening them also refreshes the
	/// friend count.
	/// </summary>
	private void Update()
	{
		if (!this.m_SerchResult.gameObject.activeSelf && this.mSearchRsltMode && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			this.m_SerchResult.SetBegin();
			this.mFrndController.UpdateFriendNum(PlayerData.FRIEND_STAT.FRIEND);
		}
	}

	/// <summary>
	/// Cuts str to nofChar characters and returns true only if it was longer. Example: a
	/// 25-character ID with a limit of 20 is cut to 20 and returns true.
	/// </summary>
	private bool CharLimitor(ref string str, int nofChar = 12)
	{
		if (nofChar < str.Length)
		{
			str = str.Substring(0, nofChar);
			return true;
		}
		return false;
	}

	public void OnClickSerchBtn()
	{
		string str;
		PlayerData.FRIEND_SEARCH_TYPE inputText = this.m_SerchInput.GetInputText(out str);
		// Limits are 12 for name, 10 for level and 20 for ID. A cut value is written back and the
		// search stops, so the user sees the shortened text and presses again. With no active
		// field the type is NO and the text is empty, so the null-search error is shown.
		if (inputText != PlayerData.FRIEND_SEARCH_TYPE.NAME)
		{
			if (inputText != PlayerData.FRIEND_SEARCH_TYPE.LEVEL)
			{
				if (inputText == PlayerData.FRIEND_SEARCH_TYPE.ID)
				{
					if (this.CharLimitor(ref str, 20))
					{
						this.m_SerchInput.SetInputText(str);
						return;
					}
				}
			}
			else if (this.CharLimitor(ref str, 10))
			{
				this.m_SerchInput.SetInputText(str);
				return;
			}
		}
		else if (this.CharLimitor(ref str, 12))
		{
			this.m_SerchInput.SetInputText(str);
			return;
		}
		if (string.IsNullOrEmpty(str))
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("FriendSearchNullError", null, null);
		}
		else
		{
			this.mFrndController.step = FriendController.STEP.SEARCH_RESULT;
			MonoSingleton<RequestManager>.GetInstance().RequestFindFriends(inputText, str, null, true);
			this.m_SerchInput.SetEnd();
			this.m_SerchResult.DeleteFriendList();
			this.mSearchRsltMode = true;
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_FRIEND_SEARCH);
		}
	}

	/// <summary>
	/// Like a search but with the RECOMMEND type and no text, so no length check applies.
	/// </summary>
	public void OnClickRecommendBtn()
	{
		this.mFrndController.step = FriendController.STEP.SEARCH_RESULT;
		MonoSingleton<RequestManager>.GetInstance().RequestFindFriends(PlayerData.FRIEND_SEARCH_TYPE.RECOMMEND, string.Empty, null, true);
		this.m_SerchInput.SetEnd();
		this.m_SerchResult.DeleteFriendList();
		this.mSearchRsltMode = true;
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_FRIEND_SEARCH);
	}

	/// <summary>
	/// Switches back to the input form and clears the active field.
	/// </summary>
	public void OnclickReserchBtn()
	{
		this.mFrndController.step = FriendController.STEP.SEARCH_INPUT;
		this.m_SerchResult.SetEnd();
		KeepMakingWidgetDirty.Begin(base.GetComponent<UIWidget>(), 0.3f);
		this.m_SerchInput.SetInputText(null);
		this.mSearchRsltMode = false;
	}
}
