using UnityEngine;

/// <summary>
/// Forwards one of this object's trigger events (enter, stay or exit) to a callback.
/// </summary>
public class ActionCollisionTrigger : MonoBehaviour
{
	public delegate void Callback (Collider c);

	public enum Event
	{
		Enter,
		Stay,
		Exit,
	}

	Callback callback;
	Event ev;

	public void setCallback (Callback c, Event e)
	{
		callback = c;
		ev = e;
	}

	void OnTriggerEnter (Collider c)
	{
		if (ev == Event.Enter && callback != null) callback (c);
	}

	void OnTriggerStay (Collider c)
	{
		if (ev == Event.Stay && callback != null) callback (c);
	}

	void OnTriggerExit (Collider c)
	{
		if (ev == Event.Exit && callback != null) callback (c);
	}
}
