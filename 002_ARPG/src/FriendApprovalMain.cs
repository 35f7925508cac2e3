using UnityEngine;

/// <summary>
/// Page for friend requests the player has received, answered with yes or no; like the request
/// page it is hidden on a timer instead of a tween callback.
/// </summary>
public class FriendApprovalMain : MonoBhvEx
{
	public FriendList m_FriendList;

	/// <summary>
	/// float.MaxValue means no hide is scheduled.
	/// </summary>
	private float mHideTimer = float.MaxValue;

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
		this.m_isDecide = false;
	}

	protected override void UnLateInit()
	{
		this.mFrndController = null;
	}

	/// <summary>
	/// The player accepted the request of this friend id in the detail dialog.
	/// </summary>
	public int isRequestingYes
	{
		set
		{
			this.m_FriendList.isRequestingFid(value, FriendList.BtnType.Yes);
		}
	}

	/// <summary>
	/// The player refused the request of this friend id in the detail dialog.
	/// </summary>
	public int isRequestingNo
	{
		set
		{
			this.m_FriendList.isRequestingFid(value, FriendList.BtnType.No);
		}
	}

	public void SetBegin()
	{
		base.SecureInit();
		base.gameObject.SetActive(true);
		this.mHideTimer = float.MaxValue;
		this.m_FriendList.GenList(PlayerData.FRIEND_STAT.ACCEPT, true);
	}

	public void SetEnd()
	{
		// Hides the object 0.3 seconds after the list starts its end animation.
		this.mHideTimer = Time.time + 0.3f;
		this.m_FriendList.SetEnd();
	}

	public bool isEnd
	{
		get
		{
			return this.m_FriendList.isEnd && !base.gameObject.activeSelf;
		}
	}

	private void Update()
	{
		if (this.mHideTimer < Time.time)
		{
			this.mHideTimer = float.MaxValue;
			this.m_isDecide = false;
			base.gameObject.SetActive(false);
		}
	}
}
