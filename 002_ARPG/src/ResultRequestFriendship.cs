/*
 * Runs a result panel that steps through allies from ActionSettings.getCpuDatas whose stat is NO,
 * letting the player mark each one for a friend request. Init, called from Awake, builds the
 * candidate list and wires the buttons. Show displays the candidate at mGhostIdx and asks
 * CommonActor for its model, which UpdateActor attaches on a later frame. Yes and No shrink the
 * panel and advance the index, then TweenEndedCb shows the next candidate or, once past the end,
 * UpdateDb sends every marked id and EndScene hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResultRequestFriendship : MenuBase
{
	private class SoulWrapper
	{
		private UITexture mTex;

		private UILabel mLbl;

		private UILabel mLvLbl;

		private UILabel mActorScoreLbl;

		public SoulWrapper(Transform tran)
		{
			this.mTex = tran.BrutalFind("Img").GetComponent<UITexture>();
			this.mLbl = tran.BrutalFind("Name").GetComponent<UILabel>();
			this.mLvLbl = tran.BrutalFind("Lv").GetComponent<UILabel>();
			this.mActorScoreLbl = tran.BrutalFind("ActorScore/Num").GetComponent<UILabel>();
		}

		public void SetData(string imgName, string soulName, int level, int actorScore, Texture blankIcon)
		{
			// The blank icon goes in before the card texture load starts, so the previous
			// candidate's image is not left showing while "Card/<imgName>.png" loads.
			this.mTex.mainTexture = blankIcon;
			new TextureAssetCallBack(ref this.mTex, imgName, "Card/" + imgName + ".png", null, false);
			this.mLbl.text = soulName;
			this.mLvLbl.text = "Lv." + level.ToString();
			this.mActorScoreLbl.text = actorScore.ToString();
		}
	}

	/// <summary>
	/// Copies the fields the panel needs from a friend entry; request is set only by YesBtnClicked
	/// and is read by UpdateDb.
	/// </summary>
	private class GhostToRequest
	{
		public int id;

		public int lv;

		public int actorScore;

		public bool request;

		public string name = string.Empty;

		public string icon = string.Empty;

		public GhostToRequest(PlayerData.Friend friend)
		{
			this.id = friend.id;
			this.name = friend.name;
			this.actorScore = friend.actorScore;
			this.lv = friend.level;
			this.icon = friend.iconS;
		}
	}

	public MenuCommonTutorial m_tutorial;

	public Transform mTrActorBase;

	/// <summary>
	/// SetActor sets mIsShowActor and clears mIsSetActor; UpdateActor sets mIsSetActor once the
	/// model exists, so the attach happens only once per SetActor call or close of the detail view.
	/// </summary>
	private bool mIsShowActor;

	private bool mIsSetActor;

	private Texture mBlankIcon;

	private ResultRequestFriendship.SoulWrapper mSoul;

	private List<ResultRequestFriendship.GhostToRequest> mGhostsToRequest;

	/// <summary>
	/// Index of the current candidate; it reaches mGhostsToRequest.Count once every candidate has
	/// been answered.
	/// </summary>
	private int mGhostIdx;

	private Transform mNoBtnTran;

	private ResultStatusMain.AnimScale mAnimScale;

	public void Show(RequestManager.RequestCb animEndCb = null)
	{
		// With no candidates, Show never makes the panel visible: UpdateDb finds no marks and
		// calls EndScene at once.
		if (this.mGhostsToRequest == null || this.mGhostsToRequest.Count <= this.mGhostIdx)
		{
			this.UpdateDb();
		}
		else
		{
			ResultRequestFriendship.GhostToRequest ghostToRequest = this.mGhostsToRequest[this.mGhostIdx];
			this.mSoul.SetData(ghostToRequest.icon, ghostToRequest.name, ghostToRequest.lv, ghostToRequest.actorScore, this.mBlankIcon);
			base.gameObject.SetActive(true);
			this.mAnimScale.ScaleTo(1f, 0.2f, animEndCb, null, false);
			this.m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.DUNGEON_SINGLE_FRIEND, -1f);
			// Maps the gamepad select button to NoBtnCode, so select means No; EndScene removes
			// events that hold this callback.
			KeyboardGamepad.push(new KeyboardGamepad.Event
			{
				mSelectBtnCb = new KeyboardGamepad.Event.PhyBtnDlg(this.NoBtnCode)
			});
			this.SetActor(ghostToRequest.id);
		}
	}

	private void Update()
	{
		this.mAnimScale.Step();
		this.UpdateActor();
	}

	private void SetActor(int _id)
	{
		MonoSingleton<CommonActor>.GetInstance().Create(_id, false, false, false);
		this.mIsShowActor = true;
		this.mIsSetActor = false;
	}

	/// <summary>
	/// Runs every frame from Update, because the model from Create may not exist yet; it waits for
	/// a non-null actor, then places it under mTrActorBase at zero position, unit scale and
	/// identity rotation.
	/// </summary>
	public void UpdateActor()
	{
		if (this.mIsShowActor && !this.mIsSetActor)
		{
			Dorbetor.Log.i("Update actor[UserStatus]");
			CommonActor instance = MonoSingleton<CommonActor>.GetInstance();
			if (instance.actor != null)
			{
				instance.SetLightProbe(0f);
				instance.SetLayerGui();
				this.mTrActorBase.gameObject.SetActive(true);
				Transform transform = instance.actor.transform;
				transform.parent = this.mTrActorBase;
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				transform.rotation = Quaternion.identity;
				transform.gameObject.SetActive(true);
				instance.SetAnimStand();
				this.mIsSetActor = true;
				instance.SetUIDepth(this.mTrActorBase, 6200, true);
			}
		}
	}

	private void Awake()
	{
		this.Init();
	}

	private void YesBtnClicked(GameObject go)
	{
		this.mGhostsToRequest[this.mGhostIdx].request = true;
		this.NextGhost();
	}

	private void NextGhost()
	{
		// The index moves on right after the shrink starts, so TweenEndedCb sees the next index.
		// With 3 candidates at index 2, the index becomes 3 and TweenEndedCb sees 3 <= 3, so it
		// calls UpdateDb.
		this.mAnimScale.ScaleTo(0f, 0.2f, new RequestManager.RequestCb(this.TweenEndedCb), null, false);
		this.mGhostIdx++;
	}

	private void NoBtnCode()
	{
		// Sends OnClick to the No button object, so the gamepad path ends in the same handler as a
		// tap.
		this.mNoBtnTran.SendMessage("OnClick");
	}

	private void NoBtnClicked(GameObject go)
	{
		this.NextGhost();
	}

	private void DetailBtnClicked(GameObject go)
	{
		ResultRequestFriendship.GhostToRequest ghostToRequest = this.mGhostsToRequest[this.mGhostIdx];
		// Fetches details for the candidate shown now; the reply goes to RequestFriendDetailCb,
		// which opens the shared user status view.
		MonoSingleton<RequestManager>.GetInstance().RequestFriendDetail(new RequestManager.RequestFriendDetailDlg(this.RequestFriendDetailCb), ghostToRequest.id, false, false, true);
	}

	private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
	{
		// Every button callback given here only dismisses the view, and FRIEND_STAT.NPC is passed
		// as the stat.
		MonoSingleton<CommonUserStatus>.GetInstance().SetData(playerDetail, new PlayerDetailBtnCb(this.CommonUserStatusCloseCb), new PlayerDetailBtnCb(this.CancelBtnCb), new PlayerDetailBtnCb(this.ChatBtnCb), new PlayerDetailBtnCb(this.FriendRequestingBtnCb), new PlayerDetailBtnCb(this.LimitReachedBtnCb), new PlayerDetailBtnCb(this.UnfriendBtnCb), new PlayerDetailBtnCb(this.YesBtnsCb), new PlayerDetailBtnCb(this.NoBtnsCb), new PlayerData.FRIEND_STAT?(PlayerData.FRIEND_STAT.NPC), null);
	}

	private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
	{
		// If a model was already requested, clearing mIsSetActor makes UpdateActor attach it to
		// mTrActorBase again on the next frame; otherwise the model is created now.
		if (this.mIsShowActor)
		{
			this.mIsSetActor = false;
		}
		else
		{
			ResultRequestFriendship.GhostToRequest ghostToRequest = this.mGhostsToRequest[this.mGhostIdx];
			this.SetActor(ghostToRequest.id);
		}
	}

	private void CancelBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void ChatBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void UnfriendBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void YesBtnsCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	private void NoBtnsCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	public void TweenEndedCb()
	{
		if (this.mGhostsToRequest.Count <= this.mGhostIdx)
		{
			this.UpdateDb();
		}
		else
		{
			// The grow animation's end callback turns the panel object back on.
			this.Show(new RequestManager.RequestCb(this.TweenEndedShowNextCb));
		}
	}

	public void TweenEndedShowNextCb()
	{
		base.gameObject.SetActive(true);
	}

	public void Init()
	{
		// The null check on the list makes later calls do nothing, so the setup runs only once.
		if (this.mGhostsToRequest == null)
		{
			this.mAnimScale = new ResultStatusMain.AnimScale(base.transform.BrutalFind("RewardFrame"), true, true, 0f, false);
			this.mGhostsToRequest = new List<ResultRequestFriendship.GhostToRequest>();
			this.mGhostIdx = 0;
			List<PlayerData.Friend> cpuDatas = ActionSettings.getCpuDatas();
			// Candidates are gathered only when the dungeon's worldId is 90 or less; otherwise the
			// list stays empty and Show ends the scene.
			if (ActionSettings.getDungeon().worldId <= 90)
			{
				int i = 0;
				int count = cpuDatas.Count;
				while (i < count)
				{
					// Only allies whose stat is NO (no friendship and no offer either way) become
					// candidates; friends, offers and NPCs are skipped.
					if (cpuDatas[i].stat == PlayerData.FRIEND_STAT.NO)
					{
						this.mGhostsToRequest.Add(new ResultRequestFriendship.GhostToRequest(cpuDatas[i]));
					}
					i++;
				}
			}
			Transform transform = base.transform.BrutalFind("RewardFrame/ContentWrapper");
			this.mSoul = new ResultRequestFriendship.SoulWrapper(transform.BrutalFind("Soul"));
			EventListener.Get(base.transform.BrutalFind("RewardFrame/YesBtn").gameObject).mOnClick = new VoidDelegate(this.YesBtnClicked);
			this.mNoBtnTran = base.transform.BrutalFind("RewardFrame/NoBtn");
			EventListener.Get(this.mNoBtnTran.gameObject).mOnClick = new VoidDelegate(this.NoBtnClicked);
			EventListener.Get(base.transform.BrutalFind("RewardFrame/DetailBtn").gameObject).mOnClick = new VoidDelegate(this.DetailBtnClicked);
			this.mBlankIcon = (Resources.Load("Menu/card_blank_s", typeof(Texture)) as Texture);
			// The panel starts hidden until Show turns it on.
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Collects the ids of all candidates marked with Yes and widens each to long.
	/// </summary>
	public void UpdateDb()
	{
		List<long> list = new List<long>();
		int i = 0;
		int count = this.mGhostsToRequest.Count;
		while (i < count)
		{
			if (this.mGhostsToRequest[i].request)
			{
				list.Add((long)this.mGhostsToRequest[i].id);
			}
			i++;
		}
		// If nothing was marked, no request is sent and the scene ends at once; otherwise one
		// RequestOrderFriendReq carries all ids and calls EndScene when it completes.
		if (list.Count == 0)
		{
			this.EndScene();
		}
		else
		{
			MonoSingleton<RequestManager>.GetInstance().RequestOrderFriendReq(list, true, new RequestManager.RequestCb(this.EndScene));
		}
	}

	public void EndScene()
	{
		this.mBlankIcon = null;
		KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.NoBtnCode));
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true no matter what state the panel is in.
	/// </summary>
	public bool isEnded
	{
		get
		{
			return true;
		}
	}
}
