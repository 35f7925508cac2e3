/*
 * Maps a fixed set of abstract gamepad buttons and axes onto Unity's legacy Input API. It picks
 * per-controller key codes and axis names from the first joystick's reported name, and falls back
 * to a keyboard scheme when no joystick is listed. Step must run once per frame. On the first
 * non-mouse input it detects a controller and applies a profile through SetGamepadProfile; after
 * that it advances the shared D-pad, right-stick and trigger objects and the left-stick vectors,
 * and it re-reads the joystick name every ten seconds. GetKey, GetKeyDown, GetKeyUp, GetAxis and
 * GetAxisRaw then read Unity directly through the mapped key codes, or read the state cached by
 * the most recent Step. All state is static and shared by every caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so there is one active mapping for the whole program. Inside the class
/// the bare name KeyCode means the nested enum, which is why Unity's enum is always written out as
/// UnityEngine.KeyCode.
/// </summary>
internal class GamepadInput {

	// wrapper enum for UnityEngine.KeyCode, to decreace compatibility issue when UnityEngine is updated
	public enum KeyCode { A, B, X, Y, Select, Start, Home, DPadUp, DPadDown, DPadLeft, DPadRight, R1, L1, R2, L2, R3, L3 }
	/// <summary>
	/// LeftAnalog, RightAnalog and DPad yield two-component vectors. L2, R2 and Triggers yield a
	/// single value, which GetAxis and GetAxisRaw return in the y component with x set to 0.
	/// </summary>
	public enum AxisCode { LeftAnalog, RightAnalog, DPad, L2, R2, Triggers }

	/// <summary>
	/// Selects, inside DPad and Triggers, whether state comes from Input Manager axes (Analog) or
	/// from key codes (Digital).
	/// </summary>
	enum BtnType { Analog, Digital }

	/// <summary>
	/// Axis names that hasAnyAnalogInput and HasAnyGamepadInput scan in order. Each profile also
	/// names its stick, D-pad and trigger axes from this same set, so every entry must be defined
	/// in the Input Manager for the reads to succeed.
	/// </summary>
	public static readonly string[] AxisNames = new string[20]
		{
			"Horizontal",
			"Vertical",
			"3rdAxis",
			"4thAxis",
			"5thAxis",
			"6thAxis",
			"7thAxis",
			"8thAxis",
			"9thAxis",
			"10thAxis",
			"11thAxis",
			"12thAxis",
			"13thAxis",
			"14thAxis",
			"15thAxis",
			"16thAxis",
			"17thAxis",
			"18thAxis",
			"19thAxis",
			"20thAxis"
		};
	/// <summary>
	/// Stays false until Step's first detection. While it is false, Step only watches for input and
	/// updates no buttons or axes.
	/// </summary>
	static bool mGamepadConnected = false;
	/// <summary>
	/// Set by CheckForControllers to the first non-empty joystick name, to "StandardKeyboard" or to
	/// "Disconnected". The parameterless SetGamepadProfile matches profiles against it.
	/// </summary>
	static string mGamepadName = "...";
	static GamepadPrfile mGamepadPrfile = GamepadPrfile.None;
	/// <summary>
	/// Keyboard scheme that is copied into the active mappings only when the Keyboard profile is
	/// applied. ReplaceDefaultKeyboardScheme and BackToDefaultKeyboardScheme change only these
	/// fields, so a new scheme takes effect at the next SetGamepadProfile(GamepadPrfile.Keyboard).
	/// </summary>
	static UnityEngine.KeyCode mKbAKc = UnityEngine.KeyCode.K;
	static UnityEngine.KeyCode mKbBKc = UnityEngine.KeyCode.L;
	static UnityEngine.KeyCode mKbXKc = UnityEngine.KeyCode.J;
	static UnityEngine.KeyCode mKbYKc = UnityEngine.KeyCode.I;
	static UnityEngine.KeyCode mKbStartKc = UnityEngine.KeyCode.Return;
	static UnityEngine.KeyCode mKbSelectKc = UnityEngine.KeyCode.Escape;
	static UnityEngine.KeyCode mKbHomeKc = UnityEngine.KeyCode.F1;
	static UnityEngine.KeyCode mKbDPadUpKc = UnityEngine.KeyCode.Alpha2;
	static UnityEngine.KeyCode mKbDPadDnKc = UnityEngine.KeyCode.Alpha4;
	static UnityEngine.KeyCode mKbDPadLftKc = UnityEngine.KeyCode.Alpha1;
	static UnityEngine.KeyCode mKbDPadRgtKc = UnityEngine.KeyCode.Alpha3;
	static UnityEngine.KeyCode mKbL1Kc = UnityEngine.KeyCode.Alpha7;
	static UnityEngine.KeyCode mKbR1Kc = UnityEngine.KeyCode.Alpha0;
	static UnityEngine.KeyCode mKbL3Kc = UnityEngine.KeyCode.N;
	static UnityEngine.KeyCode mKbR3Kc = UnityEngine.KeyCode.M;
	static UnityEngine.KeyCode mKbL2Kc = UnityEngine.KeyCode.Alpha8;
	static UnityEngine.KeyCode mKbR2Kc = UnityEngine.KeyCode.Alpha9;
	/// <summary>
	/// Keys that drive the right stick as a digital DPad under the Keyboard profile.
	/// </summary>
	static UnityEngine.KeyCode mKbRgtAnlgUp = UnityEngine.KeyCode.End;
	static UnityEngine.KeyCode mKbRgtAnlgDn = UnityEngine.KeyCode.Home;
	static UnityEngine.KeyCode mKbRgtAnlgLft = UnityEngine.KeyCode.Delete;
	static UnityEngine.KeyCode mKbRgtAnlgRgt = UnityEngine.KeyCode.PageDown;

	/// <summary>
	/// Joystick name at the last profile choice. The periodic re-check in Step applies a profile
	/// again only when the current name differs from this one.
	/// </summary>
	private static string mOldGamepadName = null;
	/// <summary>
	/// Time.time after which Step re-reads the joystick names. It starts at float.MaxValue and is
	/// set ten seconds ahead at each detection or re-check that finds a connection.
	/// </summary>
	private static float mDoubleChkTimer = float.MaxValue;
	/// <summary>
	/// Created once and reconfigured in place by each profile through SetAnalog or SetDigital,
	/// which also clear its cached vectors and key states.
	/// </summary>
	static DPad mDPad = new DPad ();
	static Triggers mTriggers = new Triggers ();

	/// <summary>
	/// Chooses a profile from mGamepadName by testing patterns in a fixed order, so the first
	/// branch that matches wins and reordering the branches can change which profile a name gets.
	/// Two names must match exactly, and the keyboard test uses IndexOf. Any name that matches
	/// nothing gets DefaultGp. This chooser never selects None, IosBasic or IosExtended.
	/// </summary>
	static void SetGamepadProfile () {
		if (mGamepadName.ContainsAll ("Moga")) {
			SetGamepadProfile (GamepadPrfile.MogaProPower);

		} else if (mGamepadName.ContainsAll ("Zeemote", "SteelSeries", "FREE")) {
			SetGamepadProfile (GamepadPrfile.Zeemote_SteelSeries_FREE);

		} else if (mGamepadName.ContainsAll ("Amazon")) {
			SetGamepadProfile (GamepadPrfile.Amazon_Fire_Game_Controller);

		} else if (mGamepadName.ContainsAll ("XBOX One", "Windows")) {
			SetGamepadProfile (GamepadPrfile.XboxOne4Win);

		} else if (mGamepadName == "PAD A (Controller)") {
			SetGamepadProfile (GamepadPrfile.HoriFpsAssultPadEx);

		} else if (mGamepadName.ContainsAll ("Generic", "X-Box")) {
			SetGamepadProfile (GamepadPrfile.GenericXboxPad);

		} else if (mGamepadName.ContainsAll ("box360")) {
			SetGamepadProfile (GamepadPrfile.Xbox3604Win);

		} else if (mGamepadName.ContainsAll ("Samsung")) {
			SetGamepadProfile (GamepadPrfile.Samsung_EIGP20);
		
		} else if (mGamepadName == "GS gamepad") {
			SetGamepadProfile (GamepadPrfile.GsGamepad);

		} else if (mGamepadName.IndexOf ("Keyboard") != -1) {
			SetGamepadProfile (GamepadPrfile.Keyboard);

		} else {
			SetGamepadProfile (GamepadPrfile.DefaultGp);
		}
	}

	/// <summary>
	/// Rewrites the active mappings for the given profile: button key codes, left-stick axis names,
	/// and the setup of the shared trigger, right-stick and D-pad objects. Every branch assigns
	/// every mapping, so no key code survives from the previous profile. The left-stick vectors are
	/// zeroed at the end, so no stale reading carries over until the next Step.
	/// </summary>
	public static void SetGamepadProfile (GamepadPrfile profile) {
		mGamepadPrfile = profile;
		// The null axis names make UpdateVecRawVec leave the left-stick vectors untouched, so they
		// stay at the zero set here. The D-pad and right stick become digital with no keys
		// assigned.
		if (profile == GamepadPrfile.None) {
			mBtnAKc = UnityEngine.KeyCode.None;
			mBtnBKc = UnityEngine.KeyCode.None;
			mBtnXKc = UnityEngine.KeyCode.None;
			mBtnYKc = UnityEngine.KeyCode.None;
			mBtnL1Kc = UnityEngine.KeyCode.None;
			mBtnR1Kc = UnityEngine.KeyCode.None;
			mTriggers.SetDigital(UnityEngine.KeyCode.None, UnityEngine.KeyCode.None);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;
			mBtnStartKc = UnityEngine.KeyCode.None;
			mBtnSelectKc = UnityEngine.KeyCode.None;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = null;
			mLftAnlgYAxisName = null;
			mLeftAnlg = Vector2.zero;
			mLeftAnlgRaw = Vector2.zero;
			mRightAnlg.SetDigital(UnityEngine.KeyCode.None, UnityEngine.KeyCode.None, UnityEngine.KeyCode.None, UnityEngine.KeyCode.None);
			mDPad.SetDigital(UnityEngine.KeyCode.None, UnityEngine.KeyCode.None, UnityEngine.KeyCode.None, UnityEngine.KeyCode.None);

		} else if (profile == GamepadPrfile.DefaultGp) {
			// Fallback for unrecognised joystick names. Select maps to the keyboard Escape key,
			// and the D-pad axes are read as digital directions (treatAnlgAsDgtl true).
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			// Two separate trigger axes are given, so Triggers.Step reads each one on its own and
			// does not apply the 0..1 range passed here.
			mTriggers.SetAnalog("13thAxis", "12thAxis", 0f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Escape;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.MogaProPower) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			mTriggers.SetAnalog("13thAxis", "12thAxis", 0f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Escape;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.Zeemote_SteelSeries_FREE) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			mTriggers.SetAnalog("13thAxis", "12thAxis", 0f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Pause;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.XboxOne4Win) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			// The -1..1 range is stored as mMin and mDiff, but with two axis names Triggers.Step
			// does not use it.
			mTriggers.SetAnalog("9thAxis", "10thAxis", -1f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button7;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button6;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			// Both right-stick axes are negated after reading, and the D-pad's y axis on the next
			// line is negated as well.
			mRightAnlg.SetAnalog ("4thAxis", "5thAxis", yReverse:true, xReverse:true);
			mDPad.SetAnalog ("6thAxis", "7thAxis", true, yReverse:true);

		} else if (profile == GamepadPrfile.GenericXboxPad) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			mTriggers.SetAnalog("14thAxis", "15thAxis", -1f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button11;
			mBtnHomeKc = UnityEngine.KeyCode.Joystick1Button12;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.HoriFpsAssultPadEx) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			mTriggers.SetAnalog("9thAxis", "10thAxis", -1f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button7;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button6;
			mBtnHomeKc = UnityEngine.KeyCode.Joystick1Button12;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("4thAxis", "5thAxis", yReverse:true, xReverse:true);
			mDPad.SetAnalog ("6thAxis", "7thAxis", true, yReverse:true);

		} else if (profile == GamepadPrfile.Xbox3604Win) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			// Same buttons as XboxOne4Win, except that Home is mapped, the stick and D-pad axes
			// are not reversed, and the stored trigger range is 0..1.
			mTriggers.SetAnalog("9thAxis", "10thAxis", 0f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button7;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button6;
			mBtnHomeKc = UnityEngine.KeyCode.Joystick1Button12;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("4thAxis", "5thAxis");
			mDPad.SetAnalog ("6thAxis", "7thAxis", true);

		} else if (profile == GamepadPrfile.Amazon_Fire_Game_Controller) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;

			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			mTriggers.SetAnalog("13thAxis", "12thAxis", 0f, 1f);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;

			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Escape;
			mBtnHomeKc = UnityEngine.KeyCode.None;

			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog("3rdAxis", "4thAxis");
			mDPad.SetAnalog("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.IosBasic) {
			// Face, shoulder and menu buttons use higher joystick button numbers. The triggers are
			// read as buttons, and the D-pad is read from four buttons rather than from axes.
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button14;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button13;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button15;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button12;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button9;
			mTriggers.SetDigital(UnityEngine.KeyCode.Joystick1Button10, UnityEngine.KeyCode.Joystick1Button11);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnHomeKc = UnityEngine.KeyCode.None;

			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog("3rdAxis", "4thAxis");
			// Argument order is up, down, left, right, so buttons 7 and 6 map to left and right.
			mDPad.SetDigital(UnityEngine.KeyCode.Joystick1Button4, UnityEngine.KeyCode.Joystick1Button5, UnityEngine.KeyCode.Joystick1Button7, UnityEngine.KeyCode.Joystick1Button6);

		} else if (profile == GamepadPrfile.IosExtended) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button14;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button13;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button15;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button12;

			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button9;
			mTriggers.SetDigital(UnityEngine.KeyCode.Joystick1Button10, UnityEngine.KeyCode.Joystick1Button11);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;

			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnSelectKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnHomeKc = UnityEngine.KeyCode.None;

			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog("3rdAxis", "4thAxis");
			mDPad.SetDigital(UnityEngine.KeyCode.Joystick1Button4, UnityEngine.KeyCode.Joystick1Button5, UnityEngine.KeyCode.Joystick1Button7, UnityEngine.KeyCode.Joystick1Button6);

		} else if (profile == GamepadPrfile.Samsung_EIGP20) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			// No trigger keys or axes are mapped for this profile.
			mTriggers.SetDigital(UnityEngine.KeyCode.None, UnityEngine.KeyCode.None);
			mBtnL3Kc = UnityEngine.KeyCode.None;
			mBtnR3Kc = UnityEngine.KeyCode.None;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Escape;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.GsGamepad) {
			mBtnAKc = UnityEngine.KeyCode.Joystick1Button0;
			mBtnBKc = UnityEngine.KeyCode.Joystick1Button1;
			mBtnXKc = UnityEngine.KeyCode.Joystick1Button2;
			mBtnYKc = UnityEngine.KeyCode.Joystick1Button3;
			mBtnL1Kc = UnityEngine.KeyCode.Joystick1Button4;
			mBtnR1Kc = UnityEngine.KeyCode.Joystick1Button5;
			// Triggers are read as buttons, and Triggers.Step eases their values toward 0 or 1.
			mTriggers.SetDigital(UnityEngine.KeyCode.Joystick1Button6, UnityEngine.KeyCode.Joystick1Button7);
			mBtnL3Kc = UnityEngine.KeyCode.Joystick1Button8;
			mBtnR3Kc = UnityEngine.KeyCode.Joystick1Button9;
			mBtnStartKc = UnityEngine.KeyCode.Joystick1Button10;
			mBtnSelectKc = UnityEngine.KeyCode.Escape;
			mBtnHomeKc = UnityEngine.KeyCode.None;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetAnalog ("3rdAxis", "4thAxis");
			mDPad.SetAnalog ("5thAxis", "6thAxis", true);

		} else if (profile == GamepadPrfile.Keyboard) {
			// The left stick still reads the Horizontal and Vertical axes, while the right stick,
			// D-pad and triggers become key-driven from the current mKb* fields.
			mBtnAKc = mKbAKc;
			mBtnBKc = mKbBKc;
			mBtnXKc = mKbXKc;
			mBtnYKc = mKbYKc;
			mBtnL1Kc = mKbL1Kc;
			mBtnR1Kc = mKbR1Kc;
			mTriggers.SetDigital(mKbL2Kc, mKbR2Kc);
			mBtnL3Kc = mKbL3Kc;
			mBtnR3Kc = mKbR3Kc;
			mBtnStartKc = mKbStartKc;
			mBtnSelectKc = mKbSelectKc;
			mBtnHomeKc = mKbHomeKc;
			mLftAnlgXAxisName = "Horizontal";
			mLftAnlgYAxisName = "Vertical";
			mRightAnlg.SetDigital(mKbRgtAnlgUp, mKbRgtAnlgDn, mKbRgtAnlgLft, mKbRgtAnlgRgt);
			mDPad.SetDigital (mKbDPadUpKc, mKbDPadDnKc, mKbDPadLftKc, mKbDPadRgtKc);
		}

		mLeftAnlg = Vector2.zero;
		mLeftAnlgRaw = Vector2.zero;
	}


	/// <summary>
	/// Active key code for each button. Only SetGamepadProfile(profile) writes these, and GetKey,
	/// GetKeyDown and GetKeyUp read them. They hold the enum's default value until a profile is
	/// applied.
	/// </summary>
	static UnityEngine.KeyCode mBtnAKc;
	static UnityEngine.KeyCode mBtnBKc;
	static UnityEngine.KeyCode mBtnXKc;
	static UnityEngine.KeyCode mBtnYKc;
	static UnityEngine.KeyCode mBtnStartKc;
	static UnityEngine.KeyCode mBtnSelectKc;
	static UnityEngine.KeyCode mBtnHomeKc;
	static UnityEngine.KeyCode mBtnL1Kc;
	static UnityEngine.KeyCode mBtnR1Kc;
	static UnityEngine.KeyCode mBtnL3Kc;
	static UnityEngine.KeyCode mBtnR3Kc;
	/// <summary>
	/// Null under None or before any profile is set, in which case UpdateVecRawVec skips that
	/// component.
	/// </summary>
	static string mLftAnlgXAxisName = null;
	static string mLftAnlgYAxisName = null;
	/// <summary>
	/// Left-stick vector straight from Input.GetAxis, with its per-component sign (-1, 0 or 1) kept
	/// in mLeftAnlgRaw.
	/// </summary>
	static Vector2 mLeftAnlg;
	static Vector2 mLeftAnlgRaw;

	/// <summary>
	/// The right stick reuses the DPad class, so it has the same analog and digital modes and
	/// returns its vector for AxisCode.RightAnalog.
	/// </summary>
	static DPad mRightAnlg = new DPad ();

	public enum GamepadPrfile { None, Keyboard, DefaultGp, MogaProPower, Zeemote_SteelSeries_FREE, Xbox3604Win, XboxOne4Win, GenericXboxPad, HoriFpsAssultPadEx, Amazon_Fire_Game_Controller, Samsung_EIGP20, GsGamepad, IosBasic, IosExtended }

	// getter properties

	public static string gamepadName {
		get { return mGamepadName; }
	}

	/// <summary>
	/// display type of connecting gamepad
	/// </summary>
	public static GamepadPrfile profile {
		get { return mGamepadPrfile; }
	}

	/// <summary>
	/// False for None and Keyboard. True for every joystick profile, including DefaultGp when the
	/// name was not recognised.
	/// </summary>
	public static bool isGamepad {
		get {
			if (mGamepadPrfile == GamepadPrfile.None || mGamepadPrfile == GamepadPrfile.Keyboard) {
				return false;
			} else {
				return true;
			}
		}
	}


	/// <summary>
	/// Restores the mKb* fields to their initial values. Like ReplaceDefaultKeyboardScheme, it
	/// leaves the active mappings alone until the Keyboard profile is applied again.
	/// </summary>
	public static void BackToDefaultKeyboardScheme(){
		mKbAKc = UnityEngine.KeyCode.K;
		mKbBKc = UnityEngine.KeyCode.L;
		mKbXKc = UnityEngine.KeyCode.J;
		mKbYKc = UnityEngine.KeyCode.I;
		mKbStartKc = UnityEngine.KeyCode.Return;
		mKbSelectKc = UnityEngine.KeyCode.Escape;
		mKbHomeKc = UnityEngine.KeyCode.F1;
		mKbDPadUpKc = UnityEngine.KeyCode.Alpha2;
		mKbDPadDnKc = UnityEngine.KeyCode.Alpha4;
		mKbDPadLftKc = UnityEngine.KeyCode.Alpha1;
		mKbDPadRgtKc = UnityEngine.KeyCode.Alpha3;
		mKbL1Kc = UnityEngine.KeyCode.Alpha7;
		mKbR1Kc = UnityEngine.KeyCode.Alpha0;
		mKbL3Kc = UnityEngine.KeyCode.N;
		mKbR3Kc = UnityEngine.KeyCode.M;
		mKbL2Kc = UnityEngine.KeyCode.Alpha8;
		mKbR2Kc = UnityEngine.KeyCode.Alpha9;
		mKbRgtAnlgUp = UnityEngine.KeyCode.End;
		mKbRgtAnlgDn = UnityEngine.KeyCode.Home;
		mKbRgtAnlgLft = UnityEngine.KeyCode.Delete;
		mKbRgtAnlgRgt = UnityEngine.KeyCode.PageDown;
	}

	/// <summary>
	/// replace default keyboard scheme
	/// </summary>
	/// <param name="A">keyboard for wrapper GamepadInput.KeyCode.A</param>
	/// <param name="B">keyboard for wrapper GamepadInput.KeyCode.B</param>
	/// <param name="X">keyboard for wrapper GamepadInput.KeyCode.X</param>
	/// <param name="Y">keyboard for wrapper GamepadInput.KeyCode.Y</param>
	/// <param name="Select">keyboard for wrapper GamepadInput.KeyCode.Select</param>
	/// <param name="Start">keyboard for wrapper GamepadInput.KeyCode.Start</param>
	/// <param name="Home">keyboard for wrapper GamepadInput.KeyCode.Home</param>
	/// <param name="DPadUp">keyboard for wrapper GamepadInput.KeyCode.DPadUp</param>
	/// <param name="DPadDn">keyboard for wrapper GamepadInput.KeyCode.DPadDown</param>
	/// <param name="DPadLft">keyboard for wrapper GamepadInput.KeyCode.DPadLeft</param>
	/// <param name="DPadRgt">keyboard for wrapper GamepadInput.KeyCode.DPadRight</param>
	/// <param name="L1">keyboard for wrapper GamepadInput.KeyCode.L1</param>
	/// <param name="R1">keyboard for wrapper GamepadInput.KeyCode.R1</param>
	/// <param name="L3">keyboard for wrapper GamepadInput.KeyCode.L3</param>
	/// <param name="R3">keyboard for wrapper GamepadInput.KeyCode.R3</param>
	/// <param name="L2">keyboard for wrapper GamepadInput.KeyCode.L2</param>
	/// <param name="R2">keyboard for wrapper GamepadInput.KeyCode.R2</param>
	/// <param name="RgtAnlgUp">keyboard for digital axis up</param>
	/// <param name="RgtAnlgDn">keyboard for digital axis down</param>
	/// <param name="RgtAnlgLft">keyboard for digital axis left</param>
	/// <param name="RgtAnlgRgt">keyboard for digital axis right</param>
	public static void ReplaceDefaultKeyboardScheme(
		UnityEngine.KeyCode A,
		UnityEngine.KeyCode B,
		UnityEngine.KeyCode X,
		UnityEngine.KeyCode Y,
		UnityEngine.KeyCode Select,
		UnityEngine.KeyCode Start,
		UnityEngine.KeyCode Home,
		UnityEngine.KeyCode DPadUp,
		UnityEngine.KeyCode DPadDn,
		UnityEngine.KeyCode DPadLft,
		UnityEngine.KeyCode DPadRgt,
		UnityEngine.KeyCode L1,
		UnityEngine.KeyCode R1,
		UnityEngine.KeyCode L3,
		UnityEngine.KeyCode R3,
		UnityEngine.KeyCode L2,
		UnityEngine.KeyCode R2,
		UnityEngine.KeyCode RgtAnlgUp,
		UnityEngine.KeyCode RgtAnlgDn,
		UnityEngine.KeyCode RgtAnlgLft,
		UnityEngine.KeyCode RgtAnlgRgt){
		mKbAKc = A;
		mKbBKc = B;
		mKbXKc = X;
		mKbYKc = Y;
		mKbStartKc = Start;
		mKbSelectKc = Select;
		mKbHomeKc = Home;
		mKbDPadUpKc = DPadUp;
		mKbDPadDnKc = DPadDn;
		mKbDPadLftKc = DPadLft;
		mKbDPadRgtKc = DPadRgt;
		mKbL1Kc = L1;
		mKbR1Kc = R1;
		mKbL3Kc = L3;
		mKbR3Kc = R3;
		mKbL2Kc = L2;
		mKbR2Kc = R2;
		mKbRgtAnlgUp = RgtAnlgUp;
		mKbRgtAnlgDn = RgtAnlgDn;
		mKbRgtAnlgLft = RgtAnlgLft;
		mKbRgtAnlgRgt = RgtAnlgRgt;
	}
	/// <summary>
	/// update gamepad states and should be called once in each frame
	/// </summary>
	public static void Step () {
		// Before detection nothing is updated. The first frame with non-mouse input calls
		// CheckForControllers, which, when passed false, always reports a connection: either under
		// the first joystick's name or under "StandardKeyboard".
		if (!mGamepadConnected) {
			if (hasAnyInput) {
				CheckForControllers(ref mGamepadConnected);
				// Always true after the call above, so the profile is applied and the ten-second
				// re-check is scheduled. Stick, D-pad and trigger state only start updating from
				// the next Step.
				if (mGamepadConnected) {
					SetGamepadProfile ();
					mOldGamepadName = mGamepadName;
					mDoubleChkTimer = Time.time + 10;
				}
			}
		} else {
			// Each of these caches state that GetAxis and the analog-mode GetKey family read.
			// AnalogKeyState edges last for exactly one call, so a second Step in the same frame
			// would clear a press before callers see it.
			mDPad.Step ();
			UpdateVecRawVec (ref mLeftAnlg, ref mLeftAnlgRaw, mLftAnlgXAxisName, mLftAnlgYAxisName);
			mRightAnlg.Step ();
			mTriggers.Step ();

			// double chk
			if (mDoubleChkTimer < Time.time) {
				mGamepadConnected = false;
				CheckForControllers(ref mGamepadConnected);
				if (mGamepadConnected) {
					if (mOldGamepadName != mGamepadName) {
						mOldGamepadName = mGamepadName;
						SetGamepadProfile ();
					}
					mDoubleChkTimer = Time.time + 10;
				}
			}
		}
	}


	/// <summary>
	/// Reads each named axis with Input.GetAxis, negates it if asked, then sets the raw component
	/// to the sign of the result. Example: a reading of 0.4 with xReverse gives vec.x -0.4 and
	/// rawVec.x -1. A null name leaves both vectors' component for that axis as it was.
	/// </summary>
	static void UpdateVecRawVec(ref Vector2 vec, ref Vector2 rawVec, string xAxisName, string yAxisName, bool xReverse=false, bool yReverse=false){
		if (xAxisName!=null) {
			vec.x = UnityEngine.Input.GetAxis (xAxisName);
			if (xReverse) {
				vec.x *= -1;
			}
			if (vec.x < 0) {
				rawVec.x = -1;
			} else if (0 < vec.x) {
				rawVec.x = 1;
			} else {
				rawVec.x = 0;
			}
		}
		if (yAxisName != null) {
			vec.y = UnityEngine.Input.GetAxis (yAxisName);
			if (yReverse) {
				vec.y *= -1;
			}
			if (vec.y < 0) {
				rawVec.y = -1;
			} else if (0 < vec.y) {
				rawVec.y = 1;
			} else {
				rawVec.y = 0;
			}
		}
	}


	/// <summary>
	/// True once the active profile maps a key to R3. Profiles without stick clicks leave it at
	/// None.
	/// </summary>
	public static bool hasR3 {
		get { return mBtnR3Kc != UnityEngine.KeyCode.None; }
	}
	public static bool hasL3 {
		get { return mBtnL3Kc != UnityEngine.KeyCode.None; }
	}
	/// <summary>
	/// Buttons go straight to Input.GetKey on the mapped code. D-pad and trigger queries go to the
	/// shared objects, which answer in analog mode from state cached by the last Step. Any other
	/// code returns false.
	/// </summary>
	public static bool GetKey(KeyCode kc) {
		if (kc == KeyCode.A) {
			return UnityEngine.Input.GetKey (mBtnAKc);

		} else if (kc == KeyCode.B) {
			return UnityEngine.Input.GetKey (mBtnBKc);

		} else if (kc == KeyCode.X) {
			return UnityEngine.Input.GetKey (mBtnXKc);

		} else if (kc == KeyCode.Y) {
			return UnityEngine.Input.GetKey (mBtnYKc);

		} else if (kc == KeyCode.Select) {
			// Select also answers to Escape and Start to Return under every profile, so those
			// keyboard keys work alongside a gamepad.
			return UnityEngine.Input.GetKey (mBtnSelectKc) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape);

		} else if (kc == KeyCode.Start) {
			return UnityEngine.Input.GetKey (mBtnStartKc) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Return);

		} else if (kc == KeyCode.Home) {
			return UnityEngine.Input.GetKey (mBtnHomeKc);

		} else if (kc == KeyCode.DPadUp) {
			return mDPad.GetKey (kc);

		} else if (kc == KeyCode.DPadDown) {
			return mDPad.GetKey (kc);

		} else if (kc == KeyCode.DPadLeft) {
			return mDPad.GetKey (kc);

		} else if (kc == KeyCode.DPadRight) {
			return mDPad.GetKey (kc);

		} else if (kc == KeyCode.R3) {
			return UnityEngine.Input.GetKey (mBtnR3Kc);

		} else if (kc == KeyCode.L3) {
			return UnityEngine.Input.GetKey (mBtnL3Kc);

		} else if (kc == KeyCode.R1) {
			return UnityEngine.Input.GetKey (mBtnR1Kc);

		} else if (kc == KeyCode.L1) {
			return UnityEngine.Input.GetKey (mBtnL1Kc);

		} else if (kc == KeyCode.R2) {
			return mTriggers.GetKey (kc);

		} else if (kc == KeyCode.L2) {
			return mTriggers.GetKey (kc);

		} else {
			return false;
		}
	}

	/// <summary>
	/// Same routing as GetKey. For an analog D-pad or trigger, the press is reported only during
	/// the Step in which the direction first became active.
	/// </summary>
	public static bool GetKeyDown(KeyCode kc) {
		if (kc == KeyCode.A) {
			return UnityEngine.Input.GetKeyDown(mBtnAKc);

		} else if (kc == KeyCode.B) {
			return UnityEngine.Input.GetKeyDown(mBtnBKc);

		} else if (kc == KeyCode.X) {
			return UnityEngine.Input.GetKeyDown(mBtnXKc);

		} else if (kc == KeyCode.Y) {
			return UnityEngine.Input.GetKeyDown(mBtnYKc);

		} else if (kc == KeyCode.Select) {
			return UnityEngine.Input.GetKeyDown(mBtnSelectKc) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape);

		} else if (kc == KeyCode.Start) {
			return UnityEngine.Input.GetKeyDown(mBtnStartKc) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Return);

		} else if (kc == KeyCode.Home) {
			return UnityEngine.Input.GetKeyDown(mBtnHomeKc);

		} else if (kc == KeyCode.DPadUp) {
			return mDPad.GetKeyDown(kc);

		} else if (kc == KeyCode.DPadDown) {
			return mDPad.GetKeyDown(kc);

		} else if (kc == KeyCode.DPadLeft) {
			return mDPad.GetKeyDown(kc);

		} else if (kc == KeyCode.DPadRight) {
			return mDPad.GetKeyDown(kc);

		} else if (kc == KeyCode.R3) {
			return UnityEngine.Input.GetKeyDown(mBtnR3Kc);

		} else if (kc == KeyCode.L3) {
			return UnityEngine.Input.GetKeyDown(mBtnL3Kc);

		} else if (kc == KeyCode.R1) {
			return UnityEngine.Input.GetKeyDown(mBtnR1Kc);

		} else if (kc == KeyCode.L1) {
			return UnityEngine.Input.GetKeyDown(mBtnL1Kc);

		} else if (kc == KeyCode.R2) {
			return mTriggers.GetKeyDown(kc);

		} else if (kc == KeyCode.L2) {
			return mTriggers.GetKeyDown(kc);

		} else {
			return false;
		}
	}

	/// <summary>
	/// Same routing as GetKey. For analog D-pad or trigger input, the release is reported only
	/// during the Step in which the direction went inactive.
	/// </summary>
	public static bool GetKeyUp(KeyCode kc) {
		if (kc == KeyCode.A) {
			return UnityEngine.Input.GetKeyUp(mBtnAKc);

		} else if (kc == KeyCode.B) {
			return UnityEngine.Input.GetKeyUp(mBtnBKc);

		} else if (kc == KeyCode.X) {
			return UnityEngine.Input.GetKeyUp(mBtnXKc);

		} else if (kc == KeyCode.Y) {
			return UnityEngine.Input.GetKeyUp(mBtnYKc);

		} else if (kc == KeyCode.Select) {
			return UnityEngine.Input.GetKeyUp(mBtnSelectKc) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape);

		} else if (kc == KeyCode.Start) {
			return UnityEngine.Input.GetKeyUp(mBtnStartKc) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Return);

		} else if (kc == KeyCode.Home) {
			return UnityEngine.Input.GetKeyUp(mBtnHomeKc);

		} else if (kc == KeyCode.DPadUp) {
			return mDPad.GetKeyUp(kc);

		} else if (kc == KeyCode.DPadDown) {
			return mDPad.GetKeyUp(kc);

		} else if (kc == KeyCode.DPadLeft) {
			return mDPad.GetKeyUp(kc);

		} else if (kc == KeyCode.DPadRight) {
			return mDPad.GetKeyUp(kc);

		} else if (kc == KeyCode.R3) {
			return UnityEngine.Input.GetKeyUp(mBtnR3Kc);

		} else if (kc == KeyCode.L3) {
			return UnityEngine.Input.GetKeyUp(mBtnL3Kc);

		} else if (kc == KeyCode.R1) {
			return UnityEngine.Input.GetKeyUp(mBtnR1Kc);

		} else if (kc == KeyCode.L1) {
			return UnityEngine.Input.GetKeyUp(mBtnL1Kc);

		} else if (kc == KeyCode.R2) {
			return mTriggers.GetKeyUp(kc);

		} else if (kc == KeyCode.L2) {
			return mTriggers.GetKeyUp(kc);

		} else {
			return false;
		}
	}
	/// <summary>
	/// Returns copies of the cached vectors. Trigger values go into y. Example: in two-axis mode
	/// with L2 at 0.6 and R2 at 0.2, GetAxis(Triggers) is (0, 0.4).
	/// </summary>
	public static Vector2 GetAxis(GamepadInput.AxisCode ac) {
		if (ac == GamepadInput.AxisCode.LeftAnalog) {
			return mLeftAnlg;

		} else if (ac == GamepadInput.AxisCode.RightAnalog) {
			return mRightAnlg.GetAxis(ac);

		} else if (ac == GamepadInput.AxisCode.DPad) {
			return mDPad.GetAxis(ac);

		} else if (ac == GamepadInput.AxisCode.L2) {
			return new Vector2(0, mTriggers.GetAxis(ac));

		} else if (ac == GamepadInput.AxisCode.R2) {
			return new Vector2(0, mTriggers.GetAxis(ac));

		} else if (ac == GamepadInput.AxisCode.Triggers) {
			return new Vector2(0, mTriggers.GetAxis(ac));

		} else {
			return Vector2.zero;
		}
	}

	/// <summary>
	/// For the left stick and for D-pad objects, the raw vector holds per-component signs -1, 0 or
	/// 1 rather than unsmoothed readings. In two-axis mode the raw Triggers value is the sign of L2
	/// minus the sign of R2.
	/// </summary>
	public static Vector2 GetAxisRaw(GamepadInput.AxisCode ac) {
		if (ac == GamepadInput.AxisCode.LeftAnalog) {
			return mLeftAnlgRaw;

		} else if (ac == GamepadInput.AxisCode.RightAnalog) {
			return mRightAnlg.GetAxisRaw(ac);

		} else if (ac == GamepadInput.AxisCode.DPad) {
			return mDPad.GetAxisRaw(ac);

		} else if (ac == GamepadInput.AxisCode.L2) {
			return new Vector2(0, mTriggers.GetAxisRaw(ac));

		} else if (ac == GamepadInput.AxisCode.R2) {
			return new Vector2(0, mTriggers.GetAxisRaw(ac));

		} else if (ac == GamepadInput.AxisCode.Triggers) {
			return new Vector2(0, mTriggers.GetAxisRaw(ac));

		} else {
			return Vector2.zero;
		}
	}



	/// <summary>
	/// Turns a per-frame pressed or not-pressed value into hold, press-edge and release-edge flags,
	/// matching Input.GetKey, GetKeyDown and GetKeyUp for inputs that come from axes.
	/// </summary>
	private class AnalogKeyState {
		public AnalogKeyState() {
		}

		/// <summary>
		/// Must be set once per frame. Setting it false, true, true, false, false in turn gives
		/// isDown true only on the second call, isHold true on the second and third, and isUp true
		/// only on the fourth. The previous mDown value decides which flags are cleared, so a press
		/// and a release never both show after one call.
		/// </summary>
		public bool down {
			set {
				if (mDown) {
					mDownAFrame = false;
					if (value == false) {
						mDown = false;
						mUpAFrame = true;
					}
				} else {
					mUpAFrame = false;
					mDownAFrame = mDown = value;
				}
			}
		}
		public bool isDown { get { return mDownAFrame; } }
		public bool isHold { get { return mDown; } }
		public bool isUp { get { return mUpAFrame; } }

		private bool mDown;
		private bool mDownAFrame;
		private bool mUpAFrame;
	}
	/// <summary>
	/// Splits one signed value across two opposite states: negative presses the first, positive
	/// presses the second, and zero releases both. For the D-pad's y axis the first state is Up, so
	/// negative y counts as up, matching the digital D-pad where the up key subtracts 1.
	/// </summary>
	private static void UpdateAnalogKeyState(ref AnalogKeyState left, ref AnalogKeyState right, float val) {
		if (val < 0) {
			left.down = true;
			right.down = false;
		} else if (0 < val) {
			left.down = false;
			right.down = true;
		} else {
			left.down = right.down = false;
		}
	}


	/// <summary>
	/// Uses only the first non-empty joystick name. Called with connected false, it always sets
	/// connected true, naming the keyboard fallback when no joystick is listed. Called with
	/// connected true, it clears the flag and sets "Disconnected" only when no joystick remains.
	/// </summary>
	static void CheckForControllers(ref bool connected)
	{
		string[] rawJoyNames = UnityEngine.Input.GetJoystickNames();
		string[] joyNames;
		List<string> goodNames = new List<string>();
		// Filter out "empty" joystick descriptors, so that we don't detect
		// non-existent joysticks.
		for (int i = 0, iEnd = rawJoyNames.Length; i < iEnd; i++) {
			if (!string.IsNullOrEmpty(rawJoyNames[i])) {
				goodNames.Add(rawJoyNames[i]);
			}
		}

			joyNames = goodNames.ToArray();

		int joyCount = joyNames.Length;

		if (!connected) {
			if (0 < joyCount) {
				// Joysticks just got plugged in
				connected = true;
				mGamepadName = joyNames [0];
			} else {
				connected = true;
				mGamepadName = "StandardKeyboard";
			}

		} else if (connected && joyCount == 0) {
			// It used to be plugged in, but now is unplugged
			connected = false;
			mGamepadName = "Disconnected";
		}
	}

	/// <summary>
	/// A held mouse button (indices 0 to 4) makes this false outright, even if keys or axes are
	/// also active, so mouse clicks never start detection in Step. Otherwise a nonzero axis from
	/// AxisNames, or else any held key, counts as input.
	/// </summary>
	public static bool hasAnyInput {
		get {
			for (int i = 0; i < 5; ++i) {
				if (UnityEngine.Input.GetMouseButton (i)) {
					return false;
				}
			}
			// chk Analog input
			if (hasAnyAnalogInput) {
				return true;
			}
			// chk Digital input
			return UnityEngine.Input.anyKey;
		}
	}

	/// <summary>
	/// D-pad and trigger presses are checked through GetKeyDown because in analog mode they come
	/// from axes, which Input.anyKeyDown does not report. Their edges come from the last Step.
	/// </summary>
	public static bool hasAnyInputDown {
		get {
			for (int i = 0; i < 5; ++i) {
				if (UnityEngine.Input.GetMouseButton (i)) {
					return false;
				}
			}
			if (GetKeyDown (KeyCode.DPadUp)) {
				return true;
			}
			if (GetKeyDown (KeyCode.DPadDown)) {
				return true;
			}
			if (GetKeyDown (KeyCode.DPadLeft)) {
				return true;
			}
			if (GetKeyDown (KeyCode.DPadRight)) {
				return true;
			}

			if (GetKeyDown (KeyCode.R2)) {
				return true;
			}
			if (GetKeyDown (KeyCode.L2)) {
				return true;
			}

			return UnityEngine.Input.anyKeyDown;
		}
	}

	/// <summary>
	/// Reports at most one key pressed this frame from KeyCode values 330 to 428, then at most one
	/// from 8 to 329, plus the first nonzero axis in AxisNames. The ref strings are overwritten
	/// only when something is found; otherwise the caller keeps its previous text.
	/// </summary>
	public static bool HasAnyGamepadInput(ref string lastKeyPressed, ref string lastAxis) {
		bool ret = false;
		for (int i = 330, iEnd = 429; i < iEnd; i++) {
			if (UnityEngine.Input.GetKeyDown((UnityEngine.KeyCode)i)) {
				lastKeyPressed = ((UnityEngine.KeyCode)i).ToString();
				ret = true;
				break;
			}
		}
		for (int i = 8, iEnd = 330; i < iEnd; i++) {
			if (UnityEngine.Input.GetKeyDown((UnityEngine.KeyCode)i)) {
				if (ret) {
					// Example: with a key down in each range, the text reads "first, second", with
					// the 330-and-up key first.
					lastKeyPressed = lastKeyPressed + ", " + ((UnityEngine.KeyCode)i);
				}
				else {
					lastKeyPressed = ((UnityEngine.KeyCode)i).ToString();
				}
				ret = true;
				break;
			}
		}

		bool axis = false;
		for (int i = 0, iEnd = GamepadInput.AxisNames.Length; i < iEnd; i++) {
			string axisName = GamepadInput.AxisNames[i];
			if (UnityEngine.Input.GetAxisRaw(axisName) != 0) {
				if (axis) {
					lastAxis = lastAxis + ", " + axisName;
				}
				else {
					lastAxis = axisName;
				}
				axis = true;
				break;
			}
		}

		return (ret || axis);
	}

	/// <summary>
	/// Returns at the first nonzero raw axis. A UnityException from a name missing in the Input
	/// Manager is logged and the scan moves on, so each missing name logs once on every call.
	/// </summary>
	public static bool hasAnyAnalogInput {
		get { 
			for (int i = 0, iEnd = GamepadInput.AxisNames.Length; i < iEnd; i++) {
				try{
					if (UnityEngine.Input.GetAxisRaw (GamepadInput.AxisNames [i]) != 0) {
						return true;
					}
				}catch (UnityEngine.UnityException) {
					UnityEngine.Debug.Log("missing axes setting in ImputManager, please run Edit -> Project Settings -> GamepadInput validater");
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Checks only keys that went down this frame, not held keys, over the same two KeyCode ranges
	/// as HasAnyGamepadInput.
	/// </summary>
	public static bool hasAnyDigitalInput {
		get { 
			for (int i = 330, iEnd = 429; i < iEnd; i++) {
				if (UnityEngine.Input.GetKeyDown((UnityEngine.KeyCode)i)) {
					return true;
				}
			}
			for (int i = 8, iEnd = 330; i < iEnd; i++) {
				if (UnityEngine.Input.GetKeyDown((UnityEngine.KeyCode)i)) {
					return true;
				}
			}
			return false;
		}
	}


	/// <summary>
	/// Looks up the stepper object by its exact name, so repeated calls create no second object
	/// while that name is kept and the object is active, because GameObject.Find skips inactive
	/// objects. An existing object is only reparented, and only when a parent is given.
	/// </summary>
	public static void Start(UnityEngine.Transform parent=null){
		// start GamepadInputStepper if you not start it yet
		UnityEngine.GameObject go = GameObject.Find ("GamepadInput.Step()");
		if (go != null) {
			if (parent != null) {
				go.transform.parent = parent;
			}
			return;
		}
		go = new UnityEngine.GameObject ();
		go.name = "GamepadInput.Step()";
		go.AddComponent<GamepadInputStepper> ();
		if (parent != null) {
			go.transform.parent = parent;
		}
	}



	/// <summary>
	/// Holds one two-axis control, used both for the D-pad and the right stick. In Analog mode it
	/// reads two Input Manager axes, and in Digital mode four key codes. Step caches a smoothed
	/// vector and a sign vector, and in Analog mode also four AnalogKeyState objects. GetKey and
	/// its siblings read those states in Analog mode but call Input directly in Digital mode.
	/// </summary>
	class DPad {
		GamepadInput.BtnType mBtnType = BtnType.Digital;
    
		string mDPadYAxisName = string.Empty;
		string mDPadXAxisName = string.Empty;

		bool mXReverse;
		bool mYReverse;
		/// <summary>
		/// When true, axis readings are reduced to their signs and then eased with the same 0.3
		/// Lerp as the digital path.
		/// </summary>
		bool mTreatAnlgAsDgtl;
		AnalogKeyState mDPadUpKs = new AnalogKeyState();
		AnalogKeyState mDPadDnKs = new AnalogKeyState();
		AnalogKeyState mDPadLftKs = new AnalogKeyState();
		AnalogKeyState mDPadRgtKs = new AnalogKeyState();
		Vector2 mDPad;
		Vector2 mDPadRaw;

		UnityEngine.KeyCode mUpKc;
		UnityEngine.KeyCode mDnKc;
		UnityEngine.KeyCode mLftKc;
		UnityEngine.KeyCode mRgtKc;

		public DPad () {
		}

		/// <summary>
		/// Clears the key codes, cached vectors and key states so nothing carries over from the
		/// previous setup. If a direction was held, the false assignment records a release, which
		/// GetKeyUp reports until the next Step.
		/// </summary>
		public void SetAnalog (string xAxisName, string yAxisName, bool treatAnlgAsDgtl=false, bool xReverse=false, bool yReverse=false) {
			mTreatAnlgAsDgtl = treatAnlgAsDgtl;
			mXReverse = xReverse;
			mYReverse = yReverse;
			mBtnType = BtnType.Analog;
			mDPad = Vector2.zero;
			mDPadRaw = Vector2.zero;
			mDPadYAxisName = yAxisName;
			mDPadXAxisName = xAxisName;
			mUpKc = UnityEngine.KeyCode.None;
			mDnKc = UnityEngine.KeyCode.None;
			mLftKc = UnityEngine.KeyCode.None;
			mRgtKc = UnityEngine.KeyCode.None;
			mDPadUpKs.down = false;
			mDPadDnKs.down = false;
			mDPadLftKs.down = false;
			mDPadRgtKs.down = false;
		}
		/// <summary>
		/// Axis names become null, since Step never reads them in Digital mode. mTreatAnlgAsDgtl is
		/// left unchanged because only Analog mode uses it.
		/// </summary>
		public void SetDigital (UnityEngine.KeyCode upKeyCode, UnityEngine.KeyCode dnKeyCode, UnityEngine.KeyCode lftKeyCode, UnityEngine.KeyCode rgtKeyCode, bool xReverse=false, bool yReverse=false) {
			mXReverse = xReverse;
			mYReverse = yReverse;
			mBtnType = BtnType.Digital;
			mDPad = Vector2.zero;
			mDPadRaw = Vector2.zero;
			mDPadYAxisName = null;
			mDPadXAxisName = null;
			mUpKc = upKeyCode;
			mDnKc = dnKeyCode;
			mLftKc = lftKeyCode;
			mRgtKc = rgtKeyCode;
			mDPadUpKs.down = false;
			mDPadDnKs.down = false;
			mDPadLftKs.down = false;
			mDPadRgtKs.down = false;
		}
		/// <summary>
		/// Any code other than the four D-pad directions returns false.
		/// </summary>
		public bool GetKey(GamepadInput.KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.DPadUp) {
					return mDPadUpKs.isHold;
				} else if (kc == KeyCode.DPadDown) {
					return mDPadDnKs.isHold;
				} else if (kc == KeyCode.DPadLeft) {
					return mDPadLftKs.isHold;
				} else if (kc == KeyCode.DPadRight) {
					return mDPadRgtKs.isHold;
				}
			} else {
				if (kc == KeyCode.DPadUp) {
					return UnityEngine.Input.GetKey(mUpKc);
				} else if (kc == KeyCode.DPadDown) {
					return UnityEngine.Input.GetKey(mDnKc);
				} else if (kc == KeyCode.DPadLeft) {
					return UnityEngine.Input.GetKey(mLftKc);
				} else if (kc == KeyCode.DPadRight) {
					return UnityEngine.Input.GetKey(mRgtKc);
				}
			}
			return false;
		}

		public bool GetKeyDown(GamepadInput.KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.DPadUp) {
					return mDPadUpKs.isDown;
				} else if (kc == KeyCode.DPadDown) {
					return mDPadDnKs.isDown;
				} else if (kc == KeyCode.DPadLeft) {
					return mDPadLftKs.isDown;
				} else if (kc == KeyCode.DPadRight) {
					return mDPadRgtKs.isDown;
				}
			} else {
				if (kc == KeyCode.DPadUp) {
					return UnityEngine.Input.GetKeyDown(mUpKc);
				} else if (kc == KeyCode.DPadDown) {
					return UnityEngine.Input.GetKeyDown(mDnKc);
				} else if (kc == KeyCode.DPadLeft) {
					return UnityEngine.Input.GetKeyDown(mLftKc);
				} else if (kc == KeyCode.DPadRight) {
					return UnityEngine.Input.GetKeyDown(mRgtKc);
				}
			}
			return false;
		}

		public bool GetKeyUp(GamepadInput.KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.DPadUp) {
					return mDPadUpKs.isUp;
				} else if (kc == KeyCode.DPadDown) {
					return mDPadDnKs.isUp;
				} else if (kc == KeyCode.DPadLeft) {
					return mDPadLftKs.isUp;
				} else if (kc == KeyCode.DPadRight) {
					return mDPadRgtKs.isUp;
				}
			} else {
				if (kc == KeyCode.DPadUp) {
					return UnityEngine.Input.GetKeyUp(mUpKc);
				} else if (kc == KeyCode.DPadDown) {
					return UnityEngine.Input.GetKeyUp(mDnKc);
				} else if (kc == KeyCode.DPadLeft) {
					return UnityEngine.Input.GetKeyUp(mLftKc);
				} else if (kc == KeyCode.DPadRight) {
					return UnityEngine.Input.GetKeyUp(mRgtKc);
				}
			}
			return false;
		}

		/// <summary>
		/// DPad and RightAnalog return the same cached vector, because each instance fills only one
		/// of those roles.
		/// </summary>
		public Vector2 GetAxis(GamepadInput.AxisCode ac) {
			if (ac == AxisCode.DPad) {
				return mDPad;
			} else if (ac == AxisCode.RightAnalog) {
				return mDPad;
			}
			return Vector2.zero;
		}

		public Vector2 GetAxisRaw(GamepadInput.AxisCode ac) {
			if (ac == AxisCode.DPad) {
				return mDPadRaw;
			} else if (ac == AxisCode.RightAnalog) {
				return mDPadRaw;
			}
			return Vector2.zero;
		}

		public void Step() {
			if (mBtnType == BtnType.Analog) {
				if (mTreatAnlgAsDgtl) {
					// The axis value collapses to its sign, and an exact zero stays zero.
					mDPadRaw.x = UnityEngine.Input.GetAxis (mDPadXAxisName);
					if (mDPadRaw.x < 0) {
						mDPadRaw.x = -1;
					} else if (0 < mDPadRaw.x) {
						mDPadRaw.x = 1;
					}
					mDPadRaw.y = UnityEngine.Input.GetAxis (mDPadYAxisName);
					if (mDPadRaw.y < 0) {
						mDPadRaw.y = -1;
					} else if (0 < mDPadRaw.y) {
						mDPadRaw.y = 1;
					}
					// Reversal is applied after the sign is taken.
					if (mXReverse) {
						mDPadRaw.x *= -1;
					}
					if (mYReverse) {
						mDPadRaw.y *= -1;
					}
					// Detects a direction flip between the smoothed vector and the new target.
					// After the Lerp, that component snaps to 0, so a reversal restarts from rest
					// instead of gliding back through the old direction. Example: x at 0.657 with
					// the target going to -1 would lerp to about 0.16, but is set to 0 instead,
					// and the next Step gives -0.3.
					bool xZeroX = 0 < mDPad.x && mDPadRaw.x < 0 || mDPad.x < 0 && 0 < mDPadRaw.x;
					bool xZeroY = 0 < mDPad.y && mDPadRaw.y < 0 || mDPad.y < 0 && 0 < mDPadRaw.y;
					// Each Step covers 30% of the remaining distance: from 0 toward 1 the value
					// goes 0.3, 0.51, 0.657. The easing is per call, not per second.
					mDPad = Vector2.Lerp (mDPad, mDPadRaw, 0.3f);
					if (xZeroX) {
						mDPad.x = 0;
					}
					if (xZeroY) {
						mDPad.y = 0;
					}
					// Key states follow the raw sign, so a press registers on the first frame even
					// while the smoothed value is still small.
					UpdateAnalogKeyState(ref mDPadLftKs, ref mDPadRgtKs, mDPadRaw.x);
					UpdateAnalogKeyState(ref mDPadUpKs, ref mDPadDnKs, mDPadRaw.y);
					
				} else {
					// Without the digital treatment the vector is the plain axis reading and the
					// key states follow it, so any nonzero reading, however small, counts as a
					// press.
					GamepadInput.UpdateVecRawVec (ref mDPad, ref mDPadRaw, mDPadXAxisName, mDPadYAxisName, mXReverse, mYReverse);
					UpdateAnalogKeyState(ref mDPadLftKs, ref mDPadRgtKs, mDPad.x);
					UpdateAnalogKeyState(ref mDPadUpKs, ref mDPadDnKs, mDPad.y);
				}
			} else {
				// Opposite keys cancel, so holding left and right gives x 0. Down adds 1 and up
				// subtracts 1, so up is negative y here. Key states are not updated in this mode,
				// since the queries read Input directly.
				mDPadRaw.x = 0;
				if (UnityEngine.Input.GetKey(mLftKc)) {
					mDPadRaw.x = mDPadRaw.x - 1;
				}
				if (UnityEngine.Input.GetKey(mRgtKc)) {
					mDPadRaw.x = mDPadRaw.x + 1;
				}
				mDPadRaw.y = 0;
				if (UnityEngine.Input.GetKey(mDnKc)) {
					mDPadRaw.y = mDPadRaw.y + 1;
				}
				if (UnityEngine.Input.GetKey(mUpKc)) {
					mDPadRaw.y = mDPadRaw.y - 1;
				}

				if (mXReverse) {
					mDPadRaw.x *= -1;
				}
				if (mYReverse) {
					mDPadRaw.y *= -1;
				}
				bool xZeroX = 0 < mDPad.x && mDPadRaw.x <0 || mDPad.x <0 && 0 < mDPadRaw.x;
				bool xZeroY = 0 < mDPad.y && mDPadRaw.y <0 || mDPad.y <0 && 0 < mDPadRaw.y;
				mDPad = Vector2.Lerp (mDPad, mDPadRaw, 0.3f);
				if (xZeroX) {
					mDPad.x = 0;
				}
				if (xZeroY) {
					mDPad.y = 0;
				}
			}
		}
	}

	/// <summary>
	/// Tracks L2 and R2 separately, plus a combined value of L2 minus R2. It runs in one of three
	/// modes: two analog axes, one shared analog axis (when the R2 name is null), or two keys.
	/// </summary>
	class Triggers {
		GamepadInput.BtnType mBtnType = BtnType.Digital;
		/// <summary>
		/// mMin and mDiff describe the input range for the shared-axis path, which maps a reading v
		/// to (v - mMin) / mDiff.
		/// </summary>
		float mDiff = 1f;
    
		/// <summary>
		/// Holds the L2 axis, or the shared axis when mR2AxisName is null.
		/// </summary>
		string mAxisName;
		string mR2AxisName;

		UnityEngine.KeyCode mBtnR2Kc;
		UnityEngine.KeyCode mBtnL2Kc;
		float mR2Val;
		float mL2Val;
		float mR2RawVal;
		float mL2RawVal;
		AnalogKeyState mL2Ks = new AnalogKeyState();
		AnalogKeyState mR2Ks = new AnalogKeyState();

		float mValRaw;
		float mVal;
		float mMin;

		public Triggers () {
		}
	
		/// <summary>
		/// Zeroes every value and key state. The min and max values are stored only for the
		/// shared-axis path.
		/// </summary>
		public void SetAnalog (string L2AxisName, string R2AxisName, float min=0.0f, float max=1.0f) {
			mBtnType = BtnType.Analog;
			mAxisName = L2AxisName;
			mR2AxisName = R2AxisName;
			mBtnR2Kc = UnityEngine.KeyCode.None;
			mBtnL2Kc = UnityEngine.KeyCode.None;
			mR2Val = 0;
			mL2Val = 0;
			mValRaw = 0;
			mVal = 0;
			mR2RawVal = 0;
			mL2RawVal = 0;
			mL2Ks.down = false;
			mR2Ks.down = false;
			mMin = min;
			mDiff = max - min;
		}

		/// <summary>
		/// Passing null for R2 selects the shared-axis branch of Step.
		/// </summary>
		public void SetAnalog (string axisName, float min = 0.0f, float max = 0.0f) {
			SetAnalog(axisName, null, min, max);
		}

		/// <summary>
		/// Sets the range back to 0..1. Values are then eased toward 0 or 1 from the key state.
		/// </summary>
		public void SetDigital (UnityEngine.KeyCode L2KeyCode, UnityEngine.KeyCode R2KeyCode) {
			mBtnType = BtnType.Digital;
			mAxisName = null;
			mR2AxisName = null;
			mBtnR2Kc = R2KeyCode;
			mBtnL2Kc = L2KeyCode;
			mR2Val = 0;
			mL2Val = 0;
			mValRaw = 0;
			mVal = 0;
			mR2RawVal = 0;
			mL2RawVal = 0;
			mL2Ks.down = false;
			mR2Ks.down = false;
			mMin = 0.0f;
			mDiff = 1f;
		}

		public void Step() {
			if (mBtnType == BtnType.Analog) {
				if (mR2AxisName == null) {
					// The raw reading goes to mVal and the smoothed one to mValRaw, and both are
					// rescaled. Example with min 0 and max 1: a reading of 0.5 stays 0.5 and,
					// being positive, becomes R2's value with L2 at 0. A negative reading becomes
					// L2's magnitude.
					mVal = UnityEngine.Input.GetAxisRaw (mAxisName);
					mValRaw = UnityEngine.Input.GetAxis (mAxisName);
					mVal -= mMin;
					mValRaw -= mMin;
					mVal /= mDiff;
					mValRaw /= mDiff;
					if (0 < mVal) {
						mR2RawVal = mValRaw;
						mL2RawVal = 0;
						mR2Val = mVal;
						mL2Val = 0;
						mL2Ks.down = true;
						mR2Ks.down = false;
					} else if (mVal < 0) {
						mR2RawVal = 0;
						mL2RawVal = -mValRaw;
						mR2Val = 0;
						mL2Val = -mVal;
						mL2Ks.down = false;
						mR2Ks.down = true;
					} else {
						mR2RawVal = 0;
						mL2RawVal = 0;
						mR2Val = 0;
						mL2Val = 0;
						mL2Ks.down = false;
						mR2Ks.down = false;
					}
				}
				else {
					// Each trigger is read from its own axis, and min and max are not applied. A
					// key state counts as pressed for any positive value. Example: L2 0.8 and R2
					// 0.2 give mVal 0.6 and mValRaw 1 - 1 = 0.
					mL2Val = UnityEngine.Input.GetAxis (mAxisName);
					mL2Ks.down = 0 < mL2Val;
					mR2Val = UnityEngine.Input.GetAxis (mR2AxisName);
					mR2Ks.down = 0 < mR2Val;
					mVal = mL2Val - mR2Val;
					if (mL2Val < 0) {
						mL2RawVal = -1;
					} else if (0 < mL2Val) {
						mL2RawVal = 1;
					} else {
						mL2RawVal = 0;
					}
					if (mR2Val < 0) {
						mR2RawVal = -1;
					} else if (0 < mR2Val) {
						mR2RawVal = 1;
					} else {
						mR2RawVal = 0;
					}
					mValRaw = mL2RawVal - mR2RawVal;
				}
			} else {
				// Key values are 1 or 0, and the reported values ease toward them by 30% per Step:
				// holding L2 from rest gives 0.3, 0.51, 0.657. GetKey and its siblings use Input
				// directly in this mode, so the AnalogKeyState objects are not updated here.
				mL2RawVal = UnityEngine.Input.GetKey(mBtnL2Kc) ? 1.0f : 0.0f;
				mR2RawVal = UnityEngine.Input.GetKey(mBtnR2Kc) ? 1.0f : 0.0f;
				mL2Val = UnityEngine.Mathf.Lerp(mL2Val, mL2RawVal, 0.3f);
				mR2Val = UnityEngine.Mathf.Lerp(mR2Val, mR2RawVal, 0.3f);
				mValRaw = mL2RawVal - mR2RawVal;
				mVal = mL2Val - mR2Val;
			}
		}

		/// <summary>
		/// Analog mode answers from the states Step set, and digital mode from Input. Any other
		/// code gives false.
		/// </summary>
		public bool GetKey(KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.L2) {
					return mL2Ks.isHold;
				} else if (kc == KeyCode.R2) {
					return mR2Ks.isHold;
				}
			} else {
				if (kc == KeyCode.L2) {
					return UnityEngine.Input.GetKey(mBtnL2Kc);
				} else if (kc == KeyCode.R2) {
					return UnityEngine.Input.GetKey(mBtnR2Kc);
				}
			}
			return false;
		}

		public bool GetKeyUp(KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.L2) {
					return mL2Ks.isUp;
				} else if (kc == KeyCode.R2) {
					return mR2Ks.isUp;
				}
			} else {
				if (kc == KeyCode.L2) {
					return UnityEngine.Input.GetKeyUp(mBtnL2Kc);
				} else if (kc == KeyCode.R2) {
					return UnityEngine.Input.GetKeyUp(mBtnR2Kc);
				}
			}
			return false;
		}
		public bool GetKeyDown(KeyCode kc) {
			if (mBtnType == BtnType.Analog) {
				if (kc == KeyCode.L2) {
					return mL2Ks.isDown;
				} else if (kc == KeyCode.R2) {
					return mR2Ks.isDown;
				}
			} else {
				if (kc == KeyCode.L2) {
					return UnityEngine.Input.GetKeyDown(mBtnL2Kc);
				} else if (kc == KeyCode.R2) {
					return UnityEngine.Input.GetKeyDown(mBtnR2Kc);
				}
			}
			return false;
		}

		/// <summary>
		/// Any axis code other than L2, R2 or Triggers gives 0.
		/// </summary>
		public float GetAxis(GamepadInput.AxisCode ac) {
			if (ac == AxisCode.L2) {
				return mL2Val;
			} else if (ac == AxisCode.R2) {
				return mR2Val;
			} else if (ac == AxisCode.Triggers) {
				return mVal;
			}
			return 0;
		}

		public float GetAxisRaw(GamepadInput.AxisCode ac) {
			if (ac == AxisCode.L2) {
				return mL2RawVal;
			} else if (ac == AxisCode.R2) {
				return mR2RawVal;
			} else if (ac == AxisCode.Triggers) {
				return mValRaw;
			}
			return 0;
		}
	}
}
