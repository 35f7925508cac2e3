using UnityEngine;

/// <summary>Skill button of the battle HUD: its charge (0 used up .. 1 ready) shown as a fill.</summary>
public class Action2DSkillButton : MonoBehaviour
{
	public float value;

	/// <summary>Shows skill id's icon (the card icon "card_s_" + id) on the button.</summary>
	public void setIcon (int id, int weaponSubType)
	{
		Transform t = transform.Find ("Icon");
		UISprite s = t != null ? t.GetComponent<UISprite> () : null;
		if (s != null) s.spriteName = "card_s_" + id;
	}

	public void setValue (float v)
	{
		value = v;
		Transform t = transform.Find ("Gauge");
		UISprite s = t != null ? t.GetComponent<UISprite> () : null;
		if (s != null) s.fillAmount = v;
	}
}
