/*
 * Runs the blacksmith training-selection screen: a target card frame, a material list frame, a
 * navigator character, a decide button and a fading home button. SetBegin fills the frames, starts
 * an alpha tween and sets up the keyboard and gamepad view. Update polls the frames for a
 * decision, watches a pending train request and steps the tween, whose callbacks move the state to
 * Activated or Deactivated. SetDecide checks the cost and the level or limit-break rules, may ask
 * for confirmation, and then SelExecCallBack sends the train order. Once RequestManager reports no
 * order in flight, Update calls SetEnd to fade the screen out.
 */
using System;
using System.Collections.Generic;

public class MenuTrainSel : MonoBhvEx
{
	private MenuController mMenuController;

	private MenuCardInfoFrameS m_cardFrame;

	private MenuMatListFrameS m_matFrame;

	private UILabel m_matMenuTitleLabel;

	private MenuFactoryChara m_chara;

	private MenuBtnDecide m_btnDecide;

	private MenuTrainSel.STEP m_step;

	/// <summary>
	/// Starts at MAX, which m_step does not hold at start, so the first Update sees a step change
	/// and resets m_stepTime.
	/// </summary>
	private MenuTrainSel.STEP m_stepHis = MenuTrainSel.STEP.MAX;

	private float m_stepTime;

	/// <summary>
	/// True from sending a train order until Update sees that RequestManager has finished it.
	/// </summary>
	private bool m_isRequest;

	public MenuCommonTutorial m_tutorial;

	public MenuTrainSel.CardSelType mCardSelType;

	private ProceduralTweenAlpha mTweenAlpha;

	private MenuTrainSel.BlackSmith2HomeBtn mBlackSmith2HomeBtn;

	/// <summary>
	/// Both accessors run Init while the card frame is unset, so the property works before
	/// initialisation. The setter also gives the material frame the limit-break state: a card with
	/// breaks left passes its stdId, the stone id for its rarity and the breaks left (max 4,
	/// current 1 gives 3). A null card, a card with limitbreakMax 0 or one already at max passes
	/// -1, -1, 0.
	/// </summary>
	public CardData tagCard
	{
		get
		{
			if (this.m_cardFrame == null)
			{
				this.Init();
			}
			return this.m_cardFrame.targetCard;
		}
		set
		{
			if (this.m_cardFrame == null)
			{
				this.Init();
			}
			this.m_cardFrame.targetCard = value;
			if (value == null)
			{
				this.m_matFrame.SetLimitBreakBaseInfo(-1, -1, 0);
			}
			else if (value.limitbreakMax != 0 && value.limitbreak < value.limitbreakMax)
			{
				// Rarities other than R, SR and SSR leave the stone id at -1.
				int stoneId = -1;
				if (value.rarity == CardData.RARITY.R)
				{
					stoneId = StdId.LIMIT_STONE_R;
				}
				else if (value.rarity == CardData.RARITY.SR)
				{
					stoneId = StdId.LIMIT_STONE_SR;
				}
				else if (value.rarity == CardData.RARITY.SSR)
				{
					stoneId = StdId.LIMIT_STONE_SSR;
				}
				this.m_matFrame.SetLimitBreakBaseInfo(value.stdId, stoneId, value.limitbreakMax - value.limitbreak);
			}
			else
			{
				this.m_matFrame.SetLimitBreakBaseInfo(-1, -1, 0);
			}
		}
	}

	public List<CardData> matCards
	{
		get
		{
			return this.m_matFrame.matCards;
		}
		set
		{
			this.m_matFrame.matCards = value;
		}
	}

	public MenuController menuController
	{
		set
		{
			this.mMenuController = value;
		}
	}

	/// <summary>
	/// Finds both frames, puts the card frame in TRAIN_SEL mode and sets up the material frame. It
	/// ends by deactivating the object, so the screen stays hidden until SetBegin.
	/// </summary>
	protected override void OnInit()
	{
		this.m_cardFrame = base.transform.BrutalFind("MenuCardInfoS", true).GetSafeComponent<MenuCardInfoFrameS>();
		this.m_cardFrame.Init();
		this.m_cardFrame.m_mode = MenuCardInfoFrameS.MODE.TRAIN_SEL;
		this.m_matFrame = base.transform.BrutalFind("MenuMatListFrameS", true).GetSafeComponent<MenuMatListFrameS>();
		this.m_matFrame.useAddIcon = true;
		this.m_matFrame.checkWzInventory = false;
		this.m_matFrame.matItemSelectable = true;
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// mMenuController must be set before this runs, because the home button binds its
	/// BlackSmith2Home. The tween adds a UIWidget to this object and fades its alpha between 0 and
	/// 1.
	/// </summary>
	protected override void LateInit()
	{
		this.m_chara = base.transform.SafeFind("MenuFactoryChara").GetSafeComponent<MenuFactoryChara>();
		this.m_chara.Init();
		this.m_matMenuTitleLabel = base.transform.SafeFind("MenuMatListFrameS/Title").GetSafeComponent<UILabel>();
		this.m_btnDecide = base.transform.Find("MenuBtnDecide").GetSafeComponent<MenuBtnDecide>();
		this.mBlackSmith2HomeBtn = new MenuTrainSel.BlackSmith2HomeBtn(base.transform.BrutalFind("HomeBtn", true), new VoidDelegate(this.mMenuController.BlackSmith2Home));
		this.mTweenAlpha = new ProceduralTweenAlpha(0f, 1f, base.gameObject.AddComponent<UIWidget>());
	}

	protected override void UnLateInit()
	{
		this.mMenuController = null;
	}

	/// <summary>
	/// Sets the state to Activating; it becomes Activated only when the tween calls
	/// EventSetActiveTrue. SetData reads the target card's fields, so a target card must be set
	/// first.
	/// </summary>
	public void SetBegin()
	{
		this.SecureInit();
		this.mMachineState = MonoBhvEx.MachineState.Activating;
		base.gameObject.SetActive(true);
		this.SetData();
		this.SetBeginAnim();
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_TRAIN);
		KeyboardGamepad.ViewIds viewIds = KeyboardGamepad.ViewIds.BLACKSMITH_TRAIN_START;
		// The first call builds the view from these colliders; later calls restart the existing
		// view.
		if (!KeyboardGamepad.ViewExist(viewIds))
		{
			UnityEngine.Transform transform = base.transform.BrutalFind("MenuMatListFrameS/MatList", true);
			UnityEngine.Transform transform2 = this.m_cardFrame.transform;
			UnityEngine.Collider[] setNextViewDecidableColliders = new UnityEngine.Collider[]
			{
				this.mBlackSmith2HomeBtn.mGo.collider,
				transform2.collider,
				transform2.BrutalFind("CardIcon", true).collider,
				transform.BrutalFind("MatFrame1/MatIconS", true).collider,
				transform.BrutalFind("MatFrame2/MatIconS", true).collider,
				transform.BrutalFind("MatFrame3/MatIconS", true).collider,
				transform.BrutalFind("MatFrame4/MatIconS", true).collider,
				transform.BrutalFind("MatFrame5/MatIconS", true).collider,
				this.m_btnDecide.gameObject.collider,
				UnityEngine.GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider
			};
			KeyboardGamepad.StartAView(viewIds, setNextViewDecidableColliders, true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewIds);
		}
		this.mBlackSmith2HomeBtn.Show();
		// BEGIN makes the next Update open the tutorial.
		this.m_step = MenuTrainSel.STEP.BEGIN;
	}

	private void SetBeginAnim()
	{
		// With no materials the decide button is hidden and the title asks for materials;
		// otherwise the button is shown with the confirm title.
		if (this.m_matFrame.matCards.Count == 0)
		{
			this.m_btnDecide.gameObject.SetActive(false);
			this.m_matMenuTitleLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("TrainInfoSelMaterial", true);
		}
		else
		{
			this.m_btnDecide.gameObject.SetActive(true);
			this.m_matMenuTitleLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("TrainInfoFixMaterial", true);
		}
		this.mTweenAlpha.Activate();
	}

	private void EventSetActiveTrue()
	{
		this.mMachineState = MonoBhvEx.MachineState.Activated;
	}

	/// <summary>
	/// Returns at once when already inactive. The object is actually turned off in
	/// EventSetActiveFalse, once the fade-out tween ends.
	/// </summary>
	public void SetEnd()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.mMachineState = MonoBhvEx.MachineState.Deactivating;
		this.mBlackSmith2HomeBtn.Hide();
		this.SetEndAnim();
	}

	private void SetEndAnim()
	{
		KeyboardGamepad.DisableTillNextView();
		this.m_cardFrame.SetEnd();
		this.m_matFrame.SetEnd();
		this.m_btnDecide.SetEnd();
		this.m_chara.SetEnd();
		this.mTweenAlpha.Deactivate();
	}

	/// <summary>
	/// Tween end callback for fading out; clearing m_isDecide lets the next opening take a new
	/// decision.
	/// </summary>
	private void EventSetActiveFalse()
	{
		Dorbetor.Log.d(base.name + ": Set Active false.");
		this.mMachineState = MonoBhvEx.MachineState.Deactivated;
		this.m_matFrame.matItemSelectable = false;
		this.m_isDecide = false;
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		// The material frame's decision is checked before the card frame's. Choosing the base card
		// clears the material list and records Base in mCardSelType.
		if (!this.m_isDecide)
		{
			if (this.m_matFrame.IsDecide)
			{
				this.m_isDecide = true;
				this.mCardSelType = MenuTrainSel.CardSelType.Mats;
			}
			else if (this.m_cardFrame.IsDecide)
			{
				this.m_matFrame.matCards.Clear();
				this.m_isDecide = true;
				this.mCardSelType = MenuTrainSel.CardSelType.Base;
			}
			// When a sent request has finished, the screen fades out, and m_isDecide stays true so
			// polling stops until EventSetActiveFalse clears it.
			if (this.m_isRequest && !MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
			{
				this.SetEnd();
				this.m_isDecide = true;
				this.m_isRequest = false;
			}
		}
		if (this.m_step != this.m_stepHis)
		{
			this.m_stepHis = this.m_step;
			this.m_stepTime = 0f;
		}
		switch (this.m_step)
		{
		// BEGIN runs for one frame: it opens the tutorial chosen by m_isTrainComp, then moves to
		// MAIN, which does nothing.
		case MenuTrainSel.STEP.BEGIN:
			if (!MenuTrainSel.m_isTrainComp)
			{
				this.m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.TRAIN_MAIN, -1f);
			}
			else
			{
				this.m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.TRAIN_COMP, -1f);
			}
			this.m_step = MenuTrainSel.STEP.MAIN;
			break;
		case MenuTrainSel.STEP.MAIN:
			break;
		}
		this.m_stepTime += UnityEngine.Time.deltaTime;
		this.mBlackSmith2HomeBtn.Step();
		// Stepped every frame; in this class its callbacks are the only place the state becomes
		// Activated or Deactivated.
		this.mTweenAlpha.Step(new ProceduralTweenAlpha.PtpDlg(this.EventSetActiveTrue), new ProceduralTweenAlpha.PtpDlg(this.EventSetActiveFalse));
	}

	private void SetData()
	{
		// The gain comes from the target's attr and the materials. The card frame reads the
		// material frame's limitBreaking after the material frame's SetBegin has run.
		int totalTrainGainExp = Singleton<UserStatus>.GetInstance().GetTotalTrainGainExp(this.m_cardFrame.targetCard.attr, this.m_matFrame.matCards);
		CardData targetCard = this.m_cardFrame.targetCard;
		int trainCost = this.GetTrainCost();
		bool isMaxLevel = targetCard.level >= targetCard.levelMax;
		bool isMaxLimitBreak = targetCard.limitbreak >= targetCard.limitbreakMax;
		this.m_matFrame.SetBegin(trainCost, totalTrainGainExp, isMaxLevel, isMaxLimitBreak);
		this.m_chara.SetBegin(GameData.NAVI_CHARA_TYPE.TRAIN);
		this.m_cardFrame.SetBegin(totalTrainGainExp, this.m_matFrame.limitBreaking);
		this.m_matFrame.matItemSelectable = true;
	}

	public void SetDecide()
	{
		Dorbetor.Log.d("Press Decide Training.");
		// Checks run in order: request pending or already decided, then money, then the level and
		// limit-break rules.
		if (this.m_isRequest || this.m_isDecide)
		{
			return;
		}
		if (this.GetTrainCost() > Singleton<UserStatus>.GetInstance().playerState.money)
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortMoney", null, null);
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
			return;
		}
		this.m_btnDecide.SetDecide(true);
		CardData targetCard = this.m_cardFrame.targetCard;
		// While the card can still limit break, max level blocks only if no material is a copy
		// with the same stdId or the stone for its rarity; an SR card at max level with an SR
		// stone passes. A card that cannot limit break is always blocked at max level.
		if (targetCard.limitbreak < targetCard.limitbreakMax)
		{
			bool flag = false;
			List<CardData> list = this.m_matFrame.matCards;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].stdId == targetCard.stdId)
				{
					flag = true;
					break;
				}
				if (targetCard.rarity == CardData.RARITY.R && list[i].stdId == StdId.LIMIT_STONE_R)
				{
					flag = true;
					break;
				}
				if (targetCard.rarity == CardData.RARITY.SR && list[i].stdId == StdId.LIMIT_STONE_SR)
				{
					flag = true;
					break;
				}
				if (targetCard.rarity == CardData.RARITY.SSR && list[i].stdId == StdId.LIMIT_STONE_SSR)
				{
					flag = true;
					break;
				}
			}
			if (targetCard.level >= targetCard.levelMax && !flag)
			{
				MonoSingleton<CommonWindow>.GetInstance().Open("TrainSelErrorNeedLimitBreak", null, null);
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
				return;
			}
		}
		else if (targetCard.level >= targetCard.levelMax)
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("TrainSelErrorMax", null, null);
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
			return;
		}
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01", 1f, 1f);
		// Finds the highest material rarity in enum order and counts same-stdId copies into
		// limitbreak; stones are not counted.
		CardData.RARITY rarity = CardData.RARITY.N;
		int limitbreak = targetCard.limitbreak;
		int stdId = targetCard.stdId;
		for (int j = 0; j < this.m_matFrame.matCards.Count; j++)
		{
			CardData cardData = this.m_matFrame.matCards[j];
			if (rarity < cardData.rarity)
			{
				rarity = cardData.rarity;
			}
			if (cardData.stdId == stdId)
			{
				limitbreak++;
			}
		}
		// Locks input: material selection off, return disabled and gamepad colliders off for
		// float.MaxValue. SelCancelCallBack undoes these three.
		this.m_matFrame.matItemSelectable = false;
		ArpgExtensions.disableSetReturn = true;
		KeyboardGamepad.EnablingColliders(false, 3.40282347E+38f);
		// An enum value of 3 or more opens a confirmation. [limitTxt] gets the warning when copies
		// would push limitbreak past the max, e.g. max 4, current 3 and two copies gives 5. [rty]
		// becomes the enum name. Lower rarities run at once.
		if (3 <= (int)rarity)
		{
			CommonWindow instance = MonoSingleton<CommonWindow>.GetInstance();
			instance.Open("TrainSelExecRare", new CommonWindow.CallBack(this.SelExecCallBack), new CommonWindow.CallBack(this.SelCancelCallBack));
			if (targetCard.limitbreakMax < limitbreak)
			{
				instance.SetBodyStr(instance.GetBodyStr().Replace("[limitTxt]", TextResSwapper.GetMsgOrg("TrainSelExecLimit", new string[0])));
			}
			else
			{
				instance.SetBodyStr(instance.GetBodyStr().Replace("[limitTxt]", string.Empty));
			}
			instance.SetBodyStr(instance.GetBodyStr().Replace("[rty]", rarity.ToString()));
		}
		else
		{
			this.SelExecCallBack();
		}
	}

	public void SelCancelCallBack()
	{
		ArpgExtensions.disableSetReturn = false;
		KeyboardGamepad.EnablingColliders(true, 3.40282347E+38f);
		this.m_matFrame.matItemSelectable = true;
	}

	/// <summary>
	/// Gathers material ids and sends the order; m_isRequest makes Update end the screen once the
	/// request finishes.
	/// </summary>
	public void SelExecCallBack()
	{
		KeyboardGamepad.DisableTillNextView();
		List<long> list = new List<long>();
		int i = 0;
		int count = this.m_matFrame.matCards.Count;
		while (i < count)
		{
			list.Add(this.m_matFrame.matCards[i].id);
			i++;
		}
		MonoSingleton<RequestManager>.GetInstance().RequestOrderTrain(this.m_cardFrame.targetCard.id, list, true);
		MenuTrainSel.m_isTrainComp = true;
		this.m_isRequest = true;
	}

	/// <summary>
	/// Per-material price at the card's level, times the material count. The index is level - 1,
	/// clamped at 0, so level 5 with price[4] of 300 and 3 materials costs 900, and no materials
	/// cost 0.
	/// </summary>
	private int GetTrainCost()
	{
		int num = 0;
		int num2 = this.m_cardFrame.targetCard.level - 1;
		if (num2 < 0)
		{
			num2 = 0;
		}
		int growType = this.m_cardFrame.targetCard.growType;
		GameData.TrainGrowFunc trainGrowFunc = Singleton<UserStatus>.GetInstance().gameTrain.growFuncs[growType];
		num = trainGrowFunc.price[num2] * this.m_matFrame.matCards.Count;
		return num;
	}

	/// <summary>
	/// Static, so it is shared by every instance. Set when a train order is sent and never reset in
	/// this class, so later openings show the TRAIN_COMP tutorial.
	/// </summary>
	private static bool m_isTrainComp = false;

	/// <summary>
	/// Wraps the home button: clicking calls the given delegate, and the alpha is eased. The button
	/// colour component is off while fading and back on once the value reaches 0 or 1.
	/// </summary>
	public class BlackSmith2HomeBtn
	{
		public UnityEngine.GameObject mGo;

		private UIWidget mWgt;

		private UIButtonColor mBtnClr;

		private CustomEase.EaseVal mEv;

		/// <summary>
		/// Starts inactive and fully transparent.
		/// </summary>
		public BlackSmith2HomeBtn(UnityEngine.Transform root, VoidDelegate onClick)
		{
			this.mGo = root.gameObject;
			EventListener.Get(root.gameObject).mOnClick = onClick;
			this.mWgt = root.GetComponent<UIWidget>();
			this.mEv = new CustomEase.EaseVal(0f, null);
			this.mWgt.alpha = 0f;
			this.mBtnClr = root.GetComponent<UIButtonColor>();
			this.mGo.SetActive(false);
		}

		public void Show()
		{
			this.mGo.SetActive(true);
			// Fades to 1 over 0.3 after a 0.6 pause.
			this.mEv.To(1f, 0.3f, null);
			this.mEv.pause = 0.6f;
			this.mBtnClr.enabled = false;
		}

		public void Hide()
		{
			this.mEv.To(0f, 0.3f, null);
			this.mBtnClr.enabled = false;
		}

		/// <summary>
		/// Writes the eased value to both the widget alpha and the colour's default alpha so they
		/// match. When it reaches 0 with target 0, the object is turned off.
		/// </summary>
		public void Step()
		{
			if (this.mEv.Step())
			{
				float num = this.mEv.Get();
				UnityEngine.Color defaultColor = this.mBtnClr.defaultColor;
				this.mWgt.alpha = (defaultColor.a = num);
				this.mBtnClr.defaultColor = defaultColor;
				if (this.mEv.GetTo() == 0f && num == 0f)
				{
					this.mBtnClr.enabled = true;
					this.mGo.SetActive(false);
				}
				else if (num == 1f)
				{
					this.mBtnClr.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Records which frame made the last decision; None is only the default.
	/// </summary>
	public enum CardSelType
	{
		None,
		Base,
		Mats
	}

	private enum STEP
	{
		BEGIN,
		MAIN,
		MAX
	}
}
