// Stand-in for the Android side that the game reaches through AndroidJavaClass (no Android here): an AndroidJavaClass.Handler that
// answers the platform login (UnityPlayer.currentActivity.GalleTecLogin) as a local user and records the share intents the game starts.
// The local user's id and token are made once and kept in a file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public static class PlatformLogin
{
	const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
	const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
	const string IntentClass = "android.content.Intent";
	// The GameObject that receives the login result (the one AppModuleScript.initGalletec makes).
	const string CallbackObject = "GalletecManager";
	const string CallbackMethod = "GalleTecLoginCallBack";

	static Func<string, string, object[], object> previous;
	static Dictionary<string, string> intent = new Dictionary<string, string>();

	// Every share intent started, as its action, type and extras (Intent constant name -> value).
	public static readonly List<Dictionary<string, string>> sharedIntents = new List<Dictionary<string, string>>();

	// The host (the Player, a test) installs it before the game starts.
	public static void Install()
	{
		Func<string, string, object[], object> mine = Handle;
		if (AndroidJavaClass.Handler == mine) return;
		previous = AndroidJavaClass.Handler;
		AndroidJavaClass.Handler = mine;
	}

	// (className, member, args; args null for a field read) -> result
	static object Handle(string className, string member, object[] args)
	{
		if (className == UnityPlayerClass && member == "currentActivity" && args == null) return new AndroidJavaObject(ActivityClass);
		if (className == ActivityClass && member == "GalleTecLogin") { Login(); return null; }
		if (className == ActivityClass && member == "startActivity") { sharedIntents.Add(intent); intent = new Dictionary<string, string>(); return null; }
		if (className == IntentClass)
		{
			if (args == null && member == "ACTION_SEND") return "android.intent.action.SEND";
			if (args == null && member == "EXTRA_SUBJECT") return "android.intent.extra.SUBJECT";
			if (args == null && member == "EXTRA_TEXT") return "android.intent.extra.TEXT";
			if (member == "setAction" && args.Length == 1) { intent["action"] = Convert.ToString(args[0]); return new AndroidJavaObject(IntentClass); }
			if (member == "setType" && args.Length == 1) { intent["type"] = Convert.ToString(args[0]); return new AndroidJavaObject(IntentClass); }
			if (member == "putExtra" && args.Length == 2) { intent[Convert.ToString(args[0])] = Convert.ToString(args[1]); return new AndroidJavaObject(IntentClass); }
		}
		return previous != null ? previous(className, member, args) : null;
	}

	// The platform shows its login and later sends "<error code>,<user id>,<access token>" (code -1: success) to the game's object.
	static void Login()
	{
		string[] user = LocalUser();
		string result = "-1," + user[0] + "," + user[1];
		GameObject target = GameObject.Find(CallbackObject);
		if (target == null)
		{
			Debug.LogWarning("PlatformLogin: object " + CallbackObject + " not found, login result dropped.");
			return;
		}
		MonoBehaviour runner = target.GetComponent<MonoBehaviour>();
		if (runner != null) runner.StartCoroutine(DeliverNextFrame(target, result));
		else target.SendMessage(CallbackMethod, result);
	}

	static IEnumerator DeliverNextFrame(GameObject target, string result)
	{
		yield return null;
		if (target != null) target.SendMessage(CallbackMethod, result);
	}

	// { id, token } of the local user, made on first use.
	static string[] LocalUser()
	{
		string file = Path.Combine(Application.persistentDataPath, "platform_login.txt");
		if (File.Exists(file))
		{
			string[] lines = File.ReadAllLines(file);
			if (lines.Length >= 2) return new string[] { lines[0], lines[1] };
		}
		long id = 1000000000L + (long)(BitConverter.ToUInt64(RandomNumberGenerator.GetBytes(8), 0) % 8999999999UL);
		string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		File.WriteAllLines(file, new string[] { id.ToString(), token });
		return new string[] { id.ToString(), token };
	}
}
