/*
 * Drives the post-dungeon reward screen, which lays out one tile per reward box and reveals them
 * in a timed sequence. Show builds the tiles through InitItemList and scales the frame in, and
 * Update advances a state machine in UpdateAnimSeq each frame. A new or locked box opens a popup,
 * which parks the sequence until CloseNewGetItemFrame resumes it. A locked box can be opened by
 * force, by key or by CP through RequestManager. OpenLockedSuccess and OpenLockedFailed then
 * rewrite the popup and the shared reward list in UserStatus. Ease values stepped in Update
 * animate the lock buttons and the failure banner.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ResultRewardMain : MonoBhvEx
{
	/// <summary>
	/// Popup roots: GetCardGo is filled by OpenGetWeapon, GetItemGo by both OpenGetItem overloads,
	/// GetLockedGo by OpenGetLocked, and GuardMask is activated behind whichever popup opens.
	/// </summary>
	public GameObject GetCardGo;
	public GameObject GetItemGo;
	public GameObject GetLockedGo;
	public GameObject GuardMask;
	public GameObject OpenButton;
	public GameObject NextButton;
	
	/// <summary>
	/// Parent of the reward tiles that InitItemList instantiates from m_rewardItemFramePrefab; it
	/// also carries the UIPanel whose clip offset changes for long lists.
	/// </summary>
	public GameObject ItemList;
	public GameObject m_rewardItemFramePrefab;
	
    /// <summary>
    /// Two flows share this enum: OPEN_ITEM2* reveals boxes one at a time starting from
    /// AnimSeqStart, while NEW_ITEM_WAIT through OPEN_ITEM shows every new item popup and then
    /// reveals all tiles at once.
    /// </summary>
    private enum ANIMSEQ
    {
        WAIT,
        NEW_ITEM_WAIT,
        NEW_ITEM_START,
        NEW_ITEM,
        OPEN_ITEM,
		OPEN_ITEM2_SCENE_PLACEMENT,
		OPEN_ITEM2,
		OPEN_ITEM2_WAIT,
		OPEN_ITEM2_NEW_ITEM,
		OPEN_ITEM2_END,
        END,
    }
	
	
    private ANIMSEQ m_AnimSeq;
    /// <summary>
    /// Seconds accumulated by the NEW_ITEM_WAIT, NEW_ITEM_START and END states; button handlers
    /// compare it against thresholds.
    /// </summary>
    private float m_AnimSeqTimer;
    /// <summary>
    /// Index in the reward list where CheckNewGetItem resumes its scan after a popup closes.
    /// </summary>
    private int m_AnimSeqCount;
	private UIWidget mFailed2OpenBannerWgt;
	private Transform mFailed2OpenBannerTran;
	/// <summary>
	/// Ease value whose output is used as the banner's z rotation and whose progress fades the
	/// banner out in Update.
	/// </summary>
	private CustomEase.EaseVal mFailed2OpenBannerEv;
	
	private enum InfoDispMode
	{
		Default,
		Key,
		Cp,
	}
	/// <summary>
	/// Set when a key or CP confirm window opens, so BoxOpenedInfoUpdate keeps that wording even
	/// after the key count or CP changes.
	/// </summary>
	private InfoDispMode mInfoDispMode = InfoDispMode.Default;
	
    /// <summary>
    /// Tile grid: five columns (ITEM_MAX_NUM / 2) spaced 140 apart starting at x = -280, and rows
    /// 142 apart going down from y = -78.
    /// </summary>
    private static readonly Vector3 ITEM_DEF_POS = new Vector3(-280.0f, -78.0f, 0.0f);
    private static readonly int ITEM_MAX_NUM = 10;
    private static readonly float ITEM_LIST_WIDTH = 140.0f;
    private static readonly float ITEM_LIST_HEIGHT = 142.0f;
    private static SoundManager sm = null;
	
	
	/// <summary>
	/// Index of the next box the OPEN_ITEM2 flow handles; it advances only after a tile has been
	/// revealed.
	/// </summary>
	private int openBoxIdx;
	/// <summary>
	/// Absolute Time.time deadline used by OPEN_ITEM2_SCENE_PLACEMENT and OPEN_ITEM2_WAIT before
	/// moving on to OPEN_ITEM2.
	/// </summary>
	private float openBox2Pause;

	private Transform mCloseBtnTran;
	private Transform mOpenWzForceBtnTran;

	private ResultStatusMain.AnimScale mLockedIconSAnim;
	/// <summary>
	/// One entry per reward box, index-aligned with dungeonResult.rewardBoxes.
	/// </summary>
	private DispData[] mDispData;
	
	/// <summary>
	/// Frame time accumulated before a new-item or locked popup opens; it has to exceed
	/// mOpenDelayMax (0.5 s), then resets to zero.
	/// </summary>
	private float mOpenDelay;
	/// <summary>
	/// Set once the locked-box popup has been shown, so a second visit to a box that is still
	/// locked ends the flow instead of reopening the popup.
	/// </summary>
	private bool mTriedTBox;
	private readonly float mOpenDelayMax = 0.5f;
	
	//リザルト獲得品出力周り
	public UILabel m_GetFloraLabel;

	public GameObject m_FloraBonusRate;
	public GameObject m_RewardBonusRate;

	/// <summary>
	/// Cards held outside the present box, shown as mCardAtHand/mWarehouseSize; it starts without
	/// the unrevealed rewards and grows as card rewards are revealed.
	/// </summary>
	int mCardAtHand;
	int mWarehouseSize;
	
	ResultStatusMain.AnimScale mAnimScale;

	private UIWidget mIconLockSWgt;

	private UIWidget mOpenWzForceBtnWdg;
	private UIWidget mUseKeyBtnWdg;
	private UIWidget mOkBtnWdg;
	private CustomEase.EaseVal mLockedBtnEv;

	/// <summary>
	/// Index of the first locked box, captured in Show; OpenLockedSuccess writes the opened reward
	/// into this slot.
	/// </summary>
	private int mIcokedBoxIdx;

    /// <summary>
    /// Scales the reward frame to full size over 0.2 s and starts the OPEN_ITEM2 flow when the
    /// scale finishes.
    /// </summary>
    void SetBeginAnim()
    {
		mAnimScale.ScaleTo(
			1.0f
		,	0.2f
		,	AnimSeqStart
		);
    }

    /// <summary>
    /// Enters the scene-placement state with a 0.4 s pause before the first box is handled, and
    /// plays the stamp sound.
    /// </summary>
    public void AnimSeqStart()
    {
		m_AnimSeq = ANIMSEQ.OPEN_ITEM2_SCENE_PLACEMENT;
		openBox2Pause = Time.time + 0.4f;
		m_AnimSeqTimer = 0.0f;
        sm.SimplePlaySE("Sound/SeSystem/sys_stamp01", 0.0f);
    }

    /// <summary>
    /// Drops the select-button mapping for the open button before scaling the frame to zero;
    /// EventSetActiveFalse runs when that scale completes.
    /// </summary>
    void SetEndAnim()
    {
		KeyboardGamepad.removeEventContainsCb( PressOpenButtonCode );
		mAnimScale.ScaleTo(
			0.0f
		,	0.2f
		,	EventSetActiveFalse
		);
    }
	
	/// <summary>
	/// Clears m_isDecide and deactivates the object once the closing scale ends.
	/// </summary>
	public void EventSetActiveFalse()
	{
        Dorbetor.Log.d(name + ": Set Active false.");
        m_isDecide = false;
        SetBeginAnim();
		this.gameObject.SetActive(false);
	}


	/// <summary>
	/// Gamepad select forwards a click to the open button, but only while that button is active in
	/// the hierarchy.
	/// </summary>
	private void PressOpenButtonCode()
	{
		if ( OpenButton.activeInHierarchy ) {
			OpenButton.SendMessage("OnClick");
		}
	}
	

    public void PressOpenButton()
    {
        // After the last box, asks UserStatus for the present notification, and only its callback
        // ends the screen.
        if (m_AnimSeq == ANIMSEQ.OPEN_ITEM2_END)
        {
			Singleton<UserStatus>.GetInstance().PresentNotify( PresentNotifyCb );
        }
        else
        if (m_AnimSeq == ANIMSEQ.NEW_ITEM_WAIT && 0.2f < m_AnimSeqTimer)
        {
            // A null reward list counts as zero boxes, so the screen closes directly instead of
            // starting the new-item flow.
            int boxCnt = 0;
            if (Singleton<UserStatus>.GetInstance().dungeonResult.rewardBoxes != null)
            {
                boxCnt = Singleton<UserStatus>.GetInstance().dungeonResult.rewardBoxes.Count;
            }
            if (0 < boxCnt)
            {
                OpenButton.SetActive(false);
                NextButton.SetActive(true);
                m_AnimSeq = ANIMSEQ.NEW_ITEM_START;
            }
            else
            {
                m_AnimSeq = ANIMSEQ.END;
                SetEndAnim();
            }
        }
    }

    /// <summary>
    /// Completion callback of PresentNotify: marks END and plays the closing scale.
    /// </summary>
    void PresentNotifyCb()
    {
        m_AnimSeq = ANIMSEQ.END;
        SetEndAnim();
    }

    /// <summary>
    /// Closing is ignored until END has lasted more than 0.5 s, so a press left over from the
    /// reveal cannot skip the result.
    /// </summary>
    public void PressNextButton()
    {
        if (m_AnimSeq == ANIMSEQ.END && 0.5f < m_AnimSeqTimer)
        {
            SetEndAnim();
        }
    }

    public void RewardItemOnClickID(int _id)
    {
    }

    /// <summary>
    /// Resets the sequence to WAIT, hides every popup and both buttons, and then rebuilds the tile
    /// list.
    /// </summary>
    void InitAnimSeq()
    {
        m_AnimSeq = ANIMSEQ.WAIT;
        m_AnimSeqTimer = 0.0f;
        GetItemGo.SetActive(false);
        GetCardGo.SetActive(false);
		GetLockedGo.SetActive(false);
        NextButton.SetActive(false);
        OpenButton.SetActive(false);
		InitItemList();
    }

	/// <summary>
	/// One step per frame; the popup states (NEW_ITEM, OPEN_ITEM2_NEW_ITEM) do nothing here and
	/// advance only through CloseNewGetItemFrame.
	/// </summary>
	void UpdateAnimSeq ()
	{
		switch ( m_AnimSeq ) {
		case ANIMSEQ.OPEN_ITEM2_SCENE_PLACEMENT:
			// Holds the sequence until the deadline set by AnimSeqStart has passed.
			if ( openBox2Pause < Time.time ) {
				m_AnimSeq = ANIMSEQ.OPEN_ITEM2;
			}
			break;
		case ANIMSEQ.OPEN_ITEM2:
			{
				// Every box has been handled, so the open button is shown and the sequence waits
				// for PressOpenButton.
				if ( mDispData.Length <= openBoxIdx ) {
					OpenButton.SetActive(true);
					m_AnimSeq = ANIMSEQ.OPEN_ITEM2_END;
					break;
				}

				UserStatus userStatus = Singleton< UserStatus >.GetInstance();
				System.Collections.Generic.List< DungeonData.Result.RewardBox > rewardBoxes = userStatus.dungeonResult.rewardBoxes;
				DungeonData.Result.RewardBox rewardBox = rewardBoxes[ openBoxIdx ];

				// Locked boxes never reach the reveal branch; they either open the locked popup
				// once or end the flow.
				if ( rewardBox.isLocked ) {
					if ( !mTriedTBox ) {
						// With mOpenDelayMax at 0.5, roughly half a second of frames passes here
						// before the popup appears.
						if ( mOpenDelay <= mOpenDelayMax ) {
							mOpenDelay += Time.deltaTime;
							break;
						}
						mOpenDelay = 0.0f;
						mTriedTBox = true;
						OpenGetLocked( rewardBox );
						m_AnimSeq = ANIMSEQ.OPEN_ITEM2_NEW_ITEM;
					} else {
						OpenButton.SetActive(true);
						m_AnimSeq = ANIMSEQ.OPEN_ITEM2_END;
					}
				} else {
					DispData disp = mDispData[ openBoxIdx ];

					// A new box visits OPEN_ITEM2 twice: first the popup opens with openBoxIdx
					// unchanged, then after it closes the flag is false and the tile is revealed.
					if ( disp.mIsNewFlag ) {
						if ( mOpenDelay <= mOpenDelayMax ) {
							mOpenDelay += Time.deltaTime;
							break;
						}
						mOpenDelay = 0.0f;
						disp.mIsNewFlag = false;

						// Card rewards whose stdId lies in the gem range use the item popup; all
						// other cards use the weapon popup.
						if ( rewardBox.type == /*DungeonData.Result.RewardBox.Type*/0/*CARD*/ ) {
							if ( StdId.GEM_IN <= rewardBox.stdId && rewardBox.stdId <= StdId.GEM_MAX ) {
								OpenGetItem( GetItemGo, GuardMask, rewardBox.card[ 0 ], disp.mItemTexs.mainTexture, true );
							} else {
								OpenGetWeapon( GetCardGo, GuardMask, rewardBox.card[ 0 ], disp.mItemTexs.mainTexture, true );
							}
						} else if ( rewardBox.type == /*DungeonData.Result.RewardBox.Type*/1/*ITEM*/ ) {
							OpenGetItem( GetItemGo, GuardMask, rewardBox, disp.mItemTexs.mainTexture, true );
						}

						// Later duplicates of this reward lose their new flags, so each distinct
						// new reward gets a popup only once.
						SkipNextIsNew( rewardBox, openBoxIdx );

						m_AnimSeq = ANIMSEQ.OPEN_ITEM2_NEW_ITEM;
					} else {
						// Reveals the tile: counts the card, enables the icon texture and its
						// scale tween, and plays the touch sound.
						UpdateCardAtHand( rewardBox );
						Transform tran2 = disp.mItemBoxGos.transform;
						Transform tran = tran2.BrutalFind( "ItemIcon" );

						(tran.GetComponent< UITexture >() as Behaviour).enabled = true;

						TweenScale scale = tran.GetSafeComponent< TweenScale >();
						scale.enabled = true;

						SoundManager.GetInstance().SimplePlaySE("Sound/SeSystem/sys_touch04", 0.0f);

						Transform t = tran.BrutalFind( "MatNum" );

						// Quantity badge: hidden for 0 or 1, capped at display "99", so num 150
						// shows 99 and num 12 shows 12.
						if ( rewardBox.num < 2 )
						{
							t.gameObject.SetActive( false );
						}
						else
						{
							t.gameObject.SetActive( true );

							if ( 99 < rewardBox.num ) {
								t.BrutalFind("Text").GetComponent<UILabel>().text = "99";
							} else {
								t.BrutalFind("Text").GetComponent<UILabel>().text = rewardBox.num.ToString();
							}
						}

						tran2.BrutalFind("BoxIcon").GetSafeComponent< UITweener >().Play(true);
						tran2.Find("TimeIcon").gameObject.SetActive( false );

						// The NEW mark stays if either the box or its display entry is flagged;
						// mIsNewDisp can hold true after the box flag was cleared.
						if ( rewardBox.isNew || disp.mIsNewDisp ) {
							tran2.Find("NewItem").gameObject.SetActive(true);
						} else {
							tran2.Find("NewItem").gameObject.SetActive(false);
						}

						// Moving to the next box happens only here, after the reveal, with a 0.2 s
						// pause before it is handled.
						openBoxIdx++;

						Transform rewFrame = this.transform.BrutalFind("RewardFrame");
						rewFrame.BrutalFind("OperateLabel").gameObject.SetActive(true);

						m_AnimSeq = ANIMSEQ.OPEN_ITEM2_WAIT;
						openBox2Pause = Time.time + 0.2f;
					}
				}
			}
			break;
		// Waits while the popup is open; CloseNewGetItemFrame returns the sequence to OPEN_ITEM2.
		case ANIMSEQ.OPEN_ITEM2_NEW_ITEM:
			break;
		case ANIMSEQ.OPEN_ITEM2_WAIT:
			if ( openBox2Pause < Time.time ) {
				m_AnimSeq = ANIMSEQ.OPEN_ITEM2;
			}
			break;
		case ANIMSEQ.WAIT:
			break;
		// Only counts time; PressOpenButton leaves this state once more than 0.2 s has passed.
		case ANIMSEQ.NEW_ITEM_WAIT:
			m_AnimSeqTimer += Time.deltaTime;
			break;
		case ANIMSEQ.NEW_ITEM_START:
			{
				// Returns without counting time until every tile's texture load reports ready, so
				// the popups never show empty icons.
				for ( int i = 0, iEnd = mDispData.Length; i < iEnd; ++i ) {
					if ( !mDispData[ i ].mItemTexsCb.IsReady )
						return;
				}

				m_AnimSeqTimer += Time.deltaTime;

				// After 0.5 s of ready time the new-item popups begin, with the counters reset so
				// CheckNewGetItem scans from box 0.
				if ( 0.50f < m_AnimSeqTimer ) {
					m_AnimSeqTimer = 0.0f;
					m_AnimSeqCount = 0;

					m_AnimSeq = ANIMSEQ.NEW_ITEM;
					CheckNewGetItem();
				}
			}
			break;

		case ANIMSEQ.NEW_ITEM:
			break;
		// Reveals all unlocked tiles in one frame, then goes to END.
		case ANIMSEQ.OPEN_ITEM:
			{
				UserStatus userStatus = Singleton< UserStatus >.GetInstance();
				System.Collections.Generic.List< DungeonData.Result.RewardBox > rewardBoxes = userStatus.dungeonResult.rewardBoxes;

				for ( int i = 0, iEnd = mDispData.Length; i < iEnd; ++i ) {
					DungeonData.Result.RewardBox rewardBox = rewardBoxes[ i ];

					if ( !rewardBox.isLocked ) {
						GameObject itemFrameGo = mDispData[ i ].mItemBoxGos;
						GameObject tmpIcon = itemFrameGo.transform.BrutalFind("ItemIcon").gameObject;

						tmpIcon.SetActive(true);

						GameObject num = tmpIcon.transform.BrutalFind("MatNum").gameObject;
						string numText = num.transform.BrutalFind("Text").GetComponent<UILabel>().text;
						// The badge shows when its label text parses to a positive number.
						if(int.Parse(numText) > 0) {
							num.SetActive(true);
						}

						TweenScale scale = tmpIcon.GetSafeComponent<TweenScale>();
						scale.enabled = true;

						itemFrameGo.transform.BrutalFind("BoxIcon").GetSafeComponent<UITweener>().Play(true);
						itemFrameGo.transform.Find("TimeIcon").gameObject.SetActive(false);

						if ( rewardBox.isNew ) {
							itemFrameGo.transform.Find("NewItem").gameObject.SetActive(true);
						} else {
							itemFrameGo.transform.Find("NewItem").gameObject.SetActive(false);
						}
					}
				}

				Transform rewFrame = this.transform.BrutalFind("RewardFrame");
				rewFrame.BrutalFind("OperateLabel").gameObject.SetActive(true);
				m_AnimSeqTimer = 0.0f;

				m_AnimSeq = ANIMSEQ.END;

				// Lists with more than 10 tiles (more than two rows) move the list and its clip
				// offset, as InitItemList does too.
				if ( 10 < Singleton< UserStatus >.GetInstance().dungeonResult.rewardBoxes.Count ) {
					ItemList.transform.localPosition = new Vector3(0.0f, 183.0f, 0.0f);
					ItemList.GetComponent< UIPanel >().clipOffset = new Vector2( 0.0f, -13.0f );
				}
			}
			break;
		case ANIMSEQ.END:
			m_AnimSeqTimer += Time.deltaTime;

			break;
		}
	}
	
	/// <summary>
	/// Scans from m_AnimSeqCount for the next locked or new box and opens its popup, returning so
	/// the closing of that popup calls this again; when no box is left it switches to OPEN_ITEM.
	/// </summary>
	void CheckNewGetItem()
	{
		if(m_AnimSeq == ANIMSEQ.NEW_ITEM)
		{
			UserStatus userStatus = Singleton<UserStatus>.GetInstance();
			System.Collections.Generic.List<DungeonData.Result.RewardBox> rewBox = userStatus.dungeonResult.rewardBoxes;
			var cntMax = rewBox.Count;
			for(int i = m_AnimSeqCount; i<cntMax; i++)
			{
				DungeonData.Result.RewardBox _rew = rewBox[i];
				// Recorded before any early return, and the ++ below makes the next call start one
				// past this box.
				m_AnimSeqCount = i;
				DispData disp = mDispData[ i ];

				(disp.mItemTexs as Behaviour).enabled = true;

				// A locked box opens the locked popup no matter whether it is new.
				if ( _rew.isLocked ) {
					OpenGetLocked(_rew);
					m_AnimSeqCount++;
					return;
				} else {
					UpdateCardAtHand(_rew);

					// Unlocked boxes that are not new are counted and skipped without a popup.
					if ( _rew.isNew ) {
						if ( _rew.type == /*DungeonData.Result.RewardBox.Type*/0/*CARD*/ ) {
							if ( StdId.GEM_IN <= _rew.stdId && _rew.stdId <= StdId.GEM_MAX ) {
								OpenGetItem(GetItemGo, GuardMask, _rew.card[0], disp.mItemTexs.mainTexture, true);
							} else {
								OpenGetWeapon(GetCardGo, GuardMask, _rew.card[0], disp.mItemTexs.mainTexture, true);
							}

							SkipNextIsNew( _rew, i );
						} else if ( _rew.type == /*DungeonData.Result.RewardBox.Type*/1/*ITEM*/ ) {
							OpenGetItem(GetItemGo, GuardMask, _rew, disp.mItemTexs.mainTexture, true);

							SkipNextIsNew( _rew, i );
						}

						// Counted even when the type matches neither case and no popup opened.
						m_AnimSeqCount++;

						return;
					}
				}
			}
		}

		// Reached when the scan finds nothing more to show, or when called outside NEW_ITEM.
		NextButton.SetActive(true);
		m_AnimSeqTimer = 0.0f;
		m_AnimSeq = ANIMSEQ.OPEN_ITEM;
		GuardMask.SetActive(false);
	}

	/// <summary>
	/// Clears the new flags on every later box (index greater than startIdx) holding the same
	/// stdId, in both the reward list and mDispData; card boxes compare their first card and item
	/// boxes their item.
	/// </summary>
	void SkipNextIsNew ( DungeonData.Result.RewardBox _box, int startIdx = 0 )
	{
		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		System.Collections.Generic.List<DungeonData.Result.RewardBox> rewBox = userStatus.dungeonResult.rewardBoxes;
		var cntMax = rewBox.Count;

		if ( _box.type == /*DungeonData.Result.RewardBox.Type*/0/*CARD*/ ) {
			for( int i = startIdx + 1; i < cntMax; i++ ) {
				DungeonData.Result.RewardBox box = rewBox[ i ];

				if ( box.card != null && 0 < box.card.Count ) {
					// Boxes whose card list is null or empty are skipped, so only card boxes are
					// compared here.
					if ( _box.card[ 0 ].stdId == box.card[ 0 ].stdId ) {
						box.isNew = false;
						this.mDispData[ i ].mIsNewFlag = false;
						this.mDispData[ i ].mIsNewDisp = false;
					}
				}
			}
		} else if ( _box.type == /*DungeonData.Result.RewardBox.Type*/1/*ITEM*/ ) {
			for( int i = startIdx + 1; i < cntMax; i++ ) {
				DungeonData.Result.RewardBox box = rewBox[ i ];

				if ( box.item != null ) {
					if ( _box.item.stdId == box.item.stdId ) {
						box.isNew = false;
						this.mDispData[ i ].mIsNewFlag = false;
						this.mDispData[ i ].mIsNewDisp = false;
					}
				}
			}
		}
	}
	


	static void SetPara ( Transform root, CardData cd )
	{
		// The first line is the cost, with 999 or more shown as "-"; for example cost 12 gives the
		// cost label followed by 12.
		System.Text.StringBuilder para = new System.Text.StringBuilder( "コスト : " + (999<=cd.cost?"-":(string.Empty + cd.cost)) + "\n" );

		// Weapons and rings list attack values; every other type lists defence values.
		if ( CardData.TYPE.WEAPON == cd.type || CardData.TYPE.RING == cd.type ) {
			para.Append(
				string.Concat( "攻撃力 : ", cd.phisicalAttack, "\n特殊攻撃力 : ", cd.magicalAttack )
			);
		} else {
			para.Append(
				string.Concat( "防御力 : ", cd.phisicalDefence, "\n特殊防御力 : ", cd.magicalDefence )
			);
		}
		root.BrutalFind( "Para/Text" ).GetSafeComponent< UILabel >().text = ( (0 == para.Length) ? "-" : para.ToString() );
	}
	
	/// <summary>
	/// Joins the addon names with newlines, or shows "-" when the card has none.
	/// </summary>
	static void SetAddon ( Transform root, CardData cd )
	{
		System.Text.StringBuilder addon = new System.Text.StringBuilder();
		for ( int i = 0; i < cd.addon.Count; ++i ) {
			if ( 0 < addon.Length ) {
				addon.Append("\n");
			}
			addon.Append( cd.addon[ i ].name );
		}
		root.BrutalFind( "Addon/Text" ).GetSafeComponent< UILabel >().text = ( (0 == addon.Length) ? "-" : addon.ToString() );
	}
	
	/// <summary>
	/// Fills SKILL_MAX labels named Skill1, Skill2 and so on; slots past the card's skill count
	/// show "-".
	/// </summary>
	static void SetSkill ( Transform root, CardData cd )
	{
		int cnt = cd.skill.Count;
		for ( int i = 0; i < CardData.SKILL_MAX; ++i ) {
			UILabel label = root.BrutalFind( "Skill" + (i + 1) + "/Text" ).GetSafeComponent< UILabel >();
			if ( i < cnt ) {
				// A line break is inserted before each full-width opening parenthesis so the
				// detail wraps under the name.
				label.text = (null == cd.skill[ i ].name) ? "-" : cd.skill[ i ].name.Replace( "（", "\n（" );
			} else {
				label.text = "-";
			}
		}
	}
	
	/// <summary>
	/// A line break goes before "Lv." so the level sits under the technique name.
	/// </summary>
	static void SetSp ( Transform root, CardData cd )
	{
		string text = (null == cd.techniq.name) ? "-" : cd.techniq.name.Replace( "Lv.", "\nLv." );
		root.BrutalFind( "Summoner/Text" ).GetSafeComponent< UILabel >().text = text;
	}
	
	static void SetSeries ( Transform root, CardData cd )
	{
		root.BrutalFind( "Series/Text" ).GetSafeComponent< UILabel >().text = ( (null != cd.series) ? cd.series.name : "-" );
	}
	
	static void SetJob ( Transform root, CardData cd )
	{
		root.BrutalFind( "Jobtype/Text" ).GetSafeComponent< UILabel >().text = cd.tmpJob;
	}

	
	/// <summary>
	/// Fills and shows the card popup: the status panel chosen by card kind, icon and long-press
	/// hook, title and mark, then tweens, jingle and a gamepad close mapping.
	/// </summary>
	public void OpenGetWeapon( GameObject rootGo, GameObject mask, CardData cd, Texture _tex, bool _new, bool _isProgressReward = false )
    {
		Transform rootTr = rootGo.transform;

		if ( null != cd )
		{
			UILabel namelabel = rootTr.BrutalFind( "Name" ).GetSafeComponent< UILabel >();
			namelabel.text = cd.name;

			// Accessories that pass StdId.IsEquipAddon take the accessory panel before the type
			// switch; types not listed in the switch leave the three panels as they were.
			Transform weaponTr = rootTr.BrutalFind( "WeaponStatus" );
			Transform equipTr = rootTr.BrutalFind( "EquipStatus" );
			Transform accessoryTr = rootTr.BrutalFind( "AccessoryStatus" );

			//リングとアミュレットに対応
			if ( StdId.IsEquipAddon( cd.stdId, true, true ) ) 
			{
				weaponTr.gameObject.SetActive( false );
				equipTr.gameObject.SetActive( false );
				accessoryTr.gameObject.SetActive( true );

				SetPara( accessoryTr, cd );
				SetAddon( accessoryTr, cd );
			}
			else
			{
				switch ( cd.type )
				{
				case CardData.TYPE.WEAPON:
					weaponTr.gameObject.SetActive( true );
					equipTr.gameObject.SetActive( false );
					accessoryTr.gameObject.SetActive( false );

					SetPara( weaponTr, cd );
					SetAddon( weaponTr, cd );
					SetSkill( weaponTr, cd );
					SetSp( weaponTr, cd );
					SetSeries( weaponTr, cd );
					SetJob( weaponTr, cd );
					break;

				case CardData.TYPE.ARMOR:
				case CardData.TYPE.HELMET:
					weaponTr.gameObject.SetActive( false );
					equipTr.gameObject.SetActive( true );
					accessoryTr.gameObject.SetActive( false );

					SetPara( equipTr, cd );
					SetAddon( equipTr, cd );
					SetSeries( equipTr, cd );
					break;

				case CardData.TYPE.AMULET:
				case CardData.TYPE.RING:
					weaponTr.gameObject.SetActive( false );
					equipTr.gameObject.SetActive( false );
					accessoryTr.gameObject.SetActive( true );

					SetPara( accessoryTr, cd );
					SetAddon( accessoryTr, cd );
					break;
				}
			}
		}

		// With a texture the icon long-press opens the card detail through CardLongPressCb;
		// without one, the old hook and data are removed so a previous card is not reused.
		if ( null != _tex )
		{
			UITexture iconSTex = rootTr.BrutalFind( "IconS" ).GetSafeComponent< UITexture >();
			iconSTex.mainTexture = _tex;
			EventListener iconEventListener = EventListener.Get( iconSTex.gameObject );
			iconEventListener.mOnLongPressObj = CardLongPressCb;
			iconEventListener.mObj = cd;
		}
		else
		{
			EventListener iconEventListener = EventListener.Get( rootTr.BrutalFind( "IconS" ).gameObject );
			iconEventListener.mOnLongPressObj = null;
			iconEventListener.mObj = null;
		}

		// A progress reward takes priority over the new-item title when both flags are set.
		if ( _isProgressReward ) {
			rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );

			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultProgressRewardTitle" );
			title.SetActive( true );
		} else if ( _new ) {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );
			
			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultRewardNewItemTitle" );
			title.SetActive( true );
        } else {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( false );
            rootTr.BrutalFind( "Title" ).gameObject.SetActive( false );
        }

        mask.SetActive( true );
		rootGo.SetActive( true );
        sm.Stop( SoundManager.KEY_SE );
        sm.SimplePlayAB("act_jingle_open01");

		UITweener[] tweens = rootGo.GetComponentsInChildren< UITweener >();
		foreach ( UITweener tween in tweens ) {
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		// The sibling "Infor" panel is shown only for cards already in the present-box state.
		Transform infoTr = rootTr.parent.BrutalFind( "Infor" );
		infoTr.gameObject.SetActive( cd.state == CardData.STATE.PRESENT );

		// Gamepad select is routed to this popup's Button through CloseNewGetItemFrameCode until
		// CloseNewGetItemFrame removes it.
		mCloseBtnTran = rootTr.BrutalFind( "Button" );
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = CloseNewGetItemFrameCode
			}
		);
    }
	
	/// <summary>
	/// Card overload used for gem cards: shows name and flavor text in the item popup, with the
	/// quantity badge always hidden.
	/// </summary>
	public void OpenGetItem( GameObject rootGo, GameObject mask, CardData cd, Texture _tex, bool _new, bool _isProgressReward = false )
    {
		Transform rootTr = rootGo.transform;
		Transform iconTr = rootTr.BrutalFind( "IconS" );

		if ( null != cd )
		{
			UILabel namelabel = rootTr.BrutalFind( "Name" ).GetSafeComponent< UILabel >();
			namelabel.text = cd.name;

			namelabel = rootTr.BrutalFind( "FlavorBase/FlavorText" ).GetSafeComponent< UILabel >();
			if ( null != cd.flavorText ) {
				// Both the literal two-character "\n" sequence and "[br]" become real line breaks;
				// a null flavor text shows a dash.
				namelabel.text = cd.flavorText.Replace( "\\n", "\n" ).Replace( "[br]", "\n" );
			} else {
				namelabel.text = "―";
			}

			iconTr.BrutalFind( "MatNum" ).gameObject.SetActive( false );
		}

		if ( null != _tex )
		{
			UITexture iconSTex = iconTr.GetSafeComponent< UITexture >();
			iconSTex.mainTexture = _tex;
			EventListener iconEventListener = EventListener.Get( iconTr.gameObject );
			iconEventListener.mCardData = cd;
			iconEventListener.mItemData = null;
		}
		else
		{
			EventListener iconEventListener = EventListener.Get( iconTr.gameObject );
			iconEventListener.mCardData = null;
			iconEventListener.mItemData = null;
		}

		if ( _isProgressReward ) {
			rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );

			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultProgressRewardTitle" );
			title.SetActive( true );
		} else if ( _new ) {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );
			
			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultRewardNewItemTitle" );
			title.SetActive( true );
        } else {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( false );
            rootTr.BrutalFind( "Title" ).gameObject.SetActive( false );
        }

        mask.SetActive( true );
		rootGo.SetActive( true );
        sm.Stop( SoundManager.KEY_SE );
        sm.SimplePlayAB("act_jingle_open01");

		UITweener[] tweens = rootGo.GetComponentsInChildren< UITweener >();
		foreach ( UITweener tween in tweens ) {
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		Transform infoTr = rootTr.parent.BrutalFind( "Infor" );
		infoTr.gameObject.SetActive( false );

		mCloseBtnTran = rootTr.BrutalFind( "Button" );
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = CloseNewGetItemFrameCode
			}
		);
    }
	
	/// <summary>
	/// Item overload: works like the card version but reads box.item and shows the quantity badge
	/// when num is above 1.
	/// </summary>
	public void OpenGetItem( GameObject rootGo, GameObject mask, DungeonData.Result.RewardBox box, Texture _tex, bool _new, bool _isProgressReward = false )
    {
		ItemData cd = box.item;

		Transform rootTr = rootGo.transform;
		Transform iconTr = rootTr.BrutalFind( "IconS" );

		if ( null != cd )
		{
			UILabel namelabel = rootTr.BrutalFind( "Name" ).GetSafeComponent< UILabel >();
			namelabel.text = cd.name;

			namelabel = rootTr.BrutalFind( "FlavorBase/FlavorText" ).GetSafeComponent< UILabel >();
			if ( null != cd.flavorText ) {
				namelabel.text = cd.flavorText.Replace( "\\n", "\n" ).Replace( "[br]", "\n" );
			} else {
				namelabel.text = "―";
			}

			if ( 1 < box.num ) {
				iconTr.BrutalFind( "MatNum" ).gameObject.SetActive( true );
				iconTr.BrutalFind( "MatNum/Text" ).GetComponent<UILabel>().text = box.num.ToString();
			} else {
				iconTr.BrutalFind( "MatNum" ).gameObject.SetActive( false );
			}
		}

		if ( null != _tex )
		{
			UITexture iconSTex = iconTr.GetSafeComponent< UITexture >();
			iconSTex.mainTexture = _tex;
			EventListener iconEventListener = EventListener.Get( iconTr.gameObject );
			iconEventListener.mCardData = null;
			iconEventListener.mItemData = cd;
		}
		else
		{
			EventListener iconEventListener = EventListener.Get( iconTr.gameObject );
			iconEventListener.mCardData = null;
			iconEventListener.mItemData = null;
		}

		if ( _isProgressReward ) {
			rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );

			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultProgressRewardTitle" );
			title.SetActive( true );
		} else if ( _new ) {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( true );
			
			GameObject title = rootTr.BrutalFind( "Title" ).gameObject;
			title.GetComponent<UILabel>().text =
				Singleton<TextResourceManager>.GetInstance().GetTextOrg( "ResultRewardNewItemTitle" );
			title.SetActive( true );
        } else {
            rootTr.BrutalFind( "GetMark" ).gameObject.SetActive( false );
            rootTr.BrutalFind( "Title" ).gameObject.SetActive( false );
        }

        mask.SetActive( true );
		rootGo.SetActive( true );
        sm.Stop( SoundManager.KEY_SE );
        sm.SimplePlayAB("act_jingle_open01");

		UITweener[] tweens = rootGo.GetComponentsInChildren< UITweener >();
		foreach ( UITweener tween in tweens ) {
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		Transform infoTr = rootTr.parent.BrutalFind( "Infor" );
		infoTr.gameObject.SetActive( false );

		mCloseBtnTran = rootTr.BrutalFind( "Button" );
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = CloseNewGetItemFrameCode
			}
		);
    }
	
	/// <summary>
	/// Gamepad path for closing a popup: sends OnClick to whichever button mCloseBtnTran points at.
	/// </summary>
	private void CloseNewGetItemFrameCode ()
	{
		mCloseBtnTran.SendMessage( "OnClick" );
	}
	
    /// <summary>
    /// Hides all popups and the info panel, then resumes whichever flow was parked: the next
    /// CheckNewGetItem scan, the mask in END, or OPEN_ITEM2 in the one-at-a-time flow.
    /// </summary>
    public void CloseNewGetItemFrame()
    {
		KeyboardGamepad.removeEventContainsCb( CloseNewGetItemFrameCode );
        GetCardGo.SetActive(false);
        GetItemGo.SetActive(false);
		GetLockedGo.SetActive(false);

		Transform infoTr = GetCardGo.transform.parent.BrutalFind( "Infor" );
		infoTr.gameObject.SetActive(false);

		if ( m_AnimSeq == ANIMSEQ.NEW_ITEM ) {
	        CheckNewGetItem();
		} else if ( m_AnimSeq == ANIMSEQ.END ) {
	        GuardMask.SetActive(false);
		} else if ( m_AnimSeq == ANIMSEQ.OPEN_ITEM2_NEW_ITEM ) {
	        GuardMask.SetActive(false);
			m_AnimSeq = ANIMSEQ.OPEN_ITEM2;
		}
    }

	/// <summary>
	/// Shows the locked-box popup with the box's title and icon sprite, refreshes the key/CP info
	/// text first, and maps gamepad select to the force-open button.
	/// </summary>
	private void OpenGetLocked ( DungeonData.Result.RewardBox box )
	{
		Transform rootTr = GetLockedGo.transform;
		Transform iconTr = rootTr.BrutalFind( "IconS" );

		CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();

		BoxOpenedInfoUpdate(false);

		ArpgExtensions.GetSafeComponent< UILabel >( rootTr.BrutalFind( "Title" ) ).text = box.spTitle;
		ArpgExtensions.GetSafeComponent< UISprite >( rootTr.BrutalFind( "IconLockS" ) ).spriteName = box.spIcon;
		
		iconTr.BrutalFind( "MatNum" ).gameObject.SetActive( false );
		
		GuardMask.SetActive( true );
		GetLockedGo.SetActive( true );
		sm.Stop( SoundManager.KEY_SE );
		sm.SimplePlayAB("act_jingle_open01");
		
		UITweener[] tweens = GetLockedGo.GetComponentsInChildren< UITweener >();
		foreach ( UITweener tween in tweens ) {
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		mOpenWzForceBtnTran = rootTr.BrutalFind( "OpenWzForceButton" );
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = OpenLockedWzForceCode
			}
		);
	}
	
	private void OpenLockedWzForceCode ()
	{
		mOpenWzForceBtnTran.SendMessage( "OnClick" );
	}
	
	/// <summary>
	/// Plays the popup animation and requests a forced open; the reply arrives in OpenLockedSuccess
	/// or OpenLockedFailed.
	/// </summary>
	public void OpenLockedWzForce ()
	{
		KeyboardGamepad.removeEventContainsCb( OpenLockedWzForceCode );
		GetLockedGo.animation.Play();	//only animation exists. need to play anyway.

		MonoSingleton<RequestManager>.GetInstance().RequestOrderOpenKeyBox(
			2	//強制的に開けるのでcondType = 2
		,	OpenLockedSuccess
		,	OpenLockedFailed
		,	true
		);
	}

	/// <summary>
	/// Keys win over CP: with at least one key the key confirm window opens; otherwise it opens the
	/// CP one only when CP covers boxKeyCp; with neither, no window opens.
	/// </summary>
	public void OpenLockedWzKey ()
	{
		KeyboardGamepad.removeEventContainsCb( OpenLockedWzForceCode );
		CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
		UserStatus userStatus = Singleton< UserStatus >.GetInstance();
		
		int keyCnt = userStatus.StdIdNum( StdId.ITEM_TBOX_KEY );//鍵の数
		int cp = userStatus.playerState.cp;//cp所持数
		int boxKeyCp = userStatus.playerHomePub.boxKeyCp;//鍵CP必要数
		if ( 0 < keyCnt ) {
			mInfoDispMode = InfoDispMode.Key;
			cw.Open( "OpenKBoxWzKey", RequestOpenItemWzKey, null);
			
			string infoBody = cw.GetBodyStr();
			infoBody = infoBody.Replace( "[stock]", keyCnt.ToString() );
			cw.SetBodyStr( infoBody );
		} else if ( boxKeyCp <= cp ) {//鍵はないがcpが足りているなら
			mInfoDispMode = InfoDispMode.Cp;
			cw.Open( "OpenKBoxWzCp", RequestOpenCpWzKey, null);
			
			string infoBody = cw.GetBodyStr();
			infoBody = infoBody.Replace( "[cost]", boxKeyCp.ToString() );
			infoBody = infoBody.Replace( "[stock]", cp.ToString() );
			cw.SetBodyStr( infoBody );
		}
	}
	
	/// <summary>
	/// Confirm-window callback for opening with a key.
	/// </summary>
	void RequestOpenItemWzKey ()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestOrderOpenKeyBox(
			1	//鍵で開けるのでcondType = 1
		,	OpenLockedSuccess
		,	OpenLockedFailed
		,	true
		);
	}

	/// <summary>
	/// Confirm-window callback for opening with CP.
	/// </summary>
	void RequestOpenCpWzKey ()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestOrderOpenKeyBox(
			0	//cpで開けるのでcondType = 0;
		,	OpenLockedSuccess
		,	OpenLockedFailed
		,	true
		);
	}
	
	/// <summary>
	/// Returns the index of the first locked box, or -1 when the list is null or has no locked box.
	/// </summary>
	private int GetLockedBoxIdx ()
	{
		UserStatus userStatus = Singleton< UserStatus >.GetInstance();

		if ( null != userStatus.dungeonResult.rewardBoxes ) {
			System.Collections.Generic.List< DungeonData.Result.RewardBox > boxes = userStatus.dungeonResult.rewardBoxes;
			for ( int i = 0, iEnd = boxes.Count; i < iEnd; ++i ) {
				if ( boxes[ i ].isLocked ) {
					return i;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// Reward returned by a successful open: counts it, loads its icon into the popup and fades the
	/// lock buttons out in favour of OK.
	/// </summary>
	public void OpenLockedSuccess(GameData.Reward newReward)
	{
		UpdateCardAtHand( newReward );	// includes tbox case

		GameObject GetItemGo = ArpgExtensions.BrutalFind( GetLockedGo, "IconS" );
		
		UITexture tmpUITex = GetItemGo.GetComponent< UITexture >();

		new TextureAssetCallBack(ref tmpUITex, newReward.fileIconS);
		GetItemGo.SetActive( true );
		
		ArpgExtensions.BrutalFind( GetLockedGo, "LockIcon" ).SetActive( false );
		
		// Eases from 1 to 0 over 0.3 s; Update applies that value to the button alphas and enables
		// OK when it reaches 0.
		mLockedBtnEv.To( /*target val*/0.0f, /*duration*/0.3f, null );
		
		mOkBtnWdg.alpha = 0.0f;
		mOkBtnWdg.GetComponent< UIButton >().defaultColor = ArpgExtensions.mColorWhite;
		mOkBtnWdg.gameObject.SetActive( true );
		(mUseKeyBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = false;
		(mOpenWzForceBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = false;
		
        // 結果を適用
        UserStatus us = Singleton<UserStatus>.GetInstance();
        // The locked entry in the shared reward list is replaced, so the OPEN_ITEM2 flow sees the
        // new box when it revisits this index.
        DungeonData.Result.RewardBox add = new DungeonData.Result.RewardBox(newReward);
		us.dungeonResult.rewardBoxes[ mIcokedBoxIdx ] = add;

        DispData disp = mDispData[mIcokedBoxIdx];
        // The new box's flag drives both the popup and the NEW mark for this tile.
        disp.mIsNewDisp = disp.mIsNewFlag = add.isNew;
        if (1 < add.num)
        {
            GetItemGo.transform.BrutalFind("MatNum").gameObject.SetActive(true);
            GetItemGo.transform.BrutalFind("MatNum/Text").GetComponent<UILabel>().text = add.num.ToString();
        }
        else
        {
            GetItemGo.transform.BrutalFind("MatNum").gameObject.SetActive(false);
        }
		disp.mItemBoxGos.transform.Find( "KeyIcon" ).gameObject.SetActive( false );

		// The new icon drops in from 5x to 1x scale over 0.5 s with a bouncing ease.
		mLockedIconSAnim.ScaleFromTo(
			5.0f
		,	1.0f
		,	0.50f
		,	null
		,	new CustomEase.EaseVal.EaseEq( CustomEase.EaseFunc.BackOutBounce )
		,	true
		);

		// Rebuilds the tile from the new box so its icon and key mark match the reward.
		UpdateRewardItemFrame( mIcokedBoxIdx, disp.mItemBoxGos.transform, add );

		SkipNextIsNew( add, mIcokedBoxIdx );

		BoxOpenedInfoUpdate(false);

		// Gamepad select now clicks OK instead of the force-open button.
		mCloseBtnTran = mOkBtnWdg.transform;
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = CloseNewGetItemFrameCode
			}
		);
	}
	
	/// <summary>
	/// Same button swap as on success, plus the failure banner; the reward list stays as it was.
	/// </summary>
	public void OpenLockedFailed()
	{
		mLockedBtnEv.To( 0.0f, 0.3f, null );

		mOkBtnWdg.alpha = 0.0f;
		mOkBtnWdg.GetComponent< UIButton >().defaultColor = ArpgExtensions.mColorWhite;
		mOkBtnWdg.gameObject.SetActive( true );
		(mUseKeyBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = false;
		(mOpenWzForceBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = false;

		mFailed2OpenBannerTran.gameObject.SetActive( true );
		// The banner turns toward the target angle over 1 s after a 0.6 s pause while Update fades
		// it out.
		mFailed2OpenBannerEv.To( -7.00006f, 1.0f, null );
		mFailed2OpenBannerEv.pause = 0.6f;

		// Failure mode keeps the old count text and hides the count label.
		BoxOpenedInfoUpdate(true);
		
		mCloseBtnTran = mOkBtnWdg.transform;
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = CloseNewGetItemFrameCode
			}
		);
	}

	/// <summary>
	/// Picks the locked-box description by priority: key mode or any key held, then CP mode or
	/// enough CP, otherwise the no-means text.
	/// </summary>
	private void BoxOpenedInfoUpdate ( bool failed = false )
	{
		UILabel DescriptionLbl = GetLockedGo.transform.Find("FlavorBase/DescriptionLbl").GetSafeComponent<UILabel>();
		UILabel ItemCountLbl = GetLockedGo.transform.Find("FlavorBase/ItemCountLbl").GetSafeComponent<UILabel>();
		
		UserStatus Us = Singleton<UserStatus>.GetInstance();
		int keyCnt = Us.StdIdNum(StdId.ITEM_TBOX_KEY);//鍵の数
		int cp = Us.playerState.cp;//cp所持数
		int boxKeyCp = Us.playerHomePub.boxKeyCp;//鍵CP必要数
		
		if(mInfoDispMode == InfoDispMode.Key || 0 < keyCnt)//鍵を持ってたら
		{
			DescriptionLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxDescription", false).Replace("[item]", "鍵");
			if ( !failed ) {
				ItemCountLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxItemCount", true).Replace("[item]", "鍵").Replace("[num]", keyCnt.ToString());
			}
		
		}
		else if( mInfoDispMode == InfoDispMode.Cp || boxKeyCp <= cp )
		{
			// The description names CP together with the required amount, for example CP50 when
			// boxKeyCp is 50.
			DescriptionLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxDescription", false).Replace("[item]", "CP" + boxKeyCp);
			
			// In Default mode the use-key button is relabelled for CP; after a confirm window set
			// the mode it keeps its label.
			if( mInfoDispMode == InfoDispMode.Default )
			{
				GetLockedGo.transform.Find("UseKeyButton/Lbl").GetSafeComponent<UILabel>().text
					= Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxUseKeyBtn", true).Replace("[item]", "CP");
			}
		
			if ( !failed ) {
				ItemCountLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxItemCount", true).Replace("[item]", "CP").Replace("[num]", cp.ToString());
			}
		
		}
		else
		{
			DescriptionLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxDescriptionNoItem", false);
			if ( !failed ) {
				ItemCountLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("ResultKBoxItemCountNoItem", true);
			}
			// With no key and too little CP the use-key button is hidden and the force button is
			// centred at x = 0.
			mUseKeyBtnWdg.gameObject.SetActive(false);
			Vector3 lp = mOpenWzForceBtnWdg.transform.localPosition;
			lp.x = 0.0f;
			mOpenWzForceBtnWdg.transform.localPosition = lp;
		}

		if ( failed ) {
			ItemCountLbl.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Creates and positions one tile per reward box, assigns completion-reward box types, and
	/// fills the money, bonus and hand-count labels.
	/// </summary>
	void InitItemList ()
	{
		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		
		// ダンジョン結果
		DungeonData.Result dungeonData = userStatus.dungeonResult;
		
		// 完了限定報酬用宝箱種別確認
		Quest.Dungeon dungeon = ActionSettings.getDungeon();
		
		System.Collections.Generic.List<int> tboxList = new System.Collections.Generic.List<int>();
		// A type is queued for each completion threshold crossed during this run; invalid types
		// fall back to the defaults noted inline.
		if (dungeonData.beforeHunt < dungeon.compOpen1 && dungeon.compOpen1 <= dungeonData.afterHunt)
		{
			tboxList.Add(UserStatus.invalidTboxType(dungeon.compBoxType1) ? /*DungeonData.Result.RewardBox.ItemType*/1/*ITEM*/ : dungeon.compBoxType1);
		}
		// For example, beforeHunt 40 and afterHunt 100 with compOpen1 50 crosses both thresholds,
		// so two types are queued in that order.
		if (dungeonData.beforeHunt < 100.0f && 100.0f <= dungeonData.afterHunt)
		{
			tboxList.Add(UserStatus.invalidTboxType(dungeon.compBoxType2) ? /*DungeonData.Result.RewardBox.ItemType*/2/*KEY*/ : dungeon.compBoxType2);
		}
		
		int unregCardForWarehouse = 0;
		if( userStatus.dungeonResult.rewardBoxes != null )
		{
            System.Collections.Generic.List<DungeonData.Result.RewardBox> rewardBoxes = userStatus.dungeonResult.rewardBoxes;
			int rewardBoxCount = rewardBoxes.Count;
			
			// mDispData is rebuilt at the list's size, so its indexes match rewardBoxes.
			mDispData = new DispData[ rewardBoxCount ];
			
			for (int i = 0; i < rewardBoxCount; i++)
			{
				mDispData[i] = new DispData();
				
				DungeonData.Result.RewardBox box = rewardBoxes[i];
				
				// 完了限定報酬の場合は、タイプ情報を上書き (サーバーからの情報で) する
				if (box.kind == DungeonData.Result.RewardBox.RESULT_REWARD_KIND.COMP1 || box.kind == DungeonData.Result.RewardBox.RESULT_REWARD_KIND.COMP2)
				{
					// COMP1/COMP2 boxes take the queued types first in, first out; once the queue
					// is empty the box keeps its own type.
					if (0 < tboxList.Count)
					{
						box.tboxType = tboxList[0];
						tboxList.RemoveAt(0);
					}
				}

				GameObject rewardItemFrameObj = (GameObject)UnityEngine.Object.Instantiate(m_rewardItemFramePrefab,
				                                                                      ItemList.transform.position, ItemList.transform.rotation);
				rewardItemFrameObj.BrutalFind("NewItem").SetActive(false);
				rewardItemFrameObj.transform.parent = ItemList.transform;
				rewardItemFrameObj.transform.localScale = Vector3.one;
				// ポジション設定
				Vector3 pos = ITEM_DEF_POS;
				// For example, tile 7 lands at x = -280 + 140 * 2 = 0 and y = -78 - 142 * 1 =
				// -220.
				pos.x += ITEM_LIST_WIDTH * (i % (ITEM_MAX_NUM / 2));
				pos.y -= ITEM_LIST_HEIGHT * (i / (ITEM_MAX_NUM / 2));
				rewardItemFrameObj.transform.localPosition = pos;
				rewardItemFrameObj.name = "RewardItemFrame" + i;
				rewardItemFrameObj.SetActive(true);

				UpdateRewardItemFrame(i, rewardItemFrameObj.transform, box);

				Transform tmpScale = rewardItemFrameObj.transform.BrutalFind("ItemIcon");
				// Icons start at zero scale and stay hidden until a reveal enables their
				// TweenScale.
				tmpScale.localScale = new Vector3(0.0f, 0.0f, 1.0f);

				DispData data = mDispData[i];
				data.mItemBoxGos = rewardItemFrameObj;
				data.mIsNewFlag = box.isNew;
				data.mIsNewDisp = box.isNew;
				
                // Cards not yet in the present state are counted and removed from the starting
                // hand count; each one is added back by UpdateCardAtHand when revealed.
                if (box.card != null && 0 < box.card.Count)
                {
                    for (int j = 0, jEnd = box.card.Count; j < jEnd; ++j)
                    {
                        if (box.card[j].state != CardData.STATE.PRESENT)
                        {
                            unregCardForWarehouse++;
                        }
                    }
                }
			}
		}

		// GetFloraLabel
		m_GetFloraLabel.text = "+" + (userStatus.dungeonResult.afterMoney - userStatus.dungeonResult.beforeMoney);
		
		// Bonus rate labels appear only when the bonus is enabled and has the matching rate.
		if( userStatus.dungeonResult.bonus != null && userStatus.dungeonResult.bonus.enable == true )
		{
			if( userStatus.dungeonResult.bonus.flora != null )
			{
				UILabel tmpLabel = m_FloraBonusRate.GetSafeComponent< UILabel >();
				tmpLabel.text = "(ボーナス x" + userStatus.dungeonResult.bonus.flora + ")";
				m_FloraBonusRate.SetActive(true);
			}
			
			if( userStatus.dungeonResult.bonus.drop != null )
			{
				UILabel tmpLabel = m_RewardBonusRate.GetSafeComponent< UILabel >();
				tmpLabel.text = "(ボーナス x" + userStatus.dungeonResult.bonus.drop + ")";
				m_RewardBonusRate.SetActive(true);
			}
		}

		Transform rewFrame = this.transform.BrutalFind("RewardFrame");
		Transform baseTr = rewFrame.BrutalFind( "RewardBase" );
		baseTr.BrutalFind("ItemNotes").gameObject.SetActive(false);
		
		rewFrame.BrutalFind("OperateLabel").gameObject.SetActive(false);

		// Without a card stock the hand counter is hidden and the count fields keep their previous
		// values.
		if ( null == userStatus.cardStock )
		{
			baseTr.BrutalFind("ItemNumBase").gameObject.SetActive(false);
		}
		else
		{
			mWarehouseSize = userStatus.playerState.wareHouseSize;
			mCardAtHand = userStatus.cardStock.Count - unregCardForWarehouse;
			UpdateCardAtHand();
		}

		// More than 10 tiles need a third row, so the list is shifted and its clipping adjusted.
		if( 10 < mDispData.Length )
		{
			ItemList.transform.localPosition = new Vector3(0.0f, 183.0f, 0.0f);
			ItemList.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, -13.0f);
		}
	}

	/// <summary>
	/// Without an argument it only redraws the count; a card reward adds one to the hand, or shows
	/// the present-box note when it went to the present box.
	/// </summary>
	private void UpdateCardAtHand ( GameData.Reward reward = null )
	{
		Transform rootTr = this.transform.BrutalFind( "RewardFrame/RewardBase" );

		if ( null != reward )
		{
			bool flg = false;

			if ( /*GameData.Reward.Type*/0/*card*/ == reward.type ) {
				if ( !reward.isInPresentBox ) {
					mCardAtHand++;
				} else {
					flg = true;
				}
			}

			if ( flg ) {
				rootTr.BrutalFind( "ItemNotes" ).gameObject.SetActive( true );
			}
		}

		// Shown as hand/capacity, for example "48/50".
		rootTr.BrutalFind( "ItemNumBase/ItemNum" ).GetComponent<UILabel>().text = mCardAtHand + "/" + mWarehouseSize;
	}

	/// <summary>
	/// Fills tile i: click routing, new/quantity marks reset, box icon and key mark, the async icon
	/// load stored in mDispData, and long-press data.
	/// </summary>
	private void UpdateRewardItemFrame ( int i, Transform tran, DungeonData.Result.RewardBox box )
	{
		Transform itemIconTran = tran.Find("ItemIcon");//ここで画像だけ持ってきておく
		Transform boxIconTran = tran.Find("BoxIcon");
		UISprite boxIconSprite = boxIconTran.GetComponent< UISprite >();

		tran.Find("NewItem").gameObject.SetActive(false);
		itemIconTran.BrutalFind("MatNum").gameObject.SetActive(false);

		// Tile clicks report their index to this object through BtnMessageOnClickID.
		tran.GetComponent<BtnMessageOnClickID>().OnClickNotify = this.gameObject;
		tran.GetComponent<BtnMessageOnClickID>().ID = i;

		DispData disp = mDispData[ i ];

		disp.mItemTexs = itemIconTran.GetSafeComponent< UITexture >();

		// For a locked box the readiness callback tracks the box icon load, so NEW_ITEM_START
		// waits on it instead of an item icon.
		if ( box.isLocked ) {
			UITexture tmpUITex = boxIconSprite.ConvertToUITex();
			tran.Find( "KeyIcon" ).gameObject.SetActive(true);
			disp.mItemTexsCb = new TextureAssetCallBack( ref tmpUITex, string.Empty, box.spIcon );
		} else {
			//アイコン選択
			if( null != boxIconSprite ) {

		        // An explicit spIcon wins; otherwise the icon comes from the box's tboxType, as a
		        // sprite name when bundled or as a loaded texture when not.
		        if( string.IsNullOrEmpty( box.spIcon ) == false ) {
		            //アセットの画像を使う場合
		            boxIconSprite.spriteName = box.spIcon;
		        } else {
		            //客先で登録した画像の場合
		            bool isBundled;
					string iconName = Singleton<UserStatus>.GetInstance().GetTBoxIcon( box.tboxType, out isBundled );

					if ( null != iconName ) {
						if ( isBundled ) {
							//アセットバンドルの場合
							boxIconSprite.spriteName = iconName;
						} else {
							//アセットバンドルにない場合
							UITexture tmpUITex = boxIconSprite.ConvertToUITex();
							new TextureAssetCallBack( ref tmpUITex, string.Empty, iconName );
						}
					}
				}
			}

			tran.Find( "KeyIcon" ).gameObject.SetActive(false);
			// The item icon loads asynchronously; NEW_ITEM_START polls this callback's IsReady.
			disp.mItemTexsCb = new TextureAssetCallBack( ref disp.mItemTexs, string.Empty, box.fileIconS );

			// Card boxes open the card detail on long press using their first card; other boxes
			// pass item data, or the stdId when there is no item.
			if( box.type == /*DungeonData.Result.RewardBox.Type*/0/*CARD*/ ) {
				EventListener iconEventListener = EventListener.Get( disp.mItemTexs.gameObject );
				iconEventListener.mOnLongPressObj = CardLongPressCb;
				iconEventListener.mObj = box.card[ 0 ];
			} else {
				if ( null != box.item ) {
					EventListener.Get( disp.mItemTexs.gameObject ).mItemData = box.item;
				} else {
					EventListener.Get( disp.mItemTexs.gameObject ).mStdId = box.stdId;
				}
			}
		}

		// 完了限定報酬の場合は探索アイコンを表示する
		if( box.kind == DungeonData.Result.RewardBox.RESULT_REWARD_KIND.COMP1 || box.kind == DungeonData.Result.RewardBox.RESULT_REWARD_KIND.COMP2 ) {
			Transform timeTr = tran.BrutalFind( "TimeIcon" );
			// Completion-reward boxes show the search icon.
			tran.Find( "SearchIcon" ).gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Long-press handler: shows the card detail in CommonMiscStatus.
	/// </summary>
	void CardLongPressCb ( GameObject go, System.Object obj )
	{
		CardData cd = (CardData)obj;
		MonoSingleton<CommonMiscStatus>.GetInstance().SetData( cd, false, true, null, CardData.STATE.PRESENT );
	}

	/// <summary>
	/// The screen starts hidden until Show is called.
	/// </summary>
	protected override void OnInit ()
	{

		base.gameObject.SetActive( false );
	}

	protected override void LateInit ()
	{
		Transform rootTr = ArpgExtensions.BrutalFind( base.transform, "RewardFrame" );
		Transform titleTr = ArpgExtensions.BrutalFind( rootTr, "RewardTitle" );
		// The title starts at its tweens' from values so it has not appeared before its tweens
		// play.
		titleTr.localScale = titleTr.GetComponent< TweenScale >().from;
		titleTr.GetComponent<UISprite>().alpha = titleTr.GetComponent< TweenAlpha >().from;
		
		sm = SoundManager.GetInstance();
		mAnimScale = new ResultStatusMain.AnimScale( rootTr, false, true, 0.0f, false );

		// The failure banner starts hidden and transparent with its ease at 0.
		mFailed2OpenBannerTran = ArpgExtensions.BrutalFind( GetLockedGo.transform, "Failed2OpenBanner" );
		mFailed2OpenBannerWgt = mFailed2OpenBannerTran.GetComponent< UIWidget >();
		mFailed2OpenBannerTran.gameObject.SetActive( false );
		mFailed2OpenBannerWgt.alpha = 0.0f;
		mFailed2OpenBannerEv = new CustomEase.EaseVal( 0.0f, null );
		
		mIconLockSWgt = ArpgExtensions.BrutalFind( GetLockedGo, "IconLockS" ).GetComponent< UIWidget >();
		mIconLockSWgt.alpha = 1.0f;
		
		mLockedIconSAnim = new ResultStatusMain.AnimScale( ArpgExtensions.BrutalFind( GetLockedGo, "IconS" ).transform, true, true, 0.0f, true );
		mOpenWzForceBtnWdg = ArpgExtensions.BrutalFind( GetLockedGo, "OpenWzForceButton" ).GetComponent< UIWidget >();
		mUseKeyBtnWdg = ArpgExtensions.BrutalFind( GetLockedGo, "UseKeyButton" ).GetComponent< UIWidget >();
		mOkBtnWdg = ArpgExtensions.BrutalFind( GetLockedGo, "OkButton" ).GetComponent< UIWidget >();
		(mOkBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = false;
		// Ease starts at 1, meaning the use-key and force buttons are fully visible and OK is
		// invisible.
		mLockedBtnEv = new CustomEase.EaseVal( 1.0f, null );

		mOpenWzForceBtnWdg.gameObject.SetActive( true );
		mUseKeyBtnWdg.gameObject.SetActive( true );
		mOkBtnWdg.gameObject.SetActive( false );

		Transform tran = ItemList.transform;
		// Clears any children already under the list before tiles are instantiated.
		for ( int i = 0, iEnd = tran.childCount; i < iEnd; ++i ) {
			GameObject.Destroy( tran.GetChild( i ).gameObject );
		}

		ArpgExtensions.BrutalFind( base.gameObject, "RewardFrame" ).SetActive(true);
	}
	
	/// <summary>
	/// Stops pending icon loads so their callbacks do not write into destroyed tiles, then releases
	/// the sound manager.
	/// </summary>
	protected override void UnLateInit()
	{
		if ( null != mDispData ) {
			for ( int i = 0, iEnd = mDispData.Length; i < iEnd; ++i ) {
				DispData disp = mDispData[ i ];

				if( null != disp.mItemTexsCb ) {
					disp.mItemTexsCb.stop = true;
					disp.mItemTexsCb = null;
				}
			}

			mDispData = null;
		}

		sm.SimpleOneTimeCleanUp();
		sm = null;
	}
	
	/// <summary>
	/// Entry point: finds the locked box, rebuilds the tiles, scales the frame in and maps gamepad
	/// select to the open button.
	/// </summary>
	public void Show ()
	{
		// Taken before the open, so later success replaces the same slot even if other boxes
		// change.
		mIcokedBoxIdx = GetLockedBoxIdx();

		SecureInit();
		
		InitAnimSeq();
        SetBeginAnim();
        base.gameObject.SetActive(true);
		KeyboardGamepad.push(
			new KeyboardGamepad.Event(){
				mSelectBtnCb = PressOpenButtonCode
			}
		);
    }

	// Update is called once per frame
	void Update()
	{
		// While the frame scale is stepping, the sequence and the other animations are frozen for
		// that frame.
		if ( mAnimScale.Step() ) {
			return;
		}
		
		UpdateAnimSeq();
		
		mLockedIconSAnim.Step();

		// The banner's rotation follows the ease value, and its alpha falls as the directional
		// progress rises.
		if ( mFailed2OpenBannerEv.Step() ) {
			mFailed2OpenBannerTran.localRotation = Quaternion.Euler( 0.0f, 0.0f, mFailed2OpenBannerEv.Get() );
			float progress = mFailed2OpenBannerEv.GetDirectionalProgress();
			mFailed2OpenBannerWgt.alpha = 1.0f - progress;
		}

		// Progress 1 shows the use-key and force buttons; progress 0 shows only OK.
		if ( mLockedBtnEv.Step() ) {
			float progress = mLockedBtnEv.Get();
			mUseKeyBtnWdg.alpha = mOpenWzForceBtnWdg.alpha = progress;
			mOkBtnWdg.alpha = 1.0f - progress;
			
			// At exactly 0 the OK button becomes clickable and the other two buttons are removed.
			if ( 0.0f == progress ) {
				(mOkBtnWdg.GetComponent< UIButton >() as Behaviour).enabled = true;
				mUseKeyBtnWdg.gameObject.SetActive( false );
				mOpenWzForceBtnWdg.gameObject.SetActive( false );
			}
		}
    }

	/// <summary>
	/// Display state per reward tile, index-aligned with the reward list.
	/// </summary>
	private class DispData
	{
		/// <summary>
		/// True while this tile still has to show its new-item popup; the OPEN_ITEM2 flow clears it
		/// before revealing.
		/// </summary>
		public bool mIsNewFlag;
		/// <summary>
		/// Keeps the NEW mark on the tile after mIsNewFlag is cleared.
		/// </summary>
		public bool mIsNewDisp;
		public GameObject mItemBoxGos;
		public UITexture mItemTexs;
		/// <summary>
		/// Async icon load whose readiness gates the new-item popups; it is stopped in UnLateInit.
		/// </summary>
		public TextureAssetCallBack mItemTexsCb;
	}
}
