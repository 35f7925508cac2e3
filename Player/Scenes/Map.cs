using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
	// The Map scene: MapController's panels under MapPanel (named after their classes), their inspector references (blank
	// children named after the fields, see WireFields), the list rows they clone, their buttons and the animation clips
	// they wait for. The panels find most of their own parts by path themselves.
	static partial void Map(GameObject[] roots)
	{
		GameObject panel = Array.Find(roots, r => r.name == "MapPanel");
		MapController map = Array.Find(roots, r => r.name == "MapController").GetComponent<MapController>();
		// The header/side frame sits in the panel (the panels look it up as "MapBg", MapController as MapPanel/MapBg).
		map.m_mapBg = Array.Find(roots, r => r.name == "MapBg").GetComponent<MapBg>();
		map.m_mapBg.transform.parent = panel.transform;
		map.m_HomeInfo = Child(map.m_mapBg.gameObject, "Head/HomeInfo").AddComponent<MenuHomeInfo>();
		HomeCall(Child(panel, "HomeCall", false).AddComponent<MenuHomeCall>());
		map.m_areaSel = Child(panel, "MapAreaSel").AddComponent<MapAreaSel>();
		map.m_boostSel = Child(panel, "MapBoostSel", false).AddComponent<MapBoostSel>();
		map.m_dungeonSel = Child(panel, "MapDungeonSel", false).AddComponent<MapDungeonSel>();
		map.m_dungeonCategory = Child(panel, "MapDungeonCategory", false).AddComponent<MapDungeonCategory>();
		map.m_dungeonInfoSingle = Child(panel, "MapDungeonInfoSingle", false).AddComponent<MapDungeonInfo>();
		map.m_dungeonInfoMulti = Child(panel, "MapDungeonInfoMulti", false).AddComponent<MapDungeonInfo>();
		map.m_friendSel = Child(panel, "MapFriendSel", false).AddComponent<MapFriendSel>();
		map.m_ghostSel = Child(panel, "MapGhostSel", false).AddComponent<MapGhostSel>();
		map.m_mapEvent = Child(panel, "MapEvent", false).AddComponent<MapEvent>();
		map.m_totalInfo = Child(panel, "MenuTotalInfo", false).AddComponent<MenuTotalInfo>();
		Child(panel, "EventWebview", false);
		// The side buttons (MapBg/Side/Btn*, which the map's background places and shows) switch the map's world: single, co-op (99),
		// special (98, its event areas), join (1000). Each shows its open face once the tutorial has opened its world, else its
		// closed face, whose tap tells it is not open yet.
		map.m_goSideDunSingle = Child(map.m_mapBg.gameObject, "Side/BtnSingle/Open");
		map.m_goSideDunMulti = Child(map.m_mapBg.gameObject, "Side/BtnMulti/Open");
		map.m_goSideDunSp = Child(map.m_mapBg.gameObject, "Side/BtnSp/Open");
		map.m_goSideDunJoin = Child(map.m_mapBg.gameObject, "Side/BtnJoin/Open");
		map.m_goSideDunMultiClosed = Child(map.m_mapBg.gameObject, "Side/BtnMulti/Closed");
		map.m_goSideDunSpClosed = Child(map.m_mapBg.gameObject, "Side/BtnSp/Closed");
		map.m_goSideDunJoinClosed = Child(map.m_mapBg.gameObject, "Side/BtnJoin/Closed");
		foreach (GameObject b in new[] { map.m_goSideDunSingle, map.m_goSideDunMulti, map.m_goSideDunSp, map.m_goSideDunJoin, map.m_goSideDunMultiClosed, map.m_goSideDunSpClosed, map.m_goSideDunJoinClosed })
			b.GetComponent<UIButton>().onClick.Add(new EventDelegate(map, "SetWorld" + b.transform.parent.name.Substring(3) + (b.name == "Closed" ? "Closed" : "")));
		// The header's return and home buttons, the boost buttons (header and left), the join list's refresh and its way to the friends.
		foreach (string[] b in new[] { new[] { "Head/ReturnPanel/BtnReturn", "SetReturn" }, new[] { "Head/HomeBtn", "SetGoHome" },
			new[] { "Head/HomeInfo/Boost/BtnBoost", "SetBtnBoost" }, new[] { "Left/BtnBoost", "SetBtnBoost" }, new[] { "Left/BtnRefresh", "RefreshJoinDungeons" }, new[] { "Left/Btn2Friend", "Jump2FriendScene" } })
			Child(map.m_mapBg.gameObject, b[0]).GetComponent<UIButton>().onClick.Add(new EventDelegate(map, b[1]));
		// The event screen's ranking and reward lists (rows InfiniteScrollView can measure).
		GameObject eventRank = Child(map.m_mapEvent.gameObject, "EventRank");
		ScrollRows(ScrollRows(eventRank, "EventRankList", "RankListFrame"), "EventRewardList", "RewardListFrame");
		EqSetArrows(Child(panel, "EqSetSwitch", false));
		// The dungeon list is a plain object (not a blank scene placeholder): its rows tell a list from a category by the
		// component their owner has, and a placeholder would make one up on asking.
		GameObject listGo = new GameObject("m_list");
		listGo.SetActive(false);
		listGo.transform.parent = map.m_dungeonSel.transform;
		MapDungeonFrameList frames = map.m_dungeonSel.m_list = listGo.AddComponent<MapDungeonFrameList>();
		GameObject listRoot = new GameObject("List");
		listRoot.transform.parent = listGo.transform;
		listRoot.AddComponent<UIPanel>(); listRoot.AddComponent<UIScrollView>();
		new GameObject("ListIsEmpty").transform.parent = listGo.transform;
		foreach (string row in new[] { "MapDungeonFrame", "MapDungeonFrameMulti" })
		{
			MapDungeonFrameTarget t = Child(map.m_dungeonSel.gameObject, "Rows/" + row, false).AddComponent<MapDungeonFrameTarget>();
			WireFields(t, t.gameObject, new Dictionary<Type, Component>(), 6);
			// the cover of a dungeon the player may not enter yet (shown by the list when limited)
			Child(t.gameObject, "LimitCover", false).AddComponent<BoxCollider>();
			if (row == "MapDungeonFrame") frames.m_prefab = t.gameObject; else frames.m_prefabMulti = t.gameObject;
		}
		listGo.SetActive(true);
		// The area panel is the scroll view that holds the world map (as big as the worlds' maps) with its area icons: it clips to the
		// screen, starts with the map's centre in view, and MapAreaSel.SetBeginPos moves it from there to centre an area.
		map.m_areaSel.m_goAreaSel = Child(map.m_areaSel.gameObject, "m_goAreaSel");
		UIPanel areaClip = map.m_areaSel.m_goAreaSel.GetComponent<UIPanel>();
		areaClip.clipping = UIPanel.Clipping.SoftClip; areaClip.baseClipRegion = new Vector4(0f, 0f, 960f, 640f);
		map.m_areaSel.m_areaSelPanel = map.m_areaSel.m_goAreaSel.GetComponent<UIScrollView>();
		map.m_areaSel.m_areaSelPanel.relativePositionOnReset = new Vector2(0.5f, 0.5f);
		UITexture worldMap = Child(map.m_areaSel.m_goAreaSel, "Map").GetComponent<UITexture>();
		worldMap.width = 1024; worldMap.height = 768;
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		shared[typeof(MapController)] = map;
		foreach (Component c in new Component[] { map.m_areaSel, map.m_boostSel, map.m_dungeonSel, map.m_dungeonCategory, map.m_dungeonInfoSingle, map.m_dungeonInfoMulti, map.m_friendSel, map.m_ghostSel, map.m_mapEvent, map.m_totalInfo, map.m_HomeInfo })
			shared[c.GetType()] = c;
		WireFields(map, panel, shared, 6);
		foreach (Component c in new Component[] { map.m_areaSel, map.m_boostSel, map.m_dungeonSel, map.m_dungeonCategory, map.m_dungeonInfoSingle, map.m_dungeonInfoMulti, map.m_friendSel, map.m_ghostSel, map.m_mapEvent, map.m_totalInfo })
			WireFields(c, c.gameObject, shared, 6);
		// The rows the world map clones: world and area icons. The world list shows its clones as they are made, so its row is active
		// under the inactive holder; a world icon is a picture that can be tapped.
		MapAreaSel areaSel = map.m_areaSel;
		GameObject world = Child(Child(areaSel.gameObject, "Rows", false), "MapWorldFrame");
		world.AddComponent<UITexture>(); world.AddComponent<BoxCollider>(); world.AddComponent<MapWorldTarget>();
		Child(areaSel.gameObject, "WorldSel/MapWorldList").AddComponent<MapWorldList>().m_prefab = world;
		Child(areaSel.m_goAreaSel, "Map/AreaList").AddComponent<MapAreaList>().m_prefab = Child(areaSel.gameObject, "Rows/MapAreaFrame", false);
		// The new area's name banner, which the area list's reveal sets flat and transparent, and its clip grows and fades in. With no
		// particles the clip's length is the reveal's: long enough that the banner shows with the area icons.
		AnimationClip banner = ScaleClip("MapNewAreaInfo", "", 0f, 1f);
		banner.SetCurve("", typeof(UIWidget), "alpha", AnimationCurve.Linear(0f, 0f, 0.3f, 1f));
		banner.length = 3f;
		Child(areaSel.gameObject, "WorldSel/InforBase").GetComponent<Animation>().clip = banner;
		// The dungeon detail's buttons: solo start (through the helper pick), co-op start, invite friends, event page.
		foreach (MapDungeonInfo info in new[] { map.m_dungeonInfoSingle, map.m_dungeonInfoMulti })
			foreach (string[] b in new[] { new[] { "BtnDecideSingle", "SetBtnGhostCall" }, new[] { "BtnDecideMulti", "SetBtnDecide" }, new[] { "BtnCall", "SetBtnFriendCall" }, new[] { "BtnEvent", "SetBtnEventCall" } })
				Child(info.gameObject, b[0]).GetComponent<UIButton>().onClick.Add(new EventDelegate(info, b[1]));
		// The helper pick: its friend selector and its decide button.
		FriendPick(map.m_ghostSel.gameObject);
		GameObject actor = Child(map.m_ghostSel.gameObject, "ActorBase");
		actor.AddComponent<MenuModelView>().TargetModel = Child(actor, "Target").transform;   // the picked helper's model preview
		Child(map.m_ghostSel.gameObject, "BtnDecide").GetComponent<UIButton>().onClick.Add(new EventDelegate(map.m_ghostSel, "SetDecide"));
		// The friend invite: a friend selector too, its select-all and invite buttons (with its submit button inactive the selector
		// takes that pair) and its navigator with a balloon.
		GameObject invite = FriendPick(map.m_friendSel.gameObject);
		Child(invite, "SubmitBtn", false);
		Child(invite, "SelAllBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(map.m_friendSel, "SelAll"));
		Child(invite, "InviteBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(map.m_friendSel, "SetDecide"));
		MenuFairyBalloon(Child(map.m_friendSel.gameObject, "MenuFairy"));
		GameObject ui = Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(ui, "Camera/SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(Child(ui, "Camera"));
		UserStatusPanel(Child(ui, "Camera"));   // a player's profile (its character view and comment), as in the Menu
	}

	// A friend selector (GroupFriendSelect under owner): its scrolling list (ScrollRows, Player/Scenes/Friend.cs: a row
	// InfiniteScrollView can measure), which slides up into view.
	static GameObject FriendPick(GameObject owner)
	{
		GameObject pick = ScrollRows(Child(owner, "GroupFriendSelect"), "FriendListBase", "GroupFriendListFrame");
		FriendGroupFriendSelect friends = pick.AddComponent<FriendGroupFriendSelect>();
		friends.m_FriendListBase = pick.transform.Find("FriendListBase").gameObject;
		WireFields(friends, pick, new Dictionary<Type, Component>(), 6);
		TweenPosition slide = Child(pick, "FriendListBase/GroupFriendListPos").AddComponent<TweenPosition>();
		slide.from = new Vector3(0f, -700f, 0f); slide.to = Vector3.zero;
		return pick;
	}
}
