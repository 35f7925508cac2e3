/*
 * Builds and runs the scrollable list of dungeon frames on the map screen. SetData clears the list
 * and reads the current user's dungeons for the chosen world and area. For each dungeon it calls
 * the static AddItem, which clones a prefab, fills in its labels, icons and colours, and stacks it
 * under the list root. It then scrolls to a frame that needs attention. OnEnable rebuilds the list
 * and slides the panel in. SetEnd slides it out, may send an equip-set change, and deactivates the
 * object when the tween ends. The optional nested EqSetSelect shows the current equipment set, and
 * switching sets fades its view out and back in.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using static Quest;
using Dorbetor;

public class MapDungeonFrameList : MonoBhvEx
{
	/// <summary>
	/// One built list entry. strTime is set only for multi frames that show a creator name, so
	/// Update refreshes the elapsed time of those frames alone.
	/// </summary>
	public class Frame
	{
		public GameObject go;
		public UILabel strTime;
		public long beginTime;
	}

	/// <summary>
	/// Frame layout: entry n (1-based) is placed at TARGET_POS_OFS + TARGET_POS_SPAN * n, minus the
	/// extra height accumulated so far, so each frame sits lower than the one before it.
	/// </summary>
	private static readonly float TARGET_POS_OFS = -50.0f;
	private static readonly float TARGET_POS_SPAN = -110.0f;

	public GameObject m_prefab;
	public GameObject m_prefabMulti;

	private PanelDrager mPanelDrager;
	private Transform m_trListRoot;
	private GameObject m_listIsEmptyGo;
	private UIScrollView mUiScrollView;
	private UIPanel mUiPanel;
	private List<Frame> m_frames;
	private TweenPosition m_beginAnim;
    private TweenPosition m_endAnim;
    private bool m_enableArrow;
    private int mWorldId;
    private int m_selectedWorldId = -1;
	private int mRealWorldId;
    private int mAreaId;
    private int m_selectedAreaId = -1;
    private int m_selectedDungeonId = -1;
    private EqSetSelect mEqSetSelect;

	/// <summary>
	/// Button colour components disabled while their frame is being built. Update re-enables them
	/// on its next run and then empties the list.
	/// </summary>
	private List<UIButtonColor> mBtnColors = new List<UIButtonColor>();
	/// <summary>
	/// One-shot flag set by SetSelected. The next MoveListTo consumes it and skips that one scroll.
	/// </summary>
	private bool mDontFocus;
	/// <summary>
	/// Last equipment set index whose three held-card flags were all true. SetEndAnim falls back to
	/// it, and it stays 0 if never recorded.
	/// </summary>
	private int mLastEqSetIdx;
	/// <summary>
	/// Equipment set index captured in SetBeginAnim. -999 only marks it as not yet captured.
	/// </summary>
	private int mCurrentEqIdx = -999;
	private bool mEnableBtnColors;

	/// <summary>
	/// Extra vertical offset added up across the AddItem calls of one SetData run. SetData resets
	/// it to 0 before the first frame.
	/// </summary>
	float mAccumulateH;

	/// <summary>
	/// Sprite names indexed by the dungeon attribute's integer value. Both this table and
	/// advantageTbl have seven entries, so the attribute must cast to 0..6.
	/// </summary>
	public static string[] iconSprTbl = new string[] {
		"MapQuestNoIcon",
		"MapQuestFireIcon",
		"MapQuestWaterIcon",
		"MapQuestStormIcon",
		"MapQuestHolyIcon",
		"MapQuestDarkIcon",
		"MapQuestNeutralIcon"
	};
	/// <summary>
	/// Maps an attribute index to another index into iconSprTbl, used for the recommend icon. For
	/// example, attribute 1 gives 2, so the icon is iconSprTbl[2].
	/// </summary>
	public static int[] advantageTbl = new int[] {
		6,	//無
		2,	//火
		3,	//水
		1,	//風
		5,	//光
		4,	//闇
		6	//無
	};

	public int worldId
	{ set { mWorldId = value; } }
	public int realWorldId
	{ set { mRealWorldId = value; } }
	public int areaId
	{ set { mAreaId = value; } }

	public int selectedDungeonId { get { return m_selectedDungeonId; } }
	public int selectedAreaId { get { return m_selectedAreaId; } }
	public int selectedWorldId { get { return m_selectedWorldId; } }

	/// <summary>
	/// Records the chosen world and dungeon. A null dungeon stores 0 for both area and dungeon id.
	/// Unless setDataOnly is set, gamepad input is disabled until the next view, and the next
	/// automatic scroll is suppressed through mDontFocus.
	/// </summary>
	public void SetSelected(int _worldId, Dungeon dungeon = null, bool setDataOnly = false)
	{
		if (!setDataOnly) {
			KeyboardGamepad.DisableTillNextView();
			this.mDontFocus = true;
		}
		m_selectedWorldId = _worldId;
		if (dungeon == null) {
			m_selectedAreaId = m_selectedDungeonId = 0;
		}
		else {
			m_selectedAreaId = dungeon.areaId;
			m_selectedDungeonId = dungeon.id;
		}
	}

	/// <summary>
	/// m_frames is created in LateInit, so reading this earlier fails.
	/// </summary>
	public int nbDungeon { get { return m_frames.Count; } }

	public bool enableArrow { set { m_enableArrow = value; } }

	/// <summary>
	/// Only logs missing prefabs. LateInit still calls SetActive on both, so an unassigned prefab
	/// fails there.
	/// </summary>
	protected override void OnInit()
	{
	    // 配列のInspectorでのセッティング漏れ防止
		if (this.m_prefab == null) {
		    Log.e("Card Prefab is not assigned.");
		}
		if (this.m_prefabMulti == null) {
		    Log.e("Card Prefab Multi is not assigned.");
		}
	}

	/// <summary>
	/// Looks up child objects by name. EqSetSelect exists only when a CharaSelect child is found,
	/// and its absence switches AddItem to the old layout (toolTipOn in SetData).
	/// </summary>
	protected override void LateInit()
	{
		// コンポーネント取得
        var csel = this.transform.BrutalFind("CharaSelect", false);
        if(csel != null) this.mEqSetSelect = new EqSetSelect(csel, this.EqSwitchNxt, this.EqSwitchPrv);
		this.m_trListRoot = this.transform.SafeFind("List");
		m_listIsEmptyGo = this.transform.BrutalFind("ListIsEmpty").gameObject;
		m_listIsEmptyGo.SetActive(false);
		this.mUiScrollView = this.m_trListRoot.GetComponent<UIScrollView>();
		this.mUiPanel = this.m_trListRoot.GetComponent<UIPanel>();
		// The frame list is created here, so ClearFrameList and SetData depend on LateInit having
		// run.
		this.m_frames = new List<Frame>();
		mPanelDrager = new PanelDrager (mUiScrollView, 10);

		//非表示
		this.m_prefab.SetActive(false);
		this.m_prefabMulti.SetActive(false);
	}

	/// <summary>
	/// Stops any pending icon texture load, then destroys every built frame.
	/// </summary>
	protected override void UnLateInit()
	{
		if (this.mEqSetSelect != null) this.mEqSetSelect.UnInit();
		ClearFrameList();
	}

	/// <summary>
	/// Each frame's collider is removed from gamepad navigation before its object is destroyed,
	/// which keeps the navigation set in step with the visible list.
	/// </summary>
	private void ClearFrameList()
	{
		for (int i = 0; i < m_frames.Count; i++)
		{
			var go = m_frames[i].go;
			KeyboardGamepad.RemoveCollider(KeyboardGamepad.ViewIds.MAP_DUNGEON_SEL_START, go.collider);
			Destroy(go);
		}
		this.m_frames.Clear();
	}

    /// <summary>
    /// Remembers the current set index only when all three held-card flags are true, then moves to
    /// the next set. UpdateView starts a fade-out, and Step redraws the view once alpha reaches 0.
    /// </summary>
    private void EqSwitchNxt(GameObject go)
	{
		var us = Singleton<UserStatus>.GetInstance();
        bool hasHeldCard1 = false, hasHeldCard2 = false, hasHeldCard3 = false;
        var eqCards = us.CurrentEqSet(ref hasHeldCard1, ref hasHeldCard2, ref hasHeldCard3);
        bool hasHeldCard = hasHeldCard1 && hasHeldCard2 && hasHeldCard3;
        if (hasHeldCard) mLastEqSetIdx = us.actorEquiped.now ;

		us.SwitchToNextEqSet();

		this.mEqSetSelect.UpdateView();
	}

    /// <summary>
    /// Mirror of EqSwitchNxt that moves to the previous equipment set.
    /// </summary>
    private void EqSwitchPrv(GameObject go)
	{
        var us = Singleton<UserStatus>.GetInstance();
        bool hasHeldCard1 = false, hasHeldCard2 = false, hasHeldCard3 = false;
        var eqCards = us.CurrentEqSet(ref hasHeldCard1, ref hasHeldCard2, ref hasHeldCard3);
        bool hasHeldCard = hasHeldCard1 && hasHeldCard2 && hasHeldCard3;
        if (hasHeldCard) mLastEqSetIdx = us.actorEquiped.now;

		us.SwitchToPrevEqSet();

        this.mEqSetSelect.UpdateView();
	}

	/// <summary>
	/// Nothing is built when the user has neither dungeons nor dungeon joins. Otherwise the
	/// selection is cleared to -1, the list is rebuilt, and the slide-in starts.
	/// </summary>
	void OnEnable()
	{
		if (this.m_prefab == null) {
			Log.e("Item prefab is not setting.");
		}

		var us = Singleton<UserStatus>.GetInstance();
		if ( us.playerDungeons == null && us.playerDungeonJoins == null ) {
			return;
		}

		SecureInit();
		m_selectedDungeonId = -1;

		//MapMenuからSetScroll(false)で呼ばれた場合に中身の中身が作られていないので中身を作る。
		SetData();
		// Captures the equipment set index at open time. SetEndAnim compares against it to decide
		// whether to send an equip request.
		SetBeginAnim(us);
	}

	void Update()
	{
		// 経過時間の更新

		for(int i = 0; i < m_frames.Count; i++) if (m_frames[i].strTime != null) SetElapTime(m_frames[i]);

		// Re-enables button colours one frame after AddItem assigned their new default, hover and
		// pressed colours.
		if ( mEnableBtnColors )
		{
			for ( int i = 0, imax = mBtnColors.Count ; imax > i ; ++i )
				mBtnColors[i].enabled = true ;
			mBtnColors.Clear() ;
			mEnableBtnColors = false ;
		}

		bool off = (mEqSetSelect == null);
		if(!off) this.mEqSetSelect.Step();
        
		// Number keys 1 to 5 and 0 pick a frame index to scroll to. -1 means no key was pressed.
		int num = -1;
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			num = 1;
		} else if (Input.GetKeyDown (KeyCode.Alpha2)) {
			num = 2;
		} else if (Input.GetKeyDown (KeyCode.Alpha3)) {
			num = 3;
		} else if (Input.GetKeyDown (KeyCode.Alpha4)) {
			num = 4;
		} else if (Input.GetKeyDown (KeyCode.Alpha5)) {
			num = 5;
		} else if (Input.GetKeyDown (KeyCode.Alpha0)) {
			num = 0;
		}

		if (num != -1 && 0 < this.m_frames.Count) {
			ArpgExtensions.ClearLog();
			int max = this.m_frames.Count;
			// Clamps the index to the last frame. With 3 frames, key 5 gives num 5, which becomes
			// 2.
			if (max <= num) {
				num = max - 1;
			}

			Vector3 scrollPanelTo = Vector3.zero;
			float scrollerAreaH = this.mUiPanel.height;

			GameObject lastGo = this.m_frames[max - 1].go;
			Bounds lastBoundLoc = NGUIMath.CalculateRelativeWidgetBounds (lastGo.transform.parent, lastGo.transform, false);

			// Frame y values decrease downward. The bottom of the last frame plus the panel height
			// is the lowest top position that still keeps the panel filled, and it serves as the
			// scroll limit.
			float limitScrollY = lastBoundLoc.min.y + scrollerAreaH;
			scrollPanelTo.y = limitScrollY;

			GameObject go = this.m_frames[num].go;
			Bounds boundLoc = NGUIMath.CalculateRelativeWidgetBounds (go.transform.parent, go.transform, false);
			// The limit set just above is replaced by the top of the selected frame. The check
			// below restores the limit if the target falls below it.
			scrollPanelTo.y = boundLoc.max.y;
			Debug.Log("<color=yellow>"
					+ "idx(" + num + "), "
					+ "scrollPanelTo(" + scrollPanelTo + ")" + "\n"
					+ "locPos.y(" + go.transform.localPosition.y + "), "
					+ "max(" + lastBoundLoc.max.y + "), "
					+ "center(" + lastBoundLoc.center.y + "), "
					+ "min(" + lastBoundLoc.min.y + ")" 
					+ ";\t"
					+ "max2(" + boundLoc.max.y + "), "
					+ "center(" + boundLoc.center.y + "), "
					+ "min(" + boundLoc.min.y + ")" 
					+ "</color>"
					);
			Debug.Log("<color=red>"
					+ "limitScrollY(" + limitScrollY + ") < scrollPanelTo.y(" + scrollPanelTo.y + ")?"
					+ "</color>"
					);

			//指定した位置へのスクロール制限
			if (scrollPanelTo.y < limitScrollY)
			{
				// Keeps a near-bottom selection from scrolling past the end of the list.
				scrollPanelTo.y = limitScrollY;
				Debug.Log("<color=red>"+"scrollPanelTo.y = limitPanelY(" + limitScrollY + ")"+"</color>");
			}

			// When the y value returned here is below the panel height, the view is only reset;
			// otherwise it scrolls to the target.
			var angle = mPanelDrager.Update (mUiScrollView, this.m_frames [0].go.GetComponent<UIWidget> (),  this.m_frames [this.m_frames.Count - 1].go.GetComponent<UIWidget> (), false, false);

			if (angle.y < scrollerAreaH) {
				Debug.Log ("ResetPositionHack");
				ArpgExtensions.ResetPositionHack (this.mUiScrollView);
			} else {
				Debug.Log ("movetto (" + scrollPanelTo + ")");
				// Offsets the target by 20 minus half the panel height. With a panel 400 high, the
				// target y moves by -180.
				scrollPanelTo.y += 20f - scrollerAreaH / 2f;
				this.MoveListTo (scrollPanelTo);
			}
		}
	}

	/// <summary>
	/// Rebuilds every frame for mWorldId and mAreaId, then decides where to scroll and whether to
	/// show the empty-list marker. Each added frame's collider is registered for gamepad
	/// navigation.
	/// </summary>
	private void SetData()
	{
		this.ClearFrameList();

		// ダンジョンリストの作成
		int dungeonLoc = Quest.GetDungeonLoc(this.mWorldId, this.mAreaId);

		// The weapon returned here and its subType are passed to every AddItem call for the limit
		// check.
		var us = Singleton<UserStatus>.GetInstance();

		CardData singleWeaponData = null;
		us.GetCurrentWeaponAndType(out singleWeaponData);

		// Must be reset before the first AddItem, because each call accumulates into it by
		// reference.
		mAccumulateH = 0f;
		int specificIdx = -1;
		long nowTime = us.playerBasic.now();
		int newIdx = -1;
		int isNewIdx = -1;

		// No EqSetSelect means the old frame layout. This value is passed to AddItem as oldDesign.
		bool toolTipOn = (mEqSetSelect == null);

		// World 98 lists every dungeon at this location in ascending priority. OrderBy is stable,
		// so ties keep their dictionary order.
		if(this.mWorldId == 98)
		{
			var dungeonOrNull = us.playerDungeons;
			if(dungeonOrNull != null && dungeonOrNull.ContainsKey(dungeonLoc))
			{
				var node = dungeonOrNull[dungeonLoc];

				List<Dungeon> dungeonList = node.Values.ToList();
				dungeonList = dungeonList.OrderBy(x => x.priority).ToList();

				for (int i = 0, max = dungeonList.Count; i < max; i++)
				{
					// AddItem returns null for a dungeon outside its time window. Such a dungeon
					// gets no frame, no collider and no scroll check.
					Transform tran = AddItem(dungeonList[i], nowTime, singleWeaponData, singleWeaponData.subType, toolTipOn);
					if (null != tran)
					{
						KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MAP_DUNGEON_SEL_START, tran.collider, false);
						// Called after AddItem has appended the frame, so the index it records is
						// the last position in m_frames.
						PanelScrollToCalc (m_frames, tran, specificIdx, dungeonList [i], ref newIdx, ref isNewIdx);
					}
				}
			}
		}
		else if(this.mWorldId == 1000)
		{
			// World 1000 keeps only dungeons whose worldId equals mRealWorldId and builds them as
			// JOIN_MULTI frames.
			var dungeonOrNull = us.playerDungeons;
			if (dungeonOrNull != null && dungeonOrNull.ContainsKey(dungeonLoc))
			{
				var node = dungeonOrNull[dungeonLoc];

				List<Dungeon> dungeonList = node.Values.ToList();
				dungeonList = dungeonList.OrderBy(x => x.priority).ToList();
				for (int i = 0; i < dungeonList.Count; i++)
				{
					Dungeon q = dungeonList[i];
					if (q.worldId != this.mRealWorldId)
						continue;
					Transform tran = AddItem(q, nowTime, singleWeaponData, singleWeaponData.subType, toolTipOn, null, null, 0, DungeonJoinState.JOIN_MULTI);
					if (null != tran)
					{
						KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MAP_DUNGEON_SEL_START, tran.collider, false);
						PanelScrollToCalc (m_frames, tran, specificIdx, q, ref newIdx, ref isNewIdx);
					}
				}
			}
		}
		else
		{
			var dungeonOrNull = us.playerDungeons;
			if(dungeonOrNull != null && dungeonOrNull.ContainsKey(dungeonLoc))
			{
				var node = dungeonOrNull[dungeonLoc];

				List<Dungeon> dungeonList = node.Values.ToList();
				dungeonList = dungeonList.OrderBy(x => x.priority).ToList();

				// Set when any dungeon that actually got a frame is still marked new.
				bool isNewCleared = false;

				for (int i = 0, max = dungeonList.Count; i < max; i++)
				{
					Transform tran = AddItem(dungeonList[i], nowTime, singleWeaponData, singleWeaponData.subType, toolTipOn);
					if (null != tran)
					{
						if(dungeonList[i].isNew)
						{
							isNewCleared = true;
						}
						KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MAP_DUNGEON_SEL_START, tran.collider, false);
						PanelScrollToCalc (m_frames, tran, specificIdx, dungeonList [i], ref newIdx, ref isNewIdx);
					}
				}

				// クリアしたエリアの「isNew」をfalseにして入場時にクリア済みのエリアの星が表示されないようにする
				if(!isNewCleared)
				{
					// When no shown dungeon is new, the user's area entry matching the first
					// dungeon's world and area has its isNew flag cleared. Only the first match is
					// changed.
					var areaList = new List<Quest.Area>(us.playerAreas[dungeonList[0].worldId].Values);
					for(int i = 0, n = areaList.Count; i < n; ++i)
					{
						var curAreaData = areaList[i];
						if(curAreaData.id == dungeonList[0].areaId)
						{
							curAreaData.isNew = false;
							break;
						}
					}
				}
			}
		}

		// Scroll choice: the first default is the limit, so the last frame ends at the panel
		// bottom. A frame found by stdId takes precedence, and otherwise the first new dungeon is
		// used, each clamped to that limit.
		int m = this.m_frames.Count;
		if (0 < m)
		{
			Vector3 scrollPanelTo = Vector3.zero;
			float scrollerAreaH = this.mUiPanel.height;
			float scrollerSoftnessH = this.mUiPanel.clipSoftness.y;

			GameObject lastGo = this.m_frames[m - 1].go;
			Bounds lastBoundLoc = NGUIMath.CalculateRelativeWidgetBounds (lastGo.transform.parent, lastGo.transform, false);
			// Same limit as in Update: the last frame's bottom plus the panel height.
			float scrollLimit = lastBoundLoc.min.y + scrollerAreaH;
			scrollPanelTo.y = scrollLimit;

			Debug.Log("specificIdx(" + newIdx+ "), "
			          +"isNewIdx(" + isNewIdx +")\n"
			          +"ScrollerH(" + scrollerAreaH +"), "
			          +"ScrollerSoftnessH(" + scrollerSoftnessH +"), "
			          +"limitScrollY(" + scrollLimit +")"
			          );
			
			//次にチュートリアルの近場の場所、次にnewついたての近場にスクロールさせる
			if (-1 < newIdx)
			{
				// newIdx receives the specificIdx result of PanelScrollToCalc, the frame whose
				// stdId matched the requested id.
				int stdId = newIdx;
				GameObject go = this.m_frames[stdId].go;
				Bounds boundLoc = NGUIMath.CalculateRelativeWidgetBounds (go.transform.parent, go.transform, false);
				scrollPanelTo.y = boundLoc.max.y;
				if (scrollPanelTo.y < scrollLimit)
				{
					scrollPanelTo.y = scrollLimit;
				}
			}
			else if (-1 < isNewIdx)
			{
				// isNewIdx holds the first frame, in list order, whose dungeon was new.
				int newIdxAbs = isNewIdx;
				GameObject go = this.m_frames[newIdxAbs].go;
				Bounds boundLoc = NGUIMath.CalculateRelativeWidgetBounds (go.transform.parent, go.transform, false);
				scrollPanelTo.y = boundLoc.max.y;
				if (scrollPanelTo.y < scrollLimit)
				{
					scrollPanelTo.y = scrollLimit;
				}
			}

			// Same reset-or-scroll decision as in Update, including the 20 minus half-height
			// offset.
			var angle = mPanelDrager.Update (mUiScrollView, this.m_frames [0].go.GetComponent<UIWidget> (),  this.m_frames [this.m_frames.Count - 1].go.GetComponent<UIWidget> (), false, false);

			if (angle.y < scrollerAreaH) {
				ArpgExtensions.ResetPositionHack (this.mUiScrollView);
			} else {
				scrollPanelTo.y += 20f - scrollerAreaH / 2f;
				this.MoveListTo (scrollPanelTo);
			}
		}

		// The empty marker shows only when no dungeon produced a frame, including when the time
		// window filtered all of them out.
		this.m_listIsEmptyGo.SetActive(m == 0);
	}

	/// <summary>
	/// Records the index of the frame just appended (Count - 1). When stdIdToFocus is -1 or less it
	/// records only the first new dungeon; isNewIdx must start at -1 for that first-only rule to
	/// hold.
	/// </summary>
	public static void PanelScrollToCalc( List<Frame> frames, Transform tran, int stdIdToFocus, Dungeon dungeon, ref int specificIdx, ref int isNewIdx)
	{
		if (null != tran)
		{
			int newIdx = frames.Count - 1;

			if (-1 < stdIdToFocus)
			{
				if (dungeon.stdId == stdIdToFocus)
				{
					specificIdx = newIdx;
				}
			}
			else
			{
				if (dungeon.isNew && isNewIdx == -1)
				{
					isNewIdx = newIdx;
				}
			}
		}
	}

	/// <summary>
	/// Consumes mDontFocus, skipping exactly one scroll after SetSelected. Otherwise the view is
	/// reset first and then scrolled to pos.
	/// </summary>
	private void	MoveListTo( Vector3 pos )
	{
		if ( this.mDontFocus )
		{// スクロールリストにフォーカスしないコード
			this.mDontFocus = false ;
			return ;
		}
		else
		{// すぐに描画更新しスクロールしそうするために
			ArpgExtensions.ResetPositionHack(this.mUiScrollView);
		}
		ArpgExtensions.ScrollTo(this.mUiScrollView, pos);
	}

	/// <summary>
	/// Unpacks a join record into the full overload: bonus, creator name, creation time and join
	/// state.
	/// </summary>
	Transform AddItem(DungeonJoin dungeonJoin, long nowTime, CardData weapon, int type, bool oldDesign)
	{
		return AddItem(dungeonJoin.dungeon, nowTime, weapon, type, oldDesign, dungeonJoin.bonus, dungeonJoin.actorName, dungeonJoin.createTime, dungeonJoin.state);
	}

	/// <summary>
	/// Forwards this component's prefabs, root, lists and accumulators. The static overload reads
	/// and writes only what it is passed.
	/// </summary>
	Transform AddItem(Dungeon dungeon, long nowTime, CardData weapon, int type, bool oldDesign, DungeonData.Bonus bonus = null, string creatorName = null, long createTime = 0, DungeonJoinState joinState = 0)
	{
		return AddItem(this.gameObject, m_prefab, m_prefabMulti, m_trListRoot, m_enableArrow, mBtnColors, ref mEnableBtnColors, m_frames, ref mAccumulateH, dungeon, nowTime, weapon, type, oldDesign, bonus, creatorName, createTime, joinState);
	}

	/// <summary>
	/// Builds one frame for the dungeon and appends it to frames, or returns null when the dungeon
	/// is out of its time window. The multi prefab is used when DisplayType reports multi.
	/// btnColors, enableBtnColors and accumulateH are shared with the caller across calls, which
	/// the caller's Update and layout rely on.
	/// </summary>
	public static Transform AddItem(GameObject clickTag, GameObject prefab, GameObject prefabMulti, Transform listRoot, bool enableArrow, List<UIButtonColor> btnColors, ref bool enableBtnColors, List<Frame> frames, ref float accumulateH, Dungeon dungeon, long nowTime, CardData weapon, int type, bool oldDesign, DungeonData.Bonus bonus = null, string creatorName = null, long createTime = 0, DungeonJoinState joinState = 0, bool stpCheck=false)
	{
		// The window applies only when either bound is nonzero, and then both bounds are compared.
		// A to of 0 therefore hides the dungeon for any positive nowTime.
		if(dungeon.from != 0 || dungeon.to != 0)
		{
			if(nowTime < dungeon.from || dungeon.to < nowTime)
			{
				return null;
			}
		}

		bool is1, is2, isMulti;
		dungeon.DisplayType(out is1, out is2, out isMulti);

		string limitInfo = null;
		bool isLimit = dungeon.HasLimit(ref limitInfo, weapon, type);
		// A closed dungeon is shown as limited even when HasLimit reports nothing, in which case
		// limitInfo stays null.
		if(dungeon.isClose) isLimit = true;

		Frame frame = new Frame();
		var shadowObj = (GameObject)Instantiate(isMulti ? prefabMulti : prefab);
		// Lets drags on the frame scroll the list's UIScrollView.
		shadowObj.GetComponent<UIDragScrollView>().scrollView = listRoot.GetComponent<UIScrollView>();
		shadowObj.SetActive(true);
		Transform tran = shadowObj.transform;

		tran.parent = listRoot;
		tran.localScale = new Vector3(1f, 1f, 1f);
		frame.go = shadowObj;


		MapDungeonFrameTarget item = tran.GetSafeComponent<MapDungeonFrameTarget>();
		item.stpCheck = stpCheck;
		// For JOIN_MULTI, the invite frame is shown and creatorName is cleared, so the multi
		// branch below shows the multi icon instead of the friend frame.
		if (joinState == DungeonJoinState.JOIN_MULTI)
		{
			Transform inviteFrame = tran.BrutalFind("InviteFrame");
			inviteFrame.gameObject.SetActive(true);

			creatorName = null;

			item.Set(clickTag, dungeon.worldId, dungeon);
			if (isLimit == true)
			{
				UIWidget invWgt = inviteFrame.GetComponent<UIWidget>();
				// Halves the RGB but keeps full opacity. (0.8, 0.6, 0.4, 1) / 2 gives (0.4, 0.3,
				// 0.2, 0.5), and alpha is then set back to 1.
				Color halfColor = invWgt.color / 2f;
				halfColor.a = 1f;
				invWgt.color = halfColor;

				UILabel labelInviteName = inviteFrame.BrutalFind("Name").GetComponent<UILabel>();
				halfColor = labelInviteName.color / 2f;
				halfColor.a = 1f;
				labelInviteName.color = halfColor;
				halfColor = labelInviteName.effectColor / 2f;
				halfColor.a = 1f;
				labelInviteName.effectColor = halfColor;
			}
		}
		else
		{
			// Other non-NO join states tag the item with world 1000 unless the dungeon's own world
			// is 98.
			if (joinState != DungeonJoinState.NO)
			{
				if (dungeon.worldId == 98)
				{
					item.Set(clickTag, dungeon.worldId, dungeon);
				}
				else
				{
					item.Set(clickTag, 1000, dungeon);
				}
			}
			else
			{
				item.Set(clickTag, dungeon.worldId, dungeon);
			}
		}

		UILabel nameLabel = tran.SafeFind(new string[]{ "TitleFrame", "Title",}).GetSafeComponent<UILabel>();
		nameLabel.text = dungeon.title;

		UILabel enemyLvLabel = tran.SafeFind(new string[]{ "EnemyLvFrame", "EnemyLv",}).GetSafeComponent<UILabel>();
		enemyLvLabel.text = dungeon.enemyLv.ToString();

		UILabel stpLabel = tran.SafeFind(new string[]{ "StpFrame", "Stp",}).GetSafeComponent<UILabel>();
		stpLabel.text = dungeon.stp.ToString();

		var us = Singleton<UserStatus>.GetInstance();

		GameObject iconDiscover = tran.SafeFind("IconNew").gameObject;
		GameObject iconClear = tran.SafeFind("IconClear").gameObject;

		//タワーダンジョンの場合のみクリア記録を別途チェックする
		if(dungeon.dungeonType == GameData.DUNGEON_TYPE.TOWER)
		{
			// Tower dungeons use their own new and clear flags. In both cases the clear icon shows
			// only when the new icon does not.
			iconDiscover.SetActive(dungeon.isTowerNew);
			iconClear.SetActive(!dungeon.isTowerNew && dungeon.isTowerClear);
		}
		else
		{
			iconDiscover.SetActive(dungeon.isNew);
			iconClear.SetActive(dungeon.isNew ? false : (0 < dungeon.nbClear));
		}

		Transform friendFrame = tran.SafeFind("FriendFrame");
		UISprite frameSprite = tran.GetSafeComponent<UISprite> ();
		var btnColor = tran.GetComponent<UIButtonColor>();
		UISprite titleSprite = tran.SafeFind(new string[]{ "TitleFrame" }).GetSafeComponent<UISprite>();
		var dungeonTypeIcon = tran.SafeFind ("DungeonTypeIcon").GetComponent<UISprite> ();

		var tutorialCursor = tran.SafeFind ("MapTutorialCursor").gameObject;

		// The tutorial arrow shows only when arrows are enabled and the dungeon is new.
		tutorialCursor.SetActive (enableArrow && dungeon.isNew);

		GameObject balloon = null;

		if (isMulti)
		{
			// The button colour is disabled while its colours are replaced and handed to the
			// caller's list for re-enabling. frameSprite, hover and default all get the same
			// colour.
			btnColor.enabled = false;	
			btnColor.pressed = new Color32 (53, 129, 129, 255);
			frameSprite.color = btnColor.hover = btnColor.defaultColor = new Color32 (89, 216, 226, 255);
			btnColors.Add (btnColor);
			enableBtnColors = true;
			titleSprite.color = new Color32 (0, 175, 200, 255);

			var friendSp = friendFrame.GetComponent<UISprite>();
			balloon = friendFrame.BrutalFind ("RequestBalloon", true).gameObject;
			balloon.SetActive (false);

			// Frames with a creator show the friend frame with name, elapsed time and an invite
			// balloon. Frames without one show the multi type icon instead.
			if (false == string.IsNullOrEmpty(creatorName))
			{
				// 名前
				UILabel friendname = friendFrame.SafeFind(new string[]{ "Name" }).GetSafeComponent<UILabel>();
				friendname.text = creatorName;

				if (joinState == DungeonJoinState.INVITE)
				{
					balloon.SetActive(true);
				}

				Transform friendIndicator = friendFrame.BrutalFind ("FriendIndicator", true);
				friendIndicator.gameObject.SetActive (true);

				var namelabepos = friendname.transform.localPosition;
				namelabepos.x = -134f;

				friendname.width = 196;
				friendname.transform.localPosition = namelabepos;

				UILabel timeLabel = friendFrame.SafeFind(new string[]{ "Time" }).GetSafeComponent<UILabel>();
				// Registering the label makes the owner's Update refresh this frame's elapsed
				// time.
				frame.strTime = timeLabel;
				frame.beginTime = createTime;
				SetElapTime(frame);

				friendFrame.gameObject.SetActive (true);
				dungeonTypeIcon.gameObject.SetActive (false);

				// Limited multi frames gray out the name and indicator, use a darker friend frame
				// colour, and gray the balloon icon if it is shown.
				if (isLimit == true)
				{
					var friendIndicatorWidget = friendIndicator.GetComponent<UIWidget>();

					var grayColor = ArpgExtensions.mColorGray;
					friendname.color = grayColor;
					friendIndicatorWidget.color = grayColor;

					friendSp.color = new Color32(0, 127, 30, 255);

					if (balloon.activeSelf)
					{
						balloon.transform.BrutalFind("Icon", true).GetComponent<UIWidget>().color = ArpgExtensions.mColorGray;
					}
				}
				else
				{
					friendSp.color = new Color32(0, 255, 60, 255);
				}
			}
			else
			{
				friendFrame.gameObject.SetActive(false);
				dungeonTypeIcon.spriteName = "MapDungeonIconMulti";
				dungeonTypeIcon.gameObject.SetActive (true);
			}
		}
		else
		{
			// isOpen requires a positive threshold reached by the current points. With compOpen1
			// 50, 60 points is open and 40 is not. isClear needs an exact match with compMax.
			int fDungeonEsc1 = dungeon.compOpen1;
			int fDungeonEsc1Now = dungeon.compNowPoint;
			bool isOpen = false;
			if (0 < fDungeonEsc1 && !(fDungeonEsc1 > fDungeonEsc1Now))
			{
				isOpen = true;
			}
			bool isClear = false;
			if (dungeon.compNowPoint == dungeon.compMax)
			{
				isClear = true;
			}

			// EXPゲージ
			var gageFrameTran = tran.BrutalFind("AchieveBarFrame");
			var gageFrame = gageFrameTran.GetComponent<UISprite>();

			var gage = gageFrameTran.BrutalFind("AchieveBarGage");

			// The gauge fill is scaled on x by compNowPointRate.
			gage.localScale = new Vector3(dungeon.compNowPointRate, 1f, 1f);

			// 宝箱アイコン1
			var tboxPt1 = gageFrameTran.BrutalFind("TBoxPt1").GetComponent<UIWidget>();
			tboxPt1.color = isOpen ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;
			// 宝箱アイコン2
			var tboxPt2 = gageFrameTran.BrutalFind("TBoxPt2").GetComponent<UIWidget>();
			tboxPt2.color = isClear ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;

			// 宝箱アイコン位置をゲージに置き換え
			float iconSpan = tboxPt2.transform.localPosition.x;
			var tmpIconPos = tboxPt1.transform.localPosition;
			// Positions the first chest along the gauge relative to the second. With the second
			// chest at x 200 and a rate of 0.5, the first sits at 100.
			tmpIconPos.x = iconSpan * dungeon.compOpen1Rate;
			tboxPt1.transform.localPosition = tmpIconPos;

			if(oldDesign == false)
			{
				// isOpen and isClear are overwritten by GetTBoxIcon's out values. From here on
				// they choose between a sprite name and a texture load, not the white or gray
				// colour set above.
				var boxIconPrefix = us.GetTBoxIcon (dungeon.compBoxType1, out isOpen);  //フィールドの達成報酬 宝箱アイコン1
				if (boxIconPrefix != null)
				{
					var tboxPt1sprite = gageFrameTran.BrutalFind("TBoxPt1").GetComponent<UISprite>();
					if (isOpen)
					{
						tboxPt1sprite.spriteName = boxIconPrefix;
					}
					else
					{
						var tboxtex = tboxPt1sprite.ConvertToUITex ();
						new TextureAssetCallBack (ref tboxtex, "", boxIconPrefix);
					}
				}

				var boxIconPrefixSecond = us.GetTBoxIcon (dungeon.compBoxType2, out isClear);  //プレイヤー/エリアクリア報酬 宝箱アイコン2
				if (boxIconPrefixSecond != null)
				{
					var tboxPt2sprite = gageFrameTran.BrutalFind("TBoxPt2").GetComponent<UISprite>();
					if (isClear)
					{
						tboxPt2sprite.spriteName = boxIconPrefixSecond ;
					}
					else
					{
						var tboxtex = tboxPt2sprite.ConvertToUITex ();
						new TextureAssetCallBack (ref tboxtex, "", boxIconPrefixSecond);
					}
				}
			}
			else
			{
				// The old design hands both chest widgets to MapDungeonInfo.DungeonBoxdDisp with
				// the same open and clear conditions computed above.
				var animeBox = gageFrameTran.BrutalFind ("TBoxPt1");
				var animeBoxIcon = gageFrameTran.BrutalFind ("TBoxPt2");
				var animeBoxItem = animeBox.GetComponent<UISprite>().ConvertToUITex();
				var animeBoxSprite = animeBox.GetComponent <UISprite>();
				var animeBoxIconItem = animeBoxIcon.GetComponent<UISprite>().ConvertToUITex();
				var animeBoxIconSprite = animeBoxIcon.GetComponent <UISprite>();

				MapDungeonInfo.DungeonBoxdDisp (us, animeBoxItem, animeBoxSprite, (0 < dungeon.compOpen1 && !(dungeon.compOpen1 > dungeon.compNowPoint)), dungeon.compBoxType1);
				MapDungeonInfo.DungeonBoxdDisp (us, animeBoxIconItem, animeBoxIconSprite, (dungeon.compNowPoint == dungeon.compMax), dungeon.compBoxType2);
			}

			// Single frames hide the friend frame and widen the name label, compared with x -134
			// and width 196 for multi frames with a creator.
			friendFrame.gameObject.SetActive(false);
			friendFrame.BrutalFind("FriendIndicator", true).gameObject.SetActive(false);
			UILabel titleName = friendFrame.SafeFind("Name").GetSafeComponent<UILabel>();
			var namelocPos = titleName.transform.localPosition;
			namelocPos.x = -193f;
			titleName.transform.localPosition = namelocPos;
			titleName.width = 298;

			// Frames with is2 or any type other than SUB get the teal scheme and the single icon.
			// A SUB dungeon without is2 gets the gold scheme and the cross icon.
			if (is2 || dungeon.dungeonType != GameData.DUNGEON_TYPE.SUB)
			{
				btnColor.enabled = false;
				btnColor.pressed = new Color32 (53, 129, 129, 255);
				frameSprite.color = btnColor.hover = btnColor.defaultColor = new Color32(89, 216, 226, 255);
				gageFrame.color = new Color32(0, 80, 116, 255);
				btnColors.Add (btnColor);
				enableBtnColors = true;
				titleSprite.color = new Color32(0, 175, 200, 255);
				dungeonTypeIcon.spriteName = "MapDungeonIconSingle";
				dungeonTypeIcon.gameObject.SetActive (true);
			}
			else
			{
				btnColor.enabled = false;
				btnColor.pressed = new Color32(161, 140, 49, 255);
				frameSprite.color = btnColor.hover = btnColor.defaultColor = new Color32(230, 200, 70, 255);
				gageFrame.color = new Color32(115, 70, 0, 255);
				btnColors.Add (btnColor);
				enableBtnColors = true;
				titleSprite.color = new Color32(205, 140, 0, 255);
				dungeonTypeIcon.spriteName = "MapDungeonIconCross";
				dungeonTypeIcon.gameObject.SetActive (true);
			}
		}

		// The new design shows the recommended score and an attribute icon. The NEUTRAL attribute
		// hides the icon.
		if (oldDesign == false)
		{
			var recommendRoot = tran.BrutalFind ("Recommen", true);
			var recommendNum = recommendRoot.BrutalFind ("Num", true).GetComponent<UILabel> ();
			var recommendIcon = recommendRoot.BrutalFind ("Attr", true).GetComponent<UISprite> ();
			recommendNum.text = dungeon.recommendedAScore.ToString ();
			if (dungeon.attr == CardData.ATTRIBUTE.NEUTRAL)
			{
				recommendIcon.gameObject.SetActive (false);
			}
			else
			{
				recommendIcon.spriteName = iconSprTbl [advantageTbl [(int)dungeon.attr]];
			}
			var matchingRank = recommendRoot.BrutalFind ("LabelMatchType", true).GetComponent<UILabel> ();
			// forceMatch selects between two fixed label texts, shown in blue or red.
			if (dungeon.forceMatch)
			{
				matchingRank.text = "推奨";
				matchingRank.color = new Color32 (0, 122, 255, 255);
			}
			else
			{
				matchingRank.text = "必要";
				matchingRank.color = new Color32 (244, 47, 47, 255);
			}
		}

		// The extra-info list starts with the dungeon's own text, if any. Each non-empty bonus
		// field then adds its localized template.
		string lang = dungeon.getExtInfo;
		List<string> ExtInfo = new List<string> ();
		if ( !string.IsNullOrEmpty (lang) )
			ExtInfo.Add (lang);
		if ( bonus != null )
		{
			AddExtInfo (ref ExtInfo, Singleton<TextResourceManager>.GetInstance().GetText ("MenuPopupBoostFlora", false), bonus.flora);
			AddExtInfo (ref ExtInfo, Singleton<TextResourceManager>.GetInstance().GetText ("MenuPopupBoostExp", false), bonus.exp);
			AddExtInfo (ref ExtInfo, Singleton<TextResourceManager>.GetInstance().GetText ("MenuPopupBoostComp", false), bonus.comp);
			AddExtInfo (ref ExtInfo, Singleton<TextResourceManager>.GetInstance().GetText ("MenuPopupBoostDrop", false), bonus.drop);
		}
		// The list is handed to the item component for display.
		item.extList = ExtInfo;

		Transform limitCover = tran.SafeFind("LimitCover");

		var attrIcon = tran.BrutalFind ("AttrIcon", true).GetSafeComponent<UISprite> ();
		attrIcon.spriteName = iconSprTbl [(int)dungeon.attr];

		Color32 iconColor;
		// Limited frames get a gray icon tint and the limit cover. The cover's collider, bar and
		// info text are enabled only when a limit message exists.
		if (isLimit == true)
		{
			iconColor = new Color32(125, 125, 125, 255);
			limitCover.gameObject.SetActive(true);

			attrIcon.color = ArpgExtensions.mColorGray;
			var bar = limitCover.BrutalFind ("Bar",true);
			var info = limitCover.BrutalFind ("Info", true);
			if (limitInfo != null)
			{
				limitCover.collider.enabled = true;
				bar.gameObject.SetActive (true);
				info.gameObject.SetActive (true);
				UILabel infolang = info.GetSafeComponent<UILabel> ();
				infolang.text = limitInfo;
			}
			else
			{
				limitCover.collider.enabled = false;
				bar.gameObject.SetActive (false);
				info.gameObject.SetActive (false);
			}
			item.m_extFrame.color = ArpgExtensions.mColorGray;
			item.m_extInfo.color = ArpgExtensions.mColorGray;
		}
		else
		{
			iconColor = ArpgExtensions.mColorWhite;
			limitCover.gameObject.SetActive(false);
		}

		// The same tint, gray or white, is applied to the new, clear and type icons.
		iconDiscover.GetComponent<UISprite>().color = iconColor;
		iconClear.GetComponent<UISprite>().color = iconColor;
		dungeonTypeIcon.color = iconColor;

		// The frame is appended before positioning, so frames.Count below is this frame's 1-based
		// position.
		frames.Add(frame);

		// Extra gap before this frame: 40 when the invite balloon is shown, otherwise 15 when a
		// new or clear icon is shown, else 0.
		float offset = 0f;
		if (balloon != null)
		{
			if (balloon.activeSelf)
				offset = -40f;
		}
		if (-15.0f < offset)
		{
			if (iconDiscover.activeSelf || iconClear.activeSelf)
			{
				offset = -15.0f;
			}
		}

		accumulateH -= offset;
		if (oldDesign)
		{
			// Example with the new design: the first frame has a new icon, so accumulateH becomes
			// 15 and y is -50 - 110 - 15 = -175. A single frame then adds 60, so a second frame
			// with no icons lands at -50 - 220 - 75 = -345.
			tran.localPosition = new Vector3(0, TARGET_POS_OFS + TARGET_POS_SPAN * frames.Count - accumulateH, 0);
			if(false == isMulti) accumulateH += 30;
		}
		else
		{
			tran.localPosition = new Vector3(0, TARGET_POS_OFS + TARGET_POS_SPAN * frames.Count - accumulateH, 0);
			// After placing the frame, the new design adds 60 for single frames and 10 for multi
			// frames, plus 20 for JOIN_MULTI. These gaps apply to the following frames.
			if (false == isMulti) accumulateH += 60;
			else accumulateH += 10;
			if (joinState == DungeonJoinState.JOIN_MULTI)
			{
				accumulateH += 20;
			}
		}

		return tran;
	}

	/// <summary>
	/// Formats the time elapsed since beginTime through Utility.GetElapTime and appends a fixed
	/// suffix. _frame.strTime must not be null.
	/// </summary>
	public static void SetElapTime( Frame _frame ) 
	{
		string elapTimeStr;
		Utility.GetElapTime (_frame.beginTime, out elapTimeStr);
		_frame.strTime.text = elapTimeStr + "経過";
	}

	/// <summary>
	/// Shows the equipment set view, slides the panel up from -580 to 0 over 0.3 seconds, and
	/// stores the starting set index.
	/// </summary>
	void SetBeginAnim(UserStatus us)
	{
		if (mEqSetSelect != null) mEqSetSelect.Show();
		this.SetTweenPosition(this.gameObject, ref m_beginAnim, new Vector3(0f, -580f, 0f), Vector3.zero, 0.3f, UITweener.Method.Linear);
		mCurrentEqIdx = us.actorEquiped.now;
	}

	/// <summary>
	/// If the current set lacks any of the three held cards, the index reverts to mLastEqSetIdx. An
	/// equip request is sent only when the final index differs from the one captured on open. The
	/// panel then slides back down over 0.24 seconds.
	/// </summary>
	void SetEndAnim()
	{
		if (this.mEqSetSelect != null) this.mEqSetSelect.Hide();
		var us = Singleton<UserStatus>.GetInstance();
        bool hasHeldCard1 = false, hasHeldCard2 = false, hasHeldCard3 = false;
        var eqCards = us.CurrentEqSet(ref hasHeldCard1, ref hasHeldCard2, ref hasHeldCard3);
        bool hasHeldCard = hasHeldCard1 && hasHeldCard2 && hasHeldCard3;
        if (!hasHeldCard) us.actorEquiped.now = mLastEqSetIdx;
		if(mCurrentEqIdx != us.actorEquiped.now)
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEquip (us.actorEquiped.now, null, us.GetEquipActorParam(-1).actorScore, true, null);
		this.SetTweenPosition(this.gameObject, ref m_endAnim, Vector3.zero, new Vector3(0f, -580f, 0f), 0.24f, UITweener.Method.Linear);
	}

	/// <summary>
	/// Ignored while the object is inactive or while an end tween already exists, so repeated calls
	/// start only one close.
	/// </summary>
	public void SetEnd()
	{
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		if (m_endAnim != null)
		{
			return;
		}

		SetEndAnim();
		// The delegate calls the method by name, so renaming EventSetActiveFalse breaks the
		// deactivation.
		m_endAnim.onFinished.Add(new EventDelegate(this, "EventSetActiveFalse"));
	}

	/// <summary>
	/// Destroys both tween components so the next open and close create fresh ones, sets the
	/// selected dungeon to 0, and deactivates the object.
	/// </summary>
	public void EventSetActiveFalse()
	{
		Log.i( this.name + ": Set Active false." );
		Destroy(m_beginAnim);
		Destroy(m_endAnim);
		m_selectedDungeonId = 0;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Skips empty values. Otherwise every "[rate]" in the template is replaced with the info, so
	/// info "2" turns "x[rate]" into "x2", and the result is appended.
	/// </summary>
	private static void AddExtInfo ( ref List<string> _list, string _str, string _info )
	{
		if ( !string.IsNullOrEmpty(_info) )
		{
			_str = _str.Replace("[rate]", _info);
			_list.Add(_str);
		}
	}

	/// <summary>
	/// 現在選択中のEqSetを表示
	/// </summary>
    private class EqSetSelect
    {
		/// <summary>
		/// Shows the first card's icon, the set number and the actor score for the current
		/// equipment set. Contents change only while fully faded out, through the fade cycle in
		/// Step.
		/// </summary>
		private UITexture mTex;
		/// <summary>
		/// Texture the icon had at construction, restored before each new icon load.
		/// </summary>
		private Texture mBlankTex;
		/// <summary>
		/// Pending icon load. Its stop flag is set before a replacement load starts and in UnInit.
		/// </summary>
		private TextureAssetCallBack mTexCb;
		private UILabel mSetNumLbl;
		private UILabel mRcmNumLbl;
        /// <summary>
        /// Drives the alpha of the icon and score label. Reaching 0 triggers a refresh and a fade
        /// back in.
        /// </summary>
        private CustomEase.EaseVal mAlphaEv;
        private EqSetSwitch.ArrowBtn mArrowBtn;
		private Color mTheGreen;
        private UIWidget mTtlWgt;

		/// <summary>
		/// ctor
		/// </summary>
		public EqSetSelect(Transform root, VoidDelegate nxtClickCb, VoidDelegate prvClickCb)
		{
            // Children are looked up by name under root. The left cursor is wired to the
            // previous-set callback and the right cursor to the next-set callback.
            this.mSetNumLbl = root.BrutalFind("SetNum").GetComponent<UILabel>();
            this.mTex = root.BrutalFind("CardIconS").GetComponent<UITexture>();
            this.mRcmNumLbl = root.BrutalFind("Num").GetComponent<UILabel>();
			this.mBlankTex = this.mTex.mainTexture;
            this.mArrowBtn = new EqSetSwitch.ArrowBtn(root.BrutalFind("LCursor"), prvClickCb, root.BrutalFind("RCursor"), nxtClickCb);
            this.mAlphaEv = new CustomEase.EaseVal(0f);
            // The label's initial colour is kept as the base colour. GrayOuts halves it for the
            // incomplete state.
            this.mTheGreen = mRcmNumLbl.color;
            this.mTtlWgt = root.BrutalFind("Title").GetComponent<UIWidget>();

			// Starts transparent, then fills the view and fades in over 0.3 seconds.
			this.mTex.alpha = 0f;
			this.mRcmNumLbl.alpha = 0f;

			this._UpdateView();
			this.mAlphaEv.To(1f, 0.3f);
            this.mArrowBtn.Show();
		}

		/// <summary>
		/// tf true shows the score, right-aligned, in the base colour. false shows dashes, centred,
		/// with half-brightness colours. Each existing alpha is preserved so the fade keeps
		/// working.
		/// </summary>
		private void GrayOuts(bool tf, CardData.ActorParam param)
		{
			if (tf)
			{
				this.mRcmNumLbl.text = param.actorScore.ToString();
				this.mRcmNumLbl.alignment = NGUIText.Alignment.Right;
                this.mSetNumLbl.color = Color.white;
				this.mTtlWgt.color = this.mTheGreen;
				this.mTex.color = new Color(1f, 1f, 1f, this.mTex.color.a);
				this.mRcmNumLbl.color = new Color(this.mTheGreen.r, this.mTheGreen.g, this.mTheGreen.b, this.mRcmNumLbl.color.a);
			}
			else
			{
				this.mRcmNumLbl.text = "----";
				this.mRcmNumLbl.alignment = NGUIText.Alignment.Center;
                // Halved colour with opacity restored to 1, the same rule used for the invite
                // frame.
                var gray = this.mTheGreen / 2f;
                gray.a = 1f;
                this.mSetNumLbl.color = Color.gray;
				this.mTtlWgt.color = gray;
				this.mTex.color = new Color(0.5f, 0.5f, 0.5f, this.mTex.color.a);
				this.mRcmNumLbl.color = new Color(gray.r, gray.g, gray.b, this.mRcmNumLbl.color.a);
			}
		}

        /// <summary>
        /// Stops any pending icon load and drops the blank texture reference.
        /// </summary>
        public void UnInit()
        {
            this.mBlankTex = null;
			if (this.mTexCb != null) { this.mTexCb.stop = true; }
            this.mTexCb = null;
        }

        /// <summary>
        /// Refreshes contents at once, then fades in and shows the arrows. It does not wait for the
        /// fade-out cycle.
        /// </summary>
        public void Show()
        {
            this._UpdateView();
            this.mAlphaEv.To(1f, 0.3f);
            this.mArrowBtn.Show();
        }

        public void Hide()
        {
            this.mAlphaEv.To(0f, 0.3f);
            this.mArrowBtn.Hide();
        }

		/// <summary>
		/// Starts only the fade-out. Step reloads the contents when alpha reaches 0 and fades back
		/// in.
		/// </summary>
		public void UpdateView()
		{
            this.mAlphaEv.To(0f, 0.3f);
		}

		/// <summary>
		/// Reads the current set from UserStatus. The score is shown in full only when all three
		/// held-card flags are true.
		/// </summary>
		private void _UpdateView()
		{
            var userdata = Singleton<UserStatus>.GetInstance();
            bool hasHeldCard1 = false, hasHeldCard2 = false, hasHeldCard3 = false;
            var eqCards = userdata.CurrentEqSet(ref hasHeldCard1, ref hasHeldCard2, ref hasHeldCard3);
            bool hasHeldCard = hasHeldCard1 && hasHeldCard2 && hasHeldCard3;
            // Only the first card of the set supplies the icon. A null card leaves the blank
            // texture.
            var cd = eqCards[0];

			// Stops the previous load so a late callback cannot overwrite the newer icon.
			if (this.mTexCb != null) { this.mTexCb.stop = true; }
			this.mTex.mainTexture = this.mBlankTex;
			if (cd != null) { this.mTexCb = new TextureAssetCallBack(ref this.mTex, "", cd.fileIconS); }

            var evt = EventListener.Get(this.mTex.gameObject);
            evt.mCardData = cd;

            // The displayed set number is 1-based, so index 0 shows as 1.
            this.mSetNumLbl.text = string.Format(Singleton<TextResourceManager>.GetInstance().GetText("MenuEquipSetTitle", true), userdata.actorEquiped.now+1);
            this.GrayOuts(hasHeldCard, userdata.GetEquipActorParam(-1));
		}

		/// <summary>
		/// プログラム制御
		/// </summary>
        public void Step()
        {
            // Called every frame from Update. The arrows step each frame, but the alpha is applied
            // only when mAlphaEv.Step() returns true.
            this.mArrowBtn.Step();
            if (!this.mAlphaEv.Step()) return;
            float alpha = this.mAlphaEv.Get();
            this.mTex.alpha = this.mRcmNumLbl.alpha = alpha;
            // The label's effect colour alpha follows the same value, so the outline fades
            // together with the text.
            var ecolr = this.mRcmNumLbl.effectColor; ecolr.a = alpha; this.mRcmNumLbl.effectColor = ecolr;

            //ループ
            if (alpha == 0f)
            {
                // At alpha 0 the contents are swapped and a 0.3-second fade-in starts, which
                // completes the fade cycle begun by UpdateView.
                this._UpdateView();
                this.mAlphaEv.To(1f, 0.3f);
            }
        }
    }
}
