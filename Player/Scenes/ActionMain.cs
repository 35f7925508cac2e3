using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class SceneTable
{
	// The battle's prefabs under Resources/Action (not in this tree): the scripts each one carries, which the code reaches through
	// static instances set in their Awake (ActionCamera.getInstance, Action2D.get, ActionPhotonHost.getInstance) rather than
	// through GetComponent.
	static partial void ActionMain(GameObject[] roots)
	{
		// The battle's loading screen (a scene object whose script is not in this tree): once ActionMain reports ready it
		// fades out (1 s) and starts the action, once (nothing in the code calls ActionMain.start_action).
		Array.Find(roots, r => r.name == "ActionMain").AddComponent<BattleLoadingScreen>();
		// The battle's common window (the retire question, the continue and stamina windows) under the scene's UI root; the HUD holds
		// one too (below), which CommonWindow finds once the stage scene has replaced this one.
		AddCommonWindowUnder(Child(Array.Find(roots, r => r.name == "UI Root (2D)"), "Camera"));
		Prefab<Camera>("Action/Main Camera");
		Prefab<ActionCamera>("Action/Main Camera");
		((GameObject)Resources.Load("Action/Main Camera", typeof(GameObject))).tag = "MainCamera";
		Prefab<Action2D>("Action/Action2D");
		Prefab<VirtualKey2>("Action/Action2D");
		Prefab<ActionPhotonHost>("Action/PhotonHost");
		Prefab<ActionPlayer>("Action/Player");
		Prefab<ActionEnemy>("Action/EnemyBase");
		// the enemy's body: its damage box (ActionEnemy reads it with GetComponent<BoxCollider>) on a Rigidbody it pushes
		Prefab<Rigidbody>("Action/EnemyBase");
		Prefab<BoxCollider>("Action/EnemyBase");
		// the characters' layers and tags (ARPG.Action.Layer.ID): the player's body, a capsule centred a unit up where the enemies aim
		// (ActionEnemyBullet), on Player, which enemy bullets' rays (1 << 11) and attacks (tag "Player") hit; an enemy's on Enemy, which
		// the player's moves (move_layer_mask) stop at and a tap locks on to (tag "Enemy")
		GameObject body = (GameObject)Resources.Load("Action/Player", typeof(GameObject)), enemyBody = (GameObject)Resources.Load("Action/EnemyBase", typeof(GameObject));
		body.layer = (int)ARPG.Action.Layer.ID.Player; body.tag = "Player"; body.GetComponent<CapsuleCollider>().center = Vector3.up;
		enemyBody.layer = (int)ARPG.Action.Layer.ID.Enemy; enemyBody.tag = "Enemy";
		// the project's layer collision matrix: an enemy's attack boxes touch the players, not the enemies (ActionEnemy.col_hit sends
		// getDamaged to whatever it touches)
		Physics.IgnoreLayerCollision((int)ARPG.Action.Layer.ID.EnemyAttack, (int)ARPG.Action.Layer.ID.Enemy);
		// an enemy model's part colliders (EnemyCollision) are only on the parts that have them: a dying enemy hides the objects that
		// answer to GetComponent<EnemyCollision>() (ActionEnemy.CollisionStatus.death hid the whole enemy, which then never vanished)
		EngineHost.RegisterNotOnPlaceholders(typeof(EnemyCollision));
		// a Rigidbody is only on the prefabs that hold one (the enemy's body above): an effect without one is made a flying hit box by
		// the code itself (ActionPlayerBullet.fire, ActionTreasureBox.Awake add a collider and a Rigidbody when it has none)
		EngineHost.RegisterNotOnPlaceholders(typeof(Rigidbody));
		// FittingRoom's animation sets (Equip/anm_<weapon>): the weapon's attack swings that the attack table names
		// (<weapon>_attack01..03), each lasting 0.8 s.
		EngineHost.RegisterAssetSetup("anm_", set =>
		{
			Animation clips = set.AddComponent<Animation>();
			string weapon = set.name.Substring(4).Split('.')[0];
			for (int i = 1; i <= 3; i++) clips.AddClip(new AnimationClip { name = weapon + "_attack0" + i, length = 0.8f }, weapon + "_attack0" + i);
		});
		// The treasure boxes' effect prefabs (TreasureBox.Instantiate sends them setGacha): the box's script, which a player walking up to opens.
		EngineHost.RegisterAssetSetup("eff_treasure_box", box => box.AddComponent<ActionTreasureBox>());
		// The battle HUD prefab (Action2D; ActionMain.start_action instantiates it): its inspector references to its parts, the
		// attack button (Action2D finds its Action2DButtons in Awake; a press is NGUI's OnPress).
		GameObject hud = (GameObject)Resources.Load("Action/Action2D", typeof(GameObject));
		Action2D a2d = hud.GetComponent<Action2D>();
		if (a2d.panel == null)
		{
			System.Func<string, GameObject> part = path => hud.transform.Find("Camera/" + path).gameObject;
			System.Func<string, int, GameObject[]> parts = (path, n) => Enumerable.Range(1, n).Select(i => part(path + i)).ToArray();
			a2d.cam = hud.transform.Find("Camera").GetComponent<Camera>();
			hud.transform.Find("Camera").GetComponent<UICamera>();   // NGUI's event camera: touches on no widget go to Action2D (its fall-through)
			a2d.panel = part("Panel"); a2d.meeting = part("Meeting_Image"); a2d.player = parts("Panel/Players/Player", 4);
			a2d.cont = part("Continue"); a2d.clr = part("Clear"); a2d.critical = part("Critical"); part("Critical/Text");
			a2d.bosswarning = part("BossWarning"); a2d.gateopen = part("GateOpen"); a2d.damaged = part("Damaged"); part("Damaged/Flash");
			a2d.gameover = part("GameOver"); a2d.timeup = part("TimeUp"); a2d.time_disp = part("Panel/Time/Label"); a2d.time_base = part("Panel/Time");
			a2d.map = part("Panel/Map"); a2d.attack = part("Panel/Buttons/Attack"); a2d.attack_icon = part("Panel/Buttons/Attack/Icon").GetComponent<UISprite>();
			a2d.skill1 = part("Panel/Buttons/Skill1"); a2d.skill2 = part("Panel/Buttons/Skill2"); a2d.treasure = part("Panel/Treasure");
			a2d.menu = part("Menu"); a2d.prog = part("Panel/Progress"); a2d.boss = parts("Panel/Boss", 2); a2d.item = part("Panel/Item");
			a2d.retire = part("Menu/Retire"); a2d.items = parts("Panel/Item/Item", 3); a2d.damage_num = parts("Damage/Num", 8);
			a2d.chat_window = part("ChatWindow"); a2d.chat_input = part("ChatWindow/Input"); a2d.moribund = part("Moribund");
			a2d.center = part("Center").transform; a2d.state_info = part("Panel/StateInfo"); a2d.area_num = part("Panel/AreaNum");
			a2d.m_goConnect = part("Connect");
			AddCommonWindowUnder(part("Dialog"));   // (not Camera/SystemPanel: the Menu looks its own up by that path while the HUD still stands)
			a2d.tutorial_button = new[] { "Attack", "Camera", "Items", "Escape" }.Select(b => part("Tutorial/" + b)).ToArray();
			a2d.tutorial = part("Tutorial").GetComponent<Action2DTutorial>(); a2d.combo = part("Panel/ComboTiming").GetComponent<Action2DComboTiming>();
			a2d.meeting_gachaP = Enumerable.Range(1, 4).Select(i => part("Meeting_Image/Bottom/Players/Player" + i + "/GetInfor")).ToArray();
			a2d.attack.GetComponent<Action2DButton>().id = Action2D.Button.Attack;
			a2d.skill1.GetComponent<Action2DButton>().id = Action2D.Button.Skill1;
			a2d.skill2.GetComponent<Action2DButton>().id = Action2D.Button.Skill2;
			// the meeting room's Exit button (Action2D.startMeetingRoom greys it until the exit delay)
			part("Meeting_Image/TopRight/Exit").GetComponent<Action2DButton>().id = Action2D.Button.MeetingExit;
			foreach (GameObject b in new[] { a2d.skill1, a2d.skill2 }) b.GetComponent<Action2DSkillButton>();
			a2d.map.GetComponent<Action2DMap>().gate = part("Panel/Map/Gate");
			// the HUD parts' own inspector references (blank children named after their fields): the continue window's item
			// labels and two countdown digits, each damage number's eight digits (Action2DDamage's max_num), the boss bars, the chat
			// window, the combo popups (one 1 s clip), and the enemies' HP gauge prefab (Action/EnemyGauge)
			Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
			ActionContinue cont = a2d.cont.GetComponent<ActionContinue>();
			cont.item = parts("Continue/Item", 3); cont.count = parts("Continue/Count", 2); cont.count_sp = cont.count.Select(c => c.GetComponent<UISprite>()).ToArray();
			foreach (GameObject d in a2d.damage_num) d.GetComponent<Action2DDamage>().nums = Enumerable.Range(1, 8).Select(i => d.transform.Find("nums" + i).gameObject).ToArray();
			a2d.combo.obj = parts("Panel/ComboTiming/obj", 3);
			a2d.combo.GetComponent<Animation>().clip = new AnimationClip { name = "combo", length = 1f };
			a2d.combo.anim = a2d.combo.GetComponent<Animation>();
			foreach (Component c in new Component[] { cont, a2d.chat_window.GetComponent<Action2DChatWindow>() }.Concat(a2d.damage_num.Select(d => d.GetComponent<Action2DDamage>()))
				.Concat(a2d.boss.Select(b => b.GetComponent<Action2DBoss>())).Concat(new[] { ((GameObject)Resources.Load("Action/EnemyGauge", typeof(GameObject))).GetComponent<Action2DEnemyGauge>() }))
				WireFields(c, c.gameObject, shared, 6);
			a2d.chat_window.SetActive(false);
			// the continue window's buttons: continue, give up (asked again), and give up when CP is short
			foreach (KeyValuePair<GameObject, string> b in new Dictionary<GameObject, string> { { cont.btn_y, "OnClickYes" }, { cont.btn_n, "OnClickNo" }, { cont.btn_gu, "OnClickGiveUp" } })
				b.Key.GetComponent<UIButton>().onClick.Add(new EventDelegate(cont, b.Value));
			// the status banner's label (Panel/StateInfo/Anim/StatusText), which Action2D.showHeal and showBuff size from its atlas sprite:
			// the skill texts' atlas (an atlas prefab), its blank sprites SkillText_00 (a heal) to SkillText_19 (StatusUp's values)
			UIAtlas skillTexts = ((GameObject)Resources.Load("Atlas/SkillText", typeof(GameObject))).GetComponent<UIAtlas>();
			skillTexts.spriteList = Enumerable.Range(0, 20).Select(i => new UISpriteData { name = "SkillText_" + i.ToString("00"), width = 256, height = 64 }).ToList();
			part("Panel/StateInfo/Anim/StatusText").GetComponent<UISprite>().atlas = skillTexts;
			// the parts that the code shows when they are used, hidden until then: the continue window, the clear, game-over and
			// time-up banners, the boss warning, the gate's opening, the critical and damage flashes and the damage numbers
			foreach (GameObject g in new[] { a2d.cont, a2d.clr, a2d.gameover, a2d.timeup, a2d.bosswarning, a2d.gateopen, a2d.critical, a2d.damaged }.Concat(a2d.damage_num))
				g.SetActive(false);
			// the menu button (Action2D.openMenu looks for "MenuBtn") opens the pause menu (hidden until then), whose retire button asks
			// to leave the run, whose reset button puts the player back at the start (ActionMain.resetPos) and whose close button closes
			// it; the item slots use their items (ActionPlayer.buttonItem, on release), an empty one greyed with its name plate
			// (the name's parent) hidden
			Child(a2d.panel, "MenuBtn").GetComponent<Action2DButton>().id = Action2D.Button.Menu;
			a2d.menu.SetActive(false);
			a2d.menu.GetComponent<Action2DMenu>().stage = part("Menu/Stage").GetComponent<UILabel>();
			a2d.retire.GetComponent<Action2DButton>().id = Action2D.Button.Retire;
			part("Menu/ResetPos").GetComponent<Action2DButton>().id = Action2D.Button.ResetPos;
			part("Menu/Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(a2d.menu.GetComponent<Action2DMenu>(), "Close"));
			foreach (GameObject it in a2d.items)
			{
				it.GetComponent<Action2DButton>().id = Action2D.Button.Item1 + Array.IndexOf(a2d.items, it);
				Action2DItem item = it.GetComponent<Action2DItem>();
				item.Icon = it.transform.Find("Icon").gameObject; item.Num = it.transform.Find("Badge/Num").gameObject; item.Empty = it.transform.Find("Empty").gameObject;
				item.Name = it.transform.Find("NameBase/Name").GetComponent<UILabel>(); item.Btn = it.GetComponent<UIButtonScale>(); item.BtnSpr = it.GetComponent<UISprite>();
			}
		}
	}

	public class BattleLoadingScreen : MonoBehaviour
	{
		float shown;
		bool started;
		void Update()
		{
			global::ActionMain main = GetComponent<global::ActionMain>();
			shown = main.isReady() ? shown + Time.deltaTime : 0f;
			// once: a run that has ended (ActionMain.finish) is not started again while its object waits to be destroyed
			if (shown >= 1f && !started) { started = true; main.start_action(); }
		}
	}

	static void Prefab<T>(string path) where T : Component
	{
		GameObject go = (GameObject)Resources.Load(path, typeof(GameObject));
		if (go.GetComponent<T>() == null) go.AddComponent<T>();
	}
}
