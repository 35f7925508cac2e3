// Stand-in for NGUI's NGUITools (NGUI, not available here): helpers to find components up the hierarchy, test activity, add children and sprites, and play UI sounds (no audio here).
using UnityEngine;

public static class NGUITools
{
	// The first T on go or its parents. Where none exists and the top object stands for missing scene data, the top object gets one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T found = FindInParentsOnly<T>(go.transform);
		if (found != null) return found;
		GameObject top = go.transform.root.gameObject;
		return top.placeholder ? top.GetComponent<T>() : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component { return trans != null ? FindInParents<T>(trans.gameObject) : null; }

	internal static T FindInParentsOnly<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T[] comps = t.gameObject.GetComponents<T>();
			if (comps.Length > 0) return comps[0];
		}
		return null;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// A new child object holding a sprite of the atlas, drawn above the other widgets under go.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = 0;
		if (go != null) foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
		GameObject child = AddChild(go);
		child.name = "Sprite";
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.depth = depth;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }
}
