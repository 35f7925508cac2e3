using UnityEngine;

/// <summary>
/// Evolution result screen. MenuController activates it after MenuEvoSel sent the order; it waits for
/// the order request, shows the evolved card, and closes itself on a tap (MenuController then
/// resets the selection once the object is inactive).
/// </summary>
public class MenuEvoMain : MonoBhvEx
{
	/// <summary>Evo-number sprite names per rarity, indexed by evo stage (MenuCommonUserStatus.SetEvoNum).</summary>
	public class EvoNumSprs
	{
		public string[] nums;
		public EvoNumSprs(CardData.RARITY rarity)
		{
			nums = new string[EVO_STAGE_MAX + 1];
			for (int i = 0; i < nums.Length; i++) nums[i] = "MenuEvoNum" + rarity + i;
		}
	}

	const int EVO_STAGE_MAX = 5;

	public static EvoNumSprs[] m_evoNumSprs = CreateEvoNumSprs();

	static EvoNumSprs[] CreateEvoNumSprs()
	{
		EvoNumSprs[] sprs = new EvoNumSprs[(int)CardData.RARITY.MAX];
		for (int i = 0; i < sprs.Length; i++) sprs[i] = new EvoNumSprs((CardData.RARITY)i);
		return sprs;
	}

	public CardData baseCard;
	public UILabel m_resultLabel;

	private MenuBg mMenuBg;
	private bool mShowResult;

	public MenuBg menuBg { set { mMenuBg = value; } }

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		mMachineState = MachineState.Activated;
		mShowResult = false;
		if (mMenuBg != null) mMenuBg.CloseBtnReturn();
	}

	private void Update()
	{
		if (mShowResult || MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting()) return;
		mShowResult = true;
		// The order's result goes into the card (its stage and stats) and the money, as MenuTrainMain does for training; the
		// recipe's materials are spent from the items, as the craft's order does (UpdateRecipeMaterial, before the card takes
		// the next stage's recipe).
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.orderEvo != null && baseCard != null)
		{
			if (baseCard.recipe != null) us.UpdateRecipeMaterial(baseCard.recipe);
			baseCard.UpdateFromEvoOrder(us.orderEvo);
			us.playerState.money = us.orderEvo.money;
			us.orderEvo = null;
		}
		if (m_resultLabel != null && baseCard != null)
		{
			m_resultLabel.text = baseCard.name + " " + baseCard.evo + "/" + baseCard.evoMax;
		}
	}

	/// <summary>Tap on the result: closes the screen.</summary>
	public void OnClickResult()
	{
		if (!mShowResult) return;
		mMachineState = MachineState.Deactivated;
		if (mMenuBg != null) mMenuBg.OpenBtnReturn(false);
		gameObject.SetActive(false);
	}
}
