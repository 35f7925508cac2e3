/*
 * Shows and hides the sent-requests page without tweens. SetBegin builds the request list; SetEnd
 * starts a 0.3 s timer, and Update deactivates the object once that timer has passed. mHideTimer
 * is float.MaxValue while no hide is pending, so a new SetBegin cancels a hide that has not yet
 * run.
 */
using UnityEngine;

public class FriendRequestMain : MonoBhvEx
{
	public UITweener[] ActiveTweeners;

	public FriendList m_FriendList;

	private bool m_bRequestCancel;

	private float mHideTimer = 3.40282347E+38f;

	private FriendController mFrndController;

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
		this.ActiveTweeners = null;
		this.m_isDecide = false;
	}

	protected override void UnLateInit()
	{
		this.mFrndController = null;
	}

	/// <summary>
	/// Marks the given friend id as pending in the list, with the cancel button type.
	/// </summary>
	public int isRequesting
	{
		set
		{
			this.m_FriendList.isRequestingFid(value, FriendList.BtnType.Cancel);
		}
	}

	public void SetBegin()
	{
		base.SecureInit();
		base.gameObject.SetActive(true);
		this.SetBeginAnim();
		this.m_FriendList.GenList(PlayerData.FRIEND_STAT.REQUEST, true);
	}

	private void SetBeginAnim()
	{
		this.mHideTimer = float.MaxValue;
	}

	public void SetEnd()
	{
		this.SetEndAnim();
	}

	public bool isEnd
	{
		get
		{
			return this.m_FriendList.isEnd && !base.gameObject.activeSelf;
		}
	}

	private void SetEndAnim()
	{
		this.mHideTimer = Time.time + 0.3f;
		this.m_FriendList.SetEnd();
	}

	/// <summary>
	/// Checked every frame. The timer is reset before deactivating so that the hide runs only once.
	/// </summary>
	private void Update()
	{
		if (this.mHideTimer < Time.time)
		{
			this.mHideTimer = float.MaxValue;
			this.m_isDecide = false;
			base.gameObject.SetActive(false);
		}
	}

	public void EventSetActiveFalse()
	{
		this.m_isDecide = false;
		this.SetBeginAnim();
		base.gameObject.SetActive(false);
	}
}
