/*
 * Shows the materials, price and time needed to produce a recipe, and slides the frame vertically
 * between a shown and a hidden Y. OnActivate rebuilds the material list from the recipe set
 * through Recipe: CheckMatInfo fills m_matList, then SetProcessInfo spawns one widget per entry
 * through AddMat. Then an ease toward mShowY starts, or the frame jumps there. Update steps the
 * ease, sets the machine state when a target is reached and deactivates the GameObject at mHideY.
 * LateInit must run before Update or activation, since it creates mPosYEv and m_matList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuItemProducingFrame : MonoBhvEx
{
	/// <summary>
	/// One entry per recipe material: the required count in use, the held count in total, the icon
	/// asset name, the spawned widget in mGo and the texture loader callback kept alive with it.
	/// </summary>
	private class MatInfo
	{
		public GameObject	mGo = null;

		public int			id			= 0;
		public int			use			= 0;
		public int			total		= 0;
		public string		iconName	= null;
		public TextureAssetCallBack callBack	= null;
	}

	public GameObject m_matPrefab = null;

	// Frame places.
	private readonly float mShowY = -79.39343f;
	/// <summary>
	/// Update compares the eased Y with these two values by exact equality, so the ease must land
	/// exactly on its target for the state to change.
	/// </summary>
	private readonly float mHideY = -680f;

	// Components.
	private UILabel			mHeading1Lbl			= null;
	private UILabel			mHeading2Lbl			= null;
	private UILabel			mRequireTimeLbl			= null;

	// Data.
	private GameData.RecipeData	m_recipe			= null;
	private UILabel			mMoneyAtHandLbl			= null;
	private UILabel			mCostLbl				= null;
	private UILabel			mItemHoldingPrefixLbl	= null;
	private UILabel			mItemHoldingValLbl		= null;

	// Materials Pos.
	private readonly Vector3	MAT_POS_OFS				= new Vector3(	-248.0f,	-2.0f,	0.0f);
	private readonly Vector3	MAT_POS_SPAN			= new Vector3(	 100.0f,	 0.0f,	0.0f);
	private readonly int		MATERIAL_MAX			= 5;

	// MATERIALS POS
	private readonly Vector3[] MAT_POSES =
	{
		new Vector3(-151.0f,	129.0f,	0.0f),
		new Vector3(   0.0f,	129.0f,	0.0f),
		new Vector3( 151.0f,	129.0f,	0.0f),
		new Vector3( -75.0f,	  4.7f,	0.0f),
		new Vector3(  75.0f,	  4.7f,	0.0f)
	};

	/// <summary>
	/// Widget layouts indexed by material index: MAT_POSES1 to MAT_POSES3 serve recipes of one to
	/// three materials, and MAT_POSES serves four or five.
	/// </summary>
	private readonly Vector3[] MAT_POSES1 =
	{
		new Vector3(   0.0f,	 90.0f,	0.0f)
	};

	private readonly Vector3[] MAT_POSES2 =
	{
		new Vector3( -80.0f,	 90.0f,	0.0f),
		new Vector3(  80.0f,	 90.0f,	0.0f)
	};

	private readonly Vector3[] MAT_POSES3 =
	{
		new Vector3(-150.0f,	 90.0f,	0.0f),
		new Vector3(   0.0f,	 90.0f,	0.0f),
		new Vector3( 150.0f,	 90.0f,	0.0f)
    };

	// Effect Emulation.
	private CustomEase.EaseVal			mPosYEv		= null;

	// Materials infomations.
	private List<MatInfo>		m_matList	= null;

	// Properties.
	public GameData.RecipeData Recipe
	{
		get { return m_recipe; }
		set { m_recipe = value; }
	}

	/// <summary>
	/// Only the money and cost labels are looked up here; the remaining labels and the ease come in
	/// LateInit.
	/// </summary>
	protected override void OnInit()
	{	
		// UIs.
		mMoneyAtHandLbl			= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("MoneyAtHand/Value"));
		mCostLbl				= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("ProductionPrice/Value"));

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the template used for cloning and creates the ease at the hidden Y, moving the frame
	/// there so the first show animates up from off-screen.
	/// </summary>
	protected override void LateInit()
	{
		// Hide the material template.
		m_matPrefab.SetActive(false);

		// UIs
		mHeading1Lbl			= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("Header1/Text"));
		mHeading2Lbl			= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("Header2"));
		mItemHoldingPrefixLbl	= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("ItemHolding/Label"));
		mItemHoldingValLbl		= ArpgExtensions.GetSafeComponent<UILabel>(transform.Find("ItemHolding/Value" ));
		mRequireTimeLbl			= ArpgExtensions.GetSafeComponent<UILabel>(ArpgExtensions.BrutalFind(transform, "ProductionRequireTime/Text"));

		// Materials buffer.
		m_matList = new List<MatInfo>();

		// Animations prepare.
		mPosYEv = new CustomEase.EaseVal(mHideY);
		var curPos = transform.localPosition;
		curPos.y = mHideY;
		transform.localPosition = curPos;
	}


	/// <summary>
	/// When Step reports true, the eased Y is copied to the transform; reaching mHideY also runs
	/// EventSetActiveFalse, which finishes a non-immediate OnDeactivate.
	/// </summary>
	void Update()
	{
		// Position changing.
		if(mPosYEv.Step() == true)
		{
			var curPos = transform.localPosition;
			curPos.y = mPosYEv.Get();
			transform.localPosition = curPos;

			if(curPos.y == mShowY) {
				mMachineState = MonoBhvEx.MachineState.Activated;
			} else if(curPos.y == mHideY) {
				mMachineState = MonoBhvEx.MachineState.Deactivated;
				EventSetActiveFalse();
			}
		}
	}


	public void SetHeading1(string label) 	{ mHeading1Lbl.text   = label; }
	public void SetHeading2(string label)	{ mHeading2Lbl.text   = label; }

	public void SetMoneyAtHand(int val)		{ mMoneyAtHandLbl.text= val.ToString(); }
	public void SetProductionCost(int val)	{ mCostLbl.text		  = val.ToString(); }
	/// <summary>
	/// The prefix comes from the "MenuFactoryItemNum" text, given the item name for the "[name]"
	/// token; the count is shown in a separate label.
	/// </summary>
	public void SetItemHolding(string itemName, int val) 
	{
		mItemHoldingPrefixLbl.text = TextResSwapper.GetMsgOrg("MenuFactoryItemNum", new string[]{ "[name]", itemName });
		mItemHoldingValLbl.text    = val.ToString();
	}

	/// <summary>
	/// Returns true at the first material whose StdIdNum count is below its required use; an empty
	/// list gives false.
	/// </summary>
	public bool GetIsShortMat()
	{
		var userStatus = Singleton<UserStatus>.GetInstance();
		for (int i=0; i<m_matList.Count; ++i) {
			if(userStatus.StdIdNum(m_matList[i].id) < m_matList[i].use) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Passes the material count as vol so every widget uses the layout for that count; the time
	/// label shows the recipe's createTime added to the player's current time, formatted by
	/// GetRemainTime.
	/// </summary>
	private void SetProcessInfo()
	{
		var cardStock = Singleton<UserStatus>.GetInstance().cardStock;
		for (int i=0; i<m_matList.Count; ++i) {
			AddMat(i, cardStock, m_matList.Count);
		}

		string remainTimeString;
		var isNegative = Utility.GetRemainTime(m_recipe.createTime + Singleton<UserStatus>.GetInstance().playerBasic.now(), out remainTimeString);
		mRequireTimeLbl.text = remainTimeString;
	}

	/// <summary>
	/// With vol 3 and num 2 the widget goes to MAT_POSES3[2] = (150, 90). A vol outside 1 to 5
	/// leaves it at the origin, and num must be below the chosen table's length.
	/// </summary>
	private void AddMat(int num, List<CardData> cardStock, int vol = 1)
	{
		// Only logs; the Instantiate below still runs with the unassigned prefab.
		if (m_matPrefab == null) {	Dorbetor.Log.e("Mat Prefab is not assigned.");	}

		MatInfo info = m_matList[num];

		Vector3	matPos = Vector3.zero;

		if(vol == 1) {
			matPos = MAT_POSES1[num];
		} else if(vol == 2) {
			matPos = MAT_POSES2[num];
		} else if(vol == 3) {
			matPos = MAT_POSES3[num];
		} else if(vol == 4 || vol == 5) {
			matPos = MAT_POSES[num];
		}

		GameObject	matObj = (GameObject)Instantiate(m_matPrefab, transform.position, transform.rotation);
		Transform	matObjTran = matObj.transform;
		matObj.SetActive(true);

		matObjTran.parent        = transform;
		matObjTran.localPosition = matPos;
		matObjTran.localScale    = Vector3.one;	
		matObj.name  = "MenuMatTarget" + num;
		EventListener.Get(matObj).mStdId = info.id;

		// Number of mats to be needed.
		GameObject  uiNum = matObjTran.FindChild("MatNum").gameObject;
		// The required-count badge appears only when more than one unit is needed.
		if (1 < info.use) {
			UILabel  uiNumLbl = uiNum.transform.Find("Text").GetSafeComponent<UILabel>();
			uiNumLbl.text     = info.use.ToString();
			uiNum.SetActive(true);
		} else {
			uiNum.SetActive(false);
		}

		// Number of mats you are holding.
		if (info.total < info.use) {
			matObjTran.FindChild("Num").GetComponent<UILabel>().text =
				"[ff0000]" + info.total + "[-]/" + info.use;
		}
		else {
			matObjTran.FindChild("Num").GetComponent<UILabel>().text =
				info.total + "/" + info.use;
		}

		// Texture Icon of material.
		var	matIcon      = ArpgExtensions.GetSafeComponent<UITexture>(matObj);
		var notEnuffMask = matObj.BrutalFind("NotEnuffIndication");
		info.callBack    = new TextureAssetCallBack(
			ref matIcon, string.Empty, info.iconName, null, false
		);

		// A material counts as enough only if it is in the item stock with at least use units.
		// Otherwise a card with the same stdId in the card stock makes it present and enough, and
		// sets use to 1 after the labels above were already written.
		var	isMatPresent = Singleton<UserStatus>.GetInstance().itemStock.ContainsKey(info.id);
		var isMatEnuff   = isMatPresent? (info.use <= Singleton<UserStatus>.GetInstance().ItemNum(info.id)) : false;
		if (!isMatPresent) {
			for (int i=0, count=cardStock.Count; i<count; ++i) {
				if (cardStock[i].stdId == info.id) {
					isMatPresent = true;
					info.use     = 1;
					isMatEnuff   = true;
					break;
				}
			}
		}

		matIcon.color = isMatPresent && isMatEnuff? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;
		notEnuffMask.SetActive(!(isMatPresent && isMatEnuff));

		// Kept so DestroyAllMat can remove this widget on the next activation.
		info.mGo = matObj;
	}

	private void DestroyAllMat()
	{
		// m_matList is null until LateInit has run.
		if (m_matList == null) {	return;	}

		for (int i=0, vol=m_matList.Count; i<vol; ++i) {
			Destroy(m_matList[i].mGo);
		}
		m_matList.Clear();
	}

	/// <summary>
	/// matIds and matNums are read as parallel lists, so matNums needs at least as many entries as
	/// matIds; each icon name is "card_s_" followed by the id.
	/// </summary>
	private void CheckMatInfo()
	{
		var userStatus = Singleton<UserStatus>.GetInstance();

		for (int i = 0; i < m_recipe.matIds.Count; i++)
		{
			var	matInfo	= new MatInfo();
			matInfo.id		= m_recipe.matIds[i];
			matInfo.use		= m_recipe.matNums[i];
			matInfo.total	= userStatus.ItemNum(m_recipe.matIds[i]);
			matInfo.iconName= "card_s_" + m_recipe.matIds[i];

			m_matList.Add(matInfo);
		}
	}

	/// <summary>
	/// Registers the cancel, confirm and menu return buttons for keyboard and gamepad on the first
	/// activation, and restarts that view afterwards. The material widgets are rebuilt each time,
	/// so Recipe must be set beforehand.
	/// </summary>
	protected override void OnActivate(bool immediate = false)
	{
		KeyboardGamepad.ViewIds view = KeyboardGamepad.ViewIds.FACTORY_INFO_START;
		if(!KeyboardGamepad.ViewExist(view))
		{
			KeyboardGamepad.StartAView(view,
			new Collider[]
			{
				transform.BrutalFind("CancelBtn").collider,
				transform.BrutalFind("ConfirmBtn").collider,

				GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn").collider,
			},
			true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(view);
		}

		// Restart required to print
		DestroyAllMat();
		CheckMatInfo();

		SetProcessInfo();

		// Animation
		if (immediate) 
		{
			mMachineState	= MachineState.Activated;

			mPosYEv.Init(mShowY);
			var curPos   = transform.localPosition;
			curPos.y     = mPosYEv.Get();
			transform.localPosition	= curPos;
		} 
		else 
		{
			mMachineState	= MachineState.Activating;
			mPosYEv.To(mShowY, 0.5f);
		}

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Keyboard and gamepad are disabled only if the frame was showing or on its way in.
	/// </summary>
	protected override void OnDeactivate(bool immediate = false)
	{
		if(mMachineState == MonoBhvEx.MachineState.Activating ||
			mMachineState == MonoBhvEx.MachineState.Activated ) 
		{
			KeyboardGamepad.DisableTillNextView();
		}

		if (immediate) 
		{
			mMachineState	= MachineState.Deactivated;

			mPosYEv.Init(mHideY);
			var curPos	= transform.localPosition;
			curPos.y	= mPosYEv.Get();
			transform.localPosition	= curPos;

			EventSetActiveFalse();
		} 
		else 
		{
			mMachineState	= MachineState.Deactivating;
			mPosYEv.To(mHideY, 0.5f);
		}
	}

	/// <summary>
	/// Clears m_isDecide before hiding, so a later activation starts undecided.
	/// </summary>
	private void EventSetActiveFalse()
	{
		Dorbetor.Log.d(name + ": Set Active false.");
		m_isDecide = false;
		gameObject.SetActive(false);
	}
}
