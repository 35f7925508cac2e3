/*
 * Runs the invite-friends menu: three reward tiers, an invited-count label and a scrolling friend
 * list backed by InfiniteScrollView. RewardListResponse fills the tiers, the invited set, the
 * caption and the counts, then goes on to the friend list request. The friend entries built in
 * SetMyDataObjList reach the scroll view through GetUserFriendsResponseFinish. Rows call back into
 * this class through mParent: they read the counts, set mLineConnecting and call UpdateDone after
 * an invite. SetBegin and SetEnd open and close the menu, and Clear resets the lists before reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuLineInvitation : MonoBhvEx
{
	// Request friends stock.
	private const int RequestLength = 100;

	public GameObject m_FriendListBase = null;
	private InfiniteScrollView mInfiniteSv = null;
	private UIScrollView mScrollView = null;

	// Captions.
	public UILabel mCaption = null;

	// Rewards.
	private LineInvitationReward[] mRewardList = null;
	public UILabel mInvitationState = null;
	private int mCurrentInvitationNumber = 0;
	private int mMaxInvitationNumber = 0;

	// No friends message.
	private GameObject mNoFriends = null;

	// Click Invite Button
	private bool mLineConnecting = false;

	// Instancies.
	private GameObject[] mInstancies = null;

	// All friends list.
	private LineFriendListDataObj[] mMyDataObj = null;
	private Dictionary<string, LineFriendListDataObj> mGamerList = null;
	/// <summary>
	/// mMyDataObjList collects entries as they are built; GetUserFriendsResponseFinish copies it
	/// into mMyDataObj for the scroll view.
	/// </summary>
	private List<LineFriendListDataObj> mMyDataObjList = null;

	// Offset for resuming.
	private int mOffset = 0;

	// Invited friends list.
	private Dictionary<string, string> mInvitedList = null;

	// Get itemid for everyone.
	private int mEveryItemId = 0;
	/// <summary>
	/// Row 0 of the rewards is the row already in the scene. Rows 1 and 2 are clones placed 120 and
	/// 240 units below it, with the same scale, and are kept in mInstancies so UnOnInit can destroy
	/// them.
	/// </summary>
	protected override void OnInit()
	{
		mScrollView = m_FriendListBase.GetComponent<UIScrollView>();
		var prefab = ArpgExtensions.BrutalFind(transform, "FriendListPos/FriendList/LineFriendListFrame");
		mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder() {
			mScrollView = mScrollView,
			mItemMarginBotton = 4f,
			mPrefab = prefab.gameObject,
			mConstructorCb = LineFriendListViewObj.Constructor
		});

		mRewardList = new LineInvitationReward[3];
		var target = ArpgExtensions.BrutalFind(transform, "RewardBase/RewardList/LineRewardList");
		var rewardFrame = ArpgExtensions.BrutalFind(transform, "RewardBase/RewardList");
		mRewardList[0] = new LineInvitationReward(target);

		mInstancies = new GameObject[2];
		var instance = (GameObject)GameObject.Instantiate(target.gameObject);
		instance.transform.parent = rewardFrame;
		instance.transform.localPosition = new Vector3(target.localPosition.x, target.localPosition.y-120, target.localPosition.z);
		instance.transform.localScale = target.localScale;
		mRewardList[1] = new LineInvitationReward(instance.transform);
		mInstancies[0] = instance;
		instance = (GameObject)GameObject.Instantiate(target.gameObject);
		instance.transform.parent = rewardFrame;
		instance.transform.localPosition = new Vector3(target.localPosition.x, target.localPosition.y-240, target.localPosition.z);
		instance.transform.localScale = target.localScale;
		mRewardList[2] = new LineInvitationReward(instance.transform);
		mInstancies[1] = instance;

		mInvitationState = ArpgExtensions.BrutalFind(transform, "RewardBase/RewardList/InvitedLabel").GetComponent<UILabel>();

		mNoFriends = ArpgExtensions.BrutalFind(transform, "NoMessage").gameObject;

		mGamerList = new Dictionary<string, LineFriendListDataObj>();
		mMyDataObjList = new List<LineFriendListDataObj>();

		mInvitedList = new Dictionary<string, string>();

		gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		mScrollView.ResetPosition();
	}

	/// <summary>
	/// SetMyDataObjList runs only on the frame this counter equals exactly 180; Clear puts it back
	/// to 1000.
	/// </summary>
	private int mDummyWait = 1000;
	void Update()
	{
		mInfiniteSv.Step();

		mDummyWait++;
		if (mDummyWait == 180) {
			SetMyDataObjList();
		}
	}


	/// <summary>
	/// Builds 5000 entries named "Test" plus the index. An entry starts invited when the invitation
	/// cap is already reached or its id is in mInvitedList, so the invited set and counts must be
	/// loaded first.
	/// </summary>
	private void SetMyDataObjList()
	{
		mLineConnecting = false;

		int length = 5000;
		for (int i = 0; i < length; i++)
		{
			LineFriendListDataObj data = new LineFriendListDataObj();

			data.mName = "Test" + i;
			// this id is user identifier. dummy.(on this method)
			data.mID = "null" + i;
			int itemId = 101000 + i;
			data.mUrl = "http://localhost:8080/socialsv/img_dev/card/card_s_" + itemId + ".png";

			data.mParent = this;
			if (GetCurrentInvitationNumber() >= GetMaxInvitationNumber() ||
			    mInvitedList.ContainsKey(data.mID))
			{
				data.mIsInvited = true;
			}

			mMyDataObjList.Add(data);
		}

		GetUserFriendsResponseFinish();
	}


	/// <summary>
	/// Only the two clones are destroyed; row 0 belongs to the scene.
	/// </summary>
	protected override void UnOnInit()
	{
		UnityEngine.Object.Destroy(mInstancies[0].gameObject);
		UnityEngine.Object.Destroy(mInstancies[1].gameObject);
	}

	public void SetLineConnecting(bool val)
	{
		mLineConnecting = val;
	}

	public int GetEveryItemId()
	{
		return mEveryItemId;
	}

	/// <summary>
	/// Reward tiers and counts are kept; only the scroll view, the friend and invited collections,
	/// the offset and the wait counter are reset.
	/// </summary>
	public void Clear()
	{
		mInfiniteSv.Deactivate(true);
		mMyDataObj = null;

		mGamerList = new Dictionary<string, LineFriendListDataObj>();
		mMyDataObjList = new List<LineFriendListDataObj>();

		mInvitedList = new Dictionary<string, string>();

		mOffset = 0;
		mDummyWait = 1000;
	}

	public void SetBegin()
	{
		SecureInit();

		KeyboardGamepad.ViewIds view = KeyboardGamepad.ViewIds.MENU_LINE;
		if(!KeyboardGamepad.ViewExist(view))
		{
			KeyboardGamepad.StartAView(view,
			                           new Collider[]{ GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn").collider },
			                           true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(view);
		}

		gameObject.SetActive(true);
	}


	/// <summary>
	/// Entries with a non-zero every give the caption item name and the item shown on every row,
	/// and do not take a tier slot. Other entries fill tiers in order, and only the first three are
	/// shown. The max is the third tier's count and stays 0 with fewer tiers. For tiers 5, 10 and
	/// 30 with 7 invited, textures are set for 10 and 30 and the max is 30.
	/// </summary>
	public void RewardListResponse(LineInvitationRewardListResponse data)
	{
		int status = 0;
		string itemName = "item";

		int currentInvitationNum = data.current_invitation_num;

		int maxInvitationNum = 0;
		foreach (SSvLineReward reward in data.reward_list)
		{
			if (reward.every != 0) {
				itemName = reward.item_name;
				mEveryItemId = reward.item_id;
				continue;
			}

			if (status < 3) {
				mRewardList[status].SetInvitationNum(reward.invitation_num);
				mRewardList[status].SetMessage(Utility.ConvMesString(reward.message, true));

				if(currentInvitationNum < reward.invitation_num) {
					mRewardList[status].SetTexture(reward.item_id);
				}

				if (status == 2) {
					maxInvitationNum = reward.invitation_num;
				}
			}
			status++;
		}

		if(data.invited_list != null) {
			foreach(string invited in data.invited_list) {
				// Dictionary.Add throws on a repeated id, so the server list must not contain
				// duplicates, or Clear must run between responses.
				mInvitedList.Add(invited, invited);
			}
		}


		TextResourceManager trm = Singleton<TextResourceManager>.GetInstance();
		string caption = trm.GetText("LineInvitation");
		caption = caption.Replace("[item]", itemName);
		mCaption.text = caption;

		// The current count is stored before UpdateDone, so the load itself never triggers
		// UpdateDone's mark-all branch.
		mCurrentInvitationNumber = currentInvitationNum;
		mMaxInvitationNumber = maxInvitationNum;
		UpdateDone(currentInvitationNum);

		// Next, get friend list.
		GamerFriendListRequest();
	}

	/// <summary>
	/// When the count first reaches the max, every row is marked invited and the visible rows are
	/// refreshed. A tier is done once its count is at or below the current count. The label clamps
	/// the current count to the max: 35 of 30 shows 30.
	/// </summary>
	public void UpdateDone(int currentInvitationNum)
	{
		if (mCurrentInvitationNumber < mMaxInvitationNumber && currentInvitationNum >= mMaxInvitationNumber)
		{
			foreach(LineFriendListDataObj data in mMyDataObjList)
			{
				data.mIsInvited = true;
			}
			mInfiniteSv.UpdateVObj();
		}

		mCurrentInvitationNumber = currentInvitationNum;

		for(int i = 0; i < 3; i++) {
			mRewardList[i].SetDone(mRewardList[i].GetInvitationNum() <= currentInvitationNum);
		}

		TextResourceManager trm = Singleton<TextResourceManager>.GetInstance();
		string numText = trm.GetText("LineInvitationNumber");
		int current = mCurrentInvitationNumber;
		if(current > mMaxInvitationNumber) {
			current = mMaxInvitationNumber;
		}
		numText = numText.Replace("[current]", current.ToString());
		numText = numText.Replace("[max]", mMaxInvitationNumber.ToString());
		mInvitationState.text = numText;
	}

	/// <summary>
	/// An empty list shows the no-friends message and leaves the scroll view inactive; otherwise
	/// all entries are passed with the range 0 to int.MaxValue.
	/// </summary>
	private void GetUserFriendsResponseFinish()
	{
		mInfiniteSv.SetScrollEnbale(true);

		if (mMyDataObjList.Count == 0)
		{
			mNoFriends.SetActive(true);
		}
		else
		{
			mNoFriends.SetActive(false);
			mMyDataObj = new LineFriendListDataObj[mMyDataObjList.Count];
			for (int i = 0; i < mMyDataObjList.Count; i++)
			{
				mMyDataObj[i] = mMyDataObjList[i];
			}

			mInfiniteSv.SetDataObjs( mMyDataObj, 0, int.MaxValue, ExternalSetup );
			mInfiniteSv.Activate();
		}
	}

	/// <summary>
	/// Reads the login state of the line manager, then calls FriendListRequest.
	/// </summary>
	public void GamerFriendListRequest()
	{
		int gamerListCount = mGamerList.Count;
		LineManagerApp lineManager = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		bool isLineLogined = false;
		if(lineManager != null && lineManager.GetLoginState() == LineManager.LOGIN_STATE.LOGIN) {
			isLineLogined = true;
		}
		FriendListRequest();
	}

	public void FriendListRequest()
	{
		LineManagerApp lineManager = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		bool isLineLogined = false;
		if(lineManager != null && lineManager.GetLoginState() == LineManager.LOGIN_STATE.LOGIN) {
			isLineLogined = true;
		}
	}

	/// <summary>
	/// Passed as the per-row setup callback to SetDataObjs; rows need no extra setup here.
	/// </summary>
	private void ExternalSetup( Transform root, IsvViewObj vObj, UIScrollView scrollView )
	{
	}

	/// <summary>
	/// Blocks leaving the menu while a row's invite send is in progress or a server request is
	/// pending.
	/// </summary>
	public bool IsReturnable() {
		if(mLineConnecting) {
			return false;
		}
		RequestManager requestManager = MonoSingleton<RequestManager>.GetInstance();
		if(requestManager.GetIsRequesting()) {
			return false;
		}
		return true;
	}

	public void SetEnd()
	{
		KeyboardGamepad.DisableTillNextView();

		gameObject.SetActive(false);
	}

	public int GetMaxInvitationNumber() {
		return mMaxInvitationNumber;
	}

	public int GetCurrentInvitationNumber() {
		return mCurrentInvitationNumber;
	}

	public void SetCurrentInvitationNumber(int num) {
		mCurrentInvitationNumber = num;
	}

	public bool IsLineConnecting() {
		return mLineConnecting;
	}
}
