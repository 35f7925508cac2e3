/*
 * Displays a data array of any length inside an NGUI UIScrollView by recycling a fixed pool of
 * view objects, which are the prefab plus clones of it, along one scroll axis. Init strips
 * components from the prefab that would block the scroll view, builds the pool and measures the
 * item size, then SetDataObjs selects the data and Activate places each view object at a row and
 * binds its data. Step must be called every frame. It finishes a pending activation, runs the
 * remove animation and the alpha fade, and when the scroll position crosses a row boundary it
 * moves the view object that scrolled out to the row on the other side. In repeat mode, row
 * indices wrap around the data, so the list scrolls without end. All positions come from GenY,
 * which maps a row index to a coordinate along the axis.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;

public class InfiniteScrollView
{
  /// <summary>
  /// Receives the transform of each pooled object and its starting offset along the scroll axis.
  /// The prefab gets (0,0), and clone i gets -(voHeight*i) on the scroll axis.
  /// </summary>
  public delegate IsvViewObj ConstructorDlg( Transform tran, float x, float y );

  /*
   * IsvViewObjのデータを設定後、呼ばれる
   * */
  public delegate void ExternalSetupDlg( Transform root, IsvViewObj vObj, UIScrollView scrollView );
  public delegate void OnListEndCallback();
  /// <summary>
  /// Called at most once per registration, because Step clears it after firing. It must be set
  /// again to hear about the next time the list reaches its end.
  /// </summary>
  private OnListEndCallback mOnListEndCallback;

  /// <summary>
  /// Holds the arguments that the constructor passes on to Init. mNofExtraVos is the number of view
  /// objects created beyond those needed to cover the panel.
  /// </summary>
  public class Builder
  {
    public UIScrollView mScrollView;
    public float mItemMarginBotton;
    public UnityEngine.GameObject mPrefab;
    public ConstructorDlg mConstructorCb;
    public IsvDataObj[] mDataObjs;
    public bool mRemoveDragView;
    public int mNofExtraVos=3;// nof extra vo resource
    public bool mRepeatMode;
    public bool mSnap;
    public bool mAutoNext;
  }

  private enum State{
    None,
    Normal,
    RemoveAtGenClone,
    RemoveAtAnim,
    RemoveAtAnimEnd
  }

  // ---- ---- ---- ----
  //
  // public methods
  //
  public InfiniteScrollView( Builder builder )
  {
    // The scroll direction is not a Builder field; it is read from the scroll view's movement
    // setting.
    bool horizontalScroll = builder.mScrollView.movement == UIScrollView.Movement.Horizontal; 
    
    Init( builder.mScrollView, builder.mItemMarginBotton,
        builder.mPrefab, builder.mConstructorCb, builder.mRemoveDragView, builder.mNofExtraVos, horizontalScroll,
        builder.mRepeatMode, builder.mSnap,
        builder.mAutoNext);

    // Without data, the instance stays hidden until SetDataObjs or SetDataObjsAndShow is called.
    if ( builder.mDataObjs != null )
    {
      SetDataObjs( builder.mDataObjs );
    }
  }

  public void SetOnListEndCallback( OnListEndCallback cb )
  {
    mOnListEndCallback = cb;
  }

  /// <summary>
  /// Builds a new array on every read, with the pooled game objects in pool order. Returns null
  /// before Init.
  /// </summary>
  public GameObject[] gos{
    get {
      if ( mVObjs == null )
        return null;
    
    int len = mVObjs.Length;
    GameObject[] gos = new GameObject[len];
    for( int i=0; i<len; ++i )
    {
      gos[i] = mVObjs[i].go;
    }
    return gos;
  }
  }

  public PanelDrager drager {
    get{ return mPanelDrager; }
  }
  public IsvDataObj[] dataObjs {
    get{ return mDObjs; }
  }

  public float y {
    get{ return mSvRoot.localPosition.y; }
  }
  public float x {
    get{ return mSvRoot.localPosition.x; }
  }

  public bool isActive{
    get{ return mPanel.gameObject.activeSelf; }
  }
  public float alpha{
    get{ return mPanel.alpha; }
  }


  /// <summary>
  /// Must run before any other member, since nearly every method reads the fields set here. It ends
  /// hidden with alpha 0, so Activate is needed to show anything.
  /// </summary>
  public void Init( UIScrollView sv, float voMarginBotton,
      GameObject prefab, ConstructorDlg constructorCb, bool removeDragView=true, int nofExtraVos=3, bool horizontalScroll=false,
      bool repeatMode=false, bool snapMode=false, bool autoNext=false 
      )
  {

    mRepeatMode = repeatMode;
    mHorizontalScroll = horizontalScroll;
    mVoMarginEnd = voMarginBotton;
   
    // Snap mode adds a UICenterOnChild. Auto-advance stays off unless the scroll view ends up with
    // a centerOnChild, because Step reads its centeredObject.
    if ( snapMode )
    {
      sv.centerOnChild = sv.gameObject.AddComponent<UICenterOnChild>();
    }
    mAutoNext = (sv.centerOnChild == null)? false: autoNext;
    mNextTimer = 0;
    
    // view objectに仕掛けてある関数の実行を
    // scroll viewからの操作をブロックするかも知れないので、
    // ブロックするものは予め取り除いておく
    
    UIDragScrollView prefabDcrScw = prefab.GetComponent<UIDragScrollView>();
    UIButton prefabBtn = prefab.GetComponent<UIButton>();
    EventListener prefabListener = prefab.GetComponent<EventListener>();
    BoxCollider prefabCollider = prefab.GetComponent<BoxCollider>();

    // The components are destroyed on the prefab before the pool is built, so every clone inherits
    // the result. A collider is kept when a UIButton or EventListener exists, since they need it.
    // With a UIDragScrollView present and removeDragView false, nothing is removed.
    if ( prefabDcrScw != null )
    {
      if ( removeDragView )
      {
        bool removeCollider = true;

        // btnにcolliderを当てるパターン
        if ( prefabBtn != null )
          removeCollider = false;

        // event listnerにcolliderを当てるパターン
        if ( prefabListener != null )
          removeCollider = false;

        if ( removeCollider )
          UnityEngine.Object.DestroyImmediate( prefabCollider );

        UnityEngine.Object.DestroyImmediate( prefabDcrScw );
      }
    }
    else
    {
      bool removeCollider = false;

      // btnにcolliderを当てるパターン
      if ( prefabBtn == null && prefabListener == null )
        removeCollider = true;

      if ( removeCollider )
        UnityEngine.Object.DestroyImmediate( prefabCollider );
    }

    // The returned item size excludes the margin. Pool size is ceil(panel length / item size) plus
    // nofExtraVos.
    mVObjs = GenViewObj( sv, prefab, constructorCb, ref mPrefabName,
        out mVoWH, out mVoPadding, out mCenter2Top, out mVoMinXY, out mVoMaxXY, out mPanelWH, out mPnlSoftness, out mNofVisibles, 
        nofExtraVos, mHorizontalScroll );
    mVObjLen = mVObjs.Length;


    // mVoWH becomes the row pitch, item size plus margin, which all row arithmetic uses. For
    // example, a 100 item with a 10 margin gives a pitch of 110.
    mRealVoHeight = mVoWH;
    mVoWH += voMarginBotton;

    mScrollView = sv;

    // Runs the scroll view's non-public Awake now, through reflection, so that its setup exists
    // before this object uses it. If no such method is found, nothing is called.
    MethodInfo mi = mScrollView.GetType().GetMethod( "Awake",
                                                         BindingFlags.NonPublic | BindingFlags.Instance);
    if (mi != null)
    {
        mi.Invoke( mScrollView, null);
    }
    
    mSvRoot = sv.transform;
    mPanel = mSvRoot.GetComponent<UIPanel>();
    mAlphaEv = new CustomEase.EaseVal( 0 );
    mPanel.alpha = 0;

    // Moves the root's offset along the scroll axis into the panel's clip region and zeroes the
    // root. Root y 40 with clip y 0 becomes root y 0 with clip y 40, so later scroll offsets start
    // from zero.
    float centerVal =0;
    Vector3 center = mSvRoot.localPosition;
    if ( mHorizontalScroll )
    {
      centerVal = center.x;
      center.x = 0;
    }
    else
    {
      centerVal = center.y;
      center.y = 0;
    }
    mSvRoot.localPosition = center;

    Vector4 baseClip = mPanel.baseClipRegion;
    if ( mHorizontalScroll )
    {
      baseClip.x += centerVal;
    }
    else
    {
      baseClip.y += centerVal;
    }

    mPanel.SetRect( baseClip.x,
                    baseClip.y,
                    baseClip.z,
                    baseClip.w );
        
    // The drag area gets a depth one below the lowest widget depth in the prefab, so it sits
    // beneath the items. A prefab with no widgets yields 9998.
    int panelDepth = 9999;
    UIWidget[] widgets = prefab.GetComponentsInChildren<UIWidget>(true);
    for ( int i=0, len=widgets.Length; len>i; ++i )
    {
      if ( widgets[i].depth < panelDepth )
        panelDepth = widgets[i].depth;
    }

    mPanelDrager = new PanelDrager( 
        sv,
        panelDepth-1 );

    Deactivate( true );
  }
  
  /// <summary>
  /// Drops all references and calls Uninit on every view object and data object. The instance is
  /// unusable afterwards until Init runs again.
  /// </summary>
  public void Uninit()
  {
    mSvRoot = null;
    mPanel = null;
    mAlphaEv = null;
    mScrollView = null;

    mPanelDrager = null;

    if ( mVObjs != null )
    {
      for ( int i=0, len=mVObjs.Length; len>i; ++i )
      {
        mVObjs[i].Uninit();
      }
      mVObjs = null;
    }

    if ( mOrgDObjs != null )
    {
      for ( int i=0, len=mOrgDObjs.Length; len>i; ++i )
      {
        mOrgDObjs[i].Uninit();
      }
      mOrgDObjs = null;
    }

    if ( mDObjs != null )
    {
      for ( int i=0, len=mDObjs.Length; len>i; ++i )
      {
        mDObjs[i].Uninit();
      }
      mDObjs = null;
    }
  }

  /// <summary>
  /// rangeS and rangeE are inclusive indices into dataObjs. Passing null leaves the current data in
  /// place but still replaces the setup callback.
  /// </summary>
  public void SetDataObjs( IsvDataObj[] dataObjs, int rangeS=0, int rangeE=int.MaxValue, ExternalSetupDlg externalSetupCb=null )
  {
    if ( dataObjs != null )
    {
      // Example: with length 10, rangeS 2 and the default rangeE, rangeE becomes 9 and newLength
      // 8, so items 2..9 are copied.
      if ( dataObjs.Length <= rangeE )
      {
        rangeE = dataObjs.Length-1;
      }
      int newLength = rangeE - rangeS + 1;

      // mOrgDObjs keeps the full array while mDObjs is only the selected range. RemoveAt deletes
      // the matching item from both, offset by the range start.
      mOrgDObjs = dataObjs;
      mRangeS = rangeS;

      mDObjs = new IsvDataObj[newLength];

      int orgIdx = 0;
      int dstIdx = 0;
      for ( int len=dataObjs.Length; orgIdx<len; ++orgIdx )
      {
        if ( orgIdx < rangeS )
          continue;

        if ( newLength <= dstIdx )
        {
          continue;
        }

        mDObjs[dstIdx] = dataObjs[orgIdx];
        ++dstIdx;
      }
      
      mDObjLen = mDObjs.Length;
    }
    mExternalSetupCb = externalSetupCb;
  }

  /// <summary>
  /// Same as SetDataObjs followed by Activate. The view is actually rebuilt on the next Step.
  /// </summary>
  public void SetDataObjsAndShow( IsvDataObj[] dataObjs, bool immediate = false, int startIdx = 0,
                           int rangeS = 0, int rangeE = int.MaxValue, ExternalSetupDlg externalSetupCb = null )
  {
    SetDataObjs( dataObjs, rangeS, rangeE, externalSetupCb );
    Activate( immediate, startIdx );
  }

  /// <summary>
  /// Sizes the drag area to cover rows colMin up to colMax, from the top edge of the first row to
  /// the end of the last row without its trailing margin.
  /// </summary>
  private void UpdateDrager( int colMin, int colMax )
  {
    if ( mHorizontalScroll )
    {
      float min = GenY( colMin ) + mCenter2Top;
      float max = min + (mVoWH * (colMax-colMin)) - mVoMarginEnd;

      var wgt = mPanelDrager.gameObject.GetComponent<UIWidget>();

      // In repeat mode the range is replaced by one centered around the list, extending mPanelWH
      // on each side. The pivot is centered for the update and then set back to Left, and the
      // collider is resized to match.
      if ( mRepeatMode )
      {
        wgt.pivot = UIWidget.Pivot.Center;

        float center = (max-min)/2;
        min = center - mPanelWH;
        max = center + mPanelWH;
      }

      mPanelDrager.Update( mScrollView, new Vector3( min, mVoMinXY, 0 ), new Vector3( max, mVoMaxXY, 0 ) );

      if ( mRepeatMode )
      {
        wgt.pivot = UIWidget.Pivot.Left;
        wgt.ResizeCollider();
      }
    }
    else
    {
      // Example: pitch 110, margin 10, padding 50, center2Top 50, colMin 0, colMax 10. Then min =
      // 100 and max = 100 - 1100 + 10 = -990.
      float min = GenY( colMin ) + mCenter2Top;
      float max = min - (mVoWH * (colMax-colMin)) + mVoMarginEnd;
      
      var wgt = mPanelDrager.gameObject.GetComponent<UIWidget>();
      if ( mRepeatMode )
      {
        wgt.pivot = UIWidget.Pivot.Center;

        float center = (max-min)/2;
        min = center - mPanelWH;
        max = center + mPanelWH;
      }

      mPanelDrager.Update( mScrollView, new Vector3( mVoMinXY, min, 0 ), new Vector3( mVoMaxXY, max, 0 ) );

      if ( mRepeatMode )
      {
        wgt.pivot = UIWidget.Pivot.Top;
        wgt.ResizeCollider();
      }
    }
  }

  /// <summary>
  /// Only records the request and activates the root. The layout happens in ActivateStep, which
  /// Step calls, and only once the root is active in the hierarchy. Repeated calls before that keep
  /// the last arguments.
  /// </summary>
  public void Activate( bool immediate=false, int startIdx=0 )
  {
    mTmpImmediate = immediate;
    mTmpStartIdx = startIdx;
    mTmpActiveFlag = true;
    mSvRoot.gameObject.SetActive(true);
  }
  /// <summary>
  /// Places every pooled object at rows startIdx.. and binds its data. It then sizes the drag area,
  /// starts the fade-in, scrolls to startIdx, and seeds mLastPassed so that Step does not see a row
  /// change immediately.
  /// </summary>
  private void ActivateStep()
  {
    if ( !mTmpActiveFlag )
      return;

    if ( !mSvRoot.gameObject.activeInHierarchy )
      return;

    mTmpActiveFlag = false;

    bool immediate = mTmpImmediate;
    var startIdx = mTmpStartIdx;
    mShowInx = -1;
    mTmpDObjs = null;

    if ( startIdx < 0 )
      startIdx = 0;

    // Pulls startIdx back so that the pool does not run past the data. For example, with 10 items,
    // a pool of 6 and startIdx 8, startIdx becomes 4. When there is less data than the pool, it
    // becomes 0.
    int nofVisibles = mVObjLen;
    if ( mDObjLen < startIdx + nofVisibles )
    {
      startIdx = mDObjLen - nofVisibles;
      if ( startIdx < 0 )
        startIdx = 0;
    }

    var dibeginIdx = startIdx;
    var diendIdx = startIdx;
    for( int i=0; i<mVObjLen; ++i )
    {
      var dIdx = startIdx +i; // this IsvViewObj hold a data that locate the dIdx on the list
      var vIdx = dIdx % mVObjLen; // vIdx is the circularly index for the vObj

      IsvViewObj vObj;
      if ( dIdx < 0 )
      {
        dIdx += mVObjLen; // for list view postision
        vIdx = dIdx % mVObjLen;

        vObj = mVObjs[vIdx];
        
        // mDObjLenではなく、本来のLengthを使わないと、不想定な値になる


        if ( mRepeatMode )
        {
          vObj.SetActive( true );
          MoveVobjToIdx( vObj, dIdx, mDObjs[Repeat(dIdx,mDObjLen)], false);
        }
        else
        {
          vObj.SetActive( false );
          MoveVobjToIdx( vObj, dIdx, null, false);
        }
      }
      else
      {
        vObj = mVObjs[vIdx];
        
        // mDObjLenではなく、本来のLengthを使わないと、不想定な値になる
        if ( ( !mRepeatMode || mDObjLen == 0 ) && mDObjLen <= i )
        {
          vObj.SetActive( false );
          MoveVobjToIdx( vObj, dIdx, null, false);
        }
        else
        {
          diendIdx = dIdx;
          vObj.SetActive( true );
          MoveVobjToIdx( vObj, dIdx, mDObjs[Repeat(dIdx,mDObjLen)], false);
        }
      }
      
      // Runs after the view object has its position and data, once per pooled object.
      if ( mExternalSetupCb != null )
      {
        mExternalSetupCb( vObj.tran, vObj, mScrollView );
      }
    }
    
    //mDObjLenではなく、本来のLengthを使わないと、不想定な値になる
    UpdateDrager( 0, mDObjLen );
    
    // The panel is re-enabled here because Deactivate(true) or a finished fade-out disables it.
    mPanel.gameObject.SetActive( true );
    if ( immediate )
    {
      mPanel.alpha = 1.0f;
      mAlphaEv.Init( 1.0f );
    }
    else
    {
      mAlphaEv.To( 1.0f, 0.3f );
    }

    // Places the top edge of row startIdx at the panel's top edge, with the clip softness kept
    // inside, or at the left edge for horizontal lists.
    float yy;
    if ( mHorizontalScroll )
    {
      yy = GenY( startIdx ) + mCenter2Top + mPanelWH/2 - mPnlSoftness;
    }
    else
    {
      yy = GenY( startIdx ) + mCenter2Top - mPanelWH/2 + mPnlSoftness;
    }
    SetPosTo( yy );

    // Uses the same two-row look-behind formula as Step, so the first Step after activation sees
    // no row change.
    float syy = this.syy - (mVoWH*2);
    mLastPassed = (int)(syy / mVoWH );

    
    // Outside repeat mode, dibeginIdx becomes the row just past a full screen from startIdx,
    // capped at the last filled row. negativCol below is how far the filled rows run beyond that.
    if ( mRepeatMode )
    {
      dibeginIdx = diendIdx;
    }
    else
    {
      int nofVisibles1 = mVObjLen;
      nofVisibles1 = (int)(mPanelWH / mVoWH);

      dibeginIdx = startIdx+nofVisibles1;
      if ( diendIdx < dibeginIdx )
        dibeginIdx = diendIdx;
    }

    //MoveVobjToIdx問い合わせを抑制したい処理
    bool isTopInList = 0 == startIdx;

    int diBegin, dibeginIdx2, diEnd;
    diBegin = dibeginIdx2 = startIdx;
    diEnd = dibeginIdx;
    
    var plusCol = diBegin - dibeginIdx2;
    var negativCol = diendIdx - diEnd;

    // 画面サイズより生成された物が少なかったらまず以下の処理は無効に見える
    if ( mRepeatMode )
    {
      // Moves the objects holding the last two pool rows to the two rows just above startIdx. For
      // example, with startIdx 4 and a pool of 6, rows 9 and 8 move to rows 3 and 2, so scrolling
      // back up finds objects already in place.
      var ddEnd = startIdx+mVObjLen;
      for( int i=0; i<2; ++i ) // fit to sposition of vObj to activeIdx
      {
        var ddIdx = ddEnd-i-1;
        var next = ddIdx-mVObjLen;
        var vIdx = mRepeatMode? Repeat(ddIdx%mVObjLen,mVObjLen): ddIdx%mVObjLen;
        // mDObjLenではなく、本来のLengthを使わないと、不想定な値になる
        MoveVobjToIdx( mVObjs[vIdx], next, false ); 
      }
    }
    else if ( !isTopInList )
    {
      // Outside repeat mode the same move is skipped at the top of the list, and it is also
      // skipped when the filled rows end exactly one screen after startIdx.
      if ( plusCol != negativCol )
      {
        var ddEnd = startIdx+mVObjLen;
        for( int i=0; i<2; ++i ) // fit to sposition of vObj to activeIdx
        {
          var ddIdx = ddEnd-i-1;
          var next = ddIdx-mVObjLen;
          var vIdx = mRepeatMode? Repeat(ddIdx%mVObjLen,mVObjLen): ddIdx%mVObjLen;
          // mDObjLenではなく、本来のLengthを使わないと、不想定な値になる
          MoveVobjToIdx( mVObjs[vIdx], next, false ); 
        }
      }
    }

    doMsg = true;

    // With snapping, the object that holds startIdx is centered.
    if ( mScrollView.centerOnChild != null )
    {
      var cIdx = mRepeatMode? Repeat( startIdx % mVObjLen, mVObjLen ): startIdx % mVObjLen;
      mScrollView.centerOnChild.CenterOn( mVObjs[cIdx].tran );
    }
  }

  /// <summary>
  /// Scrolls so that coordinate xy, measured from the clip region origin, is at the origin. The
  /// root moves by -xy and the clip offset by +xy, so the visible rect follows the content.
  /// </summary>
  private void SetPosTo( float xy )
  {
    mScrollView.ResetPositionHack( 1 );
    if ( mHorizontalScroll )
    {
      xy -= mPanel.baseClipRegion.x;
      Vector3 pos = mSvRoot.localPosition;
      pos.x = -xy;
      mSvRoot.localPosition = pos;
      mPanel.clipOffset = new Vector2( xy, 0 ); 
    }
    else
    {
      xy -= mPanel.baseClipRegion.y;
      Vector3 pos = mSvRoot.localPosition;
      pos.y = -xy;
      mSvRoot.localPosition = pos;
      mPanel.clipOffset = new Vector2( 0, xy ); 
    }
  }

  /// <summary>
  /// Cancels any reload queued by DeactiveUpdateActivate. A non-immediate call only starts the
  /// fade, and Step disables the panel when alpha reaches 0.
  /// </summary>
  public void Deactivate( bool immediate=false )
  {
    mShowInx = -1;
    mTmpDObjs = null;

    if ( immediate )
    {
      mPanel.alpha = 0;
      mAlphaEv.Init( 0 );
      mPanel.gameObject.SetActive( false );
    }
    else
    {
      mAlphaEv.To( 0, 0.3f );
    }
  }

  /// <summary>
  /// Fades out, then Step loads the queued data and calls Activate once alpha reaches 0. startIdx
  /// is an index into the full array. For example, startIdx 12 with rangeS 10 activates at row 2.
  /// </summary>
  public void DeactiveUpdateActivate( int startIdx=0, IsvDataObj[] newDataObjs=null, int rangeS=0, int rangeE=int.MaxValue )
  {
    Deactivate( false );

    // すぐにやる方法が判らない
    mTmpRangeS = rangeS;
    mTmpRangeE = rangeE;
    
    if ( newDataObjs != null )
    {
      mTmpDObjs = newDataObjs;
    }
    else
    {
      mTmpDObjs = mOrgDObjs;
    }

    mShowInx = startIdx;
  }

  /// <summary>
  /// Rebinds data, and optionally only the selected part, for every row the pool currently spans,
  /// without changing the scroll position.
  /// </summary>
  public void UpdateVObj( bool selectedObjOnly=false )
  {
    int startDiIdx, endiDidx;
    CurrentDispArea( out startDiIdx, out endiDidx, true, false );

    for( int i=startDiIdx, len=endiDidx; i<len; ++i )
    {
      
      int dIdx = i;
      // Outside repeat mode, rows past the data fall back by one pool length to the slot's other
      // row. If that row is negative, the slot is hidden. For example, with 4 items and a pool of
      // 6, row 4 gives -2 and slot 4 is hidden.
      if ( mDObjLen <= dIdx )
      {
        if ( mRepeatMode )
        {
        }
        else
        {
          var vIdx = dIdx % mVObjLen;
          dIdx -= mVObjLen;
          if ( dIdx < 0 )
          {
            mVObjs[vIdx].SetActive( false );
            continue;
          }
        }
      }

      var vIdx2 = mRepeatMode? Repeat(dIdx%mVObjLen,mVObjLen): dIdx % mVObjLen;
      var vObj = mVObjs[vIdx2];
      vObj.SetActive( true );
      MoveVobjToIdx( vObj, dIdx, selectedObjOnly );
    }
  }

  private void MoveVobjToIdx( IsvViewObj vobj, int toIdx, bool selectedObjOnly=false )
  {
    // mDObjLenではなく、本来のLengthを使わないと、不想定な値になる

    IsvDataObj dobj2Set;
    // In repeat mode any index wraps into the data (none when it is empty). Otherwise negative
    // indices only move the view, and indices at or past mDObjLen are not checked here.
    if ( mRepeatMode )
    {
      dobj2Set = mDObjLen == 0 ? null : mDObjs[Repeat(toIdx,mDObjLen)];
    }
    else
    {
      if ( toIdx < 0 )
        dobj2Set = null;
      else
      dobj2Set = mDObjs[toIdx];
    }

    // The position is set even when there is no data to bind, so hidden or empty slots still keep
    // their row.
    if ( mHorizontalScroll )
    {
      vobj.x = GenY( toIdx );
    }
    else
    {
      vobj.y = GenY( toIdx );
    }
    if ( dobj2Set != null )
    {
      vobj.SetData( dobj2Set, selectedObjOnly );
    }
  }

  /// <summary>
  /// Takes the data from the caller. A null leaves the object's current data unchanged.
  /// </summary>
  private void MoveVobjToIdx( IsvViewObj vobj, int toIdx, IsvDataObj dobjToSet, bool selectedObjOnly=false )
  { 
    if ( mHorizontalScroll )
    {
      vobj.x = GenY( toIdx );
    }
    else
    {
      vobj.y = GenY( toIdx );
    }

    if ( dobjToSet != null )
    {
      vobj.SetData( dobjToSet, selectedObjOnly );
    }
  }

  /// <summary>
  /// mRangeS is the start of the range that mDObjs was copied from. It is used to map a removal
  /// back to the full array.
  /// </summary>
  IsvDataObj[] mOrgDObjs;
  int mRangeS;
  bool mNeedScrollDnAfterRemove;

  /// <summary>
  /// removeDidx is an index into mDObjs. The call is ignored while a previous removal is still
  /// animating. Step then drives the animation over the following frames.
  /// </summary>
  public void RemoveAt( int removeDidx )
  {
    if ( State.Normal < mState )
      return;

    var removeVidx = removeDidx % mVObjLen;
    mState = State.RemoveAtGenClone;

    int startDiIdx, endDidx;
    CurrentDispArea( out startDiIdx, out endDidx, true, false );

    RemoveAtCreateClone( startDiIdx, endDidx, removeVidx, removeDidx );
  }

  /// <summary>
  /// The clone is taken from the view object before the data arrays shrink. It stands in for the
  /// removed row while that row fades out.
  /// </summary>
  private void RemoveAtCreateClone( int startRow, int endRow, int removeVidx, int removeDidx )
  {
    var clone = mVObjs[removeVidx].clone;

    // The full array is trimmed at the index shifted by the range start that mDObjs was taken
    // from.
    mOrgDObjs = mOrgDObjs.RemoveAt( removeDidx + mRangeS );
    mDObjs = mDObjs.RemoveAt( removeDidx );
    mDObjLen = mDObjs.Length;

    RemoveAtPrepareAnimation( startRow, endRow, removeVidx, removeDidx, clone );
  }

  /// <summary>
  /// Rebinds every row at or after the removed index to its new item and places it one row further
  /// on. It records where the row must end up, so RemoveAnim can slide it back by one row.
  /// </summary>
  private void RemoveAtPrepareAnimation( int startRow, int endRow, int removeVidx, int removeDidx,
    Transform clone )
  {
    mNeedScrollDnAfterRemove = false;

    // delaying setting the new transform for the clone
    List<Transform> animTrans = new List<Transform>();
    List<float> animYs = new List<float>(); 

    for( int i=startRow, len=endRow; i<len; ++i )
    {
      // dataObjは1個少なくなるのに対応して、Rowが示すiはmDObjLenを超えるかもしれないから補正
      int j = i;
      // Because the data is one item shorter, a row can now fall past the end. It then maps to the
      // row one pool length earlier, and a negative result hides the slot.
      if ( mDObjLen <= j )
      {
        var vIdx = j % mVObjLen;
        j -= mVObjLen;
        mNeedScrollDnAfterRemove = true;
        if ( j < 0 )
        {
          mVObjs[vIdx].SetActive( false );
          continue;
        }
      }

      var vIdx2 = j % mVObjLen;
      var vObj = mVObjs[vIdx2];
      vObj.SetActive( true );
      if ( removeDidx <= j ) // 消すdidxに対してよりdidxが大きいviewのpos更新
      {
        animYs.Add( GenY(j) );
        animTrans.Add( vObj.tran );
        MoveVobjToIdx( vObj, j+1, mDObjs[j], false );
      }
      else // ここに通るのは不要なはずだが、念のため
      {
        MoveVobjToIdx( vObj, j, false );
      }
    }
    // The clone slides sideways across the panel's other dimension: panel width for vertical lists
    // and panel height for horizontal ones.
    if ( mHorizontalScroll )
    {
      mRemoveAnim = new RemoveAnim( clone, animTrans, animYs, mVoWH, mPanel.height, mHorizontalScroll );
    }
    else
    {
      mRemoveAnim = new RemoveAnim( clone, animTrans, animYs, mVoWH, mPanel.width, mHorizontalScroll );
    }
  }

  /// <summary>
  /// Runs the removal effect. Its ease value goes from 1 to 0 over 0.5. The removed row's clone
  /// fades out and slides across the scroll axis, while the following rows slide by one pitch into
  /// their new places.
  /// </summary>
  class RemoveAnim
  {
    float mRmvTagOrgPos;
    UIWidget mRemoveTagWgt;
    CustomEase.EaseVal mEv;
    List<Transform> mAnimTrans;
    List<float> mAnimYs;
    float mVoWH, mPanelWH;
    bool mHorizontalScroll;
    public RemoveAnim( Transform removeTagTran, List<Transform> animTrans, List<float> animYs, float voWH, float panelWH,
                       bool horizontalScroll )
    {
      mHorizontalScroll = horizontalScroll;
      mRemoveTagWgt = removeTagTran.GetComponent<UIWidget>();
      if ( mRemoveTagWgt == null )
      {
        mRemoveTagWgt = removeTagTran.gameObject.AddComponent<UIWidget>();
      }

      // Stores the clone's starting coordinate on the axis across the scroll direction, which is
      // the one it slides along.
      if ( mHorizontalScroll )
      {
        mRmvTagOrgPos = mRemoveTagWgt.transform.localPosition.y;
      }
      else
      {
        mRmvTagOrgPos = mRemoveTagWgt.transform.localPosition.x;
      }
      mVoWH = voWH;
      mAnimTrans = animTrans;
      mAnimYs = animYs;
      mPanelWH = panelWH;

      mEv = new CustomEase.EaseVal( 1.0f );
      mEv.To( 0.0f, 0.5f );
    }

    private void Uninit()
    {
      UnityEngine.Object.Destroy( mRemoveTagWgt.gameObject );
      mRemoveTagWgt = null;
      mEv = null;
      mAnimTrans = null;
      mAnimYs = null;
    }

    /// <summary>
    /// Returns true once, on the step where the value reaches 0, after destroying the clone. Before
    /// that it returns false.
    /// </summary>
    public bool Step()
    {
      if ( mEv.Step() )
      {
        var val = mEv.Get();
        mRemoveTagWgt.alpha = val;

        Vector3 lp;
        if ( mHorizontalScroll )
        {
          lp = mRemoveTagWgt.transform.localPosition;
          lp.y = mRmvTagOrgPos - (mPanelWH * (1-val));
          mRemoveTagWgt.transform.localPosition = lp; 
        }
        else
        {
          lp = mRemoveTagWgt.transform.localPosition;
          lp.x = mRmvTagOrgPos + (mPanelWH * (1-val));
          mRemoveTagWgt.transform.localPosition = lp; 
        }

        for( int i=0, len=mAnimTrans.Count; i<len; ++i )
        {
          lp = mAnimTrans[i].localPosition;
          if ( mHorizontalScroll )
          {
            lp.x = mAnimYs[i] + (mVoWH * (val));
          }
          else
          {
            // At val 1 a row sits at GenY(j) minus one pitch, which is GenY(j+1) for vertical
            // lists, matching where it was placed. At val 0 it sits at GenY(j).
            lp.y = mAnimYs[i] - (mVoWH * (val));
          }
          mAnimTrans[i].localPosition = lp;
        }
        if ( val == 0 )
        {
          Uninit();
          return true;
        }
      }
      
      return false;
    }
  }

  // ---- ---- ---- ----
  //
  // private fields
  //
  Transform mSvRoot;
  UIPanel mPanel;
  CustomEase.EaseVal mAlphaEv;
  UIScrollView mScrollView;
  PanelDrager mPanelDrager;
  /// <summary>
  /// Normal, then RemoveAtGenClone, RemoveAtAnim and RemoveAtAnimEnd, and back to Normal. The three
  /// removal states make Step return early.
  /// </summary>
  private State mState = State.Normal;
  private RemoveAnim mRemoveAnim;

  /// <summary>
  /// -1 means no reload is pending. Otherwise it holds the start index to use once the fade-out
  /// ends.
  /// </summary>
  int mShowInx=-1;
  private int mVObjLen; //! プレファブから生成されているview objectの数
  private int mDObjLen; //! data objectの数

  float mPanelWH; //! panelの幅高さ

  float mPnlSoftness; // ソフトネス値

  float mCenter2Top; //! vObjの中心から見てset2topするy値

  float mVoMarginEnd; //! vObjの下に入れるマージン

  bool mAutoNext;
  float mNextTimer;

  float mVoWH; //! 一個のview objectの縦幅
  float mRealVoHeight; //! マージンを含まないview objectの縦幅
  float mVoPadding; //! padding
  float mVoMinXY; //! vo left
  float mVoMaxXY; //! vo right
  int mNofVisibles; //! 表示しているview objectの数

  string mPrefabName; //! prefab object name

  // ## 生成したview objectのrootのtransform.positionと
  //    width(-1)がcolumn限定幅。CalculateBounds()

  IsvViewObj[] mVObjs;
  /// <summary>
  /// Compared with the row computed in Step to detect when the scroll crosses a row boundary.
  /// </summary>
  int mLastPassed; //! passしたview objectのIndexが入っている。
  IsvDataObj[] mDObjs;
  bool doMsg;
  int moveFromTmpOffset;

  ExternalSetupDlg mExternalSetupCb;
  bool mHorizontalScroll;
  bool mRepeatMode;

  /// <summary>
  /// Arguments held by Activate and DeactiveUpdateActivate until Step acts on them.
  /// </summary>
  bool mTmpImmediate;
  int mTmpStartIdx;
  bool mTmpActiveFlag;
  IsvDataObj[] mTmpDObjs;
  int mTmpRangeS = -1;
  int mTmpRangeE = -1;



  /// <summary>
  /// Measures the prefab relative to the scroll root and builds the pool. The prefab itself becomes
  /// element 0, and the other elements are clones stacked along the axis. The prefab must have at
  /// least one UIWidget in its hierarchy, since widgets[0] is read.
  /// </summary>
  public static IsvViewObj[] GenViewObj( UIScrollView sv, GameObject prefab, ConstructorDlg constructorCb,
                                  ref string prefabName, out float voHeight,
                                  out float voPadding, out float center2Top, out float voMinX, out float voMaxX,
                                  out float panelH, out float pnlSoftness, out int nofVisibles,
                                  int nofExtraVos, bool horizontalScroll ) 
  {
    Transform svRoot = sv.transform;
    UIPanel pane = svRoot.GetComponent<UIPanel>();
    if ( horizontalScroll )
    {
      panelH = pane.width;
      pnlSoftness = pane.clipSoftness.x;
    }
    else
    {
      panelH = pane.height;
      pnlSoftness = pane.clipSoftness.y;
    }
    
    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds( svRoot, prefab.transform, true );
    if ( horizontalScroll )
    {
      voHeight = bounds.size.x;
      voMinX = bounds.min.y;
      voMaxX = bounds.max.y;
    }
    else
    {
      voHeight = bounds.size.y;
      voMinX = bounds.min.x;
      voMaxX = bounds.max.x;
    }
    UIWidget[] widgets = prefab.GetComponentsInChildren<UIWidget>( true );
    UIWidget firstWgt = widgets[0];
    
    // center2Top is the distance from the prefab's pivot to its leading edge. voPadding is the
    // pivot coordinate that puts row 0's leading edge at the panel's leading edge, inset by the
    // clip softness.
    if ( horizontalScroll )
    {
      center2Top = bounds.min.x - (prefab.transform.localPosition.x);
      voPadding = -pane.width/2 - center2Top + pane.clipSoftness.x;
    }
    else
    {
      center2Top = bounds.max.y - (prefab.transform.localPosition.y);
      voPadding = pane.height/2 - center2Top - pane.clipSoftness.y;
    }

    // Example: panel 500 and item 120 give ceil(4.17) = 5 visible, and with 3 extras the pool
    // holds 8.
    nofVisibles = Mathf.CeilToInt( panelH / voHeight );

    //! 描画しきれない分を考慮するのと、マージンを含めて計算するために、数をプラスする
    int nofCloneObjs = nofVisibles + nofExtraVos; 
    
    IsvViewObj[] retObjs = new IsvViewObj[nofCloneObjs];
    prefabName = prefab.name;
    prefab.SetActive( true );
    // The prefab is activated and used as the first pooled object, not kept as a hidden template.
    retObjs[0] = constructorCb( prefab.transform, 0, 0 );

    for( int i=1; i<nofCloneObjs; ++i )
    {
      GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
      Transform tran = go.transform;

      tran.parent = svRoot; // ここへの規定が変更になったら、他のInspectorでも見なければ行けない

      tran.localScale = prefab.transform.localScale;
      tran.localPosition = prefab.transform.localPosition;
      tran.localRotation = prefab.transform.localRotation; 
      
      if ( horizontalScroll )
      {
        retObjs[i] = constructorCb( tran, -(voHeight*i), 0 );
      }
      else
      {
        retObjs[i] = constructorCb( tran, 0, -(voHeight*i) );
      }
    }

    return retObjs;
  }


  /*
   * rngS, rngEが、dataLenによって
   * データが足りない場合
   * */
  void AdjustDisplayRange( ref int rngS, ref int rngE, int dataLen )
  {
    // Swaps a reversed range so that rngS <= rngE.
    if ( rngE < rngS )
    {
      int tmp = rngE;
      rngE = rngS;
      rngS = tmp;
    }

    // A range past the data is moved back to end at dataLen, keeping its length where possible.
    // For example, 8..12 with dataLen 10 becomes 6..10, and 15..20 becomes 5..10. Starts are
    // clamped at 0.
    if ( dataLen < rngE )
    {
      if ( dataLen < rngS )
      {
        int rangeLen = rngE - rngS;
        rngS = dataLen - rangeLen;
        rngE = dataLen;
        if ( rngS < 0 )
          rngS = 0;
      }
      else
      {
        int shift = rngE - dataLen;
        rngS = rngS - shift;
        rngE = dataLen;
        if ( rngS < 0 )
          rngS = 0;
      }
    }
  }

  /// <summary>
  /// Distance scrolled along the axis, measured from the clip origin so that it is independent of
  /// the recentering done in Init.
  /// </summary>
  private float syy
  {
    get{
      if ( mHorizontalScroll )
      {
        return -mSvRoot.localPosition.x + mPanel.baseClipRegion.x;
      }
      return mSvRoot.localPosition.y - mPanel.baseClipRegion.y;
    }
  }

  /// <summary>
  /// Converts the scroll distance into a row range. The start looks two rows behind the visible
  /// top.
  /// </summary>
  private void CurrentDispArea( out int startDidx, out int endDidx,
                                bool includeInvisible = false, bool shiftForward = true )
  {
    float syy = this.syy;
    float eyy = syy + mPanelWH;

    syy -= (mVoWH*2);

    // Example: scroll 450, pitch 100 and panel 300 give a start of (450-200)/100 = 2 and an end of
    // 750/100 = 7.
    startDidx = (int)(syy / mVoWH );
    endDidx = (int)( eyy/ mVoWH );

    // With includeInvisible the range is the whole pool, start up to start+mVObjLen. shiftForward
    // moves it back to end at the last item. For example, a pool of 6 with 7 items turns 2..8 into
    // 0..6.
    if ( includeInvisible )
    {
      if ( !mRepeatMode && startDidx < 0 )
        startDidx = 0;

      endDidx = startDidx + mVObjLen;
      if ( !mRepeatMode && shiftForward && mDObjLen <= endDidx )
      {
        startDidx = startDidx - (endDidx - (mDObjLen-1));
        endDidx = mDObjLen-1;
      }
    }
    else
    {
      if ( startDidx < 0 )
        startDidx = 0;

      if ( mDObjLen-1 < endDidx )
        endDidx = mDObjLen-1;
    }
  }
  //下記、オリジナルメソッド
  private void CurrentDispAreaOld( out int startDidx, out int endDidx )
  {
    // Visible rows only, clamped to the data.
    CurrentDispArea( out startDidx, out endDidx, false, true );
  }

  /// <summary>
  /// Row to coordinate. Vertical rows go downward from mVoPadding, for example pitch 100 and
  /// padding 50 put row 3 at -250. Horizontal rows go rightward.
  /// </summary>
  private float GenY( int i )
  {
    if ( mHorizontalScroll )
    {
      return mVoWH * i + mVoPadding ;
    }
    return -mVoWH * i + mVoPadding ;
  }

  /// <summary>
  /// Inverse of GenY, truncated toward zero. For example, -250 gives (-300)/-100 = 3.
  /// </summary>
  private int RevertY( float y ){
    if ( mHorizontalScroll )
    {
      return (int)((y - mVoPadding)/mVoWH);
    }
    return (int)((y - mVoPadding)/-mVoWH);
  }

  public void ResetPos()
  {
    mScrollView.ResetPositionHack( 1 );
  }

  /// <summary>
  /// Sets the drag area's enabled flag to the inverse of value.
  /// </summary>
  public void SetScrollEnbale( bool value )
  {
    mPanelDrager.enabled = !value;
  }

  // scrolldに対抗して、top列目のポジションに移動する
  private void Shift2Top( int nofShifts )
  {
    int startDidx, endDidx;

    CurrentDispArea( out startDidx, out endDidx, false, true );
    int vStartIdx, vEndIdx;
    CurrentDispArea( out vStartIdx, out vEndIdx, true, true );

    int diffStart = startDidx - vStartIdx;
    int diffEnd = vEndIdx - endDidx;

    // Acts only when the pool extends more than one row past the last visible row. Each shift
    // repositions one object and, for vertical lists, moves the root by one pitch, then recomputes
    // mLastPassed from the new root position.
    if ( 1 < diffEnd )
    {
      for( int i=0; i < nofShifts; ++i )
      {
        var next = vEndIdx - mVObjLen;

        MoveVobjToIdx( mVObjs[vEndIdx%mVObjLen], next, false );
        ++vEndIdx;

        float syy;
        if ( mHorizontalScroll )
        {
          syy = -mSvRoot.localPosition.x - (mVoWH*2);
        }
        else
        {
          Vector3 pos = mSvRoot.localPosition;
          pos.y += mVoWH;
          mSvRoot.localPosition = pos;
          syy = mSvRoot.localPosition.y - (mVoWH*2);
        }

        mLastPassed = (int)(syy / mVoWH );
      }
    }
  }

  private void Shift2Bottom( int nofShifts )
  {
    int startDidx, endDidx;

    CurrentDispArea( out startDidx, out endDidx, false, true );
    
    int vStartIdx, vEndIdx;
    CurrentDispArea( out vStartIdx, out vEndIdx, true, true );

    int diffStart = startDidx - vStartIdx;
    int diffEnd = vEndIdx - endDidx;

    // Mirror of Shift2Top. It acts when the pool starts more than one row before the first visible
    // row, and moves the root the other way.
    if ( 1 < diffStart )
    {
      for( int i=0; i < nofShifts; ++i )
      {
        var next = vStartIdx + mVObjLen;

        MoveVobjToIdx( mVObjs[vStartIdx%mVObjLen], next, false );
        
        ++vStartIdx;

        // 実際のポジションを変えていく
        float syy;
        if ( mHorizontalScroll )
        {
          syy = -mSvRoot.localPosition.x - (mVoWH*2);
        }
        else
        {
          Vector3 pos = mSvRoot.localPosition;
          pos.y -= mVoWH;
          mSvRoot.localPosition = pos;
          syy = mSvRoot.localPosition.y - (mVoWH*2);
        }
        mLastPassed = (int)(syy / mVoWH );
      }
    }
  }

  /// <summary>
  /// Per-frame driver. Its order matters: pending activation, removal states (which end the frame
  /// early), fade and deferred reload, list-end callback, repeat-mode tracking, then recycling of
  /// view objects when a row boundary is crossed.
  /// </summary>
  public void Step()
  {
    ActivateStep();

    bool listEnd;
    if ( mHorizontalScroll )
    {
      // True when the scroll offset is within three pitches of the drag area's far end minus one
      // panel length.
      listEnd = (mPanelDrager.width - mPanel.width) <= (-mSvRoot.localPosition.x + (mVoWH*3));
    }
    else
    {
      listEnd = (mPanelDrager.height - mPanel.height) <= (mSvRoot.localPosition.y + (mVoWH*3));
    }   

    int dEnd;
    int cidx = 0;

    //mDObjLenではなく、本来のLengthを使わないと、不想定な値になる
    dEnd = mDObjLen;
    if ( mDObjLen < dEnd )
      dEnd = mDObjLen + 1; // mDObjはenableでないが、本来の意味である文字を指し示すのにはプラス1の値である
    
    if ( cidx < 0 )
      cidx = 0;

    if ( mState == State.None )
    {
      return;
    }
    else if ( mState == State.RemoveAtGenClone )
    {
      // The removal spends one frame here before its animation starts stepping.
      mPanelDrager.enabled = true;
      mState = State.RemoveAtAnim;
      return;
    }
    else if ( mState == State.RemoveAtAnim )
    {
      // When the animation finishes, the drag area is resized for the shorter list before the
      // state advances.
      if ( mRemoveAnim.Step() )
      {
        UpdateDrager( cidx, dEnd );
        mPanelDrager.enabled = false;
        mState = State.RemoveAtAnimEnd;
      }
      return;
    }
    else if ( mState == State.RemoveAtAnimEnd )
    {
      // Clamps the scroll view back within its bounds, since the list may now be shorter than the
      // current offset allows.
      mRemoveAnim = null;
      if ( mNeedScrollDnAfterRemove )
      {
        mNeedScrollDnAfterRemove = false;
      }

      mScrollView.RestrictWithinBounds( false );
      mState = State.Normal;
      return;
    }


    if ( mAlphaEv == null )
    {
      return;
    }

    // When the fade reaches 0, a reload queued by DeactiveUpdateActivate runs; otherwise the panel
    // is disabled.
    if ( mAlphaEv.Step() )
    {
      var a = mAlphaEv.Get();
      mPanel.alpha = a;

      if ( a == 0 )
      {
        if ( -1 < mShowInx )
        {
          if ( mTmpDObjs != null )
          {
            // The range arguments stored by DeactiveUpdateActivate select what is loaded, and the
            // start index, given in the full array, is moved into that range.
            SetDataObjs( mTmpDObjs, mTmpRangeS, mTmpRangeE );
          }
          Activate( false, mShowInx - mTmpRangeS );
        }
        else
        {
          mPanel.gameObject.SetActive( false );
        }
      }
    }

    if ( listEnd && mOnListEndCallback != null )
    {
      mOnListEndCallback();
      mOnListEndCallback = null;
    }

    // In repeat mode the drag area follows the root so that dragging never reaches an edge.
    if ( mRepeatMode )
    {
      if ( mHorizontalScroll )
      {
        mPanelDrager.x = -mSvRoot.localPosition.x - mPanelWH;    
      }
      else
      {
        mPanelDrager.y = -mSvRoot.localPosition.y + mPanelWH;    
      }

      // Every 3 seconds, unless the user is dragging, centers the pooled object after the
      // currently centered one in pool order.
      if ( mAutoNext && mNextTimer < Time.time )
      {
        mNextTimer = Time.time + 3;
        if ( !mScrollView.isDragging )
        {      
          var center = mScrollView.centerOnChild.centeredObject;
          Transform nextT = null;
          for( int i=0; i<mVObjLen; ++i )
          {
            if ( center == mVObjs[i].go )
            {
              nextT = mVObjs[(i+1)%mVObjLen].tran;
              break;
            }
          }
          mScrollView.centerOnChild.CenterOn( nextT );
        }
      }
    }

    // mRepeatModeの時には適用したくない計算
    if ( !mRepeatMode && dEnd <= mVObjLen )
    {
    }
    else
    {
      // Outside repeat mode, a list that fits within the pool is never recycled. Otherwise, a
      // change in the row crossed triggers RearrangeVObjs, with colMin 0 and a colMax of data
      // count minus pool size.
      float syy = this.syy - (mVoWH*2);
      int cp = (int)(syy / mVoWH );
      if ( cp == mLastPassed )
      {
        if ( doMsg )
        {
          doMsg = false;
        }
      }
      else
      {
        doMsg = true;
        RearrangeVObjs( mLastPassed, cp, dEnd-mVObjLen, cidx );
      }
    }
  }
  

  /// <summary>
  /// Wraps any index into 0..len-1, with 0 for an empty list. For example, -1 with len 5 gives
  /// (5-1)%5 = 4, and -5 gives 0.
  /// </summary>
  private int Repeat( int i, int len )
  {
    if ( len == 0 )
      return 0;

    if ( i < 0 )
    {
      return (len - (i * -1 % len))%len;
    }
    else
    {
      return i % len;
    }
  }

  /// <summary>
  /// Moves c toward e one row per iteration. Scrolling forward, the object that held row c-1 moves
  /// to row c-1+mVObjLen. Scrolling back, the object that held row c+mVObjLen moves to row c.
  /// Outside repeat mode the loop stops at the list bounds.
  /// </summary>
  private void RearrangeVObjs( int c, int e, int _colMax, int colMin )
  {
    int max = e;
    //! もし1個のmoveを超えた表示が必要だったらjumpが入りそうだから
    //  下方向に動きたいけど一個先の番号(positive)にしか動けなくなる
    var diff = c == e? 0 : c<e? 1 : -1;
        // positive or negative
    var positive = 0<diff;

    while( c != e )
    {
      c += diff;
      max = c;

      // mLastPassed is updated before the bounds check, so it follows the scroll even when no
      // object moves.
      mLastPassed = max;

      if ( !positive )
      {
        ++max;
      }
      
      // repeat
      if ( mRepeatMode )
      {
      }
      else if ( max <= colMin || _colMax < max )
      {
        // colMin mustnot be -1
        return;
      }

      // Example with a pool of 6: going forward from 2 to 3, slot 2 moves from row 2 to row 8.
      // Going back from 3 to 2, slot 2 moves from row 8 to row 2. With 10 items colMax is 4, so
      // the last forward move places row 9.
      var nextdir = max - 1;
      var destIdx = nextdir + mVObjLen;
      if ( !positive )
      {
        var tmp = nextdir;
        nextdir = destIdx;
        destIdx = tmp;
      }

      // destIdxを最終的に決める。ループしない時、ここで範囲を設定する
      var vIdx = mRepeatMode? Repeat(destIdx%mVObjLen,mVObjLen): destIdx%mVObjLen;
      var vObj = mVObjs[vIdx];

      MoveVobjToIdx( vObj, destIdx, false );
    }
  }


  /* debug code, this function enable to get the object name on Debug mode.
   * */
  private string dbgPanelIdx
  {
    get{
      string rName = mSvRoot.name;
      string pName = mSvRoot.parent.name;
      // Builds a label from the last character of the parent's name and the last character of the
      // root's name.
      string ret = "["+ pName.Substring( pName.Length-1 ) +"]"+ "["+ rName.Substring(rName.Length-1) +"]";
      return ret;
    }
  }
}
