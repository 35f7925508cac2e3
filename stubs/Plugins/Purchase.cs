// Stand-in for Purchase (native in-app purchase / age-verification plug-in, origin unknown): keeps the user's birth year and month as
// updateAgeLimitUserData sets them (for this process) and answers the age queries through the DEVPurchaseInterface given to init.
// It takes no payment and grants nothing.
using UnityEngine;

public static class Purchase
{
	public enum AGE_LIMIT_REQUEST { FIRST, ALREADY }
	public enum AGE_LIMIT_UPDATE { COMPLETED, NETERROR, SVERROR }
	public enum COULD_BUY_PAYMENT_FAILED { NONE, AGE_LIMIT, FAILED, NETERROR, SVERROR }
	public enum SCTL_REQUEST { SUCCESS, FAILED_NODATA, FAILED_NO_INIT, FAILED_NO_COMMU, FAILED_ERROR_PARAM, RESULT_FAILED }

	static GameObject owner;
	static DEVPurchaseInterface listener;
	static bool systemDialog = true;
	static bool ageKnown;
	static int birthYear, birthMonth;

	public static void init(GameObject callbackObject, DEVPurchaseInterface callback)
	{
		owner = callbackObject;
		listener = callback;
	}

	public static void destroy()
	{
		owner = null;
		listener = null;
	}

	// Whether the plug-in shows its own dialogs; with them off (as the game sets) every answer goes to the callbacks.
	public static void enableSystemDialog(bool enable) { systemDialog = enable; }

	// Answers OnFindAgeLimitRequest: FIRST while no age was given yet, else ALREADY with the stored year and month.
	public static void findAgeLimitUserData()
	{
		if (listener == null) return;
		listener.OnFindAgeLimitRequest(ageKnown ? AGE_LIMIT_REQUEST.ALREADY : AGE_LIMIT_REQUEST.FIRST, birthYear, birthMonth, 0);
	}

	// Shows the stored age data: there is no plug-in screen here, so the answer is the same as findAgeLimitUserData.
	public static void dispAgeLimitUserData() { findAgeLimitUserData(); }

	// Stores the birth year and month (decimal text); a value that is not a number is refused with SVERROR.
	public static void updateAgeLimitUserData(string year, string month)
	{
		int y, m;
		bool valid = int.TryParse(year, out y) & int.TryParse(month, out m);
		if (valid)
		{
			birthYear = y;
			birthMonth = m;
			ageKnown = true;
		}
		if (listener != null) listener.OnUpdateAgeLimitRequest(valid ? AGE_LIMIT_UPDATE.COMPLETED : AGE_LIMIT_UPDATE.SVERROR, 0);
	}
}
