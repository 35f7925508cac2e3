using UnityEngine;

/// <summary>
/// One player plate of the battle HUD (slots 0..3 of Action2D): name, level, HP and SP bars,
/// status icon and text, chat balloon and typing mark, ghost mark, and the player's part in the
/// meeting room. Widgets are the children named below.
/// </summary>
public class Action2DPlayer : MonoBehaviour
{
	public int id;
	public int userId;
	public string userIdStr;
	/// <summary>Name plate that follows the player in the field.</summary>
	public GameObject chara_name;
	public bool Awaked;

	UILabel name_label;
	UILabel level_label;
	UISlider hp_bar;
	UISlider sp_bar;
	UILabel hp_label;
	UISprite status_icon;
	UILabel status_text;
	UILabel chat_label;
	GameObject chat;
	GameObject typing;
	GameObject ghost_mark;
	bool ghost;
	bool restarted;
	ActionPlayer player;

	public void Awake ()
	{
		if (Awaked) return;
		Awaked = true;
		// The slot index (0..3, Action2D's player array) is one less than the number the plate's name
		// ends with (Player1..Player4, as the meeting room's slots are named).
		string n = gameObject.name;
		int i = n.Length;
		while (i > 0 && char.IsDigit (n [i - 1])) --i;
		if (i < n.Length && int.TryParse (n.Substring (i), out id)) --id;
		name_label = widget<UILabel> ("Name");
		level_label = widget<UILabel> ("Level");
		hp_bar = widget<UISlider> ("HP");
		hp_label = widget<UILabel> ("HP/Label");
		sp_bar = widget<UISlider> ("SP");
		status_icon = widget<UISprite> ("Status");
		status_text = widget<UILabel> ("StatusText");
		chat_label = widget<UILabel> ("Chat/Label");
		Transform t = transform.Find ("Chat");
		chat = t != null ? t.gameObject : null;
		t = transform.Find ("Typing");
		typing = t != null ? t.gameObject : null;
		t = transform.Find ("Ghost");
		ghost_mark = t != null ? t.gameObject : null;
		t = transform.Find ("CharaName");
		if (chara_name == null && t != null) chara_name = t.gameObject;
	}

	T widget<T> (string path) where T : Component
	{
		Transform t = transform.Find (path);
		return t != null ? t.GetComponent<T> () : null;
	}

	public void setName (string n, string user_id, bool g, string icon, int level, int actor_score, bool isTutorial, ActionPlayer p)
	{
		userIdStr = user_id;
		int.TryParse (user_id, out userId);
		player = p;
		restarted = false;
		setName (n);
		if (level_label != null) level_label.text = level.ToString ();
		setGhost (g);
	}

	public void setName (string n)
	{
		if (name_label != null) name_label.text = n;
		if (chara_name != null) {
			UILabel l = chara_name.GetComponentInChildren<UILabel> ();
			if (l != null) l.text = n;
		}
	}

	public void setHP (int val, int max, bool once)
	{
		if (hp_bar != null) hp_bar.value = max > 0 ? (float)val / max : 0f;
		if (hp_label != null) hp_label.text = val + "/" + max;
	}

	public void setSP (int val, int max, bool once)
	{
		if (sp_bar != null) sp_bar.value = max > 0 ? (float)val / max : 0f;
	}

	/// <summary>Ailment icon: val is the StatusTrouble value, -1 hides it.</summary>
	public void setStatusIcon (int val)
	{
		if (status_icon == null) return;
		status_icon.gameObject.SetActive (val >= 0);
		if (val >= 0) status_icon.spriteName = string.Format ("StatusIcon_{0:00}", val);
	}

	public void setStatusText (int textId, int val)
	{
		if (status_text != null) status_text.text = val.ToString ();
	}

	public void setChatMessage (string msg, bool auto)
	{
		if (chat_label != null) chat_label.text = msg;
		if (chat != null) chat.SetActive (!string.IsNullOrEmpty (msg));
	}

	public void setIsTyping (bool t)
	{
		if (typing != null) typing.SetActive (t);
	}

	public void setGhost (bool g)
	{
		ghost = g;
		if (ghost_mark != null) ghost_mark.SetActive (g);
	}

	public bool isGhost ()
	{
		return ghost;
	}

	/// <summary>Places this player's plate in the meeting room beside its model, with its battle results, and shows
	/// the player's slot among the meeting room's players (Bottom/Players/Player1..4) with the name that the Good
	/// exchange reads from it.</summary>
	public void startMeetingRoom (Transform room, Transform image, Vector3 modelPos, ActionSettings.Result.PlayerInfo max, ActionSettings.Result.PlayerInfo mine)
	{
		restarted = false;
		transform.position = modelPos;
		Transform slot = image.Find ("Bottom/Players/Player" + (id + 1));
		slot.gameObject.SetActive (true);
		slot.Find ("base/name/Label").GetComponent<UILabel> ().text = name_label != null ? name_label.text : "";
		UILabel l = widget<UILabel> ("Result/Damage");
		if (l != null) l.text = mine.damage.ToString ();
		l = widget<UILabel> ("Result/Heal");
		if (l != null) l.text = mine.heal.ToString ();
		l = widget<UILabel> ("Result/Support");
		if (l != null) l.text = mine.support.ToString ();
	}

	public void enterResult ()
	{
		restarted = false;
	}

	public void enterMeetingRoom (int level)
	{
		if (level_label != null) level_label.text = level.ToString ();
	}

	public void restart ()
	{
		restarted = true;
	}

	public bool isRestarted ()
	{
		return restarted;
	}

	/// <summary>Dungeon mode shows the HP and SP bars; the meeting room hides them.</summary>
	public void setMode (Action2D.Mode mode)
	{
		bool d = mode == Action2D.Mode.Dungeon;
		if (hp_bar != null) hp_bar.gameObject.SetActive (d);
		if (sp_bar != null) sp_bar.gameObject.SetActive (d);
	}

	/// <summary>Shows the "good" mark another player gave in the meeting room.</summary>
	public void meetingGood ()
	{
		Transform t = transform.Find ("Good");
		if (t != null) t.gameObject.SetActive (true);
	}

	public void exit ()
	{
		gameObject.SetActive (false);
		if (chara_name != null) chara_name.SetActive (false);
	}
}
