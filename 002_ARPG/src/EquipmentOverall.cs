/*
 * Drives an equipment warehouse sell screen. The player picks cards from a scrolling list, sees
 * the summed price, and confirms the sale in a second dialog. The component keeps two nested views
 * in static fields, and they are created at different times. Awake builds the confirmation view
 * and hides the object; Show builds the list view on first use and slides it in. Each Update lets
 * the list view animate and scroll, then polls the confirmation view's pending sale request. The
 * two views reach each other through those statics, so both exist only between Show and Uninit.
 */
using UnityEngine;

public class EquipmentOverall : MonoBehaviour
{
    // in the show-detail mode, camera is disabled,
    // so keep a ref to the camera to manipulate the "clipRange"
    public Camera m_camera = null;
    public GameObject m_cardPrefab = null;

    /// <summary>
    /// Forwards to the static CardObjHolder.mode, so the value is shared by every holder and not
    /// kept per component. The list view's Show checks it to decide whether the money, price and
    /// rare-stone panels appear.
    /// </summary>
    public CardObjHolder.MODE mode
    {
        get
        {
            return CardObjHolder.mode;
        }

        set
        {
            CardObjHolder.mode = value;
        }
    }

    /// <summary>
    /// Reads through the static list view, which Show creates, so this is only usable after the
    /// first Show.
    /// </summary>
    public System.Collections.Generic.List<CardData> baseCardsData
    {
        get
        {
            return mItemSelectView.BaseCardsData;
        }
    }

    /// <summary>
    /// Static, so the nested classes reach the single live instance of each view by class name.
    /// Uninit on any component clears them for all.
    /// </summary>
    private static ItemSelectView mItemSelectView = null;
    private static DoubleConfirmView mDoubleConfirmView = null;
    private static bool mHasRare;
    /// <summary>
    /// Per-instance guard that lets Init and Uninit each do their work only once per pairing.
    /// </summary>
    private bool mInited = false;

    /// <summary>
    /// Init leaves the object inactive, so nothing is visible until Show is called.
    /// </summary>
    void Awake ()
    {
        // 初期化(Scene切り替えもあるし)
        Init();
    }

    /// <summary>
    /// Makes the next list build recache and reset the selection. It does nothing before the list
    /// view exists.
    /// </summary>
    public void InitAndResetSelection ()
    {
        if (mItemSelectView != null)
            mItemSelectView.InitAndResetSelection ();
    }

    /// <summary>
    /// A second call returns at once, so calling Init again after a scene change doesn't build a
    /// second confirmation view. Only the confirmation view is built here; the list view waits for
    /// Show, because its constructor needs the camera and builds the whole card pool.
    /// </summary>
    public void Init()
    {
        if (mInited == true)
        {
            return;
        }

        mInited = true;
        mDoubleConfirmView = new DoubleConfirmView (transform, m_cardPrefab);

        // 一時非表示
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Activating the object before creating the list view is safe because Update only runs on a
    /// later frame, and by then mItemSelectView is set. Repeat calls reuse the existing view and
    /// only restart its enter animation.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        if (mItemSelectView == null)
            mItemSelectView = new ItemSelectView (transform, m_cardPrefab, m_camera);
        SetBeginAnim();
    }

    /// <summary>
    /// Order per frame: the list view steps its fade and scrolling first, then the confirmation
    /// view checks whether the sale request finished.
    /// </summary>
    void Update()
    {
        mItemSelectView.Update ();
        mDoubleConfirmView.TransactionPending ();
    }

    /// <summary>
    /// Answers a return request. While the confirmation dialog is open, it is closed as if Cancel
    /// was pressed, and false keeps the caller on this screen. If the screen is active, the exit
    /// animation starts and true is returned. Before Init, or while inactive, it simply returns
    /// true.
    /// </summary>
    public bool IsAbleToQuitElseTryTo ()
    {
        if (mDoubleConfirmView == null)
            return true;
        else if (mDoubleConfirmView.IsShown ())
        {
            // cancel confirmation
            mDoubleConfirmView.CancelClicked ();
            return false;
        }
        else if (gameObject.activeSelf)
        {
            SetEnd ();
            return true;
        }
        else
            return true;
    }

    /// <summary>
    /// Opens the detail screen for the card at this index in the player's card stock.
    /// </summary>
    private void DetailCard(int idx)
    {
        mItemSelectView.DetailCard(idx, true);
    }

    /// <summary>
    /// Opens the sort window rather than stepping the sort directly; the new order is applied when
    /// that window closes.
    /// </summary>
    public void SetSortType()
    {
        mItemSelectView.NextSortType();
    }

    /// <summary>
    /// Returns the first selected card, so callers need at least one card in the selection.
    /// </summary>
    public CardData GetBaseCardData ()
    {
        return mItemSelectView.BaseCardsData[0];
    }

    private void SetBeginAnim()
    {
        mItemSelectView.OnEnable ();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both views end together. The confirmation view drops its pending-request flag and hides, and
    /// the list view clears the selection, slides out and deactivates the root object.
    /// </summary>
    public void SetEnd()
    {
        SetEndAnim();
    }

    private void SetEndAnim()
    {
        mDoubleConfirmView.End ();
        mItemSelectView.End();
    }

    /// <summary>
    /// Logs the object name, then deactivates the object, reaching the same end state as Hide.
    /// </summary>
    public void EventSetActiveFalse()
    {
        Dorbetor.Log.d(name + ": Set Active false.");
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Uninit();
    }

    /// <summary>
    /// Runs its body only once per Init. The list view may still be null if Show was never called,
    /// which is why only that view is checked.
    /// </summary>
    public void Uninit()
    {
        if (mInited == false)
        {
            return;
        }
        mInited = false;

        mDoubleConfirmView.Uninit ();
        mDoubleConfirmView = null;
        if (mItemSelectView != null)
        {
            mItemSelectView.Uninit ();
            mItemSelectView = null;
        }
    }

    /// <summary>
    /// Second-step dialog. It shows thumbnails of the selected cards, the total and a rarity
    /// warning. On Confirm it sends one sell request for all selected ids. Then, polled from
    /// Update, it waits for the request to finish and shows a result dialog. mTransactionStarted
    /// ties the two halves: it is set when the request goes out and cleared when the request
    /// manager reports it is idle.
    /// </summary>
    private class DoubleConfirmView
    {
        private GameObject mCardPrefab;
        private GameObject mDoubleConfirm;
        private Transform mWindowWrapper;
        private GameObject mCardsSelling;
        private GameObject mContainsRareGo;
        private UILabel mContainsRareLbl;
        private UILabel mSellingReportLabel;
        /// <summary>
        /// True from the moment a sell request is sent until TransactionPending sees it finish. It
        /// blocks a second Confirm and gates the polling.
        /// </summary>
        private bool mTransactionStarted;

        /// <summary>
        /// Looks up children by fixed names under the component's transform, so the prefab must
        /// contain DoubleConfirm/WindowWrapper with these children. The two buttons are wired once
        /// here.
        /// </summary>
        public DoubleConfirmView (Transform trans, GameObject cardPrefab)
        {
            mCardPrefab = cardPrefab;
            mDoubleConfirm = trans.Find("DoubleConfirm").gameObject;
            mWindowWrapper = mDoubleConfirm.transform.Find ("WindowWrapper");
            
            mCardsSelling = mWindowWrapper.Find("CardsSelling").gameObject;
            mContainsRareGo = mWindowWrapper.Find("RareIncludedIndicator").gameObject;
            mContainsRareLbl = mContainsRareGo.GetComponent<UILabel> ();
            mSellingReportLabel = mWindowWrapper.Find("SellingReport").GetComponent<UILabel>();
            
            EventListener.Get(mWindowWrapper.Find("DoubleConfirmBtn").gameObject).mOnClick = ConfirmClicked;
            EventListener.Get(mWindowWrapper.Find("CancelConfirmBtn").gameObject).mOnClick = CancelClicked;
            
            mTransactionStarted = false;
        }

        public void Uninit ()
        {
            mCardPrefab = null;
        }

        private void ConfirmClicked(GameObject go)
        {
            TransactionProceeds ();
        }

        /// <summary>
        /// Parameterless form so the outer component can cancel without a clicked GameObject.
        /// </summary>
        public void CancelClicked()
        {
            CancelClicked (null);
        }

        /// <summary>
        /// Hides the dialog, which removes the thumbnails, and has the list view re-register its
        /// keyboard/gamepad view. The selection stays as it was, so the player can adjust it and
        /// confirm again.
        /// </summary>
        private void CancelClicked(GameObject go)
        {
            Hide();
            EquipmentOverall.mItemSelectView.CancelSellingCb ();
        }
        
        /// <summary>
        /// The early return makes extra clicks do nothing while a request is in flight.
        /// </summary>
        private void TransactionProceeds ()
        {
            if (mTransactionStarted == true)
                return;

            // Colliders are disabled before the request so no other button can be pressed until
            // the response; TransactionPending turns them back on.
            KeyboardGamepad.EnablingColliders (false, float.MaxValue);

            // All selected card ids go into a single request, in selection order.
            System.Collections.Generic.List<long> hashIds = new System.Collections.Generic.List<long> ();

            System.Collections.Generic.List<CardData> baseCardsData = EquipmentOverall.mItemSelectView.BaseCardsData;
            for (int ii = 0, ll = baseCardsData.Count; ll > ii; ++ii)
                hashIds.Add (baseCardsData[ii].id);

            MonoSingleton<RequestManager>.GetInstance ().RequestOrderSellCard (hashIds, true);

            mTransactionStarted = true;
            
            // The tutorial step flag is saved as soon as the request is sent, without waiting for
            // the response.
            Singleton<LocalSaveData>.GetInstance ().SetSeqTutFlag (GameData.SEQ_TUTORIAL_FLAG.PLAY_WAREHOUSE_EQUIP);
        }

        /// <summary>
        /// Polled every frame from EquipmentOverall.Update, and it returns at once unless a sale
        /// was sent. Once the request manager is idle, it clears the flag, re-enables input, starts
        /// the list reload, opens the success dialog and rewrites that dialog's body text.
        /// </summary>
        public void TransactionPending ()
        {
            if (mTransactionStarted == false)
                return;

            if (MonoSingleton<RequestManager>.GetInstance ().GetIsRequesting () == false)
            {
                mTransactionStarted = false;

                KeyboardGamepad.EnablingColliders (true, float.MaxValue);
                
                // ReloadTheList only clears a flag and starts the fade. The rebuild that resets
                // the selection runs in ReloadListAnim on a later Update, so the sums below are
                // still taken over the cards just sold.
                EquipmentOverall.mItemSelectView.ReloadTheList ();

                // Open comes first because the body text is then read back from the opened window,
                // filled in and written back.
                MonoSingleton<CommonWindow>.GetInstance ().Open("WarehouseCnfSell", TransactionSucceed, null);
                
                //売却成功報告ダイアログの成型
                UserStatus userStatus = Singleton<UserStatus>.GetInstance ();
                string fromDialog = MonoSingleton<CommonWindow>.GetInstance ().GetBodyStr ();
                int rareSpiritReturn = 0;
                int nowCurrentAmount = 0;
                // The balance is read from the player state at the frame the request manager
                // became idle.
                int beforeCurrentAmount = userStatus.playerState.money;
                int sellingPrice = 0;

                System.Collections.Generic.List<CardData> baseCardsData = EquipmentOverall.mItemSelectView.BaseCardsData;
                for (int ii = 0, ll = baseCardsData.Count; ll > ii; ++ii)
                {
                    rareSpiritReturn   += baseCardsData [ii].rareSpirit;
                    sellingPrice       += baseCardsData [ii].price;
                }
                
                //リアスピ獲得表示 tag:[RStone]
                string startTag = "[RStone]";
                string endTag = "[/RStone]";

                // With no rare spirits, the whole tagged section is cut out, tags included, so
                // "A[RStone]B[/RStone]C" becomes "AC". Otherwise only the two tags are dropped and
                // [stoneNum] receives the total.
                if (rareSpiritReturn == 0)
                {
                    int startPos = fromDialog.IndexOf(startTag);
                    int endPos = fromDialog.IndexOf(endTag);
                    fromDialog = fromDialog.Substring (0, startPos) + fromDialog.Substring (endPos + endTag.Length);
                }
                else
                {
                    fromDialog = fromDialog.Replace(startTag, string.Empty);
                    fromDialog = fromDialog.Replace(endTag, string.Empty);
                    fromDialog = fromDialog.Replace("[stoneNum]", rareSpiritReturn.ToString ());
                }

                //所持白金表示
                nowCurrentAmount = beforeCurrentAmount - sellingPrice;
                // [BFlora] receives the balance minus the summed price, and [AFlora] the balance
                // itself. With a balance of 1500 and prices of 200 and 300, they become 1000 and
                // 1500.
                fromDialog = fromDialog.Replace("[BFlora]", nowCurrentAmount.ToString());
                fromDialog = fromDialog.Replace("[AFlora]", beforeCurrentAmount.ToString());

                MonoSingleton<CommonWindow>.GetInstance().SetBodyColor (ArpgExtensions.mColorWhite);
                MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(fromDialog);
                
            }   // end of request for mutiple card sell done
        }

        /// <summary>
        /// Callback of the success dialog. It clears the total label, slides the confirm button
        /// away, lets the next list build reset the selection, closes this dialog and clears the
        /// selection.
        /// </summary>
        private void TransactionSucceed ()
        {
            //Reset
            EquipmentOverall.mItemSelectView.SellingForLabel.text = "0";
            EquipmentOverall.mItemSelectView.ActivateConfirmBtn (false);
            
            // パラメータを表示する時に再度リストの作り直しをするため
            CardObjHolder.mDontResetSelection = false;

            Hide ();
            EquipmentOverall.mItemSelectView.ResetSelections ();
        }

        /// <summary>
        /// The first time, this registers a keyboard/gamepad view with Confirm, Cancel and the
        /// menu's return button; afterwards it restarts that view. Then it clears any stale request
        /// flag, builds one thumbnail per selected card and fills the texts.
        /// </summary>
        public void Show()
        {
            // configure in the right order

            // keyboard & gamepad

            KeyboardGamepad.ViewIds view_id = KeyboardGamepad.ViewIds.MY_ROOM_EQ_WAREHOUSE_CONFIRM_START;

            if (KeyboardGamepad.ViewExist (view_id) == false)
            {
                KeyboardGamepad.StartAView (
                    view_id,
                    new Collider[] {
                        mWindowWrapper.Find("DoubleConfirmBtn").collider,
                        mWindowWrapper.Find("CancelConfirmBtn").collider,
                        
                        ArpgExtensions.BrutalFind (GameObject.Find("MenuPanel"),
                                                   "MenuBg/BtnReturnFrame/ReturnBtn", true).collider
                    },
                    true,
                    false);
            }
            else
            {
                KeyboardGamepad.RestartExistView (view_id);
            }


            // other settings

            mTransactionStarted = false;
            
            
            //ここで確認画面にカードのテクスチャを表示
            mDoubleConfirm.SetActive (true);

            // Thumbnails sit in a grid of five per row. Column spacing is xDistance / 4 = 109 and
            // row spacing is yDistance = -94. Card 7 gets xRatio 2/4 = 0.5 and yRatio 1, landing
            // at (0, -64); card 0 is at (-218, 30) and card 4 at (218, 30).
            float xLeftStart = - 218.0f;
            float xRightEnd = 218.0f;
            
            float xDistance = xRightEnd - xLeftStart;
            
            float yTopStart = 30.0f;
            float yDownEnd = -64.0f;
            
            float yDistance = yDownEnd - yTopStart;

            // Keeps the highest rarity seen in the loop, so one rare card among commons is enough
            // to trigger the warning below.
            CardData.RARITY currentRarity = CardData.RARITY.N;

            for (int ii = 0, ll = EquipmentOverall.mItemSelectView.BaseCardsData.Count; ll > ii; ++ii)
            {
                // The card comes from the stock through CardObjHolder.mSelectedCardsIdx, while the
                // loop count comes from BaseCardsData. Both must therefore describe the same
                // selection with the same count.
                CardData cd = Singleton<UserStatus>.GetInstance().cardStock[CardObjHolder.mSelectedCardsIdx[ii]];
                GameObject workarea = new GameObject ("tmp" + ii);
                UITexture texture = workarea.AddComponent<UITexture> ();
                
                workarea.transform.parent = mCardsSelling.transform;
                // The object starts at a tiny scale while the icon texture is requested, and is
                // set back to one after the widget is sized.
                workarea.transform.localScale = new Vector3 (0.0018f, 0.0018f, 1.0f);

                float xRatio = (ii % 5) / 4.0f;
                float yRatio = (ii / 5) / 1.0f;
                workarea.transform.localPosition = new Vector3 (xLeftStart + (xDistance * xRatio), yTopStart + (yDistance * yRatio), 0.0f);

                new TextureAssetCallBack (ref texture, string.Empty, cd.fileIconS, null, false);

                // The widget is pushed 5030 depth steps up so the icon draws above the dialog, and
                // it is forced to a 90 by 90 square.
                UIWidget wdgt = workarea.GetComponent<UIWidget> ();
                wdgt.depth += 5030;
                wdgt.height = wdgt.width = 90;
                
                workarea.transform.localScale = Vector3.one;

                //もし選択したものの中に高レアが一枚でもあったら、
                //確認ダイアログのレア警告を目立たせる
                if (currentRarity < cd.rarity)
                    currentRarity = cd.rarity;
            }

            //売却報告
            mSellingReportLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("MenuWarehouseCardSellDialog", true)
                .Replace("[num]", EquipmentOverall.mItemSelectView.BaseCardsData.Count.ToString ())
                .Replace("[sell4]", EquipmentOverall.mItemSelectView.SellingForLabel.text);

            //High Rarity Check
            if (currentRarity >= CardData.RARITY.R)
            {
                // Reached only when the highest rarity is R or above; [rty] receives that rarity's
                // enum name.
                mContainsRareGo.SetActive (true);
                mContainsRareLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("MenuWarehouseCardSellWarning", true)
                    .Replace ("[rty]", currentRarity.ToString ());
            }
            else
            {
                // Hidden explicitly so a warning from an earlier, rarer selection doesn't linger.
                mContainsRareGo.SetActive (false);
            }
        }

        /// <summary>
        /// Keyboard/gamepad input is handed off only when the dialog was actually visible, so
        /// calling Hide on a closed dialog leaves the current view alone.
        /// </summary>
        public void Hide()
        {
            if (IsShown() == true)
            {
                KeyboardGamepad.DisableTillNextView ();
            }
            
            //消えるときにリストに張り付いたオブジェクトを消さないと表示が残る
            Transform trans = mCardsSelling.transform;
            // Show creates new thumbnails each time, so they are destroyed here. Unity defers
            // Destroy until the end of the frame, so childCount and the indices stay valid through
            // the loop.
            for (int ii = 0, ll = trans.childCount; ii < ll; ++ii)
                Object.Destroy (trans.GetChild (ii).gameObject);

            mDoubleConfirm.SetActive(false);
        }

        /// <summary>
        /// False before the dialog object is found and while it is inactive.
        /// </summary>
        public bool IsShown ()
        {
            if (mDoubleConfirm == null)
                return false;

            return mDoubleConfirm.activeSelf;
        }

        /// <summary>
        /// Unlike Hide, this leaves thumbnails and input untouched. It only drops a pending-request
        /// flag and deactivates the dialog.
        /// </summary>
        public void End()
        {
            mTransactionStarted = false;
            mDoubleConfirm.SetActive(false);
        }
    }

    // ************************************************************
    //  Item-Select View
    // ************************************************************
    private class ItemSelectView
    {
        private GameObject mCardPrefab;
        private GameObject mRootObj;
        private GameObject mCardListObj;
        private GameObject mCardListPosObj;
        private GameObject mConfirmBtn;
        private GameObject mMoneyAtHandObj;
        private UILabel mMoneyAtHandLabel;
        private GameObject mSellingForObj;
        private UILabel mSellingForLabel;
        private GameObject mRareStoneObj;
        private UILabel mRareStoneLabel;
        private GameObject mSortFrameObj;
        private UIScrollView mDragablePanel;
        private GameObject mExpandingBtnObj;
        private GameObject mExpandingBadgeObj;
        private UILabel mNofItemsWrapperLbl;
        private UIPanel mScrollPanel;

        /// <summary>
        /// Details for every card in the stock, rebuilt by CardObjHolder.CacheCardDetails whenever
        /// mIsInitialized is false.
        /// </summary>
        private System.Collections.Generic.List<CardDetail> mDObjs = new System.Collections.Generic.List<CardDetail> ();
        /// <summary>
        /// The subset that survives the type and attribute filters; it is handed with the pool to
        /// the populate, scrolling and lock-refresh calls.
        /// </summary>
        private System.Collections.Generic.List<CardDetail> mFilteredDObjs = new System.Collections.Generic.List<CardDetail>();
        /// <summary>
        /// Pool of card objects created once by DupCards in the constructor; GetCardGos exposes
        /// their GameObjects.
        /// </summary>
        private CardObjHolder[] mVObjs;
        /// <summary>
        /// False means the next InitCardList or ReloadListAnim recaches mDObjs from the stock.
        /// </summary>
        private bool mIsInitialized;
        private MenuSortCondition.SortMethod[] mSortMethodFilter;
        private MenuSortCondition.Type[] mSortTypeFilter;
        /// <summary>
        /// Cards currently selected for sale. The totals in SelectCard, the thumbnails and the sell
        /// request are all built from it.
        /// </summary>
        private System.Collections.Generic.List<CardData> mBaseCardsData = new System.Collections.Generic.List<CardData> ();
        private UIWidget mScrollAreaHackWidget;
        /// <summary>
        /// Alpha of the list panel. It starts at 1 and ReloadTheList restarts it from 0.
        /// </summary>
        private CustomEase.EaseVal mReloadListAlphaEase = new CustomEase.EaseVal (1.0f, null);

        /// <summary>
        /// Finds children by fixed paths under SelectItem and wires the buttons. It then sizes the
        /// scroll clip to the screen, clones the card pool, shows the capacity, and fills the list.
        /// </summary>
        public ItemSelectView(Transform trans, GameObject cardPrefab, Camera _camera)
        {
            mCardPrefab = cardPrefab;

            Transform selectItemTran = trans.Find("SelectItem");
            mRootObj = trans.gameObject;
            mCardListPosObj = selectItemTran.Find("Anchor -Left/CardListPos").gameObject;
            mCardListObj = mCardListPosObj.transform.Find("CardList").gameObject;
            mDragablePanel = mCardListObj.GetComponent<UIScrollView>();
            mSortFrameObj = selectItemTran.Find("CardSortFrame").gameObject;
            mExpandingBtnObj = selectItemTran.Find ("ExpandingBtn").gameObject;
            EventListener.Get (mExpandingBtnObj).mOnClick = ExpandingBtnClicked;
            mNofItemsWrapperLbl = ArpgExtensions.BrutalFind (mExpandingBtnObj.transform, "NofItemsWrapper/Val", true).GetComponent<UILabel> ();
            mExpandingBadgeObj = ArpgExtensions.BrutalFind (mExpandingBtnObj, "MenuBadgeNormal", true);


            mConfirmBtn = selectItemTran.Find("ConfirmBtn").gameObject;
            mMoneyAtHandObj = selectItemTran.Find("MoneyAtHand").gameObject;
            mMoneyAtHandLabel = mMoneyAtHandObj.transform.Find("Val").GetComponent<UILabel>();
            mSellingForObj = selectItemTran.Find("SellingFor").gameObject;
            mSellingForLabel = mSellingForObj.transform.Find("Val").GetComponent<UILabel>();
            mSellingForLabel.text = "0";
            mRareStoneObj = selectItemTran.Find("RareStone").gameObject;
            mRareStoneLabel = mRareStoneObj.transform.Find("Val").GetComponent<UILabel>();
            mRareStoneLabel.text = "0";

            EventListener.Get(mConfirmBtn).mOnClick = ConfirmClicked;

            Object.Destroy (mCardListObj.transform.Find ("CardFrameMiddle").gameObject);

            //高さ調整仕込み
            //変数設定
            UIRoot uiRoot = NGUITools.FindInParents<UIRoot> (trans.gameObject);
            // The clip width is the screen width in UI units times the camera's viewport width,
            // and the clip centre is half of that, so the clip starts at the panel's left edge. At
            // 1280 pixels, an adjustment of 1 and a full-width camera, z = 1280 and x = 640.
            float adjust = uiRoot.GetPixelSizeAdjustment (Screen.height);

            mScrollPanel = mCardListObj.GetComponent<UIPanel>();
            Vector4 clipRange = mScrollPanel.clipRange;
            clipRange.z = Screen.width * adjust * _camera.rect.width;
            clipRange.x = clipRange.z * 0.5f;
            mScrollPanel.clipRange = clipRange;

            mScrollAreaHackWidget = CardObjHolder.AttachScrollAreaHack (mCardListObj);

            // Card objects are cloned from the prefab once here. SelectCard and DetailCardNew
            // become their select and detail callbacks.
            CardObjHolder.DupCards (ref mVObjs, mCardPrefab, trans, mCardListObj, 
                                    SelectCard, DetailCardNew);

            UpdateExpansionInfo ();

            InitCardList();

            FilterNPopulateCardList();
        }

        /// <summary>
        /// Drops the references and lets each pooled card release its own; the view is not usable
        /// afterwards.
        /// </summary>
        public void Uninit()
        {
            mCardPrefab = null;
            mRootObj = null;
            mCardListObj = null;
            mCardListPosObj = null;
            mConfirmBtn = null;
            mMoneyAtHandObj = null;
            mMoneyAtHandLabel = null;
            mSellingForObj = null;
            mSellingForLabel = null;
            mRareStoneObj = null;
            mRareStoneLabel = null;
            mSortFrameObj = null;
            mDragablePanel = null;
            mExpandingBtnObj = null;
            mExpandingBadgeObj = null;
            mNofItemsWrapperLbl = null;
            mScrollPanel = null;

            for (int i = 0, l = mVObjs.Length; i < l; ++i)
                mVObjs [i].Uninit ();
        }

        /// <summary>
        /// Marks the list stale and fades the panel in from 0; ReloadListAnim does the rebuild
        /// partway through that fade.
        /// </summary>
        public void ReloadTheList ()
        {
            mIsInitialized = false;
            mReloadListAlphaEase.To (0.0f, 1.0f, CustomEase.EaseFunc.QuadOutRecursive);
            mRareStoneLabel.text = "0";
        }

        public void InitAndResetSelection ()
        {
            mIsInitialized = CardObjHolder.mDontResetSelection = false;
        }

        /// <summary>
        /// Called every Update, and it acts only on frames where the ease steps. Once the fade
        /// passes 50% with the list stale, it clears the selection, recaches details from the stock
        /// and regenerates the list, so the swap happens while the panel is half transparent. On
        /// the other stepping frames it refreshes the equipped markers.
        /// </summary>
        public void ReloadListAnim ()
        {
            if (mReloadListAlphaEase.Step () == true)
            {
                mScrollPanel.alpha = mReloadListAlphaEase.Get ();

                if (mIsInitialized == false && mReloadListAlphaEase.GetProgress () > 0.5f)
                {
                    mIsInitialized = true;
                    ResetSelections();
                    CardObjHolder.CacheCardDetails (ref mDObjs, Singleton<UserStatus>.GetInstance ().cardStock);
                    GenCardList ();
                    CardObjHolder.UpdateScrollAreaHack (mScrollAreaHackWidget, 0);
                }
                else
                {
                    System.Collections.Generic.List<long> eqIds = Singleton<UserStatus>.GetInstance ().equipCardIds;
                    CardObjHolder.UpdateMyEqMarker (ref mDObjs, eqIds);
                }
            }
        }

        public System.Collections.Generic.List<CardData> BaseCardsData {
            get { return mBaseCardsData; }
            set { mBaseCardsData = value; }
        }

        public UILabel SellingForLabel {
            get { return mSellingForLabel; }
        }

        public System.Collections.Generic.List<CardDetail> CachedCardsDetail {
            get { return mDObjs; }
        }

        public System.Collections.Generic.List<CardDetail> FilteredCardsDetail {
            get { return mFilteredDObjs; }
        }

        public GameObject CardList {
            get { return mCardListObj; }
        }

        /// <summary>
        /// Collects the pooled GameObjects in pool order so ViewStart can register their colliders.
        /// </summary>
        public GameObject[] GetCardGos()
        {
            int cnt = mVObjs.Length;
            GameObject[] tbl = new GameObject[cnt];
            for (int ii = 0; ii < cnt; ++ii)
                tbl [ii] = mVObjs [ii].mGo;

            return tbl;
        }

        /// <summary>
        /// Picks one of four dialogs. If the warehouse cannot grow, it only informs. If the player
        /// owns expansion tickets, it offers to spend one, with [cost] 1 and [stock] the ticket
        /// count. Otherwise it compares the CP price with the player's CP. Enough CP opens a CP
        /// confirmation; too little opens a dialog whose accept callback starts a CP purchase. cnt
        /// holds the ticket count in the second branch and the CP balance in the third.
        /// </summary>
        public void ExpandingBtnClicked (GameObject go)
        {
            int cnt;

            if (Singleton<UserStatus>.GetInstance().playerState.IsWarehouseStillExpandable() == false)
            {
                CommonWindow commonWindow = MonoSingleton<CommonWindow> .GetInstance ();
                commonWindow.Open ("WarehouseEqExpandingMaxedOut", null, null);
                commonWindow.SetBodyStrAlign (UIWidget.Pivot.TopLeft);
            }
            else if (0 < (cnt = Singleton<UserStatus>.GetInstance().StdIdNum (StdId.ITEM_WH_EXPANDING_TICKET)))
            {
                int nofTickets = 1;

                // The request is sent only if the player accepts the dialog, and ExpandingSuccess
                // is passed as its completion callback.
                CommonWindow.CallBack ev = new CommonWindow.CallBack (
                     () =>
                     {
                         MonoSingleton<RequestManager>.GetInstance ().RequestEqWarehouseExpanding (ExpandingSuccess, nofTickets, true);
                     });

                CommonWindow commonWindow = MonoSingleton<CommonWindow>.GetInstance();
                commonWindow.Open ("WarehouseEqExpandingWzTicketConfirmation", ev, null);

                string bodyStr = commonWindow.GetBodyStr ();
                bodyStr = bodyStr.Replace ("[cost]", nofTickets.ToString ());
                bodyStr = bodyStr.Replace ("[stock]", cnt.ToString ());
                commonWindow.SetBodyStr (bodyStr);
                commonWindow.SetBodyStrAlign (UIWidget.Pivot.TopLeft);
            }
            else
            {
                int costCp = Singleton<UserStatus> .GetInstance ().playerHomePub.extCardStockCp;
                cnt = Singleton<UserStatus>.GetInstance().playerState.cp;
                if (costCp <= cnt)
                {
                    CommonWindow.CallBack ev = new CommonWindow.CallBack (
                            () =>
                            {
                                // Same request as the ticket branch, but with a ticket count of 0.
                                MonoSingleton<RequestManager>.GetInstance ().RequestEqWarehouseExpanding (ExpandingSuccess, 0, true);
                            });

                    CommonWindow commonWindow = MonoSingleton<CommonWindow>.GetInstance ();
                    commonWindow.Open ("WarehouseEqExpandingWzCpConfirmation", ev, null);

                    string bodyStr = commonWindow.GetBodyStr ();
                    bodyStr = bodyStr.Replace("[cost]", costCp.ToString ());
                    bodyStr = bodyStr.Replace("[stock]", cnt.ToString ());
                    commonWindow.SetBodyStr(bodyStr);
                    commonWindow.SetBodyStrAlign (UIWidget.Pivot.TopLeft);
                }
                else
                {
                    CommonWindow.CallBack ev = new CommonWindow.CallBack (OpenCpPurchase);

                    CommonWindow commonWindow = MonoSingleton<CommonWindow>.GetInstance ();
                    commonWindow.Open ("WarehouseEqExpandingProhibited", ev, null);

                    string bodyStr = commonWindow.GetBodyStr ();
                    bodyStr = bodyStr.Replace ("[cost]", costCp.ToString ());
                    bodyStr = bodyStr.Replace ("[stock]", cnt.ToString ());
                    commonWindow.SetBodyStr (bodyStr);
                    commonWindow.SetBodyStrAlign(UIWidget.Pivot.TopLeft);
                }
            }
        }

        /// <summary>
        /// Shows the success dialog, then refreshes the badge from the current ticket count and the
        /// capacity label from the new warehouse size.
        /// </summary>
        private void ExpandingSuccess ()
        {
            MonoSingleton<CommonWindow>.GetInstance ().Open ("WarehouseEqExpandingSuccess", null, null);

            UpdateBadge (Singleton<UserStatus>.GetInstance().StdIdNum (StdId.ITEM_WH_EXPANDING_TICKET));
            UpdateExpansionInfo ();
        }

        /// <summary>
        /// The totals were already computed in SelectCard; this only resets mHasRare and opens the
        /// confirmation dialog.
        /// </summary>
        private void ConfirmClicked(GameObject btn)
        {
            mHasRare = false;
            mDoubleConfirmView.Show();
        }

        /// <summary>
        /// Returns early if the card list object is missing. Otherwise the order is: refresh the
        /// capacity, rebuild the list at its off-screen position, reset the scroll, then slide
        /// everything in through Show.
        /// </summary>
        public void OnEnable()
        {
            if (mCardListObj == null)
                return; // called before Init()
            
            UpdateExpansionInfo ();

            InitCardList ();

            ResetPanelPosition ();

            Show();
        }

        /// <summary>
        /// When the stock exceeds the warehouse size, the count is wrapped in NGUI red colour
        /// markup. 105 cards with size 100 gives "[FF0000]105[-]/100", while 80 cards gives
        /// "80/100".
        /// </summary>
        private void UpdateExpansionInfo ()
        {
            int wSize = Singleton<UserStatus> .GetInstance ().playerState.wareHouseSize;
            int cStock = Singleton<UserStatus> .GetInstance ().cardStock.Count;

            if (wSize < cStock)
                mNofItemsWrapperLbl.text = "[FF0000]" + cStock + "[-]/" + wSize;
            else
                mNofItemsWrapperLbl.text = cStock + "/" + wSize;
        }

        /// <summary>
        /// Hands the clicked detail to CardObjHolder.SelectCardNew, which receives the selection
        /// list by ref. The result is stored back so mBaseCardsData and the outer accessor stay the
        /// same list.
        /// </summary>
        public void SelectCard (GameObject go, object obj)
        {
            if (obj == null)
            {
                Debug.LogError (go.name + "; not clickable");
                return;
            }

            CardDetail data = (CardDetail) obj;
            
            //リストのリフレッシュ
            System.Collections.Generic.List<CardData> baseCardsData = EquipmentOverall.mItemSelectView.BaseCardsData;
            bool clickDirectly = CardObjHolder.SelectCardNew (mVObjs, ref baseCardsData, data,
                                                              mDObjs, mFilteredDObjs);
            EquipmentOverall.mItemSelectView.BaseCardsData = baseCardsData;

            //価格表示を行う
            int sellingPrice            = 0;    //売値:白金
            int rareSpiritSellingPrice  = 0;    //売値:リアスピ

            // Both totals are summed from scratch on every click. Selecting cards priced 120 and
            // 80 with 0 and 2 rare spirits shows 200 and 2; the confirm button appears only when
            // the price total is nonzero.
            for (int ii = 0, ll = mBaseCardsData.Count; ll > ii; ii++)
            {
                sellingPrice           += mBaseCardsData[ii].price;
                rareSpiritSellingPrice += mBaseCardsData[ii].rareSpirit;
            }
            
            //売値の合計金額を出す
            mSellingForLabel.text = sellingPrice.ToString ();
            
            //リアスピ奪還数
            mRareStoneLabel.text = rareSpiritSellingPrice.ToString ();

            //売値が0だったら確認ボタンの表示をやめる
            ActivateConfirmBtn (sellingPrice == 0 ? false : true);

            // When SelectCardNew reports a direct click, the confirmation opens at once without
            // the confirm button.
            if (clickDirectly == true)
                ConfirmClicked (mConfirmBtn);
        }

        /// <summary>
        /// Finds the card's index in the stock by id with a linear scan. If no card matches,
        /// nothing opens.
        /// </summary>
        public void DetailCardNew (GameObject go, object obj)
        {
            if (obj == null)
            {
                Debug.LogError (go.name + "; not clickable");
                return;
            }

            CardDetail data = (CardDetail) obj;
            System.Collections.Generic.List<CardData> cStock = Singleton<UserStatus>.GetInstance ().cardStock;
            for (int ii = 0, ll = cStock.Count; ll > ii; ++ii)
            {
                if (cStock [ii].id == data.mCardData.id)
                {
                    DetailCard (ii, false);
                    break;
                }
            }
        }

        /// <summary>
        /// LockUnLockUpdate is passed so the visible cards are redrawn if the detail screen locks
        /// or unlocks the card.
        /// </summary>
        public void DetailCard(int _id, bool showLockIcon = false)
        {
            CardObjHolder.DetailCard(_id, true, LockUnLockUpdate);
        }

        private void LockUnLockUpdate ()
        {
            CardObjHolder.UpdateCurrentCards (mRootObj, mScrollPanel, mVObjs, mFilteredDObjs, null, SelectCard);
        }
        
        /// <summary>
        /// Opens the sort window limited to mSortMethodFilter, starting from UserStatus.SortType;
        /// SortWinClose() runs when it closes.
        /// </summary>
        public void NextSortType()
        {
            int sortId = Singleton<UserStatus> .GetInstance ().SortType;

            MenuController.mMenuSortCondition.Show(MenuSortCondition.WIN_TYPE.EQUIP, sortId,
                                                   new MenuSortCondition.EnableSetting (mSortMethodFilter, null, null, null), 
                                                   new MenuSortCondition.ForceActivateSetting (null, null, null, null),
                                                   SortWinClose);
        }

        /// <summary>
        /// Places the list, sort frame and expand button at the same off-screen points the tweens
        /// in Show start from. It clears the selection, and stops there if no card stock exists.
        /// Details are cached only while mIsInitialized is false, but cost-over flags are cleared
        /// on every call.
        /// </summary>
        private void InitCardList()
        {
            mCardListPosObj.transform.localPosition = new Vector3(1200, 32, 0);
            mSortFrameObj.transform.localPosition = new Vector3(396, 360, 0);
            mExpandingBtnObj.transform.localPosition = new Vector3 (144, 378, 0);

            ResetSelections();

            if (Singleton<UserStatus>.GetInstance().cardStock == null)
            {
                Dorbetor.Log.e("CardStock is not received.");
                return;
            }

            if (mIsInitialized == false)
            {
                mIsInitialized = true;
                CardObjHolder.CacheCardDetails(ref mDObjs, Singleton<UserStatus>.GetInstance().cardStock);
            }

            foreach (CardDetail card in mDObjs)
            {
                card.mCardData.mIsCostover = false;
            }

            mSortMethodFilter = new MenuSortCondition.SortMethod[] {
                MenuSortCondition.SortMethod.Time,
                MenuSortCondition.SortMethod.Rarity,
                MenuSortCondition.SortMethod.Atk,
                MenuSortCondition.SortMethod.SpAtk,
                MenuSortCondition.SortMethod.Def,
                MenuSortCondition.SortMethod.SpDef
            };

            mSortTypeFilter = new MenuSortCondition.Type[] {
                MenuSortCondition.Type.Sword,
                MenuSortCondition.Type.Hammer,
                MenuSortCondition.Type.Staff,
                MenuSortCondition.Type.Armor,
                MenuSortCondition.Type.Helmet,
                MenuSortCondition.Type.Ring,
                MenuSortCondition.Type.Amulet,
                MenuSortCondition.Type.Etc };

            int sortSetting = Singleton<UserStatus>.GetInstance ().SortType;

            // The sort window is initialised with the saved setting, with only Time allowed as
            // method, the eight equipment types, and descending order.
            MenuController.mMenuSortCondition.InitActivateSetting(MenuSortCondition.WIN_TYPE.EQUIP,
                                                                  sortSetting,
                                                                  new MenuSortCondition.EnableSetting (
                                                                      new MenuSortCondition.SortMethod[1] { MenuSortCondition.SortMethod.Time }, 
                                                                      mSortTypeFilter, null, 
                                                                      new MenuSortCondition.Order[1] { MenuSortCondition.Order.Desc }));

            // Written back before GenCardList, so the unconditional rebuild and later comparisons
            // in SortWinClose(bool) start from the same value.
            Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();

            GenCardList();
        }

        /// <summary>
        /// Calls CardObjHolder.DetroyRemoveEqCard, sorts all cached details by the sort window's
        /// condition and order, then fills the pool. The type and attribute filters come from the
        /// sort window. Equipped cards, cards equipped in other sets and locked cards are greyed.
        /// </summary>
        private void FilterNPopulateCardList ()
        {
            CardObjHolder.DetroyRemoveEqCard (mDObjs);

            CollectionSort<CardDetail>.Sort (mDObjs,
                                             MenuController.mMenuSortCondition.GetSortCondition ((bool?) MenuController.mMenuSortCondition.IsOrderAsc ()));

            CardObjHolder.PopulateCardFilters gradParams = new CardObjHolder.PopulateCardFilters ();
            gradParams.limitShowTypes = MenuController.mMenuSortCondition.GetTypeFilter (MenuSortCondition.WIN_TYPE.EQUIP);
            gradParams.greyIsEquiped = true;
            gradParams.greyIsEqByOthers = true;
            gradParams.greyIsLocked = true;
            gradParams.eqIds = Singleton<UserStatus> .GetInstance ().equipCardIds;
            gradParams.allEqIds = Singleton<UserStatus> .GetInstance ().allCardIdsButCurrentSet;
            gradParams.limitShowAttribute = MenuController.mMenuSortCondition.GetAttributeFilter ();
            gradParams.mAsc = MenuController.mMenuSortCondition.IsOrderAsc ();
            gradParams.showAddOnIndicator = true;

            CardObjHolder.PopulateCardList (mRootObj, mDObjs, mVObjs, mFilteredDObjs,
                gradParams, null, 
                NoCardCb, false);
        }

        private void NoCardCb ()
        {
        }

        /// <summary>
        /// Always rebuilds, because SortWinClose(false) skips the unchanged-setting check.
        /// </summary>
        private void GenCardList()
        {
            // リストの生成(Onceのみ generate/destroy/generateのあとだとうまくいかない）

            SortWinClose (false);
        }

        /// <summary>
        /// Close callback of the sort window. It re-registers the keyboard view first, then
        /// rebuilds only if the sort setting changed.
        /// </summary>
        private void SortWinClose ()
        {
            Debug.LogError ("*** <color=red>MY ROOM EQ WAREHOUSE (RE)START after SORT</color>");
            ViewStart ();

            SortWinClose (true);
        }

        /// <summary>
        /// With checkSortCondition true, an unchanged setting returns early and keeps the list and
        /// scroll position. Otherwise the setting is saved, the list refiltered, the scroll reset
        /// and the scroll area hack updated, in that order.
        /// </summary>
        private void SortWinClose(bool checkSortCondition)
        {
            if (checkSortCondition == true && Singleton<UserStatus>.GetInstance ().SortType == MenuController.mMenuSortCondition.GetSortSetting ())
                return;

            Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();

            //表示するアイテムのフィルタをかける
            FilterNPopulateCardList ();

            ResetPanelPosition ();

            CardObjHolder.UpdateScrollAreaHack (mScrollAreaHackWidget, 0);
        }

        /// <summary>
        /// Starts a 0.5 s ease-out tween with an explicit start point, so the motion always begins
        /// at fromPos wherever the object currently is.
        /// </summary>
        private void TweenPosBegin(GameObject go, Vector3 fromPos, Vector3 toPos)
        {
            var tween = TweenPosition.Begin(go, 0.5f, toPos);
            tween.from = fromPos;
            tween.method = UITweener.Method.EaseOut;
        }

        private void UpdateMoneyAtHand ()
        {
            mMoneyAtHandLabel.text = Singleton<UserStatus>.GetInstance().playerState.money.ToString();
        }

        /// <summary>
        /// The badge shows only while expansion is still possible and at least one ticket is owned.
        /// </summary>
        private void UpdateBadge (int nofTicket)
        {
            if (Singleton<UserStatus>.GetInstance().playerState.IsWarehouseStillExpandable () == false)
                mExpandingBadgeObj.SetActive (false);
            else
                mExpandingBadgeObj.SetActive (0 < nofTicket);
        }

        /// <summary>
        /// Slides the list from x 1200 to 0 and moves the sort frame and expand button down into
        /// view. ViewStart comes last, after the layout and panels are set.
        /// </summary>
        public void Show()
        {
            UpdateMoneyAtHand();

            // カード一覧
            TweenPosBegin(mCardListPosObj, new Vector3(1200, 32, 0), new Vector3(0, 32, 0));
            TweenPosBegin(mSortFrameObj, new Vector3(396, 360, 0), new Vector3(396, 273, 0));
            TweenPosBegin (mExpandingBtnObj, new Vector3(144, 378, 0), new Vector3 (144, 275, 0));
            UpdateBadge (Singleton<UserStatus>.GetInstance().StdIdNum (StdId.ITEM_WH_EXPANDING_TICKET));

            // In MULTI mode the money, price and rare-stone panels are shown and rise to y -284.
            // In other modes the confirm button is lowered and those panels are hidden.
            if (CardObjHolder.mode == CardObjHolder.MODE.MULTI)
            {
                mMoneyAtHandObj.SetActive (true);
                mSellingForObj.SetActive (true);
                mRareStoneObj.SetActive (true);
                
                Vector3 pos;
                
                //高さ変更アニメ
                pos = mMoneyAtHandObj.transform.localPosition;
                pos.y = -284;
                TweenPosition.Begin (mMoneyAtHandObj, 0.5f, pos).Play ();
                
                pos = mSellingForObj.transform.localPosition;
                pos.y = -284;
                TweenPosition.Begin (mSellingForObj, 0.5f, pos).Play ();
                
                pos = mRareStoneObj.transform.localPosition;
                pos.y = -284;
                TweenPosition.Begin (mRareStoneObj, 0.5f, pos).Play ();
            }
            else
            {
                ActivateConfirmBtn (false);
                mMoneyAtHandObj.SetActive (false);
                mSellingForObj.SetActive (false);
                mRareStoneObj.SetActive (false);
            }

            ViewStart ();
        }

        /// <summary>
        /// Shown means y -278 and hidden means y -370. The early return when the button is already
        /// there avoids restarting the 0.2 s tween. The object is activated only when showing;
        /// hiding just moves it down.
        /// </summary>
        public void ActivateConfirmBtn (bool endabled)
        {
            Vector3 pos = mConfirmBtn.transform.localPosition;

            if (endabled == true)
            {
                const float y = -278.0f;

                if (pos.y == y)
                    return;

                mConfirmBtn.SetActive (endabled);
                pos.y = y;
            }
            else
            {
                const float y = -370.0f;

                if (pos.y == y)
                    return;
                else
                    pos.y = y;
            }

            TweenPosition.Begin (mConfirmBtn, 0.2f, pos).Play ();
        }

        /// <summary>
        /// Gamepad input is disabled only if the root was active. The selection and both totals are
        /// cleared, the list slides to x -1200 and the sort frame and expand button return to their
        /// start points. The bottom panels and confirm button drop to -370.
        /// </summary>
        public void End()
        {
            if (mRootObj.activeSelf)
            {
                KeyboardGamepad.DisableTillNextView ();
            }

            ResetSelections();
            mSellingForLabel.text   = "0";
            mRareStoneLabel.text    = "0";
            
            // カード一覧
            TweenPosBegin(mCardListPosObj, new Vector3(0, 32, 0), new Vector3(-1200, 32, 0));
            TweenPosBegin(mSortFrameObj, new Vector3(396, 273, 0), new Vector3(396, 360, 0));
            TweenPosBegin(mExpandingBtnObj, new Vector3(144, 275, 0), new Vector3(144, 378, 0));

            Vector3 pos;
            
            //ConfirmBtn
            pos = mConfirmBtn.transform.localPosition;
            pos.y = -370;
            TweenPosition.Begin(mConfirmBtn, 0.5f, pos).PlayForward();
            
            //所持金額
            pos = mMoneyAtHandObj.transform.localPosition;
            pos.y = -370;
            TweenPosition.Begin(mMoneyAtHandObj, 0.5f, pos).PlayForward();
            
            //売り値
            pos = mSellingForObj.transform.localPosition;
            pos.y = -370;
            TweenPosition.Begin(mSellingForObj, 0.5f, pos).PlayForward();
            
            //リアスピ
            pos = mRareStoneObj.transform.localPosition;
            pos.y = -370;
            TweenPosition.Begin(mRareStoneObj, 0.5f, pos).PlayForward();
            
            // The root is deactivated right after the tweens are started.
            mRootObj.SetActive (false);
        }

        /// <summary>
        /// Re-registers the gamepad view, clears the selection through CardObjHolder, which is
        /// given mBaseCardsData, then refreshes the capacity and money labels.
        /// </summary>
        public void ResetSelections ()
        {
            ViewStart ();
            CardObjHolder.ResetSelections (mDObjs, mFilteredDObjs, mVObjs, mBaseCardsData);

            UpdateExpansionInfo ();
            UpdateMoneyAtHand ();
        }

        public void CancelSellingCb ()
        {
            Debug.LogError ("*** <color=red>MY ROOM EQ WAREHOUSE (RE)START from CONFIRM CANCEL</color>");
            ViewStart ();
        }

        /// <summary>
        /// The first call builds view MY_ROOM_EQ_WAREHOUSE_START from the confirm, expand and sort
        /// buttons, the menu's return button and every pooled card collider. Later calls only
        /// restart the existing view.
        /// </summary>
        private void ViewStart ()
        {
            Transform selectItem = ArpgExtensions.BrutalFind (mRootObj.transform, "SelectItem", true);
            KeyboardGamepad.ViewIds view_id = KeyboardGamepad.ViewIds.MY_ROOM_EQ_WAREHOUSE_START;

            if (KeyboardGamepad.ViewExist (view_id) == false)
            {
                KeyboardGamepad.StartAView (
                    view_id,
                    new Collider[] {
                        ArpgExtensions.BrutalFind (selectItem, "ConfirmBtn", true).collider,
                        ArpgExtensions.BrutalFind (selectItem, "ExpandingBtn", true).collider,
                        ArpgExtensions.BrutalFind (selectItem, "CardSortFrame", true).collider,
                        ArpgExtensions.BrutalFind (GameObject.Find("MenuPanel"), "MenuBg/BtnReturnFrame/ReturnBtn", true).collider
                    },
                    true,
                    false);

                GameObject[] cardGos = GetCardGos ();
                for (int ii = 0, ll = cardGos.Length; ll > ii; ++ii)
                    KeyboardGamepad.AddCollider (view_id, cardGos [ii].collider, false);
            }
            else
            {
                KeyboardGamepad.RestartExistView (view_id);
            }
        }

        /// <summary>
        /// Updates the pooled cards for the current scroll position, then steps the reload fade
        /// through the static field, which points to this instance while the screen is live.
        /// </summary>
        public void Update ()
        {
            CardObjHolder.UpdateCardsWhileScrolling (
                mRootObj, mScrollPanel, mVObjs, 
                mFilteredDObjs);

            EquipmentOverall.mItemSelectView.ReloadListAnim ();
        }

        /// <summary>
        /// Puts the scroll panel back to its start position.
        /// </summary>
        private void ResetPanelPosition()
        {
            ArpgExtensions.ResetPositionHack(mDragablePanel, 1.0f);
        }

        /// <summary>
        /// Starts a CP purchase with two callbacks that open and close the menu's return button.
        /// Both find MenuBg by name and do nothing if it doesn't exist.
        /// </summary>
        public void OpenCpPurchase ()
        {
            CpPurchase.StartPurchasingSomeCp (OpenBtnReturn, CloseBtnReturn);
        }

        private void OpenBtnReturn ()
        {
            GameObject menuBg = GameObject.Find ("MenuBg");
            if (menuBg != null)
                menuBg.GetComponent<MenuBg>().OpenBtnReturn (false);
        }

        private void CloseBtnReturn ()
        {
            GameObject menuBg = GameObject.Find ("MenuBg");
            if (menuBg != null)
                menuBg.GetComponent<MenuBg>().CloseBtnReturn ();
        }
    }
}
