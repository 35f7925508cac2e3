/*
 * Holds the friend search form: the name, level and ID input fields, and a keyboard/gamepad view
 * over its own buttons and the shared friend page header. Showing it plays the tweeners forward
 * and either registers the FRND_SEARCH view (first time) or restarts it. Hiding it disables
 * keyboard navigation until the next view, reverses the tweeners and deactivates the object at
 * once. Whichever input field is active decides the search type, both for reading and for writing
 * text.
 */
using UnityEngine;

public class FriendSearchInput : MonoBhvEx
{
	public UITweener[] ActiveTweeners;

	public UIInput m_InputName;

	public UIInput m_InputLevel;

	public UIInput m_InputID;

	protected override void OnInit()
	{
	}

	protected override void LateInit()
	{
		this.m_isDecide = false;
	}

	public void SetBegin()
	{
		base.SecureInit();
		base.gameObject.SetActive(true);
		this.SetBeginAnim();
		this.InitCharaIcon();
	}

	private void SetBeginAnim()
	{
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			uITweener.Play(true);
			uITweener.ResetToBeginning();
			uITweener.Play(true);
		}
		KeyboardGamepad.ViewIds viewIds = KeyboardGamepad.ViewIds.FRND_SEARCH;
		// The first show collects colliders by child name from FriendPanel/FriendBg and from this
		// form. Any later show only restarts the saved view, so hierarchy changes made after the
		// first show are not picked up.
		if (!KeyboardGamepad.ViewExist(viewIds))
		{
			Transform transform = GameObject.Find("FriendPanel").transform.BrutalFind("FriendBg", true);
			Transform transform2 = transform.transform.BrutalFind("Head", true);
			Transform transform3 = base.transform.BrutalFind("InputFrame", true);
			Transform transform4 = base.transform.BrutalFind("SearchTypeListBase", true);
			KeyboardGamepad.StartAView(viewIds, new Collider[]
			{
				base.transform.BrutalFind("RecommendBtn", true).collider,
				transform3.BrutalFind("SearchBtn", true).collider,
				transform3.BrutalFind("InputName", true).collider,
				transform3.BrutalFind("InputID", true).collider,
				transform3.BrutalFind("InputLevel", true).collider,
				transform4.BrutalFind("SearchTypeID", true).collider,
				transform4.BrutalFind("SearchTypeName", true).collider,
				transform4.BrutalFind("SearchTypeLevel", true).collider,
				transform2.BrutalFind("FriendListBtn", true).collider,
				transform2.BrutalFind("ApprovalBtn", true).collider,
				transform2.BrutalFind("RequestBtn", true).collider,
				transform2.BrutalFind("SearchBtn", true).collider,
				transform2.BrutalFind("GroupChatBtn", true).collider,
				transform.BrutalFind("BtnReturnFrame", true).collider
			}, true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewIds);
		}
	}

	public void SetEnd()
	{
		this.SetEndAnim();
	}

	private void SetEndAnim()
	{
		// Navigation is suspended before this form goes away; the next view to start turns it back
		// on.
		KeyboardGamepad.DisableTillNextView();
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			uITweener.Play(false);
			uITweener.ResetToBeginning();
			uITweener.Play(false);
		}
		this.m_isDecide = false;
		// The object is deactivated right after the reverse Play calls, in the same step.
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		this.CheckCharaIcon();
	}

	private void InitCharaIcon()
	{
	}

	private void CheckCharaIcon()
	{
	}

	/// <summary>
	/// Writes into the first active field, checked in the order name, level, ID, then drops the
	/// focus and selection and redraws the label. If no field is active, nothing happens.
	/// FriendSearchMain passes null here to clear the field.
	/// </summary>
	public void SetInputText(string _str)
	{
		Debug.Log("SetInputText(" + _str + ")");
		if (this.m_InputName.gameObject.activeSelf)
		{
			this.m_InputName.value = _str;
			this.m_InputName.isSelected = false;
			UIInput.selection = null;
			this.m_InputName.UpdateLabel();
		}
		else if (this.m_InputLevel.gameObject.activeSelf)
		{
			this.m_InputLevel.value = _str;
			this.m_InputLevel.isSelected = false;
			UIInput.selection = null;
			this.m_InputLevel.UpdateLabel();
		}
		else if (this.m_InputID.gameObject.activeSelf)
		{
			this.m_InputID.value = _str;
			this.m_InputID.isSelected = false;
			UIInput.selection = null;
			this.m_InputID.UpdateLabel();
		}
	}

	/// <summary>
	/// Uses the same priority as SetInputText. Focus is cleared before the value is read. With no
	/// active field it returns NO and an empty string.
	/// </summary>
	public PlayerData.FRIEND_SEARCH_TYPE GetInputText(out string _str)
	{
		if (this.m_InputName.gameObject.activeSelf)
		{
			this.m_InputName.isSelected = false;
			UIInput.selection = null;
			_str = this.m_InputName.value;
			return PlayerData.FRIEND_SEARCH_TYPE.NAME;
		}
		if (this.m_InputLevel.gameObject.activeSelf)
		{
			this.m_InputLevel.isSelected = false;
			UIInput.selection = null;
			_str = this.m_InputLevel.value;
			return PlayerData.FRIEND_SEARCH_TYPE.LEVEL;
		}
		if (this.m_InputID.gameObject.activeSelf)
		{
			this.m_InputID.isSelected = false;
			UIInput.selection = null;
			_str = this.m_InputID.value;
			return PlayerData.FRIEND_SEARCH_TYPE.ID;
		}
		_str = string.Empty;
		return PlayerData.FRIEND_SEARCH_TYPE.NO;
	}
}
