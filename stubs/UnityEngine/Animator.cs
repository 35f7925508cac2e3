// Stand-in for UnityEngine.Animator (Unity engine, not available here): keeps parameters and the state last played; no state machine runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;

		public int nameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public bool IsName(string name) { return m_Name != null && m_Name == name; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
		readonly Dictionary<int, float> m_StateTimes = new Dictionary<int, float>();

		public float speed { get; set; } = 1f;

		/// <summary>
		/// Any parameter name is accepted and kept here, whereas Unity logs a warning for a
		/// parameter the controller does not define.
		/// </summary>
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Ints[name] = value; }
		public int GetInteger(string name) { int v; return m_Ints.TryGetValue(name, out v) ? v : 0; }
		/// <summary>
		/// A trigger stays set until ResetTrigger, because no transition runs to consume it. In
		/// Unity, a transition that fires on a trigger clears it.
		/// </summary>
		public void SetTrigger(string name) { m_Bools[name] = true; }
		public void ResetTrigger(string name) { m_Bools[name] = false; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int l = layer < 0 ? 0 : layer;
			m_States[l] = stateName;
			// The time stays at the value given and never advances, whereas Unity moves
			// normalizedTime forward while the state plays.
			m_StateTimes[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			string s; float t;
			if (m_States.TryGetValue(layerIndex, out s)) info.m_Name = s;
			if (m_StateTimes.TryGetValue(layerIndex, out t)) info.m_NormalizedTime = t;
			return info;
		}

		// Unity hashes names with CRC32; the same is done here.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}
}
