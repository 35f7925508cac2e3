// Stand-in for UnityEngine.LayerMask (Unity engine, not available here): layer bit mask and the layer name table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, plus the two the game looks up by name (their numbers live in the
		// missing project settings; these are the ones the game's own list, ARPG.Action.Layer.ID, gives them).
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>
		{
			{ 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
			{ 17, "EnemyCollision" }, { 18, "EnemyBoxCollision" },
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { string n; return s_Names.TryGetValue(layer, out n) ? n : ""; }
		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> kv in s_Names) if (kv.Value == layerName) return kv.Key;
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
			return mask;
		}
	}
}
