using System;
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
			return typeof(DungeonJobTests).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(dungeon, args);
		}

		bool RunUntil(Func<bool> done, int frames) { return (bool)Call("RunUntil", done, frames); }

		static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		// J30: the battle starts by itself once ready (the loading screen), the attack button's combo turns the weapon's hit box
		// on, and the stage's enemy (the stand-in's slime, hp 100) takes damage by the enemy's damage rule until it dies.
		[Fact]
		public void SoloBattleStartsOnceReadyAndTheAttackButtonKillsTheStageEnemy()
		{
			Call("NewPlayer");
			Call("StartSolo", 1, 101);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			ActionMain main = ActionMain.getInstance();
			ActionPlayer p = main.getActionPlayer();
			ActionEnemy enemy = null;
			Assert.True(RunUntil(() => (enemy = main.getEnemies().FirstOrDefault()) != null && Field<bool>(p, "mGimmicReady"), 3000), "no enemy");
			Assert.Equal(100, Field<int>(enemy, "m_HP"));
			GameObject button = UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(b => b.id == Action2D.Button.Attack).gameObject;
			for (int i = 0; i < 20 && Field<int>(enemy, "m_HP") > 0; i++)
			{
				button.SendMessage("OnPress", true);
				EngineHost.RunFrame();
				button.SendMessage("OnPress", false);
				RunUntil(() => Field<int>(enemy, "m_HP") <= 0, 30);
			}
			Assert.Equal(0, Field<int>(enemy, "m_HP"));
			Assert.True(RunUntil(() => main.getEnemies().Count == 0, 300), "the dead enemy stayed");
		}

		// J30's time limit: a solo run whose room time (60 s) runs out ends failed; ActionMain.endDungeon sends QuestEnd with
		// result 4 (time over) and no clear, so the server grants nothing and closes the run, and the game returns to the Menu.
		[Fact]
		public void SoloRunOutOfTimeEndsFailedWithoutRewardAndReturnsToTheMenu()
		{
			Call("NewPlayer");
			GameServer.GameServerHost host = Field<GameServer.GameServerHost>(dungeon, "host");
			// past the tutorial (players below step 15 never time out)
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
				Assert.Contains("\"res_code\":0", http.GetStringAsync(host.BaseUrl + "socialsv/TutorialStep.do?step=30").Result);
			RequestManager.GetInstance().RequestPlayerBasic(true);
			Call("StartSolo", 1, 101);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION, 3000), "matching: " + MenuMatching.GetState());
			GameServer.Account account = null;
			lock (host.Endpoints) account = host.Endpoints.AccountIds().Select(id => typeof(GameServer.Endpoints).GetField("accounts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Endpoints) as System.Collections.Generic.Dictionary<string, GameServer.Account>).First().Values.Single();
			int money = account.Money;
			Assert.Equal(10101, account.CurrentDungeon);
			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.hasStarted(), 1500), "the battle did not start");
			Assert.True(RunUntil(() => ActionMain.getInstance().isTimeup(), 2100), "no time-up");
			Assert.True(RunUntil(() => Application.loadedLevelName == "Menu" && !RequestManager.GetInstance().GetIsRequesting(), 600), "still in " + Application.loadedLevelName);
			Assert.Equal(0, account.CurrentDungeon);
			Assert.Equal(money, account.Money);
		}
	}

	// J31 from the Menu (MenuStart: a player past the tutorial, Boot finished): the run's end as ActionMain.clear sends it (QuestEnd,
	// result 1), then the Result scene as ActionMain.endDungeon opens it (the stand-in's stages have no warp gimmick to clear by play).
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
			int money = menu.Account().Money, exp = menu.Account().Exp;
			new ActionSettings.Result();
			rm.RequestOrderEndDungeon(false, d.stdId, 1, new System.Collections.Generic.List<int>(), new System.Collections.Generic.List<long>(), 10, 1, 0, 0, null);
			Assert.True(PlayerStart.RunUntil(() => !rm.GetIsRequesting() && Singleton<UserStatus>.GetInstance().dungeonResult != null));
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
			// the money at hand counts up from the money before the run to the money after it
			UILabel atHand = status.Find("m_gainedFloraTran/Flora/Num").GetComponent<UILabel>();
			Assert.Equal(money.ToString(), atHand.text);
			Assert.True(PlayerStart.RunUntil(() => atHand.text == (money + 100).ToString()), "money at hand " + atHand.text);
			for (int i = 0; i < 10 && now() == "RESULT_STATUS"; i++)
			{
				EngineHost.RunFrames(60);
				status.Find("ResultFrame/NextButton").gameObject.SendMessage("OnClick");
			}
			Assert.True(PlayerStart.RunUntil(() => now() == "RESULT_REWARD"), "step " + now());
		}
	}
}
