// Stand-in for UnityEngine.Animation (Unity 4 legacy animation, not available here): keeps its clips and their play states
// (time, speed, playing, queued plays); only a clip's curves (AnimationClip.SetCurve) move anything. A state is created on
// first access by name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		List<AnimationState> m_Queue = new List<AnimationState>();
		AnimationClip m_Clip;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null) State(value.name, value); } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public bool isPlaying
		{
			get { Refresh(); foreach (AnimationState s in m_States) if (s.playing) return true; return false; }
		}

		/// <summary>
		/// An unknown name gets a new empty state here, unlike Unity, which gives null for a name
		/// that has no clip.
		/// </summary>
		public AnimationState this[string name] { get { Own(); return State(name, null); } }

		// A clone made by Instantiate shares the original's state objects: give it its own copies.
		void Own()
		{
			if (m_States.Count > 0 && m_States[0].owner == this && (m_Queue.Count == 0 || m_Queue[0].owner == this)) return;
			Dictionary<AnimationState, AnimationState> copies = new Dictionary<AnimationState, AnimationState>();
			for (int i = 0; i < m_States.Count; i++) { AnimationState c = m_States[i].CopyFor(this); copies[m_States[i]] = c; m_States[i] = c; }
			for (int i = 0; i < m_Queue.Count; i++) { AnimationState c; m_Queue[i] = copies.TryGetValue(m_Queue[i], out c) ? c : m_Queue[i].CopyFor(this); }
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			return null;
		}

		AnimationState State(string name, AnimationClip withClip)
		{
			if (name == null) return null;
			AnimationState s = Find(name);
			if (s == null)
			{
				s = new AnimationState(this, name, withClip ?? new AnimationClip(name));
				m_States.Add(s);
			}
			return s;
		}

		// Brings every state up to the current game time, starting queued states whose turn has come.
		internal void Refresh()
		{
			Own();
			double now = Time.time;
			while (m_Queue.Count > 0)
			{
				AnimationState next = m_Queue[0];
				double start = double.NegativeInfinity;
				foreach (AnimationState s in m_States) if (s != next && s.playing) start = System.Math.Max(start, s.EndTime());
				if (start > now) break;
				if (double.IsNegativeInfinity(start)) start = now;
				foreach (AnimationState s in m_States) { s.AdvanceTo(start); if (s != next) { s.playing = false; s.localTime = 0f; } }
				m_Queue.RemoveAt(0);
				next.localTime = 0f;
				next.Start(start);
				if (m_Clip == null) m_Clip = next.clip;
			}
			foreach (AnimationState s in m_States) s.AdvanceTo(now);
		}

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in m_States)
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) s.StopNow();
		}

		// The animations whose clips have curves, posed by EngineHost each frame after Update: a playing clip at its time, a clip that has
		// run to its end at its last frame.
		internal static readonly List<Animation> posing = new List<Animation>();
		internal void Pose()
		{
			Refresh();
			bool playing = false;
			foreach (AnimationState s in m_States)
			{
				if (s.clip == null || s.clip.curves.Count == 0) continue;
				if (s.playing) { s.clip.Sample(gameObject, s.localTime); playing = true; }
				else if (s.ended) s.clip.Sample(gameObject, s.clip.length);
				s.ended = false;
			}
			if (!playing && m_Queue.Count == 0) posing.Remove(this);
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return m_Clip != null && Play(m_Clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			Refresh();
			// Any name plays here. An unknown one gets a fresh empty state and Play returns true,
			// whereas Unity logs an error and returns false when no clip of that name was added.
			AnimationState s = State(animation, null);
			m_Queue.Clear();
			StopOthers(s, mode);
			if (!s.playing) s.Start(Time.time);
			s.weight = 1f;
			if (!posing.Contains(this)) posing.Add(this);
			if (m_Clip == null) m_Clip = s.clip;
			return true;
		}

		/// <summary>
		/// Here fadeLength is ignored: the state plays at once at full weight and the others on its
		/// layer stop straight away, whereas Unity blends the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			Refresh();
			AnimationState s = State(animation, null);
			if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation, mode); s.localTime = 0f; return s; }
			m_Queue.Remove(s);
			m_Queue.Add(s);
			if (!posing.Contains(this)) posing.Add(this);
			return s;
		}
		/// <summary>
		/// As with CrossFade, the fade length is dropped. The queued state starts when its turn
		/// comes, with no blend.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

		public void Stop() { Refresh(); m_Queue.Clear(); foreach (AnimationState s in m_States) s.StopNow(); }
		public void Stop(string name)
		{
			Refresh();
			AnimationState s = Find(name);
			if (s != null) { s.StopNow(); m_Queue.Remove(s); }
		}

		public void Rewind() { Refresh(); foreach (AnimationState s in m_States) { s.localTime = 0f; s.syncedAt = Time.time; } }
		public void Rewind(string name)
		{
			Refresh();
			AnimationState s = Find(name);
			if (s != null) { s.localTime = 0f; s.syncedAt = Time.time; }
		}

		// Applies the current pose: the curves of the playing clips.
		public void Sample() { Refresh(); foreach (AnimationState s in m_States) if (s.playing && s.clip != null) s.clip.Sample(gameObject, s.localTime); }

		public bool IsPlaying(string name)
		{
			Refresh();
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			Own();
			AnimationState s = Find(newName);
			if (s != null) s.clip = clip;
			else m_States.Add(new AnimationState(this, newName, clip));
		}
		public AnimationClip GetClip(string name) { Own(); AnimationState s = Find(name); return s != null ? s.clip : null; }
		public int GetClipCount() { return m_States.Count; }

		public IEnumerator GetEnumerator() { Refresh(); return new List<AnimationState>(m_States).GetEnumerator(); }
	}
}
