using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J24 from the Menu's home (MenuStart): the sub-menu's story button opens the StorySel scene, whose list shows the
	// archive of the server stand-in (the stories of the dungeons the account has cleared); a story picked there plays
	// in the Adventure scene from its AdvData rows, then the list comes back at the level it was left, and "back" goes home;
	// the dungeon's other story (before it) then plays its own rows, not the ones just watched.
	public class StoryJobTests : IClassFixture<MenuStart>
	{
		const string List = "MenuPanel/StorySelMain/", Back = "MenuPanel/StoryBg/BtnReturnWrapper", Mes = "AdvController/MesWindow/Message";
		readonly MenuStart start;
		public StoryJobTests(MenuStart start) { this.start = start; }

		static void Click(string path)
		{
			GameObject go = null;
			Assert.True(PlayerStart.RunUntil(() => (go = GameObject.Find(path)) != null && go.activeInHierarchy), path + " not shown");
			UICamera.Click(go);
			EngineHost.RunFrames(2);
		}

		// The labels of the rows on the list frame that is up.
		static string[] Rows()
		{
			StorySelFrame up = Object.FindObjectsOfType<StorySelFrame>().FirstOrDefault(f => f.isUp);
			return up == null ? new string[0] : up.GetComponentsInChildren<EventListener>().Select(l => l.transform.Find("Text").GetComponent<UILabel>().text).ToArray();
		}

		static bool ShowsRows(params string[] rows)
		{
			return PlayerStart.RunUntil(() => Application.loadedLevelName == "StorySel" && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() && Rows().SequenceEqual(rows));
		}

		static string Shown(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy ? go.GetComponent<UILabel>().text : null; }

		[Fact]
		public void J24_ArchivePlaysAClearedDungeonsStoryAndReturns()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			lock (start.server.Endpoints) start.Account().DungeonClears[10101] = 1;
			Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu");
			Click("MenuPanel/m_homeMain/SubMenuListBase/Btn4_story");
			Assert.True(ShowsRows("Green Plains"), "no chapter list: " + Application.loadedLevelName + " " + string.Join("|", Rows()));
			Click(List + "StorySelFrame/ItemWrapper/0");
			Assert.True(ShowsRows("Before the Meadow Path", "After the Meadow Path"), "no story list: " + string.Join("|", Rows()));
			UICamera.Click(Object.FindObjectsOfType<StorySelFrame>().First(f => f.isUp).GetComponentsInChildren<EventListener>().First(l => l.transform.Find("Text").GetComponent<UILabel>().text == "After the Meadow Path").gameObject);

			// The story: its lines one tap at a time, then the list again at the chapter's level.
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Adventure" && Shown(Mes) == "The path is clear. The meadow is quiet again."), "first line not shown");
			Assert.Equal("Guide", Shown("AdvController/MesWindow/Name"));
			EngineHost.RunFrames(10);
			Assert.Equal("The path is clear. The meadow is quiet again.", Shown(Mes));
			Click("AdvController/TapArea");
			Assert.True(PlayerStart.RunUntil(() => Shown(Mes) == "Then on to the depths."), "second line not shown");
			Click("AdvController/TapArea");
			Assert.True(ShowsRows("Before the Meadow Path", "After the Meadow Path"), "not back at the story list: " + Application.loadedLevelName + " " + string.Join("|", Rows()));

			// Back twice: to the chapters, then home.
			Click(Back);
			Assert.True(ShowsRows("Green Plains"), "not back at the chapters");
			Click(Back);
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu"), "not back in Menu");
			Assert.True(MenuJobTests.AtHome(), "not home");

			// The same dungeon's story before it right after: its own lines, not the ones just watched.
			AdvController.m_dungeonId = 10101;
			AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
			AdvController.m_backToMenu = true;
			Application.LoadLevel("Adventure");
			Assert.True(PlayerStart.RunUntil(() => Shown(Mes) != null), "no line");
			Assert.Equal("Slimes have crept onto the meadow path.", Shown(Mes));
			Click("AdvController/SkipBtn");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu"), "not back in Menu");
		}
	}
}
