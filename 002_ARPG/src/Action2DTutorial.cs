using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial window of the battle HUD (also used over the gacha): Open shows the tips of one
/// page (ActionTutorial), a click steps through them, and after the last one the window closes.
/// canSkip is true once the whole page has been seen.
/// </summary>
public class Action2DTutorial : MonoBehaviour
{
	public bool isOpen;
	public bool canSkip;

	List<ActionTutorial.Tips> page;
	int index;

	public void init ()
	{
		isOpen = false;
		canSkip = false;
		gameObject.SetActive (false);
	}

	public void Open (int type)
	{
		page = ActionTutorial.getTips (type);
		index = 0;
		isOpen = true;
		canSkip = page.Count <= 1;
		gameObject.SetActive (true);
		show ();
	}

	public void Close ()
	{
		isOpen = false;
		gameObject.SetActive (false);
	}

	void OnClick ()
	{
		if (!isOpen) return;
		if (++index >= page.Count) {
			Close ();
			return;
		}
		if (index == page.Count - 1) canSkip = true;
		show ();
	}

	void show ()
	{
		ActionTutorial.Tips t = index < page.Count ? page [index] : null;
		set ("Title", t == null ? string.Empty : t.title);
		set ("Info", t == null ? string.Empty : t.info);
	}

	void set (string path, string text)
	{
		Transform tr = transform.Find (path);
		UILabel l = tr != null ? tr.GetComponent<UILabel> () : null;
		if (l != null) l.text = text;
	}
}
