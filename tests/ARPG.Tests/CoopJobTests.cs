using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J28 as one player runs it with the Photon stand-in: from the home, the co-op button opens the Map on the multi world (99),
	// whose area banner, dungeon list, co-op detail and equipment-set confirmation start an open room (MenuMatching,
	// Matching.connectSearch). The stand-in's lobby has no room to join, so the matching makes one, which holds this player; the
	// other players' places go to CPU ghosts from the helper list (a player alone on the server: the CPU helpers).
	public class CoopJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public CoopJobTests(MenuStart start) { this.start = start; }

		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
		internal static string Step(MapController map) { return typeof(MapController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map).ToString(); }

		[Fact]
		public void J28_OpenCoopRunFromHomeThroughTheMultiWorldStartsInARoomOfThePlayerAndACpuGhost()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DUN_MULTI + "/Open/Btn"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Map"), "no map: " + Application.loadedLevelName);
			MapController map = null;
			Assert.True(PlayerStart.RunUntil(() => (map = UnityEngine.Object.FindObjectOfType<MapController>()) != null && Step(map) == "DUNGEON_CATEGORY"), "map step " + (map == null ? "-" : Step(map)));
			// the multi world's area banner
			EventListener banner = null;
			Assert.True(PlayerStart.RunUntil(() => (banner = map.m_dungeonCategory.GetComponentsInChildren<EventListener>().FirstOrDefault(l => l.gameObject.activeInHierarchy && l.mObj is Quest.Area)) != null), "no area banner");
			EngineHost.RunFrames(30);
			UICamera.Click(banner.gameObject);
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "DUNGEON_SEL"), "map step " + Step(map));
			System.Collections.IList rows = null;
			Assert.True(PlayerStart.RunUntil(() => (rows = Field<System.Collections.IList>(map.m_dungeonSel.m_list, "m_frames")) != null && rows.Count > 0), "no dungeon rows");
			EngineHost.RunFrames(5);
			UICamera.Click(Field<GameObject>(rows[0], "go"));
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "DUNGEON_INFO" && map.m_dungeonInfoMulti.gameObject.activeInHierarchy), "map step " + Step(map));
			EngineHost.RunFrames(30);
			UICamera.Click(map.m_dungeonInfoMulti.transform.Find("BtnDecideMulti").gameObject);
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "EQ_SET_SWITCH"), "map step " + Step(map));
			EngineHost.RunFrames(30);
			UICamera.Click(GameObject.Find("MapPanel/EqSetSwitch/Wrapper/SubmitBtn"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "ActionMain"), "level " + Application.loadedLevelName + ", matching " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			Assert.True(PlayerStart.RunUntil(() => ActionMain.hasStarted()), "the battle did not start");
			// an online room of the stand-in's, named by the server's matching key and room, with this player alone as its master
			Assert.False(PhotonNetwork.offlineMode);
			Assert.StartsWith("local", PhotonNetwork.room.name);
			Assert.Equal(1, PhotonNetwork.room.playerCount);
			Assert.True(PhotonNetwork.isMasterClient);
			Assert.Equal("Tester", ActionMain.getInstance().getPlayers()[0].PlayerName);
			Assert.Equal(new[] { "Ayla", "Bren", "Rowan" }, ActionMain.getInstance().getPlayers().Skip(1).Select(p => p.PlayerName).OrderBy(n => n).ToArray());
			Assert.Equal(Matching.ConnectType.OPEN, ActionSettings.matchingType);
			Assert.Equal(990101, ActionSettings.getDungeon().stdId);
		}
	}

	// J28's call: a friend's closed room invites this player (the friend's client reports the invitee, MatchingUpdateRoom); the
	// home polls for calls (MatchingFindCurrentStatus) and opens the call popup with the friend and the quest; its OK, then the
	// equipment-set confirmation, answer with the room's ticket. The friend's Photon room is not in this process, so joining it
	// fails and the matching shows the code's room-not-found error, whose OK leaves the Menu at home.
	public class HomeCallJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public HomeCallJobTests(MenuStart start) { this.start = start; }

		[Fact]
		public void J28_AFriendsInvitationOpensTheCallPopupWhoseAnswerEndsInRoomNotFound()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			long room;
			lock (start.server.Endpoints)
			{
				string friend = GameProcess.OtherPlayer(start.server, "friend", "Caller");
				room = (long)start.server.Endpoints.Handle("MatchingCreateRoom", new Dictionary<string, string> { ["dungeon_id"] = "990101", ["is_open"] = "0" }, friend)["room"]["room_id"];
				start.server.Endpoints.Handle("MatchingUpdateRoom", new Dictionary<string, string> { ["room_id"] = room.ToString(), ["invite_ids"] = start.Account().UserId.ToString() }, friend);
			}
			MenuHomeCall call = GameObject.Find("MenuPanel/m_homeMain").transform.Find("HomeCall").GetComponent<MenuHomeCall>();
			Assert.True(PlayerStart.RunUntil(() => call.isOpen && call.gameObject.activeInHierarchy && call.m_questNameLabel.text != ""), "no call");
			Assert.Equal("Raid Hollow", call.m_questNameLabel.text);
			Assert.True(call.m_goTitleInvite.activeSelf);
			// the room's stamina cost, and no bonus strip (the room has none)
			Assert.Equal("4", call.transform.Find("Window/STPPlate/LabelName").GetComponent<UILabel>().text);
			Assert.False(call.m_goExt.activeSelf, call.m_extLabel.text);
			List<string> windows = new List<string>(), thrown = new List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c + st); else if (c.Contains("CommonWindow.Open ")) windows.Add(c.Substring(c.IndexOf("CommonWindow.Open ") + 18).Trim()); });
			// the user takes a while to answer: the time of the next call poll passes with the call open
			long poll = (long)typeof(RequestManager).GetField("m_requestPlayerHomePopupTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MonoSingleton<RequestManager>.GetInstance());
			Assert.True(PlayerStart.RunUntil(() => TimeManager.realTimeNow() > poll + 1), "poll time " + poll);
			UICamera.Click(call.transform.Find("Window/BtnOk").gameObject);
			Transform submit = call.transform.Find("EqSetSwitch/Wrapper/SubmitBtn");
			Assert.True(PlayerStart.RunUntil(() => submit.localScale.x == 1f), "no submit button");
			UICamera.Click(submit.gameObject);
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no window, matching " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			Assert.Equal(Matching.ConnectType.TICKET, ActionSettings.matchingType);
			Assert.Equal(room, ActionSettings.ticketId);
			Assert.Equal(Matching.ERROR.DONT_FIND_ROOM, MenuMatching.GetError());
			Assert.Equal("MenuMatchingErrorDontFindRoom", windows.Last());
			Assert.Empty(thrown);
			w.OnClickBtn1();
			// the reloaded Menu does not call again for the answered ticket
			Assert.True(MenuJobTests.AtHome(), "not home");
			EngineHost.RunFrames(30);
			Assert.False(GameObject.Find("MenuPanel/m_homeMain").transform.Find("HomeCall").GetComponent<MenuHomeCall>().isOpen);
		}
	}

	// J28's invite from the Map: a co-op dungeon of the first world (Meadow Depths) offers the call; its friend picker lists the
	// friends, the chosen one is named in the confirmation, and after the equipment-set confirmation the closed room it makes
	// (INVITE) invites that friend, whose home then finds the call.
	public class MapInviteJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public MapInviteJobTests(MenuStart start) { this.start = start; }

		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }

		[Fact]
		public void J28_TheMapsCallInvitesTheChosenFriendToAClosedRoom()
		{
			Dictionary<string, string> none = new Dictionary<string, string>();
			string[] friends = new string[2];
			lock (start.server.Endpoints)
				for (int i = 0; i < 2; i++)
				{
					friends[i] = GameProcess.OtherPlayer(start.server, "friend" + i, i == 0 ? "Ayla2" : "Bren2");
					start.server.Endpoints.Handle("FriendOffer", new Dictionary<string, string> { ["ids"] = start.Account().UserId.ToString() }, friends[i]);
					Dictionary<string, GameServer.Account> accounts = Field<Dictionary<string, GameServer.Account>>(start.server.Endpoints, "accounts");
					start.server.Endpoints.Handle("FriendAccept", new Dictionary<string, string> { ["ids"] = accounts[friends[i]].UserId.ToString() }, start.account);
				}
			Assert.True(MenuJobTests.AtHome(), "not home");
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE + "/Open/Btn"));
			MapController map = null;
			// (a tap before an area row is shown reaches no object, and the row does not show at once under load; Program.Find, unlike
			// GameObject.Find, makes no blank object under the scene's placeholder parts)
			const string area = "MapPanel/MapAreaSel/m_goAreaSel/Map/AreaList/MapAreaFrame(Clone)";
			Assert.True(PlayerStart.RunUntil(() => (map = UnityEngine.Object.FindObjectOfType<MapController>()) != null && CoopJobTests.Step(map) == "AREA_SEL" && Program.Find(area) != null), "no map: " + Application.loadedLevelName);
			EngineHost.RunFrames(30);
			Program.Run("click " + area + "#1");
			System.Collections.IList rows = null;
			Assert.True(PlayerStart.RunUntil(() => (rows = Field<System.Collections.IList>(map.m_dungeonSel.m_list, "m_frames")) != null && rows.Count > 1), "no dungeon rows");
			EngineHost.RunFrames(5);
			UICamera.Click(Field<GameObject>(rows[1], "go"));   // Meadow Depths
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MapPanel/MapDungeonInfoSingle/BtnCall")), "no call button");
			EngineHost.RunFrames(30);
			List<string> thrown = new List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c + st); });
			UICamera.Click(GameObject.Find("MapPanel/MapDungeonInfoSingle/BtnCall"));
			string pick = "MapPanel/MapFriendSel/GroupFriendSelect/";
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(pick + "SelAllBtn") && Program.Screen().Contains("Bren2")), "no friend picker");
			Assert.Empty(thrown);
			// all chosen, then Bren2 left out again: only Ayla2 is called
			EngineHost.RunFrames(60);
			UICamera.Click(GameObject.Find(pick + "SelAllBtn"));
			EngineHost.RunFrames(30);
			Assert.Equal("2/2 chosen", GameObject.Find(pick + "m_FriendNumLabel").GetComponent<UILabel>().text);
			UICamera.Click(GameObject.Find(pick + "FriendListBase").GetComponentsInChildren<UILabel>().Single(l => l.name == "LabelName" && l.text == "Bren2").transform.parent.parent.gameObject);
			EngineHost.RunFrames(30);
			UICamera.Click(GameObject.Find(pick + "InviteBtn"));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no confirmation");
			string body = GameObject.Find("UI Root (2D)/Camera/SystemPanel/MenuCommonWindow/BodyStr").GetComponent<UILabel>().text;
			Assert.StartsWith("Ayla2", body);
			Assert.DoesNotContain("Bren2", body);
			w.OnClickBtn1();
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MapPanel/EqSetSwitch/Wrapper/SubmitBtn")), "no equipment-set confirmation");
			EngineHost.RunFrames(30);
			UICamera.Click(GameObject.Find("MapPanel/EqSetSwitch/Wrapper/SubmitBtn"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "ActionMain"), "level " + Application.loadedLevelName + ", matching " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			Assert.Equal(Matching.ConnectType.INVITE, ActionSettings.matchingType);
			Assert.Equal(10102, ActionSettings.getDungeon().stdId);
			Assert.Empty(thrown);
			// the room's invitees reach the server once the battle is loading (MatchingUpdateRoom)
			Func<int, System.Text.Json.Nodes.JsonObject> callOf = i => { lock (start.server.Endpoints) return start.server.Endpoints.Handle("MatchingFindCurrentStatus", none, friends[i]); };
			Assert.True(PlayerStart.RunUntil(() => callOf(0)["room_id"] != null), "no call for the chosen friend");
			System.Text.Json.Nodes.JsonObject call = callOf(0);
			Assert.Equal("Tester", (string)call["actor_name"]);
			Assert.Equal("Meadow Depths", (string)call["quest_name"]);
			Assert.Equal(0, (int)call["is_open"]);
			Assert.Null(callOf(1)["room_id"]);
		}
	}
}
