using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ARPG.Action;
using ARPG.Action.Define;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// Battle data as the server sends it (GetBaseData per table id, UserEquipList), loaded through DataManager the way
	// RequestManager.7 loads it, then run through the first commit's damage rules.
	public class BattleTests
	{
		// skill 410001: magical, power 150 (%), ailment 8 (E_PhisicalDefence) at st_rate 100 %, data 0.5
		const string SKILLS = "{\"__type\":\"GetBaseData\",\"res_code\":0,\"skill_list\":["
			+ "{\"id\":410001,\"name\":\"Bolt\",\"attr\":3,\"power\":150,\"recast\":40,\"type\":1,\"status\":8,\"st_rate\":100,\"st_time\":5,\"st_data\":0.5},"
			+ "{\"id\":410002,\"name\":\"Spark\",\"attr\":3,\"power\":120,\"recast\":30,\"type\":1,\"status\":8,\"st_rate\":0,\"st_time\":5,\"st_data\":0.5}]}";
		const string EFFECTS = "{\"__type\":\"GetBaseData\",\"res_code\":0,\"effect_list\":["
			+ "{\"id\":31,\"name\":\"pre\",\"file\":\"eff_pre\",\"time\":1.5},{\"id\":32,\"name\":\"down\",\"file\":\"eff_down\",\"time\":2}]}";
		// attacks 1201/1200 belong to enemy 12 (id / 100), 1300 to enemy 13; 1201 generates enemy 13
		const string ATTACKS = "{\"__type\":\"GetBaseData\",\"res_code\":0,\"enemy_attack_list\":["
			+ "{\"id\":1201,\"power\":200,\"mpower\":100,\"attribute\":1,\"__g\":13,\"__effect\":[{\"delay\":0.1,\"origin\":\"hand\",\"__e\":31}]},"
			+ "{\"id\":1200,\"power\":80,\"mpower\":0,\"attribute\":6,\"__effect\":[]},"
			+ "{\"id\":1300,\"power\":10,\"mpower\":10,\"attribute\":6,\"__effect\":[]}]}";
		const string ENEMIES = "{\"__type\":\"GetBaseData\",\"res_code\":0,\"enemy_list\":["
			+ "{\"id\":12,\"hp\":1000,\"def\":50,\"mdef\":40,\"shield\":0.2,\"mshield\":0.5,\"attw\":2,\"atts\":1,\"attnc\":1,\"attwc\":1.5,\"attsc\":0.5,\"attr\":0,\"__de\":32},"
			+ "{\"id\":13,\"hp\":300,\"def\":0,\"mdef\":0,\"__de\":0}]}";
		// the player's equipment as UserEquipList sends it
		const string EQUIP = "{\"__type\":\"UserEquipList\",\"res_code\":0,\"equip_param\":[{\"user_id\":7,\"is_npc\":0,\"hp\":900,"
			+ "\"atk\":120,\"def\":100,\"matk\":80,\"mdef\":30,\"tatk\":10,\"critical\":0,\"critical_val\":1,\"shield\":0.25,\"c3\":1.5,\"c4\":2,"
			+ "\"pr_atk\":[1,1,1,1,1,1,1],\"pr_def\":[1,1.2,1,1,1,1,1],\"skill\":[410001,410002],\"w_std_id\":5,\"w_sub_type\":1,"
			+ "\"w_attribute\":3,\"sp_duns\":[],\"items\":[]}]}";

		public BattleTests()
		{
			EngineHost.Reset();
		}

		static T Parse<T>(string json) where T : ServerWebResponse, new()
		{
			T res = new T();
			Dictionary<string, object> dictionary = new ServerSimpleJSON(json, false).parse();
			Assert.True(res.CheckType(dictionary));
			IEnumerator en = res.ParseResponse(dictionary);
			while (en.MoveNext()) { }
			Assert.Null(res.exception);
			return res;
		}

		// RequestManager.7: init() before the requests, then each table's handler as its answer arrives (here enemies first).
		static DataManager LoadBaseData()
		{
			DataManager dm = DataManager.get();
			dm.init();
			dm.init(Parse<GetBaseDataResponse>(ENEMIES).enemy_list);
			dm.init(Parse<GetBaseDataResponse>(SKILLS).skill_list);
			dm.init(Parse<GetBaseDataResponse>(ATTACKS).enemy_attack_list);
			dm.init(Parse<GetBaseDataResponse>(EFFECTS).effect_list);
			return dm;
		}

		// ActionPlayer.initParameter: PlayerStatus and DamageParameter on the player's component, from the server's equipment.
		static ActionPlayer.DamageParameter PlayerDamage(out ActionPlayer player)
		{
			player = new GameObject("Player").AddComponent<ActionPlayer>();
			ActionPlayer.EquipParameter p = ActionPlayer.EquipParameter.ssvActionEquipConv(Parse<UserEquipListResponse>(EQUIP).equip_param)[0];
			PlayerStatus st = new PlayerStatus(player.transform, s => { }, new ActionPlayer.DevParam.StatusUpLimit(), "7");
			return new ActionPlayer.DamageParameter(p, false, st, 0, player);
		}

		[Fact]
		public void ServerEnemyAttackThroughDataManagerDamagesPlayer()
		{
			DataManager dm = LoadBaseData();
			Assert.True(dm.isLoaded());
			// Links made although the enemies came before their attacks and effects: attacks in id order, effects and generated enemy resolved.
			EnemyParam e = dm.Enemy(12);
			Assert.Equal(new[] { 1200, 1201 }, e.attack.ConvertAll(a => a.id).ToArray());
			Assert.Same(dm.Effect(32), e.down_effect);
			EnemyAttackParam atk = e.attack[1];
			Assert.Same(dm.Enemy(13), atk.gen);
			Assert.Same(dm.Effect(31), atk.effect(EnemyAttackParam.EffectType.PRE).effect);
			Assert.Equal(1300, Assert.Single(dm.Enemy(13).attack).id);

			ActionPlayer player;
			ActionPlayer.DamageParameter dparam = PlayerDamage(out player);
			Assert.Same(dm.Magic(410001), dparam.magic[0]);
			Assert.Equal(150, dparam.magic[0].power);

			// ActionEnemy's hit: AttackData from the attack, the enemy's level data and its (clear) ailment.
			EnemyStatus es = new EnemyStatus(new GameObject("Enemy").transform, s => { }, new[] { 0, 0, 0 });
			Matching.LvData lv = new Matching.LvData { atk = 1.5f, matk = 2f };
			ActionEnemy.AttackData ad = new ActionEnemy.AttackData(atk, lv, es.Down, Vector3.forward, true);
			int[] dmg = dparam.getDamageValue(ad);
			// power 200 x 1.5 = 300, mpower 100 x 2 = 200; cut = 1 - shield 0.25 = 0.75; attribute 1 (fire): pr_def 1.2
			// physical: 300 x 0.75 / c3 1.5 = 150 - def 100 = 50; x 1.2 = 60
			// magical: 200 x 0.75 / c4 2 = 75 - mdef 30 = 45; x 1.2 = 54
			// damage = 60 + 54 = 114, attribute gain = 114 - (50 + 45) = 19, magical part 54
			Assert.Equal(new[] { 114, 19, 54 }, dmg);

			// Defence above attack: attack 1200 (80 x 1.5 = 120 -> 120 x 0.75 / 1.5 = 60 < def 100, no magic) floors at 1.
			Assert.Equal(new[] { 1, 0, 0 }, dparam.getDamageValue(new ActionEnemy.AttackData(e.attack[0], lv, es.Down, Vector3.forward, true)));
		}

		// The enemy's own damage rule (ActionEnemy.DamageParameter, built from the EnemyParam as ActionEnemy does).
		static DamageResultView EnemyHit(EnemyParam e, ActionPlayer.AttackData ad, EnemyStatus.ParamDown down)
		{
			Type t = typeof(ActionEnemy).GetNestedType("DamageParameter", BindingFlags.NonPublic);
			object dp = Activator.CreateInstance(t, e, 1f);
			ActionEnemy.DamageResult r = (ActionEnemy.DamageResult)t.GetMethod("getDamageValue").Invoke(dp, new object[] { ad, down });
			return new DamageResultView { val = r.m_val, add = r.m_add, attr = r.m_attr };
		}

		struct DamageResultView { public int val, add; public Action2DDamage.Type attr; }

		[Fact]
		public void SkillAilmentByStRateLowersEnemyDefenceInItsDamage()
		{
			DataManager dm = LoadBaseData();
			ActionPlayer player;
			ActionPlayer.DamageParameter dparam = PlayerDamage(out player);
			EnemyParam e = dm.Enemy(12);
			EnemyStatus es = new EnemyStatus(new GameObject("Enemy").transform, s => { }, new[] { 0, 0, 0 });

			// ActionPlayer.4: a skill with a status carries EnemyStatus.Parameter(skill); ActionEnemy applies it with rate 1, time 1
			// (not Stiff/Poison). st_rate 0 % never lands; 100 % always does.
			Assert.False(es.set(new EnemyStatus.Parameter(dm.Magic(410002)), 1, 1));
			Assert.Equal(1f, es.Down.PDef);
			Assert.True(es.set(new EnemyStatus.Parameter(dm.Magic(410001)), 1, 1));
			Assert.Equal(StatusTrouble.E_PhisicalDefence, es.Down.Status);
			Assert.Equal(0.5f, es.Down.PDef);
			Assert.Equal(1f, es.Down.MDef);

			// A physical hit (type 0) of power 200, attribute 6: (200 x (1 - shield 0.2) - def 50 x PDef 0.5) x sp_rate 1 = 160 - 25 = 135,
			// neutral attribute multiplier attnc 1.
			ActionPlayer.AttackData ad = new ActionPlayer.AttackData();
			ad.set(player, 200, 6, true, 0f, null, null, 0);
			DamageResultView r = EnemyHit(e, ad, es.Down);
			Assert.Equal(135, r.val);
			Assert.Equal(0, r.add);

			// A magical skill hit (type 1, skill id < 450000) of attribute 2 (the enemy's weak one): (200 x (1 - mshield 0.5) - mdef 40 x 1) = 60;
			// weak multiplier attwc 1.5 > 1 adds only the extra: 60 x 0.5 = 30.
			ad.set(player, 200, 2, true, 0f, dm.Magic(410001), null, 1);
			r = EnemyHit(e, ad, es.Down);
			Assert.Equal(60, r.val);
			Assert.Equal(30, r.add);
			Assert.Equal(Action2DDamage.Type.Weak, r.attr);
		}
	}
}
