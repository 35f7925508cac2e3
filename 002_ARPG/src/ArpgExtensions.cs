using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Extension helpers of the game on Unity and NGUI types, shared colours, the back-key lock of the
/// menu controllers and text input checks.
/// </summary>
public static class ArpgExtensions {
	public enum InputCheckError {
		NoError,
		IsEmpty,
		ExceedingMaxChar,
		ProhibitedCharExist,
		HasSpace,
	}

	public static readonly Color mColorWhite = new Color(1f, 1f, 1f, 1f);
	public static readonly Color mColorGray = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static readonly Color mColorDarkGray = new Color(0.25f, 0.25f, 0.25f, 1f);
	public static readonly Color mColorBlack = new Color(0f, 0f, 0f, 1f);
	public static readonly Color mColorRed = new Color(1f, 0f, 0f, 1f);
	public static readonly Color mColorDarkRed = new Color(0.5f, 0f, 0f, 1f);

	/// <summary>Android API level of the device; 0 on other platforms.</summary>
	public static int VERSION_SDK_INT {
		get { return 0; }
	}

	// ------------------------------------------------------------------ back key lock

	/// <summary>
	/// Set while a screen is changing (the home closing, a confirm pending, a mode loading): "back" input
	/// is refused until it is cleared, or at the latest DISABLE_SET_RETURN_TIME later, when the change is
	/// over. The first-commit callers clear it only where they reopen (home's SetBegin, the card selectors),
	/// so a panel opened from the home would otherwise never take "back".
	/// </summary>
	public static bool disableSetReturn {
		get { return sSetReturnDisabled && Time.time < sSetReturnDisabledUntil; }
		set { sSetReturnDisabled = value; sSetReturnDisabledUntil = Time.time + DISABLE_SET_RETURN_TIME; }
	}

	/// <summary>The home's close animation (MenuHomeMain.SetEndAnim), the longest change that sets the lock.</summary>
	private const float DISABLE_SET_RETURN_TIME = 1f;
	private static bool sSetReturnDisabled = false;
	private static float sSetReturnDisabledUntil = 0f;

	private static float sSetReturnPausedUntil = 0f;

	/// <summary>Blocks "back" input for the given number of seconds from now.</summary>
	public static float pauseSetReturnFor {
		set { sSetReturnPausedUntil = Time.time + value; }
	}

	public static bool isSetReturnDisabled {
		get { return disableSetReturn || Time.time < sSetReturnPausedUntil; }
	}

	// ------------------------------------------------------------------ finding

	/// <summary>
	/// Finds path below tran: first as a direct path, then as a path starting at any descendant
	/// (depth first). Logs an error when nothing matches unless silent.
	/// </summary>
	public static Transform BrutalFind(this Transform tran, string path, bool silent = false) {
		Transform found = DeepFind(tran, path);
		if (found == null && !silent) {
			Dorbetor.Log.e("BrutalFind: \"" + path + "\" not found under " + GetFullPath(tran.gameObject));
		}
		return found;
	}

	public static GameObject BrutalFind(this GameObject go, string path, bool silent = false) {
		Transform found = BrutalFind(go.transform, path, silent);
		return (found != null) ? found.gameObject : null;
	}

	private static Transform DeepFind(Transform tran, string path) {
		Transform found = tran.Find(path);
		if (found != null) return found;
		for (int i = 0; i < tran.childCount; ++i) {
			found = DeepFind(tran.GetChild(i), path);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>Transform.Find that logs an error when the path is missing.</summary>
	public static Transform SafeFind(this Transform tran, string path) {
		Transform found = tran.Find(path);
		if (found == null) {
			Dorbetor.Log.e("SafeFind: \"" + path + "\" not found under " + GetFullPath(tran.gameObject));
		}
		return found;
	}

	/// <summary>Transform.Find of the first of paths that exists; logs an error when none does.</summary>
	public static Transform SafeFind(this Transform tran, string[] paths) {
		foreach (string path in paths) {
			Transform found = tran.Find(path);
			if (found != null) return found;
		}
		Dorbetor.Log.e("SafeFind: none of \"" + string.Join("\", \"", paths) + "\" under " + GetFullPath(tran.gameObject));
		return null;
	}

	/// <summary>GetComponent that logs an error when the component is missing.</summary>
	public static T GetSafeComponent<T>(this GameObject go) where T : Component {
		T comp = go.GetComponent<T>();
		if (comp == null) {
			Dorbetor.Log.e("GetSafeComponent: no " + typeof(T).Name + " on " + GetFullPath(go));
		}
		return comp;
	}

	public static T GetSafeComponent<T>(this Component c) where T : Component {
		return GetSafeComponent<T>(c.gameObject);
	}

	/// <summary>Hierarchy path of the object, e.g. "/UI Root (2D)/Camera/MenuPanel".</summary>
	public static string GetFullPath(this GameObject go) {
		StringBuilder sb = new StringBuilder();
		for (Transform t = go.transform; t != null; t = t.parent) {
			sb.Insert(0, "/" + t.name);
		}
		return sb.ToString();
	}

	public static void ChangeLayersRecursively(GameObject go, int layer) {
		Utility.SetLayerAll(go.transform, layer);
	}

	// ------------------------------------------------------------------ animation and particles

	/// <summary>Length in seconds of the longest animation state on the object's Animation; 0 without one.</summary>
	public static float AnimLength(this GameObject go) {
		return AnimLength(go.GetComponent<Animation>());
	}

	private static float AnimLength(Animation anim) {
		float len = 0f;
		if (anim == null) return len;
		foreach (AnimationState st in anim) {
			len = Mathf.Max(len, st.length);
		}
		return len;
	}

	/// <summary>Longest of the animations and particle systems (delay + duration) under root.</summary>
	public static float GetAllAnimNParticleLength(Transform root) {
		float len = 0f;
		foreach (Animation anim in root.GetComponentsInChildren<Animation>(true)) {
			len = Mathf.Max(len, AnimLength(anim));
		}
		foreach (ParticleSystem ps in root.GetComponentsInChildren<ParticleSystem>(true)) {
			len = Mathf.Max(len, ps.startDelay + ps.duration);
		}
		return len;
	}

	/// <summary>Removes every live particle of the particle systems under root.</summary>
	public static void CleatAllParticles(Transform root) {
		foreach (ParticleSystem ps in root.GetComponentsInChildren<ParticleSystem>(true)) {
			ps.Clear();
		}
	}

	// ------------------------------------------------------------------ NGUI

	/// <summary>
	/// Puts a UITexture where the sprite is (a sibling with the same place, size, depth, colour and
	/// pivot, made once and reused) and hides the sprite's object; returns the texture for a loaded
	/// image.
	/// </summary>
	public static UITexture ConvertToUITex(this UISprite sprite) {
		Transform st = sprite.transform;
		string texName = sprite.name + "_UITex";
		Transform existing = (st.parent != null) ? st.parent.Find(texName) : null;
		UITexture tex = (existing != null) ? existing.GetComponent<UITexture>() : null;
		if (tex == null) {
			GameObject go = new GameObject(texName);
			go.layer = sprite.gameObject.layer;
			go.transform.parent = st.parent;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			tex = go.AddComponent<UITexture>();
		}
		tex.pivot = sprite.pivot;
		tex.width = sprite.width;
		tex.height = sprite.height;
		tex.depth = sprite.depth;
		tex.color = sprite.color;
		tex.gameObject.SetActive(true);
		sprite.gameObject.SetActive(false);
		return tex;
	}

	/// <summary>Width in pixels the label would print text at, without changing what it shows.</summary>
	public static float PrecalculateDrawWidth(this UILabel lbl, string text) {
		string org = lbl.text;
		lbl.text = text;
		float w = lbl.printedSize.x;
		lbl.text = org;
		return w;
	}

	/// <summary>
	/// Puts the scroll view back at its start now, and once more after delay seconds, when the
	/// content laid out this frame has its final size, unless the view was moved from its start
	/// since (the caller's own move from that start, or a drag).
	/// </summary>
	public static void ResetPositionHack(this UIScrollView sv, float delay = 0f) {
		sv.ResetPosition();
		if (delay > 0f && sv.gameObject.activeInHierarchy) {
			sv.StartCoroutine(ResetPositionLater(sv, delay, sv.transform.localPosition));
		}
	}

	private static IEnumerator ResetPositionLater(UIScrollView sv, float delay, Vector3 start) {
		yield return new WaitForSeconds(delay);
		if (sv != null && sv.transform.localPosition == start) sv.ResetPosition();
	}

	/// <summary>Scrolls so that content height pos.y is at the top of the view.</summary>
	public static void ScrollTo(UIScrollView sv, Vector3 pos) {
		Vector3 cur = sv.transform.localPosition;
		sv.MoveRelative(new Vector3(0f, -pos.y - cur.y, 0f));
	}

	/// <summary>How many whole items of itemSize fit along the scroll direction of the view.</summary>
	public static int MaxPossibleDisplayItems(this UIScrollView sv, float itemSize) {
		float view = (sv.movement == UIScrollView.Movement.Horizontal) ? sv.panel.width : sv.panel.height;
		return Mathf.FloorToInt(view / itemSize);
	}

	/// <summary>Runs the scroll view's Awake now, for a view whose object has not been active yet.</summary>
	public static void ForceInvokeAwake(this UIScrollView sv) {
		MethodInfo awake = typeof(UIScrollView).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (awake != null) awake.Invoke(sv, null);
	}

	public static void ForceAwake(this UIScrollView sv) {
		ForceInvokeAwake(sv);
	}

	/// <summary>
	/// Scrolls at once so that target starts at the leading edge of the clip area: its left edge on
	/// a horizontal view, its top edge on a vertical one.
	/// </summary>
	public static void FocusOnObj(this UIScrollView sv, Transform target) {
		UIPanel p = sv.panel;
		Vector4 cr = p.finalClipRegion;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(p.transform, target);
		Vector3 offset = Vector3.zero;
		if (sv.movement != UIScrollView.Movement.Vertical) offset.x = (cr.x - cr.z * 0.5f) - b.min.x;
		if (sv.movement != UIScrollView.Movement.Horizontal) offset.y = (cr.y + cr.w * 0.5f) - b.max.y;
		sv.MoveRelative(offset);
	}

	// ------------------------------------------------------------------ arrays

	/// <summary>A copy of arr without the element at index.</summary>
	public static T[] RemoveAt<T>(this T[] arr, int index) {
		T[] ret = new T[arr.Length - 1];
		System.Array.Copy(arr, 0, ret, 0, index);
		System.Array.Copy(arr, index + 1, ret, index, arr.Length - index - 1);
		return ret;
	}

	// ------------------------------------------------------------------ text input

	/// <summary>True when text contains every one of parts.</summary>
	public static bool ContainsAll(this string text, params string[] parts) {
		foreach (string p in parts) {
			if (text.IndexOf(p, System.StringComparison.Ordinal) < 0) return false;
		}
		return true;
	}

	/// <summary>Characters the server and fonts refuse: surrogates (emoji and the like) and controls other than a line break.</summary>
	private static bool IsInvalidChar(char c) {
		return char.IsSurrogate(c) || (char.IsControl(c) && c != '\n');
	}

	/// <summary>Removes refused characters from the input; returns true when there were any.</summary>
	public static bool InvalidCharValidator(this UIInput input) {
		string val = input.value;
		if (string.IsNullOrEmpty(val)) return false;
		StringBuilder sb = new StringBuilder(val.Length);
		foreach (char c in val) {
			if (!IsInvalidChar(c)) sb.Append(c);
		}
		if (sb.Length == val.Length) return false;
		input.value = sb.ToString();
		return true;
	}

	/// <summary>UIInput.onValidate form: a refused character is dropped (returns '\0').</summary>
	public static char InvalidCharValidator(UIInput input, string text, int charIndex, char addedChar) {
		return IsInvalidChar(addedChar) ? '\0' : addedChar;
	}

	/// <summary>Makes the input call cb (only) when Enter submits it; a list dropped by the caller (set to null) is made anew.</summary>
	public static void EnterToSubmitCb(this UIInput input, EventDelegate.Callback cb) {
		input.onSubmit = new System.Collections.Generic.List<EventDelegate> { new EventDelegate(cb) };
	}

	/// <summary>Drops the input's focus and refreshes its label (the default text shows when empty).</summary>
	public static void DeselectAndUpdateDefault(UIInput input) {
		input.isSelected = false;
		input.UpdateLabel();
	}

	/// <summary>
	/// Checks a typed name or text: empty (unless allowEmpty), longer than maxChar characters, refused
	/// characters, or (with checkSpace) a half- or full-width space.
	/// </summary>
	public static InputCheckError InputCheck(this string text, int maxChar, bool allowEmpty, bool checkSpace) {
		if (string.IsNullOrEmpty(text)) return allowEmpty ? InputCheckError.NoError : InputCheckError.IsEmpty;
		if (new StringInfo(text).LengthInTextElements > maxChar) return InputCheckError.ExceedingMaxChar;
		foreach (char c in text) {
			if (IsInvalidChar(c)) return InputCheckError.ProhibitedCharExist;
		}
		if (checkSpace && (text.IndexOf(' ') >= 0 || text.IndexOf('\u3000') >= 0)) return InputCheckError.HasSpace;
		return InputCheckError.NoError;
	}

	// ------------------------------------------------------------------ scene setup

	/// <summary>
	/// Sets up gamepad and keyboard input for a new screen: starts the gamepad poller and enables the
	/// current view's colliders; reset (the title screen) also drops the views and handlers left from
	/// before.
	/// </summary>
	public static void GamepadInputInit(bool reset = true) {
		if (reset) {
			KeyboardGamepad.CleanCb();
			KeyboardGamepad.CleanAllColliders();
		}
		disableSetReturn = false;
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		GamepadInput.Start(null);
	}

	/// <summary>Editor aid that clears the editor console; a player has no such console, so it does nothing.</summary>
	public static void ClearLog() {
	}

	/// <summary>Editor aid that lifts tutorial locks while developing; it does nothing in a player.</summary>
	public static void UnlockTuts() {
	}
}
