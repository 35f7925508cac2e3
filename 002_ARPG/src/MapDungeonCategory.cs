/*
 * Builds the dungeon category list for one world and tracks which entry the player picks. On
 * activation, MapDungeonCategory destroys the previous rows and, for one special world id, stacks
 * join frames through MapDungeonFrameList.AddItem. It then clones a MapDungeonCatItem row per area
 * below them, using the shared running offset mAccumulateH. Every row's collider is registered
 * with the KeyboardGamepad view, and the panel alpha is eased in or out by Update. Clicks store
 * the chosen area in mSelArea, and SetSelected stores a dungeon id, both for callers to poll.
 * LateInit must run before OnActivate, since it creates the lists and finds the children
 * OnActivate uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapDungeonCatItem : MonoBehaviour
{
    /// <summary>
    /// Cover object and its label shown when the area has a limit; the label text comes from
    /// Quest.Area.HasLimit.
    /// </summary>
    GameObject mCoverGo;
    UILabel mLimitLbl;
    GameObject mIsNewGo;
    GameObject mIsClearGo;
    GameObject mTutCursorGo;
    GameObject mBadgeGo;
    UITexture mFrameTex;

    public Quest.Area mArea;
    
    /// <summary>
    /// Looks up the row's child objects by name and hides every overlay; must run before Set, which
    /// dereferences all these fields. OnActivate calls it once on each fresh clone.
    /// </summary>
    public void Init()
    {
        mFrameTex = transform.GetComponent<UITexture>();
        Transform tran = transform.BrutalFind("LimitCover");
        mCoverGo = tran.gameObject;
        mLimitLbl = tran.BrutalFind("Info").GetComponent<UILabel>();
        mIsNewGo = transform.BrutalFind("IconNew").gameObject;
        mIsClearGo = transform.BrutalFind("IconClear").gameObject;
        mTutCursorGo = transform.BrutalFind("MapTutorialCursor").gameObject;
        mBadgeGo = transform.BrutalFind("MenuBadgeNormal").gameObject;
        mCoverGo.SetActive(false);
        mIsNewGo.SetActive(false);
        mIsClearGo.SetActive(false);
        mTutCursorGo.SetActive(false);
        mBadgeGo.SetActive(false);
    }

    public void Set(float offsetY, int idx, Quest.Area area, Transform parent, VoidObjDelegate clickCb, int userLv, CardData weapon, int sub_type)
    {
        name = "catItem" + idx;
        transform.parent = parent;
        transform.localScale = Vector3.one;
        // Rows step down 160 units per index from offsetY, e.g. offsetY -239 and idx 2 give y =
        // -239 - 320 = -559.
        transform.localPosition = new Vector3(0, offsetY + -160 * idx, 0);

        //一覧で利用するとSetTask時点で存在しなくなるインスタンス変数をクリックイベントに渡さないようにする。
        //areaは生涯不変っぽいのでこれを渡しておく。mareaに代入しているのは，ItemClicked()の実装の都合。
        mArea = area;
        // tex
        if(area.fileBanner != null)
        {
            mFrameTex.enabled = true;
            // Hands the banner name and mFrameTex by reference to TextureAssetCallBack; the
            // created object is not kept here.
            TextureAssetCallBack textureAssetCallBack = new TextureAssetCallBack(ref mFrameTex, area.fileBannerName, string.Empty, null, false);            
        }
        
        mIsNewGo.SetActive(area.isNew);
        //isClear表示
        mIsClearGo.SetActive((area.isNew == true) ? false : area.isClear);

        string que = string.Empty;
        // HasLimit writes the limit text into que; a limited row gets the cover and no click
        // listener, so it cannot be selected.
        if (area.HasLimit(ref que, weapon, sub_type) == true)
        {
            mCoverGo.SetActive(true);
            mLimitLbl.text = que;
        }
        else
        {
            mCoverGo.SetActive(false);
            EventListener li = EventListener.Get(gameObject);
            li.mOnClickObj = clickCb;
            // The listener hands the area itself as the object, so ItemClicked receives a
            // Quest.Area rather than the row.
            li.mObj = area;
        }

        // The prefab was deactivated, so clones start hidden and are shown only after all state is
        // set.
        gameObject.SetActive(true);
    }
}

public class MapDungeonCategory : MonoBhvEx
{
    /// <summary>
    /// Chooses which playerAreas entry is listed; set through worldId before activation.
    /// </summary>
    int mWorldId;
    Quest.Area mSelArea;
    /// <summary>
    /// -1 means no dungeon is selected.
    /// </summary>
    int mSelDungeonId = -1;

    GameObject mPrefab;
    GameObject mListIsEmptyGo;
    Transform mListTran;
    UIScrollView mScrollView;
    UIPanel mPanel;

    CustomEase.EaseVal mAlphaEv;

    // NGUIのtable使ってるとスライドが元の位置に戻るので書き直し@1149
    PanelDrager mPanelDrager;

    /// <summary>
    /// Every row created, join frames and area rows alike, so the next activation can destroy them
    /// and unregister their colliders.
    /// </summary>
    List<GameObject> mCatFrames;

    int stdIdToFocus = -1;
    
    #region パブリック

    public int worldId {
        set { mWorldId = value; }
    }

    public Quest.Area selArea
    {
        get
        {
            return mSelArea;
        }

        set
        {
            mSelArea = value;
        }
    }

    public int selDungeonId
    {
        get
        {
            return mSelDungeonId;
        }
    }

    /// <summary>
    /// Filled by reference in SetSelected.
    /// </summary>
    int mJoinMultiWorldId;

    // Dungeon取得
    public void ResetSelData()
    {
        mSelArea = null;
    }

    #endregion

    #region 始動シーケンス
    GameObject m_prefab;
    GameObject m_prefabMulti;
    Transform m_trListRoot;
    bool m_enableArrow;

    /// <summary>
    /// Join frames whose elapsed-time text LateUpdate refreshes each frame.
    /// </summary>
    List<MapDungeonFrameList.Frame> mDgnFrames;
    /// <summary>
    /// Button colors collected by MapDungeonFrameList.AddItem; LateUpdate re-enables them once and
    /// then empties the list.
    /// </summary>
    List<UIButtonColor> mBtnColors = new List<UIButtonColor>();
    bool mEnableBtnColors;
    /// <summary>
    /// Running vertical offset: AddItem moves it down by reference, then the area rows start from
    /// it.
    /// </summary>
    float mAccumulateH;

    public GameObject prefab
    {
        set { m_prefab = value; }
    }

    public GameObject prefabMulti
    {
        set { m_prefabMulti = value; }
    }

    public bool enableArrow
    {
        set { m_enableArrow = value; }
    }

    protected override void OnInit()
    {
        // Kept hidden until the end of OnActivate.
        this.gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        mCatFrames = new List<GameObject>();
        mDgnFrames = new List<MapDungeonFrameList.Frame>();
        m_trListRoot = this.transform.BrutalFind("MapDungeonFrameList/List");

        mListTran = this.transform.BrutalFind("MapDungeonFrameList/List");
        mScrollView = mListTran.GetComponent<UIScrollView>();
        mPrefab = mListTran.BrutalFind("MapDungeonCatItem").gameObject;
        mPrefab.SetActive(false);
        // The template row is moved out of the list to its parent, so it is not listed itself; Set
        // parents each clone back into the list.
        mPrefab.transform.parent = mListTran.parent;
        mListIsEmptyGo = this.transform.BrutalFind("MapDungeonFrameList/ListIsEmpty").gameObject;
        mListIsEmptyGo.SetActive(false);

        // NGUIのtable使ってるとスライドが元の位置に戻るので書き直し@1149
        mPanelDrager = new PanelDrager(mScrollView, yieldFrame: 10);

        // fade用
        mPanel = transform.GetComponent<UIPanel>();
        mPanel.alpha = 0f;
        // Both start at 0 so that the first activation fades in.
        mAlphaEv = new CustomEase.EaseVal(0f);
    }

    protected override void UnLateInit()
    {
    }

    protected override void OnActivate(bool immediate=false)
    {
        // Clears the last selection so polling callers see none until a new click or SetSelected.
        mSelArea = null;
        mSelDungeonId = -1;

        UserStatus US = Singleton<UserStatus>.GetInstance();

        int qw = mWorldId;
        bool isKimetsu = false;

        // For this world id the lookup uses a fixed id and also appends the areas stored under a
        // second fixed key.
        if (mWorldId == CharacterQuestSelect.KIMETSU_CATEGORY_WORID_DUMMY)
        {   
            // 鬼滅の場合はdummyPlayerAreas
            isKimetsu = true;
            qw = CharacterQuestSelect.KIMETSU_FIXED_DUMMY_ID;
        }

        List<Quest.Area> lstArea = new List<Quest.Area>();
        bool hasAreas = true;
        if (US.playerAreas.ContainsKey(qw))
        {
            lstArea.AddRange(new List<Quest.Area>(US.playerAreas[qw].Values));
            if (isKimetsu && US.playerAreas.ContainsKey(CharacterQuestSelect.KIMETSU_FIXED_ANNIHILATION_CATEGORY_WORLD_DUMMY))
            {
                lstArea.AddRange(new List<Quest.Area>(US.playerAreas[CharacterQuestSelect.KIMETSU_FIXED_ANNIHILATION_CATEGORY_WORLD_DUMMY].Values));
            }
        }
        // A missing key or empty entry leaves the list empty, and the empty-list object is shown
        // instead of rows.
        if (lstArea.Count == 0)
        {
            hasAreas = false;
        }

        // Old rows are unregistered from the view before they are destroyed, because each
        // activation rebuilds them all.
        for (int i=0, max=mCatFrames.Count; i<max; ++i)
        {
            GameObject go = mCatFrames[i];
            KeyboardGamepad.RemoveCollider(KeyboardGamepad.ViewIds.MAP_CATEGORY_SEL_START, go.collider);
            Destroy(go);
        }
        mCatFrames.Clear();

        // 始動時に変数初期化。カテゴリ開始もこのOnA...のため。
        mDgnFrames.Clear();
        mAccumulateH = 0;
        if (mWorldId == CharacterQuestSelect.KIMETSU_CATEGORY_WORID_DUMMY)
        {
            long nowTime = US.playerBasic.now();
            CardData weapon = null;
            US.GetCurrentWeaponAndType(out weapon);
            // Sorting by "sortJoin" first sets the order in which AddItem stacks the frames.
            CollectionSort<Quest.DungeonJoin>.Sort(US.playerDungeonJoins, "sortJoin");
            foreach (var dungeonJoin in US.playerDungeonJoins)
            {
                var frame = AddItem(dungeonJoin, nowTime, weapon, weapon.subType, false, true);
            }
            if (0 < mDgnFrames.Count)
            {
                Transform trLast = null;
                for (int i = 0, max = mDgnFrames.Count; i < max; ++i)
                {
                    // Each join frame is raised by 200 and recorded in mCatFrames so it is
                    // destroyed and registered like a row.
                    trLast = mDgnFrames[i].go.transform;
                    Vector3 pos = trLast.localPosition;
                    pos.y += 200;
                    trLast.localPosition = pos;

                    mCatFrames.Add(trLast.gameObject);
                }

                UIWidget widget = trLast.GetComponent<UISprite>();
                // Finds the bottom edge of the last frame. Vertically centered pivots use half the
                // height, other pivots the full height. E.g. y -100, height 120, Center pivot
                // gives orgH 60, so mAccumulateH = -100 - 60 - 64 - 15 = -239.
                float orgH = widget.height;
                if (widget.pivot == UIWidget.Pivot.Left ||
                    widget.pivot == UIWidget.Pivot.Center ||
                    widget.pivot == UIWidget.Pivot.Right)
                {
                    orgH /= 2f;
                }
                mAccumulateH = trLast.localPosition.y - orgH - 64 - 15; // 64 == padding.y * 32 @ 1555
            }
        }

        if (hasAreas)
        {
            mListIsEmptyGo.SetActive(false);
            int level = US.playerState.level;
            CardData weapon = null;
            US.GetCurrentWeaponAndType(out weapon);
            // Index order after this sort decides each row's vertical place.
            CollectionSort<Quest.Area>.Sort(lstArea, "sortY");
            for (int i=0, max=lstArea.Count; i<max; ++i)
            {
                Quest.Area area = lstArea[i];
                GameObject go = (GameObject)Instantiate(mPrefab);
                mCatFrames.Add(go);
                MapDungeonCatItem cat = go.GetComponent<MapDungeonCatItem>();
                cat.Init();
                cat.Set(mAccumulateH, i, area, mListTran.transform, ItemClicked, level, weapon, weapon.subType);
            }
        }
        else
        {
            mListIsEmptyGo.SetActive(true);
        }



        // Immediate activation sets the alpha and state at once; otherwise the ease runs to 1 with
        // duration 0.3 and Update completes the transition.
        if (immediate == true)
        {
            mAlphaEv.Init(1f);
            mPanel.alpha = 1f;
            mMachineState = MachineState.Activated;
        }
        else
        {
            mMachineState = MachineState.Activating;
            mAlphaEv.To(1f, 0.3f);
        }

        // NGUIのtable使ってるとスライドが元の位置に戻るので書き直し@1149
        if (0 < mCatFrames.Count)
        {
            // The first and last rows give the scroll view its bounds; restorePos false means the
            // scroll position is not restored.
            Vector2 refPos = mPanelDrager.Update(mScrollView,
                mCatFrames[0].GetComponent<UIWidget>(),
                mCatFrames[mCatFrames.Count - 1].GetComponent<UIWidget>(),
                restorePos: false);
        }

        gameObject.SetActive(true);

        KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.MAP_CATEGORY_SEL_START;
        // The first activation builds the view from the fixed map buttons, and later ones restart
        // it. In both cases the rows' colliders are added afterwards, since the rows are new
        // objects each time.
        if (!KeyboardGamepad.ViewExist(viewId))
        {
            Transform mapBg = GameObject.Find(CharacterQuestSelect.CHARAQUEST_MAP_BG_NAME).transform;
            Transform head = mapBg.BrutalFind("Head");
            Transform side = mapBg.BrutalFind("Side");
            Transform left = mapBg.BrutalFind("Left");
            KeyboardGamepad.StartAView(viewId, new Collider[] {
                side.BrutalFind("BtnJoin").collider,
                side.BrutalFind("BtnSingle").collider,
                side.BrutalFind("BtnMulti").collider,
                side.BrutalFind("BtnSp").collider,
                left.BrutalFind("Btn2Friend").collider,
                left.BrutalFind("BtnRefresh").collider,
                head.BrutalFind("HomeBtn").collider,
                head.BrutalFind("HomeInfo/Boost/BtnBoost").collider,
                head.BrutalFind("ReturnPanel/BtnReturn").collider
            });
        }
        else
        {
            KeyboardGamepad.RestartExistView(viewId);
        }
        for (int i = 0, max = mCatFrames.Count; i < max; ++i)
        {
            KeyboardGamepad.AddCollider(viewId, mCatFrames[i].collider);
        }

        ArpgExtensions.ResetPositionHack(mScrollView);
    }

    protected override void OnDeactivate(bool immediate=false)
    {
        // Keyboard input stays off until the next view. Immediate deactivation hides at once;
        // otherwise the fade out ends in Update.
        KeyboardGamepad.DisableTillNextView();
        if (immediate == true)
        {
            mAlphaEv.Init(0f);
            mPanel.alpha = 0f;
            gameObject.SetActive(false);
            mMachineState = MachineState.Deactivated;
        }
        else
        {
            mAlphaEv.To(0f, 0.3f);
            mMachineState = MachineState.Deactivating;
        }
    }
    #endregion

    #region 更新シーケンス

    void Update()
    {
        // The alpha is copied only when Step returns true. The state changes only when the value
        // is exactly 1 or 0, so the ease must land on those ends.
        if (mAlphaEv.Step())
        {
            float value = mAlphaEv.Get();
            mPanel.alpha = value;

            if (mMachineState == MachineState.Activating && value == 1f)
            {
                mMachineState = MachineState.Activated;
            }
            else if (mMachineState == MachineState.Deactivating && value == 0f)
            {
                gameObject.SetActive(false);
                mMachineState = MachineState.Deactivated;
            }
        }
    }
    #endregion

    #region ボタンイベント
    /// <summary>
    /// Stores the clicked area for callers reading selArea and stops keyboard input until the next
    /// view.
    /// </summary>
    public void ItemClicked(GameObject go, System.Object obj)
    {
        KeyboardGamepad.DisableTillNextView();
        Quest.Area area = (Quest.Area)obj;
        this.mSelArea = area;
    }

    public void SetWorldSingle()
    {
    }
    public void SetWorldMulti()
    {
    }
    public void SetWorldSp()
    {
    }
    public void SetWorldJoin()
    {
    }
    #endregion

    #region レイト再描画

    void LateUpdate()
    {
        // Only frames with a time string get their elapsed time redrawn.
        for (int i = 0; i < mDgnFrames.Count; ++i)
        {
            if (mDgnFrames[i].strTime != null)
            {
                MapDungeonFrameList.SetElapTime(mDgnFrames[i]);
            }
        }

        // Colors collected during AddItem are enabled here, after the frame's other updates, and
        // the list is cleared so each is enabled once.
        if (mEnableBtnColors)
        {
            for (int i = 0, end = mBtnColors.Count; i < end; ++i)
            {
                mBtnColors[i].enabled = true;
            }
            mBtnColors.Clear();
            mEnableBtnColors = false;
        }
    }
    #endregion

    /// <summary>
    /// Passes the join's fields plus this object's shared state; mAccumulateH and mEnableBtnColors
    /// go by reference, so each call advances the stack.
    /// </summary>
    Transform AddItem(Quest.DungeonJoin dungeonJoin, long nowTime, CardData weapon, int sub_type, bool oldDesign, bool stpCheck = false)
    {
        return MapDungeonFrameList.AddItem(
            gameObject, m_prefab, m_prefabMulti,
            m_trListRoot,
            m_enableArrow, mBtnColors, ref mEnableBtnColors, mDgnFrames,   // btnColorEnable系は消さないこと。
            ref mAccumulateH, dungeonJoin.dungeon,
            nowTime, weapon, sub_type,
            oldDesign,
            dungeonJoin.bonus, dungeonJoin.actorName, dungeonJoin.createTime, dungeonJoin.state, stpCheck);
    }

    /// <summary>
    /// Asks MapDungeonSel for the dungeon id, passing 0 for the area and dungeon when dungeon is
    /// null. A result of 0 means no selection and maps to -1; any other result is stored and
    /// keyboard input is stopped.
    /// </summary>
    public void SetSelected(int _worldId, Quest.Dungeon dungeon)
    {
        int wtype;
        if (dungeon == null)
        {
            wtype = MapDungeonSel.GetSelectedDungeonId(mWorldId, _worldId, 0, 0, ref mJoinMultiWorldId);
        }
        else
        {
            wtype = MapDungeonSel.GetSelectedDungeonId(mWorldId, _worldId, dungeon.areaId, dungeon.id, ref mJoinMultiWorldId);
        }

        if (wtype == 0)
        {
            mSelDungeonId = -1;
            return;
        }

        KeyboardGamepad.DisableTillNextView();
        mSelDungeonId = wtype;
    }
    #region ゲッター

    public int joinMultiWorldId
    {
        get { return mJoinMultiWorldId; }
    }
    #endregion
}
