using UnityEngine;

/// <summary>
/// Easing for UI values. EaseFunc holds the curves in Robert Penner's form f(t, b, c, d): time t of
/// duration d, start value b, change c. EaseVal drives one float over time with such a curve; the
/// owner calls Step once a frame and reads Get.
/// </summary>
public class CustomEase {
	public enum EaseType {
		Linear,
		QuadIn, QuadOut, QuadInOut,
		CubicIn, CubicOut, CubicInOut,
		ExpoIn, ExpoOut, ExpoInOut,
		CircIn, CircOut, CircInOut,
		BackIn, BackOut, BackInOut,
		BounceIn, BounceOut, BounceInOut,
	}

	public static class EaseFunc {
		private const float BACK_S = 1.70158f;

		public static EaseVal.EaseEq GetEq(EaseType type) {
			switch (type) {
			case EaseType.QuadIn: return QuadIn;
			case EaseType.QuadOut: return QuadOut;
			case EaseType.QuadInOut: return QuadInOut;
			case EaseType.CubicIn: return CubicIn;
			case EaseType.CubicOut: return CubicOut;
			case EaseType.CubicInOut: return CubicInOut;
			case EaseType.ExpoIn: return ExpoIn;
			case EaseType.ExpoOut: return ExpoOut;
			case EaseType.ExpoInOut: return ExpoInOut;
			case EaseType.CircIn: return CircIn;
			case EaseType.CircOut: return CircOut;
			case EaseType.CircInOut: return CircInOut;
			case EaseType.BackIn: return BackIn;
			case EaseType.BackOut: return BackOut;
			case EaseType.BackInOut: return BackInOut;
			case EaseType.BounceIn: return BounceIn;
			case EaseType.BounceOut: return BounceOut;
			case EaseType.BounceInOut: return BounceInOut;
			default: return Linear;
			}
		}

		/// <summary>Moves val by rate of the way to target, e.g. 0 toward 1 at 0.1 gives 0.1.</summary>
		public static void SimpleEase(ref float val, float target, float rate) {
			val += (target - val) * rate;
		}

		public static float Linear(float t, float b, float c, float d) { return c * t / d + b; }

		public static float QuadIn(float t, float b, float c, float d) { t /= d; return c * t * t + b; }
		public static float QuadOut(float t, float b, float c, float d) { t /= d; return -c * t * (t - 2f) + b; }
		public static float QuadInOut(float t, float b, float c, float d) {
			t /= d / 2f;
			if (t < 1f) return c / 2f * t * t + b;
			t -= 1f;
			return -c / 2f * (t * (t - 2f) - 1f) + b;
		}
		/// <summary>Out to b + c in the first half and QuadOut back to b in the second (a blink).</summary>
		public static float QuadOutRecursive(float t, float b, float c, float d) {
			float half = d / 2f;
			if (t < half) return QuadOut(t, b, c, half);
			return QuadOut(t - half, b + c, -c, half);
		}

		public static float CubicIn(float t, float b, float c, float d) { t /= d; return c * t * t * t + b; }
		public static float CubicOut(float t, float b, float c, float d) { t = t / d - 1f; return c * (t * t * t + 1f) + b; }
		public static float CubicInOut(float t, float b, float c, float d) {
			t /= d / 2f;
			if (t < 1f) return c / 2f * t * t * t + b;
			t -= 2f;
			return c / 2f * (t * t * t + 2f) + b;
		}

		public static float ExpoIn(float t, float b, float c, float d) { return (t == 0f) ? b : c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b; }
		public static float ExpoOut(float t, float b, float c, float d) { return (t == d) ? b + c : c * (-Mathf.Pow(2f, -10f * t / d) + 1f) + b; }
		public static float ExpoInOut(float t, float b, float c, float d) {
			if (t == 0f) return b;
			if (t == d) return b + c;
			t /= d / 2f;
			if (t < 1f) return c / 2f * Mathf.Pow(2f, 10f * (t - 1f)) + b;
			t -= 1f;
			return c / 2f * (-Mathf.Pow(2f, -10f * t) + 2f) + b;
		}

		public static float CircIn(float t, float b, float c, float d) { t /= d; return -c * (Mathf.Sqrt(1f - t * t) - 1f) + b; }
		public static float CircOut(float t, float b, float c, float d) { t = t / d - 1f; return c * Mathf.Sqrt(1f - t * t) + b; }
		public static float CircInOut(float t, float b, float c, float d) {
			t /= d / 2f;
			if (t < 1f) return -c / 2f * (Mathf.Sqrt(1f - t * t) - 1f) + b;
			t -= 2f;
			return c / 2f * (Mathf.Sqrt(1f - t * t) + 1f) + b;
		}

		private static float BackOutS(float t, float b, float c, float d, float s) { t = t / d - 1f; return c * (t * t * ((s + 1f) * t + s) + 1f) + b; }
		public static float BackIn(float t, float b, float c, float d) { t /= d; return c * t * t * ((BACK_S + 1f) * t - BACK_S) + b; }
		public static float BackOut(float t, float b, float c, float d) { return BackOutS(t, b, c, d, BACK_S); }
		public static float BackInOut(float t, float b, float c, float d) {
			float s = BACK_S * 1.525f;
			t /= d / 2f;
			if (t < 1f) return c / 2f * (t * t * ((s + 1f) * t - s)) + b;
			t -= 2f;
			return c / 2f * (t * t * ((s + 1f) * t + s) + 2f) + b;
		}
		/// <summary>BackOut with the larger overshoot Penner gives for BackInOut (s * 1.525).</summary>
		public static float BackOutDramatic(float t, float b, float c, float d) { return BackOutS(t, b, c, d, BACK_S * 1.525f); }
		/// <summary>BackOut with twice the BackOutDramatic overshoot.</summary>
		public static float BackOutDramatic2(float t, float b, float c, float d) { return BackOutS(t, b, c, d, BACK_S * 3.05f); }
		/// <summary>BackOut over the first 60 % of the time, then BounceOut settling from the overshoot.</summary>
		public static float BackOutBounce(float t, float b, float c, float d) {
			float split = d * 0.6f;
			if (t < split) return BackOut(t, b, c, split);
			float peak = BackOut(split, b, c, split);
			return BounceOut(t - split, peak, b + c - peak, d - split);
		}

		public static float BounceOut(float t, float b, float c, float d) {
			t /= d;
			if (t < 1f / 2.75f) return c * (7.5625f * t * t) + b;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return c * (7.5625f * t * t + 0.75f) + b; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return c * (7.5625f * t * t + 0.9375f) + b; }
			t -= 2.625f / 2.75f;
			return c * (7.5625f * t * t + 0.984375f) + b;
		}
		public static float BounceIn(float t, float b, float c, float d) { return c - BounceOut(d - t, 0f, c, d) + b; }
		public static float BounceInOut(float t, float b, float c, float d) {
			if (t < d / 2f) return BounceIn(t * 2f, 0f, c, d) * 0.5f + b;
			return BounceOut(t * 2f - d, 0f, c, d) * 0.5f + c * 0.5f + b;
		}
	}

	/// <summary>
	/// A float eased from one value to another. To / FromTo start a run over a duration (with this
	/// run's curve, or the value's own one, QuadOut unless set); pause delays the start by that many
	/// seconds. Step advances by Time.deltaTime and returns true on every frame the value moved,
	/// including the frame it arrives, where Get is exactly the curve's end value. Init places the
	/// value without a run; Set places it as a run of zero length, so the next Step reports it.
	/// </summary>
	public class EaseVal {
		public delegate float EaseEq(float t, float b, float c, float d);

		/// <summary>Run length of To when none is given.</summary>
		public const float DEFAULT_DURATION = 0.3f;

		public float pause = 0f;

		private EaseEq mEq;
		private EaseEq mRunEq;
		private float mFrom;
		private float mTo;
		private float mTime;
		private float mDuration;
		private bool mRunning;
		private float mValue;

		public EaseVal(float init = 0f, EaseEq eq = null) {
			mEq = eq;
			Init(init);
		}

		public bool isPaused {
			get { return mRunning && pause > 0f; }
		}

		public float timeTaking {
			get { return mDuration; }
		}

		public void SetEaseEquation(EaseEq eq) {
			mEq = eq;
		}

		public void Init(float val) {
			mFrom = mTo = mValue = val;
			mTime = mDuration = 0f;
			mRunning = false;
		}

		public void Set(float val) {
			FromTo(val, val, 0f);
		}

		public void To(float to, float duration = DEFAULT_DURATION, EaseEq eq = null) {
			FromTo(mValue, to, duration, eq);
		}

		public void FromTo(float from, float to, float duration, EaseEq eq = null) {
			mFrom = from;
			mTo = to;
			mValue = from;
			mTime = 0f;
			mDuration = duration;
			mRunEq = eq ?? mEq ?? EaseFunc.QuadOut;
			mRunning = true;
		}

		public bool Step() {
			if (!mRunning) return false;
			float dt = Time.deltaTime;
			if (pause > 0f) {
				pause -= dt;
				if (pause > 0f) return false;
				dt = -pause;
				pause = 0f;
			}
			mTime += dt;
			if (mTime >= mDuration) {
				mTime = mDuration;
				mRunning = false;
			}
			mValue = Eval();
			return true;
		}

		private float Eval() {
			if (mDuration <= 0f) return mTo;
			float p = mRunEq(mTime, 0f, 1f, mDuration);
			if (mTime >= mDuration) {
				if (Mathf.Abs(p - 1f) < 0.0001f) return mTo;
				if (Mathf.Abs(p) < 0.0001f) return mFrom;
			}
			return mFrom + (mTo - mFrom) * p;
		}

		public float Get() { return mValue; }
		public float GetTo() { return mTo; }
		public float GetFrom() { return mFrom; }

		/// <summary>Share of the run's time done, 0..1 (1 when no run is going).</summary>
		public float GetProgress() {
			if (mDuration <= 0f) return mRunning ? 0f : 1f;
			return Mathf.Clamp01(mTime / mDuration);
		}

		/// <summary>Progress that grows while the value rises and shrinks while it falls.</summary>
		public float GetDirectionalProgress() {
			float p = GetProgress();
			return (mTo >= mFrom) ? p : 1f - p;
		}
	}
}
