// Stand-in for UnityEngine.ParticleSystem (Unity 4 particle system, not available here): the system's settings and its playback clock
// (following game time); no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		float m_Elapsed;	// seconds since Play, including the start delay
		double m_SyncedAt;

		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float playbackSpeed { get; set; } = 1f;

		void Sync()
		{
			double now = Time.time;
			if (m_Playing && now > m_SyncedAt)
			{
				m_Elapsed += (float)((now - m_SyncedAt) * playbackSpeed);
				if (!loop && m_Elapsed >= startDelay + duration + startLifetime) { m_Playing = false; m_Elapsed = 0f; }
			}
			m_SyncedAt = now;
		}

		// Playback position within the system's duration (0 while the start delay runs).
		public float time
		{
			get
			{
				Sync();
				float t = m_Elapsed - startDelay;
				if (t <= 0f) return 0f;
				if (loop) return duration > 0f ? t % duration : 0f;
				return System.Math.Min(t, duration);
			}
			set { Sync(); m_Elapsed = startDelay + value; }
		}

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public bool isPaused { get { Sync(); return m_Paused; } }

		ParticleSystem[] Children() { return gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Children()) p.PlayOne(); }
			else PlayOne();
		}
		void PlayOne() { Sync(); if (!m_Playing && !m_Paused) m_Elapsed = 0f; m_Playing = true; m_Paused = false; }

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Children()) p.StopOne(); }
			else StopOne();
		}
		void StopOne() { Sync(); m_Playing = false; m_Paused = false; m_Elapsed = 0f; }

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (withChildren) { foreach (ParticleSystem p in Children()) p.PauseOne(); }
			else PauseOne();
		}
		void PauseOne() { Sync(); if (m_Playing) { m_Playing = false; m_Paused = true; } }

		// Removes the particles: there are none to remove.
		public void Clear() { }
		public void Clear(bool withChildren) { }

		// Fast-forwards by t seconds (from the start when restart) and leaves the system paused, as Unity does.
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			if (withChildren) { foreach (ParticleSystem p in Children()) p.SimulateOne(t, restart); }
			else SimulateOne(t, restart);
		}
		void SimulateOne(float t, bool restart)
		{
			Sync();
			if (restart) m_Elapsed = 0f;
			m_Elapsed += t;
			m_Playing = false; m_Paused = true;
		}

	}
}
