using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// Jobs 27-32 (dungeons): a player made through the game's RequestManager against the game server stand-in in-process,
	// then the dungeon started as MapController does it (ActionSettings + MenuMatching) and played in ActionMain.
	public class DungeonJobTests : IDisposable
	{
		readonly GameServerHost host;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "dungeon-tests-" + Guid.NewGuid().ToString("N"));
		RequestManager rm;
		UserStatus us { get { return Singleton<UserStatus>.GetInstance(); } }

		public DungeonJobTests()
		{
			GameProcess.Restart(dataDir);
			NetworkContext.authUser = string.Empty;
			NetworkContext.timeoutMsec = 30000;
			int port = GameProcess.FreePort();
			host = GameServerHost.Start(port);
			SceneTable.Register();
			// as the Boot scene leaves it (scene controllers call Boot.Init() and would otherwise debug-boot, resetting the session)
			Boot.Init(host.BaseUrl + "socialsv/");
			ServerComm.SetChatURL(host.BaseUrl);
			// what Boot takes from CommonGetUrl for the asset bundles
			AssetbundleLoader2.setUrl(host.BaseUrl + "assetbundle/");
			AssetbundleLoader2.setVersion("0");
			rm = RequestManager.GetInstance();
		}

		public void Dispose()
		{
			// out of the offline room, PUN back to its unconnected start state for the next test
			PhotonNetwork.Disconnect();
			host.Stop();
			EngineHost.Reset();
			Singleton<UserStatus>.Reset();
			try { Directory.Delete(dataDir, true); } catch (Exception) { }
		}

		static bool RunUntil(Func<bool> done, int frames = 3000)
		{
			Stopwatch clock = Stopwatch.StartNew();
			for (int i = 0; i < frames && clock.ElapsedMilliseconds < 20000; i++)
			{
				if (done()) return true;
				EngineHost.RunFrame();
				Thread.Sleep(1);
			}
			return done();
		}

		void Wait(Func<bool> done = null) { Assert.True(RunUntil(() => !rm.GetIsRequesting() && (done == null || done())), "request did not finish"); }

		// The title chain through the game's RequestManager: account, login, master data, a character and its state.
		void NewPlayer()
		{
			bool registered = false;
			rm.RegistAccount(() => registered = true, "");
			Wait(() => registered);
			ServerWebResponse loginError = new ServerWebResponse();
			rm.Login(e => loginError = e);
			Wait(() => loginError == null || loginError.exception != null);
			Assert.Null(loginError);
			rm.RequestMasterData();
			Wait();
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
				Assert.Contains("\"res_code\":0", http.GetStringAsync(host.BaseUrl + "socialsv/RegistActor.do?name=Ann&gender=0").Result);
			rm.RequestPlayerBasic(true);
			rm.RequestCurrentActor(true);
			rm.RequestSeqTutorial();
			rm.RequestInitData();
			Wait();
			rm.RequestCardStock(true);
			rm.RequestItemStock(true);
			rm.RequestPlayerState(true);
			Wait();
		}

		// MapController._SetSeqAction / the decide button for a solo run: the dungeon (the area's first, or the one given), no invitees, no
		// ghosts, then MenuMatching.
		Quest.Dungeon StartSolo(int world, int area, int id = 0)
		{
			rm.RequestPlayerDungeons(world, area, 0);
			Wait();
			Quest.Dungeon d = us.playerDungeons[area].Values.First(x => id == 0 || x.stdId == id);
			ActionSettings.setDungeon(d);
			ActionSettings.setUserList(null);
			ActionSettings.matchingType = Matching.ConnectType.SINGLE;
			ActionSettings.clearInviteDatas();
			ActionSettings.clearCpuDatas();
			MenuMatching.Create("Map");
			return d;
		}

		int Stamina() { rm.RequestPlayerState(true); Wait(); return us.playerState.stpVal; }

		// J27 + J28 (offline room) + the start of J30: the decide button's solo run through MenuMatching (PUN offline room, the
		// server's matching room with the dungeon's stages, QuestStart), then SetActionScene loads ActionMain, which loads the
		// room's first stage scene and creates the local player from the server's equipment.
		[Fact]
		public void SoloDungeonOpensAnOfflineRoomChargesStaminaAndLoadsTheBattle()
		{
			NewPlayer();
			int stamina = Stamina();
			Quest.Dungeon d = StartSolo(1, 101);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION), "matching: " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			Matching.Room room = MenuMatching.GetDungeonParam();
			string roomName = typeof(Matching).GetField("ROOM_KEY", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + room.room_id.ToString();
			Assert.True(PhotonNetwork.offlineMode);
			Assert.Equal(roomName, PhotonNetwork.room.name);
			Assert.Equal(1, PhotonNetwork.room.playerCount);
			// the stand-in's stage: model scene from stage_model_list, its enemy linked to basedata's enemy 1 at the room's rates
			Matching.Obj enemy = Assert.Single(Assert.Single(room.stage).order[0].obj);
			Assert.Equal("MeadowStage", room.stage[0].model);
			Assert.Equal(100, enemy.enemy.hp);
			Assert.Equal(1f, enemy.lvData.hp);

			MenuMatching.SetActionScene();
			Assert.True(RunUntil(() => ActionMain.getInstance() != null && ActionMain.getInstance().getActionPlayer() != null), "no local player in ActionMain");
			Assert.Equal("ActionMain", Application.loadedLevelName);
			Assert.Same(ActionSettings.Matching, UnityEngine.Object.FindObjectOfType<Matching>());
			Assert.Equal(roomName, PhotonNetwork.room.name);
			Assert.Equal(stamina - d.stp, Stamina());
		}

		internal static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		// J30: in the loaded battle the local player's model is built by FittingRoom from the server's model lists (ActorModel,
		// card/face/hair model lists, the parts in the asset-bundle list), the player becomes ready, the action starts with the
		// HUD, the stage's enemy from the room's first order appears with the server's hp, and the attack button starts a swing.
		[Fact]
		public void BattleBuildsThePlayerStartsAndTheAttackButtonSwingsAtTheStageEnemy()
		{
			NewPlayer();
			StartSolo(1, 101);
			Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION), "matching: " + MenuMatching.GetState());
			MenuMatching.SetActionScene();
			ActionPlayer p = null;
			bool ready = RunUntil(() => (p = ActionMain.getInstance() == null ? null : ActionMain.getInstance().getActionPlayer()) != null && !Field<bool>(p, "loading"), 1500);
			Assert.True(ready, "player not ready; model " + (p == null ? "no player" : (Field<GameObject>(p, "model") == null ? "null" : "built")) + ", actor created " + MonoSingleton<CommonActor>.GetInstance().isCreated);
			// the battle's ready gates (update_wait); what starts the action once ready is not in the tree (a scene object of
			// the battle's loading screen): the test calls start_action as it would
			ActionMain main = ActionMain.getInstance();
			Assert.True(RunUntil(() => main.isReady(), 300), "not ready, gate " + Field<int>(main, "status"));
			main.start_action();
			ActionEnemy enemy = null;
			Assert.True(RunUntil(() => (enemy = ActionMain.getInstance().getEnemies().FirstOrDefault()) != null, 600), "no enemy");
			int hp = Field<int>(enemy, "m_HP");
			Assert.Equal(100, hp);
			GameObject button = UnityEngine.Object.FindObjectsOfType(typeof(Action2DButton)).Cast<Action2DButton>().Single(b => b.id == Action2D.Button.Attack).gameObject;
			Assert.True(RunUntil(() => Field<bool>(p, "mGimmicReady"), 300), "gimmicks not ready");
			// one press of the attack button starts the combo's first swing (ActionPlayer.buttonAttack → normalAttack)
			button.SendMessage("OnPress", true);
			EngineHost.RunFrame();
			button.SendMessage("OnPress", false);
			Assert.Equal("Normal", Field<object>(p, "attacking").ToString());
			// not yet: the swing's hit window never turns the weapon's trigger box on here, so the enemy's hp stays 100
		}

		// J27's refusal: each solo start is charged on QuestStart; once the stamina is below the dungeon's cost the server
		// refuses, MenuMatching drops the room instead of reporting a connection, and SetActionScene does not load the battle.
		[Fact]
		public void SoloStartWithTooLittleStaminaIsRefusedAndTheBattleIsNotLoaded()
		{
			NewPlayer();
			// the Map scene's common window, which MenuMatching opens on the refusal (under a blank UI root)
			EngineHost.RegisterScene("DungeonTestUI", "UI Root (2D)");
			Application.LoadLevelAdditive("DungeonTestUI");
			EngineHost.RunFrame();
			Transform win = GameObject.Find("UI Root (2D)").transform.Find("Camera/SystemPanel/MenuCommonWindow");
			foreach (string b in new[] { "HeadStr", "BodyStr", "BtnCenter/BtnCenterStr", "BtnRight/BtnRightStr", "BtnLeft/BtnLeftStr" }) win.Find(b);
			win.gameObject.SetActive(false);
			int stamina = Stamina(), starts = 0;
			rm.RequestPlayerDungeons(2, 201, 0);
			Wait();
			Quest.Dungeon d = us.playerDungeons[201].Values.First();
			for (;;)
			{
				Assert.True(starts <= stamina / d.stp);
				// MenuMatching.Create drops the last room's components; a button calls it inside a frame, so they are gone
				// before the new MenuMatching starts: here that frame is run first.
				PhotonRoot.DestroyComponent();
				EngineHost.RunFrame();
				StartSolo(2, 201);
				Assert.True(RunUntil(() => MenuMatching.GetState() == MenuMatching.STATE.FIND_SERVER));
				Assert.True(RunUntil(() => MenuMatching.GetState() != MenuMatching.STATE.FIND_SERVER));
				if (MenuMatching.GetState() != MenuMatching.STATE.HAS_CONNECTION) break;
				starts++;
			}
			Assert.Equal(stamina / d.stp, starts);
			Assert.Equal(MenuMatching.STATE.DISCONNECT, MenuMatching.GetState());
			Assert.Null(MenuMatching.GetDungeonParam());
			Assert.Equal(stamina % d.stp, Stamina());
			string level = Application.loadedLevelName;
			MenuMatching.SetActionScene();
			RunUntil(() => false, 10);
			Assert.Equal(level, Application.loadedLevelName);
			// (an earlier test's battle may leave its destroyed ActionMain behind: Unity's null)
			Assert.True(ActionMain.getInstance() == null);
			Assert.True(win.gameObject.activeSelf);
		}
	}

	// J27 as the Player runs it: from the Menu's home, the dungeon button opens the Map scene, whose world map, area, dungeon
	// list and detail, helper pick (HelperList: a player alone on the server is offered the CPU helpers) and equipment-set
	// confirmation lead to the start of the run.
	public class MapJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public MapJobTests(MenuStart start) { this.start = start; }

		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
		static object Step(MapController map) { return typeof(MapController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map); }

		[Fact]
		public void J27_SoloDungeonFromHomeThroughMapWithHelperStartsTheRun()
		{
			// a Potion worn in the first set from the equip screen's item slot (the sets' item slots start empty), for the set window below;
			// its row is the item list's shown ItemFrame0 (a blank frame of that name stays beside it)
			EquipJobTests.OpenHouse("BtnEquip", MenuController.STEP.EQUIP);
			UICamera.Click(GameObject.Find("MenuPanel/m_equipMain/Slots/Item"));
			SelBaseCardTarget potion = null;
			Assert.True(PlayerStart.RunUntil(() => (potion = MenuJobTests.Controller().m_equipMain.m_selItem.GetComponentsInChildren<SelBaseCardTarget>()
				.LastOrDefault(c => c.name == "ItemFrame0")) != null), "no item list");
			EngineHost.RunFrames(30);
			UICamera.Click(potion.gameObject);
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find("MenuPanel/m_equipMain/Slots/Item/Name").GetComponent<UILabel>().text == "Potion"), "no potion worn");
			UICamera.Click(GameObject.Find("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn"));
			Assert.True(MenuJobTests.AtHome(), "not home");
			// the item shop opened and left: the dungeon button is tapped as the home opens again, before its opening has run (its
			// background is loaded again, as after the texture cache was let go)
			MenuController menu = MenuJobTests.Controller();
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnShop"));
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/SubMenuExchangeBase/BtnShop"));
			Assert.True(PlayerStart.RunUntil(() => menu.Step == MenuController.STEP.ITEM_SHOP), "no shop");
			TextureAssetCallBack.ClearCache();
			int frame = 0;
			Assert.True(PlayerStart.RunUntil(() => { if (++frame % 30 == 0) menu.SetReturn(); return menu.Step == MenuController.STEP.HOME_MAIN && menu.m_homeMain.gameObject.activeSelf; }), "not back home");
			Assert.False(Field<bool>(menu.m_homeMain, "m_isBeginHome"));
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE + "/Open/Btn"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Map"), "no map: " + Application.loadedLevelName);
			MapController map = null;
			Assert.True(PlayerStart.RunUntil(() => (map = UnityEngine.Object.FindObjectOfType<MapController>()) != null && Step(map).ToString() == "AREA_SEL"), "map step " + (map == null ? "-" : Step(map).ToString()));
			// the first area's icon on the world map
			GameObject[] areas = null;
			Func<bool> listed = () => (areas = Field<GameObject[]>(map.m_areaSel.m_goAreaSel.transform.Find("Map/AreaList").GetComponent<MapAreaList>(), "m_areas")) != null && areas.Length > 0
				&& areas[0].activeInHierarchy;
			Func<string> icons = () => listed() ? string.Join(" ", areas.Select(a => a.transform.Find("Icon").GetComponent<UITexture>().mainTexture?.name)) : "";
			Assert.True(PlayerStart.RunUntil(() => icons() == "map_area_meadow map_area_forest"), "no area icons");
			// the area panel centres the next area, Meadow (and stays there)
			EngineHost.RunFrames(40);
			UIPanel areaPanel = map.m_areaSel.m_areaSelPanel.panel;
			Assert.Equal(areaPanel.transform.InverseTransformPoint(areas[0].transform.position).ToString(), ((Vector3)(Vector2)areaPanel.finalClipRegion).ToString());
			// an icon for each world (Ash Mountains first), the chosen one white, the other grey; a tap on the other world shows its area,
			// a tap on the first world brings its areas back
			MapWorldTarget[] worlds = null;
			Func<string> tints = () => string.Join(" ", (worlds = map.m_areaSel.GetComponentsInChildren<MapWorldTarget>()).Select(w => w.GetComponent<UITexture>().mainTexture?.name + (w.GetComponent<UITexture>().color == Color.white ? " white" : " grey")));
			Assert.True(PlayerStart.RunUntil(() => tints() == "map_world_icon02 grey map_world_icon01 white"), "worlds " + tints());
			UICamera.Click(worlds[0].gameObject);
			Assert.True(PlayerStart.RunUntil(() => icons() == "map_area_foothills" && tints() == "map_world_icon02 white map_world_icon01 grey"), "world 2: " + icons() + ", " + tints());
			// Foothills is not next while Meadow is not cleared: the story worlds' areas open one at a time
			Assert.False(areas[0].transform.Find("NextFlag").gameObject.activeInHierarchy);
			UICamera.Click(worlds[1].gameObject);
			Assert.True(PlayerStart.RunUntil(() => icons() == "map_area_meadow map_area_forest" && tints() == "map_world_icon02 grey map_world_icon01 white"), "world 1: " + icons() + ", " + tints());
			UICamera.Click(areas[0]);
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "DUNGEON_SEL"), "map step " + Step(map));
			// the header's return button (taken once no request runs) goes back to the world map, whose area opens its list again
			EngineHost.RunFrames(30);
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "still requesting");
			UICamera.Click(GameObject.Find("MapPanel/MapBg/Head/ReturnPanel/BtnReturn"));
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "AREA_SEL" && listed()), "map step " + Step(map));
			UICamera.Click(areas[0]);
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "DUNGEON_SEL"), "map step " + Step(map));
			// the area's first dungeon frame, then its detail with the solo button
			System.Collections.IList rows = null;
			Assert.True(PlayerStart.RunUntil(() => (rows = Field<System.Collections.IList>(map.m_dungeonSel.m_list, "m_frames")) != null && rows.Count > 0), "no dungeon rows");
			EngineHost.RunFrames(5);
			JsonObject first = start.Call("QuestDungeon", "world_id", "1", "area_id", "101")["dungeon_data_list"].AsArray()[0].AsObject();
			UICamera.Click(Field<GameObject>(rows[0], "go"));
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "DUNGEON_INFO" && map.m_dungeonInfoSingle.gameObject.activeInHierarchy), "map step " + Step(map));
			Assert.Equal((string)first["title"], map.m_dungeonInfoSingle.transform.Find("Title").GetComponent<UILabel>().text);
			// a dungeon without an end date shows no time left, on its row or its detail
			Assert.False(Field<GameObject>(rows[0], "go").transform.Find("m_extFrame").gameObject.activeSelf);
			Assert.False(map.m_dungeonInfoSingle.transform.Find("Limit").gameObject.activeSelf);
			Assert.Equal("1", map.m_dungeonInfoSingle.transform.Find("StageNum").GetComponent<UILabel>().text);
			UICamera.Click(map.m_dungeonInfoSingle.transform.Find("BtnDecideSingle").gameObject);
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "GHOST_CALL"), "map step " + Step(map));
			// the helper's row picked, then decided; the equipment-set confirmation's submit starts the run
			EventListener ghostRow = null;
			Assert.True(PlayerStart.RunUntil(() => map.m_ghostSel.gameObject.activeSelf && (ghostRow = map.m_ghostSel.GetComponentsInChildren<EventListener>()
				.FirstOrDefault(l => l.gameObject.activeInHierarchy && l.mObj != null && l.mObj.GetType().Name == "FrndListDataObj")) != null), "no helper rows");
			EngineHost.RunFrames(5);
			// deciding with no helper picked is refused (a notice, which switches the pick's buttons off till its OK): the pick stays open
			UICamera.Click(map.m_ghostSel.transform.Find("BtnDecide").gameObject);
			EngineHost.RunFrames(10);
			Assert.Equal("GHOST_CALL", Step(map).ToString());
			Assert.Equal("Choose one helper.", MonoSingleton<CommonWindow>.GetInstance().GetBodyStr());
			UICamera.Click(GameObject.Find("UI Root (2D)/Camera/SystemPanel/MenuCommonWindow/BtnCenter"));
			EngineHost.RunFrames(5);
			Assert.False(MonoSingleton<CommonWindow>.GetInstance().GetActive(), "the notice stays up");
			// J23: a helper's detail button shows its profile with the ring and amulet it wears (Bren's Silver Ring, Jade Amulet); closed, the pick goes on
			Transform bren = map.m_ghostSel.GetComponentsInChildren<EventListener>().First(l => l.gameObject.activeInHierarchy
				&& l.mObj is FriendGroupFriendSelect.FrndListDataObj && ((FriendGroupFriendSelect.FrndListDataObj)l.mObj).mFriendData.name == "Bren").transform;
			UICamera.Click(bren.Find("DetailBtn").gameObject);
			GameObject profile = null;
			Assert.True(PlayerStart.RunUntil(() => (profile = GameObject.Find("UI Root (2D)/Camera/SystemPanel/MenuCommonUserStatus/Wrapper")) != null
				&& new[] { "RingIcon card_s_390001", "AmuletIcon card_s_380001" }.All(w => profile.GetComponentsInChildren<UITexture>().Any(t => t.mainTexture != null && t.name + " " + t.mainTexture.name == w))), "no ring or amulet shown");
			EngineHost.RunFrames(20);
			UICamera.Click(profile.transform.Find("CloseBtn").gameObject);
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<CommonUserStatus>.GetInstance().isActive), "profile still open");
			UICamera.Click(ghostRow.gameObject);
			Assert.True(PlayerStart.RunUntil(() => map.m_ghostSel.selectFriendLen == 1), "helper not picked");
			UICamera.Click(map.m_ghostSel.transform.Find("BtnDecide").gameObject);
			Assert.True(PlayerStart.RunUntil(() => Step(map).ToString() == "EQ_SET_SWITCH"), "map step " + Step(map));
			EngineHost.RunFrames(30);
			// its right arrow turns to the next set (the title "Set 2"), which the submit orders (the set in use) before the run
			EqSetSwitch sets = Field<EqSetSwitch>(map, "mEqSetSwitch");
			Func<string> title = () => GameObject.Find("MapPanel/EqSetSwitch/Wrapper/Title/Lbl").GetComponent<UILabel>().text;
			Assert.Equal("Set 1", title());
			// the first set's Potion shows with its count; the second set, whose item slots are empty, shows none
			const string Worn = "MapPanel/EqSetSwitch/Wrapper/CardBase/Item/Item0/MatNum";
			Assert.True(PlayerStart.Shown(Worn), "no potion in set 1");
			UICamera.Click(GameObject.Find("MapPanel/EqSetSwitch/Wrapper/RightBtn"));
			Assert.True(PlayerStart.RunUntil(() => title() == "Set 2" && !sets.isEqSetSwitching && GameObject.Find("MapPanel/EqSetSwitch/Wrapper/SubmitBtn")?.GetComponent<UIButton>().enabled == true), "title " + title());
			Assert.False(PlayerStart.Shown(Worn), "set 1's potion still shown");
			UICamera.Click(GameObject.Find("MapPanel/EqSetSwitch/Wrapper/SubmitBtn"));
			// a first try opens the dungeon's story first (Quest.Dungeon.enableBeforeAdv), with the run set up for a solo start with the helper
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Adventure"), "map step " + Step(map) + ", level " + Application.loadedLevelName);
			Assert.Equal(AdvData.TYPE.BEFORE_DUNGEON, AdvController.m_advType);
			Assert.Equal((int)first["dungeon_id"], AdvController.m_dungeonId);
			Assert.Equal(Matching.ConnectType.SINGLE, ActionSettings.matchingType);
			Assert.Equal((int)first["dungeon_id"], ActionSettings.getDungeon().stdId);
			PlayerData.Friend helper = Assert.Single(ActionSettings.getCpuDatas());
			Assert.Equal("Rowan", helper.name);
			Assert.Equal(PlayerData.FRIEND_STAT.NPC, helper.stat);
			Assert.Equal(1, (int)start.Account().EquipSets[0]["now"]);
		}
	}
}
