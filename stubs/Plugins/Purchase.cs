// Stand-in for Purchase (native in-app purchase / age-verification plug-in, origin unknown): keeps the user's birth year and month as
// updateAgeLimitUserData sets them (in a file under Application.persistentDataPath, as the plug-in keeps them for its user), answers the
// age queries and the check before a purchase (couldBuyPayment) through the DEVPurchaseInterface given to init.
// It takes no payment and grants nothing.
using System;
using System.IO;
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

	static string AgeFile { get { return Path.Combine(Application.persistentDataPath, "purchase_age.txt"); } }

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

	// The stored { year, month } of birth, or null while none was given.
	static int[] Birth()
	{
		if (!File.Exists(AgeFile)) return null;
		string[] ym = File.ReadAllText(AgeFile).Split(' ');
		return new int[] { int.Parse(ym[0]), int.Parse(ym[1]) };
	}

	// Answers OnFindAgeLimitRequest: FIRST while no age was given yet, else ALREADY with the stored year and month.
	public static void findAgeLimitUserData()
	{
		if (listener == null) return;
		int[] birth = Birth();
		if (birth == null) listener.OnFindAgeLimitRequest(AGE_LIMIT_REQUEST.FIRST, 0, 0, 0);
		else listener.OnFindAgeLimitRequest(AGE_LIMIT_REQUEST.ALREADY, birth[0], birth[1], 0);
	}

	// Shows the stored age data: there is no plug-in screen here, so the answer is the same as findAgeLimitUserData.
	public static void dispAgeLimitUserData() { findAgeLimitUserData(); }

	// Stores the birth year and month (decimal text); a value that is not a number is refused with SVERROR.
	public static void updateAgeLimitUserData(string year, string month)
	{
		int y, m;
		bool valid = int.TryParse(year, out y) & int.TryParse(month, out m);
		if (valid) File.WriteAllText(AgeFile, y + " " + m);
		if (listener != null) listener.OnUpdateAgeLimitRequest(valid ? AGE_LIMIT_UPDATE.COMPLETED : AGE_LIMIT_UPDATE.SVERROR, 0);
	}

	// The check before a purchase of price (yen): true when it may start. While no age was given the age is asked for first
	// (OnFindAgeLimitRequest FIRST); a minor whose month of purchases would pass the monthly limit (5000 under 16, 10000 from 16 to 19;
	// nothing is ever paid here, so the price alone counts) is refused with OnCouldBuyPaymentFailed AGE_LIMIT.
	public static bool couldBuyPayment(int price)
	{
		int[] birth = Birth();
		if (birth == null)
		{
			findAgeLimitUserData();
			return false;
		}
		DateTime now = DateTime.Now;
		int age = now.Year - birth[0] - (now.Month < birth[1] ? 1 : 0);
		if (price <= (age < 16 ? 5000 : age < 20 ? 10000 : int.MaxValue)) return true;
		if (listener != null) listener.OnCouldBuyPaymentFailed(COULD_BUY_PAYMENT_FAILED.AGE_LIMIT, 0);
		return false;
	}
}
