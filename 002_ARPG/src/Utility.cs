using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Game-wide static helpers: times (server seconds from TimeManager), message markup, transforms,
/// screen fitting, URLs received at boot and small system calls.
/// </summary>
public static class Utility {
	/// <summary>UI height in NGUI units on a screen of the design aspect (DESIGN_WIDTH x manualHeight).</summary>
	public static int manualHeight = 640;
	private const float DESIGN_WIDTH = 960f;

	private static string sNoticeUrl = string.Empty;
	private static string sHelpUrl = string.Empty;
	private static string sServerRev = string.Empty;

	private static readonly string[] sMesColors = {
		"Base", "Item", "Skill", "Addon", "Warning", "Important",
		"AttrNo", "AttrFire", "AttrStorm", "AttrWater", "AttrHoly", "AttrDark",
	};

	/// <summary>Calls exec's action on a GameObject and on every object below it, depth first.</summary>
	public static class OperateChildren {
		public static void exec(GameObject go, Action<GameObject> action) {
			action(go);
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; ++i) {
				exec(t.GetChild(i).gameObject, action);
			}
		}
	}

	// ------------------------------------------------------------------ text

	/// <summary>
	/// Converts server message markup for a label: "[br]" becomes a line break and a colour tag
	/// "[Name]" (Base, Item, Skill, Addon, Warning, Important, AttrNo, AttrFire, AttrStorm, AttrWater,
	/// AttrHoly, AttrDark) becomes the colour code of text resource "MesWhiteColorName", or
	/// "MesBlackColorName" on a black frame.
	/// </summary>
	public static string ConvMesString(this string str, bool isBlackFrame = false) {
		if (string.IsNullOrEmpty(str)) return str;
		string ret = str.Replace("[br]", "\n");
		if (ret.IndexOf('[') < 0) return ret;
		TextResourceManager trm = Singleton<TextResourceManager>.GetInstance();
		string prefix = isBlackFrame ? "MesBlackColor" : "MesWhiteColor";
		foreach (string name in sMesColors) {
			string tag = "[" + name + "]";
			if (ret.IndexOf(tag, StringComparison.Ordinal) >= 0) {
				ret = ret.Replace(tag, trm.GetTextOrg(prefix + name));
			}
		}
		return ret;
	}

	// ------------------------------------------------------------------ time

	public static long GetTimeNow() {
		return TimeManager.now();
	}

	/// <summary>
	/// Time left until endTime as "H:MM:SS" (0:00:00 once passed); returns true when endTime is
	/// reached. diffSec is the seconds left, never below 0.
	/// </summary>
	public static bool GetRemainTime(long endTime, out string str, out long diffSec) {
		diffSec = Math.Max(0L, endTime - TimeManager.now());
		str = string.Format("{0}:{1:D2}:{2:D2}", diffSec / 3600, (diffSec / 60) % 60, diffSec % 60);
		return diffSec <= 0;
	}

	public static bool GetRemainTime(long endTime, out string str) {
		long diffSec;
		return GetRemainTime(endTime, out str, out diffSec);
	}

	/// <summary>Seconds since time (server seconds), never below 0.</summary>
	public static long GetElapSec(long time) {
		return Math.Max(0L, TimeManager.now() - time);
	}

	/// <summary>Time since 'time' in its largest unit: "N日", "N時間", "N分" or "N秒".</summary>
	public static string GetElapTime(long time) {
		return LargestUnit(GetElapSec(time));
	}

	public static void GetElapTime(long time, out string str) {
		str = GetElapTime(time);
	}

	/// <summary>
	/// Time left until endTime. diff is now minus endTime in seconds (above 0 once passed); day, h,
	/// min, sec split the time left. With shortForm only the largest unit is given ("N日", "N時間",
	/// "N分", "N秒"), otherwise "H:MM:SS" with "N日 " in front when a day or more is left.
	/// </summary>
	public static string GetRemainTimeMission(long endTime, out float diff, out float day, out float h, out float min, out float sec, bool shortForm) {
		long now = TimeManager.now();
		diff = now - endTime;
		long left = Math.Max(0L, endTime - now);
		day = left / 86400;
		h = (left / 3600) % 24;
		min = (left / 60) % 60;
		sec = left % 60;
		if (shortForm) return LargestUnit(left);
		string hms = string.Format("{0}:{1:D2}:{2:D2}", (long)h, (long)min, (long)sec);
		return (day >= 1f) ? ((long)day + "日 " + hms) : hms;
	}

	public static string GetRemainTimeMission(long endTime, out float diff, out float h, out float min, out float sec, bool shortForm) {
		float day;
		return GetRemainTimeMission(endTime, out diff, out day, out h, out min, out sec, shortForm);
	}

	/// <summary>Time left until limit in its largest unit, or "H:MM:SS" when shortForm is false.</summary>
	public static string GetRemainModelTransfer(long limit, bool shortForm) {
		float d, h, m, s;
		return GetRemainTimeMission(limit, out d, out h, out m, out s, shortForm);
	}

	/// <summary>Local date and time of server seconds 'time' in a DateTime format, e.g. "H:mm:ss".</summary>
	public static string GetTimeStr(long time, string format) {
		return TimeManager.convert(time).ToString(format);
	}

	/// <summary>True when the local clock hour now differs from the hour of 'time' (or a later day).</summary>
	public static bool GetIsNextHour(long time) {
		DateTime then = TimeManager.convert(time);
		DateTime now = TimeManager.convert(TimeManager.now());
		return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0) > new DateTime(then.Year, then.Month, then.Day, then.Hour, 0, 0);
	}

	/// <summary>True when the local date now is after the date of 'time'.</summary>
	public static bool GetIsNextDay(long time) {
		return TimeManager.convert(TimeManager.now()).Date > TimeManager.convert(time).Date;
	}

	private static string LargestUnit(long sec) {
		if (sec >= 86400) return (sec / 86400) + "日";
		if (sec >= 3600) return (sec / 3600) + "時間";
		if (sec >= 60) return (sec / 60) + "分";
		return sec + "秒";
	}

	// ------------------------------------------------------------------ transforms

	/// <summary>Depth-first search below 'parent' for an object named 'name'; null when absent.</summary>
	public static Transform FindChild(Transform parent, string name) {
		for (int i = 0; i < parent.childCount; ++i) {
			Transform c = parent.GetChild(i);
			if (c.name == name) return c;
			Transform r = FindChild(c, name);
			if (r != null) return r;
		}
		return null;
	}

	public static void SetLayerAll(Transform tran, int layer) {
		tran.gameObject.layer = layer;
		for (int i = 0; i < tran.childCount; ++i) {
			SetLayerAll(tran.GetChild(i), layer);
		}
	}

	public static Vector3 rotateVector(Vector3 v, Quaternion rot) {
		return rot * v;
	}

	// ------------------------------------------------------------------ screen

	/// <summary>
	/// Camera viewport and NGUI manual height for the current screen: the viewport is always the whole
	/// screen; a screen narrower than the design aspect gets a taller manual height so the design
	/// width still fits.
	/// </summary>
	public static Rect GetScreenParam(out int newManualHeight) {
		float aspect = (Screen.height > 0) ? (float)Screen.width / Screen.height : DESIGN_WIDTH / manualHeight;
		newManualHeight = (aspect < DESIGN_WIDTH / manualHeight) ? Mathf.RoundToInt(DESIGN_WIDTH / aspect) : manualHeight;
		return new Rect(0f, 0f, 1f, 1f);
	}

	/// <summary>Screen rectangle (pixels) for a web view below a header 'top' UI units high.</summary>
	public static Rect GetWebRect(float top) {
		int mh;
		GetScreenParam(out mh);
		float topPx = top * Screen.height / mh;
		return new Rect(0f, topPx, Screen.width, Screen.height - topPx);
	}

	// ------------------------------------------------------------------ urls received at boot

	/// <summary>Sets the notice URL when given one; returns the current one.</summary>
	public static string NoticeURL(string url = null) {
		if (url != null) sNoticeUrl = url;
		return sNoticeUrl;
	}

	/// <summary>Sets the help URL when given one; returns the current one.</summary>
	public static string HelpURL(string url = null) {
		if (url != null) sHelpUrl = url;
		return sHelpUrl;
	}

	/// <summary>Sets the server revision reported at login when given one; returns the current one.</summary>
	public static string ServerRev(string rev = null) {
		if (rev != null) sServerRev = rev;
		return sServerRev;
	}

	// ------------------------------------------------------------------ system

	/// <summary>Frees unused assets (when unloadAssets) and collects garbage.</summary>
	public static void ClearMemory(bool unloadAssets = true) {
		if (unloadAssets) Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public static string makeMD5(string str) {
		using (MD5 md5 = MD5.Create()) {
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}

	public static void copyToClipboard(string text) {
		CopyClipBoardPlugin.SetClipBoard(text);
	}
}
