// Stand-in for UnityEngine.AnimationCurve (Unity engine, not available here): keyed curve evaluated with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }
		public AnimationCurve() { }

		public Keyframe[] keys { get { return m_Keys.ToArray(); } set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
		public int length { get { return m_Keys.Count; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
		public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

		void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			for (int i = 0; i < m_Keys.Count; i++) if (m_Keys[i].time == key.time) return -1;
			m_Keys.Add(key);
			Sort();
			return m_Keys.IndexOf(key);
		}
		public int MoveKey(int index, Keyframe key)
		{
			m_Keys.RemoveAt(index);
			m_Keys.Add(key);
			Sort();
			return m_Keys.IndexOf(key);
		}
		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (n == 1) return m_Keys[0].value;
			float start = m_Keys[0].time, end = m_Keys[n - 1].time, len = end - start;
			if (time < start) time = Wrap(time, start, len, preWrapMode);
			else if (time > end) time = Wrap(time, start, len, postWrapMode);
			if (time <= start) return m_Keys[0].value;
			if (time >= end) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			float m0 = k0.outTangent, m1 = k1.inTangent;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;	// stepped key
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f, h10 = s3 - 2f * s2 + s, h01 = -2f * s3 + 3f * s2, h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
		}

		static float Wrap(float time, float start, float len, WrapMode mode)
		{
			if (len <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, len);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, len);
			return time;	// Once / Clamp / ClampForever / Default: clamp to the end keys
		}

		/// <summary>
		/// Unlike Unity, which returns a curve of one key at timeStart when timeStart equals
		/// timeEnd, this stub still makes two keys at the same time, with a tangent from dividing
		/// by zero.
		/// </summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}
		/// <summary>
		/// With equal start and end times this stub also keeps two keys, where Unity makes a single
		/// key.
		/// </summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
