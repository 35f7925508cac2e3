/*
 * Runs a map-event screen made of two views that cross-fade: a summary view (EventTop) and a
 * ranking view (EventRank) with a ranking list and a reward table. Both views read their data from
 * the UserStatus singleton when shown. Each view fades its panel with a CustomEase value and
 * tracks a MachineState, and MapEvent.Update steps both views every frame. MapEvent.Update also
 * derives the component's own state from the two views. Either view can call SwitchState through a
 * delegate, and SwitchState shows one view and hides the other. The map controller and area have
 * to be assigned before LateInit and activation, because they are copied or read at those points.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ArpgExtensions;

/// <summary>
/// Builds one EventTop and one EventRank in LateInit and drives both from Update. mMachineState
/// reports to the outside whether the whole screen is up or down.
/// </summary>
public class MapEvent : MonoBhvEx {
	// ==========================================================================
	// EventTop 鯖詳細ボタンのクラス
	private class EventTop {
		/// <summary>
		/// Set only through the mapController setter, which MapEvent.LateInit calls.
		/// QuestBtnClicked dereferences it.
		/// </summary>
		private MapController mMapCtrlr = null;
		private SwitchStateDlg mSwitchStateCb = null;
		private GameObject mGo = null;
		private UIPanel mPnl = null;
		/// <summary>
		/// Panel alpha follows this eased value. Step copies the value into the panel and moves
		/// mState on when the value reaches 0 or 1.
		/// </summary>
		private CustomEase.EaseVal mAlphaEv = null;
		/// <summary>
		/// Becomes Deactivated at the end of the constructor and Activating in Show. It becomes
		/// Activated or Deactivated once the fade ends, or Deactivated at once on Hide(true).
		/// </summary>
		private MachineState mState = MachineState.Initializing;
		private Ranking mRanking = null;
		private Reward mReward = null;
		private UITexture mEnemyTex = null;
		private TextureAssetCallBack mEnemyTexCb = null;
		private UITexture mEventBannerTex = null;
		/// <summary>
		/// Holds the banner load started by the latest Show. Show sets the previous load's stop
		/// flag before replacing it, so at most one banner request is still active.
		/// </summary>
		private TextureAssetCallBack mEventBannerTexCb = null;
		private UILabel mScheduleLbl = null;
		private UILabel mNextRankInfo = null;
		/// <summary>
		/// Set from area.eventUrl in Show and appended to Utility.NoticeURL() in BtnInfoClick. It
		/// stays null until Show has run.
		/// </summary>
		private string mEventUrl = null;
		private MapController.EventWebview mEventWebview = null;

		// ==========================================================================

		public EventTop(Transform root, SwitchStateDlg switchStateCb)
		{
			mSwitchStateCb = switchStateCb;

			mGo = root.gameObject;
			mPnl = root.GetComponent<UIPanel>();
			// The eased value and the panel alpha both start at 0, so the first fade-in starts
			// from fully transparent.
			mAlphaEv = new CustomEase.EaseVal(0, null);
			mPnl.alpha = 0;

			mRanking = new Ranking(root.BrutalFind("Ranking"));
			mReward = new Reward(root.BrutalFind("Reward"));

			// Click handlers are attached through EventListener on the three button objects.
			EventListener.Get(root.BrutalFind("BtnRank").gameObject).mOnClick = BtnRankClick;
			EventListener.Get(root.BrutalFind("BtnInfo").gameObject).mOnClick = BtnInfoClick;
			EventListener.Get(root.BrutalFind("BtnQuest").gameObject).mOnClick = QuestBtnClicked;

			mEnemyTex = root.BrutalFind("EnemyIcon").GetComponent<UITexture>();
			mEventBannerTex = root.BrutalFind("EventBanner").GetComponent<UITexture>();
			mScheduleLbl = root.BrutalFind("EventBanner/Schedule").GetComponent<UILabel>();
			mNextRankInfo = root.BrutalFind("NextRankInfo").GetComponent<UILabel>();

			// The view stays hidden and Deactivated until MapEvent calls Show.
			mGo.SetActive(false);
			mState = MachineState.Deactivated;

			if (mEventWebview == null)
			{
				// The webview object is looked up two levels above this view's root, not inside
				// it.
				mEventWebview = new MapController.EventWebview(root.parent.parent.BrutalFind("EventWebview"));
			}
		}

		/// <summary>
		/// Write-only. Only the instance present when MapEvent.LateInit runs reaches this view,
		/// because MapEvent copies it once.
		/// </summary>
		public MapController mapController{ set{ mMapCtrlr = value; } }

		public MachineState state{ get{ return mState; } }

		/// <summary>
		/// Drops references to the controller and the switch callback. It sets the stop flag of the
		/// enemy texture load if one exists.
		/// </summary>
		public void Uninit()
		{
			mMapCtrlr = null;
			mSwitchStateCb = null;

			if (mEnemyTexCb != null)
			{
				mEnemyTexCb.stop = true;
			}
			mEnemyTexCb = null;

			mEventBannerTexCb = null;
		}

		/// <summary>
		/// Each button handler calls KeyboardGamepad.DisableTillNextView before acting. This
		/// handler then asks the map controller to move to the quest view.
		/// </summary>
		private void QuestBtnClicked(GameObject go)
		{
			KeyboardGamepad.DisableTillNextView();

			mMapCtrlr.MapEventTop2Quest();
		}

		private void BtnRankClick(GameObject go)
		{
			KeyboardGamepad.DisableTillNextView();

			// mSwitchStateCb is MapEvent.SwitchState. Switching to EventRank fades this view out
			// and the ranking view in.
			mSwitchStateCb(State.EventRank);
		}

		private void BtnInfoClick(GameObject go)
		{
			KeyboardGamepad.DisableTillNextView();

			// The two close callbacks share one handler. The dungeon and ranking callbacks below
			// also only close the webview.
			mEventWebview.Show(Utility.NoticeURL() + mEventUrl, EventWvCloseClicked, EventWvCloseClicked, EventWvToDungeonSpClicked, EventWvToRankingClicked);
		}

		private void EventWvCloseClicked(GameObject go)
		{
			mEventWebview.Hide();
		}

		/// <summary>
		/// Closes the webview and returns a null Hashtable. EventWvToRankingClicked behaves the
		/// same way.
		/// </summary>
		private Hashtable EventWvToDungeonSpClicked(ArrayList args)
		{
			EventWvCloseClicked(null);

			return null;
		}

		private Hashtable EventWvToRankingClicked(ArrayList args)
		{
			EventWvCloseClicked(null);

			return null;
		}

		/// <summary>
		/// Starts a 0.3 s fade-in and enables the object. It fills the ranking and reward parts
		/// from UserStatus and loads the banner. It also registers the gamepad view, or restarts it
		/// if it already exists.
		/// </summary>
		public void Show(Quest.Area area, bool immediate = false)
		{
			mAlphaEv.To(1, 0.3f);
			mGo.SetActive(true);
			mState = MachineState.Activating;

			UserStatus us = Singleton<UserStatus>.GetInstance();

			List<RankingEventData.RankData> listData = us.rankingList;
			RankingEventData.EventData eventData = us.rankingEventData;
			RankingEventData.UserData userData = us.rankingUserData;

			// Ranking and Reward both read rankingUserData. Reward also indexes next_reward[0], so
			// that list must hold at least one entry.
			mRanking.SetData(area, userData);

			mReward.SetData(area, us.rankingUserData);

			mEnemyTex.gameObject.SetActive(false);

			if (mEventBannerTexCb != null)
			{
				mEventBannerTexCb.mStop = true;
			}
			// The banner is loaded from the event's event_icon.
			mEventBannerTexCb = new TextureAssetCallBack(ref mEventBannerTex, "", us.rankingEventData.event_icon);
			// The schedule text joins open_date and close_date around a separator.
			mScheduleLbl.text = eventData.open_date + "～" + eventData.close_date + "到";
			mNextRankInfo.text = "到下一個等級次「xxx」剩yy個";
			mNextRankInfo.gameObject.SetActive(false);

			// EventWebview 用に URL をクイックハック
			mEventUrl = area.eventUrl;

			// ボタン制御、起動
			KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MAP_EVENT_TOP;
			// The first Show builds the gamepad view from this view's two buttons and three
			// buttons in the map header. Later Shows restart that view instead of building it
			// again.
			if (KeyboardGamepad.ViewExist(vid) == false)
			{
				// メニュー
				Transform mapTran = GameObject.Find("MapBg").transform;
				Transform headTran = mapTran.BrutalFind("Head");

				KeyboardGamepad.StartAView(vid, new Collider[]{ mGo.BrutalFind("BtnRank").collider, mGo.BrutalFind("BtnInfo").collider,
					headTran.BrutalFind("HomeBtn").collider,
					headTran.BrutalFind("HomeInfo/Boost/BtnBoost").collider,
					headTran.BrutalFind("ReturnPanel/BtnReturn").collider,
				}, true, false);
			}
			else
			{
				KeyboardGamepad.RestartExistView(vid);
			}
		}

		/// <summary>
		/// With immediate set, the view snaps to alpha 0, deactivates, clears the ranking and
		/// reward parts, and becomes Deactivated. Without it, a 0.3 s fade-out starts and Step does
		/// the same cleanup when alpha reaches 0.
		/// </summary>
		public void Hide(bool immediate = false)
		{
			if (immediate == true)
			{
				mAlphaEv.Init(0);
				mPnl.alpha = 0;
				mGo.SetActive(false);
				mRanking.UnsetData();
				mReward.UnsetData();
				mState = MachineState.Deactivated;
				return;
			}
			mAlphaEv.To(0, 0.3f);
			mState = MachineState.Deactivating;
		}

		/// <summary>
		/// When the ease step returns true, the panel alpha is updated. The state moves on only
		/// when Get returns exactly 1 or exactly 0.
		/// </summary>
		public void Step()
		{
			if (mAlphaEv.Step() == true)
			{
				mPnl.alpha = mAlphaEv.Get();
				if (mPnl.alpha == 1)
				{
					mState = MachineState.Activated;
				}
				else if (mPnl.alpha == 0)
				{
					// Reward items are destroyed only once the fade-out has finished, so the list
					// stays visible while it fades.
					mGo.SetActive(false);
					mRanking.UnsetData();
					mReward.UnsetData();
					mState = MachineState.Deactivated;
				}
			}

			// Runs every frame whatever the fade state, so the scroll reset requested by
			// Reward.SetData runs on the next Step.
			mReward.Step();
		}

		// ==========================================================================

		private class Ranking {
			private UILabel mCurrRpLbl = null;
			private UILabel mCurrRankLbl = null;
			private UILabel mRankingTtlLbl = null;

			// ==========================================================================

			public Ranking(Transform root)
			{
				mCurrRpLbl = root.BrutalFind("PointTitle/Num").GetComponent<UILabel>();
				mCurrRankLbl = root.BrutalFind("RankTitle/Num").GetComponent<UILabel>();
				mRankingTtlLbl = root.BrutalFind("TitleBase/Title").GetComponent<UILabel>();
			}

			/// <summary>
			/// Shows the area title and the point total. The rank text has three cases. Rank 0 with
			/// 0 points gives the non-participant text. Rank 0 with points, or any rank above
			/// 10000, gives the out-of-range text. Anything else shows the rank followed by a
			/// suffix. For example, rank 0 with 120 points gives the out-of-range text, 10000 gives
			/// "10000位", and 10001 gives the out-of-range text.
			/// </summary>
			public void SetData(Quest.Area area, RankingEventData.UserData usrData)
			{
				mRankingTtlLbl.text = Utility.ConvMesString(area.title);

				mCurrRpLbl.text = usrData.point + "p";

				if (usrData.rank == 0 && usrData.point == 0)
				{
					mCurrRankLbl.text = "不參加";
				}
				else if (10000 < usrData.rank || usrData.rank == 0)
				{
					mCurrRankLbl.text = "圏外";
				}
				else
				{
					mCurrRankLbl.text = usrData.rank + "位";
				}
			}

			/// <summary>
			/// Has nothing to clear, because SetData overwrites all three labels.
			/// </summary>
			public void UnsetData()
			{
			}
		}

		// ==========================================================================

		private class Reward {
			private UILabel mRankNumLbl = null;
			/// <summary>
			/// Width of the rank label as laid out in the scene. SetData compares the label's width
			/// after new text against it.
			/// </summary>
			private float mOrgTankNumW = 0;
			private UIPanel mListPnl = null;
			private UIScrollView mSCrollView = null;
			/// <summary>
			/// Clip width of the list panel as laid out in the scene. It is the base that SetData
			/// widens or narrows.
			/// </summary>
			private float mOrgPnlSizeX = 0;

			private Transform mListTran = null;
			/// <summary>
			/// A template child of the list. It is hidden here, cloned by AddItem, and skipped by
			/// UnsetData.
			/// </summary>
			private GameObject mPfb = null;

			/// <summary>
			/// Starts true and is set again by each SetData, so Step resets the scroll view once
			/// after every refill.
			/// </summary>
			private bool mResetSvPos = true;

			// ==========================================================================

			public Reward(Transform root)
			{
				mRankNumLbl = root.BrutalFind("RankNum").GetComponent<UILabel>();
				mOrgTankNumW = mRankNumLbl.width;
				mListTran = root.BrutalFind("List");
				mListPnl = mListTran.GetComponent<UIPanel>();
				mSCrollView = mListTran.GetComponent<UIScrollView>();
				mOrgPnlSizeX = mListPnl.baseClipRegion.z;

				mPfb = mListTran.BrutalFind("RewardItem").gameObject;
				mPfb.SetActive(false);
			}

			/// <summary>
			/// Chooses the rank label from next_reward[0].reward_range_bottom: 0 gives the
			/// participation text, any other value gives the number followed by a suffix. It then
			/// resizes the list clip and adds one item for every next_reward entry.
			/// </summary>
			public void SetData(Quest.Area area, RankingEventData.UserData userData)
			{
				if (userData.next_reward[0].reward_range_bottom == 0)
				{
					// 参加以上の報酬
					mRankNumLbl.text = "參加";
				}
				else
				{
					// 報酬ランク
					mRankNumLbl.text = userData.next_reward[0].reward_range_bottom + "名";
				}
				// The text is processed now so that the label's width reflects the new text before
				// it is measured.
				mRankNumLbl.ProcessText();

				// Worked example: original width 120 and new width 80 give offX 40. The clip
				// becomes 40 wider and its centre moves to -20. This moves the left edge 40 to the
				// left into the space the label gave up, while the right edge stays where it was
				// for a centre of 0. A wider label gives a negative offX and shrinks the clip
				// instead.
				float offX = (mOrgTankNumW - mRankNumLbl.width);
				Vector4 clip = mListPnl.baseClipRegion;
				clip.z = mOrgPnlSizeX + offX;
				clip.x = -offX / 2.0f;
				mListPnl.baseClipRegion = clip;

				// Items are positioned by index, so the order follows next_reward. Calling SetData
				// again without UnsetData adds a second set of items.
				for (int i = 0, max = userData.next_reward.Count; i < max; i++)
				{
					AddItem(i, userData.next_reward[i], offX);
				}

				mResetSvPos = true;
			}

			/// <summary>
			/// Destroys every child of the list except the template. Object.Destroy takes effect at
			/// the end of the frame, so childCount and the indices stay valid during the loop.
			/// </summary>
			public void UnsetData()
			{
				for (int i = 0, max = mListTran.childCount; i < max; i++)
				{
					GameObject go = mListTran.GetChild(i).gameObject;
					if (mPfb != go)
					{
						GameObject.Destroy(mListTran.GetChild(i).gameObject);
					}
				}
			}

			/// <summary>
			/// Clears the flag before the reset, so ResetPositionHack runs once per SetData.
			/// </summary>
			public void Step()
			{
				if (mResetSvPos == true)
				{
					mResetSvPos = false;
					mSCrollView.ResetPositionHack();
				}
			}

			// ======================================================================

			private void AddItem(int idx, RankingEventData.RewardData reward, float offsetX)
			{
				// Clones the hidden template, names it by index, and places it under the list. It
				// resets the local scale after parenting, then places the clone 154 units per
				// index along x, so index 2 lands at x 308.
				GameObject item = (GameObject)GameObject.Instantiate(mPfb);
				item.name = "item" + idx;
				Transform itemTran = item.transform;
				itemTran.parent = mListTran;
				itemTran.localScale = Vector3.one;
				itemTran.localPosition = new Vector3(154 * idx, 0, 0);
				UITexture itemTex = itemTran.GetComponent<UITexture>();
				// Starts a load of the reward's card texture into the item. The callback object is
				// not kept.
				new TextureAssetCallBack(ref itemTex, "", reward.rewardCardS);

				itemTran.BrutalFind("ItemName").GetComponent<UILabel>().text = reward.reward_name;
				itemTran.BrutalFind("Num").GetComponent<UILabel>().text = reward.num + "個";

				// The clone comes from an inactive template, so it stays invisible until this
				// line.
				item.SetActive(true);
			}
		} // class Reward
	} // class EventTop

	// ==========================================================================
	// 報酬一覧フレームなクラス

	private class RewardDataObj : IsvDataObj {
		/// <summary>
		/// The rank range as display text, such as "1", "2~10", "11~" or "~5".
		/// </summary>
		public string mRank = null;
		/// <summary>
		/// Reward ids in insertion order. RewardViewObj shows icons for the first three only.
		/// </summary>
		public List<int> mStdId = null;
		/// <summary>
		/// Reward names with counts, joined by newlines.
		/// </summary>
		public string mDisp = null;

		public override void Uninit()
		{
		}
	}

	/// <summary>
	/// A reward-table row view that InfiniteScrollView creates through Constructor and refills
	/// through SetData.
	/// </summary>
	private class RewardViewObj : IsvViewObj {
		/// <summary>
		/// Shared by all instances. It is captured from the first icon of the first instance built,
		/// and SetData puts it back into each icon before a new load starts.
		/// </summary>
		private static Texture mBlankTex = null;
		private TextureAssetCallBack[] mIconTaCb = null;
		public UITexture[] mIconTex = null;
		private UISprite mRankSprite = null;
		private UILabel mRankLbl = null;
		private UILabel mItemListLbl = null;

		public RewardViewObj(Transform tran, float x, float y) : base(tran, x, y)
		{
			Transform rankNumTr = tran.BrutalFind("RankNum");
			mRankSprite = rankNumTr.BrutalFind("RankSprite").GetComponent<UISprite>();
			mRankLbl = rankNumTr.BrutalFind("RnkLabel").GetComponent<UILabel>();

			// Every row has exactly three icon slots, named CardIconS0 to CardIconS2.
			mIconTaCb = new TextureAssetCallBack[3];
			mIconTex = new UITexture[3];
			for (int i = 0; i < 3; i++)
			{
				mIconTex[i] = tran.BrutalFind("CardIconS" + i).GetComponent<UITexture>();
			}
			if (mBlankTex == null)
			{
				mBlankTex = mIconTex[0].mainTexture;
			}

			mItemListLbl = tran.BrutalFind("ItemList/Label").GetComponent<UILabel>();
		}

		/// <summary>
		/// Also clears the shared blank texture, so the next instance that is constructed captures
		/// it again from its own icon.
		/// </summary>
		public override void Uninit()
		{
			if (mBlankTex != null)
			{
				mBlankTex = null;
			}

			mIconTex = null;
			mIconTaCb = null;
		}

		/// <summary>
		/// Rank strings that parse to a number below 4 use a sprite named "MapEventRank" plus the
		/// number, so "2" uses MapEventRank2. Ranges such as "4~10" do not parse and are written
		/// into the label instead.
		/// </summary>
		public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
		{
			RewardDataObj rdObj = (RewardDataObj)dObj;

			// ランピン画像をセット
			int rnkNum = 0;
			bool rnkIs123 = false;
			if (Int32.TryParse(rdObj.mRank, out rnkNum) == true)
			{
				rnkIs123 = (rnkNum < 4);
			}
			if (rnkIs123 == true)
			{
				mRankSprite.spriteName = "MapEventRank" + rnkNum;
				mRankSprite.gameObject.SetActive(true);
				mRankLbl.gameObject.SetActive(false);
			}
			else
			{
				mRankSprite.gameObject.SetActive(false);
				mRankLbl.text = rdObj.mRank.ToString();
				mRankLbl.gameObject.SetActive(true);
			}

			// For each slot, this stops the slot's earlier load and blanks its icon. Slots with a
			// reward id get a new card load and the id set on their listener, and the remaining
			// slots are hidden with their callback cleared.
			for (int i = 0; i < 3; i++)
			{
				// 既存リクエストを停止
				if (mIconTaCb[i] != null)
				{
					mIconTaCb[i].stop = true;
				}
				// カードアイコン画像のセット、更新
				mIconTex[i].mainTexture = mBlankTex;
				// A row built from fewer than three rewards hides the icons it has no id for.
				mIconTex[i].gameObject.SetActive(i < rdObj.mStdId.Count);
				if (i >= rdObj.mStdId.Count)
				{
					mIconTaCb[i] = null;
					continue;
				}
				// The card texture name is "card_s_" followed by the reward id.
				mIconTaCb[i] = new TextureAssetCallBack(ref mIconTex[i], "card_s_" + rdObj.mStdId[i], "");
				EventListener.Get(mIconTex[i].gameObject).mStdId = rdObj.mStdId[i];
			}

			// アイテム一覧をセットする
			mItemListLbl.text = rdObj.mDisp;
		}

		public static IsvViewObj Constructor(Transform tran, float x, float y)
		{
			return new RewardViewObj(tran, x, y);
		}
	}

	// ==========================================================================
	// NoDataFrame がフェード in/out するやつ

	private class WidgetFadenOut {
		/// <summary>
		/// Helper that fades a no-data frame in and out. Its Step must be called every frame for a
		/// non-immediate change to show.
		/// </summary>
		private UIWidget mWgt = null;
		private CustomEase.EaseVal mEv = null;

		// ==========================================================================

		public WidgetFadenOut(Transform root)
		{
			mWgt = root.GetComponent<UIWidget>();
			mEv = new CustomEase.EaseVal(0, null);

			mWgt.alpha = 0;
			mWgt.gameObject.SetActive(false);
		}

		/// <summary>
		/// Enables the object first so that the fade-in is visible. With immediate set, it snaps to
		/// alpha 1 and sets the ease to 1.
		/// </summary>
		public void Activate(bool immediate = false)
		{
			mWgt.gameObject.SetActive(true);
			if (immediate == true)
			{
				mWgt.alpha = 1;
				mEv.Init(1);
			}
			else
			{
				mEv.To(1, 0.3f);
			}
		}

		/// <summary>
		/// With immediate set, it disables the object and snaps to 0. Otherwise it eases to 0 over
		/// 0.3 s, and Step disables the object when the value reaches 0.
		/// </summary>
		public void Deactivate(bool immediate = false)
		{
			if (immediate == true)
			{
				mWgt.gameObject.SetActive(false);
				mWgt.alpha = 0;
				mEv.Init(0);
			}
			else
			{
				mEv.To(0, 0.3f);
			}
		}

		public void Step()
		{
			if (mEv.Step() == true)
			{
				float val = mEv.Get();
				mWgt.alpha = val;
				if (val == 0)
				{
					mWgt.gameObject.SetActive(false);
				}
			}
		}
	}

	// ==========================================================================
	// イベントランキングフレームなクラス

	private class RankDataObj : IsvDataObj {
		/// <summary>
		/// One entry of the event ranking, shown by RankViewObj.
		/// </summary>
		public RankingEventData.RankData mRankData = null;

		public override void Uninit()
		{
		}
	}

	/// <summary>
	/// A ranking-list row view. It shows a rank sprite or label, the player icon, the name and
	/// points, and opens player details when clicked.
	/// </summary>
	private class RankViewObj : IsvViewObj {
		/// <summary>
		/// Shared blank icon, captured from the first instance built and put back before each icon
		/// load.
		/// </summary>
		private static Texture mBlankTex = null;
		private TextureAssetCallBack mIconTaCb = null;
		public UITexture mIconTex = null;
		private UISprite mRankSprite = null;
		private UILabel mRankLbl = null;
		private UILabel mNameLbl = null;
		private UILabel mStockLbl = null;
		private EventListener mEvtListener = null;

		public RankViewObj(Transform tran, float x, float y) : base(tran, x, y)
		{
			Transform rankNumTr = tran.BrutalFind("RankNum");
			mRankSprite = rankNumTr.BrutalFind("RankSprite").GetComponent<UISprite>();
			mRankLbl = rankNumTr.BrutalFind("RnkLabel").GetComponent<UILabel>();

			Transform cardIconTr = tran.BrutalFind("CardIconS");
			mIconTex = cardIconTr.GetComponent<UITexture>();
			if (mBlankTex == null)
			{
				mBlankTex = mIconTex.mainTexture;
			}

			mNameLbl = tran.BrutalFind("Name/Label").GetComponent<UILabel>();
			mStockLbl = tran.BrutalFind("Stock/Label").GetComponent<UILabel>();

			// Clicks go to a DetailBtn child when the icon has one, and to the icon itself
			// otherwise.
			Transform dtlBtn = cardIconTr.BrutalFind("DetailBtn", false);
			if (dtlBtn != null)
			{
				mEvtListener = EventListener.Get(dtlBtn.gameObject);
			}
			else
			{
				mEvtListener = EventListener.Get(cardIconTr.gameObject);
			}
			// The click passes the listener's mObj, which SetData sets to the row's uid, on to
			// UserDetail.
			mEvtListener.mOnClickObj = UserDetail;
		}

		public override void Uninit()
		{
			if (mBlankTex != null)
			{
				mBlankTex = null;
			}

			mIconTex = null;
			mIconTaCb = null;
		}

		// いろいろ無理がある・・・
		public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
		{
			RankDataObj rdObj = (RankDataObj)dObj;
			RankingEventData.RankData rankData = rdObj.mRankData;

			// ランピン画像をセット
			if (rankData.ranking < 4)
			{
				mRankSprite.spriteName = "MapEventRank" + rankData.ranking;
				mRankSprite.gameObject.SetActive(true);
				mRankLbl.gameObject.SetActive(false);
			}
			else
			{
				mRankSprite.gameObject.SetActive(false);
				mRankLbl.text = rankData.ranking.ToString();
				mRankLbl.gameObject.SetActive(true);
			}
			// 既存リクエストを停止
			if (mIconTaCb != null)
			{
				mIconTaCb.stop = true;
			}
			// カードアイコン画像のセット、更新
			mIconTex.mainTexture = mBlankTex;
			// Loads the player icon named by iconS after stopping any earlier request and blanking
			// the texture.
			mIconTaCb = new TextureAssetCallBack(ref mIconTex, rankData.iconS, "");
			mEvtListener.mObj = rankData.uid;
			mNameLbl.text = rankData.name;
			mStockLbl.text = rankData.point + "個";
		}

		/// <summary>
		/// Casts the listener's object to an int uid, so SetData must have run for this row before
		/// a click. It requests that player's details.
		/// </summary>
		private void UserDetail(GameObject go, object obj)
		{
			int uid = (int)obj;

			// フレンド情報を取得する
			RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
			rm.RequestFriendDetail(RequestFriendDetailCb, uid, false, false, true);
		}

		/// <summary>
		/// For the player's own id, the status is set with no action callbacks and the NPC friend
		/// status. For any other id, the default SetData overload is used.
		/// </summary>
		private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
		{
			// 自分なら普通に
			if (playerDetail.id == Singleton<UserStatus>.GetInstance().userId)
			{
				CommonUserStatus nextStatus = MonoSingleton<CommonUserStatus>.GetInstance();
				nextStatus.SetData(playerDetail,
								   null,		// FloatExchangePoint()
								   null,		// FloatFriendPoint()
								   null,		// FloatCheckAdd()
								   null,		// FloatCheckAccept()
								   null,		// FloatCheckCancelAccept()
								   null,		// FloatCheckCancelAchieve()
								   null,		// FloatCheckUnSend()
								   null,		// FloatSendPoint()
								   PlayerData.FRIEND_STAT.NPC);
			}
			else
			{
				CommonUserStatus nextStatus = MonoSingleton<CommonUserStatus>.GetInstance();
				nextStatus.SetData(playerDetail);
			}
		}

		// ==========================================================================

		public static IsvViewObj Constructor(Transform tran, float x, float y)
		{
			return new RankViewObj(tran, x, y);
		}
	}

	// ==========================================================================
	// EventRankList 鯖詳細ボタンのクラス
	private class EventRank {
		private SwitchStateDlg mSwitchStateCb = null;
		private GameObject mGo = null;
		private UIPanel mPnl = null;
		private CustomEase.EaseVal mAlphaEv = null;
		private MachineState mState = MachineState.Initializing;
		private UILabel mScheduleLbl = null;
		private UILabel mInfoLbl = null;
		private UITexture mEventBannerTex = null;
		private TextureAssetCallBack mEventBannerTexCb = null;

		public InfiniteScrollView mInfiniteRankSv = null;
		public InfiniteScrollView mInfiniteRewardSv = null;
		private WidgetFadenOut mRankNoData = null;
		private WidgetFadenOut mRewardNoData = null;
		/// <summary>
		/// Set by Show so that Step activates the ranking list, or its no-data frame, on the next
		/// frame rather than inside Show.
		/// </summary>
		private bool mActivateRankingListDelay = false;
		private Transform mBtnCloseTran = null;

		// ==========================================================================

		public EventRank(Transform root, SwitchStateDlg switchStateCb)
		{
			mSwitchStateCb = switchStateCb;

			mGo = root.gameObject;
			mPnl = root.GetComponent<UIPanel>();
			mAlphaEv = new CustomEase.EaseVal(0, null);
			mPnl.alpha = 0;

			mEventBannerTex = root.BrutalFind("EventBanner").GetComponent<UITexture>();
			mScheduleLbl = root.BrutalFind("EventBanner/Schedule").GetComponent<UILabel>();
			mInfoLbl = root.BrutalFind("Infor").GetComponent<UILabel>();

			Transform rankListTr = root.BrutalFind("EventRankList");
			UIScrollView rankSv = rankListTr.GetComponent<UIScrollView>();
			// Both lists use a 15-unit bottom margin and build their rows from a frame prefab
			// through the row class's Constructor.
			mInfiniteRankSv = new InfiniteScrollView(new InfiniteScrollView.Builder()
			{
				mScrollView = rankSv,
				mItemMarginBotton = 15,
				mPrefab = rankListTr.BrutalFind("RankListFrame").gameObject,
				mConstructorCb = RankViewObj.Constructor,
			});
			mRankNoData = new WidgetFadenOut(root.BrutalFind("EventRankNoData"));

			Transform rewardListTr = root.BrutalFind("EventRewardList");
			UIScrollView rewarSv = rewardListTr.GetComponent<UIScrollView>();
			mInfiniteRewardSv = new InfiniteScrollView(new InfiniteScrollView.Builder()
			{
				mScrollView = rewarSv,
				mItemMarginBotton = 15,
				mPrefab = rewardListTr.BrutalFind("RewardListFrame").gameObject,
				mConstructorCb = RewardViewObj.Constructor,
			});
			mRewardNoData = new WidgetFadenOut(root.BrutalFind("EventRewardNoData"));

			// The info label stays hidden.
			root.BrutalFind("Infor").gameObject.SetActive(false);

			mBtnCloseTran = root.BrutalFind("BtnClose");
			// The close button and the three tab buttons get their click handlers here.
			EventListener.Get(mBtnCloseTran.gameObject).mOnClick = BtnCloseClick;
			EventListener.Get(root.BrutalFind("TopRank").gameObject).mOnClick = BtnTopRankClicked;
			EventListener.Get(root.BrutalFind("MyRank").gameObject).mOnClick = BtnMyRankClicked;
			EventListener.Get(root.BrutalFind("Reward").gameObject).mOnClick = BtnRewardRankClicked;

			mGo.SetActive(false);
			mState = MachineState.Deactivated;
		}

		public MachineState state{ get{ return mState; } }

		/// <summary>
		/// Uninitialises both scroll views and drops the switch callback.
		/// </summary>
		public void Uninit()
		{
			mInfiniteRankSv.Uninit();
			mInfiniteRewardSv.Uninit();
			mSwitchStateCb = null;
		}

		/// <summary>
		/// Pushes a gamepad event whose select callback presses the close button, and Hide removes
		/// it again. A null ranking list gives an empty array, which later picks the no-data frame.
		/// The ranking list is given entries 0 to 99.
		/// </summary>
		public void Show(Quest.Area area, bool immediate = false)
		{
			KeyboardGamepad.push(new KeyboardGamepad.Event(){ mSelectBtnCb = BtnCloseCode });

			UserStatus us = Singleton<UserStatus>.GetInstance();

			List<RankingEventData.RankData> listData = us.rankingList;
			int listDataMax = 0;
			if (listData != null)
			{
				listDataMax = listData.Count;
			}
			RankDataObj[] dObjs = new RankDataObj[listDataMax];
			for (int i = 0; i < listDataMax; i++)
			{
				dObjs[i] = new RankDataObj(){ mRankData = listData[i] };
			}
			mInfiniteRankSv.SetDataObjs(dObjs, 0, 99, RankingExternalSetup);

			// ラベルにランキング報酬を詰める
			int rwMax = us.rankingRewardData.Count;
			Dictionary<string, RewardDataObj> rw = new Dictionary<string, RewardDataObj>();
			for (int i = 0; i < rwMax; i++)
			{
				RankingEventData.RewardData rwData = us.rankingRewardData[i];
				int rwTop = rwData.reward_range_top;
				int rwBottom = rwData.reward_range_bottom;
				string rwDisp = string.Empty;
				if (rwTop == 0 && rwBottom == 0)
				{
					continue;
				}
				// 1位～,1位～N位,N位～M位,N位～
				else if (0 < rwTop)
				{
					if (rwTop == rwBottom)
					{
						rwDisp = rwTop.ToString();
					}
					else if (rwTop < rwBottom)
					{
						rwDisp = rwTop + "~" + rwBottom;
					}
					else if (rwBottom == 0)
					{
						rwDisp = rwTop + "~";
					}
					else if (rwBottom < rwTop)
					{
						rwDisp = rwTop + "~";
					}
					else
					{
						continue;
					}
				}
				// ~0,~2
				else if (rwTop == 0)
				{
					if (rwTop < rwBottom)
					{
						rwDisp = "~" + rwBottom;
					}
					else
					{
						continue;
					}
				}
				else
				{
					continue;
				}

				if (rw.ContainsKey(rwDisp) == true)
				{
					RewardDataObj obj = rw[rwDisp];
					// A merged row adds a newline plus name and count to its text, and adds the
					// reward id to its list.
					obj.mDisp += "\n" + rwData.reward_name + " " + rwData.num + "個";
					obj.mStdId.Add(rwData.reward_id);
				}
				else
				{
					rw[rwDisp] = new RewardDataObj(){ mRank = rwDisp, mDisp = rwData.reward_name + " " + rwData.num + "個", mStdId = new List<int>{ rwData.reward_id } };
				}
			}

			// Rows are copied into the array in the dictionary's enumeration order.
			rwMax = rw.Count;
			RewardDataObj[] dObjs3 = new RewardDataObj[rwMax];
			int idx = 0;
			foreach(RewardDataObj value in rw.Values)
			{
				dObjs3[idx++] = value;
			}
			mInfiniteRewardSv.SetDataObjs(dObjs3, 0, 99, RewardExternalSetup);

			RankingEventData.EventData eventData = us.rankingEventData;
			// The schedule here uses start_time and end_time, not the open and close dates that
			// EventTop uses.
			mScheduleLbl.text = eventData.start_time + "～" + eventData.end_time + "到";

			if (mEventBannerTexCb != null)
			{
				mEventBannerTexCb.mStop = true;
			}
			mEventBannerTexCb = new TextureAssetCallBack(ref mEventBannerTex, "", us.rankingEventData.event_icon);

			// The fade-in starts at the same time as the ranking list's delayed activation is
			// requested.
			mAlphaEv.To(1, 0.3f);
			mGo.SetActive(true);
			mState = MachineState.Activating;

			mActivateRankingListDelay = true;

			// ボタン制御、起動
			KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MAP_EVENT_RANKING;
			// The first Show builds a gamepad view from the three tabs, the close button, and
			// three header buttons. Later Shows restart that view.
			if (KeyboardGamepad.ViewExist(vid) == false)
			{
				// メニュー
				Transform mapTran = GameObject.Find("MapBg").transform;
				Transform headTran = mapTran.BrutalFind("Head");

				KeyboardGamepad.StartAView(vid, new Collider[]{ mGo.BrutalFind("TopRank").collider, mGo.BrutalFind("MyRank").collider, mGo.BrutalFind("Reward").collider, mBtnCloseTran.collider
					,headTran.BrutalFind("HomeBtn").collider
					,headTran.BrutalFind("HomeInfo/Boost/BtnBoost").collider
					,headTran.BrutalFind("ReturnPanel/BtnReturn").collider
				}, true, false);
			}
			else
			{
				KeyboardGamepad.RestartExistView(vid);
			}
		}

		/// <summary>
		/// Given to the reward list for its rows. It adds a UIDragScrollView to each of the three
		/// icons, so a drag that starts on an icon still scrolls the list.
		/// </summary>
		private void RewardExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
		{
			RewardViewObj viewObj = (RewardViewObj)vObj;
			for (int i = 0, max = viewObj.mIconTex.Length; i < max; i++)
			{
				viewObj.mIconTex[i].gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
			}
		}

		/// <summary>
		/// Given to the ranking list. It does the same for each row's single icon.
		/// </summary>
		private void RankingExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
		{
			RankViewObj viewObj = (RankViewObj)vObj;
			viewObj.mIconTex.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
		}

		/// <summary>
		/// Removes the gamepad close event and fades out whichever of the list or the no-data frame
		/// is in use on each side. Data stays in the scroll views until the next Show replaces it.
		/// </summary>
		public void Hide(bool immediate = false)
		{
			KeyboardGamepad.removeEventContainsCb(BtnCloseCode);

			if (0 < mInfiniteRankSv.dataObjs.Length)
			{
				mInfiniteRankSv.Deactivate(false);
			}
			else
			{
				mRankNoData.Deactivate(false);
			}
			if (0 < mInfiniteRewardSv.dataObjs.Length)
			{
				mInfiniteRewardSv.Deactivate(false);
			}
			else
			{
				mRewardNoData.Deactivate(false);
			}
			mAlphaEv.To(0, 0.3f);
			mState = MachineState.Deactivating;
		}

		/// <summary>
		/// Runs the delayed activation, steps both lists and both no-data frames, then advances the
		/// panel fade.
		/// </summary>
		public void Step()
		{
			if (mActivateRankingListDelay == true)
			{
				mActivateRankingListDelay = false;
				if (0 < mInfiniteRankSv.dataObjs.Length)
				{
					mInfiniteRankSv.Activate(false, 0);
				}
				else
				{
					mRankNoData.Activate(false);
				}
			}

			// 優先度の低い方から消し込んでいくが・・・
			mInfiniteRankSv.Step();
			mInfiniteRewardSv.Step();

			mRewardNoData.Step();
			mRankNoData.Step();

			if (mAlphaEv.Step() == true)
			{
				mPnl.alpha = mAlphaEv.Get();
				if (mPnl.alpha == 1)
				{
					mState = MachineState.Activated;
				}
				else if (mPnl.alpha == 0)
				{
					mGo.SetActive(false);
					mState = MachineState.Deactivated;
				}
			}
		}

		/// <summary>
		/// Gamepad select path: sends OnClick to the close button object, so the gamepad reaches
		/// the handlers attached there the same way a tap does.
		/// </summary>
		private void BtnCloseCode()
		{
			mBtnCloseTran.SendMessage("OnClick");
		}

		/// <summary>
		/// Switching back to EventTop also calls Hide on this view through SwitchState.
		/// </summary>
		private void BtnCloseClick(GameObject go)
		{
			KeyboardGamepad.DisableTillNextView();
			mSwitchStateCb(State.EventTop);
			Hide();
		}

		/// <summary>
		/// Hides the ranking side and shows the reward table. An active table is refreshed over the
		/// whole range 0 to int.MaxValue, and an inactive one is activated. An empty table shows
		/// its no-data frame instead.
		/// </summary>
		public void BtnRewardRankClicked(GameObject go)
		{
			mRankNoData.Deactivate();
			if (0 < mInfiniteRankSv.dataObjs.Length)
			{
				mInfiniteRankSv.Deactivate();
			}
			if (0 < mInfiniteRewardSv.dataObjs.Length)
			{
				// それまでにアクティブになってなかったら強制的にアクティベートする
				if (mInfiniteRewardSv.isActive == true)
				{
					mInfiniteRewardSv.DeactiveUpdateActivate(0, null, 0, int.MaxValue);
				}
				else
				{
					mInfiniteRewardSv.Activate(false, 0);
				}
			}
			else
			{
				mRewardNoData.Activate();
			}
		}

		/// <summary>
		/// Shows the ranking list again with entries 0 to 99, or the no-data frame if the list is
		/// empty, and hides the reward side.
		/// </summary>
		public void BtnTopRankClicked(GameObject go)
		{
			if (0 < mInfiniteRankSv.dataObjs.Length)
			{
				mRankNoData.Deactivate();
				mInfiniteRankSv.DeactiveUpdateActivate(0, null, 0, 99);
			}
			else
			{
				mRankNoData.Activate();
			}
			if (0 < mInfiniteRewardSv.dataObjs.Length)
			{
				mInfiniteRewardSv.Deactivate();
			}
			else
			{
				mRewardNoData.Deactivate();
			}
		}

		/// <summary>
		/// Looks for the entry whose ranking equals the player's rank. If none is found, or if
		/// either source is null, the ranking no-data frame is shown. Otherwise a 100-entry window
		/// around that entry is loaded.
		/// </summary>
		public void BtnMyRankClicked(GameObject go)
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();

			// 自分の順位を弾きたい・・・
			int myIdx = -1;
			List<RankingEventData.RankData> listData = us.rankingList;
			if (listData != null && us.rankingUserData != null)
			{
				int myRank = us.rankingUserData.rank;
				for (int i = 0, max = listData.Count; i < max; i++)
				{
					if (listData[i].ranking == myRank)
					{
						myIdx = i;
						break;
					}
				}
			}
			if (myIdx == -1)
			{
				mRankNoData.Activate();
				mInfiniteRankSv.Deactivate();
				if (0 < mInfiniteRewardSv.dataObjs.Length)
				{
					mInfiniteRewardSv.Deactivate();
				}
				else
				{
					mRewardNoData.Deactivate();
				}
				return;
			}

			// The window runs from 50 entries before the player's index to 49 after it. A window
			// that starts below 0 is shifted down. For example, index 20 gives -30 to 69, which
			// becomes 0 to 99, while index 200 gives 150 to 249.
			int headIdx = myIdx - 50;
			int tailIdx = myIdx + 49;
			if (headIdx < 0)
			{
				tailIdx -= headIdx;
				headIdx = 0;
			}
			if (0 < mInfiniteRankSv.dataObjs.Length)
			{
				mInfiniteRankSv.DeactiveUpdateActivate(myIdx, null, headIdx, tailIdx);
			}
			else
			{
				mRankNoData.Activate();
			}
			if (0 < mInfiniteRewardSv.dataObjs.Length)
			{
				mInfiniteRewardSv.Deactivate();
			}
			else
			{
				mRewardNoData.Deactivate();
			}
		}
	}

	// ==========================================================================

	private enum State{
		EventTop,
		EventRank,
	}

	private MapController mMapCtrlr = null;
	/// <summary>
	/// Starts as EventTop, matching OnActivate, which always shows EventTop first.
	/// </summary>
	private State mState = State.EventTop;
	/// <summary>
	/// Set through the area setter before activation, and passed to each view's Show. Update and
	/// OnDeactivate set it back to null once the screen is fully down.
	/// </summary>
	private Quest.Area mArea = null;
	private EventTop mEventTop = null;
	private EventRank mEventRank = null;

	// ==========================================================================

	protected override void OnInit()
	{
		// The component starts hidden. OnActivate enables it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds both views. mMapCtrlr is copied into EventTop here, so it must already be assigned.
	/// </summary>
	protected override void LateInit()
	{
		mEventTop = new EventTop(this.transform.BrutalFind("EventTop"), SwitchState);
		mEventTop.mapController = mMapCtrlr;
		mEventRank = new EventRank(this.transform.BrutalFind("EventRank"), SwitchState);
	}

	protected override void UnLateInit()
	{
		mMapCtrlr = null;

		mEventTop.Uninit();
		mEventRank.Uninit();
	}

	/// <summary>
	/// Shows EventTop with the current area, then enables the component so Update starts stepping
	/// the views.
	/// </summary>
	protected override void OnActivate(bool immediate = false)
	{
		mMachineState = MachineState.Activating;
		mEventTop.Show(mArea, immediate);
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// If the ranking view is fully shown, closing returns to EventTop and the screen stays up.
	/// Otherwise EventTop is hidden, either at once or through a fade that Update completes.
	/// </summary>
	protected override void OnDeactivate(bool immediate = false)
	{
		KeyboardGamepad.DisableTillNextView();

		// EventRank(詳細) から戻る時
		if (mEventRank.state == MachineState.Activated)
		{
			SwitchState(State.EventTop);
		}
		// EventTop から戻る時
		else
		{
			mEventTop.Hide(immediate);
			if (immediate == true)
			{
				mMachineState = MachineState.Deactivated;
				this.gameObject.SetActive(false);
				mArea = null;
			}
			else
			{
				mMachineState = MachineState.Deactivating;
			}
		}
	}

	/// <summary>
	/// The screen counts as Activated once EventTop reaches Activated. It counts as Deactivated
	/// only when both views are Deactivated, at which point it disables itself and clears the area.
	/// While the views cross-fade, one of them is always not Deactivated, so the screen stays up.
	/// </summary>
	private void Update()
	{
		if (mEventTop.state == MachineState.Activated)
		{
			mMachineState = MachineState.Activated;
		}
		else if (mEventTop.state == MachineState.Deactivated && mEventRank.state == MachineState.Deactivated)
		{
			mMachineState = MachineState.Deactivated;
			this.gameObject.SetActive(false);
			mArea = null;
		}
		mEventTop.Step();
		mEventRank.Step();
	}

	// ==========================================================================

	private delegate void SwitchStateDlg(State state);

	/// <summary>
	/// Ignores a switch to the state already current. Otherwise it starts the new view's Show and
	/// the old view's Hide together, giving a 0.3 s cross-fade.
	/// </summary>
	private void SwitchState(State state)
	{
		if (mState == state)
		{
			return;
		}
		mState = state;

		switch (mState)
		{
			case State.EventTop:
				mEventTop.Show(mArea);
				mEventRank.Hide();
				break;

			case State.EventRank:
				mEventTop.Hide();
				mEventRank.Show(mArea);
				break;
		}
	}

	// ==========================================================================

	public MapController mapController{ set{ mMapCtrlr = value; } }

	/// <summary>
	/// Must be set before OnActivate, since both views' Show reads it.
	/// </summary>
	public Quest.Area area{ set{ mArea = value; } }
}
