/*
 * Shows a friend-picking panel on the map screen. Show fills the embedded FriendGroupFriendSelect
 * with the player's friends, starts a begin tween and a grow-in ease for the fairy icon, and opens
 * or resumes a keyboard/gamepad view. Update drives the fairy's scale and alpha from that ease;
 * once the ease stops stepping, Update writes the balloon text, once per opening. SetEnd starts
 * the end tween and shrinks the fairy. When that tween finishes, EventSetActiveFalse clears both
 * tweens and hides the object, which lets SetEnd run again on the next opening. Callers read the
 * chosen friends through selectFriendList or selectFriendDataList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapFriendSel : MonoBhvEx
{
    private FriendGroupFriendSelect m_friendSel;

	private	Transform		m_charaIcon;
	private CustomEase.EaseVal	mCharaIconEv;
	private Vector3			mCharaIconScale;
	private UIWidget		mCharaIconWidget;
	private TextureAssetCallBack	m_charaIconCb;
	private GameObject		m_goCharaTalk;
	/// <summary>
	/// Set by InitChara in each SetData and cleared by CheckChara, so the balloon text is written
	/// once per Show.
	/// </summary>
	private bool			m_isInitChara;

    private TweenPosition m_beginAnim;
    private TweenPosition m_endAnim;

    public List<int> selectFriendList
    {
        get
        {
            // Before LateInit has found m_friendSel, both list properties return a new empty list
            // rather than null.
            if (m_friendSel == null)
                return new List<int>();
            return m_friendSel.GetSelectFriendList();
        }
    }

    public List<PlayerData.Friend> selectFriendDataList
    {
        get
        {
            if (m_friendSel == null)
                return new List<PlayerData.Friend>();
            return m_friendSel.GetSelectFriendDataList();
        }
    }

    public bool endAvailable
    {
        get
        {
            // SetEnd and SelAll use the selector without a null check, so callers can test this
            // first.
            return m_friendSel != null;
        }
    }

    protected override void OnInit()
    {
        // The panel starts hidden; Show activates it.
        this.gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        m_friendSel = ArpgExtensions.BrutalFind(transform, "GroupFriendSelect", true).GetSafeComponent<FriendGroupFriendSelect>();
        m_friendSel.Init();
        m_charaIcon	= ArpgExtensions.BrutalFind( transform, "MenuFairy", true);
        mCharaIconWidget	= m_charaIcon.GetComponent<UIWidget>();
        // The icon starts invisible and flattened: the ease starts at 0, so scale y is 0 and x is
        // 0.3 + 0*0.7 = 0.3; when the ease reaches 1, x becomes 1.0.
        mCharaIconWidget.alpha = 0;
        mCharaIconEv	= new CustomEase.EaseVal(0,null);
        mCharaIconScale	= m_charaIcon.localScale;
        mCharaIconScale.y	= mCharaIconEv.Get();
        mCharaIconScale.x	= 0.3f+mCharaIconScale.y*0.7f;
        m_charaIcon.localScale	= mCharaIconScale;
        // An x scale of -1 mirrors the fairy animation, and below it the speech balloon,
        // horizontally.
        ArpgExtensions.BrutalFind(m_charaIcon, "MenuFairyAnim", true).transform.localScale = new Vector3(-1, 1, 1);
        m_goCharaTalk = ArpgExtensions.BrutalFind(m_charaIcon, "MenuCharaBalloon", true).gameObject;
        m_goCharaTalk.transform.localScale = new Vector3(-1, 1, 1);
        m_goCharaTalk.SetActive(false);

		MenuFairy fairy	= m_charaIcon.GetComponent<MenuFairy>();
        fairy.SetBegin(false);
		fairy.PlayApperVoice();
        fairy.ToBeginPos();
    }

    protected override void UnLateInit()
    {
		m_charaIconCb	= null;
    }

    public void Show()
    {
        base.SecureInit();
        gameObject.SetActive(true);
        // SetData hands the friend list to the selector before SetBeginAnim activates and animates
        // it.
        SetData();
        SetBeginAnim();
        var viewKey = KeyboardGamepad.ViewIds.MAP_FRIEND_SEL_START;
        // The gamepad view is built only on the first Show, from the three panel buttons, the
        // three header buttons on the MapBg canvas, and the collider of each item the selector's
        // infinite scroll view holds at that moment; later calls only restart it.
        if (!KeyboardGamepad.ViewExist(viewKey))
        {
            var canvas = GameObject.Find("MapBg").transform;
            var head = canvas.BrutalFind("Head", true);
            var parent = transform.BrutalFind("GroupFriendSelect", true);
            KeyboardGamepad.StartAView(viewKey
                , new Collider[]{
                    parent.BrutalFind("InviteBtn", true).collider
                    , parent.BrutalFind("SelAllBtn", true).collider
                    , parent.BrutalFind("SubmitBtn", true).collider
                    , head.BrutalFind("HomeBtn", true).collider
                    , head.BrutalFind("HomeInfo/Boost/BtnBoost", true).collider
                    , head.BrutalFind("ReturnPanel/BtnReturn", true).collider
                }, true);
            foreach (var go in m_friendSel.infiniteSvGos)
                KeyboardGamepad.AddCollider(viewKey, go.collider, false);
        }
        else
            KeyboardGamepad.RestartExistView(viewKey);
    }

    private void Update()
    {
        if (m_friendSel == null)
            return;
        // While Step reports true the ease value drives the icon; for example 0.5 gives scale
        // (0.65, 0.5) and an alpha from GetDirectionalProgress. Once Step reports false, the
        // balloon check runs instead.
        if ( mCharaIconEv.Step() ) {
			mCharaIconScale.y	=mCharaIconEv.Get();
			mCharaIconScale.x	=0.3f+mCharaIconScale.y*0.7f;
			m_charaIcon.localScale=mCharaIconScale;
			mCharaIconWidget.alpha=mCharaIconEv.GetDirectionalProgress();
		}
        else
            CheckChara();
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
			string str;
            // With zero friends the empty-list message is shown; with one or more, the normal call
            // message.
            if ( 0 < m_friendSel.FriendCount )
				str	= Singleton<TextResourceManager>.GetInstance().GetText( "FriendTamaMesCallNorm" );
            else
				str	= Singleton<TextResourceManager>.GetInstance().GetText( "FriendTamaMesCallEmpty" );
            label.text	= str;

            m_isInitChara = false;
        }
	}

	//---

    public void SetDecide()
    {
        m_isDecide = true;
    }

    public void SelAll()
    {
        m_friendSel.SelectAll();
    }

    public void SetEnd()
    {
        // Input is disabled on every call, but the guard below starts the end tween and fairy
        // shrink only once, until EventSetActiveFalse or SetBeginAnim clears m_endAnim.
        KeyboardGamepad.DisableTillNextView();
        if (m_endAnim != null)
            return;
        SetEndAnim();
		mCharaIconEv.To		( 0f, 0.3f, CustomEase.EaseFunc.QuadIn );
		m_goCharaTalk.SetActive(false);
        // EventDelegate finds the handler by its name string, so EventSetActiveFalse must keep
        // that name. The handler is added after SetEndAnim because m_endAnim exists only from
        // then.
        m_endAnim.onFinished.Add(new EventDelegate(this, "EventSetActiveFalse"));
    }

    //---

    private void SetData()
    {
        InitChara();

        // Between 1 and 100 friends can be selected; the list comes from UserStatus.playerFriends
        // and is passed with the "sortTime" key.
        m_friendSel.FriendSelectMax = 100;
        m_friendSel.FriendSelectMin = 1;
        var friendList = Singleton<UserStatus>.GetInstance().playerFriends;
        m_friendSel.SetBegin(GameData.WORLD_ID.FRIEND, friendList, CommonUserStatusCloseCb
            , CancelBtnCb, ChatBtnCb, FriendRequestingBtnCb, LimitReachedBtnCb, UnfriendBtnCb, YesBtnsCb, NoBtnsCb, "sortTime");
        return;
    }

    /// <summary>
    /// Callbacks that change a friend's status refresh the list; the chat, limit-reached and
    /// status-close callbacks do nothing here.
    /// </summary>
    private void CancelBtnCb(PlayerData.Detail playerDetail)
    {
        m_friendSel.RefreshList();
    }

    private void ChatBtnCb(PlayerData.Detail playerDetail)
    {
        
        return;
    }

    private void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
    {
        m_friendSel.RefreshList();
        return;
    }

    private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
    {
        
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

    private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
    {
        
        return;
    }

    private void SetBeginAnim()
    {
        m_friendSel.gameObject.SetActive(true);
        SetTweenPosition(gameObject, ref m_beginAnim, Vector3.zero, Vector3.zero, 0.5f, UITweener.Method.EaseIn);
        // Destroying the end tween clears the guard in SetEnd, so a reopened panel can close
        // again.
        SafeDestroy(ref m_endAnim);
        // アニメ
		mCharaIconEv.To		( 1f, 0.5f, CustomEase.EaseFunc.BackOut );
		mCharaIconEv.pause	= 0.3f;
        return;
    }

    private void SetEndAnim()
    {
        m_friendSel.SetEnd();
        SetTweenPosition(gameObject, ref m_endAnim, Vector3.zero, Vector3.zero, 0.55f, UITweener.Method.EaseIn);
        return;
    }

    public void EventSetActiveFalse()
    {
        m_isDecide = false;
        SafeDestroy(ref m_beginAnim);
        SafeDestroy(ref m_endAnim);
        m_beginAnim = null;
        m_endAnim = null;
        gameObject.SetActive(false);
        return;
    }

    /// <summary>
    /// Returns true while either tween component is still enabled. NGUI tweeners disable themselves
    /// when they finish, so this turns false once both animations are done or destroyed.
    /// </summary>
    public bool isActive(){
            bool result = false;
            if (m_beginAnim != null && m_beginAnim.enabled){
                result = true;    
            }
            if (m_endAnim != null && m_endAnim.enabled){
                result = true;
            }
        return result;
    }
}
