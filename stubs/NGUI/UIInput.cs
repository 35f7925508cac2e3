// Stand-in for NGUI's UIInput (NGUI, not available here): an editable text field shown through a label; selected through UICamera, typed into from Input.inputString, submitted with Return.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;
	public static UIInput selection;
	protected static Texture2D mBlankTex;

	public UILabel label;
	public int characterLimit = 0;
	public string savedAs;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	/// <summary>
	/// This delegate is the only character filter in this stub, whereas NGUI's UIInput also has a
	/// built-in validation setting for integer, float, alphanumeric and other input.
	/// </summary>
	public OnValidate onValidate;

	protected string mValue = "";
	protected string mDefaultText = "";
	bool mDoInit = true;

	public string defaultText
	{
		get { if (mDoInit) Init(); return mDefaultText; }
		set { if (mDoInit) Init(); mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { if (mDoInit) Init(); return mValue; }
		set
		{
			if (mDoInit) Init();
			string s = Validate(value ?? "");
			if (characterLimit > 0 && s.Length > characterLimit) s = s.Substring(0, characterLimit);
			if (mValue == s) return;
			mValue = s;
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) { UICamera.selectedObject = gameObject; return; }
			if (!isSelected) return;
			if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			else OnSelect(false);
		}
	}

	protected void Init()
	{
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
		if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs);
	}

	string Validate(string s)
	{
		if (onValidate == null) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		foreach (char c in s)
		{
			char ch = onValidate(sb.ToString(), sb.Length, c);
			if (ch != 0) sb.Append(ch);
		}
		return sb.ToString();
	}

	// Shows the value, or the default text while the field is empty and not being edited.
	public void UpdateLabel()
	{
		if (label == null) return;
		if (mDoInit) Init();
		label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
	}

	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		mValue = value;
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onSubmit);
			current = null;
		}
		SaveToPlayerPrefs(mValue);
	}

	protected void SaveToPlayerPrefs(string val)
	{
		if (string.IsNullOrEmpty(savedAs)) return;
		if (string.IsNullOrEmpty(val)) PlayerPrefs.DeleteKey(savedAs);
		else PlayerPrefs.SetString(savedAs, val);
	}

	protected virtual void Start() { if (mDoInit) Init(); UpdateLabel(); }

	// A press on the field while editing would move the caret; there is no caret here.
	protected virtual void OnPress(bool isPressed) { }

	// Dragging over the field would select text; there is no text selection here.
	protected virtual void OnDrag(Vector2 delta) { }

	protected virtual void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();
		if (isSelected)
		{
			selection = this;
			// The blank texture is made and destroyed but never drawn in this stub, whereas NGUI's
			// UIInput uses it to draw the caret and selection highlight.
			if (mBlankTex == null) mBlankTex = new Texture2D(2, 2);
			UpdateLabel();
			return;
		}
		Cleanup();
		if (selection == this) selection = null;
		UpdateLabel();
	}

	protected virtual void Cleanup()
	{
		if (mBlankTex) { Destroy(mBlankTex); mBlankTex = null; }
	}

	protected virtual void Update()
	{
		if (!isSelected) return;
		bool submit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
		string typed = Input.inputString;
		if (!string.IsNullOrEmpty(typed))
		{
			string v = mValue;
			foreach (char c in typed)
			{
				if (c == '\n' || c == '\r') submit = true;
				else if (c == '\b') { if (v.Length > 0) v = v.Substring(0, v.Length - 1); }
				else v += c;
			}
			value = v;
		}
		if (!submit) return;
		Submit();
		isSelected = false;
	}
}
