/*
 * Shows a scrolling list of friends that the player can select, for example to invite them, and
 * reports which of them are selected. SetBegin fills an InfiniteScrollView with FrndListDataObj
 * rows and starts an eased slide-in and fade-in. FrndListViewObj draws each row, and clicks on
 * rows flow through OnClickID and ToggleListItem. UpdateFriendSelCounter keeps the counter label
 * and the Submit, or SelAll and Invite, buttons in step with m_FriendSelectCount. LateUpdate
 * advances every ease each frame, moves mMachineState from Activating to Activated or from
 * Deactivating to Deactivated, and turns the object off once the list is back at its hidden
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendGroupFriendSelect : MonoBhvEx
{
    /// <summary>
    /// Slides a list transform on its local Y axis between two heights read from a TweenPosition,
    /// which it then removes, using a CustomEase value that Step must advance every frame.
    /// </summary>
    public class UniversalListPos
    {
        private CustomEase.EaseVal mPosEv;

        private float mFromY;

        private float mToY;

        private Vector3 mPos;

        private Transform mFndListTran;

        public UniversalListPos(Transform root)
        {
            this.mFndListTran = root;
            // The TweenPosition only supplies the hidden (from) and shown (to) Y values; it is
            // disabled and destroyed so it cannot fight the eased movement.
            TweenPosition component = this.mFndListTran.GetComponent<TweenPosition>();
            this.mFromY = component.@from.y;
            this.mToY = component.to.y;
            component.enabled = false;
            Object.Destroy(component);
            // Starts the list at the hidden height so the first Show slides it in from there.
            this.mPos = this.mFndListTran.localPosition;
            this.mPos.y = this.mFromY;
            this.mFndListTran.localPosition = this.mPos;
            this.mPosEv = new CustomEase.EaseVal(this.mFromY);
        }

        public void Show()
        {
            this.mPosEv.To(this.mToY, 0.3f);
        }

        public void Hide()
        {
            this.mPosEv.To(this.mFromY, 0.3f);
        }

        /// <summary>
        /// Compares the cached mPos.y, which only Step updates, so this reads true only once an
        /// ease has landed exactly on mFromY.
        /// </summary>
        public bool isHidden
        {
            get
            {
                return this.mPos.y == this.mFromY;
            }
        }

        public bool isShown
        {
            get
            {
                return this.mPos.y == this.mToY;
            }
        }

        public float progress
        {
            get
            {
                return this.mPosEv.GetProgress();
            }
        }

        /// <summary>
        /// Returns true on frames where the ease value moved, after copying the new Y into the
        /// transform; the caller checks isHidden or isShown only on those frames.
        /// </summary>
        public bool Step()
        {
            if (this.mPosEv.Step())
            {
                this.mPos.y = this.mPosEv.Get();
                this.mFndListTran.localPosition = this.mPos;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Per-row data for the scroll view: the friend record, its selection flag, and whether the row
    /// is drawn in friend-scene style rather than the selection style.
    /// </summary>
    public class FrndListDataObj : IsvDataObj
    {
        public PlayerData.Friend mFriendData;

        public bool mSelected;

        public bool mFriendSceneMode = true;

        /// <summary>
        /// Negated login time, so an ascending sort on this value puts the largest time values
        /// first.
        /// </summary>
        public long sortTime
        {
            get
            {
                return -this.mFriendData.time;
            }
        }

        public override void Uninit()
        {
        }

        public override string ToString()
        {
            return "[" + this.mFriendData.id + "] name(" + this.mFriendData.name + ")";
        }
    }

    /// <summary>
    /// Reusable row view; the scroll view builds a few of these and calls SetData to bind them to
    /// whichever data rows are on screen.
    /// </summary>
    public class FrndListViewObj : IsvViewObj
    {
        /// <summary>
        /// Shared across all rows: the icon texture the prefab starts with, used as a placeholder
        /// while a friend's icon loads.
        /// </summary>
        private static Texture mBlankTex = null;

        private UITexture mIconTex;

        private TextureAssetCallBack mIconTaCb;

        private UILabel mPlyrNameLbl;

        private UILabel mPlyrLvLbl;

        private UILabel mScoreLbl;

        private UILabel mMsgLbl;

        private UILabel mLastLoginLbl;

        public EventListener mDetailBtnListener;

        private EventListener mFrameBtnListener;

        public UISprite frameSpr;

        public UISprite barSpr;

        public UISprite mesSpr;

        public UISprite infoSpr;

        public GameObject goSelected;

        private GameObject friendIcon;

        private Animation msgBaseAnm;

        private AnimationState mAnimState;

        /// <summary>
        /// Tints for the frame, name bar and info areas; the ENABLE set is applied to selected rows
        /// and the DISABLE set to unselected ones.
        /// </summary>
        private readonly Color FRAME_ENABLE_COLOR = new Color(0f, 132f / 255f, 248f / 255f, 1f);

        private readonly Color BAR_ENABLE_COLOR = new Color(0f, 108f / 255f, 204f / 255f, 1f);

        private readonly Color INFO_ENABLE_COLOR = new Color(161f / 255f, 210f / 255f, 252f / 255f, 1f);

        private readonly Color FRAME_DISABLE_COLOR = new Color(89f / 255f, 216f / 255f, 226f / 255f, 1f);

        private readonly Color BAR_DISABLE_COLOR = new Color(0f, 175f / 255f, 200f / 255f, 1f);

        private readonly Color INFO_DISABLE_COLOR = new Color(194f / 255f, 241f / 255f, 244f / 255f, 1f);

        public FrndListViewObj(Transform tran, float x, float y)
            : base(tran, x, y)
        {
            this.mIconTex = tran.BrutalFind("CardIconS").GetComponent<UITexture>();
            // Only the first view built captures the placeholder, before any friend icon has
            // replaced it.
            if (FrndListViewObj.mBlankTex == null)
            {
                FrndListViewObj.mBlankTex = this.mIconTex.mainTexture;
            }
            this.mPlyrNameLbl = this.mTran.BrutalFind("NameLvBase/LabelName").GetComponent<UILabel>();
            this.mPlyrLvLbl = this.mTran.BrutalFind("NameLvBase/LabelLv").GetComponent<UILabel>();
            this.mScoreLbl = this.mTran.BrutalFind("TotalBase/Num").GetComponent<UILabel>();
            this.mMsgLbl = this.mTran.BrutalFind("MessageBase/Label").GetComponent<UILabel>();
            this.mLastLoginLbl = this.mTran.BrutalFind("LastLoginBase/Label").GetComponent<UILabel>();
            Transform transform = tran.BrutalFind("DetailBtn");
            this.mDetailBtnListener = EventListener.Get(transform.gameObject);
            // Removes the SelBaseCardTarget from the detail button so that only the EventListener
            // reacts to taps on it.
            Object.Destroy(transform.GetComponent<SelBaseCardTarget>());
            this.mFrameBtnListener = EventListener.Get(tran.gameObject);
            this.frameSpr = this.mTran.GetSafeComponent<UISprite>( );
            this.barSpr = this.mTran.FindChild("NameLvBase").GetSafeComponent<UISprite>( );
            this.mesSpr = this.mTran.FindChild("MessageBase").GetSafeComponent<UISprite>( );
            this.infoSpr = this.mTran.FindChild("LastLoginBase").GetSafeComponent<UISprite>( );
            this.goSelected = this.mTran.FindChild("Selected").gameObject;
            this.friendIcon = this.mesSpr.transform.BrutalFind("FriendIndicator").gameObject;
            this.friendIcon.SetActive(false);
            // Sets the blink clip as the default but freezes it at time 0 with speed 0; SetData
            // starts it for FRIEND-status rows and stops it again for other rows.
            this.msgBaseAnm = this.mesSpr.animation;
            this.msgBaseAnm.playAutomatically = true;
            this.msgBaseAnm.clip = this.msgBaseAnm["MapGhostSelFriendBlink"].clip;
            this.mAnimState = this.msgBaseAnm[this.msgBaseAnm.clip.name];
            this.mAnimState.time = 0f;
            this.mAnimState.normalizedSpeed = 0f;
        }

        public override void Uninit()
        {
            if (FrndListViewObj.mBlankTex != null)
            {
                FrndListViewObj.mBlankTex = null;
            }
            this.mIconTex = null;
            this.mIconTaCb = null;
        }

        /// <summary>
        /// Binds a data row to this view. With selectedObjOnly true it skips the icon, labels and
        /// listener targets and only refreshes the selection tint and message styling.
        /// </summary>
        public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dObj;
            PlayerData.Friend mFriendData = frndListDataObj.mFriendData;
            if (!selectedObjOnly)
            {
                // Stops the pending icon load for whatever row this view showed before, so a late
                // load cannot put the old friend's icon on the reused view.
                if (this.mIconTaCb != null)
                {
                    this.mIconTaCb.stop = true;
                }
                this.mIconTex.mainTexture = FrndListViewObj.mBlankTex;
                this.mIconTaCb = new TextureAssetCallBack(ref this.mIconTex, mFriendData.iconS, string.Empty, null);
                EventListener.Get(this.mIconTex.gameObject).mStdId = mFriendData.iconStdId;
                this.mPlyrNameLbl.text = mFriendData.name;
                this.mScoreLbl.text = mFriendData.actorScore.ToString();
                this.mPlyrLvLbl.text = "Lv." + mFriendData.level;
                // The detail button carries the friend record and the frame carries the row data
                // object; DetailBtnClick and FriendListSelectOnClickID cast these back.
                this.mDetailBtnListener.mObj = mFriendData;
                this.mFrameBtnListener.mObj = frndListDataObj;
                string lastLoginText;
                // Threshold in seconds taken from a text resource and parsed with int.Parse, which
                // throws if the text is not an integer. Example: with 300, a login 200 s ago shows
                // the "now" text, and one 400 s ago shows the elapsed time in place of [time].
                int num = int.Parse(Singleton<TextResourceManager>.GetInstance().GetTextOrg("FriendGroupLastLoginNowSec"));
                if (Utility.GetElapSec(mFriendData.time) > num)
                {
                    string message;
                    Utility.GetElapTime(mFriendData.time, out message);
                    lastLoginText = Singleton<TextResourceManager>.GetInstance().GetText("FriendGroupLastLoginTime").Replace("[time]", message);
                }
                else
                {
                    lastLoginText = Singleton<TextResourceManager>.GetInstance().GetText("FriendGroupLastLoginNow");
                }
                this.mLastLoginLbl.text = lastLoginText;
            }
            // Selection is shown both by the tint set and by turning the Selected child on or off.
            if (frndListDataObj.mSelected)
            {
                this.frameSpr.color = this.FRAME_ENABLE_COLOR;
                this.barSpr.color = this.BAR_ENABLE_COLOR;
                this.mesSpr.color = this.INFO_ENABLE_COLOR;
                this.infoSpr.color = this.INFO_ENABLE_COLOR;
                this.goSelected.SetActive(true);
            }
            else
            {
                this.frameSpr.color = this.FRAME_DISABLE_COLOR;
                this.barSpr.color = this.BAR_DISABLE_COLOR;
                this.mesSpr.color = this.INFO_DISABLE_COLOR;
                this.infoSpr.color = this.INFO_DISABLE_COLOR;
                this.goSelected.SetActive(false);
            }
            // Friend-scene rows show the message in black with the blink stopped. Otherwise
            // FRIEND-status rows show it in red with the blink running from the current time, and
            // all other rows hide the friend icon and may show the gacha message instead.
            if (frndListDataObj.mFriendSceneMode)
            {
                this.friendIcon.SetActive(true);
                this.mMsgLbl.color = Color.black;
                this.mMsgLbl.text = mFriendData.message;
                // Resets the blink only if it is running, so repeated SetData calls on a still row
                // do not restart it.
                if (this.mAnimState.normalizedSpeed != 0f)
                {
                    this.mAnimState.time = 0f;
                    this.mAnimState.normalizedSpeed = 0f;
                }
            }
            else if (mFriendData.stat == PlayerData.FRIEND_STAT.FRIEND)
            {
                this.friendIcon.SetActive(true);
                this.mMsgLbl.color = Color.red;
                this.mMsgLbl.text = mFriendData.message;
                // Starts the blink only when it is stopped, so a row that is already blinking
                // keeps its phase across refreshes.
                if (this.mAnimState.normalizedSpeed == 0f)
                {
                    this.mAnimState.time = Time.time;
                    this.mAnimState.normalizedSpeed = 1f;
                }
            }
            else
            {
                this.friendIcon.SetActive(false);
                this.mMsgLbl.color = Color.black;
                if (PlayerData.DispGachaMessage)
                {
                    this.mMsgLbl.text = Singleton<UserStatus>.GetInstance().ghostPtMsg;
                }
                else
                {
                    this.mMsgLbl.text = mFriendData.message;
                }
                if (this.msgBaseAnm.isPlaying && this.mAnimState.normalizedSpeed != 0f)
                {
                    this.mAnimState.time = 0f;
                    this.mAnimState.normalizedSpeed = 0f;
                }
            }
        }

        /// <summary>
        /// Factory handed to InfiniteScrollView.Builder as mConstructorCb so the scroll view can
        /// create row views from the prefab.
        /// </summary>
        public static IsvViewObj Constructor(Transform tran, float x, float y)
        {
            return new FrndListViewObj(tran, x, y);
        }
    }

    private InfiniteScrollView mInfiniteSv;

    private UniversalListPos mListPos;

    private AdvSetOutBtn mSubmitBtn;

    private AdvSetOutBtn mSelAllBtn;

    private AdvSetOutBtn mInviteBtn;

    private MapGhostSel mMapGhostSel;

    public GameObject m_FriendListBase;

    public UILabel m_FriendNumLabel;

    private int m_FriendCount;

    private int m_FriendSelectCount;

    /// <summary>
    /// Selection limits. Max caps ToggleListItem and the counter's denominator, and min is the
    /// count at which the confirm button appears; callers can change both through the setters.
    /// </summary>
    private int m_FriendSelectMax = 100;

    private int m_FriendSelectMin = 99;

    private PlayerDetailBtnCb mCloseCb;

    private PlayerDetailBtnCb mCancelBtnCb;

    private PlayerDetailBtnCb mChatBtnCb;

    private PlayerDetailBtnCb mFriendRequestingBtnCb;

    private PlayerDetailBtnCb mLimitReachedBtnCb;

    private PlayerDetailBtnCb mUnfriendBtnCb;

    private PlayerDetailBtnCb mYesBtnsCb;

    private PlayerDetailBtnCb mNoBtnsCb;

    /// <summary>
    /// World id from the last SetBegin, which decides how rows are built and styled.
    /// </summary>
    private GameData.WORLD_ID mCachedWid;

    private UIPanel mListPanel;

    private UIWidget mSelNumWgt;

    /// <summary>
    /// Eased alpha shared by the list panel and the select-number widget; FadePanelStep applies it.
    /// </summary>
    private CustomEase.EaseVal mPnlAlphaEv;

    public GameObject[] infiniteSvGos
    {
        get
        {
            return this.mInfiniteSv.gos;
        }
    }

    public int FriendCount
    {
        get
        {
            return this.m_FriendCount;
        }
    }

    public int FriendSelectCount
    {
        get
        {
            return this.m_FriendSelectCount;
        }
    }

    public int FriendSelectMax
    {
        set
        {
            this.m_FriendSelectMax = value;
        }
    }

    public int FriendSelectMin
    {
        set
        {
            this.m_FriendSelectMin = value;
        }
    }

    /// <summary>
    /// Called by the scroll view for each row view it sets up, wiring the detail button to
    /// DetailBtnClick and the whole row to selection toggling.
    /// </summary>
    private void ExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
    {
        FrndListViewObj viewObj = (FrndListViewObj)vObj;
        viewObj.mDetailBtnListener.mOnClickObj = DetailBtnClick;
        EventListener.Get(root.gameObject).mOnClickObj=FriendListSelectOnClickID;
    }

    /// <summary>
    /// Starts with the panel transparent and the list at its hidden height, then turns the object
    /// off until SetBegin.
    /// </summary>
    protected override void OnInit()
    {
        this.mListPanel = this.m_FriendListBase.GetComponent<UIPanel>();
        this.mPnlAlphaEv = new CustomEase.EaseVal(0f);
        this.mListPanel.alpha = 0f;
        this.mListPos = new UniversalListPos(base.transform.BrutalFind("FriendListBase/GroupFriendListPos"));
        GameObject frameGo = this.m_FriendListBase.BrutalFind("GroupFriendListFrame");
        // The frame prefab's own BtnMessageOnClickID is removed so row clicks go only through the
        // EventListener wired in ExternalSetup.
        Object.Destroy(frameGo.GetComponent<BtnMessageOnClickID>());
        this.mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder
        {
            mScrollView = this.m_FriendListBase.GetComponent<UIScrollView>(),
            mItemMarginBotton = -5f,
            mPrefab = frameGo,
            mConstructorCb = FrndListViewObj.Constructor,
            mNofExtraVos = 5
        });
        // MapGhostSel is optional. When the scene has no MapPanel with it, actor preview calls are
        // skipped.
        GameObject mapPanel = GameObject.Find("MapPanel");
        if (mapPanel != null)
        {
            Transform transform = mapPanel.transform.Find("MapGhostSel");
            if (transform != null)
            {
                this.mMapGhostSel = transform.GetComponent<MapGhostSel>();
            }
        }
        // Chooses the button layout. If SubmitBtn is missing or inactive, the SelAll and Invite
        // pair is used; otherwise only SubmitBtn is, and later code branches on whether mSubmitBtn
        // is null.
        Transform submitBtnTran = base.transform.BrutalFind("SubmitBtn");
        if (submitBtnTran == null || !submitBtnTran.gameObject.activeSelf)
        {
            this.mSelAllBtn = new AdvSetOutBtn(base.transform.BrutalFind("SelAllBtn"));
            this.mInviteBtn = new AdvSetOutBtn(base.transform.BrutalFind("InviteBtn"));
        }
        else
        {
            this.mSubmitBtn = new AdvSetOutBtn(submitBtnTran);
        }
        this.mSelNumWgt = base.transform.BrutalFind("SelectNum").GetComponent<UIWidget>();
        base.gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        this.m_isDecide = false;
    }

    protected override void UnLateInit()
    {
    }

    /// <summary>
    /// Shows the panel. SecureInit runs before anything else so OnInit's fields exist. The
    /// callbacks are stored for the detail popup, and with a null friendList the object is only
    /// turned on, with no list, slide-in or fade.
    /// </summary>
    public void SetBegin(GameData.WORLD_ID worldId, List<PlayerData.Friend> friendList, PlayerDetailBtnCb closeCb = null, PlayerDetailBtnCb cancelBtnCb = null, PlayerDetailBtnCb chatBtnCb = null, PlayerDetailBtnCb friendRequestingBtnCb = null, PlayerDetailBtnCb limitReachedBtnCb = null, PlayerDetailBtnCb unfriendBtnCb = null, PlayerDetailBtnCb yesBtnsCb = null, PlayerDetailBtnCb noBtnsCb = null, string sortCondition = null)
    {
        this.SecureInit();
        base.gameObject.SetActive(true);
        this.mCloseCb = closeCb;
        this.mCancelBtnCb = cancelBtnCb;
        this.mChatBtnCb = chatBtnCb;
        this.mFriendRequestingBtnCb = friendRequestingBtnCb;
        this.mLimitReachedBtnCb = limitReachedBtnCb;
        this.mUnfriendBtnCb = unfriendBtnCb;
        this.mYesBtnsCb = yesBtnsCb;
        this.mNoBtnsCb = noBtnsCb;
        this.mCachedWid = worldId;
        if (friendList != null)
        {
            this.InitFriendList(this.mCachedWid, friendList, sortCondition);
            this.SetViewFriendList();
            // Marks the panel as activating; LateUpdate sets Activated once the list slide reaches
            // its shown height.
            base.mMachineState = MonoBhvEx.MachineState.Activating;
            this.mListPos.Show();
            this.FadePanelIn();
            this.m_isDecide = true;
        }
    }

    /// <summary>
    /// False until SetBegin has shown a list (m_isDecide), and while any active button is still
    /// animating.
    /// </summary>
    public bool ableToHide
    {
        get
        {
            if (!this.m_isDecide)
            {
                return false;
            }
            if (this.mSubmitBtn != null)
            {
                if (!this.mSubmitBtn.notMoving)
                {
                    return false;
                }
            }
            else if (!this.mSelAllBtn.notMoving || !this.mInviteBtn.notMoving)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Starts the slide-out and fade-out. LateUpdate turns the object off once the list reaches its
    /// hidden height.
    /// </summary>
    public void SetEnd()
    {
        base.mMachineState = MonoBhvEx.MachineState.Deactivating;
        this.mListPos.Hide();
        if (this.mSubmitBtn != null)
        {
            this.mSubmitBtn.Hide();
        }
        else
        {
            this.mSelAllBtn.Hide();
            this.mInviteBtn.Hide();
        }
        this.FadePanelOut();
        this.m_isDecide = false;
    }

    /// <summary>
    /// obj is the PlayerData.Friend that SetData stored on the detail button listener.
    /// </summary>
    private void DetailBtnClick(GameObject go, object obj)
    {
        MonoSingleton<RequestManager>.GetInstance().RequestFriendDetail(RequestFriendDetailCb, (PlayerData.Friend)obj);
    }

    /// <summary>
    /// If a map ghost preview exists, its actor is suspended before the shared status popup opens.
    /// The popup always gets every stored callback and NPC as its status.
    /// </summary>
    private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
    {
        if (this.mMapGhostSel != null)
        {
            this.mMapGhostSel.SuspendActor();
            MonoSingleton<CommonUserStatus>.GetInstance().SetData(playerDetail, this.mCloseCb, this.mCancelBtnCb, this.mChatBtnCb, this.mFriendRequestingBtnCb, this.mLimitReachedBtnCb, this.mUnfriendBtnCb, this.mYesBtnsCb, this.mNoBtnsCb, PlayerData.FRIEND_STAT.NPC, null);
        }
        else
        {
            MonoSingleton<CommonUserStatus>.GetInstance().SetData(playerDetail, this.mCloseCb, this.mCancelBtnCb, this.mChatBtnCb, this.mFriendRequestingBtnCb, this.mLimitReachedBtnCb, this.mUnfriendBtnCb, this.mYesBtnsCb, this.mNoBtnsCb, PlayerData.FRIEND_STAT.NPC, null);
        }
    }

    /// <summary>
    /// Runs every frame: steps the buttons of the active layout, the list slide, the scroll view
    /// and the fade.
    /// </summary>
    private void LateUpdate()
    {
        if (this.mSubmitBtn != null)
        {
            this.mSubmitBtn.Step();
        }
        else
        {
            this.mSelAllBtn.Step();
            this.mInviteBtn.Step();
        }
        // The state checks run only on frames where the slide moved, so a stop at exactly the
        // hidden or shown height is what finishes Deactivating or Activating.
        if (this.mListPos.Step())
        {
            if (this.mListPos.isHidden)
            {
                base.mMachineState = MonoBhvEx.MachineState.Deactivated;
                base.gameObject.SetActive(false);
            }
            else if (this.mListPos.isShown)
            {
                base.mMachineState = MonoBhvEx.MachineState.Activated;
            }
        }
        this.mInfiniteSv.Step();
        this.FadePanelStep();
    }

    /// <summary>
    /// Writes "[num]" as the selected count and "[max]" as the smaller of the friend count and
    /// m_FriendSelectMax, then shows the confirm button once enough are selected.
    /// </summary>
    private void UpdateFriendSelCounter()
    {
        int num = this.m_FriendCount;
        if (num > this.m_FriendSelectMax)
        {
            num = this.m_FriendSelectMax;
        }
        string text = Singleton<TextResourceManager>.GetInstance().GetText("FriendGroupSelNum");
        text = text.Replace("[num]", this.m_FriendSelectCount.ToString());
        text = text.Replace("[max]", num.ToString());
        this.m_FriendNumLabel.text = text;
        // Ready when the selection reaches the minimum or equals that cap. Example: min 99, max
        // 100, 5 friends gives a cap of 5, so selecting all 5 is enough; with no friends, 0 equals
        // 0 and it is ready at once.
        bool flag = this.m_FriendSelectMin <= this.m_FriendSelectCount || this.m_FriendSelectCount == num;
        if (this.mSubmitBtn != null)
        {
            if (flag)
            {
                this.mSubmitBtn.Show(0f, 0.4f);
            }
            else
            {
                this.mSubmitBtn.Hide( );
            }
        }
        else if (flag)
        {
            this.mInviteBtn.Show(0f, 0.4f);
            this.mSelAllBtn.Hide( );
        }
        else
        {
            this.mSelAllBtn.Show(0f, 0.4f);
            this.mInviteBtn.Hide( );
        }
    }

    /// <summary>
    /// Linear search of the initial invite ids; a null list means nobody is invited.
    /// </summary>
    private bool IsInvited(UserStatus us, int fid)
    {
        if (us.mInitMapInviteFrndIds != null)
        {
            for (int i = 0; i < us.mInitMapInviteFrndIds.Count; i++)
            {
                if (us.mInitMapInviteFrndIds[i] == fid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the rows. In the FRIEND world, rows start selected if their id is in the invite list,
    /// and the friends-of-invited list is appended after friendList. Other worlds start with
    /// nothing selected. Friend-scene style is used only in the NO world.
    /// </summary>
    private void InitFriendList(GameData.WORLD_ID worldId, List<PlayerData.Friend> friendList, string sortCondition)
    {
        UserStatus instance = Singleton<UserStatus>.GetInstance();
        int num = 0;
        bool flag = worldId == GameData.WORLD_ID.FRIEND;
        if (flag && instance.mInitMapInvtFrndFrnds != null)
        {
            num = instance.mInitMapInvtFrndFrnds.Count;
        }
        int count = friendList.Count;
        List<FrndListDataObj> list = new List<FrndListDataObj>();
        for (int i = 0; i < count; i++)
        {
            PlayerData.Friend friend = friendList[i];
            list.Add(new FrndListDataObj
            {
                mFriendData = friend,
                mFriendSceneMode = (worldId == GameData.WORLD_ID.NO),
                mSelected = (flag && this.IsInvited(instance, friend.id))
            });
        }
        // num is nonzero only in the FRIEND world, so appended rows exist only there. Example: 3
        // friends and 2 extras give indices 3 and 4, read from extras 0 and 1.
        if (0 < num)
        {
            for (int j = count; j < count + num; j++)
            {
                PlayerData.Friend invitedFriend = instance.mInitMapInvtFrndFrnds[j - count];
                list.Add(new FrndListDataObj
                {
                    mFriendData = invitedFriend,
                    mFriendSceneMode = (worldId == GameData.WORLD_ID.NO),
                    mSelected = this.IsInvited(instance, invitedFriend.id)
                });
            }
        }
        // Sorting happens after both groups are added, so appended rows may end up anywhere in the
        // list.
        if (sortCondition != null)
        {
            CollectionSort<FrndListDataObj>.Sort(list, sortCondition);
        }
        // Hands the rows to the scroll view with ExternalSetup as the per-view hook, then
        // activates it. In the Submit layout the button is hidden until the counter decides
        // otherwise.
        this.mInfiniteSv.SetDataObjs(list.ToArray(), 0, int.MaxValue, ExternalSetup);
        this.mInfiniteSv.Activate( );
        if (this.mSubmitBtn != null)
        {
            this.mSubmitBtn.Hide( );
        }
    }

    /// <summary>
    /// Recounts every row and every selected row from the data objects, then refreshes the counter
    /// and buttons.
    /// </summary>
    private void SetViewFriendList()
    {
        this.m_FriendCount = 0;
        this.m_FriendSelectCount = 0;
        IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
        for (int i = 0; i < dataObjs.Length; i++)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
            if (frndListDataObj.mSelected)
            {
                this.m_FriendSelectCount++;
            }
            this.m_FriendCount++;
        }
        this.UpdateFriendSelCounter();
    }

    /// <summary>
    /// Like SetViewFriendList, but counts only rows whose friend status is FRIEND, both for the
    /// total and for the selected count.
    /// </summary>
    private void CountViewFriendList()
    {
        this.m_FriendCount = 0;
        this.m_FriendSelectCount = 0;
        Debug.Log("need to fill in the counts");
        IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
        for (int i = 0; i < dataObjs.Length; i++)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
            if (frndListDataObj.mFriendData.stat == PlayerData.FRIEND_STAT.FRIEND)
            {
                this.m_FriendCount++;
                if (frndListDataObj.mSelected)
                {
                    this.m_FriendSelectCount++;
                }
            }
        }
        this.UpdateFriendSelCounter();
    }

    /// <summary>
    /// Recomputes counts and the counter only; it does not redraw the row views.
    /// </summary>
    public void RefreshList()
    {
        Debug.Log("TODO: RefreshList!!!!!!");
        this.SetViewFriendList();
    }

    /// <summary>
    /// Ids of the selected rows, in the scroll view's current row order.
    /// </summary>
    public List<int> GetSelectFriendList()
    {
        List<int> list = new List<int>();
        Debug.Log("geta all ids");
        IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
        for (int i = 0; i < dataObjs.Length; i++)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
            if (frndListDataObj.mSelected)
            {
                list.Add(frndListDataObj.mFriendData.id);
            }
        }
        return list;
    }

    public List<PlayerData.Friend> GetSelectFriendDataList()
    {
        List<PlayerData.Friend> list = new List<PlayerData.Friend>();
        IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
        for (int i = 0; i < dataObjs.Length; i++)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
            if (frndListDataObj.mSelected)
            {
                list.Add(frndListDataObj.mFriendData);
            }
        }
        return list;
    }

    /// <summary>
    /// obj is the FrndListDataObj that SetData stored on the row frame listener. The counter
    /// refreshes after every click, even if the selection did not change.
    /// </summary>
    private void FriendListSelectOnClickID(GameObject go, object obj)
    {
        this.OnClickID((FrndListDataObj)obj);
        this.UpdateFriendSelCounter();
    }

    /// <summary>
    /// Single-select mode applies when the max is 1 or less and there is more than one row. Any
    /// selected row is cleared first; if that row was the one clicked, the click only deselects it
    /// and hides the preview.
    /// </summary>
    private void OnClickID(FrndListDataObj myobj)
    {
        // Example: max 1, rows A (selected) and B. Clicking B clears A and then selects B.
        // Clicking A clears A and returns, leaving nothing selected.
        bool flag = this.m_FriendSelectMax <= 1 && 1 < this.m_FriendCount;
        if (flag)
        {
            IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
            for (int i = 0; i < dataObjs.Length; i++)
            {
                FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
                if (frndListDataObj.mSelected)
                {
                    this.ToggleListItem(frndListDataObj);
                    if (frndListDataObj.mFriendData.id == myobj.mFriendData.id)
                    {
                        this.mInfiniteSv.UpdateVObj(true);
                        this.HideActorModel( );
                        return;
                    }
                }
            }
        }
        // Otherwise the clicked row is toggled and all views redraw. The map preview then shows
        // the clicked friend when it is selected, or in single-select mode; otherwise it is
        // hidden.
        this.ToggleListItem(myobj);
        this.mInfiniteSv.UpdateVObj(true);
        if (this.mMapGhostSel != null)
        {
            if (flag)
            {
                this.mMapGhostSel.SetActor(myobj.mFriendData.id);
            }
            else if (myobj.mSelected)
            {
                this.mMapGhostSel.SetActor(myobj.mFriendData.id);
            }
            else
            {
                this.HideActorModel( );
            }
        }
    }

    private void HideActorModel()
    {
        if (this.mMapGhostSel != null)
        {
            this.mMapGhostSel.HideActor();
        }
    }

    /// <summary>
    /// Selecting is refused once the count is at m_FriendSelectMax, leaving the row unchanged;
    /// deselecting always lowers the count. The count must already agree with the flags, which
    /// SetViewFriendList sets up.
    /// </summary>
    private void ToggleListItem(FrndListDataObj myobj)
    {
        if (!myobj.mSelected)
        {
            if (this.m_FriendSelectCount < this.m_FriendSelectMax)
            {
                myobj.mSelected = true;
                this.m_FriendSelectCount++;
            }
        }
        else
        {
            myobj.mSelected = false;
            this.m_FriendSelectCount--;
        }
    }

    /// <summary>
    /// Marks every row selected, so the count becomes the number of rows, then redraws the views
    /// and refreshes the counter and buttons.
    /// </summary>
    public void SelectAll()
    {
        this.m_FriendSelectCount = 0;
        Debug.Log("SelectAll");
        IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
        for (int i = 0; i < dataObjs.Length; i++)
        {
            FrndListDataObj frndListDataObj = (FrndListDataObj)dataObjs[i];
            frndListDataObj.mSelected = true;
            this.m_FriendSelectCount++;
        }
        this.mInfiniteSv.UpdateVObj(true);
        this.UpdateFriendSelCounter();
    }

    public void FadePanelOut()
    {
        this.mPnlAlphaEv.To(0f, 0.3f, null);
    }

    public void FadePanelIn()
    {
        this.mPnlAlphaEv.To(1f, 0.3f, null);
    }

    /// <summary>
    /// Only on frames where the ease moved, the same alpha goes to the list panel and the
    /// select-number widget so they fade together.
    /// </summary>
    private void FadePanelStep()
    {
        if (this.mPnlAlphaEv.Step())
        {
            UIWidget selNumWgt = this.mSelNumWgt;
            float num;
            this.mListPanel.alpha = (num = this.mPnlAlphaEv.Get());
            selNumWgt.alpha = num;
        }
    }

    /// <summary>
    /// False if the list panel has not been found yet; otherwise true only when alpha is exactly 0,
    /// which the fade-out reaches at its end.
    /// </summary>
    public bool isPanelHidden
    {
        get
        {
            return !(this.mListPanel == null) && this.mListPanel.alpha == 0f;
        }
    }
}
