using UnityEngine;

/// <summary>
/// MonoBehaviour base of the menu and map screens, with a two-stage setup and a show/hide state.
/// Init runs OnInit once (the cheap part, usually looking up the root and hiding it) and leaves the
/// state at Inited. SecureInit runs LateInit once, on first real use, so heavy setup waits until the
/// screen is needed. Uninit undoes both in reverse order. Activate / Deactivate make sure the screen
/// is set up and hand over to OnActivate / OnDeactivate; subclasses with an animation move the state
/// through Activating / Deactivating themselves, the default ones show or hide at once.
/// isEnableInput is passed by callers that handle gamepad input of the screen themselves (false);
/// the default hooks do not touch input either way.
/// </summary>
public class MonoBhvEx : Base {
	public enum MachineState {
		Initializing,
		Inited,
		Activating,
		Activated,
		Deactivating,
		Deactivated,
	}

	protected MachineState mMachineState = MachineState.Initializing;
	protected bool m_isDecide = false;

	private bool mInited = false;
	private bool mLateInited = false;

	public MachineState machineState {
		get { return mMachineState; }
	}

	public bool IsDecide {
		get { return m_isDecide; }
		set { m_isDecide = value; }
	}

	public bool isVisible {
		get { return mMachineState == MachineState.Activating || mMachineState == MachineState.Activated; }
	}

	public void Init() {
		if (mInited) return;
		mInited = true;
		mMachineState = MachineState.Initializing;
		OnInit();
		mMachineState = MachineState.Inited;
	}

	public void SecureInit() {
		if (!mInited) Init();
		if (mLateInited) return;
		mLateInited = true;
		LateInit();
	}

	public void Uninit() {
		if (mLateInited) {
			mLateInited = false;
			UnLateInit();
		}
		if (mInited) {
			mInited = false;
			UnOnInit();
		}
		mMachineState = MachineState.Initializing;
	}

	public void Activate(bool immediate = false, bool isEnableInput = true) {
		SecureInit();
		OnActivate(immediate);
	}

	public void Deactivate(bool immediate = false, bool isEnableInput = true) {
		SecureInit();
		OnDeactivate(immediate);
	}

	protected virtual void OnInit() {
	}

	protected virtual void UnOnInit() {
	}

	protected virtual void LateInit() {
	}

	protected virtual void UnLateInit() {
	}

	protected virtual void OnActivate(bool immediate = false) {
		mMachineState = MachineState.Activated;
		gameObject.SetActive(true);
	}

	protected virtual void OnDeactivate(bool immediate = false) {
		mMachineState = MachineState.Deactivated;
		gameObject.SetActive(false);
	}

	public string GetText(string key) {
		return Singleton<TextResourceManager>.GetInstance().GetText(key);
	}

	public void SetTweenPosition(GameObject go, ref TweenPosition anim, Vector3 from, Vector3 to, float duration = 0.5f, UITweener.Method method = UITweener.Method.EaseOut) {
		SafeDestroy(ref anim);
		anim = go.AddComponent<TweenPosition>();
		anim.from = from;
		anim.to = to;
		anim.method = method;
		anim.duration = duration;
	}

	public void SetTweenAlpha(GameObject go, ref TweenAlpha anim, float from, float to, float duration = 0.5f, UITweener.Method method = UITweener.Method.EaseOut) {
		SafeDestroy(ref anim);
		anim = go.AddComponent<TweenAlpha>();
		anim.from = from;
		anim.to = to;
		anim.method = method;
		anim.duration = duration;
	}
}
