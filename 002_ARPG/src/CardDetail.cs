/*
 * Holds one card's list-display state (selection, unselectable reasons, indicator, focus) beside
 * its CardData, and exposes numeric sort keys read from that data.
 */
using UnityEngine;

public class CardDetail
{
	public CardData mCardData = null;
	public int mId = -1;

	public string mName = null;

	public bool mSelected = false;
	public int mSelectionNumber = 1;

	public enum UnselectableReason {
		None,
		IsEquiped,
		IsLocked,
		MaxLv,
		UnableToTrain,
		EquipedByOthers,
		NotEvolvable,
		NoAddOnAttached,
		EquipedInOtherSet,
	} // UnselectableReason
	public UnselectableReason [] mUnselectableReason = null;

	public enum ShowIndicator {
		None,
		LimitBreakable,
		MaxLvButLimitBreakable,
		NoMatToEvo,
		HasNoSlots,
	} // ShowIndicator
	public ShowIndicator mShowIndicator = ShowIndicator.None;

	public bool mIsFocus = false;

	public int mMyEq = 0;
	public int sortMyEq { get { return mMyEq; } }
	/// <summary>
	/// Negated mMyEq reverses an ascending sort: 2 becomes -2 and comes before 1's -1.
	/// </summary>
	public int sortInvertMyEq { get { return -mMyEq; } }
	/// <summary>
	/// This time key is the card's id; every key from here on reads mCardData, so it must be set
	/// before sorting.
	/// </summary>
	public long sortGetTime { get { return mCardData.id; } }
	public StdId.StdIdTypeDef sortType { get { return StdId.TellRange(mCardData.stdId).type; } }
	public int sortAttr { get { return (int)mCardData.attr; } }
	/// <summary>
	/// Sum of the four attack and defence stats, e.g. 10+20+5+5 = 45.
	/// </summary>
	public int sortAtkDef { get { return mCardData.phisicalAttack+mCardData.magicalAttack+mCardData.phisicalDefence+mCardData.magicalDefence; } }
	public int sortPhxAtk { get { return mCardData.phisicalAttack; } }
	public int sortSpAtk { get { return mCardData.magicalAttack; } }
	public int sortAtk { get { return mCardData.phisicalAttack+mCardData.magicalAttack; } }
	public int sortDef { get { return mCardData.phisicalDefence+mCardData.magicalDefence; } }
	public int sortPhxDef { get { return mCardData.phisicalDefence; } }
	public int sortSpDef { get { return mCardData.magicalDefence; } }
	public int sortStdId { get { return mCardData.stdId; } }
	public int sortRarity { get { return (int)mCardData.rarity; } }
	public int sortEvo { get { return mCardData.evo; } }
	public int sortCost { get { return mCardData.cost; } }

	public void Uninit() {
		// After this the sort keys cannot be read until mCardData is set again.
		mCardData = null;
		mName = null;
	}
};//class CardDetail
