using UnityEngine;
using System.Collections.Generic;
using ARPG.Action;

/// <summary>
/// Attack hit boxes of a model: the colliders under owner (or, when the model has none, one box
/// made in front of it at the weapon's offset: on its -z, as the game turns each model 180
/// degrees to face its character's forward), put on the attack layer as triggers that report
/// hits to the callback. setActive turns all of them, or the listed ones, on or off.
/// </summary>
public class AttackCollision
{
	/// <summary>Weapon whose reach places the made box: its distance in front of the owner.</summary>
	public enum Offset
	{
		None,
		Sword,
		Wand,
		Sonicwand,
	}

	static readonly float[] OFFSET_Z = { 0.5f, 1.0f, 1.2f, 1.5f };

	readonly List<Collider> colliders = new List<Collider> ();
	readonly List<ActionCollisionTrigger> triggers = new List<ActionCollisionTrigger> ();
	readonly List<Vector3> base_scale = new List<Vector3> ();
	Vector3 default_scale = Vector3.one;

	public AttackCollision (Transform owner, ActionCollisionTrigger.Callback hit, Layer.ID layer, Offset ofst)
	{
		colliders.AddRange (owner.GetComponentsInChildren<Collider> (true));
		if (colliders.Count == 0) {
			GameObject o = new GameObject ("AttackCollision");
			o.transform.parent = owner;
			o.transform.localPosition = new Vector3 (0f, 1f, -OFFSET_Z [(int)ofst]);
			o.transform.localRotation = Quaternion.identity;
			colliders.Add (o.AddComponent<BoxCollider> ());
		}
		foreach (Collider c in colliders) {
			c.isTrigger = true;
			c.gameObject.layer = (int)layer;
			ActionCollisionTrigger t = c.gameObject.GetComponent<ActionCollisionTrigger> ();
			if (t == null) t = c.gameObject.AddComponent<ActionCollisionTrigger> ();
			t.setCallback (hit, ActionCollisionTrigger.Event.Enter);
			triggers.Add (t);
			base_scale.Add (c.transform.localScale);
		}
		setActive (false);
	}

	/// <summary>
	/// Turns the hit boxes on or off: all of them, or those whose indices are listed; with seq
	/// 0 or more only list[seq] (wrapping).
	/// </summary>
	public void setActive (bool on, IList<int> list = null, int seq = -1)
	{
		for (int i = 0; i < colliders.Count; ++i) {
			bool use = list == null || list.Count == 0 || (seq >= 0 ? list [seq % list.Count] == i : list.Contains (i));
			colliders [i].enabled = on && use;
		}
	}

	/// <summary>Gives the hit boxes a new hit callback and turns them on or off.</summary>
	public void resetActive (bool on, ActionCollisionTrigger.Callback hit)
	{
		foreach (ActionCollisionTrigger t in triggers) {
			t.setCallback (hit, ActionCollisionTrigger.Event.Enter);
		}
		setActive (on);
	}

	public void setScale (Vector3 s)
	{
		for (int i = 0; i < colliders.Count; ++i) {
			colliders [i].transform.localScale = Vector3.Scale (base_scale [i], s);
		}
	}

	public void setDefaultScale (Vector3 s)
	{
		default_scale = s;
		resetScale ();
	}

	public void resetScale ()
	{
		setScale (default_scale);
	}
}
