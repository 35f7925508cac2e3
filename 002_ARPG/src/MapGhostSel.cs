/*
 * Shows a ghost-picking panel for one world, area and dungeon. Show stores those three ids, fills
 * the embedded FriendGroupFriendSelect with UserStatus.playerGhosts, starts the begin tween and
 * fairy ease, and opens or resumes a keyboard/gamepad view. Each frame, Update animates the fairy,
 * writes the balloon text once, attaches a pending 3D model and advances the refresh state
 * machine. The refresh button requests a new ghost list; the machine then fades the panel out,
 * waits for the request, rebuilds the list and fades it back in. SetActor, HideActor, SuspendActor
 * and UpdateActor share mActorId, mIsShowActor and mIsSetActor to create, park and restore the
 * preview model under ActorBase/Target/Root.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGhostSel : MonoBhvEx
{
    private FriendGroupFriendSelect m_friendSel;

	private	Transform		m_charaIcon;
	private CustomEase.EaseVal	mCharaIconEv;
	private Vector3			mCharaIconScale;
	private UIWidget		mCharaIconWidget;
	private GameObject		m_goCharaTalk;
	private bool			m_isInitChara;

	// アニメーション用TweenPosition
    private TweenPosition m_beginAnim;
    private TweenPosition m_endAnim;

    /// <summary>
    /// Taken from m_charaIcon, so its transform is the same one m_charaIcon names, and scale writes
    /// through either affect one object.
    /// </summary>
    private MenuFairy fairy;
    private MenuFactoryDetail.FactoryUpgradedAnim mFactoryUpgradedAnim;

    // 検索必須条件
    private int mWorldId;
    private int mAreaId;
    private int mDungeonId;

    /// <summary>
    /// None when idle. Any other value means a refresh is running, which blocks new refreshes and
    /// makes selectFriendLen report 0.
    /// </summary>
    private RefreshListStep mRefreshGhostListStep;
    /// <summary>
    /// Set by SuspendActor when it zeroes a visible fairy, so that CommonUserStatusCloseCb restores
    /// the fairy's scale.
    /// </summary>
    private bool fairyNeedRestore;

    private Transform mActorBaseRoot;
    private MenuModelView mModelView;
    /// <summary>
    /// mIsShowActor means a model should be on display, mIsSetActor that it has been attached under
    /// mActorBaseRoot, and mActorId is the ghost id to recreate, or -1 for none.
    /// </summary>
    private bool mIsShowActor;
    private bool mIsSetActor;
    private int mActorId = -1;
    //---

    public List<PlayerData.Friend> selectFriendDataList
    {
        get
        {
            // Unlike selectFriendLen, this reads the selector even while a refresh is running.
            return m_friendSel.GetSelectFriendDataList();
        }
    }

    public int selectFriendLen{
    	get{
            // While a refresh is rebuilding the list, 0 is reported; otherwise this is the count
            // of selected ghosts.
            if (mRefreshGhostListStep!=RefreshListStep.None){ return 0; }
            return m_friendSel.GetSelectFriendDataList().Count;
    	}
    }

    protected override void OnInit()
    {
        this.gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        m_friendSel = ArpgExtensions.GetSafeComponent<FriendGroupFriendSelect>(ArpgExtensions.BrutalFind(base.transform, "GroupFriendSelect", true));
        m_friendSel.Init();
        m_charaIcon	= ArpgExtensions.BrutalFind( transform, "MenuFairy", true);

        mCharaIconWidget	= m_charaIcon.GetComponent<UIWidget>();
        mCharaIconWidget.alpha = 0;
        mCharaIconEv	= new CustomEase.EaseVal(0,null);
        mCharaIconScale	= m_charaIcon.localScale;
        mCharaIconScale.y = mCharaIconEv.Get();
        mCharaIconScale.x = 0.3f+mCharaIconScale.y*0.7f;
        m_charaIcon.localScale	= mCharaIconScale;
        ArpgExtensions.BrutalFind(m_charaIcon, "MenuFairyAnim", true).transform.localScale = new UnityEngine.Vector3(-1f, 1f, 1f);
        // The refresh button calls RefreshGhostList through EventListener's click hook.
        EventListener.Get((ArpgExtensions.BrutalFind(transform, "GroupFriendSelect/BtnRefresh", true)).gameObject).mOnClick = RefreshGhostList;
        m_goCharaTalk = ArpgExtensions.BrutalFind(m_charaIcon, "MenuCharaBalloon", true).gameObject;
        m_goCharaTalk.transform.localScale = new UnityEngine.Vector3(-1f, 1f, 1f);
        m_goCharaTalk.SetActive(false);
		fairy	= m_charaIcon.GetComponent<MenuFairy>();
        fairy.SetBegin(false);
		fairy.PlayApperVoice();
        fairy.ToBeginPos();
        
		// Preview models are parented to ActorBase/Target/Root, and MenuModelView on ActorBase
		// sets their scale.
		Transform actorBase	= ArpgExtensions.BrutalFind(transform, "ActorBase", true);
		mActorBaseRoot	= ArpgExtensions.BrutalFind(actorBase, "Target/Root", true).transform;
		mModelView	= actorBase.GetComponent<MenuModelView>();
    }

    protected override void UnLateInit()
    {
    }

    public void Show(int wid, int aid, int did)
    {   
        base.SecureInit();
        // The ids are kept for SetData and for the ghost request that RefreshGhostList sends.
        mWorldId = wid;
        mAreaId  = aid;
        mDungeonId = did;
       
        if (m_friendSel) {
            SetData();
            SetBeginAnim();
        }
        gameObject.SetActive(true);
        var viewKey = KeyboardGamepad.ViewIds.MAP_GHOST_SEL_START;
        // The view is built once, from the refresh button, the three header buttons and then each
        // scroll item plus its DetailBtn; later calls only restart it.
        if (!KeyboardGamepad.ViewExist(viewKey))
        {
            var canvas = GameObject.Find("MapBg").transform;
            var head = canvas.BrutalFind("Head", true);
            KeyboardGamepad.StartAView(viewKey
                , new Collider[]{
                     ArpgExtensions.BrutalFind(transform, "GroupFriendSelect/BtnRefresh", true).collider
                     , head.BrutalFind("HomeBtn", true).collider
                     , head.BrutalFind("HomeInfo/Boost/BtnBoost", true).collider
                     , head.BrutalFind("ReturnPanel/BtnReturn", true).collider
                }, true);
            foreach (var go in m_friendSel.infiniteSvGos)
            {
                var trans = go.transform;
                KeyboardGamepad.AddCollider(viewKey, trans.collider, false);
                KeyboardGamepad.AddCollider(viewKey, ArpgExtensions.BrutalFind(trans, "DetailBtn", true).collider, false);
            }
        }
        else
            KeyboardGamepad.RestartExistView(viewKey);
        // Show starts with no model wanted, so UpdateActor does nothing until SetActor is called.
        mIsSetActor = false;
        mIsShowActor = false;
    }

    private void Update()
    {
        if (m_friendSel == null)
            return;
        if ( mCharaIconEv.Step() ) {
			mCharaIconScale.y	=mCharaIconEv.Get();
			mCharaIconScale.x	=0.3f+mCharaIconScale.y*0.7f;
			m_charaIcon.localScale=mCharaIconScale;
			mCharaIconWidget.alpha=mCharaIconEv.GetDirectionalProgress();
		}
        else
            CheckChara();

        // UpdateActor(false) attaches a created model on a later frame, and the refresh machine
        // advances at most one step per frame.
        UpdateActor(false);
        RefreshGhostListStep();
    }

    private void InitChara()
    {
        m_isInitChara = true;
    }

    private void CheckChara()
    {
        if (m_isInitChara)
        {
            m_goCharaTalk.SetActive(true);
			UILabel label	= m_goCharaTalk.transform.FindChild("Label").GetComponent<UILabel>();
			// The ghost balloon always uses the same text key, whatever the list size.
			string str	= Singleton<TextResourceManager>.GetInstance().GetText( "FriendTamaMesGhostNorm" );
            label.text	= str;

            m_isInitChara = false;
        }
	}

	//---

    public void SetDecide()
    {
        // Input stays off until the next view opens, and the preview model is removed before the
        // decision is recorded.
        KeyboardGamepad.DisableTillNextView();
        HideActor();

        m_isDecide = true;
    }

    //---

    private void SetData()
    {
        InitChara();

        m_friendSel.FriendSelectMax = 1;
        m_friendSel.FriendSelectMin = 99;

        // The list's world comes from the stored world id; unlike the friend panel, no sort key is
        // passed.
        m_friendSel.SetBegin((GameData.WORLD_ID)mWorldId, Singleton<UserStatus>.GetInstance().playerGhosts, CommonUserStatusCloseCb
            , CancelBtnCb, ChatBtnCb, FriendRequestingBtnCb, LimitReachedBtnCb, UnfriendBtnCb, YesBtnsCb, NoBtnsCb, null);
    }

    private void CancelBtnCb(PlayerData.Detail playerDetail)
    {
            m_friendSel.RefreshList();
    }

    /// <summary>
    /// Opens a chat room whose only listed participant is the tapped player, with an empty message,
    /// then closes the CommonUserStatus popup.
    /// </summary>
    private void ChatBtnCb(PlayerData.Detail playerDetail)
    {
            FriendGroupChatMain chatMain = new FriendGroupChatMain();
                UserStatus inst =
                Singleton<UserStatus>.GetInstance();
                List<PlayerData.Friend>  feRaw = inst.playerFriends;
                List<int> participants = new List<int>();
                participants.Add(playerDetail.id);
                string mes = string.Empty;
                MonoSingleton<RequestManager>.GetInstance().CreateChatRoom(null, null, mes, participants, true);
                MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    return;
    }

    private void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
    {
            m_friendSel.RefreshList();
    return;
    }

    private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
    {
            MonoSingleton<CommonWindow>.GetInstance().Open("FriendReqErrOver", null, null); //上限に達してたら！
    return;
    }

    private void UnfriendBtnCb(PlayerData.Detail playerDetail)
    {
            m_friendSel.RefreshList();
    return;
    }

    private void YesBtnsCb(PlayerData.Detail playerDetail)
    {
            m_friendSel.RefreshList();
    return;
    }

    private void NoBtnsCb(PlayerData.Detail playerDetail)
    {
            m_friendSel.RefreshList();
    return;
    }

    /// <summary>
    /// Runs when the status popup closes. It shows the list again, restores the fairy only if
    /// SuspendActor hid it, and asks UpdateActor to recreate a model that SuspendActor destroyed.
    /// </summary>
    private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
    {   
        m_friendSel.gameObject.SetActive(true);
        if (fairyNeedRestore){
            fairy.transform.localScale = UnityEngine.Vector3.one;
            fairyNeedRestore = false;
        }
        UpdateActor(true);
    return;
    }

    private void SetBeginAnim()
    {
        m_friendSel.gameObject.SetActive(true);
        // The old end tween is destroyed before the begin tween is set up.
        SafeDestroy(ref m_endAnim);
        SetTweenPosition(gameObject, ref m_beginAnim, Vector3.zero, Vector3.zero, 0.5f, UITweener.Method.EaseIn);
        // アニメ
        // キャラクターアニメ
        mCharaIconEv.To        ( 1f, 0.5f, CustomEase.EaseFunc.BackOut );
        mCharaIconEv.pause    = 0.3f;
    }

    public void SetEnd()
    {
        KeyboardGamepad.DisableTillNextView();
        SetEndAnim();
        // The model is removed and the fairy shrinks to 0 over 0.3 seconds while the panel's end
        // tween runs.
        HideActor();
        mCharaIconEv.To(0f, 0.3f, CustomEase.EaseFunc.QuadIn);
        m_goCharaTalk.SetActive(false);
    }

    private void SetEndAnim()
    {
        m_friendSel.SetEnd();
        SetTweenPosition(gameObject, ref m_endAnim, Vector3.zero, Vector3.zero, 0.55f, UITweener.Method.EaseIn);
        // The handler is bound by its name string, so EventSetActiveFalse must keep that name; it
        // hides the object when the 0.55-second end tween finishes.
        m_endAnim.onFinished.Add(new EventDelegate(this, "EventSetActiveFalse"));
    }

    public void EventSetActiveFalse()
    {
        m_isDecide = false;
        SafeDestroy(ref m_beginAnim);
        SafeDestroy(ref m_endAnim);
        gameObject.SetActive(false);
        return;
    }

    private void RefreshGhostList(GameObject go)
    {
        // A click during a running refresh does nothing.
        if (mRefreshGhostListStep != RefreshListStep.None) { return; }
        // Colliders stay disabled until the FadeIn step turns them back on.
        KeyboardGamepad.EnablingColliders(false, float.MaxValue);
        MonoSingleton<RequestManager>.GetInstance().RequestPlayerGhosts
            (mWorldId, mAreaId, mDungeonId, true);
        mRefreshGhostListStep = RefreshListStep.FadeOut;
    }

    private void RefreshGhostListStep()
    {
        // Advances one state per frame. FadeOut starts the panel fade and removes the model.
        // RemoveList waits until the panel reports hidden. Wait4Data waits while RequestManager is
        // still requesting, then rebuilds the list from playerGhosts. FadeIn fades the panel back
        // and restores input. Even a quick reply therefore takes at least four Update calls from
        // click to None.
        switch (mRefreshGhostListStep)
        {
        case RefreshListStep.FadeOut:
            m_friendSel.FadePanelOut();
            mRefreshGhostListStep = RefreshListStep.RemoveList;
            HideActor();
            break;
        case RefreshListStep.RemoveList:
            if (m_friendSel.isPanelHidden)
                mRefreshGhostListStep = RefreshListStep.Wait4Data;
            break;
        case RefreshListStep.Wait4Data:
            if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                return;
            m_friendSel.SetBegin((GameData.WORLD_ID)mWorldId, Singleton<UserStatus>.GetInstance().playerGhosts, CommonUserStatusCloseCb
                , CancelBtnCb, ChatBtnCb, FriendRequestingBtnCb, LimitReachedBtnCb, UnfriendBtnCb, YesBtnsCb, NoBtnsCb, null);
            m_friendSel.RefreshList();
            mRefreshGhostListStep = RefreshListStep.FadeIn;
            break;
        case RefreshListStep.FadeIn:
            m_friendSel.FadePanelIn();
            KeyboardGamepad.EnablingColliders(true, float.MaxValue);
            mRefreshGhostListStep = RefreshListStep.None;
            break;
        }
    }

    private enum RefreshListStep
    {
        None,
        FadeOut,
        RemoveList,
        Wait4Data,
        PopulateList,
        FadeIn,
    }
    
    /// <summary>
    /// Removes any current model, then asks CommonActor to build the ghost with this id, passing
    /// whether that ghost has NPC status. The id and flags are stored even when no ghost matches,
    /// and UpdateActor attaches the model once CommonActor exposes it.
    /// </summary>
    public void SetActor(int _id)
    {
        if (mActorBaseRoot == null)
            return;
        HideActor();
        var status = Singleton<UserStatus>.GetInstance();
        for (var i = 0; i < status.playerGhosts.Count; ++i)
        {
            if (status.playerGhosts[i].id == _id)
            {
                MonoSingleton<CommonActor>.GetInstance().Create(_id,
                    status.playerGhosts[i].stat == PlayerData.FRIEND_STAT.NPC
                );
                break;
            }
        }
        mActorId = _id;
        mIsShowActor = true;
        mIsSetActor = false;
    }

    /// <summary>
    /// Shrinks the view to MinScale and destroys the first child of the model root, restoring the
    /// fairy's scale only if a model was there. It then aborts CommonActor and clears all actor
    /// state.
    /// </summary>
    public void HideActor()
    {
        if (mActorBaseRoot == null)
            return;

        mModelView.SetScale(mModelView.MinScale);
        if (0 < mActorBaseRoot.childCount)
        {
            UnityEngine.Object.Destroy(mActorBaseRoot.GetChild(0).gameObject);
            m_charaIcon.localScale = Vector3.one;
        }
        MonoSingleton<CommonActor>.GetInstance().abort();
        mActorId = -1;
        mIsShowActor = false;
        mIsSetActor = false;
    }
     
    /// <summary>
    /// Hides the list and zeroes the fairy only if its x scale is positive. It destroys the model
    /// but keeps mIsShowActor and mActorId, so CommonUserStatusCloseCb can bring the model back.
    /// </summary>
    public void SuspendActor()
    {
        if (m_friendSel != null)
            m_friendSel.gameObject.SetActive(false);
        if (fairy != null) {
            if (0 < fairy.transform.localScale.x) {
                fairy.transform.localScale = Vector3.zero;
                fairyNeedRestore = true;
            } else {
                fairyNeedRestore = false;
            }
        }
        if (mActorBaseRoot == null)
            return;

        if (0 < mActorBaseRoot.childCount)
        {
            UnityEngine.Object.Destroy(mActorBaseRoot.GetChild(0).gameObject);
            mIsShowActor = true;
            mIsSetActor = false;

            m_charaIcon.localScale = Vector3.one;

        }
    }

    /// <summary>
    /// With showAfterDetail false, a wanted but unattached model is parented under the root at zero
    /// position, unit scale and identity rotation, moved to the GUI layer and set standing. With
    /// true, SetActor recreates the model only when the root is empty and mActorId is not -1.
    /// </summary>
    public void UpdateActor(bool showAfterDetail = false)
    {
        if (mActorBaseRoot == null)
            return;

        if (mIsShowActor == true) {
            // While a model is wanted, the fairy icon is held at zero scale every frame.
            m_charaIcon.localScale = Vector3.zero;
            if (mIsSetActor == false && !showAfterDetail)
            {
                Dorbetor.Log.i("Update actor[UserStatus]");
                var actor = MonoSingleton<CommonActor>.GetInstance();
                if (actor.actor != null)
                {
                    actor.SetLightProbe(0);
                    actor.SetLayerGui();
                    mActorBaseRoot.gameObject.SetActive(true);

                    var actorTransform =  actor.actor.transform;
                    actorTransform.parent = mActorBaseRoot;
                    actorTransform.localPosition = Vector3.zero;
                    actorTransform.localScale = Vector3.one;
                    actorTransform.rotation = Quaternion.identity;
                    actorTransform.gameObject.SetActive(true);

                    actor.SetAnimStand();
                    mIsSetActor = true;
                }
            }
            else if (showAfterDetail)
            {
                if (mActorBaseRoot.childCount == 0 && mActorId >= 0)
                    SetActor(mActorId);
            }
        }
    }
}
