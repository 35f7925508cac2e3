using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared cache of sound clips loaded from Resources by path ("Sound/SeSystem/sys_touch01").
/// Clips of a preloaded kind (folder) stay; the others are let go by Release, which the sound
/// manager calls when a screen cleans up its one-time sounds.
/// </summary>
public class AudioClipQueue
{
	/// <summary>
	/// Kind of sound, by folder.
	/// </summary>
	public enum TYPE
	{
		SYS = 0,	// Sound/SeSystem/
		MENU,		// Sound/SeMenu/
	}

	private static readonly string[] FOLDER = { "Sound/SeSystem/", "Sound/SeMenu/" };

	private static Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();
	private static List<TYPE> mResident = new List<TYPE>();

	public AudioClipQueue()
	{
	}

	/// <summary>
	/// The clip at a Resources path, loaded on first use; null when there is none.
	/// </summary>
	public AudioClip Get(string path)
	{
		AudioClip clip;
		if (mClips.TryGetValue(path, out clip) && clip != null) { return clip; }

		clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			Dorbetor.Log.e("AudioClipQueue: no clip " + path);
			return null;
		}
		mClips[path] = clip;
		return clip;
	}

	/// <summary>
	/// Keeps the clips of this kind loaded from now on (Release leaves them).
	/// </summary>
	public static void PreLoad(TYPE type)
	{
		if (!mResident.Contains(type)) { mResident.Add(type); }
	}

	/// <summary>
	/// Lets go of every cached clip that is not of a preloaded kind.
	/// </summary>
	public static void Release()
	{
		List<string> drop = new List<string>();
		foreach (string path in mClips.Keys)
		{
			bool keep = false;
			foreach (TYPE type in mResident)
			{
				if (path.StartsWith(FOLDER[(int)type])) { keep = true; }
			}
			if (!keep) { drop.Add(path); }
		}
		foreach (string path in drop)
		{
			if (mClips[path] != null) { Resources.UnloadAsset(mClips[path]); }
			mClips.Remove(path);
		}
	}

	/// <summary>
	/// Resources path of a sound effect by its file name prefix: act_ in SeAction, menu_ in
	/// SeMenu, sys_ in SeSystem (others in SeAction).
	/// </summary>
	public static string PathOf(string seName)
	{
		if (seName.StartsWith("menu_")) { return "Sound/SeMenu/" + seName; }
		if (seName.StartsWith("sys_")) { return "Sound/SeSystem/" + seName; }
		return "Sound/SeAction/" + seName;
	}
}
