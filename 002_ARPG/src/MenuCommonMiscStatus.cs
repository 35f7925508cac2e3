/*
 * Shows a modal detail window for one card or item. Awake finds the panel under
 * "Camera/SystemPanel" and builds four category views (item, accessory, armor, weapon), each bound
 * to its own subtree and sharing fade, description sizing, addon slots, series bonuses and
 * vertical layout from CategoryCardBase. SetData picks a category by card type and fills the card
 * art and lock button; Show then starts a scale-in ease. Update drives that ease, the card-art
 * zoom sequence, and steps every category each frame. When the window reaches full scale the
 * chosen category fades in; when it shrinks back to 0.01 it hides and fires the close callback
 * once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuCommonMiscStatus : MonoBehaviour
{
	/// <summary>
	/// Fills the "Series" block: a heading with the series name, three part icons lit by equipped
	/// cards, and a stack of bonus frames. mBuffs[0] is the frame that exists in the prefab and
	/// acts as a template; every other frame is a clone of it.
	/// </summary>
	private class SeriesEffect
	{
		public class Buff
		{
			public UISprite mFrm;

			public UILabel mLbl;

			/// <summary>
			/// Wraps a bonus frame sprite and the label found in its "Text" child.
			/// </summary>
			public Buff(GameObject go)
			{
				this.mFrm = go.GetComponent<UISprite>();
				this.mLbl = go.transform.BrutalFind("Text", true).GetComponent<UILabel>();
			}

			/// <summary>
			/// Label text starts with idx + 1 plus a localized parts label, then lists each
			/// element's detail indented by four spaces. Each "[br]" becomes a newline plus the
			/// same indent, so wrapped lines stay aligned. A disabled tier is drawn at half alpha.
			/// The frame is 14 units taller than the label and sits 2 units below the previous
			/// frame. Example: a previous frame at y = -10 with height 50 puts this one at y = -62.
			/// </summary>
			public void SetData(List<GameData.EquipSeries.AddonElem> elems, Buff prvBuff, int idx, bool enable)
			{
				this.mLbl.text = idx + 1 + TextResSwapper.GetMsgOrg("CommonMiscSeriesPartsLbl", new string[0]) + "\n";
				int i = 0;
				int count = elems.Count;
				while (i < count)
				{
					UILabel label = this.mLbl;
					label.text = label.text + "    " + elems[i].detail.Replace("[br]", "\n    ");
					if (i < count - 1)
					{
						this.mLbl.text += "\n";
					}
					i++;
				}
				// Processing the text first makes mLbl.height reflect the new content before the
				// frame height is derived from it.
				this.mLbl.ProcessText();
				this.mLbl.alpha = (enable ? 1f : 0.5f);
				this.mFrm.height = this.mLbl.height + 14;
				if (prvBuff != null)
				{
					this.mFrm.transform.localPosition = prvBuff.mFrm.transform.localPosition - new Vector3(0f, (float)(prvBuff.mFrm.height + 2), 0f);
				}
				this.mFrm.gameObject.SetActive(true);
			}

			public void Destroy()
			{
				UnityEngine.Object.Destroy(this.mFrm.gameObject);
			}

			/// <summary>
			/// The clone is placed under the template's parent and starts at the template's
			/// position. Its scale is reset to one after reparenting. SetData moves it below a
			/// previous frame when there is one.
			/// </summary>
			public GameObject DupGo()
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(this.mFrm.gameObject) as GameObject;
				gameObject.transform.parent = this.mFrm.transform.parent;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = this.mFrm.transform.localPosition;
				return gameObject;
			}
		}

		public GameObject mRootGo;

		public UILabel mEffectLbl;

		public UISprite mWeaponIcon;

		public UISprite mArmorIcon;

		public UISprite mHelmetIcon;

		public List<MenuCommonMiscStatus.SeriesEffect.Buff> mBuffs = new List<MenuCommonMiscStatus.SeriesEffect.Buff>();

		/// <summary>
		/// Destroys every cloned frame and keeps the template at index 0. The i-- then i++ pair
		/// leaves i at 1, so each pass removes whichever element has moved into index 1, until only
		/// one remains. An empty or single-item list skips the loop.
		/// </summary>
		public void RemoveBuffs()
		{
			int i = 1;
			int count = this.mBuffs.Count;
			while (i < count)
			{
				this.mBuffs[i].Destroy();
				this.mBuffs.RemoveAt(i);
				i--;
				count--;
				i++;
			}
		}

		/// <summary>
		/// Hides the whole block for cards with no series. Otherwise, when the card is in stock, it
		/// counts the equipped weapon, armor and helmet cards that share its series std_id and
		/// lights each matching icon. It then rebuilds one frame per non-empty tier, lv2 to lv5. A
		/// tier is drawn at full alpha only when that count equals its own number (2 to 5).
		/// </summary>
		public void SetBuffs(CardData cd, bool isInCardStock, bool isEqed)
		{
			GameData.EquipSeries series = cd.series;
			if (series == null)
			{
				this.mRootGo.SetActive(false);
				return;
			}
			this.mRootGo.SetActive(true);
			this.mEffectLbl.text = TextResSwapper.GetMsgOrg("CommonMiscSeriesTitle", new string[0]) + series.name;
			int num = 0;
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			// The weapon icon name defaults to the "Weapon" variant. An equipped weapon of this
			// series replaces it with the type of its stdId range, giving a sprite name such as
			// "MenuSeriesType" + type + "On".
			string str = "Weapon";
			if (isInCardStock)
			{
				UserStatus instance = Singleton<UserStatus>.GetInstance();
				List<CardData> list = instance.equipCards;
				int i = 0;
				int count = list.Count;
				while (i < count)
				{
					CardData cardData = list[i];
					if (cardData != null)
					{
						GameData.EquipSeries series2 = cardData.series;
						// A series std_id of 0 is never treated as a match, so cards whose series
						// id is zero do not light each other's icons.
						if (series2 != null && series2.std_id != 0 && series2.std_id == series.std_id)
						{
							if (cardData.type == CardData.TYPE.WEAPON)
							{
								flag = true;
								str = StdId.TellRange(cardData.stdId).type.ToString();
								num++;
							}
							else if (cardData.type == CardData.TYPE.ARMOR)
							{
								flag2 = true;
								num++;
							}
							else if (cardData.type == CardData.TYPE.HELMET)
							{
								flag3 = true;
								num++;
							}
						}
					}
					i++;
				}
			}
			this.mWeaponIcon.spriteName = "MenuSeriesType" + str + ((!flag) ? "Off" : "On");
			this.mArmorIcon.spriteName = ((!flag2) ? "MenuSeriesTypeArmorOff" : "MenuSeriesTypeArmorOn");
			this.mHelmetIcon.spriteName = ((!flag3) ? "MenuSeriesTypeHelmetOff" : "MenuSeriesTypeHelmetOn");
			// Old clones are removed first, so repeated calls rebuild the stack instead of adding
			// more frames to it.
			this.RemoveBuffs();
			MenuCommonMiscStatus.SeriesEffect.Buff buff = null;
			// lv2 reuses the template frame itself. If lv2 is missing or its first detail is
			// empty, the template is hidden and buff stays null, so the first clone is placed at
			// the template's own position.
			if (series.lv2 != null && 0 < series.lv2.Count)
			{
				if (!string.IsNullOrEmpty(series.lv2[0].detail))
				{
					this.mBuffs[0].SetData(series.lv2, null, 1, isInCardStock && 2 == num);
					buff = this.mBuffs[0];
				}
				else
				{
					this.mBuffs[0].mFrm.gameObject.SetActive(false);
				}
			}
			else
			{
				this.mBuffs[0].mFrm.gameObject.SetActive(false);
			}
			// lv3 to lv5 each clone the template, name it "Buff" plus the current list count (for
			// example "Buff1"), and chain below the previous visible frame through buff.
			if (series.lv3 != null && 0 < series.lv3.Count && !string.IsNullOrEmpty(series.lv3[0].detail))
			{
				GameObject gameObject = this.mBuffs[0].DupGo();
				gameObject.name = "Buff" + this.mBuffs.Count;
				this.mBuffs.Add(new MenuCommonMiscStatus.SeriesEffect.Buff(gameObject));
				this.mBuffs[this.mBuffs.Count - 1].SetData(series.lv3, buff, 2, isInCardStock && 3 == num);
				buff = this.mBuffs[this.mBuffs.Count - 1];
			}
			if (series.lv4 != null && 0 < series.lv4.Count && !string.IsNullOrEmpty(series.lv4[0].detail))
			{
				GameObject gameObject2 = this.mBuffs[0].DupGo();
				gameObject2.name = "Buff" + this.mBuffs.Count;
				this.mBuffs.Add(new MenuCommonMiscStatus.SeriesEffect.Buff(gameObject2));
				this.mBuffs[this.mBuffs.Count - 1].SetData(series.lv4, buff, 3, isInCardStock && 4 == num);
				buff = this.mBuffs[this.mBuffs.Count - 1];
			}
			if (series.lv5 != null && 0 < series.lv5.Count && !string.IsNullOrEmpty(series.lv5[0].detail))
			{
				GameObject gameObject3 = this.mBuffs[0].DupGo();
				gameObject3.name = "Buff" + this.mBuffs.Count;
				this.mBuffs.Add(new MenuCommonMiscStatus.SeriesEffect.Buff(gameObject3));
				this.mBuffs[this.mBuffs.Count - 1].SetData(series.lv5, buff, 4, isInCardStock && 5 == num);
				buff = this.mBuffs[this.mBuffs.Count - 1];
			}
			// The block height spans from the origin down to the bottom of the last frame in the
			// list, plus 12. Example: a last frame at y = -120 with height 60 gives 192. With no
			// clones, the template is used even if it was hidden.
			this.mRootGo.GetComponent<UISprite>().height = (int)(-(float)this.mBuffs[this.mBuffs.Count - 1].mFrm.transform.localPosition.y) + this.mBuffs[this.mBuffs.Count - 1].mFrm.height + 12;
		}
	}

	/// <summary>
	/// Controls the limit-break label and a field of three limit icons inside a Status section.
	/// </summary>
	private class Breakthough
	{
		private GameObject mLblGo;

		private GameObject mFieldGo;

		private GameObject[] mLimitIcon = new GameObject[3];

		public Breakthough(Transform root)
		{
			this.mLblGo = root.BrutalFind("BreakthroughLabel", true).gameObject;
			Transform transform = root.BrutalFind("BreakthroughField", true);
			this.mFieldGo = transform.gameObject;
			this.mLimitIcon[0] = transform.BrutalFind("Limit1", true).gameObject;
			this.mLimitIcon[1] = transform.BrutalFind("Limit2", true).gameObject;
			this.mLimitIcon[2] = transform.BrutalFind("Limit3", true).gameObject;
		}

		/// <summary>
		/// A maxLimit of 0 hides the label and field and returns false. Otherwise icon k is shown
		/// when limit exceeds k - 1; for example, limit 2 lights the first two icons. Callers use
		/// the result to choose a Status height of 152 with this row or 106 without it.
		/// </summary>
		public bool SetLimit(int limit, int maxLimit)
		{
			if (maxLimit == 0)
			{
				this.mLblGo.SetActive(false);
				this.mFieldGo.SetActive(false);
			}
			else
			{
				this.mLblGo.SetActive(true);
				this.mFieldGo.SetActive(true);
				this.mLimitIcon[0].SetActive(0 < limit);
				this.mLimitIcon[1].SetActive(1 < limit);
				this.mLimitIcon[2].SetActive(2 < limit);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Base for every category view. It owns the fade-in and fade-out ease, deferred resizing of
	/// the description, up to four addon slots with pop-up help windows, the optional series block,
	/// and the stacking of sections inside a shared scroll view.
	/// </summary>
	private class CategoryCardBase
	{
		protected GameObject mCatRoot;

		protected UIScrollView mScrollView;

		protected BoxCollider mCollider;

		protected UILabel mDescriptionText;

		protected UIWidget mDescriptionWidget;

		/// <summary>
		/// These defaults are overwritten in Init by values measured from the prefab.
		/// </summary>
		protected int mDescriptionPadV = 24;

		protected int mDescriptionMinH = 111;

		protected CustomEase.EaseVal mCategoryAlphaEase = new CustomEase.EaseVal(0f, null);

		private UILabel mEqCostText;

		private MenuCommonMiscStatus.SeriesEffect mSeriesEffect;

		private GameObject mBuffRootGo;

		/// <summary>
		/// Buff is a struct, so slot fields are always written through mBuffs[i] to change the
		/// array element in place. Writing to a local copy would be lost.
		/// </summary>
		private MenuCommonMiscStatus.Buff[] mBuffs = new MenuCommonMiscStatus.Buff[4];

		protected UIWidget mCategoryUiPanel;

		protected float mAlphaEaseLen;

		private UIWidget mHelpWndWgt;

		private CustomEase.EaseVal mHelpWndEv = new CustomEase.EaseVal(0f, null);

		private Vector3 mHelpWndScale = Vector3.one;

		protected bool mDescriptionResized;

		protected bool mResetScrollerPos;

		/// <summary>
		/// Top-to-bottom order in which RepositionLayout stacks child sections. Names that a
		/// category does not have are skipped.
		/// </summary>
		private readonly string[] mLayoutOrder = new string[]
		{
			"Description",
			"Jobtype",
			"Status",
			"Addon",
			"Series",
			"Synergy",
			"Skill1",
			"Skill2",
			"FinalBlow",
			"IllustratorName",
			"Cv"
		};

		/// <summary>
		/// type selects the subtree "Category/ScrollWrapper/&lt;type&gt;". All categories share one
		/// scroll view and one collider. The vertical padding is taken from the prefab: a widget of
		/// height 111 around text of height 87 gives a padding of 24 and a minimum height of 111.
		/// The "Item" category gets no cost field, addon slots or series block, and "Accessory"
		/// gets addon slots but no series block.
		/// </summary>
		protected void Init(Transform root, string type)
		{
			this.mCatRoot = root.BrutalFind("Category/ScrollWrapper/" + type, true).gameObject;
			Transform catTran = this.mCatRoot.transform;
			this.mCategoryUiPanel = catTran.GetSafeComponent<UIWidget>();
			this.mCollider = root.BrutalFind("Category/ScrollWrapper", true).GetComponent<BoxCollider>();
			if (this.mScrollView == null)
			{
				this.mScrollView = root.BrutalFind("Category", true).GetSafeComponent<UIScrollView>();
			}
			this.mDescriptionText = catTran.BrutalFind("Description/Text", true).GetSafeComponent<UILabel>();
			this.mDescriptionWidget = catTran.BrutalFind("Description", true).GetSafeComponent<UIWidget>();
			this.mDescriptionPadV = this.mDescriptionWidget.height - this.mDescriptionText.height;
			this.mDescriptionMinH = this.mDescriptionWidget.height;
			if (type != "Item")
			{
				this.mEqCostText = catTran.BrutalFind("Status/EqCostField/Text", true).GetSafeComponent<UILabel>();
				Transform transform = catTran.BrutalFind("Addon", true);
				this.mBuffRootGo = transform.gameObject;
				int i = 0;
				int num = this.mBuffs.Length;
				while (i < num)
				{
					this.mBuffs[i] = default(MenuCommonMiscStatus.Buff);
					Transform transform2 = transform.BrutalFind("Buff" + (i + 1), true);
					this.mBuffs[i].mBuffSlot = transform2.gameObject;
					this.mBuffs[i].mBuffText = transform2.BrutalFind("Text", true).GetSafeComponent<UILabel>();
					Transform transform3 = transform2.BrutalFind("HelpBtn", true);
					this.mBuffs[i].mHelpWnd = transform3.BrutalFind("HelpWnd", true).GetComponent<UISprite>();
					UILabel component = this.mBuffs[i].mHelpWnd.transform.BrutalFind("Lbl", true).GetComponent<UILabel>();
					// The help label is left-aligned with a bottom-right pivot and has its anchors
					// cleared, so the localPosition and size that SetData assigns are not
					// recomputed by anchoring.
					component.alignment = NGUIText.Alignment.Left;
					component.pivot = UIWidget.Pivot.BottomRight;
					component.SetAnchor((GameObject)null, 0, 0, 0, 0);
					component.updateAnchors = UIRect.AnchorUpdate.OnStart;
					this.mBuffs[i].mHelpLbl = component;
					// All help buttons share one handler, which finds the slot by comparing the
					// clicked object against each slot's button.
					EventListener.Get(transform3.gameObject).mOnClick = new VoidDelegate(this.OpenHelpWnd);
					i++;
				}
				if (type != "Accessory")
				{
					Transform transform4 = catTran.BrutalFind("Series", true);
					MenuCommonMiscStatus.SeriesEffect seriesEffect = new MenuCommonMiscStatus.SeriesEffect();
					seriesEffect.mRootGo = transform4.gameObject;
					this.mSeriesEffect = seriesEffect;
					seriesEffect.mBuffs = new List<MenuCommonMiscStatus.SeriesEffect.Buff>
					{
						new MenuCommonMiscStatus.SeriesEffect.Buff(transform4.BrutalFind("Buff0", true).gameObject)
					};
					seriesEffect.mEffectLbl = transform4.BrutalFind("Heading/Text", true).GetComponent<UILabel>();
					seriesEffect.mWeaponIcon = transform4.BrutalFind("Heading/Weapon", true).GetComponent<UISprite>();
					seriesEffect.mArmorIcon = transform4.BrutalFind("Heading/Armor", true).GetComponent<UISprite>();
					seriesEffect.mHelmetIcon = transform4.BrutalFind("Heading/Helmet", true).GetComponent<UISprite>();
				}
			}
		}

		/// <summary>
		/// Toggles the clicked slot's help window and immediately hides all the others. An open
		/// window gets a 0.2 s ease toward 0, unless it is already heading there, and StepHelpWnd
		/// deactivates it at the end. A closed window is activated and eased from 0 to 1 over 0.3 s
		/// with a bouncing curve; the first value is applied at once so it never shows a frame at
		/// full scale. Passing null matches no button and hides every window.
		/// </summary>
		private void OpenHelpWnd(GameObject go)
		{
			int i = 0;
			int num = this.mBuffs.Length;
			while (i < num)
			{
				GameObject gameObject = this.mBuffs[i].mBuffSlot.BrutalFind("HelpBtn", true);
				GameObject gameObject2 = gameObject.BrutalFind("HelpWnd", true);
				if (gameObject == go)
				{
					if (gameObject2.activeSelf)
					{
						this.mHelpWndWgt = gameObject2.GetComponent<UIWidget>();
						if (this.mHelpWndEv.GetTo() != 0f)
						{
							this.mHelpWndEv.To(0f, 0.2f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.QuadInOut));
						}
					}
					else
					{
						gameObject2.SetActive(true);
						this.mHelpWndWgt = gameObject2.GetComponent<UIWidget>();
						this.mHelpWndEv.FromTo(0f, 1f, 0.3f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.BackOutBounce));
						this.mHelpWndScale.y = this.mHelpWndEv.Get();
						this.mHelpWndWgt.transform.localScale = this.mHelpWndScale;
					}
				}
				else
				{
					gameObject2.SetActive(false);
				}
				i++;
			}
		}

		/// <summary>
		/// The "Item" category never fills its slots, so the first slot's object is null there and
		/// nothing is closed.
		/// </summary>
		private void CloseEveryHelpWnd()
		{
			if (this.mBuffs[0].mBuffSlot == null)
			{
				return;
			}
			this.OpenHelpWnd(null);
		}

		/// <summary>
		/// While closing, alpha follows the directional progress and the window is deactivated when
		/// progress reaches 1. While opening, scale y follows the eased value (which can overshoot
		/// with the bounce curve) and alpha follows progress. In both cases the widget reference is
		/// dropped once the ease completes.
		/// </summary>
		private void StepHelpWnd()
		{
			if (this.mHelpWndEv.Step())
			{
				if (this.mHelpWndEv.GetTo() == 0f)
				{
					this.mHelpWndWgt.alpha = this.mHelpWndEv.GetDirectionalProgress();
					if (this.mHelpWndEv.GetProgress() == 1f)
					{
						this.mHelpWndWgt.gameObject.SetActive(false);
						this.mHelpWndWgt = null;
					}
				}
				else
				{
					this.mHelpWndScale.y = this.mHelpWndEv.Get();
					this.mHelpWndWgt.transform.localScale = this.mHelpWndScale;
					this.mHelpWndWgt.alpha = this.mHelpWndEv.GetDirectionalProgress();
					if (this.mHelpWndEv.GetProgress() == 1f)
					{
						this.mHelpWndWgt = null;
					}
				}
			}
		}

		/// <summary>
		/// Turns "[br]" into newlines and processes the text so its height is current. It then
		/// flags Step to recompute the description height and the layout on a later frame.
		/// </summary>
		protected void SetDescription(string text)
		{
			this.mDescriptionText.text = ((text == null) ? null : text.Replace("[br]", "\n"));
			this.mDescriptionText.ProcessText();
			this.mDescriptionResized = true;
		}

		/// <summary>
		/// Hook run during relayout after ResizeOthers and before RepositionLayout; it does nothing
		/// by default.
		/// </summary>
		protected virtual void ResizeContent()
		{
		}

		/// <summary>
		/// Stacks each active section in mLayoutOrder from y = 256 downward with a 4-unit gap.
		/// Example: a 111-tall Description at 256 places the next section at 141. The panel height
		/// is the total of the heights and gaps minus the trailing gap. The collider's centre works
		/// out to 511.5 minus half its height, so its top edge stays at 511.5 and only the bottom
		/// grows with the content.
		/// </summary>
		private void RepositionLayout()
		{
			Transform transform = this.mCatRoot.transform;
			int num = 256;
			int i = 0;
			int num2 = this.mLayoutOrder.Length;
			while (i < num2)
			{
				// Transform.Find looks only at direct children. Sections that are missing or
				// inactive take up no space.
				Transform transform2 = transform.Find(this.mLayoutOrder[i]);
				if (transform2 != null && transform2.gameObject.activeSelf)
				{
					Vector3 localPosition = transform2.localPosition;
					localPosition.y = (float)num;
					transform2.localPosition = localPosition;
					num -= transform2.GetComponent<UIWidget>().height + 4;
				}
				i++;
			}
			this.mCategoryUiPanel.height = 256 - num - 4;
			Vector3 size = this.mCollider.size;
			size.y = Mathf.Abs((float)(num - 256));
			this.mCollider.size = size;
			Vector3 center = this.mCollider.center;
			center.y = -((size.y - 511f) / 2f - 256f);
			this.mCollider.center = center;
		}

		/// <summary>
		/// On a frame where the fade eases, only alpha is applied: the panel is deactivated at
		/// exactly 0, and a pending scroll reset is done once. Relayout runs only on a frame where
		/// the fade did not step, so section heights are read after the new text has been
		/// processed. Help windows are stepped every frame.
		/// </summary>
		public virtual void Step()
		{
			if (this.mCategoryAlphaEase.Step())
			{
				float num = this.mCategoryAlphaEase.Get();
				this.mCategoryUiPanel.alpha = num;
				if (num == 0f)
				{
					this.mCatRoot.SetActive(false);
				}
				if (this.mResetScrollerPos)
				{
					this.mResetScrollerPos = false;
					this.mScrollView.ResetPositionHack(1f);
				}
			}
			else if (this.mDescriptionResized)
			{
				// The description grows to text height plus padding but never drops below the
				// prefab height. Example: text of 200 with padding 24 gives 224.
				int num2 = this.mDescriptionText.height + this.mDescriptionPadV;
				if (this.mDescriptionMinH < num2)
				{
					this.mDescriptionWidget.height = num2;
				}
				else
				{
					this.mDescriptionWidget.height = this.mDescriptionMinH;
				}
				// Section heights are updated first, so that RepositionLayout stacks the sections
				// using their new sizes.
				this.ResizeOthers();
				this.ResizeContent();
				this.RepositionLayout();
				this.mDescriptionResized = false;
			}
			this.StepHelpWnd();
		}

		protected virtual void ResizeOthers()
		{
		}

		/// <summary>
		/// Shared card fill. Gem cards (stdId from GEM_IN to GEM_MAX) hide the cost row and the
		/// addon block. Addon cards show "-" as their cost. Each slot below nbAddonSlot is shown,
		/// and it is filled when an addon exists at that index with a non-empty name; the remaining
		/// shown slots read "-".
		/// </summary>
		public void SetData(CardData cardData, float animLen)
		{
			this.SetDescription(cardData.flavorText);
			bool flag = StdId.GEM_IN <= cardData.stdId && cardData.stdId <= StdId.GEM_MAX;
			if (flag)
			{
				this.mEqCostText.transform.parent.parent.gameObject.SetActive(false);
			}
			else
			{
				this.mEqCostText.transform.parent.parent.gameObject.SetActive(true);
				this.mEqCostText.text = ((!cardData.isAddon) ? cardData.cost.ToString() : "-");
			}
			if (!flag && 0 < cardData.nbAddonSlot)
			{
				int num = 0;
				int i = 0;
				int num2 = this.mBuffs.Length;
				int count = cardData.addon.Count;
				while (i < num2)
				{
					if (i < cardData.nbAddonSlot)
					{
						this.mBuffs[i].mBuffSlot.SetActive(true);
						UILabel mBuffText = this.mBuffs[i].mBuffText;
						UISprite mHelpWnd = this.mBuffs[i].mHelpWnd;
						if (i < count && !string.IsNullOrEmpty(cardData.addon[i].name))
						{
							string text = cardData.addon[i].detail;
							bool flag2 = text.IndexOf("[br]") != -1;
							text = cardData.addon[i].detail.Replace("[br]", "\n");
							UILabel mHelpLbl = this.mBuffs[i].mHelpLbl;
							// Text with explicit breaks keeps its own line lengths. Otherwise text
							// measured wider than 407 wraps at 407, and shorter text sizes itself
							// freely. The window is then the label size plus 28 wide and 36 tall.
							if (flag2)
							{
								mHelpLbl.overflowMethod = UILabel.Overflow.ResizeFreely;
								mHelpLbl.text = text;
							}
							else
							{
								int num3 = Mathf.RoundToInt(mHelpLbl.PrecalculateDrawWidth(text));
								if (407 < num3)
								{
									mHelpLbl.overflowMethod = UILabel.Overflow.ResizeHeight;
									mHelpLbl.width = 407;
								}
								else
								{
									mHelpLbl.overflowMethod = UILabel.Overflow.ResizeFreely;
								}
								mHelpLbl.text = text;
							}
							mHelpLbl.transform.localPosition = new Vector3(-16f, 28f, 0f);
							mHelpWnd.width = mHelpLbl.width + 28;
							mHelpWnd.height = mHelpLbl.height + 36;
							// A filled slot narrows its name to 354 and shifts it left to leave
							// room for the help button. An empty slot centres "-" at width 392 and
							// hides the button.
							mBuffText.text = cardData.addon[i].name;
							mBuffText.width = 354;
							mBuffText.transform.localPosition = new Vector3(-18f, 1f, 0f);
							mHelpWnd.transform.parent.gameObject.SetActive(true);
						}
						else
						{
							mBuffText.text = "-";
							mBuffText.width = 392;
							mBuffText.transform.localPosition = new Vector3(0f, 1f, 0f);
							mHelpWnd.transform.parent.gameObject.SetActive(false);
						}
						num++;
					}
					else
					{
						this.mBuffs[i].mBuffSlot.SetActive(false);
					}
					i++;
				}
				// 45 per visible slot plus 46; for example, three slots give 181.
				this.mBuffRootGo.GetComponent<UISprite>().height = 45 * num + 46;
				this.mBuffRootGo.SetActive(true);
			}
			else
			{
				this.mBuffRootGo.SetActive(false);
			}
			// Only weapon and armor categories build a series block. Stock and equipped status
			// come from UserStatus for the card's id.
			if (this.mSeriesEffect != null)
			{
				UserStatus instance = Singleton<UserStatus>.GetInstance();
				this.mSeriesEffect.SetBuffs(cardData, instance.IsInCardStock(cardData.id), instance.IsEq(cardData.id));
			}
			// With an animation length, the panel is activated at the ease's current alpha and the
			// length is stored for StartAnim. Without one, the panel jumps straight to full alpha.
			if (0f < animLen)
			{
				this.mCatRoot.SetActive(true);
				this.mCategoryUiPanel.alpha = this.mCategoryAlphaEase.Get();
				this.mAlphaEaseLen = animLen;
			}
			else
			{
				this.mCategoryAlphaEase.Init(1f);
				this.mCategoryUiPanel.alpha = this.mCategoryAlphaEase.Get();
				this.mCatRoot.SetActive(true);
			}
			// The scroll view is reset on the next frame where the fade eases.
			this.mResetScrollerPos = true;
		}

		/// <summary>
		/// Fades the category in with ExpoOut over the stored length and keeps the widget dirty for
		/// 0.5 s longer. The outer Update calls it when the window reaches full scale.
		/// </summary>
		public void StartAnim()
		{
			this.mCategoryAlphaEase.To(1f, this.mAlphaEaseLen, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoOut));
			KeepMakingWidgetDirty.Begin(this.mCategoryUiPanel, this.mAlphaEaseLen + 0.5f);
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_send01", 1f, 1f);
		}

		/// <summary>
		/// Help windows are closed first. A positive length fades out, and Step deactivates the
		/// panel at alpha 0. A zero length on an active panel hides it at once and resets the
		/// scroll position on both axes.
		/// </summary>
		public void Dismiss(float animLen)
		{
			this.CloseEveryHelpWnd();
			if (0f < animLen)
			{
				this.mCategoryAlphaEase.To(0f, animLen, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoIn));
			}
			else if (this.mCatRoot.activeSelf)
			{
				this.mCategoryAlphaEase.Init(0f);
				this.mCategoryUiPanel.alpha = this.mCategoryAlphaEase.Get();
				this.mScrollView.SetDragAmount(0f, 0f, false);
				this.mScrollView.SetDragAmount(0f, 0f, true);
				this.mCatRoot.SetActive(false);
			}
		}

		/// <summary>
		/// True when some id in equipCardID belongs to a stock card that also has the given stdId.
		/// This check costs one stock scan per equipped id.
		/// </summary>
		private bool CheckEquipCardData(int stdId, List<long> equipCardID, List<CardData> cardStock)
		{
			int i = 0;
			int count = equipCardID.Count;
			while (i < count)
			{
				int j = 0;
				int count2 = cardStock.Count;
				while (j < count2)
				{
					if (cardStock[j].id == equipCardID[i] && stdId == cardStock[j].stdId)
					{
						return true;
					}
					j++;
				}
				i++;
			}
			return false;
		}

		/// <summary>
		/// Only checks whether id appears in equipCardID; cardStock is not consulted.
		/// </summary>
		private bool CheckEquipCardData(long id, List<long> equipCardID, List<CardData> cardStock)
		{
			int i = 0;
			int count = equipCardID.Count;
			while (i < count)
			{
				if (id == equipCardID[i])
				{
					return true;
				}
				i++;
			}
			return false;
		}
	}

	/// <summary>
	/// Accessory view: level, two stat rows and the limit-break row. It starts hidden because the
	/// constructor ends with an instant Dismiss.
	/// </summary>
	private class CategoryAccessory : MenuCommonMiscStatus.CategoryCardBase
	{
		private UIWidget mStatusWgt;

		private UILabel mLvText;

		private UILabel mAtkText;

		private UILabel mMatkText;

		private UILabel mAtkLabel;

		private UILabel mMatkLabel;

		private MenuCommonMiscStatus.Breakthough mBreakthough;

		public CategoryAccessory(Transform root)
		{
			base.Init(root, "Accessory");
			Transform transform = this.mCatRoot.transform;
			Transform transform2 = transform.BrutalFind("Status", true);
			this.mStatusWgt = transform2.GetComponent<UIWidget>();
			this.mLvText = transform2.BrutalFind("LvField/Text", true).GetComponent<UILabel>();
			this.mAtkText = transform2.BrutalFind("AtkField/Text", true).GetComponent<UILabel>();
			this.mMatkText = transform2.BrutalFind("MatkField/Text", true).GetComponent<UILabel>();
			this.mAtkLabel = transform2.BrutalFind("AtkLabel/Text", true).GetComponent<UILabel>();
			this.mMatkLabel = transform2.BrutalFind("MatkLabel/Text", true).GetComponent<UILabel>();
			this.mBreakthough = new MenuCommonMiscStatus.Breakthough(transform2);
			this.Dismiss(0f);
		}

		public void SetData(CardData cardData, float animLen)
		{
			this.mLvText.text = cardData.level.ToString();
			// Rings label and show physical and magical attack. Every other accessory type shows
			// defence values under defence labels.
			if (cardData.type == CardData.TYPE.RING)
			{
				this.mAtkLabel.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("CardInfoSPhysicAtk");
				this.mMatkLabel.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("CardInfoSMagicAtk");
				this.mAtkText.text = cardData.phisicalAttack.ToString();
				this.mMatkText.text = cardData.magicalAttack.ToString();
			}
			else
			{
				this.mAtkLabel.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("CardInfoSPhysicDef");
				this.mMatkLabel.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("CardInfoSMagicDef");
				this.mAtkText.text = cardData.phisicalDefence.ToString();
				this.mMatkText.text = cardData.magicalDefence.ToString();
			}
			// The Status height is 152 when the limit-break row is shown and 106 otherwise.
			this.mStatusWgt.height = ((!this.mBreakthough.SetLimit(cardData.limitbreak, cardData.limitbreakMax)) ? 106 : 152);
			base.SetData(cardData, animLen);
		}

		public void Dismiss(float animLen)
		{
			base.Dismiss(animLen);
		}
	}

	/// <summary>
	/// Item view. Its quantity and max-count objects come from fields assigned on the outer
	/// component rather than from the category subtree.
	/// </summary>
	private class CategoryItem : MenuCommonMiscStatus.CategoryCardBase
	{
		private GameObject mQuantityLabel;

		private GameObject mQuantityField;

		private GameObject mMaxNumField;

		private GameObject mMaxNumLabel;

		private UILabel mQuantityText;

		public CategoryItem(Transform root, GameObject QLabel, GameObject QField, GameObject MaxLabel, GameObject MaxField)
		{
			base.Init(root, "Item");
			this.Dismiss(0f);
			Transform transform = this.mCatRoot.transform;
			this.mQuantityText = transform.BrutalFind("Status/QuantityField/Text", true).GetComponent<UILabel>();
			this.mQuantityLabel = QLabel;
			this.mQuantityField = QField;
			this.mMaxNumLabel = MaxLabel;
			this.mMaxNumField = MaxField;
		}

		/// <summary>
		/// Quantity comes from player state for CP, FLORA and GACHA_POINT, otherwise from the item
		/// stock; an item missing from stock shows 0. It does not call the base SetData, so it
		/// repeats that fade setup and needs no cost, addon or series parts.
		/// </summary>
		public void SetData(ItemData itemData, float animLen)
		{
			this.SetDescription(itemData.flavorText);
			UserStatus instance = Singleton<UserStatus>.GetInstance();
			int num = 0;
			int nbEquip = 0;
			if (itemData.stdId == StdId.CP)
			{
				num = instance.playerState.cp;
			}
			else if (itemData.stdId == StdId.FLORA)
			{
				num = instance.playerState.money;
			}
			else if (itemData.stdId == StdId.GACHA_POINT)
			{
				num = instance.playerState.gachaPoint;
			}
			else if (instance.itemStock.ContainsKey(itemData.stdId))
			{
				num = instance.itemStock[itemData.stdId].num;
				nbEquip = instance.itemStock[itemData.stdId].nbEquip;
			}
			UILabel component = this.mQuantityField.BrutalFind("Text", true).GetComponent<UILabel>();
			component.text = num.ToString();
			if (0f < animLen)
			{
				this.mCatRoot.SetActive(true);
				this.mCategoryUiPanel.alpha = this.mCategoryAlphaEase.Get();
				this.mAlphaEaseLen = animLen;
			}
			else
			{
				this.mCategoryAlphaEase.Init(1f);
				this.mCategoryUiPanel.alpha = this.mCategoryAlphaEase.Get();
				this.mCatRoot.SetActive(true);
			}
			this.mResetScrollerPos = true;
			// When the stock reports equipped copies, the max-count pair is shown and the quantity
			// pair shifts left to make room. Otherwise the quantity pair moves right and the
			// max-count pair is hidden.
			if (nbEquip > 0)
			{
				this.mQuantityLabel.transform.localPosition = new Vector3(-150f, -32f, 0f);
				this.mQuantityField.transform.localPosition = new Vector3(-46f, -32f, 0f);
				this.mMaxNumLabel.SetActive(true);
				this.mMaxNumField.SetActive(true);
				UILabel component2 = this.mMaxNumField.BrutalFind("Text", true).GetComponent<UILabel>();
				component2.text = nbEquip.ToString();
			}
			else
			{
				this.mQuantityLabel.transform.localPosition = new Vector3(-32f, -32f, 0f);
				this.mQuantityField.transform.localPosition = new Vector3(73f, -32f, 0f);
				this.mMaxNumLabel.SetActive(false);
				this.mMaxNumField.SetActive(false);
			}
		}

		public void Dismiss(float animLen)
		{
			base.Dismiss(animLen);
		}
	}

	/// <summary>
	/// Armor view, also used for helmets and for every addon card. Its synergy section is always
	/// hidden by SetData.
	/// </summary>
	private class CategoryArmor : MenuCommonMiscStatus.CategoryCardBase
	{
		private UIWidget mStatusWgt;

		private UILabel mLvText;

		private UILabel mDefText;

		private UILabel mMdefText;

		private MenuCommonMiscStatus.Breakthough mBreakthough;

		private GameObject mSynergyGo;

		private UILabel mSynergyLbl;

		private GameObject mSynergyActivatedGo;

		public CategoryArmor(Transform root)
		{
			base.Init(root, "Armor");
			Transform transform = this.mCatRoot.transform;
			Transform transform2 = transform.BrutalFind("Status", true);
			this.mStatusWgt = transform2.GetComponent<UIWidget>();
			this.mLvText = transform2.BrutalFind("LvField/Text", true).GetComponent<UILabel>();
			this.mDefText = transform2.BrutalFind("DefField/Text", true).GetComponent<UILabel>();
			this.mMdefText = transform2.BrutalFind("MdefField/Text", true).GetComponent<UILabel>();
			this.mBreakthough = new MenuCommonMiscStatus.Breakthough(transform2);
			this.mSynergyGo = transform.BrutalFind("Synergy", true).gameObject;
			this.mSynergyLbl = transform.BrutalFind("Synergy/Text", true).GetComponent<UILabel>();
			this.mSynergyActivatedGo = transform.BrutalFind("Synergy/Active", true).gameObject;
			this.Dismiss(0f);
		}

		public void SetData(CardData cardData, float animLen)
		{
			this.mLvText.text = cardData.level.ToString();
			this.mDefText.text = cardData.phisicalDefence.ToString();
			this.mMdefText.text = cardData.magicalDefence.ToString();
			this.mStatusWgt.height = ((!this.mBreakthough.SetLimit(cardData.limitbreak, cardData.limitbreakMax)) ? 106 : 152);
			this.mSynergyGo.SetActive(false);
			base.SetData(cardData, animLen);
		}

		public void Dismiss(float animLen)
		{
			base.Dismiss(animLen);
		}
	}

	/// <summary>
	/// Weapon view with job type, two skill sections, a final-blow section, illustrator and voice
	/// credit, and a voice button.
	/// </summary>
	private class CategoryWeapon : MenuCommonMiscStatus.CategoryCardBase
	{
		private UIWidget mStatusWgt;

		private UILabel mLvLbl;

		private UILabel mAtkLbl;

		private UILabel mMatkLbl;

		private MenuCommonMiscStatus.Breakthough mBreakthough;

		private GameObject mSynergyGo;

		private UILabel mSynergyLbl;

		private GameObject mSynergyActivatedGo;

		private GameObject mJobTypeGo;

		private UILabel mJobTybeText;

		private UILabel mSummonerTitleLbl;

		private UILabel mSummonerLbl;

		private UIWidget mSummonerWdg;

		private GameObject[] mSkillObj = new GameObject[2];

		private UILabel[] mSkillTitleText = new UILabel[2];

		private UILabel[] mSkillText = new UILabel[2];

		private UIWidget[] mSkillWdg = new UIWidget[2];

		private float mSkillDiffH;

		private Transform mIllustratorNameTran;

		private float mIllustratorNameTranY;

		private UILabel mIllustratorNameText;

		private Transform mCvTran;

		private float mCvTranY;

		private UILabel mCvText;

		private int mCardStdId;

		public CategoryWeapon(Transform root)
		{
			base.Init(root, "Weapon");
			Transform transform = this.mCatRoot.transform;
			Transform transform2 = transform.BrutalFind("Status", true);
			this.mStatusWgt = transform2.GetComponent<UIWidget>();
			this.mLvLbl = transform2.BrutalFind("LvField/Text", true).GetComponent<UILabel>();
			this.mAtkLbl = transform2.BrutalFind("AtkField/Text", true).GetComponent<UILabel>();
			this.mMatkLbl = transform2.BrutalFind("MatkField/Text", true).GetComponent<UILabel>();
			this.mBreakthough = new MenuCommonMiscStatus.Breakthough(transform2);
			this.mSynergyGo = transform.BrutalFind("Synergy", true).gameObject;
			this.mJobTypeGo = transform.BrutalFind("Jobtype", true).gameObject;
			this.mJobTybeText = this.mJobTypeGo.transform.BrutalFind("JobField/Text", true).GetComponent<UILabel>();
			this.mSynergyLbl = transform.BrutalFind("Synergy/Text", true).GetComponent<UILabel>();
			this.mSynergyActivatedGo = transform.BrutalFind("Synergy/Active", true).gameObject;
			int i = 0;
			int num = this.mSkillTitleText.Length;
			while (i < num)
			{
				this.mSkillObj[i] = transform.BrutalFind("Skill" + (i + 1), true).gameObject;
				this.mSkillTitleText[i] = transform.BrutalFind(string.Concat(new object[]
				{
					"Skill",
					i + 1,
					"/Heading/Text"
				}), true).GetComponent<UILabel>();
				this.mSkillText[i] = transform.BrutalFind("Skill" + (i + 1) + "/Text", true).GetComponent<UILabel>();
				this.mSkillWdg[i] = transform.BrutalFind("Skill" + (i + 1), true).GetComponent<UIWidget>();
				i++;
			}
			Transform transform3 = transform.BrutalFind("FinalBlow", true);
			this.mSummonerWdg = transform3.GetComponent<UIWidget>();
			this.mSummonerTitleLbl = transform3.BrutalFind("Heading/Text", true).GetComponent<UILabel>();
			this.mSummonerLbl = transform3.BrutalFind("Text", true).GetComponent<UILabel>();
			this.mIllustratorNameTran = transform.BrutalFind("IllustratorName", true);
			this.mIllustratorNameTranY = this.mIllustratorNameTran.localPosition.y;
			this.mIllustratorNameText = this.mIllustratorNameTran.BrutalFind("Text", true).GetComponent<UILabel>();
			this.mCvTran = transform.BrutalFind("Cv", true);
			this.mCvTranY = this.mCvTran.localPosition.y;
			this.mCvText = this.mCvTran.BrutalFind("Text", true).GetComponent<UILabel>();
			GameObject gameObject = this.mCvTran.BrutalFind("VoiceBtn", true).gameObject;
			EventListener.Get(gameObject).mOnClick = new VoidDelegate(this.VoiceBtnClicked);
			// Fixed padding measured once from the final-blow section and reused for both skill
			// sections. Example: a widget of 80 around a label of 40 gives 40, so skill text of
			// 100 yields a section of 140.
			this.mSkillDiffH = (float)this.mSummonerWdg.height - this.mSummonerLbl.height;
			this.Dismiss(0f);
		}

		/// <summary>
		/// With hideSkillInfo, the skill sections and the synergy visibility keep whatever the
		/// previous card set. Otherwise up to two skills are shown, each titled from a template
		/// with "[idx]" replaced by the slot number, and unused sections are hidden. Job type is
		/// shown only for a non-empty tmpJob. The stdId is kept for the voice button.
		/// </summary>
		public void SetData(CardData cardData, float animLen, bool hideSkillInfo = false)
		{
			this.mLvLbl.text = cardData.level.ToString();
			this.mAtkLbl.text = cardData.phisicalAttack.ToString();
			this.mMatkLbl.text = cardData.magicalAttack.ToString();
			this.mStatusWgt.height = ((!this.mBreakthough.SetLimit(cardData.limitbreak, cardData.limitbreakMax)) ? 106 : 152);
			if (!hideSkillInfo)
			{
				int i = 0;
				int num = this.mSkillTitleText.Length;
				int count = cardData.skill.Count;
				while (i < num)
				{
					if (i < count)
					{
						this.mSkillTitleText[i].text = TextResSwapper.GetMsgOrg("CommonMiscSkillTitle", new string[]
						{
							"[idx]",
							(i + 1).ToString()
						}) + cardData.skill[i].name;
						this.mSkillText[i].text = cardData.skill[i].info;
						this.mSkillObj[i].SetActive(true);
					}
					else
					{
						this.mSkillObj[i].SetActive(false);
					}
					i++;
				}
			}
			this.mSummonerTitleLbl.text = TextResSwapper.GetMsgOrg("CommonMiscSummonerTitle", new string[0]) + cardData.techniq.name;
			this.mSummonerLbl.text = cardData.techniq.info;
			if (!hideSkillInfo)
			{
				this.mSynergyGo.SetActive(false);
			}
			if (!string.IsNullOrEmpty(cardData.tmpJob))
			{
				this.mJobTypeGo.SetActive(true);
				this.mJobTybeText.text = cardData.tmpJob;
			}
			else
			{
				this.mJobTypeGo.SetActive(false);
			}
			this.mIllustratorNameText.text = cardData.illustratorName;
			this.mCvText.text = cardData.cv;
			this.mCardStdId = cardData.stdId;
			base.SetData(cardData, animLen);
		}

		/// <summary>
		/// Resizes both skill sections and the final-blow section to their label heights plus the
		/// shared padding before the layout is restacked.
		/// </summary>
		protected override void ResizeOthers()
		{
			int i = 0;
			int num = this.mSkillTitleText.Length;
			while (i < num)
			{
				this.mSkillWdg[i].height = (int)(this.mSkillDiffH + this.mSkillText[i].height);
				i++;
			}
			this.mSummonerWdg.height = (int)(this.mSkillDiffH + this.mSummonerLbl.height);
		}

		public void VoiceBtnClicked(GameObject go)
		{
			// The clip name is "voice_get_" plus the stdId of the last card shown, for example
			// "voice_get_1234".
			SoundManager.GetInstance().PlayAb(SoundManager.KEY_VOICE, SoundManager.VOL_VOICE, "voice_get_" + this.mCardStdId, false, SoundManager.PlayMode.Normal);
		}

		protected override void ResizeContent()
		{
		}

		public void Dismiss(float animLen)
		{
			base.Dismiss(animLen);
		}
	}

	/// <summary>
	/// Holds the widgets of one addon slot: name label, slot object, help window and help label.
	/// </summary>
	private struct Buff
	{
		public UILabel mBuffText;

		public GameObject mBuffSlot;

		public UISprite mHelpWnd;

		public UILabel mHelpLbl;
	}

	/// <summary>
	/// Assigned on the component and handed to CategoryItem in Awake.
	/// </summary>
	public GameObject m_QuantityField;

	public GameObject m_QuantityLabel;

	public GameObject m_MaxNumField;

	public GameObject m_MaxNumLabel;

	public static MenuEquipMain mMenuEquipMain = null;

	private GameObject mLockGo;

	private UISprite mLockSpt;

	private UILabel mLockLbl;

	private UITexture mCardIconL;

	private UISprite mEvoIndicatorL;

	private UITexture mCardIconLL;

	private Transform mCardIconLTran;

	/// <summary>
	/// Card zoom ease: 0.01 is the resting state and 1 is fully zoomed. Click handlers and Update
	/// compare against these exact values.
	/// </summary>
	private CustomEase.EaseVal mCardIconLEase = new CustomEase.EaseVal(0.01f, null);

	private Vector3 mCardIconLOrgPos = Vector3.zero;

	private Vector3 mCardIconLOrgScale = Vector3.zero;

	private Color mCardIconLLColor = ArpgExtensions.mColorWhite;

	/// <summary>
	/// Large-art fade ease: 0.01 is hidden and 1 is fully visible.
	/// </summary>
	private CustomEase.EaseVal mCardIconLLEase = new CustomEase.EaseVal(0.01f, null);

	private MenuCommonMiscStatus.CategoryItem mCategoryItem;

	private MenuCommonMiscStatus.CategoryAccessory mCategoryAccessory;

	private MenuCommonMiscStatus.CategoryArmor mCategoryArmor;

	private MenuCommonMiscStatus.CategoryWeapon mCategoryWeapon;

	private GameObject mRootGo;

	private Transform mWrapperTran;

	private UIWidget mWrapperWidget;

	private Transform mRootTran;

	private UIWidget mDimmerWidget;

	private Texture mBlankCardTex;

	private Transform mCloseBtnTran;

	/// <summary>
	/// The window starts at the closed scale of 0.01, the value Update treats as closed.
	/// </summary>
	private Vector3 mRootScale = new Vector3(0.01f, 0.01f, 1f);

	private CustomEase.EaseVal mRootScaleYEase = new CustomEase.EaseVal(0.01f, null);

	private Color mDimmerColor = new Color(0f, 0f, 0f, 0f);

	/// <summary>
	/// The category filled by the latest SetData. Dismiss hides it and Update starts its fade-in.
	/// </summary>
	private MenuCommonMiscStatus.CategoryCardBase mLastCat;

	private string mIconLLImg;

	/// <summary>
	/// When false, Show and Dismiss toggle the panel instantly instead of easing the scale.
	/// </summary>
	private bool mUseAnim = true;

	private CardData mCacheCd;

	private CardData.STATE mOverridenState = CardData.STATE.NONE;

	private bool isOpen;

	private RequestManager.RequestCb mWinClosedCb;

	/// <summary>
	/// Setup runs only while mRootGo is null, so SetData can call Awake before Unity does without
	/// building everything twice. Each category constructor dismisses its panel instantly, and the
	/// root ends deactivated until Show.
	/// </summary>
	private void Awake()
	{
		if (this.mRootGo == null)
		{
			if (this.mBlankCardTex == null)
			{
				this.mBlankCardTex = (Resources.Load("Menu/card_blank_l", typeof(Texture)) as Texture);
			}
			GameObject gameObject = GameObject.Find("Camera/SystemPanel");
			this.mRootTran = gameObject.transform.BrutalFind("MenuCommonMiscStatus", true);
			this.mRootGo = this.mRootTran.gameObject;
			this.mRootGo.SetActive(true);
			this.mWrapperTran = this.mRootTran.BrutalFind("Wrapper", true);
			this.mWrapperWidget = this.mWrapperTran.GetComponent<UIWidget>();
			this.mDimmerWidget = this.mRootTran.BrutalFind("Dimmer", true).GetComponent<UIWidget>();
			if (this.mCloseBtnTran == null)
			{
				this.mCloseBtnTran = this.mWrapperTran.BrutalFind("CloseBtn", true);
			}
			EventListener.Get(this.mCloseBtnTran.gameObject).mOnClick = new VoidDelegate(this.CloseBtnClicked);
			this.mLockGo = this.mWrapperTran.BrutalFind("LockBtn", true).gameObject;
			this.mLockSpt = this.mLockGo.transform.BrutalFind("Icon", true).GetComponent<UISprite>();
			EventListener.Get(this.mLockGo).mOnClick = new VoidDelegate(this.LockBtnClicked);
			this.mLockLbl = this.mLockGo.transform.BrutalFind("Lbl", true).GetComponent<UILabel>();
			Transform root = this.mWrapperTran.BrutalFind("CardWrapper", true);
			this.mCardIconL = root.BrutalFind("CardIconL", true).GetComponent<UITexture>();
			EventListener.Get(this.mCardIconL.gameObject).mOnClick = new VoidDelegate(this.CardLClicked);
			this.mCardIconLTran = this.mCardIconL.transform;
			this.mCardIconLOrgPos = this.mCardIconLTran.localPosition;
			this.mCardIconLOrgScale = this.mCardIconLTran.localScale;
			this.mEvoIndicatorL = root.BrutalFind("CardIconL/EvoIndicatorL", true).GetComponent<UISprite>();
			this.mCardIconLL = root.BrutalFind("CardIconLL", true).GetComponent<UITexture>();
			this.mCardIconLLColor = this.mCardIconLL.color;
			this.mCardIconLLColor.a = 0f;
			this.mCardIconLL.color = this.mCardIconLLColor;
			EventListener.Get(this.mCardIconLL.gameObject).mOnClick = new VoidDelegate(this.CardLLClicked);
			this.mCategoryItem = new MenuCommonMiscStatus.CategoryItem(this.mWrapperTran, this.m_QuantityLabel, this.m_QuantityField, this.m_MaxNumLabel, this.m_MaxNumField);
			this.mCategoryAccessory = new MenuCommonMiscStatus.CategoryAccessory(this.mWrapperTran);
			this.mCategoryArmor = new MenuCommonMiscStatus.CategoryArmor(this.mWrapperTran);
			this.mCategoryWeapon = new MenuCommonMiscStatus.CategoryWeapon(this.mWrapperTran);
			// Starts in the closed visual state: the wrapper at 0.01 scale and the dimmer fully
			// transparent.
			if (this.mUseAnim)
			{
				this.mWrapperTran.localScale = this.mRootScale;
				this.mDimmerWidget.color = this.mDimmerColor;
			}
		}
		this.mRootGo.SetActive(false);
	}

	/// <summary>
	/// Each enable resets the zoom sequence: the card returns to its original transform and
	/// rotation, and the large art is hidden and transparent.
	/// </summary>
	private void OnEnable()
	{
		this.mCardIconLEase.Init(0.01f);
		this.mCardIconLTran.localScale = this.mCardIconLOrgScale;
		this.mCardIconLTran.localPosition = this.mCardIconLOrgPos;
		this.mCardIconLTran.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
		this.mCardIconLLEase.Init(0.01f);
		this.mCardIconLLColor.a = 0f;
		this.mCardIconLL.color = this.mCardIconLLColor;
		this.mCardIconLL.gameObject.SetActive(false);
	}

	/// <summary>
	/// Zoom starts only when large art is set (only weapon cards set it) and the card is at rest,
	/// so clicks during an animation are ignored.
	/// </summary>
	private void CardLClicked(GameObject go)
	{
		if (!string.IsNullOrEmpty(this.mIconLLImg) && this.mCardIconLEase.Get() == 0.01f)
		{
			this.mCardIconLEase.To(1f, 0.2f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoIn));
		}
	}

	/// <summary>
	/// Fading the large art back to 0.01 makes Update hide it and then shrink the card back.
	/// </summary>
	private void CardLLClicked(GameObject go)
	{
		if (this.mCardIconLL.gameObject.activeSelf)
		{
			this.mCardIconLLEase.To(0.01f, 0.1f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoIn));
		}
	}

	/// <summary>
	/// Gamepad select is routed through the close button's OnClick message.
	/// </summary>
	private void CloseBtnCode()
	{
		this.mCloseBtnTran.SendMessage("OnClick");
	}

	private void CloseBtnClicked(GameObject go)
	{
		this.Dismiss();
	}

	/// <summary>
	/// Addon cards always use the armor view. Types not listed leave the window unchanged and do
	/// not show it. Each view fades in over 1.3 s. The evolution sprite name joins rarity and evo;
	/// for example, rarity 4 and evo 1 give "MenuCardSelEvoL41". The lock button is considered only
	/// when showLockIcon is set.
	/// </summary>
	public void SetData(CardData cardData, bool hideSkillInfo = false, bool showLockIcon = false, RequestManager.RequestCb winClosedCb = null, CardData.STATE overridenState = CardData.STATE.NONE)
	{
		if (this.mRootGo == null)
		{
			this.Awake();
		}
		this.mWinClosedCb = winClosedCb;
		this.mIconLLImg = null;
		CardData.TYPE type = cardData.type;
		if (cardData.isAddon)
		{
			type = CardData.TYPE.ARMOR;
		}
		switch (type)
		{
		case CardData.TYPE.WEAPON:
			this.mCategoryWeapon.SetData(cardData, 1.3f, hideSkillInfo);
			this.SetCardIcon(cardData.fileIconL, "MenuCardSelEvoL" + cardData.rarity + cardData.evo);
			this.mLastCat = this.mCategoryWeapon;
			this.mIconLLImg = cardData.fileIconLL;
			// Requests the large art into mCardIconLL so it is ready for the zoom sequence.
			new TextureAssetCallBack(ref this.mCardIconLL, this.mIconLLImg, string.Empty, null, false);
			this.SetLock(showLockIcon ? cardData : null, overridenState);
			this.Show();
			break;
		case CardData.TYPE.ARMOR:
		case CardData.TYPE.HELMET:
			this.mCategoryArmor.SetData(cardData, 1.3f);
			this.SetCardIcon(cardData.fileIconL, "MenuCardSelEvoL" + cardData.rarity + cardData.evo);
			this.mLastCat = this.mCategoryArmor;
			this.SetLock(showLockIcon ? cardData : null, overridenState);
			this.Show();
			break;
		case CardData.TYPE.AMULET:
		case CardData.TYPE.RING:
		case CardData.TYPE.ETC:
			this.mCategoryAccessory.SetData(cardData, 1.3f);
			this.SetCardIcon(cardData.fileIconL, "MenuCardSelEvoL" + cardData.rarity + cardData.evo);
			this.mLastCat = this.mCategoryAccessory;
			this.SetLock(showLockIcon ? cardData : null, overridenState);
			this.Show();
			break;
		}
	}

	private void LockBtnClicked(GameObject go)
	{
		if (this.mCacheCd != null)
		{
			// Toggles the lock through the request manager. updateLock is the callback that
			// refreshes the button afterwards.
			MonoSingleton<RequestManager>.GetInstance().ToggleEqLock(new RequestManager.RequestCb(this.updateLock), this.mCacheCd, true);
		}
	}

	private void SetLock(CardData cd, CardData.STATE overridenState)
	{
		this.mCacheCd = cd;
		this.mOverridenState = overridenState;
		this.updateLock();
	}

	/// <summary>
	/// A non-NONE overridden state replaces the card's own state. PRESENT cards, and calls with no
	/// cached card, hide the button. The label names the action (lock for an unlocked card, unlock
	/// for a locked one), while the sprite shows the current state.
	/// </summary>
	private void updateLock()
	{
		if (this.mCacheCd != null)
		{
			CardData.STATE state = this.mCacheCd.state;
			if (this.mOverridenState != CardData.STATE.NONE)
			{
				state = this.mOverridenState;
			}
			UnityEngine.Debug.Log("state == " + state);
			if (state != CardData.STATE.PRESENT)
			{
				this.mLockGo.SetActive(true);
				this.mLockLbl.text = TextResSwapper.GetMsgOrg((!this.mCacheCd.isLock) ? "CommonMiscLockLbl" : "CommonMiscUnlockLbl", new string[0]);
				this.mLockSpt.spriteName = ((!this.mCacheCd.isLock) ? "CommonCardUnlock" : "CommonCardLock");
			}
			else
			{
				this.mLockGo.SetActive(false);
			}
		}
		else
		{
			this.mLockGo.SetActive(false);
		}
	}

	/// <summary>
	/// Items never show the lock button or an evolution sprite, and they cannot zoom because the
	/// large art is cleared.
	/// </summary>
	public void SetData(ItemData itemData, RequestManager.RequestCb winClosedCb = null)
	{
		this.mIconLLImg = null;
		this.mWinClosedCb = winClosedCb;
		if (this.mRootGo == null)
		{
			this.Awake();
		}
		this.mCategoryItem.SetData(itemData, 1.3f);
		this.SetCardIcon(itemData.fileIconL, null);
		this.mLastCat = this.mCategoryItem;
		this.SetLock(null, CardData.STATE.NONE);
		this.Show();
	}

	private void SetCardIcon(string cardIconId, string rarityImg = null)
	{
		// The blank texture is applied first, so the previous card's art is not shown while the
		// new one is requested.
		this.mCardIconL.mainTexture = this.mBlankCardTex;
		new TextureAssetCallBack(ref this.mCardIconL, cardIconId, string.Empty, null, false);
		this.mEvoIndicatorL.spriteName = rarityImg;
	}

	public bool IsOpen
	{
		get
		{
			return this.isOpen;
		}
	}

	/// <summary>
	/// Pushes a gamepad event whose select button closes the window; it is removed again when the
	/// window closes. The window then scales toward 1 over 0.3 s.
	/// </summary>
	private void Show()
	{
		KeyboardGamepad.push(new KeyboardGamepad.Event
		{
			mSelectBtnCb = new KeyboardGamepad.Event.PhyBtnDlg(this.CloseBtnCode)
		});
		this.isOpen = true;
		this.mRootGo.SetActive(true);
		if (this.mUseAnim)
		{
			this.mRootScaleYEase.To(1f, 0.3f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.BackOut));
		}
	}

	/// <summary>
	/// Ignored while an order request is in progress. isOpen is cleared before the scale check.
	/// With animation, the close only starts from full scale (exactly 1): the category hides
	/// instantly and the window shrinks to 0.01 over 0.3 s.
	/// </summary>
	public void Dismiss()
	{
		if (MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
		{
			return;
		}
		this.isOpen = false;
		if (this.mUseAnim)
		{
			if (this.mRootScale.y == 1f)
			{
				this.mLastCat.Dismiss(0f);
				this.mRootScaleYEase.To(0.01f, 0.3f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoIn));
			}
		}
		else if (this.mRootGo.activeSelf)
		{
			this.mLastCat.Dismiss(0f);
			this.mRootGo.SetActive(false);
			KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.CloseBtnCode));
		}
	}

	/// <summary>
	/// The root ease drives x and y scale together, and dimmer and wrapper alpha follow its
	/// progress, with the dimmer reaching about half opacity. At exactly 0.01 the window closes: it
	/// hides, clears the shared CommonMiscStatus reference, removes the gamepad event and invokes
	/// the close callback once. At exactly 1 the current category starts its fade-in.
	/// </summary>
	private void Update()
	{
		if (this.mUseAnim)
		{
			if (this.mRootScaleYEase.Step())
			{
				float directionalProgress = this.mRootScaleYEase.GetDirectionalProgress();
				this.mRootScale.y = (this.mRootScale.x = this.mRootScaleYEase.Get());
				this.mWrapperTran.localScale = this.mRootScale;
				this.mDimmerColor.a = 0.5019608f * directionalProgress;
				this.mDimmerWidget.color = this.mDimmerColor;
				this.mWrapperWidget.alpha = directionalProgress;
				if (this.mRootScale.y == 0.01f)
				{
					this.mRootGo.SetActive(false);
					CommonMiscStatus.mMenuCommonMiscStatus = null;
					KeyboardGamepad.removeEventContainsCb(new KeyboardGamepad.Event.PhyBtnDlg(this.CloseBtnCode));
					if (this.mWinClosedCb != null)
					{
						this.mWinClosedCb.Invoke();
						this.mWinClosedCb = null;
					}
				}
				else if (this.mRootScale.y == 1f)
				{
					this.mLastCat.StartAnim();
				}
			}
			if (this.mCardIconLEase.Step())
			{
				float num = this.mCardIconLEase.Get();
				float directionalProgress2 = this.mCardIconLEase.GetDirectionalProgress();
				// Scale follows the eased value from the original scale to 1.75, while position
				// and rotation follow progress toward the origin and -90 degrees. Example:
				// progress 0.5 gives a rotation of -45 degrees.
				Vector3 localScale = this.mCardIconLOrgScale + (Vector3.one * 1.75f - this.mCardIconLOrgScale) * num;
				this.mCardIconLTran.localScale = localScale;
				Vector3 localPosition = this.mCardIconLOrgPos + (Vector3.zero - this.mCardIconLOrgPos) * directionalProgress2;
				this.mCardIconLTran.localPosition = localPosition;
				Quaternion localRotation = Quaternion.AngleAxis(-90f * directionalProgress2, Vector3.forward);
				this.mCardIconLTran.localRotation = localRotation;
				// Once the card is fully zoomed, the large art is activated and faded in over 0.3
				// s.
				if (num == 1f)
				{
					this.mCardIconLL.gameObject.SetActive(true);
					this.mCardIconLLEase.To(1f, 0.3f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoOut));
				}
			}
			else if (this.mCardIconLLEase.Step())
			{
				float num2 = this.mCardIconLLEase.Get();
				float directionalProgress3 = this.mCardIconLLEase.GetDirectionalProgress();
				this.mCardIconLLColor.a = directionalProgress3;
				this.mCardIconLL.color = this.mCardIconLLColor;
				// When the large art has faded out, it is hidden and the card is eased back to
				// rest over 0.2 s.
				if (num2 == 0.01f)
				{
					this.mCardIconLL.gameObject.SetActive(false);
					this.mCardIconLEase.To(0.01f, 0.2f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.ExpoOut));
				}
			}
		}
		// Every category is stepped every frame, so hidden ones still finish their fades and any
		// pending layout.
		this.mCategoryAccessory.Step();
		this.mCategoryArmor.Step();
		this.mCategoryWeapon.Step();
		this.mCategoryItem.Step();
	}

	private void OnDestroy()
	{
		this.mBlankCardTex = null;
	}
}
