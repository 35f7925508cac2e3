/*
 * Routes gamepad buttons to the callbacks of the topmost registered Event, and switches UI view
 * colliders on and off as the player moves between screens. Events sit on a static stack, and only
 * the top one receives input. Step must be called every frame: it first applies queued collider
 * enable/disable requests and any timed recovery, then dispatches at most one callback. Each
 * ViewIds value owns a ColliderController slot. Starting a view queues its colliders to be enabled
 * and the outgoing view's to be disabled, and those changes take effect on the next Step, not at
 * once. All state is static, and CleanCb resets most of it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KeyboardGamepad {
    /// <summary>
    /// Each value except Max indexes a slot in mClliderSet. Max is the slot count and also serves
    /// as the "no view" value that most methods reject or treat as empty.
    /// </summary>
    public enum ViewIds {
        MY_ROOM_EQ_WAREHOUSE_START
    ,   MY_ROOM_EQ_WAREHOUSE_CONFIRM_START
    ,   MY_ROOM_EQ_RECOMMEND_START
    ,   MY_ROOM_EQ_SEL_START
    ,   MY_ROOM_ITEM_SEL_START
    ,   MY_ROOM_ITEM_WAREHOUSE_CONFIRM_START
    ,   MY_ROOM_ITEM_WAREHOUSE_START
    ,   BLACKSMITH_ADDON_START
    ,   MY_ROOM_EQ_CHANGE_INFO_START
    ,   MY_ROOM_EQ_START
    ,   MY_ROOM_ITEM_START
    ,   BLACKSMITH_EVO_START
    ,   FACTORY_CREATING_START
    ,   FACTORY_LIST_START
    ,   FACTORY_EXPANDING_START
    ,   MENU_START
    ,   BLACKSMITH_SUB_MENU_START
    ,   SHOP_SUB_MENU_START
    ,   SHOP_LIST_START
    ,   SHOP_INFO_START
    ,   HOME_SUB_MENU_START
    ,   DUNGEON_SUB_MENU_START
    ,   MENU_SUB_MENU_START
    ,   FACTORY_INFO_START
    ,   MISSION_INFO_START
    ,   MISSION_LIST_START
    ,   BLACKSMITH_CARD_SEL_START
    ,   SORT_START
    ,   BLACKSMITH_TRAIN_START
    ,   PRESENTBOX_START
    ,   MENU_MSG_SETTING
    ,   MENU_ACC_TRANSFER
    ,   MENU_LINE
	,	MENU_USER_INFO

    ,   GACHA_TOP
    ,   GACHA_ANIME

    ,   MAP_AREA_SEL_START
    ,   MAP_CATEGORY_SEL_START
    ,   MAP_DUNGEON_SEL_START
    ,   MAP_DUNGEON_INFO_START
    ,   MAP_FRIEND_SEL_START
    ,   MAP_GHOST_SEL_START

    ,   MAP_EVENT_TOP
    ,   MAP_EVENT_RANKING

    ,   FRND_COMMON_FRND_LIST
    ,   FRND_SEARCH
    ,   FRND_SEARCH_RSLT

    ,   CROOM_LIST
    ,   CROOM_CHATTING
    ,   CROOM_FRND_SEL
    ,   CROOM_ROOMNAME

    ,   EQ_SET_SWITCH_START

	,	COMMON_WINDOW

    ,   Max
    }

    /// <summary>
    /// Event structure with Delegate
    /// </summary>
    public class Event {
        /// <summary>
        /// Callbacks take no arguments and return nothing; Step invokes them directly.
        /// </summary>
        public delegate void PhyBtnDlg();

        public PhyBtnDlg mSelectBtnCb;
        public PhyBtnDlg mStartBtnCb;
        public PhyBtnDlg mAnyKeyCb;

        /// <summary>
        /// Builds "DeclaringTypeName.MethodName" for the select callback, or null when none is set;
        /// e.g. a handler OnBack declared in class ShopView gives "ShopView.OnBack". The two
        /// properties below do the same for the start and any-key callbacks.
        /// </summary>
        public string selBtnDlgEvntTag { get { return mSelectBtnCb == null ? null : mSelectBtnCb.Method.DeclaringType.Name + "." + mSelectBtnCb.Method.Name; } }
        public string startBtnDlgEvntTag { get { return mStartBtnCb == null ? null : mStartBtnCb.Method.DeclaringType.Name + "." + mStartBtnCb.Method.Name; } }
        public string anyKeyDlgEvntTag { get { return mAnyKeyCb == null ? null : mAnyKeyCb.Method.DeclaringType.Name + "." + mAnyKeyCb.Method.Name; } }
    }

    //====================================================================================
    // class Collider
    //====================================================================================
    private class ColliderController {
        /// <summary>
        /// Created lazily by the first AddCollider and set back to null by CleanCollider, so null
        /// means nothing is registered.
        /// </summary>
        private List<Collider> mColliders = null; // UIButtonの情報を上書きしないように参照だけにする
        //----------------------
        // property
        //----------------------
        public int         colliderLength  { get { return mColliders==null?0:mColliders.Count; } }
        /// <summary>
        /// Reports only the first collider's enabled flag, and false for a null or empty list.
        /// EnablingColliders gives every non-null entry the same value, so the first usually stands
        /// for the set.
        /// </summary>
        public bool        enabled         { get { return mColliders == null || mColliders.Count == 0 ? false : mColliders[0].enabled; } }  
        /// <summary>
        /// Debug text: each non-null collider's object name followed by ", ". It is "null" without
        /// a list and an empty string for an empty list.
        /// </summary>
        public string      printColliderNames { get {
            if( mColliders == null )
                return "null";
            string str = string.Empty;
            for( int i = 0, last = mColliders.Count; i < last; ++i )
            {
                Collider col = mColliders[i];
                if( col != null )
                    str += col.gameObject.name + ", ";
            }
            return str; } }
        //----------------------
        // Methods
        //----------------------
        public void AddCollider(Collider collider) {
            if (mColliders == null) {
                mColliders = new List<Collider>();
            }

            mColliders.Add(collider);
        }
        /// <summary>
        /// Appends every element in order and keeps duplicates, so the same collider can appear
        /// twice.
        /// </summary>
        public void AddCollider(Collider[] colliders) {
            if (mColliders == null) {
                mColliders = new List<Collider>();
            }

            for (int i = 0, last = colliders.Length; i < last; ++i) {
                mColliders.Add(colliders[i]);
            }
        }
        /// <summary>
        /// Removes only the first matching entry and stops; a collider that is not in the list is
        /// ignored.
        /// </summary>
        public void RemoveCollider(Collider collider) {
            if (mColliders == null) {
                return;
            }

            for (int i = 0, last = mColliders.Count; i < last; ++i) {
                if (mColliders[i] == collider) {
                    mColliders.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Empties each slot before dropping the list; the colliders themselves are not touched.
        /// </summary>
        public void CleanCollider() {
            for (int i = 0, last = mColliders.Count; i < last; ++i) {
                mColliders[i] = null;
            }
            mColliders = null;
        }
        /// <summary>
        /// Sets every non-null collider to the requested state and keeps any UIButtonColor on the
        /// same object in step, toggling the component and forcing its visual state to Normal or
        /// Disabled. Colliders already in the requested state are skipped, so their button colour
        /// is left alone.
        /// </summary>
        public void EnablingColliders(bool enabled) {
            if (mColliders == null) {
                return;
            }

            int size = mColliders.Count;
            if (0 < size) {
                for (int i = 0; i < size; ++i) {
                    Collider collider = mColliders[i];
                    if (collider == null) {
                        continue;
                    }
                    
                    // 当たり判定の有無を切り替えますが
                    if (collider.enabled == enabled) {
                        continue;
                    }
                    collider.enabled = enabled;

                    // 現在どういう状態にあるかでの利用不可能な状態へのもどし方が変わります
                    UIButtonColor btnColor = collider.GetComponent<UIButtonColor>();
                    if (btnColor != null) {
                        btnColor.enabled = enabled;
                        btnColor.SetState(enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
                    }
                }
            }
        }
    }
    //====================================================================================
    // class IdxEnabled
    //====================================================================================
    private class IdxEnabled {
        /// <summary>
        /// One pending request: the view to change and the state StepColliderRecovery applies to it
        /// on the next Step.
        /// </summary>
        public ViewIds  mVid;
        public bool     mEnabled;
    }

    //====================================================================================
    // Recovery settings
    //====================================================================================

    enum RecoveryMode {
        /// <summary>
        /// DisableTillNextView sets TillNextView; while it holds, AddCollider and StartAView put
        /// mEnabled back to true. This class never sets the mode back to None.
        /// </summary>
        None
    ,   TillNextView
    }

    //====================================================================================
    // Static members
    //====================================================================================

    // 最后面的事件是Current event
    static List<Event>      mEvents          = new List<Event>();
    /// <summary>
    /// Cached top of mEvents, refreshed by push, set, pop and removeEventContainsCb; Step reads
    /// this field rather than the list.
    /// </summary>
    static Event            mLastEvent       = null;

    // 动画播放中 - 基本的Click禁止
    static float            mPause           = 0.0f;

    /// <summary>
    /// One controller per view, null until that view registers colliders.
    /// </summary>
    static ColliderController[] mClliderSet    = new ColliderController[(int)ViewIds.Max];

    /// <summary>
    /// Absolute Time.time after which StepColliderRecovery re-enables every registered view;
    /// float.MaxValue means no recovery is pending.
    /// </summary>
    static float            mRecoveryTimer   = float.MaxValue;
    // 当前的View
    static ViewIds          mCurrVid         = ViewIds.Max;
    /// <summary>
    /// Holds the view that was current when StartAView last ran; CleanCb does not reset it.
    /// </summary>
    static ViewIds          mPrvVid          = ViewIds.Max;
    /// <summary>
    /// Last state requested through EnablingColliders. A view start while in TillNextView mode sets
    /// it back to true.
    /// </summary>
    static bool             mEnabled         = true;
    // Recovery模式
    static RecoveryMode     mRecoveryMode    = RecoveryMode.None;

    /// <summary>
    /// Next Time.time after which StepColliderRecovery starts a new half-second period.
    /// </summary>
    static float            mRefreshBoundTime = 0.0f;

    // StepColliderRecovery实施时一起处理的Enabling缓存
    static List<IdxEnabled> mIdxEnableds     = new List<IdxEnabled>();

    //====================================================================================
    // Collider - Methods
    //====================================================================================
    public static void CleanCb() {
        // Clears the pending enable queue, the event stack, all collider sets and the current
        // view. mPause, mPrvVid, the recovery timer and the recovery mode keep their values.
        for (int i = 0, last = mIdxEnableds.Count; i < last; ++i) {
            mIdxEnableds[i] = null;
        }
        mIdxEnableds.Clear();

        for (int i = 0, last = mEvents.Count; i < last; ++i) {
            mEvents[i] = null;
        }
        mEvents.Clear();
        mLastEvent = null;

        CleanAllColliders();

        // With mCurrVid at Max, StepColliderRecovery returns before its timed recovery pass.
        mCurrVid = ViewIds.Max;
    }

    public static void push(Event e) {
        // The newest event becomes the only one Step sends input to; earlier events wait until it
        // is removed.
        mEvents.Add(e);
        mLastEvent = e;
    }
    public static void set(Event e) {
        // Replaces the whole stack with e, dropping every earlier event.
        for (int i = 0, last = mEvents.Count; i < last; ++i) {
            mEvents[i] = null;
        }
        mEvents.Clear();

        mEvents.Add(e);
        mLastEvent = e;
    }
    public static void pop() {
        // Removes the top event, and popping an empty stack does nothing. List.Remove drops the
        // first reference-equal entry, so if the same Event object sits on the stack twice, the
        // lower copy is the one removed.
        Event e = lastEvent;
        if (e != null) {
            mEvents.Remove(e);
        }
        // Re-reads the new top, which is null once the stack is empty.
        mLastEvent = lastEvent;
    }
    // 删除包含指定处理的specified事件
    public static void removeEventContainsCb(Event.PhyBtnDlg cb) {
        // Walks from the top down and removes only the first event whose select, start or any-key
        // callback equals cb. Delegate equality compares target and method, so a new delegate to
        // the same instance method still matches.
        for (int i = mEvents.Count - 1; -1 < i; --i) {
            Event e = mEvents[i];
            if (e.mSelectBtnCb == cb || e.mAnyKeyCb == cb || e.mStartBtnCb == cb) {
                mEvents.RemoveAt(i);
                break;
            }
        }
        mLastEvent = lastEvent;
    }

    private static Event lastEvent {
        get {
            // The top of the stack is the last list element; the result is null for an empty list.
            int last = mEvents.Count - 1;
            if (-1 < last) {
                return mEvents[last];
            }
            return null;
        }
    }

    //====================================================================================
    // Step & Pause
    //====================================================================================

    public static void Step() {
        // Queued collider changes and timed recovery run every frame first, even while input is
        // paused or no event is registered.
        StepColliderRecovery();

        if (mLastEvent != null) {
            // animation playing => not work
            if (Time.time < mPause) {
                return;
            }

            // select button => lastEvent.selectBtnDlg
            // any key => lastEvent.anyKeyCb
            if (mLastEvent.mSelectBtnCb != null && GamepadInput.GetKeyDown(GamepadInput.KeyCode.Select)) {
                mLastEvent.mSelectBtnCb();
            } else if (mLastEvent.mStartBtnCb != null && GamepadInput.GetKeyDown(GamepadInput.KeyCode.Start)) {
                mLastEvent.mStartBtnCb();
            } else if (mLastEvent.mAnyKeyCb != null && GamepadInput.hasAnyInputDown) {
                mLastEvent.mAnyKeyCb();
            }
        }
    }
    public static void Pause() {
        // Blocks Step's input dispatch for one second from now. A second call restarts the full
        // second rather than adding to it.
        mPause = Time.time + 1.0f;
    }

    //====================================================================================
    // Picker - Methods
    //====================================================================================
    public static ViewIds previousVid { get { return mPrvVid; } }
    /// <summary>
    /// Unlike StartAView, this neither disables the current view nor updates mPrvVid, yet
    /// _StartAView still makes viewId current and queues its colliders to be enabled. cleanUp
    /// defaults to false, so colliders are appended to any already registered.
    /// </summary>
    public static void AddCollider(ViewIds viewId, Collider collider, bool cleanUp = false) {
        // 未定義
        if (viewId == ViewIds.Max) {
            return;
        }

        if (mRecoveryMode == RecoveryMode.TillNextView) {
            mEnabled = true;
        }

        _StartAView(viewId, new Collider[] {collider}, cleanUp);
    }
    public static void AddCollider(ViewIds viewId, Collider[] colliders, bool cleanUp = false) {
        // 未定義
        if (viewId == ViewIds.Max || colliders.Length == 0) {
            return;
        }

        if (mRecoveryMode == RecoveryMode.TillNextView) {
            mEnabled = true;
        }

        _StartAView(viewId, colliders, cleanUp);
    }
    public static void StartAView(ViewIds viewId, Collider collider, bool cleanUp = true) {
        // Here cleanUp defaults to true, so the view's earlier colliders are dropped and replaced.
        StartAView(viewId, new Collider[] {collider}, cleanUp);
    }
    public static void RestartExistView(ViewIds viewId) {
        // Re-enables the colliders already registered for the view without adding or clearing any.
        // If nothing is registered, the view only becomes current.
        StartAView(viewId, null, false, true);
    }
    /// <summary>
    /// E.g. going from SHOP_LIST_START to SHOP_INFO_START queues SHOP_LIST_START off and
    /// SHOP_INFO_START on, records SHOP_LIST_START as previous, and both changes apply on the next
    /// Step.
    /// </summary>
    public static void StartAView(ViewIds viewId, Collider[] colliders, bool cleanUp = true, bool restartingMode = false) {
        // 未定義
        if (viewId == ViewIds.Max) {
            return;
        }

        // When the outgoing view has a controller, this queues its colliders off and resets the
        // recovery timer to float.MaxValue. If viewId is that same view, the enable queued
        // afterwards overwrites this entry, so the view ends up enabled.
        EnablingColliders(mCurrVid, false, float.MaxValue);

        if (mRecoveryMode == RecoveryMode.TillNextView) {
            mEnabled = true;
        }

        mPrvVid = mCurrVid;

        // Restart mode keeps the existing collider set and only makes the view current and queues
        // it on.
        if (restartingMode) {
            mCurrVid = viewId;
            EnablingColliders(viewId, true, float.MaxValue);
        } else {
            _StartAView(viewId, colliders, cleanUp);
        }
    }
    /// <summary>
    /// Makes viewId current, queues it to be enabled and makes sure a controller exists. With
    /// cleanUp, the old controller is emptied and replaced; otherwise the existing one is kept and
    /// the colliders are appended.
    /// </summary>
    private static void _StartAView(ViewIds viewId, Collider[] colliders, bool cleanUp = true) {
        mCurrVid = viewId;
        CacheEnabling(viewId, true);
        int idx = (int)viewId;
        if (cleanUp) {
            if (mClliderSet[idx] != null) {
                mClliderSet[idx].CleanCollider();
            }
            mClliderSet[idx] = new ColliderController();
        } else if (mClliderSet[idx] == null) {
            mClliderSet[idx] = new ColliderController();
        }
        mClliderSet[idx].AddCollider(colliders);
    }
    /// <summary>
    /// Reads the first collider's actual flag, not the queued state, so just after StartAView it
    /// still shows the old value until the next Step applies the queue.
    /// </summary>
    public static bool ViewEnabled(ViewIds viewId) {
        if (viewId == ViewIds.Max) {
            return false;
        }
        ColliderController cols = mClliderSet[(int)viewId];
        if (cols == null) {
            return false;
        }

        return cols.enabled;
    }
    /// <summary>
    /// True once at least one entry is registered, even if that entry is null or disabled.
    /// </summary>
    public static bool ViewExist(ViewIds viewId) {
        if (viewId == ViewIds.Max) {
            return false;
        }
        ColliderController cols = mClliderSet[(int)viewId];
        if (cols == null) {
            return false;
        }

        return 0 < cols.colliderLength;
    }
    public static void RemoveCollider(ViewIds viewId, Collider collider) {
        // 未定義
        if (viewId == ViewIds.Max) {
            return;
        }

        int idx = (int)viewId;
        if (mClliderSet[idx] == null) {
            return;
        }

        mClliderSet[idx].RemoveCollider(collider);
    }
    /// <summary>
    /// Drops the view's controller entirely without changing mCurrVid. A queued change for the view
    /// is then skipped, because its slot is null.
    /// </summary>
    public static void CleanColliders(ViewIds viewId) {
        // 未定義
        if (viewId == ViewIds.Max) {
            return;
        }

        int idx = (int)viewId;
        if (mClliderSet[idx] == null) {
            return;
        }

        mClliderSet[idx].CleanCollider();
        mClliderSet[idx] = null;
    }
    /// <summary>
    /// Leaves mCurrVid and the pending queue alone; queued entries for cleared views are skipped
    /// later.
    /// </summary>
    public static void CleanAllColliders() {
        // クリアする
        for (int i = 0, last = mClliderSet.Length; i < last; ++i) {
            if (mClliderSet[i] != null) {
                mClliderSet[i].CleanCollider();
                mClliderSet[i] = null;
            }
        }
    }
    /// <summary>
    /// Acts on whichever view is current.
    /// </summary>
    public static void EnablingColliders(bool enabled, float recoveryTimer = float.MaxValue) {
        EnablingColliders(mCurrVid, enabled, recoveryTimer);
    }
    /// <summary>
    /// Queues the requested state for the next Step. recoveryTimer is an absolute Time.time checked
    /// each frame, so disabling with Time.time + 2 brings every registered view back after two
    /// seconds, while enabling cancels any pending recovery. mEnabled is written even when the view
    /// has no controller, but then nothing is queued and the timer is left as it was.
    /// </summary>
    public static void EnablingColliders(ViewIds viewId, bool enabled, float recoveryTimer = float.MaxValue) {
        // 未定義
        if (viewId == ViewIds.Max) {
            return;
        }

        mEnabled = enabled;

        int idx = (int)viewId;
        if (mClliderSet[idx] == null) {
            return;
        }

        CacheEnabling(viewId, enabled);
        mRecoveryTimer = enabled ? float.MaxValue : recoveryTimer;
    }
    /// <summary>
    /// Applies the state at once to the view's controller, bypassing the queue. The slot must be
    /// non-null, which StepColliderRecovery checks before calling.
    /// </summary>
    public static void _EnablingColliders(ViewIds viewId, bool enabled) {
        int idx = (int)viewId;
        mClliderSet[idx].EnablingColliders(enabled);
    }
    /// <summary>
    /// Queues the current view off without a recovery timer, so its colliders stay off until a view
    /// start or an explicit enable.
    /// </summary>
    public static void DisableTillNextView() {
        CacheEnabling(mCurrVid, false);
        mRecoveryMode = RecoveryMode.TillNextView;
    }
    /// <summary>
    /// Keeps one pending entry per view. A second request for the same view overwrites the first,
    /// so the last request before the next Step wins.
    /// </summary>
    private static void CacheEnabling(ViewIds vid, bool enabled) {
        // 未定義
        if (vid == ViewIds.Max) {
            return;
        }

        bool existed = false;
        for (int i = 0, last = mIdxEnableds.Count; i < last; ++i) {
            if (mIdxEnableds[i].mVid == vid) {
                existed = true;
                mIdxEnableds[i].mEnabled = enabled;
                break;
            }
        }

        if (!existed) {
            mIdxEnableds.Add(new IdxEnabled() {
                mVid = vid
            ,   mEnabled = enabled
            });
        }
    }

    //====================================================================================
    // Privates
    //====================================================================================
    private static void StepColliderRecovery() {
        // cached(Disable)
        if (0 < mIdxEnableds.Count) {
            // i stays 0 while last counts down, so each pass applies and removes the front entry
            // until the queue is empty. Entries whose view has no controller are dropped without
            // effect.
            for (int i = 0, last = mIdxEnableds.Count; i < last; --last) {
                if (mClliderSet[(int)mIdxEnableds[i].mVid] != null) {
                    _EnablingColliders(mIdxEnableds[i].mVid, mIdxEnableds[i].mEnabled);
                }
                mIdxEnableds.RemoveAt(i);
            }
        }

        bool updateIndicatorColor = false;
        // Starts a new half-second period once the previous one has ended.
        if (mRefreshBoundTime < Time.time) {
            mRefreshBoundTime = Time.time + 0.5f;
            updateIndicatorColor = true;
        }
        // Without a current view, the timed recovery below is skipped and the timer keeps its
        // value.
        if (mCurrVid == ViewIds.Max) {
            return;
        }

        bool recovery = false;
        // The timer is reset so recovery fires once. E.g. with a disable at t=10 and recoveryTimer
        // 12, the first Step after t=12 re-enables the colliders.
        if (mRecoveryTimer < Time.time) {
            mRecoveryTimer = float.MaxValue;

            // => 動けるようにする
            recovery = true;
        }

        // Recovery enables the colliders of every view that has a controller, not only the current
        // one.
        for (int i = 0, last = (int)ViewIds.Max; i < last; ++i) {
            ColliderController col_i = mClliderSet[i];
            if (col_i != null && recovery) {
                col_i.EnablingColliders(true);
            }
        }
    }
}
