using UnityEngine;

/// <summary>
/// Evolution selection screen of the blacksmith: shows the base card; tapping the card goes back to
/// base selection (Base), the decide button sends the evolve order and moves on (ProceedEvo).
/// MenuController reads IsDecide / mCardSelType like it does for MenuTrainSel.
/// </summary>
public class MenuEvoSel : MonoBhvEx
{
	public enum CardSelType { Base, ProceedEvo }

	public MenuEvoSel.CardSelType mCardSelType;
	public CardData cardData;

	private MenuController mMenuController;
	private MenuBtnDecide m_btnDecide;
	private MenuTrainSel.BlackSmith2HomeBtn mBlackSmith2HomeBtn;
	private ProceduralTweenAlpha mTweenAlpha;
	private UITexture mCardTex;
	private UILabel mName;
	private UILabel mEvo;
	private UILabel mPrice;
	private UILabel mMats;

	public MenuController menuController { set { mMenuController = value; } }

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		m_btnDecide = transform.Find("MenuBtnDecide").GetSafeComponent<MenuBtnDecide>();
		mBlackSmith2HomeBtn = new MenuTrainSel.BlackSmith2HomeBtn(transform.BrutalFind("HomeBtn", true), new VoidDelegate(mMenuController.BlackSmith2Home));
		mTweenAlpha = new ProceduralTweenAlpha(0f, 1f, gameObject.AddComponent<UIWidget>());
		// The card to evolve (picture, name, stage) and its recipe (cost, materials).
		Transform info = transform.BrutalFind("EvoInfo", true);
		mCardTex = info.BrutalFind("CardIcon", true).GetSafeComponent<UITexture>();
		mName = info.BrutalFind("Name", true).GetSafeComponent<UILabel>();
		mEvo = info.BrutalFind("Evo", true).GetSafeComponent<UILabel>();
		mPrice = info.BrutalFind("Price", true).GetSafeComponent<UILabel>();
		mMats = info.BrutalFind("Mats", true).GetSafeComponent<UILabel>();
	}

	/// <summary>Shows the card and what its evolution costs: the money, and each material as held / needed.</summary>
	private void SetData()
	{
		if (cardData == null) return;
		new TextureAssetCallBack(ref mCardTex, cardData.fileIconM, null);
		mName.text = cardData.name;
		mEvo.text = cardData.evo + "/" + cardData.evoMax;
		mPrice.text = cardData.recipe != null ? cardData.recipe.price.ToString() : string.Empty;
		System.Text.StringBuilder mats = new System.Text.StringBuilder();
		UserStatus us = Singleton<UserStatus>.GetInstance();
		for (int i = 0; cardData.recipe != null && i < cardData.recipe.matIds.Count; i++)
		{
			int id = cardData.recipe.matIds[i];
			string name = us.itemStock.ContainsKey(id) ? us.itemStock[id].name : id.ToString();
			mats.Append(i > 0 ? "\n" : "").Append(name).Append(' ').Append(us.ItemNum(id)).Append('/').Append(cardData.recipe.matNums[i]);
		}
		mMats.text = mats.ToString();
	}

	public void SetBegin()
	{
		SecureInit();
		mMachineState = MachineState.Activating;
		m_isDecide = false;
		gameObject.SetActive(true);
		SetData();
		// A card already at evoMax cannot evolve, so the decide button stays hidden.
		m_btnDecide.gameObject.SetActive(cardData != null && cardData.evo < cardData.evoMax);
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_EVO);
		// The screen's gamepad view, built once and restarted later, as the train screen's: the card pick before it closed its own
		// view, the return button with it.
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.BLACKSMITH_EVO_START;
		if (!KeyboardGamepad.ViewExist(viewId))
		{
			KeyboardGamepad.StartAView(viewId, new Collider[] { mBlackSmith2HomeBtn.mGo.collider, m_btnDecide.gameObject.collider,
				GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider }, true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewId);
		}
		mBlackSmith2HomeBtn.Show();
		mTweenAlpha.Activate();
	}

	public void SetEnd()
	{
		if (!gameObject.activeSelf) return;
		mMachineState = MachineState.Deactivating;
		KeyboardGamepad.DisableTillNextView();
		mBlackSmith2HomeBtn.Hide();
		m_btnDecide.SetEnd();
		mTweenAlpha.Deactivate();
	}

	/// <summary>Card tap: pick another base card.</summary>
	public void SelBaseCard()
	{
		if (m_isDecide) return;
		mCardSelType = CardSelType.Base;
		m_isDecide = true;
		SetEnd();
	}

	/// <summary>
	/// Decide button: orders the evolution and hands over to MenuEvoMain. As the craft and train
	/// screens do, too few materials or too little money for the card's recipe opens its window and
	/// sends nothing.
	/// </summary>
	public void SetDecide()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (m_isDecide || rm.GetIsRequesting() || cardData == null || cardData.evoMax <= cardData.evo) return;
		UserStatus us = Singleton<UserStatus>.GetInstance();
		string shortWin = cardData.recipe == null ? null : !us.IsHaveRecipeMaterial(cardData.recipe) ? "CmnErrShortMat" : cardData.recipe.price > us.playerState.money ? "CmnErrShortMoney" : null;
		if (shortWin != null)
		{
			MonoSingleton<CommonWindow>.GetInstance().Open(shortWin, null, null);
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
			return;
		}
		rm.RequestOrderEvo(cardData, true);
		mCardSelType = CardSelType.ProceedEvo;
		m_isDecide = true;
		SetEnd();
	}

	private void EventSetActiveTrue() { mMachineState = MachineState.Activated; }

	private void EventSetActiveFalse()
	{
		mMachineState = MachineState.Deactivated;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		mBlackSmith2HomeBtn.Step();
		mTweenAlpha.Step(new ProceduralTweenAlpha.PtpDlg(EventSetActiveTrue), new ProceduralTweenAlpha.PtpDlg(EventSetActiveFalse));
	}
}
