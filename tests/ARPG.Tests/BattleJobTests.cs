using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J30 (action battle) through the solo start of DungeonJobTests (its server, player and MenuMatching steps, reused as they are).
	public class BattleJobTests : IDisposable
	{
		readonly DungeonJobTests dungeon = new DungeonJobTests();

		// The battle's prefab cache (ResourceManager, a once-per-process static) would hand the next battle in this process the
		// destroyed prefabs of this one: cleared before and after, as a restart of the game would.
		public BattleJobTests() { ARPG.Action.ResourceManager.Destroy(); }

		public void Dispose() { dungeon.Dispose(); ARPG.Action.ResourceManager.Destroy(); }

		object Call(string method, params object[] args)
		{
			MethodInfo m = typeof(DungeonJobTests).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
			return m.Invoke(dungeon, args.Concat(m.GetParameters().Skip(args.Length).Select(x => x.DefaultValue)).ToArray());
		}

		bool RunUntil(Func<bool> done, int frames) { return (bool)Call("RunUntil", done, frames); }

		static GameObject HudButton(Action2D.Button id) { return UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(b => b.id == id).gameObject; }

		static T Field<T>(object o, string name) { return DungeonJobTests.Field<T>(o, name); }

		// J29/J30: a run of the event's dungeon (Frost Cavern) starts by itself once ready (the loading screen), the stage's slime strikes
		// the player who walks up to it (the player's body on the Player layer, which its attack box touches), a potion of the equipment
		// sheet's item slot heals, the attack button's combo turns the weapon's hit box on, and the slime (hp 100) takes damage by the
		// enemy's damage rule until it dies and vanishes; left alone it stays alive on the stage's ground (an enemy whose ground ray misses
		// six times dies); once its enemies are gone the run clears by its clearing gimmick, and the potion used leaves the stock.
		[Fact]
		public void EventDungeonBattleStartsOnceReadyTheAttackButtonKillsItsEnemiesAndTheRunClears()
		{
			Call("NewPlayer");
			// (nothing on the way throws or sends to no receiver: an enemy's attack box touching another enemy, the HUD's numbers and banners)
			System.Collections.Generic.List<string> thrown = new System.Collections.Generic.List<string>();
			// (and no game parameter that the battle reads is missing from the base data: GameParam logs each one that is)
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception || c.Contains("has no receiver") || c.Contains("index is invalid value")) thrown.Add(c + st); });
			// a potion set in the first item slot of the equipment sheet, saved as the equipment screen saves it
			UserStatus us = Singleton<UserStatus>.GetInstance();
			us.actorEquiped.sheet[us.actorEquiped.now].it = new System.Collections.Generic.List<int> { 200002, 0, 0 };
			RequestManager.GetInstance().RequestOrderEquip(us.actorEquiped.now, us.actorEquiped.sheet, us.GetEquipActorParam().actorScore, true);
			Assert.True(RunUntil(() => !RequestManager.GetInstance().GetIsRequesting(), 300), "not saved");
			Call("StartSolo", 98, 9801);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			ActionPlayer p = main.getActionPlayer();
			ActionEnemy enemy = null;
			Assert.True(RunUntil(() => (enemy = main.getEnemies().FirstOrDefault()) != null && Field<bool>(p, "mGimmicReady"), 3000), "no enemy");
			EngineHost.RunFrames(240);
			// a drag on the screen's left half is the on-screen stick (VirtualKey2): the player turns to walk to the camera's right
			Vector3 right = Quaternion.Euler(0f, ActionCamera.getInstance().transform.rotation.eulerAngles.y, 0f) * Vector3.right;
			// (once a slime's hit is over, which stops the stick: the player is spared the next for a second)
			RunUntil(() => !Field<bool>(p, "damaged") && Field<float>(p, "no_damage") > 0.7f, 240);
			Vector3 from = p.transform.position;
			Program.Run("drag 200 300 300 300 20");
			Assert.True(Vector3.Dot(p.transform.forward, right) > 0.9f, "the player faces " + p.transform.forward + ", not " + right);
			Assert.True(Vector3.Dot(p.transform.position - from, right) > 0.5f, "the player stayed at " + from);
			// one on the right half falls through NGUI to Action2D, which turns the camera round the player
			Vector3 cam = ActionCamera.getInstance().transform.position;
			Program.Run("drag 900 300 1100 300 10");
			Assert.True((ActionCamera.getInstance().transform.position - cam).magnitude > 1f, "the camera stayed at " + cam);
			// walked up to the slime and the goblin (the stick toward them), which see the player and strike: the player's HP goes down
			WalkTo(p, enemy.transform);
			Assert.True(RunUntil(() => Field<int>(p, "hp") < 100, 900), "not hit at " + p.transform.position + " by the slime at " + enemy.transform.position);
			// the item slot holds the sheet's potion (3 of the 5 taken along): its button heals (power 30) and counts one down; the run's end
			// takes the used one from the stock
			GameObject item = UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(b => b.id == Action2D.Button.Item1).gameObject;
			Assert.Equal("3", item.transform.Find("Badge/Num").GetComponent<UILabel>().text);
			int hp = Field<int>(p, "hp");
			for (int i = 0; i < 10 && Field<int>(p, "hp") <= hp; i++)
			{
				// (pressed again while a hit's reaction refuses it)
				item.SendMessage("OnPress", true);
				EngineHost.RunFrame();
				item.SendMessage("OnPress", false);
				RunUntil(() => Field<int>(p, "hp") > hp, 15);
			}
			Assert.True(RunUntil(() => Field<int>(p, "hp") > hp && item.transform.Find("Badge/Num").GetComponent<UILabel>().text == "2", 90), "not healed from " + hp);
			Assert.Equal(100, Field<int>(enemy, "m_HP"));
			Assert.Contains(enemy, main.getEnemies());
			Assert.True(Physics.Raycast(enemy.transform.position + Vector3.up, Vector3.down, 2f, 1024), "the enemy is off the ground");
			// a tap on the slime locks on to the enemy there (a tap on the locked one lets it go); the HUD's skill buttons cast the sheet's
			// skills at the locked enemy, a flying effect whose hit deals the magic damage rule: Slash power 4 and Fireball power 6, each
			// times the sheet's magic attack (5), less the enemy's magic defence
			Vector3 at = Field<Camera>(p, "cam").WorldToScreenPoint(enemy.transform.position + Vector3.up * 0.5f);
			if (ActionCamera.getInstance().lockonEnemy == null) Program.Run(string.Format("drag {0} {1} {0} {1} 0", (int)at.x, (int)at.y));
			Assert.NotNull(ActionCamera.getInstance().lockonEnemy);
			foreach ((Action2D.Button skill, int power) in new[] { (Action2D.Button.Skill1, 4), (Action2D.Button.Skill2, 6) })
			{
				System.Collections.Generic.Dictionary<ActionEnemy, int> before = main.getEnemies().ToDictionary(e => e, e => Field<int>(e, "m_HP"));
				Func<ActionEnemy[]> hit = () => before.Keys.Where(e => Field<int>(e, "m_HP") < before[e]).ToArray();
				GameObject b = UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(x => x.id == skill).gameObject;
				// (pressed again while a hit's reaction refuses it)
				for (int i = 0; i < 10 && hit().Length == 0; i++)
				{
					b.SendMessage("OnPress", true);
					EngineHost.RunFrame();
					b.SendMessage("OnPress", false);
					RunUntil(() => hit().Length > 0, 30);
				}
				Assert.True(hit().Length > 0, skill + " hit no enemy from " + p.transform.position);
				foreach (ActionEnemy e in hit()) Assert.Equal(power * 5 - Field<ARPG.Action.EnemyParam>(e, "m_edata").mdef, before[e] - Field<int>(e, "m_HP"));
			}
			Kill(enemy);
			Assert.True(Field<int>(enemy, "m_HP") == 0, "the slime has " + Field<int>(enemy, "m_HP") + " HP at " + enemy.transform.position + ", the player at " + p.transform.position + " facing " + p.transform.forward);
			Assert.True(RunUntil(() => !main.getEnemies().Contains(enemy) && enemy == null, 300), "the dead enemy stayed");
			Assert.True(RunUntil(() => { ActionEnemy e = main.getEnemies().FirstOrDefault(); if (e != null) Kill(e); return main.isCleared(); }, 1500), "not cleared");
			GameServer.Account account = Account();
			Assert.True(RunUntil(() => { lock (Field<GameServer.GameServerHost>(dungeon, "host").Endpoints) return account.Items[200002] == 4; }, 900), "potions left: " + account.Items[200002]);
			Assert.Empty(thrown);
		}

		// the stick (a drag on the screen's left half) held toward the target for 2 s
		static void WalkTo(ActionPlayer p, Transform target)
		{
			Vector3 to = Quaternion.Inverse(Quaternion.Euler(0f, ActionCamera.getInstance().transform.rotation.eulerAngles.y, 0f)) * (target.position - p.transform.position);
			Program.Run(string.Format("drag 200 300 {0} {1} 60", 200 + (int)(to.normalized.x * 100), 300 + (int)(to.normalized.z * 100)));
		}

		// presses the HUD's attack button until the enemy's hp is gone
		void Kill(ActionEnemy enemy)
		{
			GameObject button = UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(b => b.id == Action2D.Button.Attack).gameObject;
			for (int i = 0; i < 40 && Field<int>(enemy, "m_HP") > 0; i++)
			{
				// (walked up to it again when five swings have missed: it moves, and a hit pushes the player back)
				if (i % 5 == 4) WalkTo(ActionMain.getInstance().getActionPlayer(), enemy.transform);
				button.SendMessage("OnPress", true);
				EngineHost.RunFrame();
				button.SendMessage("OnPress", false);
				RunUntil(() => Field<int>(enemy, "m_HP") <= 0, 30);
			}
		}

		GameServer.Account Account()
		{
			GameServer.GameServerHost host = Field<GameServer.GameServerHost>(dungeon, "host");
			lock (host.Endpoints) return Field<System.Collections.Generic.Dictionary<string, GameServer.Account>>(host.Endpoints, "accounts").Values.Single();
		}

		static void Click(Transform t) { t.gameObject.SendMessage("OnClick"); }

		// The Result scene with Boot finished, as a start from the Boot scene leaves it (the result screen waits for it): its status
		// panel's Next tapped until the status screen ends. Returns ResultController's step, read at each call.
		Func<string> ThroughResultStatus(string statusPanel)
		{
			FieldInfo mode = typeof(Boot).GetField("mMode", BindingFlags.NonPublic | BindingFlags.Static);
			mode.SetValue(null, Enum.Parse(mode.FieldType, "END"));
			FieldInfo step = typeof(ResultController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance);
			Func<string> now = () => { ResultController rc = UnityEngine.Object.FindObjectOfType<ResultController>(); return rc == null ? "" : step.GetValue(rc).ToString(); };
			Assert.True(RunUntil(() => now() == "RESULT_STATUS", 1200), "step " + now());
			Transform next = GameObject.Find("ResultPanel").transform.Find(statusPanel + "/ResultFrame/NextButton");
			for (int i = 0; i < 10 && now() == "RESULT_STATUS"; i++) { EngineHost.RunFrames(60); Click(next); }
			return now;
		}

		// back in the Menu, idle and its background loaded (a bundle load cut off by the test's end stays pending for the next test in
		// this process)
		static bool AtMenu()
		{
			MenuController m = UnityEngine.Object.FindObjectOfType<MenuController>();
			return m != null && m.m_menuBg.GetIsReceivedAssets() && !RequestManager.GetInstance().GetIsRequesting();
		}

		// J30 → J31 by play: dungeon 10101's stage ends (its "cleared" gimmick, a boss's death effect) once its slime is killed, the run
		// warps past its last stage and clears (QuestEnd result 1: the dungeon's money, exp and drop granted), and the Result scene opens;
		// the status screen's Next, then the reward screen shows the drop and opens the locked box with CP (OpenLockedTresureBox), its Open
		// button ends it, and the flow leaves Result for the meeting room (J32), whose Exit button returns to the Menu.
		[Fact]
		public void SoloRunClearedByKillingTheEnemyShowsTheResultAndRewardsThenTheMeetingRoom()
		{
			Call("NewPlayer");
			// (nothing on the way throws: the unused status panel, the HUD, the loading screen after the run)
			System.Collections.Generic.List<string> thrown = new System.Collections.Generic.List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c + st); });
			Call("StartSolo", 1, 101);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			GameServer.Account account = Account();
			int money = account.Money, ore = account.Items[100003];
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			ActionEnemy enemy = null;
			Assert.True(RunUntil(() => (enemy = main.getEnemies().FirstOrDefault()) != null && Field<bool>(main.getActionPlayer(), "mGimmicReady"), 3000), "no enemy");
			// the lone slime strikes the player who walks up to it and stands in front of it (its attack box is in front of it; the player,
			// stopped by its body, does not walk into it)
			ActionPlayer p = main.getActionPlayer();
			WalkTo(p, enemy.transform);
			Assert.True(RunUntil(() => Field<int>(p, "hp") < 100, 900), "not hit at " + p.transform.position + " by the slime at " + enemy.transform.position);
			Assert.True((p.transform.position - enemy.transform.position).magnitude > 1f, "the player walked into the slime");
			// the HUD's banners and windows wait hidden until the code shows them: the clear banner at the clear
			Action2D hud = Action2D.get();
			Assert.Equal(new[] { false, false, false }, new[] { hud.clr, hud.cont, hud.gameover }.Select(g => g.activeSelf));
			Kill(enemy);
			Assert.True(RunUntil(() => main.isCleared(), 600), "not cleared");
			Assert.True(RunUntil(() => hud.clr.activeSelf, 60), "no clear banner");
			Assert.True(RunUntil(() => Application.loadedLevelName == "Result", 900), "still in " + Application.loadedLevelName);
			Assert.Equal(money + 100, account.Money);
			Assert.Equal(1, account.DungeonClears[10101]);
			Assert.Equal(ore + 1, account.Items[100003]);
			Func<string> now = ThroughResultStatus("ResultStatusMain");
			Transform panel = GameObject.Find("ResultPanel").transform;
			// the player's level (1) and the exp still wanted for level 2 (100 in the stand-in's rank table)
			Transform level = panel.Find("ResultStatusMain/m_gainedExpTran/PlayerLevel");
			Assert.Equal("1", level.Find("LvNum/Val/Lbl").GetComponent<UILabel>().text);
			Assert.Equal((100 - account.Exp).ToString(), level.Find("RemainingWrapper/Val").GetComponent<UILabel>().text);
			Assert.True(RunUntil(() => now() == "RESULT_REWARD", 300), "step " + now());
			ResultRewardMain reward = panel.Find("ResultRewardMain").GetComponent<ResultRewardMain>();
			Assert.False(reward.m_FloraBonusRate.activeSelf);   // a run without a bonus
			// the drop's box is revealed in the list, then the locked box (10101's "locked": a Hi-Potion) asks to be opened: with CP (3)
			Assert.True(RunUntil(() => reward.GetLockedGo.activeSelf, 600), "no locked box");
			Transform dropIcon = reward.ItemList.transform.Find("RewardItemFrame0/ItemIcon");
			Assert.True(RunUntil(() => dropIcon.gameObject.activeInHierarchy && dropIcon.GetComponent<UITexture>().enabled, 300), "no drop picture");
			int cp = account.Cp;
			Click(reward.GetLockedGo.transform.Find("UseKeyButton"));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(RunUntil(() => w.GetActive(), 60), "no CP question");
			Assert.True(w.is2BtnMode, "no No button");
			w.OnClickBtn1();
			Assert.True(RunUntil(() => account.Items.ContainsKey(200003) && !RequestManager.GetInstance().GetIsRequesting(), 300), "not opened");
			Assert.Equal(cp - 3, account.Cp);
			// its OK, then the new item's pop-up, closed as they come; the Open button ends the rewards
			Transform[] close = { reward.GetLockedGo.transform.Find("OkButton"), reward.GetItemGo.transform.Find("Button") };
			Assert.True(RunUntil(() => { foreach (Transform b in close) if (b.gameObject.activeInHierarchy) Click(b); return reward.OpenButton.activeInHierarchy; }, 900), "no open button");
			Assert.Equal(new[] { 100003, 200003, 201001 }, Singleton<UserStatus>.GetInstance().dungeonResult.rewardBoxes.Select(b => b.stdId));
			Click(reward.OpenButton.transform);
			// J32: the meeting room (ActionMain kept, its HUD in meeting mode), whose Exit button ends the run for the Menu
			Assert.True(RunUntil(() => main.Meeting && Action2D.get().meeting.activeInHierarchy, 1200), "step " + now() + " in " + Application.loadedLevelName);
			GameObject exit = Action2D.get().meeting.transform.Find("TopRight/Exit").gameObject;
			exit.SendMessage("OnPress", true);
			Assert.True(RunUntil(AtMenu, 600), "still in " + Application.loadedLevelName);
			Assert.Null(ActionMain.getInstance());
			Assert.Empty(thrown);
		}

		// J30 over two stages (Meadow Depths): the first stage's slimes killed open a warp zone, not the run's end; the player who walks to
		// its treasure box opens it, and into the zone goes on to the second stage, whose goblin lives until killed; then the run clears and
		// QuestEnd grants the box's item with the drop.
		[Fact]
		public void TwoStageRunWarpsOnOpensItsTreasureBoxAndClearsAtTheLastBoss()
		{
			Call("NewPlayer");
			Call("StartSolo", 1, 101, 10102);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			GameServer.Account account = Account();
			int potions; account.Items.TryGetValue(200002, out potions);
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			ActionPlayer p = main.getActionPlayer();
			Assert.True(RunUntil(() => main.getEnemies().Count == 2 && Field<bool>(p, "mGimmicReady"), 3000), "no enemies");
			ActionTreasureBox box = UnityEngine.Object.FindObjectOfType<ActionTreasureBox>();
			Assert.True(RunUntil(() => { WalkTo(p, box.transform); return Field<Transform>(box, "player") != null; }, 600), "the box at " + box.transform.position + " not opened");
			GameObject zone = null;
			Assert.True(RunUntil(() => { ActionEnemy e = main.getEnemies().FirstOrDefault(); if (e != null) Kill(e); return (zone = GameObject.FindGameObjectWithTag("WarpZone")) != null; }, 1500), "no warp zone");
			Assert.False(main.isCleared());
			Assert.True(RunUntil(() => { WalkTo(p, zone.transform); return Field<int>(main, "now_stage") == 1; }, 600), "not warped");
			ActionEnemy goblin = null;
			Assert.True(RunUntil(() => (goblin = main.getEnemies().FirstOrDefault()) != null && goblin.isAlive(), 1500), "no living goblin");
			EngineHost.RunFrames(60);
			Assert.True(goblin.isAlive() && !main.isCleared(), "the goblin died unhit");
			Assert.True(RunUntil(() => { ActionEnemy e = main.getEnemies().FirstOrDefault(); if (e != null) Kill(e); return main.isCleared(); }, 1500), "not cleared");
			Assert.True(RunUntil(() => Application.loadedLevelName == "Result", 900), "still in " + Application.loadedLevelName);
			Assert.Equal(1, account.DungeonClears[10102]);
			Assert.Equal(potions + 1, account.Items[200002]);
		}

		// J31/J32 after a co-op run: an open run of the multi world's dungeon (the Photon stand-in's room holds this player; the CPU
		// helpers of the helper list take the other places, each with its rank's HP in its HUD slot) cleared by play shows the result on
		// the multiplayer status panel, then the meeting room, where the code seats the players and leaves the ghosts out.
		[Fact]
		public void OpenRunWithACpuGhostClearedShowsTheMultiplayerResultThenTheMeetingRoom()
		{
			Call("NewPlayer");
			GameServer.GameServerHost host = Field<GameServer.GameServerHost>(dungeon, "host");
			RequestManager rm = RequestManager.GetInstance();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			rm.RequestPlayerDungeons(99, 9901, 0);
			rm.RequestPlayerGhosts(0, 0, 0, true);
			Assert.True(RunUntil(() => !rm.GetIsRequesting(), 600), "no dungeons");
			// MapController._SetSeqAction for an open run: the ghosts as CPU players
			ActionSettings.setDungeon(us.playerDungeons[9901].Values.First());
			ActionSettings.matchingType = Matching.ConnectType.OPEN;
			ActionSettings.clearInviteDatas();
			ActionSettings.setCpuDatas(us.playerGhosts);
			ActionSettings.setUserList(us.playerGhosts.Select(g => g.id).ToList());
			MenuMatching.Create("Map");
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			Assert.Equal(new[] { "Ann", "Rowan", "Ayla", "Bren" }, main.getPlayers().Select(p => p.PlayerName).ToArray());
			UILabel hp = GameObject.Find("Players/Player2/HP/Label").GetComponent<UILabel>();
			Assert.True(RunUntil(() => hp.text == "120/120", 300), "HUD HP " + hp.text);
			Assert.True(RunUntil(() => main.getEnemies().Count > 0 && Field<bool>(main.getActionPlayer(), "mGimmicReady"), 3000), "no enemy");
			Assert.True(RunUntil(() => { ActionEnemy e = main.getEnemies().FirstOrDefault(); if (e != null) Kill(e); return main.isCleared(); }, 1500), "not cleared");
			Assert.True(RunUntil(() => Application.loadedLevelName == "Result", 900), "still in " + Application.loadedLevelName);
			lock (host.Endpoints) Assert.Equal(1, Field<System.Collections.Generic.Dictionary<string, GameServer.Account>>(host.Endpoints, "accounts").Values.Single(x => x.Name == "Ann").DungeonClears[990101]);
			Func<string> now = ThroughResultStatus("ResultStatusMainMulti");
			Transform panel = GameObject.Find("ResultPanel").transform;
			ResultRewardMain reward = panel.Find("ResultRewardMain").GetComponent<ResultRewardMain>();
			Assert.True(RunUntil(() => { if (reward.GetItemGo.activeInHierarchy) Click(reward.GetItemGo.transform.Find("Button")); return reward.OpenButton.activeInHierarchy; }, 900), "step " + now());
			Click(reward.OpenButton.transform);
			Assert.True(RunUntil(() => main.Meeting && Action2D.get().meeting.activeInHierarchy, 1200), "step " + now() + " in " + Application.loadedLevelName);
			Assert.Equal(new[] { "Ann" }, main.getMeetingPlayers().Select(p => p.PlayerName).ToArray());
			// her slot among the meeting room's players (the first, as her HUD plate) shows her name; the ghosts' stay hidden
			Transform seats = Action2D.get().meeting.transform.Find("Bottom/Players");
			Assert.Equal(new[] { true, false, false, false }, Enumerable.Range(1, 4).Select(i => seats.Find("Player" + i).gameObject.activeSelf));
			Assert.Equal("Ann", seats.Find("Player1/base/name/Label").GetComponent<UILabel>().text);
		}

		// J31 after a solo run of a story world with another player as the helper (stat NO: no friendship, no offer): once the rewards
		// are opened, the result offers a friend request to that helper, whose Yes sends it (FriendOffer: the helper has the offer).
		[Fact]
		public void SoloRunWithAPlayerHelperOffersAFriendRequestAfterTheRewards()
		{
			Call("NewPlayer");
			GameServer.GameServerHost host = Field<GameServer.GameServerHost>(dungeon, "host");
			string cora = GameProcess.OtherPlayer(host, "helper", "Cora");
			RequestManager rm = RequestManager.GetInstance();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			rm.RequestPlayerDungeons(1, 101, 0);
			rm.RequestPlayerGhosts(1, 101, 10101, true);
			Assert.True(RunUntil(() => !rm.GetIsRequesting(), 600), "no dungeons");
			// MapController._SetSeqAction for a solo run with the helper picked
			List<PlayerData.Friend> helper = us.playerGhosts.Where(g => g.name == "Cora").Take(1).ToList();
			Assert.Equal(PlayerData.FRIEND_STAT.NO, helper[0].stat);
			ActionSettings.setDungeon(us.playerDungeons[101].Values.First());
			ActionSettings.matchingType = Matching.ConnectType.SINGLE;
			ActionSettings.clearInviteDatas();
			ActionSettings.setCpuDatas(helper);
			ActionSettings.setUserList(helper.Select(g => g.id).ToList());
			MenuMatching.Create("Map");
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			Assert.True(RunUntil(() => main.getEnemies().Count > 0 && Field<bool>(main.getActionPlayer(), "mGimmicReady"), 3000), "no enemy");
			Assert.True(RunUntil(() => { ActionEnemy e = main.getEnemies().FirstOrDefault(); if (e != null) Kill(e); return main.isCleared(); }, 1500), "not cleared");
			Assert.True(RunUntil(() => Application.loadedLevelName == "Result", 900), "still in " + Application.loadedLevelName);
			Func<string> now = ThroughResultStatus("ResultStatusMain");
			Transform panel = GameObject.Find("ResultPanel").transform;
			ResultRewardMain reward = panel.Find("ResultRewardMain").GetComponent<ResultRewardMain>();
			Transform[] close = { reward.GetLockedGo.transform.Find("OpenWzForceButton"), reward.GetLockedGo.transform.Find("OkButton"), reward.GetItemGo.transform.Find("Button") };
			Assert.True(RunUntil(() => { foreach (Transform b in close) if (b.gameObject.activeInHierarchy) Click(b); return reward.OpenButton.activeInHierarchy; }, 900), "step " + now());
			Click(reward.OpenButton.transform);
			Transform offer = panel.Find("ResultRequestFriendship/RewardFrame");
			Assert.True(RunUntil(() => offer.gameObject.activeInHierarchy, 600), "no friend request offered, step " + now());
			Assert.Equal("Cora", offer.Find("ContentWrapper/Soul/Name").GetComponent<UILabel>().text);
			Click(offer.Find("YesBtn"));
			Dictionary<string, GameServer.Account> accounts = Field<Dictionary<string, GameServer.Account>>(host.Endpoints, "accounts");
			Assert.True(RunUntil(() => { lock (host.Endpoints) return accounts.Values.Single(x => x.Name == "Ann").OffersSent.Contains(accounts[cora].UserId); }, 600), "no offer sent");
		}

		// A new player, past the tutorial on the server (its step written over HTTP as the client writes it).
		void NewPlayerPastTutorial()
		{
			Call("NewPlayer");
			GameServer.GameServerHost host = Field<GameServer.GameServerHost>(dungeon, "host");
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
				Assert.Contains("\"res_code\":0", http.GetStringAsync(host.BaseUrl + "socialsv/TutorialStep.do?step=30").Result);
		}

		// Answers the run's question (give up, retire) yes: the run ends closed with nothing granted, and the game returns to the Menu.
		void ConfirmAndLeaveUnrewarded(GameServer.Account account, int money)
		{
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(RunUntil(() => w.GetActive(), 60), "no question");
			w.OnClickBtn1();
			Assert.True(RunUntil(AtMenu, 900), "still in " + Application.loadedLevelName);
			Assert.Equal(0, account.CurrentDungeon);
			Assert.Equal(money, account.Money);
			Assert.Empty(account.DungeonPoints);
		}

		// J30's time limit: a solo run (dungeon 20101) whose room time (60 s) runs out ends failed;
		// ActionMain.endDungeon sends QuestEnd with result 4 (time over) and no clear, so the server grants nothing and closes the run,
		// and the game returns to the Menu.
		[Fact]
		public void SoloRunOutOfTimeEndsFailedWithoutRewardAndReturnsToTheMenu()
		{
			NewPlayerPastTutorial();   // (players below step 15 never time out)
			RequestManager.GetInstance().RequestPlayerBasic(true);
			Call("StartSolo", 2, 201);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			GameServer.Account account = Account();
			int money = account.Money;
			Assert.Equal(20101, account.CurrentDungeon);
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			Assert.True(RunUntil(() => ActionMain.getInstance().isTimeup(), 2100), "no time-up");
			// its goblins, left alone on the ForestStage ground, are still there; their one attack, a bullet, took the idle player's HP
			// down (its ray finds the player's body on the Player layer)
			Assert.NotEmpty(ActionMain.getInstance().getEnemies());
			Assert.True(Field<int>(ActionMain.getInstance().getActionPlayer(), "hp") < 100, "not shot");
			Assert.True(RunUntil(AtMenu, 600), "still in " + Application.loadedLevelName);
			Assert.Equal(0, account.CurrentDungeon);
			Assert.Equal(money, account.Money);
		}

		// J30's defeat: a run of Meadow Ruins with a helper (the map's solo start takes one), whose goblin chief outlasts the helper and
		// strikes down the idle player; the continue window asks (no elixir: CP). Its Yes continues the run for CP: the window closes,
		// the player stands again and the run outlasts the window's countdown (11 s); the menu's retire then ends the run (QuestEnd:
		// nothing granted, the run closed) for the Menu, and the continue's CP stays spent.
		[Fact]
		public void IdleRunWithAHelperIsDefeatedAndContinuesForCp()
		{
			ActionContinue cont = DefeatedWithAHelper(out GameServer.Account account, out int money);
			int cp = account.Cp;
			UICamera.Click(cont.btn_y);
			Assert.False(cont.gameObject.activeSelf);
			Assert.Equal(Field<int>(ActionMain.getInstance().getActionPlayer(), "hp_max"), Field<int>(ActionMain.getInstance().getActionPlayer(), "hp"));
			EngineHost.RunFrames(345);
			Assert.False(Action2D.get().gameover.activeSelf, "the run ended");
			UICamera.Click(HudButton(Action2D.Button.Menu));
			UICamera.Click(HudButton(Action2D.Button.Retire));
			ConfirmAndLeaveUnrewarded(account, money);
			Assert.Equal(cp - Singleton<UserStatus>.GetInstance().playerHomePub.elixirCp, account.Cp);
		}

		// The same defeat given up: the continue window's No, confirmed, ends the run failed (QuestEnd result 3) for the Menu, and no
		// CP is spent.
		[Fact]
		public void IdleRunWithAHelperIsDefeatedAndEndsFailedFromTheContinueWindow()
		{
			ActionContinue cont = DefeatedWithAHelper(out GameServer.Account account, out int money);
			int cp = account.Cp;
			UICamera.Click(cont.btn_n);
			ConfirmAndLeaveUnrewarded(account, money);
			Assert.Equal(cp, account.Cp);
		}

		ActionContinue DefeatedWithAHelper(out GameServer.Account account, out int money)
		{
			NewPlayerPastTutorial();
			RequestManager rm = RequestManager.GetInstance();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			rm.RequestPlayerBasic(true);
			rm.RequestPlayerDungeons(1, 101, 0);
			rm.RequestPlayerGhosts(1, 101, 10104, true);
			Assert.True(RunUntil(() => !rm.GetIsRequesting(), 600), "no dungeons");
			// MapController._SetSeqAction for a solo run with the helper picked
			ActionSettings.setDungeon(us.playerDungeons[101][10104]);
			ActionSettings.matchingType = Matching.ConnectType.SINGLE;
			ActionSettings.clearInviteDatas();
			ActionSettings.setCpuDatas(us.playerGhosts.Take(1).ToList());
			ActionSettings.setUserList(us.playerGhosts.Take(1).Select(g => g.id).ToList());
			MenuMatching.Create("Map");
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			account = Account();
			money = account.Money;
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			UnityEngine.Random.seed = 1;   // (the chief's picks between the helper and the player: the same fight each run)
			Assert.Equal(2, ActionMain.getInstance().getPlayers().Count);
			ActionContinue cont = Action2D.get().cont.GetComponent<ActionContinue>();
			Assert.True(RunUntil(() => cont.gameObject.activeSelf, 1800), "not defeated: HP " + Field<int>(ActionMain.getInstance().getActionPlayer(), "hp"));
			Assert.False(ActionMain.getInstance().isTimeup());
			return cont;
		}

		// J30 past the tutorial: the HUD's menu button pauses the run in its menu, whose retire button asks to leave (DungeonExit);
		// no leaves the menu open and the run paused, and its close button lets the run go on; its reset button puts the player who
		// walked off back at the start and lets the run go on; yes ends the run retired (QuestEnd result 2: nothing granted, the run
		// closed) and returns to the Menu.
		[Fact]
		public void MenuRetireLeavesTheRunWithoutReward()
		{
			NewPlayerPastTutorial();
			RequestManager.GetInstance().RequestPlayerBasic(true);
			Call("StartSolo", 2, 201);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			GameServer.Account account = Account();
			int money = account.Money;
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			EngineHost.RunFrames(60);
			UICamera.Click(HudButton(Action2D.Button.Menu));
			Assert.True(Action2D.get().isShowMenu() && main.isPaused(), "no menu");
			UICamera.Click(HudButton(Action2D.Button.Retire));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(RunUntil(() => w.GetActive(), 60), "no question");
			w.OnClickBtn2();
			EngineHost.RunFrames(30);
			Assert.True(Action2D.get().isShowMenu() && main.isPaused(), "the menu closed");
			UICamera.Click(Action2D.get().menu.transform.Find("Close").gameObject);
			float timer = Field<float>(main, "game_timer");
			EngineHost.RunFrames(60);
			Assert.False(Action2D.get().isShowMenu() || main.isPaused(), "the menu stayed");
			Assert.True(Field<float>(main, "game_timer") < timer, "the run stayed paused");
			ActionPlayer p = main.getActionPlayer();
			Program.Run("drag 200 300 300 300 20");
			Assert.NotEqual(Field<Vector3>(p, "mStartPos"), p.transform.position);
			UICamera.Click(HudButton(Action2D.Button.Menu));
			UICamera.Click(HudButton(Action2D.Button.ResetPos));
			Assert.Equal(Field<Vector3>(p, "mStartPos"), p.transform.position);
			Assert.False(Action2D.get().isShowMenu() || main.isPaused(), "the menu stayed");
			UICamera.Click(HudButton(Action2D.Button.Menu));
			UICamera.Click(HudButton(Action2D.Button.Retire));
			ConfirmAndLeaveUnrewarded(account, money);
		}
	}

	// J31 from the Menu (MenuStart: a player past the tutorial, Boot finished): the run's end as ActionMain.clear sends it (QuestEnd,
	// result 1), then the Result scene as ActionMain.endDungeon opens it (the same reached by play: BattleJobTests' cleared run).
	public class ResultJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart menu;

		public ResultJobTests(MenuStart menu) { this.menu = menu; }

		// The status screen shows the experience and money that QuestEnd granted (server state), and its Next button moves on to the rewards.
		[Fact]
		public void ClearedRunShowsGainedExpAndMoneyThenTheRewards()
		{
			Assert.True(menu.home, "no home");
			RequestManager rm = RequestManager.GetInstance();
			rm.RequestPlayerDungeons(1, 101, 0);
			Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting()));
			Quest.Dungeon d = Singleton<UserStatus>.GetInstance().playerDungeons[101].Values.First(x => x.stdId == 10101);
			ActionSettings.setDungeon(d);
			// cleared runs until the next one reaches level 2 (100 exp), whose start takes its stamina
			GameServer.Account acc = menu.Account();
			System.Action end = () => rm.RequestOrderEndDungeon(false, d.stdId, 1, new System.Collections.Generic.List<int>(), new System.Collections.Generic.List<long>(), 10, 1, 0, 0, null);
			// (each cleared run with a kill adds 50 completion points: the first run wins 10101's first prize, the second its card)
			// (each prize new, as the player had none of it)
			List<string> won = new List<string>();
			Func<IEnumerable<string>> prizes = () => Singleton<UserStatus>.GetInstance().dungeonResult.rewardBoxes.Where(b => b.kind != 0).Select(b => b.kind + (b.isNew ? " new" : ""));
			while (acc.Exp + 20 < 100) { end(); Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting())); won.AddRange(prizes()); }
			Assert.Equal(new[] { "COMP1 new", "COMP2 new" }, won);
			Assert.Contains(acc.Cards.Values, c => (int)c["std_id"] == 390001);
			menu.Call("QuestStart", "ticket_id", d.stdId.ToString());
			Assert.True(acc.Level == 1 && acc.Stp < 30, "level " + acc.Level + ", stamina " + acc.Stp);
			int money = menu.Account().Money, exp = menu.Account().Exp;
			new ActionSettings.Result();
			end();
			Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting() && Singleton<UserStatus>.GetInstance().dungeonResult != null));
			// level 2's stamina (31) is full again, as the result's level-up says
			Assert.Equal(2, acc.Level);
			Assert.Equal(31, acc.Stp);
			// the stand-in's dungeon 10101: clear_money 100, clear_exp 20
			Assert.Equal(money + 100, menu.Account().Money);
			Assert.Equal(exp + 20, menu.Account().Exp);
			Application.LoadLevel("Result");
			FieldInfo step = typeof(ResultController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance);
			Func<string> now = () => { ResultController rc = UnityEngine.Object.FindObjectOfType<ResultController>(); return rc == null ? "" : step.GetValue(rc).ToString(); };
			Assert.True(PlayerStart.RunUntil(() => now() == "RESULT_STATUS"), "step " + now());
			Transform status = GameObject.Find("ResultPanel").transform.Find("ResultStatusMain");
			UILabel gained = status.Find("m_gainedExpTran/ExpBase/Exp").GetComponent<UILabel>();
			Assert.True(PlayerStart.RunUntil(() => gained.text != ""));
			Assert.Equal("20", gained.text);
			Assert.Equal("+100", status.Find("m_gainedFloraTran/FloraBase/ItemNum").GetComponent<UILabel>().text);
			Assert.Equal("50", status.Find("m_timeBonusTran/PtsBase/Pts").GetComponent<UILabel>().text);
			// the money at hand counts up from the money before the run to the money after it, once the level-up's pop-up (which tells of
			// the stamina filled) is tapped away
			UILabel atHand = status.Find("m_gainedFloraTran/Flora/Num").GetComponent<UILabel>();
			Assert.Equal(money.ToString(), atHand.text);
			GameObject lvUp = status.GetComponent<ResultStatusMain>().m_lvUpAnimTran.gameObject;
			string told = "";
			Assert.True(PlayerStart.RunUntil(() => { if (lvUp.activeInHierarchy && Time.frameCount % 30 == 0) { told = lvUp.GetComponentInChildren<UILabel>().text; UICamera.Click(lvUp); } return atHand.text == (money + 100).ToString(); }), "money at hand " + atHand.text);
			Assert.EndsWith("Your stamina is full again!", told);
			for (int i = 0; i < 10 && now() == "RESULT_STATUS"; i++)
			{
				EngineHost.RunFrames(60);
				status.Find("ResultFrame/NextButton").gameObject.SendMessage("OnClick");
			}
			Assert.True(PlayerStart.RunUntil(() => now() == "RESULT_REWARD"), "step " + now());
			// J27: a cleared run of Meadow Cave (3 kills: 100 points) wins its first prize, the Fire Stone the player holds now, not new
			rm.RequestOrderEndDungeon(false, 10103, 1, new List<int>(), new List<long>(), 10, 3, 0, 0, null);
			Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting()));
			Assert.Equal(new[] { "COMP1", "COMP2 new" }, prizes());
			// the dungeon list counts the runs started (the one above: the client adds the run it starts, so a first try's story plays
			// once); a dungeon never started is new, though cleared
			rm.RequestPlayerDungeons(1, 101, 0);
			Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting()));
			Quest.Dungeon[] meadow = new[] { 10101, 10103 }.Select(id => Singleton<UserStatus>.GetInstance().playerDungeons[101].Values.First(x => x.stdId == id)).ToArray();
			Assert.Equal(new[] { 1, 0 }, meadow.Select(x => x.nbTry));
			Assert.True(meadow[1].isNew);
			// the areas: Meadow next (not yet cleared), tried; Forest new. Its two other dungeons cleared to 100 points, Meadow is cleared and
			// complete and Forest next
			Func<string> areas = () => { rm.RequestPlayerAreas(1); Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting()));
				return string.Join(", ", Singleton<UserStatus>.GetInstance().playerAreas[1].Values.Select(a => a.title + (a.isClear ? " clear" : "") + (a.isNext ? " next" : "") + (a.isNew ? " new" : "") + (a.isComp ? " comp" : ""))); };
			Assert.Equal("Meadow next, Forest new", areas());
			foreach (string id in new[] { "10102", "10104" }) { menu.Call("QuestStart", "ticket_id", id); menu.Call("QuestEnd", "dungeon_uid", id, "quest_clear", "1", "kill", "3"); }
			Assert.Equal("Meadow clear comp, Forest next new", areas());
			// on the Map (its last visit saved Meadow as the newest area) Forest's reveal plays: the touch block comes, then goes
			Singleton<LocalSaveData>.GetInstance().m_newestAreaId = 101;
			Application.LoadLevel("Map");
			const string Block = "UI Root (2D)/Camera/SystemPanel/NewAreaTouchBlock";
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Block)), "no reveal");
			// its banner names Forest while the area icons show, and the area panel centres Forest
			Assert.True(PlayerStart.RunUntil(() => { string screen = Program.Screen(); return screen.Contains("\"Forest\"") && screen.Contains("{map_area_forest}"); }), "no banner with the area icons");
			MapAreaSel areaSel = UnityEngine.Object.FindObjectOfType<MapAreaSel>();
			Transform forest = areaSel.m_goAreaSel.transform.Find("Map/AreaList").GetComponentsInChildren<Transform>().First(t => t.GetComponent<UITexture>()?.mainTexture?.name == "map_area_forest");
			Assert.Equal(areaSel.m_areaSelPanel.transform.InverseTransformPoint(forest.parent.position).ToString(), ((Vector3)(Vector2)areaSel.m_areaSelPanel.panel.finalClipRegion).ToString());
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Block)), "the touch block stays");
			Assert.Equal(102, Singleton<LocalSaveData>.GetInstance().m_newestAreaId);
		}
	}
}
