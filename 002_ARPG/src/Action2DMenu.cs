using UnityEngine;

/// <summary>Pause menu of the battle HUD: stage name and the treasures found so far.</summary>
public class Action2DMenu : MonoBehaviour
{
	public UILabel stage;

	void Awake ()
	{
		if (stage == null) {
			Transform t = transform.Find ("Stage");
			if (t != null) stage = t.GetComponent<UILabel> ();
		}
	}

	/// <summary>Opens the menu showing the count of each treasure rank from r.</summary>
	public void Open (Action2D.Result r)
	{
		gameObject.SetActive (true);
		int[] n = r.getResult ();
		for (int i = 0; i < n.Length; ++i) {
			Transform t = transform.Find ("Treasure/" + i);
			UILabel l = t != null ? t.GetComponent<UILabel> () : null;
			if (l != null) l.text = n [i].ToString ();
		}
	}

	/// <summary>Closes the menu. An open menu paused the run (Action2D.openMenu), which goes on again.</summary>
	public void Close ()
	{
		if (gameObject.activeSelf) ActionMain.getInstance ().setPause (false);
		gameObject.SetActive (false);
	}
}
