using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound of the action (battle) scene. Sound effects by id or file name (optionally delayed,
/// started by update()), one looped effect on SoundManager.KEY_SE_LOOP held by reference count,
/// the stage's ambient sound, and player voices.
/// The id table is the text resource Sound/ActionSeTable: one effect file name a line, the line
/// number (from 0) being the id.
/// </summary>
public class ActionSoundPlayer
{
	private const string TABLE_PATH = "Sound/ActionSeTable";

	private static ActionSoundPlayer instance = null;

	private class Delayed
	{
		public string name;
		public float time;
		public float vol;
		public bool loop;
	}

	private string[] mTable;
	private List<Delayed> mDelayed = new List<Delayed>();
	private Dictionary<string, int> mLoopCount = new Dictionary<string, int>();
	private string mLoopName;
	private string mAmbientName;
	private GameObject mAmbient;

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static ActionSoundPlayer get()
	{
		if (instance == null) {
			instance = new ActionSoundPlayer();
		}
		return instance;
	}

	private ActionSoundPlayer()
	{
		TextAsset text = Resources.Load(TABLE_PATH, typeof(TextAsset)) as TextAsset;
		mTable = (text != null) ? text.text.Replace("\r", "").Split('\n') : new string[0];
	}

	/// <summary>
	/// File name of effect id; null when the table has none.
	/// </summary>
	public string getFileName(int id)
	{
		if (id < 0 || id >= mTable.Length || mTable[id].Trim() == string.Empty) {
			Dorbetor.Log.w("ActionSoundPlayer: no SE id " + id);
			return null;
		}
		return mTable[id].Trim();
	}

	public void Play(int id, float delay = 0f, float vol = 1f, bool loop = false)
	{
		Play(getFileName(id), delay, vol, loop);
	}

	/// <summary>
	/// Plays effect name (e.g. "act_get01") after delay seconds at vol.
	/// </summary>
	public void Play(string name, float delay = 0f, float vol = 1f, bool loop = false)
	{
		if (string.IsNullOrEmpty(name)) { return; }
		if (delay > 0f) {
			Delayed d = new Delayed();
			d.name = name;
			d.time = Time.time + delay;
			d.vol = vol;
			d.loop = loop;
			mDelayed.Add(d);
			return;
		}
		PlayNow(name, vol, loop);
	}

	/// <summary>
	/// Starts the looped effect (one at a time); each call holds it once more.
	/// </summary>
	public void PlayLoop(string name)
	{
		if (string.IsNullOrEmpty(name)) { return; }
		int count;
		mLoopCount.TryGetValue(name, out count);
		mLoopCount[name] = count + 1;
		mLoopName = name;
		SoundManager.GetInstance().Play(SoundManager.KEY_SE_LOOP, SoundManager.VOL_SE, AudioClipQueue.PathOf(name), 1f, 1f, true, SoundManager.PlayMode.Normal, 0f);
	}

	/// <summary>
	/// Without a name every loop stops. With a name and force false, one hold of it is let go
	/// and it stops when none is left; with force it stops at once.
	/// </summary>
	public void StopLoop(string name = null, bool force = true)
	{
		if (name == null) {
			mLoopCount.Clear();
			mLoopName = null;
			SoundManager.GetInstance().Stop(SoundManager.KEY_SE_LOOP);
			return;
		}
		int count;
		mLoopCount.TryGetValue(name, out count);
		count = force ? 0 : count - 1;
		if (count > 0) {
			mLoopCount[name] = count;
			return;
		}
		mLoopCount.Remove(name);
		if (mLoopName == name) {
			mLoopName = null;
			SoundManager.GetInstance().Stop(SoundManager.KEY_SE_LOOP);
		}
	}

	/// <summary>
	/// The stage's ambient sound from the asset bundles: a clip loops on KEY_AMBIENT, a prefab
	/// (which carries its own sound) is put in the scene. An empty name only stops the last one.
	/// </summary>
	public void PlayAmbient(string name)
	{
		if (name == mAmbientName && (mAmbient != null || string.IsNullOrEmpty(name))) { return; }
		StopAmbient();
		mAmbientName = name;
		if (string.IsNullOrEmpty(name)) { return; }
		AssetbundleLoader2.getInstance().Load(name, (Object obj) => OnAmbientLoaded(name, obj));
	}

	private void OnAmbientLoaded(string name, Object obj)
	{
		// A newer PlayAmbient has replaced this one.
		if (name != mAmbientName || obj == null) { return; }
		if (obj is AudioClip) {
			SoundManager.GetInstance().Play(SoundManager.KEY_AMBIENT, SoundManager.VOL_BGM, (AudioClip)obj, 1f, 1f, true, SoundManager.PlayMode.Change, 0f);
		} else if (obj is GameObject) {
			mAmbient = (GameObject)Object.Instantiate(obj);
			mAmbient.name = name;
		}
	}

	private void StopAmbient()
	{
		SoundManager.GetInstance().Stop(SoundManager.KEY_AMBIENT);
		if (mAmbient != null) {
			Object.Destroy(mAmbient);
		}
		mAmbient = null;
	}

	public void StopBGM()
	{
		SoundManager.GetInstance().Stop(SoundManager.KEY_BGM);
	}

	/// <summary>
	/// A voice from the asset bundles on channel key (one voice channel per player).
	/// </summary>
	public void PlayVoice(string name, string key)
	{
		SoundManager.GetInstance().PlayAb(key, SoundManager.VOL_VOICE, name, false, SoundManager.PlayMode.Force);
	}

	/// <summary>
	/// Called every frame by ActionMain: starts the delayed effects whose time has come.
	/// </summary>
	public void update()
	{
		if (mDelayed.Count == 0) { return; }
		float now = Time.time;
		foreach (Delayed d in mDelayed.ToArray()) {
			if (now < d.time) { continue; }
			mDelayed.Remove(d);
			PlayNow(d.name, d.vol, d.loop);
		}
	}

	private void PlayNow(string name, float vol, bool loop)
	{
		if (loop) {
			PlayLoop(name);
			return;
		}
		SoundManager.GetInstance().PlayOneShot(SoundManager.KEY_SE, SoundManager.VOL_SE, AudioClipQueue.PathOf(name), vol, 1f);
	}
}
