using UnityEngine;

public static partial class SceneTable
{
	// The Map scene: MapController's inspector references to its panels under MapPanel (each panel's own children are found
	// by the panels themselves).
	static partial void Map(GameObject[] roots)
	{
		GameObject panel = System.Array.Find(roots, r => r.name == "MapPanel");
		MapController map = System.Array.Find(roots, r => r.name == "MapController").GetComponent<MapController>();
		map.m_dungeonCategory = Child(panel, "MapDungeonCategory").AddComponent<MapDungeonCategory>();
		map.m_dungeonInfoSingle = Child(panel, "MapDungeonInfoSingle", false).AddComponent<MapDungeonInfo>();
		map.m_dungeonInfoMulti = Child(panel, "MapDungeonInfoMulti", false).AddComponent<MapDungeonInfo>();
		map.m_totalInfo = Child(panel, "MenuTotalInfo", false).AddComponent<MenuTotalInfo>();
		GameObject ui = System.Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(ui, "Camera/SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(Child(ui, "Camera"));
	}
}
