using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays BGM, sound effects and voices through AudioSources on child objects of its own object,
/// which survives scene loads.
/// A key names a channel: Play on a key reuses that key's source; one-shots get a source of their
/// own and are let go when they end. A volume key names the volume a source follows (set from
/// LocalSaveData); the source volume is the requested volume times that volume.
/// Sources that have stopped are cleaned up every frame unless cleanup is paused, so a caller that
/// keeps a returned AudioSource finds it null once it has been let go.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
	public const string KEY_BGM = "BGM";
	public const string KEY_SE = "SE";
	public const string KEY_VOICE = "VOICE";
	public const string KEY_AMBIENT = "AMBIENT";
	public const string KEY_SE_LOOP = "SE_LOOP";

	public const string VOL_BGM = "VOL_BGM";
	public const string VOL_SE = "VOL_SE";
	public const string VOL_VOICE = "VOL_VOICE";

	/// <summary>
	/// How a Play on a channel treats what the channel is playing.
	/// </summary>
	public enum PlayMode
	{
		Normal,	// starts the clip; if the channel is already playing this clip it keeps playing
		Change,	// fades the current clip out, then starts the new one (the same clip keeps playing)
		Force,	// stops the channel and starts the clip from the beginning
	}

	/// <summary>
	/// Length of the fade-out of PlayMode.Change, in seconds.
	/// </summary>
	public const float FADE_TIME = 0.5f;

	private class Source
	{
		public string key;
		public string volKey;
		public AudioSource audio;
		public float vol = 1f;
		public bool oneTime;		// own source for one play
		public bool simple;			// made by SimplePlaySE / SimplePlayAB
		public float startAt = -1f;	// delayed start (Time.time), -1: none
		public float playedAt;
		public float fade;			// remaining fade-out (Change)
		public AudioClip next;
		public float nextVol, nextPitch;
		public bool nextLoop;
	}

	private class Pending
	{
		public AudioAssetCallBack cb;
		public AudioAssetCallBack.Data data;
		public string key;
		public string volKey;
		public bool loop;
		public PlayMode mode;
		public bool simple;
	}

	private List<Source> mSources = new List<Source>();
	private List<Pending> mPending = new List<Pending>();
	private Dictionary<string, float> mVolumes = new Dictionary<string, float>();
	private float mDefaultVolume = 1f;
	private Dictionary<SoundControlAudioSource, float> mControlled = new Dictionary<SoundControlAudioSource, float>();
	private AudioClipQueue mClips = new AudioClipQueue();
	private bool mCleanUpPaused;
	private Camera mCamera;

	/// <summary>
	/// False while a sound requested from an asset bundle has not arrived yet.
	/// </summary>
	public bool isReady
	{
		get { return mPending.Count == 0; }
	}

	void Awake()
	{
		LocalSaveData save = Singleton<LocalSaveData>.GetInstance();
		mVolumes[VOL_BGM] = save.m_soundVolBgm;
		mVolumes[VOL_SE] = save.m_soundVolSe;
		mVolumes[VOL_VOICE] = save.m_soundVolVoice;
		mDefaultVolume = save.m_soundVolSe;
	}

	void Update()
	{
		float now = Time.time;
		foreach (Source s in mSources.ToArray())
		{
			if (s.audio == null) { mSources.Remove(s); continue; }

			if (s.startAt >= 0f && now >= s.startAt)
			{
				s.startAt = -1f;
				s.playedAt = now;
				s.audio.Play();
			}
			if (s.fade > 0f)
			{
				s.fade -= Time.deltaTime;
				if (s.fade <= 0f)
				{
					s.fade = 0f;
					StartClip(s, s.next, s.nextVol, s.nextPitch, s.nextLoop, 0f);
					s.next = null;
				}
				else
				{
					s.audio.volume = s.vol * GetVolume(s.volKey) * (s.fade / FADE_TIME);
				}
			}
		}

		foreach (Pending p in mPending.ToArray())
		{
			if (!p.cb.IsReady) { continue; }
			mPending.Remove(p);
			if (p.data.clip == null) { continue; }
			if (p.simple) { PlayOneTime(p.key, p.volKey, p.data.clip, 1f, 1f, 0f, true); }
			else { Play(p.key, p.volKey, p.data.clip, 1f, 1f, p.loop, p.mode); }
		}

		if (!mCleanUpPaused)
		{
			foreach (Source s in mSources.ToArray())
			{
				if (IsFinished(s)) { Remove(s); }
			}
		}
	}

	void LateUpdate()
	{
		// The sources follow the attached camera, where the listener is.
		if (mCamera != null)
		{
			transform.position = mCamera.transform.position;
		}
	}

	// ---------------------------------------------------------------- play

	/// <summary>
	/// Plays a Resources clip on channel key.
	/// </summary>
	public AudioSource Play(string key, string volKey, string path, float vol = 1f, float pitch = 1f, bool loop = false, PlayMode mode = PlayMode.Normal, float delay = 0f)
	{
		return Play(key, volKey, mClips.Get(path), vol, pitch, loop, mode, delay);
	}

	/// <summary>
	/// Plays a clip on channel key and returns the channel's source.
	/// </summary>
	public AudioSource Play(string key, string volKey, AudioClip clip, float vol = 1f, float pitch = 1f, bool loop = false, PlayMode mode = PlayMode.Normal, float delay = 0f)
	{
		Source s = mSources.Find(x => !x.oneTime && x.key == key);
		if (s == null) { s = NewSource(key, volKey, false); }
		s.volKey = volKey;

		bool same = clip != null && s.audio.clip != null && s.audio.clip.name == clip.name && s.audio.isPlaying;
		if (same && mode != PlayMode.Force)
		{
			s.vol = vol;
			s.audio.loop = loop;
			ApplyVolume(s);
			return s.audio;
		}
		if (mode == PlayMode.Change && s.audio.isPlaying)
		{
			if (s.fade <= 0f) { s.fade = FADE_TIME; }
			s.next = clip;
			s.nextVol = vol;
			s.nextPitch = pitch;
			s.nextLoop = loop;
			return s.audio;
		}
		s.fade = 0f;
		s.next = null;
		StartClip(s, clip, vol, pitch, loop, delay);
		return s.audio;
	}

	/// <summary>
	/// Loads a clip from the asset bundles ("Sound/" + name) and plays it on channel key when it
	/// arrives.
	/// </summary>
	public void PlayAb(string key, string volKey, string name, bool loop = false, PlayMode mode = PlayMode.Normal)
	{
		RequestAb(key, volKey, name, loop, mode, false);
	}

	/// <summary>
	/// A sound effect from Resources on a source of its own (SE channel and volume).
	/// </summary>
	public AudioSource PlayOneShot(string path, float vol = 1f, float pitch = 1f)
	{
		return PlayOneShot(KEY_SE, VOL_SE, path, vol, pitch);
	}

	public AudioSource PlayOneShot(string key, string volKey, string path, float vol = 1f, float pitch = 1f)
	{
		return PlayOneShot(key, volKey, mClips.Get(path), vol, pitch);
	}

	public AudioSource PlayOneShot(string key, string volKey, AudioClip clip, float vol = 1f, float pitch = 1f)
	{
		return PlayOneTime(key, volKey, clip, vol, pitch, 0f, false);
	}

	/// <summary>
	/// A sound effect from Resources that starts after delay seconds.
	/// </summary>
	public AudioSource PlayDelayed(string path, float delay)
	{
		return PlayOneTime(KEY_SE, VOL_SE, mClips.Get(path), 1f, 1f, delay, false);
	}

	/// <summary>
	/// A sound effect from Resources, after delay seconds; SimpleOneTimeCleanUp cuts it off.
	/// </summary>
	public AudioSource SimplePlaySE(string path, float delay = 0f)
	{
		return PlayOneTime(KEY_SE, VOL_SE, mClips.Get(path), 1f, 1f, delay, true);
	}

	/// <summary>
	/// A sound effect from the asset bundles on a source of its own; SimpleOneTimeCleanUp cuts it
	/// off.
	/// </summary>
	public void SimplePlayAB(string name)
	{
		RequestAb(KEY_SE, VOL_SE, name, false, PlayMode.Normal, true);
	}

	/// <summary>
	/// Stops everything on channel key (its one-shots too) and drops its sounds still loading.
	/// </summary>
	public void Stop(string key)
	{
		foreach (Source s in mSources)
		{
			if (s.key != key || s.audio == null) { continue; }
			s.startAt = -1f;
			s.fade = 0f;
			s.next = null;
			s.audio.Stop();
		}
		mPending.RemoveAll(p => p.key == key);
	}

	// ---------------------------------------------------------------- volume

	/// <summary>
	/// Sets the volume (0..1) of a volume key.
	/// </summary>
	public void SetVolume(string volKey, float volume)
	{
		mVolumes[volKey] = volume;
	}

	/// <summary>
	/// Sets the volume of every volume key that has none of its own.
	/// </summary>
	public void SetVolume(float volume)
	{
		mDefaultVolume = volume;
	}

	public float GetVolume(string volKey)
	{
		float volume;
		if (volKey != null && mVolumes.TryGetValue(volKey, out volume)) { return volume; }
		return mDefaultVolume;
	}

	/// <summary>
	/// Applies the current volume to the sources whose key or volume key is name.
	/// </summary>
	public void ResetSoundSourceVolume(string name)
	{
		foreach (Source s in mSources)
		{
			if (s.audio != null && (s.key == name || s.volKey == name)) { ApplyVolume(s); }
		}
		foreach (KeyValuePair<SoundControlAudioSource, float> kv in mControlled)
		{
			if (kv.Key != null && kv.Key.VolumeKey == name) { ApplyVolume(kv.Key, kv.Value); }
		}
	}

	public void ResetSoundSourceVolumeAll()
	{
		foreach (Source s in mSources)
		{
			if (s.audio != null) { ApplyVolume(s); }
		}
		foreach (KeyValuePair<SoundControlAudioSource, float> kv in mControlled)
		{
			if (kv.Key != null) { ApplyVolume(kv.Key, kv.Value); }
		}
	}

	/// <summary>
	/// Takes an AudioSource of a scene or prefab under volume control. Its volume was already
	/// scaled by its key's volume; the volume before that is kept to scale again.
	/// </summary>
	public void AddAudioSource(SoundControlAudioSource control)
	{
		float volume = GetVolume(control.VolumeKey);
		mControlled[control] = (volume > 0f) ? control.target.volume / volume : 1f;
	}

	public void DelAudioSource(SoundControlAudioSource control)
	{
		mControlled.Remove(control);
	}

	// ---------------------------------------------------------------- other

	/// <summary>
	/// Keeps the sound kind's clips loaded (see AudioClipQueue).
	/// </summary>
	public void PreLoad(AudioClipQueue.TYPE type)
	{
		AudioClipQueue.PreLoad(type);
	}

	public void AttachCamera(Camera camera)
	{
		mCamera = camera;
	}

	public void DetachCamera()
	{
		mCamera = null;
		transform.position = Vector3.zero;
	}

	/// <summary>
	/// Stopped sources are kept (for callers holding them) until ResumeCleanUp.
	/// </summary>
	public void PauseCleanUp()
	{
		mCleanUpPaused = true;
	}

	public void ResumeCleanUp()
	{
		mCleanUpPaused = false;
	}

	/// <summary>
	/// Cuts off the sounds of SimplePlaySE / SimplePlayAB now and lets go of the clips not kept
	/// by PreLoad.
	/// </summary>
	public void SimpleOneTimeCleanUp()
	{
		foreach (Source s in mSources.ToArray())
		{
			if (s.simple) { Remove(s); }
		}
		mPending.RemoveAll(p => p.simple);
		AudioClipQueue.Release();
	}

	// ---------------------------------------------------------------- inner

	private void RequestAb(string key, string volKey, string name, bool loop, PlayMode mode, bool simple)
	{
		Pending p = new Pending();
		p.key = key;
		p.volKey = volKey;
		p.loop = loop;
		p.mode = mode;
		p.simple = simple;
		// Without a play key the callback only fetches; Update plays the clip when it is ready.
		p.cb = new AudioAssetCallBack(ref p.data, name);
		mPending.Add(p);
	}

	private AudioSource PlayOneTime(string key, string volKey, AudioClip clip, float vol, float pitch, float delay, bool simple)
	{
		Source s = NewSource(key, volKey, true);
		s.simple = simple;
		StartClip(s, clip, vol, pitch, false, delay);
		return s.audio;
	}

	private Source NewSource(string key, string volKey, bool oneTime)
	{
		GameObject go = new GameObject(key);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		Source s = new Source();
		s.key = key;
		s.volKey = volKey;
		s.oneTime = oneTime;
		s.audio = go.AddComponent<AudioSource>();
		s.audio.playOnAwake = false;
		mSources.Add(s);
		return s;
	}

	private void StartClip(Source s, AudioClip clip, float vol, float pitch, bool loop, float delay)
	{
		s.audio.Stop();
		s.audio.clip = clip;
		s.audio.pitch = pitch;
		s.audio.loop = loop;
		s.vol = vol;
		ApplyVolume(s);
		if (clip == null) { s.startAt = -1f; return; }
		if (delay > 0f)
		{
			s.startAt = Time.time + delay;
		}
		else
		{
			s.startAt = -1f;
			s.playedAt = Time.time;
			s.audio.Play();
		}
	}

	private void ApplyVolume(Source s)
	{
		s.audio.volume = s.vol * GetVolume(s.volKey);
	}

	private void ApplyVolume(SoundControlAudioSource control, float baseVolume)
	{
		control.target.volume = baseVolume * GetVolume(control.VolumeKey);
		control.target.mute = control.target.volume <= 0.01f;
	}

	/// <summary>
	/// Not waiting to start or fading, and not playing. A one-shot whose clip length is unknown
	/// counts as ended from the frame after it started.
	/// </summary>
	private bool IsFinished(Source s)
	{
		if (s.startAt >= 0f || s.fade > 0f) { return false; }
		if (!s.audio.isPlaying) { return true; }
		return s.oneTime && (s.audio.clip == null || s.audio.clip.length <= 0f) && Time.time > s.playedAt;
	}

	private void Remove(Source s)
	{
		mSources.Remove(s);
		if (s.audio != null)
		{
			s.audio.Stop();
			Object.Destroy(s.audio.gameObject);
		}
	}
}
