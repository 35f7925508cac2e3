using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J29 as the Player runs it: from the home's dungeon button to the Map, its special-world side button lists the event
	// areas; the event area opens the event screen (MapEvent) with the player's points, rank and next reward tier from the
	// server stand-in's ranking, its ranking list and reward tiers, and the quest button jumps to the event's dungeons.
	public class EventJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public EventJobTests(MenuStart start) { this.start = start; }

		static string Step(MapController map) { return typeof(MapController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map).ToString(); }
		static string Label(Transform t, string path) { return t.Find(path).GetComponent<UILabel>().text; }
		static IEnumerable<string> Shown(Transform t, string name) { return t.GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.transform.parent.name == name).Select(l => l.text); }

		[Fact]
		public void J29_EventAreaShowsOwnRankRankingAndRewardTiersThenJumpsToTheEventDungeon()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			// a rival with two clears of the event's dungeon, the player with one (a clear is worth 10 points)
			lock (start.server.Endpoints)
			{
				string rival = GameProcess.OtherPlayer(start.server, "rival", "Rival");
				foreach (string who in new[] { rival, rival, start.account })
				{
					start.server.Endpoints.Handle("QuestStart", new Dictionary<string, string> { ["ticket_id"] = "980101" }, who);
					start.server.Endpoints.Handle("QuestEnd", new Dictionary<string, string> { ["dungeon_uid"] = "980101", ["quest_clear"] = "1" }, who);
				}
			}
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE + "/Open/Btn"));
			MapController map = null;
			Assert.True(PlayerStart.RunUntil(() => (map = Object.FindObjectOfType<MapController>()) != null && Step(map) == "AREA_SEL" && map.m_areaSel.gameObject.activeInHierarchy), "no map");
			UICamera.Click(GameObject.Find("MapPanel/MapBg/Side/BtnSp/Open"));
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "DUNGEON_CATEGORY" && map.m_dungeonCategory.machineState == MonoBhvEx.MachineState.Activated), "map step " + Step(map));
			MapDungeonCatItem item = map.m_dungeonCategory.GetComponentsInChildren<MapDungeonCatItem>().Single(c => c.gameObject.activeInHierarchy);
			Assert.Equal(9801, item.mArea.id);
			UICamera.Click(item.gameObject);
			Transform top = map.m_mapEvent.transform.Find("EventTop"), rank = map.m_mapEvent.transform.Find("EventRank");
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "MAP_RANKING" && map.m_mapEvent.machineState == MonoBhvEx.MachineState.Activated), "map step " + Step(map));
			// own points and rank, and the next tier up (rank 1: its three rewards)
			Assert.Equal("10p", Label(top, "Ranking/PointTitle/Num"));
			Assert.Equal("2位", Label(top, "Ranking/RankTitle/Num"));
			Assert.Equal("1名", Label(top, "Reward/RankNum"));
			// the event page (its info button): the page's "to ranking" call closes it
			UICamera.Click(top.Find("BtnInfo").gameObject);
			Assert.EndsWith("event/9801.html", WebGUI.url);
			WebGUI.CallFromPage("WebGuiToRanking", null);
			Assert.Null(WebGUI.url);
			Assert.Equal(new[] { "Gacha Ticket", "Hi-Potion", "Magic Herb" }, Shown(top, "item0").Concat(Shown(top, "item1")).Concat(Shown(top, "item2")).Where(s => !s.EndsWith("個")));
			// the ranking list (rows 0-100) and the reward tiers
			UICamera.Click(top.Find("BtnRank").gameObject);
			Assert.True(PlayerStart.RunUntil(() => rank.gameObject.activeInHierarchy && Shown(rank.Find("EventRankList"), "Name").Count() == 2), "no ranking rows");
			Assert.Equal(new[] { "Rival", "Tester" }, Shown(rank.Find("EventRankList"), "Name"));
			UICamera.Click(rank.Find("Reward").gameObject);
			Assert.True(PlayerStart.RunUntil(() => Shown(rank.Find("EventRewardList"), "RankNum").Count() == 2), "no reward tiers");
			Assert.Equal(new[] { "2~10", "11~" }, Shown(rank.Find("EventRewardList"), "RankNum"));
			// back to the event's top, whose quest button opens the event area's dungeon list
			UICamera.Click(rank.Find("BtnClose").gameObject);
			Assert.True(PlayerStart.RunUntil(() => top.gameObject.activeInHierarchy && !rank.gameObject.activeInHierarchy), "event top not back");
			UICamera.Click(top.Find("BtnQuest").gameObject);
			Assert.True(PlayerStart.RunUntil(() => Step(map) == "DUNGEON_SEL" && map.areaId == 9801 && (typeof(MapDungeonFrameList).GetField("m_frames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map.m_dungeonSel.m_list) as System.Collections.IList)?.Count == 1), "map step " + Step(map));
		}
	}
}
