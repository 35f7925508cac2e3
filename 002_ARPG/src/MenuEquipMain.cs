using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment main screen. Shows the current equipment set, opens the arms picker (EquipSelArmsCard),
/// the item picker (EquipSelItemCard) and the recommend window, and keeps the edited slots until
/// SendEquipData hands them to the server (DeckEdit). MenuController opens it by activating the
/// object and treats it as closed once it deactivates itself.
/// </summary>
public class MenuEquipMain : MonoBhvEx
{
	public EquipSelArmsCard m_selArms;
	public EquipSelItemCard m_selItem;
	public EquipRecommendWindow m_recommend;
	public MenuEquipChange m_equipChange;

	private MenuBg mMenuBg;
	private MenuController mMenuController;
	private CardData mPendingCard;
	private bool mPendingEquip;
	private bool mIsChanged;
	private bool mViewSub;
	private bool mReturnBtnOpen = true;

	public bool eqChangeBtnEnable = true;
	public bool isEqSetSwitching = false;

	public MenuBg menuBg { set { mMenuBg = value; } }
	public MenuController menuController { set { mMenuController = value; } }

	/// <summary>The main screen can be left only while no picker or window is open over it.</summary>
	public bool canReturn { get { return !mViewSub; } }

	protected override void OnInit()
	{
		if (m_selArms != null) m_selArms.m_EquipMain = this;
		if (m_selItem != null) m_selItem.m_EquipMain = this;
		if (m_recommend != null) m_recommend.m_MenuEquipMain = this;
		MenuCommonMiscStatus.mMenuEquipMain = this;
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		mMachineState = MachineState.Activated;
		ViewStart();
		ShowSlots();
	}

	/// <summary>Slot buttons by CardData.TYPE (weapon to ring).</summary>
	private static readonly string[] SLOT_NAMES = { "Weapon", "Armor", "Helmet", "Amulet", "Ring" };

	/// <summary>Shows on each slot button the card of its type in the set (name and picture), and the set's items on the item slot.</summary>
	private void ShowSlots()
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.actorEquiped == null) return;
		CardData[] byType = new CardData[SLOT_NAMES.Length];
		foreach (long id in CurrentSlots)
		{
			CardData c = us.GetCard(id);
			if (c != null && (int)c.type < byType.Length) byType[(int)c.type] = c;
		}
		for (int i = 0; i < SLOT_NAMES.Length; i++)
		{
			Transform slot = transform.BrutalFind("Slots/" + SLOT_NAMES[i], true);
			slot.BrutalFind("Name", true).GetSafeComponent<UILabel>().text = byType[i] != null ? byType[i].name : string.Empty;
			UITexture icon = slot.BrutalFind("Icon", true).GetSafeComponent<UITexture>();
			if (byType[i] != null) new TextureAssetCallBack(ref icon, byType[i].fileIconS, null);
			else icon.mainTexture = null;
		}
		System.Text.StringBuilder items = new System.Text.StringBuilder();
		foreach (int std in us.equipItemIds)
			if (std != 0 && us.itemStock != null && us.itemStock.ContainsKey(std)) items.Append(items.Length > 0 ? "\n" : "").Append(us.itemStock[std].name);
		transform.BrutalFind("Slots/Item/Name", true).GetSafeComponent<UILabel>().text = items.ToString();
	}

	public void InitAndResetSelection()
	{
		if (m_selArms != null) m_selArms.InitAndResetSelection();
	}

	/// <summary>Slot list of the current set (weapon, armour, helmet, accessories by card id).</summary>
	private List<long> CurrentSlots
	{
		get { return Singleton<UserStatus>.GetInstance().equipCardIds; }
	}

	public bool CheckEquipCardData(CardData data)
	{
		return data != null && CurrentSlots.Contains(data.id);
	}

	public bool CheckIsEquiped(ItemData item)
	{
		return item != null && Singleton<UserStatus>.GetInstance().equipItemIds.Contains(item.stdId);
	}

	/// <summary>Keeps the picked card; equip=false removes it. The change is applied on commit.</summary>
	public void ChangeEquipArmsCard(CardData data, bool equip)
	{
		mPendingCard = data;
		mPendingEquip = equip;
		if (equip && m_equipChange != null)
		{
			// The change window compares the pick with the card of that type in use (an empty slot when none); its OK commits.
			m_equipChange.Activate();
			m_equipChange.SetCardData(data, Singleton<UserStatus>.GetInstance().GetCurrentEquipedCard(data.type) ?? CardObjHolder.RemoveEqCardData(data.type));
		}
		else
		{
			ChangeEquipArmsCardCommit();
			if (m_selArms != null) m_selArms.SetEnd();
		}
	}

	public void ChangeEquipArmsCardCommit()
	{
		if (mPendingCard == null) return;
		List<long> slots = CurrentSlots;
		UserStatus us = Singleton<UserStatus>.GetInstance();
		for (int i = 0; i < slots.Count; i++)
		{
			CardData c = slots[i] == 0 ? null : us.GetCard(slots[i]);
			// Equipping replaces the card of that type; the picker's "remove" entry (RemoveEqCardData) clears the slot of its type.
			if (c != null && (c.id == mPendingCard.id || ((mPendingEquip || mPendingCard.stdId == CardObjHolder.RemoveEqedCardId) && c.type == mPendingCard.type)))
			{
				slots[i] = 0;
			}
		}
		if (mPendingEquip)
		{
			int free = slots.IndexOf(0);
			if (free < 0) slots.Add(mPendingCard.id); else slots[free] = mPendingCard.id;
		}
		if (m_equipChange != null) m_equipChange.SetEnd();
		mPendingCard = null;
		mIsChanged = true;
		ShowSlots();
	}

	public void ChangeEquipItemSlot(ItemData item)
	{
		List<int> items = Singleton<UserStatus>.GetInstance().equipItemIds;
		if (item != null && !items.Contains(item.stdId))
		{
			int free = items.IndexOf(0);
			if (free < 0) items.Add(item.stdId); else items[free] = item.stdId;
			mIsChanged = true;
			ShowSlots();
		}
		if (m_selItem != null) m_selItem.SetEnd();
	}

	/// <summary>Recommend by element: equips the highest-level weapon of attribute id.</summary>
	public void SetRecommendArms(int id)
	{
		CardData best = null;
		foreach (CardData c in Singleton<UserStatus>.GetInstance().cardStock)
		{
			if (c.type == CardData.TYPE.WEAPON && (int)c.attr == id && (best == null || best.level < c.level)) best = c;
		}
		if (best == null) return;
		mPendingCard = best;
		mPendingEquip = true;
		ChangeEquipArmsCardCommit();
	}

	/// <summary>The slot buttons: the picker lists the cards of that slot's type.</summary>
	public void OpenWeaponSel() { OpenArmsSel(CardData.TYPE.WEAPON, UserStatus.SortCategory.EqWeapon); }
	public void OpenArmorSel() { OpenArmsSel(CardData.TYPE.ARMOR, UserStatus.SortCategory.EqArmor); }
	public void OpenHelmetSel() { OpenArmsSel(CardData.TYPE.HELMET, UserStatus.SortCategory.EqHelmet); }
	public void OpenAmuletSel() { OpenArmsSel(CardData.TYPE.AMULET, UserStatus.SortCategory.EqAmulet); }
	public void OpenRingSel() { OpenArmsSel(CardData.TYPE.RING, UserStatus.SortCategory.EqRing); }

	private void OpenArmsSel(CardData.TYPE type, UserStatus.SortCategory category)
	{
		Singleton<UserStatus>.GetInstance().SetSortCategory = category;
		m_selArms.SetMaskType(type);
		mViewSub = true;
		m_selArms.gameObject.SetActive(true);
	}

	public void OpenItemSel()
	{
		mViewSub = true;
		m_selItem.SetBegin();
	}

	public void ToggleReturnBtn()
	{
		mReturnBtnOpen = !mReturnBtnOpen;
		if (mMenuBg == null) return;
		if (mReturnBtnOpen) mMenuBg.OpenBtnReturn(false); else mMenuBg.CloseBtnReturn();
	}

	public void ViewStartByEqChange() { ViewStart(); }
	public void ViewStartByItemChange() { ViewStart(); }
	public void ViewStartByRecommen() { ViewStart(); }

	/// <summary>
	/// Opening the screen and closing a picker or window over it (each closes its own view with DisableTillNextView, the arms
	/// picker's holding the return button too) start the screen's own gamepad view: its slots, the recommendation and the return
	/// button. The view is built once and restarted on later calls.
	/// </summary>
	private void ViewStart()
	{
		mViewSub = false;
		mReturnBtnOpen = true;
		if (mMenuBg != null) mMenuBg.OpenBtnReturn(false);
		KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MY_ROOM_EQ_START;
		if (!KeyboardGamepad.ViewExist(vid))
		{
			List<Collider> cols = new List<Collider>();
			foreach (string slot in SLOT_NAMES) cols.Add(transform.BrutalFind("Slots/" + slot, true).collider);
			cols.Add(transform.BrutalFind("Slots/Item", true).collider);
			cols.Add(transform.BrutalFind("BtnRecommend", true).collider);
			cols.Add(GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider);
			KeyboardGamepad.StartAView(vid, cols.ToArray(), true, false);
		}
		else
			KeyboardGamepad.RestartExistView(vid);
	}

	/// <summary>Sends the edited set when something changed; true lets the caller leave.</summary>
	public bool SendEquipData()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return false;
		if (mIsChanged)
		{
			UserStatus us = Singleton<UserStatus>.GetInstance();
			rm.RequestOrderEquip(us.actorEquiped.now, us.actorEquiped.sheet, us.GetEquipActorParam().actorScore, true);
			mIsChanged = false;
		}
		return true;
	}

	/// <summary>Back: closes an open picker first, otherwise nothing (MenuController ends the screen).</summary>
	public void SetReturn()
	{
		if (m_selArms != null && m_selArms.gameObject.activeSelf) m_selArms.SetEnd();
		else if (m_selItem != null && m_selItem.gameObject.activeSelf) m_selItem.SetEnd();
		else if (m_recommend != null && m_recommend.gameObject.activeSelf) m_recommend.CloseWindow();
	}

	public void SetEnd()
	{
		mMachineState = MachineState.Deactivated;
		m_isDecide = false;
		gameObject.SetActive(false);
	}
}
