/*
 * Holds the reply to the "GetBaseData" call in many public SSv record arrays and a few single
 * records, all of which start null. ParseResponse passes the raw dictionary and this instance to
 * ServerResponseParseHelper.ParseClass_GetBaseDataResponse. It then steps the returned enumerator
 * one move per outer step. An exception thrown during a move is stored through SetException and
 * ends parsing, so a failure shows up only as the stored exception and never as a throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetBaseDataResponse : ServerWebResponse
{
	public SSvStageModel[] stage_model_list;

	public SSvActTutorial[] act_tutorial_list;

	public SSvSeqTutorial[] seq_tutorial_list;

	public SSvActorParts actor_parts_list;

	public SSvGameParam[] game_param_list;

	public SSvText[] text_list;

	public SSvCommonWindowData[] common_window_list;

	public SSvDefaultName default_name;

	public SSvSkill[] skill_list;

	public SSvEffectParam[] effect_list;

	public SSvEnemyAttack[] enemy_attack_list;

	public SSvEnemy[] enemy_list;

	public SSvActTutorial[] tips_list;

	public SSvAddon[] equip_addon_list;

	public SSvAddonType[] equip_addon_type_list;

	public SSvAddonSwitch[] equip_addon_switch_type_list;

	public SSvEquipSeries[] equip_series_list;

	public SSvPlayerCombo[] equip_attack;

	public SSvSkillAttack[] skill_attack_list;

	public SSvPlayerRank[] player_rank_list;

	public SSvTreasureBoxIcon[] treasure_box_icon;

	public SSvNaviChara[] navi_chara_list;

	public SSvTrainGrowFunc[] equip_train_list;

	public SSvShopType[] shop_type_list;

	public SSvCpImmediate[] cp_immediate_list;

	public SSvSvDef sv_def;

	public SSvMenuInfo[] menu_list;

	public SSvEquipModel[] card_model_list;

	public SSvFaceModel[] face_model_list;

	public SSvHairModel[] hair_model_list;

	public SSvEnemyModel[] enemy_model;

	public SSvTreasureBox[] treasure_box;

	/// <summary>
	/// Every slot is nulled explicitly, and any slot the parse helper does not assign stays null,
	/// single records such as sv_def and default_name included.
	/// </summary>
	public GetBaseDataResponse()
	{
		stage_model_list = null;
		act_tutorial_list = null;
		seq_tutorial_list = null;
		actor_parts_list = null;
		game_param_list = null;
		text_list = null;
		common_window_list = null;
		default_name = null;
		skill_list = null;
		effect_list = null;
		enemy_attack_list = null;
		enemy_list = null;
		tips_list = null;
		equip_addon_list = null;
		equip_addon_type_list = null;
		equip_addon_switch_type_list = null;
		equip_series_list = null;
		equip_attack = null;
		skill_attack_list = null;
		player_rank_list = null;
		treasure_box_icon = null;
		navi_chara_list = null;
		equip_train_list = null;
		shop_type_list = null;
		cp_immediate_list = null;
		sv_def = null;
		menu_list = null;
		card_model_list = null;
		face_model_list = null;
		hair_model_list = null;
		enemy_model = null;
		treasure_box = null;
		__type = "GetBaseData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GetBaseDataResponse(dictionary, this);
		while (true)
		{
			// MoveNext sits inside the try and the yield sits outside it because C# does not allow
			// yield return in a try block that has a catch clause.
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				// The exception is recorded, not rethrown, and break then ends this enumerator
				// normally.
				SetException(e);
				break;
			}
			// Each step yields the inner enumerator object itself, so there is exactly one outer
			// step per successful inner move.
			yield return en;
		}
	}
}
