// Stand-in for UnityEngine.AnimationState (Unity engine, not available here): play state of one clip in an Animation.
// Time runs lazily from Time.time: a playing state's time is its time at the last sync plus the game time since, times speed.
namespace UnityEngine
{
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		internal bool ended;   // ran to its end since the last pose
		internal float localTime;
		internal double syncedAt;
		float m_Speed = 1f;
		WrapMode m_WrapMode;
		bool m_WrapSet;

		internal AnimationState(Animation owner, string name, AnimationClip clip) { this.owner = owner; this.name = name; this.clip = clip; syncedAt = Time.time; }
		internal AnimationState CopyFor(Animation newOwner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = newOwner;
			return s;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public WrapMode wrapMode
		{
			get
			{
				if (m_WrapSet) return m_WrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return owner != null ? owner.wrapMode : WrapMode.Default;
			}
			set { Refresh(); m_WrapMode = value; m_WrapSet = true; }
		}

		public bool enabled
		{
			get { Refresh(); return playing; }
			set { Refresh(); if (value && !playing) { playing = true; syncedAt = Time.time; } else if (!value) playing = false; }
		}

		public float time
		{
			get { Refresh(); return localTime; }
			set { Refresh(); localTime = value; syncedAt = Time.time; }
		}

		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		public float speed
		{
			get { return m_Speed; }
			set { Refresh(); m_Speed = value; }
		}

		public float normalizedSpeed
		{
			get { float l = length; return l > 0f ? m_Speed / l : m_Speed; }
			set { float l = length; speed = l > 0f ? value * l : value; }
		}

		public static implicit operator bool(AnimationState state) { return state != null; }

		void Refresh() { if (owner != null) owner.Refresh(); else AdvanceTo(Time.time); }

		bool Stops { get { WrapMode w = wrapMode; return w == WrapMode.Once || w == WrapMode.Default; } }
		bool Loops { get { WrapMode w = wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong; } }

		// Game time at which this state reaches its end (stops, or holds its last frame); +inf for loops.
		internal double EndTime()
		{
			if (!playing) return double.NegativeInfinity;
			if (Loops || m_Speed <= 0f) return double.PositiveInfinity;
			return syncedAt + System.Math.Max(0f, length - localTime) / m_Speed;
		}

		internal void AdvanceTo(double now)
		{
			if (!playing || now <= syncedAt) { if (!playing) syncedAt = now; return; }
			localTime += (float)((now - syncedAt) * m_Speed);
			syncedAt = now;
			if (!Stops) return;
			float l = length;
			bool ended = m_Speed > 0f ? (l > 0f ? localTime >= l : localTime > 0f) : (m_Speed < 0f && localTime < 0f);
			if (ended) { playing = false; localTime = 0f; this.ended = true; }
		}

		internal void Start(double at)
		{
			playing = true;
			syncedAt = at;
		}

		internal void StopNow() { playing = false; localTime = 0f; syncedAt = Time.time; }
	}
}
