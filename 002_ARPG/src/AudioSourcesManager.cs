using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AudioSources of one object (an enemy), found among its children by clip name or, failing
/// that, by object name. A name it lacks gets a child source with the clip from Resources.
/// Play follows the SE volume.
/// </summary>
public class AudioSourcesManager : MonoBehaviour
{
	private Dictionary<string, AudioSource> mSources;
	private Dictionary<AudioSource, float> mBaseVolume = new Dictionary<AudioSource, float>();

	public AudioSource Get(string name)
	{
		if (mSources == null) {
			mSources = new Dictionary<string, AudioSource>();
			foreach (AudioSource s in GetComponentsInChildren<AudioSource>(true)) {
				string key = (s.clip != null) ? s.clip.name : s.gameObject.name;
				if (!mSources.ContainsKey(key)) { mSources.Add(key, s); }
			}
		}
		AudioSource source;
		if (!mSources.TryGetValue(name, out source) || source == null) {
			GameObject go = new GameObject(name);
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = new AudioClipQueue().Get(AudioClipQueue.PathOf(name));
			mSources[name] = source;
		}
		return source;
	}

	public void Play(string name)
	{
		AudioSource source = Get(name);
		float baseVolume;
		if (!mBaseVolume.TryGetValue(source, out baseVolume)) {
			baseVolume = source.volume;
			mBaseVolume.Add(source, baseVolume);
		}
		source.volume = baseVolume * SoundManager.GetInstance().GetVolume(SoundManager.VOL_SE);
		source.Play();
	}
}
