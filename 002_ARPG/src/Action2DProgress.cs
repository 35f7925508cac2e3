using UnityEngine;

/// <summary>Stage banner of the battle HUD: stage title and progress.</summary>
public class Action2DProgress : MonoBehaviour
{
	public void setText (string title, string progress)
	{
		set ("Title", title);
		set ("Progress", progress);
	}

	void set (string path, string text)
	{
		Transform t = transform.Find (path);
		UILabel l = t != null ? t.GetComponent<UILabel> () : null;
		if (l != null) l.text = text;
	}
}
