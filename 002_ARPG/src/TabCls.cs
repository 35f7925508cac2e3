using UnityEngine;

/// <summary>
/// A tab button of the character-creation screen: the child of the tab bar with the given name. A
/// click goes to the handler; the current tab is marked by its "On" child.
/// </summary>
public class TabCls {
	private GameObject mOn;
	private bool mEnable;

	public TabCls(Transform tabs, string name, VoidDelegate onClick) {
		Transform btn = tabs.Find(name);
		EventListener.Get(btn.gameObject).mOnClick = onClick;
		mOn = btn.Find("On").gameObject;
		enable = false;
	}

	public bool enable {
		get { return mEnable; }
		set {
			mEnable = value;
			mOn.SetActive(value);
		}
	}
}
