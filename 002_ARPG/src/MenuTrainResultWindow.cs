/*
 * Fills the result panel shown after a training or evolution order finishes. SetTrain reads the
 * material list from the linked MenuTrainMain and the before and after values in
 * UserStatus.orderTrain. If the level rose, it shows the stat block with new totals and gains over
 * the passed base card; otherwise it shows only a comment line. SetEvo hides the training block,
 * shows the evolution block and fills it from UserStatus.orderEvo, again as a new value plus its
 * gain over the base card. Both expect UserStatus to already hold the order result and the base
 * card to be the card as it was before the order.
 */
using System;
using System.Collections.Generic;

public class MenuTrainResultWindow : Base
{
	public MenuTrainMain m_menuTrainMain;

	public UnityEngine.GameObject m_trainStatus;

	public UILabel m_labelTrainLvUp;

	public UILabel m_labelTrainPhysicTitle;

	public UILabel m_labelTrainPhysicVal;

	public UILabel m_labelTrainMagicTitle;

	public UILabel m_labelTrainMagicVal;

	public UnityEngine.GameObject m_evoStatus;

	public UILabel m_labelEvoLvTitle;

	public UILabel m_labelEvoLvVal;

	public UILabel m_labelEvoPhysicTitle;

	public UILabel m_labelEvoPhysicVal;

	public UILabel m_labelEvoMagicTitle;

	public UILabel m_labelEvoMagicVal;

	public UILabel m_labelEvoAddonTitle;

	public UILabel m_labelEvoAddonVal;

	public UILabel m_labelComment;

	/// <summary>
	/// Runs on every enable, so each opening of the window plays the send sound once.
	/// </summary>
	public void OnEnable()
	{
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_send01", 1f, 1f);
	}

	/// <summary>
	/// Every gain shown is afterCard minus _baseCard, so _baseCard must be the card as it was
	/// before training.
	/// </summary>
	public void SetTrain(CardData _baseCard)
	{
		TextResourceManager instance = Singleton<TextResourceManager>.GetInstance();
		UserStatus instance2 = Singleton<UserStatus>.GetInstance();
		this.m_evoStatus.SetActive(false);
		List<CardData> list = this.m_menuTrainMain.matCards;
		int num = 0;
		// Sums rareSpirit over all materials, e.g. 2, 0 and 3 give 5, and appends the
		// GetRareSpirit line to the comment; with no materials or a zero sum, text stays empty and
		// nothing is appended.
		for (int i = 0; i < list.Count; i++)
		{
			num += list[i].rareSpirit;
		}
		string text = string.Empty;
		if (num > 0)
		{
			text = "\n" + instance.GetText("GetRareSpirit", true).Replace("[num]", num.ToString());
		}
		// Dividing by 100 and casting truncates, so 1250 and 1299 both give 12; a level-up is
		// reported only when this whole part rises.
		int num2 = (int)(Singleton<UserStatus>.GetInstance().orderTrain.beforePer / 100f);
		int num3 = (int)(Singleton<UserStatus>.GetInstance().orderTrain.afterPer / 100f);
		bool flag = false;
		Dorbetor.Log.d(string.Concat(new object[]
		{
			"MenuTrainResult Lv",
			num2,
			"->",
			num3
		}));
		if (num2 < num3)
		{
			Dorbetor.Log.d("MenuTrainResult LvUp! " + num3);
			flag = true;
		}
		CardData afterCard = instance2.orderTrain.afterCard;
		if (flag)
		{
			string text2 = instance.GetText("TrainResultLvUpInfo", true);
			text2 = text2.Replace("[name]", afterCard.name);
			text2 = text2.Replace("[lv]", afterCard.level.ToString());
			this.m_labelComment.text = text2 + text;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			int num7 = 0;
			int num8 = afterCard.levelMax - _baseCard.levelMax;
			// Weapons and rings show attack; every other type shows defence. num4 and num6 are the
			// new totals and num5 and num7 the gains, e.g. physical attack 120 after and 100
			// before gives val 120 and up 20.
			if (afterCard.type == CardData.TYPE.WEAPON || afterCard.type == CardData.TYPE.RING)
			{
				this.m_labelTrainPhysicTitle.text = instance.GetText("TrainResultLvUpPhysicAtk", true);
				this.m_labelTrainMagicTitle.text = instance.GetText("TrainResultLvUpMagicAtk", true);
				num4 = afterCard.phisicalAttack;
				num5 = afterCard.phisicalAttack - _baseCard.phisicalAttack;
				num6 = afterCard.magicalAttack;
				num7 = afterCard.magicalAttack - _baseCard.magicalAttack;
			}
			else
			{
				this.m_labelTrainPhysicTitle.text = instance.GetText("TrainResultLvUpPhysicDef", true);
				this.m_labelTrainMagicTitle.text = instance.GetText("TrainResultLvUpMagicDef", true);
				num4 = afterCard.phisicalDefence;
				num5 = afterCard.phisicalDefence - _baseCard.phisicalDefence;
				num6 = afterCard.magicalDefence;
				num7 = afterCard.magicalDefence - _baseCard.magicalDefence;
			}
			// Each label gets its own copy of the TrainResultValue template with [val] and [up]
			// replaced; the level line uses the truncated levels, so 12 to 14 shows val 14 and up
			// 2.
			string text3 = instance.GetText("TrainResultValue", true);
			string text4 = instance.GetText("TrainResultValue", true);
			string text5 = instance.GetText("TrainResultValue", true);
			string text6 = instance.GetText("TrainResultValue", true);
			text5 = text5.Replace("[val]", num3.ToString());
			text5 = text5.Replace("[up]", (num3 - num2).ToString());
			text3 = text3.Replace("[val]", num4.ToString());
			text3 = text3.Replace("[up]", num5.ToString());
			text4 = text4.Replace("[val]", num6.ToString());
			text4 = text4.Replace("[up]", num7.ToString());
			text6 = text6.Replace("[up]", num8.ToString());
			this.m_labelTrainLvUp.text = text5;
			this.m_labelTrainPhysicVal.text = text3;
			this.m_labelTrainMagicVal.text = text4;
			this.m_trainStatus.SetActive(true);
		}
		else
		{
			// No level-up: only the name comment plus any rare-spirit line is shown, and the stat
			// block is hidden.
			string text7 = instance.GetText("TrainResultDefInfo", true);
			text7 = text7.Replace("[name]", afterCard.name);
			this.m_labelComment.text = text7 + text;
			this.m_trainStatus.SetActive(false);
		}
	}

	/// <summary>
	/// The blocks are toggled first so only the evolution block is visible. Only WEAPON gets the
	/// attack titles and values here; every other type, rings included, gets defence.
	/// </summary>
	public void SetEvo(CardData _baseCard)
	{
		this.m_trainStatus.SetActive(false);
		this.m_evoStatus.SetActive(true);
		TextResourceManager instance = Singleton<TextResourceManager>.GetInstance();
		string text = instance.GetText("EvoResultInfo", true);
		text = text.Replace("[name]", _baseCard.name);
		this.m_labelComment.text = text;
		this.m_labelEvoLvTitle.text = instance.GetText("EvoResultLv", true);
		this.m_labelEvoAddonTitle.text = instance.GetText("EvoResultAddon", true);
		if (_baseCard.type == CardData.TYPE.WEAPON)
		{
			this.m_labelEvoPhysicTitle.text = instance.GetText("EvoResultPhysicAtk", true);
			this.m_labelEvoMagicTitle.text = instance.GetText("EvoResultMagicAtk", true);
		}
		else
		{
			this.m_labelEvoPhysicTitle.text = instance.GetText("EvoResultPhysicDef", true);
			this.m_labelEvoMagicTitle.text = instance.GetText("EvoResultMagicDef", true);
		}
		UserStatus instance2 = Singleton<UserStatus>.GetInstance();
		string text2 = instance.GetText("EvoResultValue", true);
		string text3 = instance.GetText("EvoResultValue", true);
		// New values come from orderEvo and gains are taken against the base card, e.g. physicDef
		// 80 against 65 shows up 15.
		if (_baseCard.type == CardData.TYPE.WEAPON)
		{
			text2 = text2.Replace("[val]", instance2.orderEvo.physicAtk.ToString());
			text2 = text2.Replace("[up]", (instance2.orderEvo.physicAtk - _baseCard.phisicalAttack).ToString());
			text3 = text3.Replace("[val]", instance2.orderEvo.magicAtk.ToString());
			text3 = text3.Replace("[up]", (instance2.orderEvo.magicAtk - _baseCard.magicalAttack).ToString());
		}
		else
		{
			text2 = text2.Replace("[val]", instance2.orderEvo.physicDef.ToString());
			text2 = text2.Replace("[up]", (instance2.orderEvo.physicDef - _baseCard.phisicalDefence).ToString());
			text3 = text3.Replace("[val]", instance2.orderEvo.magicDef.ToString());
			text3 = text3.Replace("[up]", (instance2.orderEvo.magicDef - _baseCard.magicalDefence).ToString());
		}
		this.m_labelEvoPhysicVal.text = text2;
		this.m_labelEvoMagicVal.text = text3;
		// The addon line passes placeholder and value pairs to TextResSwapper instead of chained
		// Replace calls; it shows orderEvo.addonSlot and its gain over the base card's
		// nbAddonSlot.
		this.m_labelEvoAddonVal.text = TextResSwapper.GetMsg("EvoResultValue", true, new string[]
		{
			"[val]",
			instance2.orderEvo.addonSlot.ToString(),
			"[up]",
			(instance2.orderEvo.addonSlot - _baseCard.nbAddonSlot).ToString()
		});
	}
}
