// Stand-in for UnityEngine.AudioSource (Unity engine, not available here): holds the play settings and a play position that follows game
// time (a clip of known length that does not loop stops at its end; one of unknown length plays until Stop); no sound is made.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_Time;
		double m_SyncedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float panLevel { get; set; } = 1f;

		void Sync()
		{
			double now = Time.time;
			if (m_Playing && now > m_SyncedAt)
			{
				m_Time += (float)((now - m_SyncedAt) * pitch);
				float len = clip != null ? clip.length : 0f;
				if (len > 0f && m_Time >= len)
				{
					if (loop) m_Time %= len;
					else { m_Playing = false; m_Time = 0f; }
				}
			}
			m_SyncedAt = now;
		}

		public bool isPlaying { get { Sync(); return m_Playing; } }
		public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }

		public void Play() { Sync(); if (!m_Paused) m_Time = 0f; m_Playing = true; m_Paused = false; }
		public void Stop() { Sync(); m_Playing = false; m_Paused = false; m_Time = 0f; }
		public void Pause() { Sync(); if (m_Playing) { m_Playing = false; m_Paused = true; } }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
