// Stand-in for NGUI's UIEventTrigger (NGUI, not available here): runs delegate lists on the UI events its object receives, with UIEventTrigger.current set meanwhile.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null || !enabled) return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }
	void OnClick() { Run(onClick); }
}
