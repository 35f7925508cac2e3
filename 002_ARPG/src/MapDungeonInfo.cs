/*
 * Shows a sliding information panel for one map dungeon and records which start action the player
 * picks. SetBegin chooses a show mode from the world id, stores the ids used to find the dungeon
 * in UserStatus.playerDungeons, and fills the labels, buttons, completion gauge and reward icons
 * through SetData before sliding the panel in. Each button handler first calls
 * EqSetSwitch.SetStpWindow, which can open a recovery or purchase flow instead; otherwise the
 * handler stores an ACT value in m_act, which callers read through act. Update advances the
 * position tween every frame and updates the machine state from the tween ratio;
 * EventSetActiveFalse, handed to the tween, hides the object and clears the choice. Every texture
 * load is tracked by a TextureAssetCallBack whose stop flag is set before the load is replaced and
 * in UnLateInit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MapDungeonInfo : MonoBhvEx {
    /// <summary>
    /// Action chosen by the player; NO means nothing is pending, and MAX follows the last real
    /// value.
    /// </summary>
    public enum ACT {
		NO = 0,
        DECIDE = 1,
        FRIEND_CALL = 2,
        GHOST_CALL = 3,
        MAP_EVENT = 4,

        MAX,
    }

    /// <summary>
    /// Applied only to multi dungeons in SetData: INVI_ONLY hides the multi-decide button,
    /// NEXT_ONLY hides the call button, and ALL keeps what the dungeon data gives.
    /// </summary>
    public enum SHOW_MODE {
        ALL,
        INVI_ONLY,
        NEXT_ONLY,
    }

    /// <summary>
    /// Copied once per reward item by AddItem; it must be assigned before SetBegin, because AddItem
    /// only logs when it is missing.
    /// </summary>
    public GameObject m_prefab = null;
    private ACT m_act = ACT.NO;
    private MapDungeonInfo.SHOW_MODE mShowMode;

    private UITexture m_icon;
    /// <summary>
    /// Pending icon load, stopped before SetData starts a new one and again in UnLateInit.
    /// </summary>
    private TextureAssetCallBack m_iconCallBack = null;
    private UILabel m_title;
    private UILabel m_message;
    private UILabel m_info;
    private GameObject m_goLimit;
    private UILabel m_limit;
    private UILabel m_stageNum;
    private GameObject mBtnDecideSingleGo;
    private GameObject mBtnDecideMultiGo;
    private GameObject mBtnCallGo;
    private GameObject mBtnEventGo;

    private Transform           m_trList = null;
    /// <summary>
    /// m_items and m_itemCallBacks are parallel arrays sized to dungeon.fileItems.Count, so index i
    /// of each refers to the same item.
    /// </summary>
    private UITexture[]         m_items = null;
    private TextureAssetCallBack[]  m_itemCallBacks = null;

    private DungeonCompletion mDungeonCompletion = null;

    private GameObject mStageCountBgGo;
    private GameObject mBoseLvBg;

    /// <summary>
    /// Moves the panel between y -900 (hidden) and y -55 (shown), keeping the x and z it had at
    /// LateInit.
    /// </summary>
    private ProceduralTweenPos mTweenPos;
    /// <summary>
    /// World, area and dungeon ids are the keys passed to Quest.GetDungeonLoc and
    /// Quest.GetDungeonStdId to find the dungeon record.
    /// </summary>
    private int m_worldId;
    private int m_realWorldId;
    private int m_areaId;
    private int m_dungeonId;

    /// <summary>
    /// Wraps the completion area: two reward items with acquired icons and count badges, a progress
    /// gauge, and two treasure-box markers.
    /// </summary>
    private class DungeonCompletion {
        private UITexture mItem1Tex = null;
        private TextureAssetCallBack mItem1TexCb = null;
        private GameObject mItem1GetGo = null;
        private UITexture mItem2Tex = null;
        private TextureAssetCallBack mItem2TexCb = null;
        private GameObject mItem2GetGo = null;
        private GameObject mItem1NumGo = null;
        private GameObject mItem2NumGo = null;
        private UIWidget mItem1NumWgt = null;
        private UIWidget mItem2NumWgt = null;
        private UILabel mItem1NumLbl = null;
        private UILabel mItem2NumLbl = null;

        private GameObject mRootGo = null;

        private Transform mGadgeTran = null;
        private float mGadgeWidth = 0.0f;
        private Transform mPt1 = null;
        private Transform mPt2 = null;
        private UISprite mPt1Sprt = null;
        private UISprite mPt2Sprt = null;
        private UITexture mPt1Tex = null;
        private UITexture mPt2Tex = null;

        /// <summary>
        /// A null root leaves mRootGo null, so Hide and Show return at once. The gauge sprite's
        /// width is read once here and later serves as the full length that marker positions scale
        /// against.
        /// </summary>
        public DungeonCompletion( Transform root ) {
            if (root == null) { return; }
            mRootGo = root.gameObject;
            mItem1Tex = ArpgExtensions.BrutalFind( root, "CompletionItem1" ).GetComponent< UITexture >();
            mItem1GetGo = ArpgExtensions.BrutalFind( mItem1Tex.transform, "GetIcon" ).gameObject;
            mItem2Tex = ArpgExtensions.BrutalFind( root, "CompletionItem2" ).GetComponent< UITexture >();
            mItem2GetGo = ArpgExtensions.BrutalFind( mItem2Tex.transform, "GetIcon" ).gameObject;
            mItem1NumGo = ArpgExtensions.BrutalFind( mItem1Tex.gameObject, "MatNum" );
            mItem1NumWgt = mItem1NumGo.GetComponent< UIWidget >();
            mItem1NumLbl = ArpgExtensions.BrutalFind( mItem1NumGo, "Text" ).GetComponent< UILabel >();
            mItem2NumGo = ArpgExtensions.BrutalFind( mItem2Tex.gameObject, "MatNum" );
            mItem2NumWgt = mItem2NumGo.GetComponent< UIWidget >();
            mItem2NumLbl = ArpgExtensions.BrutalFind( mItem2NumGo, "Text" ).GetComponent< UILabel >();
            mGadgeTran = ArpgExtensions.BrutalFind( root, "CompletionGadge" );
            mGadgeWidth = mGadgeTran.GetComponent< UISprite >().width;
            mPt1 = ArpgExtensions.BrutalFind( root, "CompletionGadgePt1" );
            mPt1Sprt = ArpgExtensions.BrutalFind( mPt1, "TboxPt1" ).GetComponent< UISprite >();
            mPt1Tex = ArpgExtensions.BrutalFind( mPt1, "TboxPt1Tex" ).GetComponent< UITexture >();
            mPt2 = ArpgExtensions.BrutalFind( root, "CompletionGadgePt2" );
            mPt2Sprt = ArpgExtensions.BrutalFind( mPt2, "TboxPt2" ).GetComponent< UISprite >();
            mPt2Tex = ArpgExtensions.BrutalFind( mPt2, "TboxPt2Tex" ).GetComponent< UITexture >();
        }

        /// <summary>
        /// Stops any texture load still tracked and drops the reference so it is not stopped twice.
        /// </summary>
        public void UnInit() {
            if (mItem1TexCb != null) {
                mItem1TexCb.stop = true;
                mItem1TexCb = null;
            }
            if (mItem2TexCb != null) {
                mItem2TexCb.stop = true;
                mItem2TexCb = null;
            }
        }

        public void Hide() {
            if (mRootGo == null) { return; }
            mRootGo.SetActive(false);
        }

        /// <summary>
        /// Item 1 counts as acquired when compOpen1 is positive and compNowPoint has reached it;
        /// item 2 counts only when compNowPoint equals compMax.
        /// </summary>
        public void Show( Quest.Dungeon dungeon ) {
            if (mRootGo == null) { return; }
            // Count badges are red when the item is acquired and dark red when it is not.
            Color clrRed = Color.red;
            Color clrDarkRed = new Color( 0.5f, 0.0f, 0.0f );
            UserStatus us = Singleton< UserStatus >.GetInstance();
            mRootGo.SetActive(true);
            DungeonRewardDisp( mItem1TexCb, mItem1Tex, dungeon.compItem1, mItem1GetGo, dungeon.compOpen1 > 0 && dungeon.compOpen1 <= dungeon.compNowPoint, dungeon.compStdId1, dungeon.compNum1, mItem1NumGo, mItem1NumWgt, mItem1NumLbl, clrRed, clrDarkRed );
            DungeonRewardDisp( mItem2TexCb, mItem2Tex, dungeon.compItem2, mItem2GetGo, dungeon.compNowPoint == dungeon.compMax, dungeon.compStdId2, dungeon.compNum2, mItem2NumGo, mItem2NumWgt, mItem2NumLbl, clrRed, clrDarkRed );
            // The gauge's x scale is the progress rate capped at 1: for example 0.4 draws 40% of
            // the width, and 1.3 draws the full width.
            float rate = dungeon.compNowPointRate;
            if (rate > 1.0f) { rate = 1.0f; }
            Vector3 gadgeLocalScale = mGadgeTran.localScale;
            gadgeLocalScale.x = rate;
            mGadgeTran.localScale = gadgeLocalScale;
            Vector3 pt1LocalPosition = mPt1.localPosition;
            // Marker 1 sits at the gauge's x plus its width times compOpen1Rate; with gauge x
            // -100, width 300 and rate 0.5 it lands at 50.
            pt1LocalPosition.x = mGadgeTran.localPosition.x + mGadgeWidth * dungeon.compOpen1Rate;
            mPt1.localPosition = pt1LocalPosition;
            // Box markers read the acquired icons' activeSelf, so DungeonRewardDisp must run first
            // for the tint to match the current state.
            DungeonBoxdDisp( us, mPt1Tex, mPt1Sprt, mItem1GetGo.activeSelf, dungeon.compBoxType1 );
            DungeonBoxdDisp( us, mPt2Tex, mPt2Sprt, mItem2GetGo.activeSelf, dungeon.compBoxType2 );
        }
    }

    /// <summary>
    /// Tints the box marker white when acquired and gray otherwise. UserStatus.GetTBoxIcon returns
    /// the icon name and whether it comes from an atlas: an atlas icon shows the sprite with that
    /// name, and any other icon shows the texture and starts a load into it. A null name leaves
    /// both objects' active states as they were.
    /// </summary>
    public static void DungeonBoxdDisp( UserStatus us, UITexture ptTex, UISprite ptSprt, bool gotOrNot, int compBoxType ) {
        // Holds the texture passed in, so the tint goes to that object whatever the ref call below
        // does with ptTex.
        UITexture ptTexVal = ptTex;
        Color uvClr = gotOrNot ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;
        ptSprt.color = uvClr;
        ptTexVal.color = uvClr;
        bool isAtlas;
        string spriteName = us.GetTBoxIcon( compBoxType, out isAtlas );
        if (spriteName != null) {
            ptSprt.gameObject.SetActive( isAtlas );
            ptTex.gameObject.SetActive( !isAtlas );
            if (isAtlas) {
                ptSprt.spriteName = spriteName;
            } else {
                new TextureAssetCallBack( ref ptTex, spriteName, String.Empty, null, false );
            }
        }
    }

    /// <summary>
    /// Stops the previous load and starts loading itemComp into itemTex. It then tags the texture's
    /// listener with itemStdId, shows the acquired icon when hasGot is true, and tints the texture
    /// white or gray.
    /// </summary>
    public static void DungeonRewardDisp( TextureAssetCallBack itemTexCb, UITexture itemTex, string itemComp, GameObject getIconGo, bool hasGot, int itemStdId, int itemNum, GameObject numGo, UIWidget numWgt, UILabel numLbl, Color clrRed, Color clrDarkRed ) {
        if (itemTexCb != null) { itemTexCb.stop = true; }
        itemTexCb = new TextureAssetCallBack( ref itemTex, itemComp, String.Empty, null, false );
            EventListener.Get(itemTex.gameObject).mStdId = itemStdId;
        getIconGo.SetActive( hasGot );
        itemTex.color = hasGot ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;
        // No badge is shown for counts below 2 or for FLORA items. Otherwise the badge takes the
        // texture's tint and shows the count capped at 99, so 150 reads "99".
        if (itemNum < 2 || itemStdId == StdId.FLORA) {
            numGo.SetActive( false );
        } else {
            numGo.SetActive( true );
            numWgt.color = itemTex.color;
            if (99 < itemNum) {
                numLbl.text = "99";
            } else {
                numLbl.text = itemNum.ToString();
            }
            numLbl.color = hasGot ? clrRed : clrDarkRed;
        }
    }

	/// <summary>
	/// Read by the owner to learn which button was pressed; SetData and EventSetActiveFalse reset
	/// it to NO.
	/// </summary>
	public ACT act {
		get { return m_act; }
	}

    public int worldId { set { m_worldId = value; } }
    public int areaId { set { m_areaId = value; } get { return m_areaId; } }

    /// <summary>
    /// Keeps the panel hidden until SetBegin activates it.
    /// </summary>
    protected override void OnInit() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both tween points copy the current local position and change only y, so the panel slides
    /// vertically.
    /// </summary>
    protected override void LateInit() {
        Vector3 hiddenPt = transform.localPosition; hiddenPt.y = -900.0f;
        Vector3 showPt = transform.localPosition; showPt.y = -55.0f;
        mTweenPos = new ProceduralTweenPos( hiddenPt, showPt, this.transform );

        m_icon = ArpgExtensions.GetSafeComponent<UITexture>(ArpgExtensions.BrutalFind(this.transform, "Icon"));
        m_title = ArpgExtensions.GetSafeComponent<UILabel>(ArpgExtensions.BrutalFind(this.transform, "Title"));
        m_message = ArpgExtensions.GetSafeComponent<UILabel>(ArpgExtensions.BrutalFind(this.transform, "Message"));
        m_info = ArpgExtensions.GetSafeComponent<UILabel>(ArpgExtensions.BrutalFind(this.transform, "Info"));
        m_goLimit = ArpgExtensions.BrutalFind( this.transform, "Limit" ).gameObject;
        m_limit = ArpgExtensions.GetSafeComponent< UILabel >(ArpgExtensions.BrutalFind(m_goLimit.transform, "Info"));
        m_stageNum = ArpgExtensions.GetSafeComponent< UILabel >(ArpgExtensions.BrutalFind(this.transform, "StageNum"));
        mBtnDecideSingleGo = ArpgExtensions.BrutalFind(this.transform, "BtnDecideSingle").gameObject;
        mBtnDecideMultiGo = ArpgExtensions.BrutalFind(this.transform, "BtnDecideMulti").gameObject;
        mBtnCallGo = ArpgExtensions.BrutalFind(this.transform, "BtnCall").gameObject;
        mBtnEventGo = ArpgExtensions.BrutalFind(this.transform, "BtnEvent").gameObject;

        m_trList = ArpgExtensions.BrutalFind(this.transform, "MapDungeonItemList");

        // When the CompletionBase lookup yields null, DungeonCompletion keeps a null root and its
        // Show and Hide do nothing.
        mDungeonCompletion = new DungeonCompletion( ArpgExtensions.BrutalFind( this.transform, "CompletionBase", false ) );

        mStageCountBgGo = ArpgExtensions.BrutalFind( this.transform, "Frame/StageCountBg" ).gameObject;
        mBoseLvBg = ArpgExtensions.BrutalFind( this.transform, "Frame/BoseLvBg" ).gameObject;

        // The placeholder item under the list is destroyed, so only copies made by AddItem remain
        // there.
        Transform targetTra = ArpgExtensions.BrutalFind( m_trList, "MapDungeonItemTarget" );
        if( targetTra != null )
            Destroy( targetTra.gameObject );
    }

    /// <summary>
    /// Destroys the reward item copies, stops every pending load including the completion and icon
    /// loads, and clears the arrays.
    /// </summary>
    protected override void UnLateInit()
    {
        if (m_items != null)
        {
            for (int i = 0, max = m_items.Length; i < max; ++i)
            {
                Destroy(m_items[i].gameObject);
                m_items[i] = null;
            }
            m_items = null;
        }
        if( m_itemCallBacks != null )
        {
            for( int i = 0, max = m_itemCallBacks.Length; i < max; ++i )
            {
                m_itemCallBacks[i].stop = true;
                m_itemCallBacks[i] = null;
            }
            m_itemCallBacks = null;
        }
        mDungeonCompletion.UnInit();
		m_itemCallBacks = null;
		m_items = null;
		if(m_iconCallBack != null) {
			m_iconCallBack.stop = true;
			m_iconCallBack = null;
		}
    }
    /// <summary>
    /// Does nothing while playerDungeons is null. An INVI world gives INVI_ONLY when joining a
    /// multi dungeon and ALL otherwise; RID and ZEMA give NEXT_ONLY; any other world gives ALL.
    /// </summary>
    public void SetBegin(int wid, int aid, int did, bool isJoinMultiDungeon, int joinMultiWorldId) {

        if(Singleton<UserStatus>.GetInstance().playerDungeons != null){
            gameObject.SetActive(true);
            if( wid == (int)Quest.MULTI.INVI)
            {
                if( isJoinMultiDungeon )
                    mShowMode = SHOW_MODE.INVI_ONLY;
                else
                    mShowMode = SHOW_MODE.ALL;
            }
            else if( wid == (int)Quest.MULTI.RID )
                mShowMode = SHOW_MODE.NEXT_ONLY;
            else if( wid == (int)Quest.MULTI.ZEMA )
                mShowMode = SHOW_MODE.NEXT_ONLY;
            else
                mShowMode = SHOW_MODE.ALL;

            // When joining, the lookup world is ZEMA if the joined world is ZEMA and RID for any
            // other value, so joining from INVI looks up RID. Without a join, wid is used as
            // given.
            worldId = isJoinMultiDungeon ? ( joinMultiWorldId == (int)Quest.MULTI.ZEMA ? joinMultiWorldId : (int)Quest.MULTI.RID ) : wid;
            m_realWorldId = joinMultiWorldId;
            areaId = aid;
            m_dungeonId = did;
            // SecureInit is called before SetData and SetBeginAnim, which use the child references
            // found in LateInit.
            SecureInit();
            SetData();

            SetBeginAnim();
		}
    }

    /// <summary>
    /// The first time, it registers a keyboard and gamepad view over the four panel buttons and
    /// three header buttons of the scene's MapBg object. Later calls restart the existing view. It
    /// then marks the panel Activating and starts the slide-in.
    /// </summary>
    private void SetBeginAnim()
    {
        KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.MAP_DUNGEON_INFO_START;
        if (!KeyboardGamepad.ViewExist(viewId)) {
            Transform mapBgTran = GameObject.Find( "MapBg" ).transform;
            Transform headTran = ArpgExtensions.BrutalFind( mapBgTran, "Head" );
            KeyboardGamepad.StartAView(
                viewId,
                new Collider[] {
                    mBtnEventGo.collider,
                    mBtnCallGo.collider,
                    mBtnDecideSingleGo.collider,
                    mBtnDecideMultiGo.collider,
                    ArpgExtensions.BrutalFind(headTran, "HomeBtn").collider,
                    ArpgExtensions.BrutalFind(headTran, "HomeInfo/Boost/BtnBoost").collider,
                    ArpgExtensions.BrutalFind(headTran, "ReturnPanel/BtnReturn").collider
                },
                true, false
            );
        }
        else
        {
            KeyboardGamepad.RestartExistView( viewId );
        }

        mMachineState = MachineState.Activating;
        mTweenPos.Activate( 0.3f );
    }

    /// <summary>
    /// Ignored when the panel is inactive or not activating or activated, so repeated calls do not
    /// restart the slide-out.
    /// </summary>
    public void SetEnd() {
        if (!gameObject.activeSelf) { return; }
        if (machineState != MachineState.Activated && machineState != MachineState.Activating) { return; }

        SetEndAnim();
    }

    private void SetEndAnim() {
        // Navigation stays off until another view starts, so input cannot reach the panel while it
        // leaves.
        KeyboardGamepad.DisableTillNextView();

        mMachineState = MachineState.Deactivating;
        mTweenPos.Deactivate( 0.3f );
    }

    /// <summary>
    /// INFO is idle; CURE_STP lasts from CureStpCallBack until SuccessRecoverStpCallBack, while the
    /// recovery request is pending.
    /// </summary>
    enum STEP {
        NO = 0,
        INFO,
        CURE_STP,
        MAX,
    }

    private STEP m_step = STEP.INFO;

    private void Update() {
        switch (m_step) {
        case STEP.INFO:
        break;
        case STEP.CURE_STP:
        if (MonoSingleton< RequestManager >.GetInstance().GetIsOrderRequesting()) { break; }

        break;
        }

        // When Step returns true, a ratio of exactly 1 gives Activated and exactly 0 gives
        // Deactivated; any ratio in between leaves the state unchanged.
        if (mTweenPos.Step( null, EventSetActiveFalse )) {
            var rat = mTweenPos.ratio;
            if (rat == 1.0f) {
                mMachineState = MachineState.Activated;
            } else if (rat == 0.0f) {
                mMachineState = MachineState.Deactivated;
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the whole panel from the dungeon record for the stored ids and resets m_act at the
    /// end.
    /// </summary>
    private void SetData() {
        UserStatus us = Singleton< UserStatus >.GetInstance();

        int loc = Quest.GetDungeonLoc( m_worldId, m_areaId );
        int stdId = Quest.GetDungeonStdId( m_worldId, m_areaId, m_dungeonId );
        Quest.Dungeon dungeon = us.playerDungeons[loc][stdId];

		if(m_iconCallBack != null) {
			m_iconCallBack.stop = true;
		}
		m_iconCallBack = new TextureAssetCallBack(ref m_icon, dungeon.fileIcon);

        m_title.text = Utility.ConvMesString( dungeon.title );
        // A closed dungeon gets a darkened icon, a fixed message from the text resources and empty
        // info text.
        if (dungeon.isClose) {
            m_icon.color = new Color32(50, 50, 50, 255);
            m_message.text = Singleton< TextResourceManager >.GetInstance().GetText( "MapDungeonCantWatchStory" );
            m_info.text = String.Empty;
        } else {
            m_icon.color = Color.white;
            m_message.text = (dungeon.strMessage == null) ? String.Empty : Utility.ConvMesString( dungeon.strMessage, false );
            m_info.text = (dungeon.info == null) ? String.Empty : Utility.ConvMesString( dungeon.info, false );
        }

		string extInfo = dungeon.getExtInfo;
		// The Limit box appears only when the extra info is non-empty.
		if (!String.IsNullOrEmpty(extInfo)) {
			m_goLimit.SetActive(true);
			m_limit.text = extInfo;
		} else {
			m_goLimit.SetActive(false);
		}

        // Multi dungeons hide the single-decide button. TOWER shows multi-decide and call, BOTH
        // shows both with a different label, and BEGIN shows multi-decide without call. The show
        // mode then hides one more button. Non-multi dungeons show only single-decide.
        if (dungeon.isMulti) {
            mBtnDecideSingleGo.SetActive( false );
            if (dungeon.dungeonType == GameData.DUNGEON_TYPE.TOWER) {
                ArpgExtensions.BrutalFind( mBtnDecideMultiGo, "Label" ).GetComponent< UILabel >().text = "一人で出発";
                mBtnDecideMultiGo.SetActive( true );
                mBtnCallGo.SetActive( true );
            } else if (dungeon.startType == Quest.Dungeon.START_TYPE.BOTH) {
				ArpgExtensions.BrutalFind( mBtnDecideMultiGo, "Label" ).GetComponent< UILabel >().text = "下一個";
                // TOWER is handled by the first branch, so this condition is true here.
                mBtnDecideMultiGo.SetActive( dungeon.dungeonType != GameData.DUNGEON_TYPE.TOWER );
                mBtnCallGo.SetActive( true );
            } else if (dungeon.startType == Quest.Dungeon.START_TYPE.BEGIN) {
				ArpgExtensions.BrutalFind( mBtnDecideMultiGo, "Label" ).GetComponent< UILabel >().text = "下一個";
                mBtnDecideMultiGo.SetActive( dungeon.dungeonType != GameData.DUNGEON_TYPE.TOWER );
                mBtnCallGo.SetActive( false );
            }
            if (mShowMode == SHOW_MODE.INVI_ONLY ) {
                mBtnDecideMultiGo.SetActive( false );
            } else if( mShowMode == SHOW_MODE.NEXT_ONLY ) {
                mBtnCallGo.SetActive( false );
            }
        } else {
            mBtnDecideSingleGo.SetActive( true );
            mBtnDecideMultiGo.SetActive( false );
            mBtnCallGo.SetActive( false );
        }

        // A closed dungeon hides all three start buttons, whatever was decided above.
        if (dungeon.isClose) {
            mBtnDecideSingleGo.SetActive( false );
            mBtnDecideMultiGo.SetActive( false );
            mBtnCallGo.SetActive( false );
        }

        mBtnEventGo.SetActive( false );

        {
            // Visible buttons are collected in the fixed order event, call, multi, single and
            // placed left to right at y -205: one at x 175, two at -175 and 175, three at -256, 0
            // and 256. Any other count leaves positions unchanged.
            List< GameObject > btnAry = new List< GameObject >();
            if (mBtnEventGo.activeSelf) { btnAry.Add( mBtnEventGo ); }
            if (mBtnCallGo.activeSelf) { btnAry.Add( mBtnCallGo ); }
            if (mBtnDecideMultiGo.activeSelf) { btnAry.Add( mBtnDecideMultiGo ); }
            if (mBtnDecideSingleGo.activeSelf) { btnAry.Add( mBtnDecideSingleGo ); }
            switch (btnAry.Count) {
            case 1 :
            btnAry[0].transform.localPosition = new Vector3( 175.0f, -205.0f, 0.0f );
            break;

            case 2 :
            btnAry[0].transform.localPosition = new Vector3( -175.0f, -205.0f, 0.0f );
            btnAry[1].transform.localPosition = new Vector3( 175.0f, -205.0f, 0.0f );
            break;

            case 3 :
            btnAry[0].transform.localPosition = new Vector3( -256.0f, -205.0f, 0.0f );
            btnAry[1].transform.localPosition = new Vector3( 0.0f, -205.0f, 0.0f );
            btnAry[2].transform.localPosition = new Vector3( 256.0f, -205.0f, 0.0f );
            break;
            }
        }

        // Towers use a 512 icon, boss level background and tower level, and hide completion. Other
        // dungeons use a 256 icon, stage count and completion. The item list is moved only when
        // there is no meeting room.
        if (dungeon.dungeonType == GameData.DUNGEON_TYPE.TOWER) {
            m_icon.width = m_icon.height = 512;
            if (!dungeon.hasMeetingRoom) {
                m_trList.localPosition = new Vector3(-70.0f, -122.0f, 0.0f);
            }
            mStageCountBgGo.SetActive( false );
            mBoseLvBg.SetActive( true );
            m_stageNum.text = dungeon.towerLv.ToString();
            m_stageNum.effectStyle = UILabel.Effect.Outline;
            m_stageNum.effectColor = new Color32( 125, 15, 15, 255 );
            m_stageNum.fontSize = 47;
            m_stageNum.pivot = UIWidget.Pivot.Center;
            m_stageNum.transform.localPosition = new Vector3( 350.0f, 230.0f, 0.0f );
            mDungeonCompletion.Hide();
        } else {
            m_icon.width = m_icon.height = 256;
            if (!dungeon.hasMeetingRoom) {
                m_trList.localPosition = new Vector3(0.0f, -122.0f, 0.0f);
            }
            mStageCountBgGo.SetActive( true );
            mBoseLvBg.SetActive( false );
            m_stageNum.text = dungeon.stageNum;
            m_stageNum.effectStyle = UILabel.Effect.Outline;
            m_stageNum.effectColor = new Color32( 100, 50, 0, 255 );
            m_stageNum.fontSize = 35;
            m_stageNum.pivot = UIWidget.Pivot.Center;
            m_stageNum.transform.localPosition = new Vector3( 358.0f, 230.0f, 0.0f );
            mDungeonCompletion.Show( dungeon );
        }

        // Old item copies are destroyed and their loads stopped before the arrays are replaced.
        if( m_items != null )
        {
            for( int i = 0, max = m_items.Length; i < max; ++i )
            {
                Destroy( m_items[i].gameObject );
                m_items[i] = null;
            }
        }
        if( m_itemCallBacks != null )
        {
            for( int i = 0, max = m_itemCallBacks.Length; i < max; ++i )
            {
                m_itemCallBacks[i].stop = true;
                m_itemCallBacks[i] = null;
            }
        }
        int itemCountVal = dungeon.fileItems.Count;
        m_items = new UITexture[itemCountVal];
        m_itemCallBacks = new TextureAssetCallBack[itemCountVal];
        const int MAX_ITEMS = 5;
        // leftOffset = 37 * (5 - n) and oPos = 51 + leftOffset make the spacing always 74. For n =
        // 5, items sit at 51 to 347; n = 3 gives 125, 199, 273; n = 1 gives 199 with increment 0.
        float leftOffset = 37 * ( MAX_ITEMS - itemCountVal );
        float oPos = 51.0f + leftOffset;
        float increment = 0.0f;
        if (1 < itemCountVal) {
            increment = ( 347.0f - leftOffset - oPos ) / ( itemCountVal - 1 );
        }
        for( int i = 0; i < itemCountVal; ++i )
        {
            AddItem( i, dungeon.fileItems[i], itemCountVal, oPos, increment );
        }

        m_act = ACT.NO;
    }

    /// <summary>
    /// Places one copy under the list at x = oPos + increment * index, y 6, names it Item plus the
    /// index, sizes it to 70 and starts loading its texture.
    /// </summary>
    private void AddItem( int _num, string _name, int nofItem, float oPos, float increment ){
        if( m_prefab == null ) Dorbetor.Log.e( "Prefab is not assigned." );

        GameObject dyItem = (GameObject)Instantiate( m_prefab );
        dyItem.transform.parent = m_trList;
        dyItem.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

        // The std id is the name without "card_s_", so "card_s_1203" gives 1203. The rest must
        // parse as an int or int.Parse throws; a null name gives 0.
        if (_name != null) {
            EventListener.Get(dyItem).mStdId = int.Parse( _name.Replace( "card_s_", "" ) );
        } else {
            EventListener.Get(dyItem).mStdId = 0;
        }

        dyItem.transform.localPosition = new Vector3( oPos + increment * _num, 6.0f, 0.0f );
        dyItem.name = "Item" + _num.ToString();
        m_items[_num] = dyItem.transform.GetSafeComponent<UITexture>();
        m_items[_num].width = m_items[_num].height = 70;
        m_itemCallBacks[_num] = new TextureAssetCallBack( ref m_items[_num], _name );
    }

    /// <summary>
    /// Clears the pending choice as well as hiding, so a reopened panel starts without an action.
    /// </summary>
    public void EventSetActiveFalse() {
        Dorbetor.Log.d( name + ": Set Active false.");
        m_isDecide = false;
        m_act = ACT.NO;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When SetStpWindow returns true a window has taken over, and no action is recorded. Otherwise
    /// navigation is disabled and DECIDE is stored.
    /// </summary>
    public void SetBtnDecide() {
        UserStatus us = Singleton< UserStatus >.GetInstance();
        Quest.Dungeon dungeon = us.playerDungeons[Quest.GetDungeonLoc( m_worldId, m_areaId )][Quest.GetDungeonStdId( m_worldId, m_areaId, m_dungeonId )];
        if (EqSetSwitch.SetStpWindow( dungeon, CureStpCallBack, JumpBuyCpCallBack )) { return; }

        KeyboardGamepad.DisableTillNextView();
        m_isDecide = true;
        m_act = ACT.DECIDE;
    }

    /// <summary>
    /// Same flow as SetBtnDecide, recording FRIEND_CALL.
    /// </summary>
    public void SetBtnFriendCall() {
        UserStatus us = Singleton< UserStatus >.GetInstance();
        Quest.Dungeon dungeon = us.playerDungeons[Quest.GetDungeonLoc( m_worldId, m_areaId )][Quest.GetDungeonStdId( m_worldId, m_areaId, m_dungeonId )];
        if ( EqSetSwitch.SetStpWindow( dungeon, CureStpCallBack, JumpBuyCpCallBack ) ) { return; }

        KeyboardGamepad.DisableTillNextView();
        m_isDecide = true;
        m_act = ACT.FRIEND_CALL;
    }

    /// <summary>
    /// Same flow as SetBtnDecide, recording GHOST_CALL.
    /// </summary>
    public void SetBtnGhostCall() {
        UserStatus us = Singleton< UserStatus >.GetInstance();
        Quest.Dungeon dungeon = us.playerDungeons[Quest.GetDungeonLoc( m_worldId, m_areaId )][Quest.GetDungeonStdId( m_worldId, m_areaId, m_dungeonId )];
        if ( EqSetSwitch.SetStpWindow( dungeon, CureStpCallBack, JumpBuyCpCallBack ) ) { return; }

        KeyboardGamepad.DisableTillNextView();
        m_isDecide = true;
        m_act = ACT.GHOST_CALL;
    }

    /// <summary>
    /// Records MAP_EVENT directly, without the SetStpWindow check or disabling navigation.
    /// </summary>
    public void SetBtnEventCall() {
        m_isDecide = true;
        m_act = ACT.MAP_EVENT;
    }

    /// <summary>
    /// Ignored while a recovery request is pending, so one press cannot send the request twice.
    /// </summary>
    public void CureStpCallBack() {
        if (m_step == STEP.CURE_STP) { return; }
        MonoSingleton< RequestManager >.GetInstance().SendRecoverStpRequest( SuccessRecoverStpCallBack );
        m_step = STEP.CURE_STP;
    }

    /// <summary>
    /// Starts the purchase flow; its open and close handlers forward to the scene's MapBg return
    /// button.
    /// </summary>
    public void JumpBuyCpCallBack() {
        CpPurchase.StartPurchasingSomeCp( OpenBtnReturn, CloseBtnReturn );
    }

    private void OpenBtnReturn()
    {
        GameObject mapBgObj = GameObject.Find( "MapBg" );
        if (mapBgObj != null) {
            mapBgObj.GetComponent< MapBg >().OpenBtnReturn();
        }
    }

    private void CloseBtnReturn()
    {
        GameObject mapBgObj = GameObject.Find( "MapBg" );
        if (mapBgObj != null) {
            mapBgObj.GetComponent< MapBg >().CloseBtnReturn();
        }
    }

    /// <summary>
    /// Opens the completion window and sets the step back to INFO, so CureStpCallBack accepts a new
    /// request.
    /// </summary>
    public void SuccessRecoverStpCallBack() {
        MonoSingleton< CommonWindow >.GetInstance().Open("MapCureStpComplete");
        m_step = STEP.INFO;
    }
}
