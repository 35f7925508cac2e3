using System;
using UnityEngine;

namespace Dorbetor {
	/// <summary>
	/// Leveled logger over UnityEngine.Debug. A message is written only when its level is at or below
	/// the level set with level(); e goes to Debug.LogError, w to Debug.LogWarning, the rest to Debug.Log.
	/// landatia and saikawa are per-developer channels at DEBUG level; screen is the on-screen notice
	/// channel, written to the console here.
	/// </summary>
	public static class Log {
		public enum LEVEL {
			NONE,
			ERROR,
			WARNING,
			INFO,
			DEBUG,
			VERBOSE,
		}

		private static LEVEL mLevel = LEVEL.DEBUG;

		public static void level(LEVEL lv) {
			mLevel = lv;
		}

		public static void e(object msg) {
			if (mLevel >= LEVEL.ERROR) Debug.LogError(msg);
		}
		public static void w(object msg) {
			if (mLevel >= LEVEL.WARNING) Debug.LogWarning(msg);
		}
		public static void i(object msg) {
			if (mLevel >= LEVEL.INFO) Debug.Log(msg);
		}
		public static void d(object msg) {
			if (mLevel >= LEVEL.DEBUG) Debug.Log(msg);
		}
		public static void v(object msg) {
			if (mLevel >= LEVEL.VERBOSE) Debug.Log(msg);
		}
		public static void landatia(object msg) {
			if (mLevel >= LEVEL.DEBUG) Debug.Log("[landatia] " + msg);
		}
		public static void saikawa(object msg) {
			if (mLevel >= LEVEL.DEBUG) Debug.Log("[saikawa] " + msg);
		}
		public static void screen(object msg) {
			if (mLevel >= LEVEL.INFO) Debug.Log("[screen] " + msg);
		}
	}
}
