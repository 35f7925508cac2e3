/*
 * Builds a scrollable shop list from trade data, with one instantiated cursor per trade, and
 * slides it horizontally in and out. SetData must run while the list is not visible. It destroys
 * the previous cursors, creates new ones, registers each collider with the keyboard/gamepad shop
 * view, and records whether costs differ and when to restrict scrolling. OnActivate and
 * OnDeactivate only start the horizontal ease. Update advances that ease each frame and switches
 * the machine state when it lands on the show or hide position.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuShopList : MonoBhvEx
{
    public GameObject	m_prefab;
    public Transform	m_trRoot;

    List< MenuShopCursor>	m_cursorList;
    int			m_selectedId = -1;
    bool		m_isEachCost;
    UIScrollView		mScrollView;
    public int selectedId {
        get {
            return m_selectedId;
        }
        set {
            // Only a non-negative id disables keyboard/gamepad input until the next view, so
            // clearing with -1 leaves input as it is.
            if (0 <= value) KeyboardGamepad.DisableTillNextView();
            m_selectedId = value;
        }
    }
    public bool isEachCost {
        get {
            return m_isEachCost;
        }
    }

    /// <summary>
    /// Update compares the eased x exactly against these two values to detect that a slide has
    /// finished.
    /// </summary>
    readonly float mShowX = 174f;
    readonly float mHideX = 974f;
    MenuShopList.STEP m_step;
    MenuShopList.STEP m_stepHis;
    CustomEase.EaseVal mPosEv;
    bool mReset2Top = true;
    bool mRestrictImmediately;
    bool mRestrictWzinBounds;
    /// <summary>
    /// Saved by OnDeactivate and restored by OnActivate, so reopening keeps the scroll position
    /// unless a reset to top was requested.
    /// </summary>
    float mPanelYCache;
    float mPanelOffsetYCache;

    //**********************************************************

    protected override void OnInit()
    {
        gameObject.SetActive( false);
    }

    protected override void LateInit()
    {
        m_prefab.SetActive( false);
        mScrollView = gameObject.GetComponent< UIScrollView>();
        // Taken once here so the first activation without a reset has a valid position to restore.
        mPanelYCache = mScrollView.transform.localPosition.y;
        mPanelOffsetYCache = this.GetComponent< UIPanel>().clipOffset.y;

        mPosEv = new CustomEase.EaseVal( mHideX);
        posX = mHideX;
    }

    //**********************************************************

    public void SetData( int _shopType, List< GameData.Trade> _list, bool _isAdd=true, bool reset2Top=false)
    {
        SecureInit();

        // A visible list is left untouched, so new data takes effect only after it has hidden.
        if( isVisible) return;

        var viewId = KeyboardGamepad.ViewIds.SHOP_LIST_START;// 何を開始するのかわからないので shop_list で統一
        if( !KeyboardGamepad.ViewExist( viewId)) {
            KeyboardGamepad.StartAView( viewId, new Collider[]{
                GameObject.Find( "MenuPanel").BrutalFind( "MenuBg/BtnReturnFrame/ReturnBtn", true).collider
            }, true);
        } else {
            KeyboardGamepad.RestartExistView( viewId);
        }
        KeyboardGamepad.EnablingColliders( viewId, false, float.MaxValue);

        int oldNum = 0;
        if( m_cursorList != null)
        {
            oldNum = m_cursorList.Count;
            // i++ and i-- cancel each other while N counts down, so index 0 is removed each pass;
            // with oldNum 3, element 0 is destroyed three times.
            for( int i = 0, N = oldNum; i < N; i++, N--, i--) {
                GameObject cursorObj = m_cursorList[ i].gameObject;
                KeyboardGamepad.RemoveCollider( viewId, cursorObj.collider);
                Destroy( cursorObj);
                m_cursorList.RemoveAt( i);
            }
        }

        // The selection is cleared before the empty check, so an empty list still leaves
        // selectedId at -1 and keeps the previous step.
        m_selectedId = -1;

        int num = _list.Count;

        if( num == 0)
            return;

        m_isEachCost = false;
        // isEachCost becomes true as soon as any payStdId differs from the first; a single trade
        // leaves it false.
        for(int i = 1; i < num; ++i) {
            if( _list[ 0].payStdId != _list[ i].payStdId) {
                m_isEachCost = true;
                break;
            }
        }

        m_cursorList = new List< MenuShopCursor>();
        for(int id = 0; id < num; ++id) {
            AddCursor( id, num, _shopType, _list[ id]);
        }

        if( _isAdd)
            m_step = MenuShopList.STEP.ADD;
        else
            m_step = MenuShopList.STEP.SELECT;

        mReset2Top = reset2Top;

        // Restricting at activation is only done when the count is unchanged: 5 to 5 restricts at
        // once, while 3 to 5 defers to the end of the slide-in.
        mRestrictImmediately = m_cursorList.Count == oldNum;
    }

    protected override void OnActivate( bool immediate=false)
    {
        mMachineState = MachineState.Activating;

        gameObject.SetActive( true);

        // パネルの開始位置をリセット
        mScrollView.ResetPositionHack( 1);

        // 常に上から表示されるようリセット
        if( !mReset2Top) {
            var pos = transform.localPosition;
            pos.y = mPanelYCache;
            transform.localPosition = pos;
            mScrollView.panel.clipOffset = new Vector2( 0, mPanelOffsetYCache);
        } else {
            // The flag is cleared so only this one activation jumps to the top; later ones restore
            // the cached position.
            mScrollView.panel.clipOffset = new Vector2( 0, 15);
            mReset2Top = false;
        }

        // パネルの使用全体が画面に収まってないと表示がぎこちないので
        // 制限がかからないように先に移動
        if( mRestrictImmediately) {
            mScrollView.RestrictWithinBounds( true, false, true);

        } else {
            mRestrictWzinBounds = true;
        }

        // 横位置
        mPosEv.To( mShowX, 0.4f);
    }

    protected override void OnDeactivate( bool immediate=false)
    {
        mPanelYCache = mScrollView.transform.localPosition.y;
        mPanelOffsetYCache = mScrollView.panel.clipOffset.y;

        mMachineState = MachineState.Deactivating;
        
        mPosEv.To( mHideX, 0.3f);
    }

    //**********************************************************

    float posX {
        set {
            var lp = transform.localPosition;
            lp.x = value;
            transform.localPosition = lp;
        }
    }

    void Update()
    {
        // 横表示位置
        if( mPosEv.Step()) {
            float x = mPosEv.Get();
            posX = x;
            // Exact equality relies on the ease finishing precisely on its target value.
            if( x == mShowX) {
                mMachineState = MachineState.Activated;

                var viewId = KeyboardGamepad.ViewIds.SHOP_LIST_START;
                // The view is restarted only once the list is fully on screen.
                KeyboardGamepad.RestartExistView( viewId);

                if( mRestrictWzinBounds) {
                    mRestrictWzinBounds = false;
                    // Deferred restriction runs here so the list is already at its final position.
                    mScrollView.RestrictWithinBounds( false, false, true);
                }

            } else if( x == mHideX) {
                mMachineState = MachineState.Deactivated;

                // The object is deactivated only after the slide-out reaches the hide position.
                gameObject.SetActive( false);
            }
        }

        // isStepChange is true only on the first frame after m_step changes, so the ADD sound
        // plays once per SetData.
        bool isStepChange = !(m_step == m_stepHis);
        if( isStepChange)
            m_stepHis = m_step;
        switch( m_step)
        {
        // 処理無し
        case MenuShopList.STEP.NO:
            break;

        //------------
        // ヒットエレメント追加
        case MenuShopList.STEP.ADD:
            if( isStepChange)
                SoundManager.GetInstance().PlayDelayed( "Sound/SeMenu/menu_dir_card02", 0.3f);
            break;

        //------------
        // 選択待ち
        case MenuShopList.STEP.SELECT:
            break;

        //------------
        // おわり
        case MenuShopList.STEP.END:
            break;
        }    
    }

    void AddCursor( int _id, int _num, int _shopType, GameData.Trade _trade)
    {
        GameObject	obj;
        obj = (GameObject)Instantiate( m_prefab);
        obj.SetActive( true);
        obj.transform.parent = m_trRoot;
        MenuShopCursor	bhv = obj.transform.GetSafeComponent< MenuShopCursor>();
        bhv.SetData( _id, _num, _shopType, _trade, this);
        
        // タップ可能に
        KeyboardGamepad.AddCollider(
            KeyboardGamepad.ViewIds.SHOP_LIST_START,
            obj.collider,
            false);
        // Cursors are added in id order, so a list index matches the id passed to the cursor.
        m_cursorList.Add( bhv);
    }

    // スペシャルパック画面にメニュー項目追加時とかのアニメーション
    enum STEP : int
    {
        /// <summary>
        /// NO is 0, so m_step and m_stepHis both start as NO and no change is seen until SetData
        /// assigns a step.
        /// </summary>
        NO = 0,
        ADD,
        SELECT,
        END,

        MAX
    }
}
