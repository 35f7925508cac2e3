/*
 * Runs an equipment-set selection screen shown before entering a dungeon. It displays the current
 * set's equipment icons with attribute arrows, the equipped items with counts, the stat totals and
 * a 3D preview of the fully equipped character, and the arrow buttons cycle through sets. Show
 * opens the screen and records the starting set, and Step must be called every frame to run the
 * fades, reload icons midway through a set change, wait for server requests and attach the model
 * once CommonActor has built it. Proceed compares the set's actor score with the dungeon's
 * recommended scores and runs the stp check before sending an order request for a changed set and
 * reporting the next step; Hide restores the starting set and reports the previous step. The
 * nested ArrowBtn animates the left and right buttons, and AttrUpDownArrow drives one equipment
 * slot and its advantage arrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ARPG;

//
// 装備切り替え画面
//
internal class EqSetSwitch {
	/// <summary>
	/// Receives a step number: Show passes mEqSetSwitchState, NextStep passes mNextStep and Hide
	/// passes mCurrStep, so the owner always learns which step is now active.
	/// </summary>
	public delegate void SetNextStepDlg(int nextStep);
	private ArrowBtn mArrowBtn;
	/// <summary>
	/// Five equipment slots wrapping Eq0..Eq4 under CardBase/Equip. UpdateTexs fills one slot per
	/// card from CurrentEqSet, so that array can have at most five entries.
	/// </summary>
	private AttrUpDownArrow[] mEqTexs = new AttrUpDownArrow[5];
	private UILabel mTitleLbl;
	private GameObject go;
	private int mNextStep;
	private int mCurrStep;
	private SetNextStepDlg mSetNextStepCb;
	private Texture mDefaultTex;
	private UILabel mActorScore;
	/// <summary>
	/// Three item slots (Item0..Item2). mItemTexsCb and mItemLbls are parallel arrays with the same
	/// index, holding each slot's pending icon load and its count label.
	/// </summary>
	private UITexture[] mItemTexs = new UITexture[3];
	private TextureAssetCallBack[] mItemTexsCb = new TextureAssetCallBack[3];
	private UILabel[] mItemLbls = new UILabel[3];
	private UILabel mHpValue;
	private UILabel mAtkValue;
	private UILabel mDefValue;
	private UILabel mMAtkValue;
	private UILabel mMDefValue;
	/// <summary>
	/// Crossfade for set changes, where 1 is fully shown. EqSetNext/Prev ease it to 0, Step calls
	/// UpdateTexs when it reaches 0, and UpdateTexs eases it back to 1. While its value is exactly
	/// 0, arrow clicks are ignored.
	/// </summary>
	private CustomEase.EaseVal mChangeEqSetEv;
	private UIPanel mPanel;
	/// <summary>
	/// Panel fade, 0 hidden and 1 shown. Step copies it to mPanel.alpha and deactivates the root at
	/// 0, and Proceed2Action refuses to proceed once its target is 0.
	/// </summary>
	private CustomEase.EaseVal mPanelEv;

	/// <summary>
	/// Step number reported through mSetNextStepCb when Show opens the screen.
	/// </summary>
	private int mEqSetSwitchState;

	/// <summary>
	/// Hide sets it to false and NextStep sets it back to true on every path.
	/// </summary>
	private bool mUpdateModel = true;
	/// <summary>
	/// Reused sheet that SetActor fills and passes to CommonActor.Create.
	/// </summary>
	private FittingRoom.OrderSheet mModelUpdateSheet = new FittingRoom.OrderSheet();
	
	private AdvSetOutBtn mAdvSetOutBtn;
	private AdvSetOutBtn mHomeBtn;
	/// <summary>
	/// Set when Proceed2Action sends an order request for a changed set. Step does nothing else
	/// while it is set and clears it on the first frame RequestManager is idle.
	/// </summary>
	private bool mIsChange;
	/// <summary>
	/// Set when proceeding is accepted. Step then waits for requests to finish and calls NextStep,
	/// and SetGoHome and the back button are ignored meanwhile.
	/// </summary>
	private bool mIsProceed;
	/// <summary>
	/// Stays true after NextStep clears mIsProceed, so the back button stays blocked until the next
	/// Show resets it.
	/// </summary>
	private bool mIsProceedClicked;

	// 行動回復のフラグ
	private bool mIsCureStp;

	/// <summary>
	/// Set by SetGoHome. When the panel fade reaches 0, Step loads the "Menu" level.
	/// </summary>
	private bool mIsGoHome;
	
	/// <summary>
	/// Set when SetActor asks CommonActor for a model. UpdateActor attaches the model once it
	/// exists and then clears the flag, so attaching happens once per request.
	/// </summary>
	private bool mNeedSetActor;
	
	private UILabel mQuestTitle;
	private UISprite mQuestIcon;
	
	private Quest.Dungeon m_dungeon;
	private Transform m_trActorBase;
	
	/// <summary>
	/// True only when the current set has a weapon, armor and helm. It gates the proceed button,
	/// the model preview and Proceed2Action.
	/// </summary>
	private bool mFullyEquiped;
	/// <summary>
	/// Set index captured in Show. Hide restores it, and Proceed2Action sends an order request only
	/// when the current index differs from it.
	/// </summary>
	private int mCurrentSetId;

	public delegate void VisibilityToggleDlg(bool onoff);
	/// <summary>
	/// Stored by CallSetStpWindow. The purchase return handlers call it with true on open and false
	/// on close when it is non-null.
	/// </summary>
	private VisibilityToggleDlg mVisibilityToggleCb;

	private Transform mCloseBtnTran;
	
	/// <summary>
	/// Finds every widget under root by path and wires the click handlers. It starts the panel at
	/// alpha 0 and deactivates the root, so nothing shows until Show. eqSetSwitchState is the step
	/// that Show reports.
	/// </summary>
	public EqSetSwitch(Transform root, SetNextStepDlg setNextStepCb, int eqSetSwitchState)
	{
		mEqSetSwitchState = eqSetSwitchState;
		Transform mWrapper = root.BrutalFind("Wrapper");
		mSetNextStepCb = setNextStepCb;
		// uibaseを設定
		go = root.gameObject;
		mQuestTitle = mWrapper.BrutalFind("Infor/QuestTitle").GetComponent<UILabel>();
		mQuestIcon = mWrapper.BrutalFind("Infor/AttributeIcon").GetComponent<UISprite>();
		// 出撃ボタン
		Transform submitBtnTran = mWrapper.BrutalFind("SubmitBtn");
		mAdvSetOutBtn = new AdvSetOutBtn(submitBtnTran,false,true);
		EventListener.Get(submitBtnTran.gameObject).mOnClick = Proceed;

		Transform cardBaseTran = mWrapper.BrutalFind("CardBase");
		// 装備テクスチャを設定
		for (int i = 0, iX = mEqTexs.Length; i < iX; ++i) {
			mEqTexs[i] = new AttrUpDownArrow(cardBaseTran.BrutalFind("Equip/Eq" + i));
		}
		for (int i = 0, iX = mItemTexs.Length; i < iX; ++i) {
			mItemTexs[i] = cardBaseTran.BrutalFind("Item/Item" + i).GetComponent<UITexture>();
			mItemLbls[i] = mItemTexs[i].transform.BrutalFind("MatNum/Text").GetComponent<UILabel>();
		}
		// The first slot's scene texture becomes the placeholder for empty equipment and item
		// slots, so this must run after mEqTexs is filled and before any UpdateEq.
		mDefaultTex = mEqTexs[0].mainTexture;

		mChangeEqSetEv = new CustomEase.EaseVal(1f);
		for (int i = 0, iX = mEqTexs.Length; i < iX; ++i) {
			mEqTexs[i].alpha = 1f;
		}
		for (int i = 0, iX = mItemTexs.Length; i < iX; ++i) {
			mItemTexs[i].alpha = 1f;
		}

		mActorScore = cardBaseTran.BrutalFind("ActorScore/Num").GetComponent<UILabel>();
		mHpValue = cardBaseTran.BrutalFind("Hp/Num").GetComponent<UILabel>();
		mAtkValue = cardBaseTran.BrutalFind("Atk/Num").GetComponent<UILabel>();
		mDefValue = cardBaseTran.BrutalFind("Def/Num").GetComponent<UILabel>();
		mMAtkValue = cardBaseTran.BrutalFind("MAtk/Num").GetComponent<UILabel>();
		mMDefValue = cardBaseTran.BrutalFind("MDef/Num").GetComponent<UILabel>();

		// 戻るボタン
		mCloseBtnTran = mWrapper.BrutalFind("CloseBtn");
		EventListener.Get(mCloseBtnTran.gameObject).mOnClick = BkBtnClickedCb;

		mTitleLbl = mWrapper.BrutalFind("Title/Lbl").GetComponent<UILabel>();

		// 方向ボタン
		mArrowBtn = new ArrowBtn(mWrapper.BrutalFind("LeftBtn"), EqSetPrev,
								 mWrapper.BrutalFind("RightBtn"), EqSetNext);

		// Parent transform for the preview model that UpdateActor attaches, and the object
		// HideModel/ShowModel toggle.
		m_trActorBase = root.BrutalFind("ActorBase/Target/Root");
		
		// ホームボタン
		Transform mHomeBtnTran = mWrapper.Find("HomeBtn");
		// HomeBtn is optional: Find returns null when it is absent, and every later use of
		// mHomeBtn checks for null.
		if (mHomeBtnTran != null)
		{
			mHomeBtn = new AdvSetOutBtn(mHomeBtnTran,true);
			EventListener.Get( mHomeBtnTran.gameObject ).mOnClick = SetGoHome;
		}

		// uibase解放用
		mPanel = root.GetComponent<UIPanel>();
		// Starts hidden with the root inactive; Show eases this to 1.
		mPanelEv = new CustomEase.EaseVal(0f);
		mPanel.alpha = mPanelEv.Get();

		go.SetActive( false );
	}

	public Transform rootTran
	{
		get { return go.transform; }
	}

	public bool activeSelf
	{
		// Reports false instead of throwing when go is null.
		get { return go != null ? go.activeSelf : false; }
	}

	/// <summary>
	/// Stops pending icon loads by setting stop on each callback and drops the references. The
	/// arrays are null afterwards, so Step and UpdateTexs must not run again on this instance.
	/// </summary>
	public void Uninit()
	{
		m_dungeon = null;
		for (int i = 0, iX = mEqTexs.Length; i < iX; ++i) {
			mEqTexs[i].Uninit();
			mEqTexs[i] = null;
		}
		mEqTexs = null;
		for (int i = 0, iX = mItemTexsCb.Length; i < iX; ++i) {
			if (mItemTexsCb[i] != null) {
				mItemTexsCb[i].stop = true;
				mItemTexsCb[i] = null;
			}
		}
		mItemTexsCb = null;
		mDefaultTex = null;
	}

	/// <summary>
	/// Ignored while a server request is pending or while the crossfade already sits at 0.
	/// Otherwise it moves UserStatus to the next set, hides the proceed button and fades the icons
	/// out over 0.3s; Step reloads from the new set when the fade hits 0, and UpdateActor shows the
	/// button again once a full set's model is attached.
	/// </summary>
	private void EqSetNext(GameObject go)
	{
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			return;
		}

		if (mChangeEqSetEv.Get() == 0f) {
			return;
		}
		mAdvSetOutBtn.Hide();
		Singleton<UserStatus>.GetInstance().SwitchToNextEqSet();
		mChangeEqSetEv.To( 0f, 0.3f );
	}
	
	// 1つ前の装備セットに切り替える
	private void EqSetPrev(GameObject go)
	{
		// Same guards and crossfade as EqSetNext, moving to the previous set instead.
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			return;
		}

		if (mChangeEqSetEv.Get() == 0f) {
			return;
		}
		mAdvSetOutBtn.Hide();
		Singleton<UserStatus>.GetInstance().SwitchToPrevEqSet();
		mChangeEqSetEv.To( 0f, 0.3f );
	}

	private void UpdateTexs(Quest.Dungeon dungeon)
	{
		// actorEquiped.now is zero-based, so set 0 appears as 1 in the title format.
		mTitleLbl.text = string.Format( Singleton<TextResourceManager>.GetInstance().GetText("MenuEquipSetTitle"), Singleton<UserStatus>.GetInstance().actorEquiped.now + 1 );
		UserStatus US = Singleton<UserStatus>.GetInstance();

		bool weaponHas = false, armorHas = false, helmHas = false;
		// The ref flags report which of weapon, armor and helm are present. Entries may be null
		// for empty slots, and UpdateEq and UpdateAttr handle that case.
		CardData[] cds = US.CurrentEqSet( ref weaponHas, ref armorHas, ref helmHas );
		mFullyEquiped = weaponHas && armorHas && helmHas;

		for (int i = 0, iX = cds.Length; i < iX; ++i) {
			mEqTexs[i].UpdateEq(cds[i], ref mDefaultTex);
			mEqTexs[i].UpdateAttr(cds[i], dungeon.attr);
		}

		mAdvSetOutBtn.btnEnable = mFullyEquiped;
		
		// equipItemIds holds an item stdId per slot, and each id is matched against itemStock
		// values by stdId.
		List<int> tohmaHas = US.equipItemIds;
		Dictionary<int, ItemData> itemStock = US.itemStock;
		// Each of the three item slots is set; one past the end of equipItemIds is empty.
		for (int i = 0, iX = mItemTexs.Length; i < iX; ++i) {
			// Each slot is reset first: its pending icon load is stopped, it gets the placeholder
			// texture and its count label is hidden, so stale icons never survive a set change.
			if (mItemTexsCb[i] != null) {
				mItemTexsCb[i].stop = true;
				mItemTexsCb[i] = null;
			}
			mItemTexs[i].mainTexture = mDefaultTex;
			mItemLbls[i].parent.gameObject.SetActive(false);
			// An id of 0, or none, is an empty item slot. Its listener is removed so tapping it shows
			// nothing.
			if (i >= tohmaHas.Count || tohmaHas[i] == 0) {
				// 装備は存在しない
				UnityEngine.Object.Destroy(mItemTexs[i].GetComponent<EventListener>());
				continue;
			}
			ItemData id = null;
			// Linear search for the first stock item with the slot's stdId. If none matches, the
			// slot stays a placeholder and its listener is destroyed.
			foreach (ItemData data in itemStock.Values) {
				if (tohmaHas[i] == data.stdId) {
					id = data;
					break;
				}
			}
			if (id != null) {
				// 装備しているトーマを持っているのでした
				mItemLbls[i].parent.gameObject.SetActive(true);
				EventListener.Get(mItemTexs[i].gameObject).mItemData = id;
				if (mItemTexsCb[i] != null) {
					mItemTexsCb[i].stop = true;
				}
				mItemTexsCb[i] = new TextureAssetCallBack(ref mItemTexs[i],id.fileIconS, string.Empty);
				// Shows the lesser of the owned quantity and nbEquip; for example, num 5 and
				// nbEquip 3 shows 3.
				mItemLbls[i].text = Mathf.Min(id.num, id.nbEquip).ToString();
			}
			else {
				// 所持していない
				UnityEngine.Object.Destroy(mItemTexs[i].GetComponent<EventListener>());
			}
		}
		// 変化開始
		mChangeEqSetEv.To( 1f, 0.3f );

		// Stat labels come from the current set's ActorParam.
		CardData.ActorParam ap = US.GetEquipActorParam();
		mActorScore.text = ap.actorScore.ToString();
		mHpValue.text = ap.totalHp.ToString();
		mAtkValue.text = ap.totalAtk.ToString();
		mDefValue.text = ap.totalDef.ToString();
		mMAtkValue.text = ap.totalMAtk.ToString();
		mMDefValue.text = ap.totalMDef.ToString();
		// Passes card ids only for a full set, taken from cds[0], cds[1] and cds[2] as weapon,
		// armor and helm. SetActor(0, 0, 0) with mFullyEquiped false only hides the model base.
		if (mFullyEquiped)
			SetActor(cds[0].stdId, cds[1].stdId, cds[2].stdId);
		else
			SetActor(0, 0, 0);
	}
	/// <summary>
	/// Records the dungeon and the starting set index, fills the quest title and the icon
	/// (iconSprTbl indexed by the dungeon attribute's enum value), reports mEqSetSwitchState,
	/// activates the root and fades it in. It clears both proceed flags and pushes a
	/// keyboard/gamepad event whose select callback clicks the close button; Hide removes that
	/// event.
	/// </summary>
	public void Show(int currStep, int nextStep, Quest.Dungeon _dungeon)
	{
		m_dungeon = _dungeon;
		mCurrentSetId = Singleton<UserStatus>.GetInstance().actorEquiped.now;
		mQuestTitle.text = m_dungeon.title;
		mQuestIcon.spriteName = MapDungeonFrameList.iconSprTbl[(int)m_dungeon.attr];
		mArrowBtn.Show();
		mNextStep = nextStep;
		mCurrStep = currStep;
		mSetNextStepCb(mEqSetSwitchState);
		go.SetActive( true );
		mPanelEv.To( 1f, 0.3f );
		mAdvSetOutBtn.Show( 0.5f, 0.4f );
		if (mHomeBtn != null)
		{
			mHomeBtn.Show( 0.5f, 0.4f );
		}
		// Fills the slots and stats, starts the crossfade toward 1 and requests the model.
		UpdateTexs(_dungeon);
		mIsProceed = false;
		mIsProceedClicked = false;
		KeyboardGamepad.push( new KeyboardGamepad.Event { mSelectBtnCb = BkBtnClickCode } );
	}

	// 毎フレーム更新処理
	public void Step() {
		// While an stp cure, a set-change order or a proceed waits on RequestManager, Step returns
		// early, so no fade, button or model update runs that frame.
		if (mIsCureStp) {
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				mIsCureStp = false;
			}
			return;
		}
		// When Proceed2Action sets both mIsChange and mIsProceed, this branch runs first; once the
		// order request finishes, the next frame reaches the mIsProceed branch and NextStep runs.
		if (mIsChange) {
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				mIsChange = false;
			}
			return;
		}
		if (mIsProceed)
		{
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				mIsProceed = false;
				NextStep();
			}
			return;
		}
		mAdvSetOutBtn.Step();
		if (mHomeBtn != null)
		{
			mHomeBtn.Step();
		}
		// Deactivates the root when the panel fade reaches 0 and, if going home, loads the menu
		// level.
		if (mPanelEv.Step()) {
			mPanel.alpha = mPanelEv.Get();
			if (mPanel.alpha == 0f) {
				go.SetActive( false );
				if ( mIsGoHome ) {
					Dorbetor.Scene.LoadLevel( "Menu" );
				}
			}
		}
		// Applies the crossfade alpha to every equipment and item texture. At 0 it rebuilds from
		// the newly selected set, which restarts the ease toward 1.
		if (mChangeEqSetEv.Step()) {
			float e = mChangeEqSetEv.Get();
			for (int i = 0, iX = mEqTexs.Length; i < iX; ++i) {
				mEqTexs[i].alpha = e;
			}
			for (int i = 0, iX = mItemTexs.Length; i < iX; ++i) {
				mItemTexs[i].alpha = e;
			}
			if (e == 0f) {
				UpdateTexs(m_dungeon);
			}
		}
		mArrowBtn.Step();
		// Polls each frame until the model requested by SetActor exists.
		UpdateActor();
	}

	/// <summary>
	/// Entry point for callers outside this screen. It keeps visibilityToggleCb for the purchase
	/// return handlers and opens the stp dialog with this instance's cure and purchase callbacks.
	/// </summary>
	public void CallSetStpWindow(Quest.Dungeon dungeon, VisibilityToggleDlg visibilityToggleCb, bool warningMode = false) {
		mVisibilityToggleCb = visibilityToggleCb;
		SetStpWindow(dungeon, CureStpCallBack, JumpBuyCpCallBack, warningMode);
	}

	public bool isStpPurchaseWinA2BtnMode
	{
		get { return MonoSingleton<CommonWindow>.GetInstance().is2BtnMode; }
	}

	// 装備フレーム切り替え中
	public bool isEqSetSwitching
	{
		get
		{
			// Reports true only while the crossfade is heading to 0 and slot 0 has already dropped
			// below alpha 1. On the first fade-out frame and during the fade back in, it reports
			// false.
			if (mChangeEqSetEv.GetTo() == 1f)
			{
				return false;
			}
			return (mEqTexs[0].alpha == 1f) ? false : true;
		}
	}
	// 入場ボタンを押した
	public void Proceed(GameObject go) {
		// A null GameObject skips the score checks and goes straight to Proceed2Action, so code
		// can call Proceed(null).
		if (go == null)
		{
			Proceed2Action();
			return;
		}

		bool isW, isA, isH;
		// forceMatch dungeons whose worldId is below 90, or whose isH flag is false, skip the
		// score checks.
		m_dungeon.DisplayType( out isW, out isA, out isH );
		if (m_dungeon.forceMatch) {
			if (m_dungeon.worldId < 90 || !isH) {
				Proceed2Action();
				return;
			}
		}


		// 各属性合計の傾向を調べる
		UserStatus cus = Singleton<UserStatus>.GetInstance();
		int level = m_dungeon.enemyLv;
		CardData.ActorParam param = cus.GetEquipActorParam(cus.actorEquiped.now);
		// The attribute named in the warning texts, read from AdvantageAttrs at the dungeon
		// attribute's index.
		CardData.ATTRIBUTE disAttr = CardData.AdvantageAttrs[(int)(m_dungeon.attr)];
		// Example: recommended 5000, non-matching 8000 and a score of 6000 give hasRecommended
		// true and hasNonMatching false.
		bool hasRecommended = m_dungeon.recommendedAScore <= param.actorScore;
		bool hasNonMatching = m_dungeon.nonmachingRecommendedAScore  <= param.actorScore; // 非適正属性の推奨スコア
		bool noLV = m_dungeon.forceMatch;
		// The direction comes from slot 0 only, and neutral dungeons count as Up, so only a Down
		// slot 0 takes the stricter branch.
		AttrUpDownArrow.Dir advantageDir = mEqTexs[0].attrDir;
		if ( m_dungeon.attr == CardData.ATTRIBUTE.NEUTRAL ) {
			advantageDir = AttrUpDownArrow.Dir.Up;
		}
		// Not Down: either threshold is enough; otherwise forceMatch gets a confirm dialog whose
		// first callback proceeds, and anything else gets a blocking dialog. Down: both thresholds
		// are needed. With the 6000/5000/8000 example, a Down set reaches dialog 2 when forceMatch
		// is set and dialog 3 when it is not.
		if (param != null) {
			if ( advantageDir != AttrUpDownArrow.Dir.Down ) {
				// 属性優遇無し
				if ( hasRecommended || hasNonMatching ) {
					// 非推奨・投入可能属性
					// 階層が優遇されていない
					Proceed2Action();
				}
				else if ( noLV ) {
					// 絶対傾向指定有
					// 階層が優遇されていない
					HideModel();
					// The model is hidden before any dialog, and every dialog here gets ShowModel,
					// or Proceed2Action, which calls it, as a callback.
					MonoSingleton<CommonWindow>.GetInstance().Open("DungeonLimitNotEnough5", Proceed2Action, ShowModel);
				}
				else {
					// 推奨・投入不可能
					string attrName = Singleton<TextResourceManager>.GetInstance().GetText(CardData.AttrNameTexts[(int)disAttr]);
					HideModel();
					CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
					cw.Open("DungeonLimitNotEnough1", ShowModel);
					// Fills the [attr], [point] and [nomatchreco] placeholders in the dialog body.
					cw.SetBodyStr(cw.GetBodyStr().Replace("[attr]", attrName).Replace("[point]", m_dungeon.recommendedAScore.ToString()).Replace("[nomatchreco]", m_dungeon.nonmachingRecommendedAScore.ToString()));
				}
			}
			else {
				// 属性優遇有り
				if ( hasRecommended ) {
					if ( hasNonMatching ) {
						// 非推奨・投入可能
						// 階層が優遇されている
						Proceed2Action();
					}
					else if ( noLV ) {
						// 絶対傾向指定有
						// 階層が優遇されていない
						HideModel();
						MonoSingleton<CommonWindow>.GetInstance().Open("DungeonLimitNotEnough2", Proceed2Action, ShowModel);
					}
					else {
						// 投入不可能
						// 階層が優遇されている
						HideModel();
						CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
						cw.Open("DungeonLimitNotEnough3", ShowModel);
						cw.SetBodyStr(cw.GetBodyStr().Replace("[point]", m_dungeon.recommendedAScore.ToString()).Replace("[nomatchreco]", m_dungeon.nonmachingRecommendedAScore.ToString()));
					}
				}
				else {
					// 推奨・投入不可能
					// 階層が優遇されている
					string attrName = Singleton<TextResourceManager>.GetInstance().GetText(CardData.AttrNameTexts[(int)disAttr]);
					HideModel();
					CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
					cw.Open("DungeonLimitNotEnough4", ShowModel);
					cw.SetBodyStr(cw.GetBodyStr().Replace("[attr]", attrName).Replace("[point]", m_dungeon.recommendedAScore.ToString()).Replace("[nomatchreco]", m_dungeon.nonmachingRecommendedAScore.ToString()));
				}

			}
		}
		else {
			Dorbetor.Log.e("exception; requires complete equip set");
		}
	}

	private void HideModel()
	{
		// No-op when the model base was not found.
		if ( m_trActorBase != null ) m_trActorBase.gameObject.SetActive( false );
	}

	private void ShowModel()
	{
		if ( m_trActorBase != null ) m_trActorBase.gameObject.SetActive( true );
	}

	/// <summary>
	/// Gate chain in order: cure pending, stp dialog opened, crossfade running, panel fading out,
	/// already proceeding, going home, incomplete set. Passing all of them sends an order request
	/// if the set changed and sets the proceed flags; Step calls NextStep once requests finish.
	/// </summary>
	private void Proceed2Action()
	{
		// Proceed may have hidden the model for a dialog, so it is shown again first.
		ShowModel();
		if (mIsCureStp) {
			return;
		}
		// 行動回復できるかどうか
		if ( SetStpWindow( m_dungeon, CureStpCallBack, JumpBuyCpCallBack ) ) {
			return;
		}
		// 装備フレーム切り替え中にタップすることはありえない
		if (isEqSetSwitching) {
			return;
		}
		if (mPanelEv.GetTo() == 0f) {
			return;
		}

		if (mIsProceed) {
			return;
		}
		if ( mIsGoHome ) {
			return;
		}
		if (!mFullyEquiped) {
			MonoSingleton<CommonWindow>.GetInstance().Open("EqSetNotReady");
			return;
		}

		UserStatus US = Singleton<UserStatus>.GetInstance();
		// Compares against the index captured in Show; an unchanged set sends no request.
		if ( mCurrentSetId != US.actorEquiped.now ) {
			// 差し替えをしたので、サーバにOrderする
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEquip( US.actorEquiped.now, null, US.GetEquipActorParam().actorScore, true );
			mIsChange = true;
		}

		mIsProceed = true;
		mIsProceedClicked = true;
		ARPG.Action.ResourceManager.Destroy();
	}

	private void SetGoHome(GameObject _go)
	{
		// Ignored once proceeding or already going home. It fades the panel out, and Step loads
		// the menu when the fade reaches 0.
		if ( mIsProceed ) {
			return;
		}
		if ( mIsGoHome ) {
			return;
		}
		mPanelEv.To( 0, 0.3f );
		mIsGoHome = true;
	}

	// 次の画面へ遷移する
	private void NextStep() {
		if( mUpdateModel == true )
		{
			if( mCurrentSetId != Singleton<UserStatus>.GetInstance().actorEquiped.now )
			{
			}
			else
			{
				//更新の必要なし。反映もなし
				mUpdateModel = true;
			}
		}
		else
		{
			mUpdateModel = true;
		}

		// uibaseのTweenAlphaが止まっていない場合の対処
		mPanelEv.To(0f, 0.3f);
		// Reports mNextStep after starting the panel fade-out.
		mSetNextStepCb(mNextStep);
	}

	private void BkBtnClickCode() {
		// Routes the gamepad select through the close button's OnClick, so it passes the same
		// guards as a tap.
		mCloseBtnTran.SendMessage( "OnClick" );
	}

	// 戻るボタン
	private void BkBtnClickedCb(GameObject go) {
		// Ignored once proceed was clicked. Otherwise it hides the screen and clears CommonActor's
		// actor sheet.
		if ( mIsProceed || mIsProceedClicked ) {
			return;
		}
		Hide();
		
		
		//モデル削除する
	    CommonActor CA =  MonoSingleton<CommonActor>.GetInstance();
		CA.clearActorSheet();
	}

	public void Hide()
	{
		// Removes the event pushed in Show and restores the starting set index in UserStatus only,
		// with no server request. It hides the buttons, fades the panel and reports mCurrStep;
		// Step deactivates the root when the fade reaches 0.
		UserStatus US = Singleton<UserStatus>.GetInstance();
		KeyboardGamepad.removeEventContainsCb( BkBtnClickCode );
		//元に戻す。
		mUpdateModel = false;
		US.actorEquiped.now = mCurrentSetId;

		mAdvSetOutBtn.Hide();
		if (mHomeBtn != null)
		{
			mHomeBtn.Hide();
		}
		mArrowBtn.Hide();
		mPanelEv.To( 0f, 0.3f );
		mSetNextStepCb( mCurrStep );
	}

	// Vo 行動回復

	// 回復をするのか決定する
	public static bool SetStpWindow( Quest.Dungeon dungeon ,CommonWindow.CallBack cureStpCb, CommonWindow.CallBack gotoCpCb, bool warningMode = false) {
		// Returns false, so the caller continues, when stpUse is at least dungeon.stp. Otherwise
		// it opens one dialog and returns true: MapShortStp when stpMax is below dungeon.stp, the
		// ticket dialog when medicine is held, the cp dialog when cp covers cureStpCp, and the buy
		// dialog otherwise. Example: stp 10, stpUse 4, stpMax 20, no medicine, cp 30 and cost 50
		// opens MapCureStpBuyCp.
		UserStatus US = Singleton<UserStatus>.GetInstance();
		CommonWindow  CW = MonoSingleton<CommonWindow>.GetInstance();
		if ( US.playerState.stpUse >= dungeon.stp ) {
			return false;
		}
		//この段階では出撃できない
		if( US.playerState.stpMax < dungeon.stp )
		{
			CW.Open("MapShortStp");
			return true;
		}
		int num = US.ItemNum( StdId.ITEM_STP_MEDICINE );
		if ( num > 0 ) {
			CW.Open("MapCureStpTicket", cureStpCb);
			string body = Utility.ConvMesString( CW.GetBodyStr() );
			body = body.Replace( "[stock]", num.ToString() );
			CW.SetBodyStr( body );
			return true;
		}
		else 
		if ( US.playerState.cp >= US.playerHomePub.cureStpCp ) {
			CW.Open("MapCureStpCp", cureStpCb);
			string body = Utility.ConvMesString( CW.GetBodyStr() );
			body = body.Replace( "[cost]", US.playerHomePub.cureStpCp.ToString() );
			body = body.Replace( "[stock]", US.playerState.cp.ToString() );
			CW.SetBodyStr( body );
			return true;
		}
		else {
			// In warningMode the buy dialog gets a single OK button with no callback and a
			// replaced header; otherwise gotoCpCb is attached.
			if (warningMode) {
				CW.Open("MapCureStpBuyCp");
				CW.UpdateButtonMode("OK", null);
				CW.SetHeadStr(TextResSwapper.GetMsgOrg("HomeCallNotEnufStp"));
			}
			else
			{
				CW.Open("MapCureStpBuyCp", gotoCpCb);
			}
			string body = Utility.ConvMesString( CW.GetBodyStr() );
			body = body.Replace( "[cost]", US.playerHomePub.cureStpCp.ToString() );
			body = body.Replace( "[stock]", US.playerState.cp.ToString() );
			CW.SetBodyStr( body );
			return true;
		}
	}
	
	// 回復処理を開始
	public void CureStpCallBack() {
		// Sets mIsCureStp so Step and Proceed2Action pause until the request completes.
		// SuccessRecoverStpCallBack sets it again, and Step clears it on the next frame with no
		// request pending.
		MonoSingleton<RequestManager>.GetInstance().SendRecoverStpRequest(SuccessRecoverStpCallBack);
		mIsCureStp = true;
	}

	// MenuBaseのパーチェスを開始する
	public void JumpBuyCpCallBack() {
		// Starts the purchase with the open and close return handlers below.
		CpPurchase.StartPurchasingSomeCp( OpenBtnReturn, CloseBtnReturn );
	}

	// 開くときのリターンコール
	private void OpenBtnReturn() {
		// マップの表示をもどす
		GameObject mapBg = GameObject.Find( "MapBg" );
		if ( mapBg != null ) {
			mapBg.GetComponent<MapBg>().OpenBtnReturn();
		}

		// ギルドの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "FriendBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<FriendBg>().OpenBtnReturn();
			}
		}

		// ホームの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "MenuBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<MenuBg>().OpenBtnReturn(true);
			}
		}
		
		// ガチャの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "GachaBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<GachaBg>().OpenBtnReturn();
			}
		}

		if (mVisibilityToggleCb != null) {
			// マップの方から呼んだ時
			mVisibilityToggleCb(true);
		}
	}

	// 閉じるときのリターンコール
	private void CloseBtnReturn() {
		// マップの表示をもどす
		GameObject mapBg = GameObject.Find( "MapBg" );
		if ( mapBg != null ) {
			mapBg.GetComponent<MapBg>().CloseBtnReturn();
		}

		// ギルドの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "FriendBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<FriendBg>().CloseBtnReturn();
			}
		}

		// ホームの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "MenuBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<MenuBg>().CloseBtnReturn();
			}
		}

		// ガチャの表示をもどす
		if ( mapBg == null ) {
			mapBg = GameObject.Find( "GachaBg" );
			if ( mapBg != null ) {
				mapBg.GetComponent<GachaBg>().CloseBtnReturn();
			}
		}

		if (mVisibilityToggleCb != null) {
			// マップの方から呼んだ時
			mVisibilityToggleCb(false);
		}
	}

	public void SuccessRecoverStpCallBack() {
		// Shows the completion dialog.
		MonoSingleton<CommonWindow>.GetInstance().Open("MapCureStpComplete");
		mIsCureStp = true;
	}

	// 装備しているアクターを更新する
	private void SetActor(int _weapon,int _armor,int _helm) {
		//最初は見えない様に
		m_trActorBase.gameObject.SetActive(false);

		// The base stays hidden until UpdateActor attaches the model. An incomplete set stops here
		// with mNeedSetActor false, so no model is requested.
		if( mFullyEquiped ){ 
			mNeedSetActor = true;
		}
		else
		{
			mNeedSetActor = false;
			return;
		}

		PlayerData.Actor playerActor = Singleton<UserStatus>.GetInstance().playerActor;
		mModelUpdateSheet.costume = _armor;
		mModelUpdateSheet.eye = playerActor.eyeColor;
		mModelUpdateSheet.face = playerActor.faceStyle;
		mModelUpdateSheet.hair = playerActor.hairStyle;
		mModelUpdateSheet.hair_color = playerActor.hairColor;
		mModelUpdateSheet.head_gear = _helm;
		mModelUpdateSheet.is_male = playerActor.gender == 0;
		mModelUpdateSheet.skin = playerActor.skinColor;
		mModelUpdateSheet.weapon = _weapon;
		// If any gear id is 0, all three gear fields are cleared, so the model never shows a
		// partial set.
		if( _weapon == 0 || _armor == 0 || _helm == 0 )
		{
			mModelUpdateSheet.weapon = 0;
			mModelUpdateSheet.head_gear = 0;
			mModelUpdateSheet.costume = 0;
		}

		//モデルを作る！
		MonoSingleton<CommonActor>.GetInstance().Create(mModelUpdateSheet,false);
	}

	//生成したモデルからの更新処理
	private void UpdateActor()
	{
		// Waits until CommonActor.actor exists, then parents it under the base, resets its local
		// position and scale and its rotation, shows it, starts the stand animation, sets the UI
		// depth at 70 and shows the proceed button. The cleared flag makes this run once per
		// SetActor.
		if( mFullyEquiped == true && m_trActorBase != null )
		{
			if( mNeedSetActor )
			{
				CommonActor ca = MonoSingleton<CommonActor>.GetInstance();
				if( ca.actor != null )
				{
					ca.SetLightProbe( 0 );
					ca.SetLayerGui();
					m_trActorBase.gameObject.SetActive(true);
	                Transform PlayerModelTran = ca.actor.transform;
					PlayerModelTran.parent = m_trActorBase;
					PlayerModelTran.localPosition = Vector3.zero;
					PlayerModelTran.localScale = Vector3.one;
					PlayerModelTran.rotation = Quaternion.identity;
					PlayerModelTran.gameObject.SetActive(true);

					//アニメーション開始
					ca.SetAnimStand();

					mNeedSetActor = false;
					Dorbetor.Log.i("Set Actor.");

					ca.SetUIDepth( m_trActorBase, 70, true );

					mAdvSetOutBtn.Show( 0.5f, 0.4f );
				}
			}
		}
	}

	/// <summary>
	/// 左右の装備変更ボタンのクラス
	/// </summary>
	public class ArrowBtn {
		private Transform mLftBtnTran;
		private Transform mRgtBtnTran;
		private UIWidget mLftBtnWgt;
		private UIWidget mRgtBtnWgt;
		private CustomEase.EaseVal mLftClrEv;
		private CustomEase.EaseVal mRgtClrEv;
		private TweenPosition mLftBtnTp;
		private TweenPosition mRgtBtnTp;
		/// <summary>
		/// Shared 0..1 ease for position and alpha. The right button's x is mStartX + m * mDiffX
		/// and the left's is its negation; with mStartX 309 and m 1, that is 347 and -347.
		/// </summary>
		private CustomEase.EaseVal mBtnEv;
		private Vector3 mBtnPos;
		private static readonly float mDiffX = 38f;
		private float mStartX = 309f;
		/// <summary>
		/// Destroys UIButtonColor so tint is driven only by the color eases. The buttons start at
		/// the closed position with alpha 0 and their tweens disabled.
		/// </summary>
		public ArrowBtn(Transform lftBtnRoot, VoidDelegate lftBtnClickCb, Transform rgtBtnRoot, VoidDelegate rgtBtnClickCb) {
			mLftBtnTran = lftBtnRoot;
			mLftBtnWgt = mLftBtnTran.GetComponent<UIWidget>();
			mLftBtnTp = mLftBtnTran.GetComponent<TweenPosition>();
			GameObject.Destroy(mLftBtnTran.GetComponent<UIButtonColor>());
			mLftClrEv = new CustomEase.EaseVal(1f);
			EventListener eLsn = EventListener.Get(mLftBtnTran.gameObject);
			eLsn.mOnClick = lftBtnClickCb;
			eLsn.mOnTouchStart = BtnTouchStart;
			eLsn.mOnTouchEnd = BtnTouchEnd;

			mRgtBtnTran = rgtBtnRoot;
			mRgtBtnWgt = mRgtBtnTran.GetComponent<UIWidget>();
			mRgtBtnTp = mRgtBtnTran.GetComponent<TweenPosition>();
			GameObject.Destroy(mRgtBtnTran.GetComponent<UIButtonColor>());
			EventListener sLsn = EventListener.Get(mRgtBtnTran.gameObject);
			mRgtClrEv = new CustomEase.EaseVal(1f);
			sLsn.mOnClick = rgtBtnClickCb;
			sLsn.mOnTouchStart = BtnTouchStart;
			sLsn.mOnTouchEnd = BtnTouchEnd;

			mBtnPos = mRgtBtnTran.localPosition;
			mBtnEv = new CustomEase.EaseVal(0f);

			mBtnPos.x = mStartX + mBtnEv.Get() * mDiffX;
			mRgtBtnTran.localPosition = mBtnPos;
			mBtnPos.x *= -1f;
			mLftBtnTran.localPosition = mBtnPos;
			mLftBtnWgt.alpha = mRgtBtnWgt.alpha = 0f;

			mLftBtnTp.enabled = mRgtBtnTp.enabled = false;
			// 初期位置はレイアウトによって動かさないといけないので、・・・
			mStartX = mRgtBtnTp.from.x - mDiffX;
		}

		// 左右ボタンの表示と非表示のリダイレクト
		// ボール演出のような一部表示させないための処理
		public void Show() {
			// Ignored if already heading to 1 or if tutorialStep is below 15. The ease starts
			// after a 0.3s pause.
			if (mBtnEv.GetTo() == 1f || Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep < 15) {
				return;
			}
			mBtnEv.To(1f, 0.3f);
			mBtnEv.pause = 0.3f; // 0.3f 遅らせる
			mLftBtnTp.enabled = mRgtBtnTp.enabled = false;
		}

		// 左右ボタンの表示と非表示のリダイレクト
		// ボール演出のような一部表示させないための処理
		public void Hide() {
			// Eases back to 0 and leaves both position tweens reset to their start and disabled.
			if (mBtnEv.GetTo() == 0f) {
				return;
			}
			mBtnEv.To(0f, 0.3f);
			
			mRgtBtnTp.PlayForward();
			
			mLftBtnTp.PlayForward();
			
			mLftBtnTp.ResetToBeginning();
			mRgtBtnTp.ResetToBeginning();
			
			mLftBtnTp.enabled = mRgtBtnTp.enabled = false;
		}

		/// <summary>
		/// Pressing dims the touched button's RGB to 0.62 over 0.1s; releasing restores it to 1
		/// over 0.3s.
		/// </summary>
		private void BtnTouchStart(GameObject go) {
			if (go == mRgtBtnTran.gameObject) {
				mRgtClrEv.To(0.62f, 0.1f);
			}
			else if (go == mLftBtnTran.gameObject) {
				mLftClrEv.To(0.62f, 0.1f);
			}
		}

		private void BtnTouchEnd(GameObject go) {
			if (go == mRgtBtnTran.gameObject) {
				mRgtClrEv.To( 1f, 0.3f );
			}
			else if (go == mLftBtnTran.gameObject) {
				mLftClrEv.To( 1f, 0.3f );
			}
		}

		/// <summary>
		/// Each color is (tint, tint, tint, mBtnEv), so the position ease doubles as alpha and
		/// updates both buttons whenever it moves. When it reaches exactly 1, the position tweens
		/// restart once.
		/// </summary>
		public void Step() {
			bool updLft = mLftClrEv.Step();
			bool updRgt = mRgtClrEv.Step();
			if (mBtnEv.Step()) {
				float m = mBtnEv.Get();
				mBtnPos.x = mStartX + m * mDiffX;
				mRgtBtnTran.localPosition = mBtnPos;
				mBtnPos.x *= -1f;
				mLftBtnTran.localPosition = mBtnPos;
				updRgt = updLft = true;
				if (m == 1f) {
					// 0から1に変更する際のみ一度だけ再生させたいので、こんな書き方になってます
					mLftBtnTp.ResetToBeginning();
					mRgtBtnTp.ResetToBeginning();
					mRgtBtnTp.PlayForward();
					mLftBtnTp.PlayForward();
				}
			}
			if (updRgt) {
				float ld = mRgtClrEv.Get();
				float md = mBtnEv.Get();
				mRgtBtnWgt.color = new Color(ld, ld, ld, md);
			}
			if (updLft) {
				float rd = mLftClrEv.Get();
				float md = mBtnEv.Get();
				mLftBtnWgt.color = new Color(rd, rd, rd, md);
			}
		}
	}

	/// <summary>
	/// 装備ごとに属性有利が付いた場合に表示する矢印を表すクラス
	/// </summary>
	public class AttrUpDownArrow {
		/// <summary>
		/// Up when the card's attribute beats the dungeon's, Down when it loses, None otherwise.
		/// </summary>
		public enum Dir {
			None,
			Up,
			Down,
		}

		private TextureAssetCallBack mCb;
		private UITexture mEqTex;
		private GameObject mUpGo;
		private GameObject mDownGo;
		private Dir mAttrDir;

		/// <summary>
		/// The AttrUp child is optional: without it mUpGo stays null and UpdateAttr returns early.
		/// Both arrows are sampled at time 0 with the Up clip's name and then hidden.
		/// </summary>
		public AttrUpDownArrow(Transform root) {
			mEqTex = root.GetComponent<UITexture>();
			Transform tran = root.BrutalFind( "AttrUp", false );
			if ( tran != null ) {
				mUpGo = tran.gameObject;
				mDownGo = root.BrutalFind("AttrDown").gameObject;
				mUpGo.animation[mUpGo.animation.clip.name].normalizedTime = 0f;
				mUpGo.animation.Sample();
				mDownGo.animation[mUpGo.animation.clip.name].normalizedTime = 0f;
				mDownGo.animation.Sample();
				mUpGo.SetActive(false);
				mDownGo.SetActive(false);
			}
		}

		public Texture mainTexture {
			get { return mEqTex.mainTexture; }
		}

		public float alpha {
			get { return mEqTex.alpha; }
			set { mEqTex.alpha = value; }
		}

		public Dir attrDir {
			get { return mAttrDir; }
		}

		public void Uninit() {
			mCb = null;
		}

		// カード情報を表示する
		public void UpdateEq(CardData cd, ref Texture defaultTex) {
			// Stops the previous icon load before replacing it. A null card gets the placeholder
			// and loses its listener; otherwise the listener carries the card.
			if (mCb != null) {
				mCb.stop = true; // いスレッド対策
			}
			mEqTex.mainTexture = defaultTex;
			if (cd == null) {
				UnityEngine.Object.Destroy(mEqTex.GetComponent<EventListener>());
			}
			else {
				mCb = new TextureAssetCallBack(ref mEqTex, cd.fileIconS, string.Empty);
				EventListener.Get(mEqTex.gameObject).mCardData = cd;
			}
		}

		// 属性を更新
		public void UpdateAttr(CardData cd, CardData.ATTRIBUTE dungeonAttr) {
			if (mUpGo == null) {
				return;
			}
			if (cd == null) {
				mUpGo.SetActive(false);
				mDownGo.SetActive(false);
				return;
			}
			// FIRE beats STORM, STORM beats WATER and WATER beats FIRE, and each reverse pairing
			// is Down. HOLY and DARK are only ever Up against each other. Example: a WATER card in
			// a FIRE dungeon gives Up.
			CardData.ATTRIBUTE attr = cd.attr;
			mAttrDir = Dir.None;
			if (attr == CardData.ATTRIBUTE.FIRE) {
				if (dungeonAttr == CardData.ATTRIBUTE.STORM) {
					mAttrDir = Dir.Up;
				}
				else if (dungeonAttr == CardData.ATTRIBUTE.WATER) {
					mAttrDir = Dir.Down;
				}
			}
			else if (attr == CardData.ATTRIBUTE.STORM) {
				if (dungeonAttr == CardData.ATTRIBUTE.WATER) {
					mAttrDir = Dir.Up;
				}
				else if (dungeonAttr == CardData.ATTRIBUTE.FIRE) {
					mAttrDir = Dir.Down;
				}
			}
			else if (attr == CardData.ATTRIBUTE.WATER) {
				if (dungeonAttr == CardData.ATTRIBUTE.FIRE) {
					mAttrDir = Dir.Up;
				}
				else if (dungeonAttr == CardData.ATTRIBUTE.STORM) {
					mAttrDir = Dir.Down;
				}
			}
			else if (attr == CardData.ATTRIBUTE.HOLY) {
				if (dungeonAttr == CardData.ATTRIBUTE.DARK) {
					mAttrDir = Dir.Up;
				}
			}
			else if (attr == CardData.ATTRIBUTE.DARK) {
				if (dungeonAttr == CardData.ATTRIBUTE.HOLY) {
					mAttrDir = Dir.Up;
				}
			}
			// Only the matching arrow stays active, and both animations restart from time 0.
			mUpGo.SetActive(mAttrDir == Dir.Up);
			mDownGo.SetActive(mAttrDir == Dir.Down);
			mUpGo.animation.Play();
			mDownGo.animation.Play();
			mUpGo.animation[mUpGo.animation.clip.name].normalizedTime = 0f;
			mUpGo.animation.Sample();
			mDownGo.animation[mUpGo.animation.clip.name].normalizedTime = 0f;
			mDownGo.animation.Sample();
		}
	}
}
