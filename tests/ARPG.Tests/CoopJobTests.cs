using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J28 as one player runs it with the offline Photon stand-in: from the home, the co-op button opens the Map on the multi
	// world (99), whose area banner, dungeon list, co-op detail and equipment-set confirmation start an open room (MenuMatching,
	// Matching.connectSearch). An open room needs the game's Photon server (connectSearch leaves offline mode first), which is
	// not rebuilt: the run ends in the matching's network error dialog.
	public class CoopJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public CoopJobTests(MenuStart start) { this.start = start; }

		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
		static string Step(MapController map) { return typeof(MapController).GetField("m_step", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map).ToString(); }

		[Fact]
		public void J28_OpenCoopRunFromHomeThroughTheMultiWorldEndsInTheNetworkErrorWithoutAPhotonServer()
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
			System.Collections.Generic.List<string> windows = StartJob.WatchWindows();
			UICamera.Click(GameObject.Find("MapPanel/EqSetSwitch/Wrapper/SubmitBtn"));
			// a first try plays the dungeon's story, whose end starts the open room's matching; without the game's Photon server the
			// connection fails and MenuMatching shows the network error, whose OK goes back to the Menu
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Adventure" && w.GetActive()), "level " + Application.loadedLevelName + ", matching " + MenuMatching.GetState() + " " + MenuMatching.GetError());
			Assert.Equal(Matching.ConnectType.OPEN, ActionSettings.matchingType);
			Assert.Equal(990101, ActionSettings.getDungeon().stdId);
			Assert.Equal(Matching.ERROR.DONT_CONNECT_NETWORK, MenuMatching.GetError());
			Assert.Equal("MenuMatchingErrorDontConnectNetwork", windows.Last());
			Assert.Equal(MenuMatching.STATE.DISCONNECT, MenuMatching.GetState());
			w.OnClickBtn1();
			Assert.True(MenuJobTests.AtHome(), "not home");
		}
	}
}
