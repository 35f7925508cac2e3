// Stand-in for WebGUI (native in-game web view plug-in, origin unknown): there is no browser here. It keeps the page URL and screen
// rect it was given, loads the page with a real HTTP GET to report its status (0 loading, 1 loaded, -1 error), keeps the functions
// the page may call by name and records the scripts it was asked to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public static class WebGUI
{
	public delegate Hashtable callfromjs(ArrayList args);

	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
	static readonly Dictionary<string, callfromjs> functions = new Dictionary<string, callfromjs>();
	static readonly List<string> scripts = new List<string>();
	static string pageUrl;
	static Rect pageRect;
	static volatile int pageStatus;
	static int pageNumber;

	// Host/test view of what the web view holds.
	public static string url { get { return pageUrl; } }
	public static Rect rect { get { return pageRect; } }
	public static List<string> evaluatedScripts { get { return scripts; } }

	public static void Init(string url, Rect rect)
	{
		pageUrl = url;
		pageRect = rect;
		pageStatus = 0;
		int number = ++pageNumber;
		Task.Run(async () =>
		{
			int result;
			try { result = (await http.GetAsync(url)).IsSuccessStatusCode ? 1 : -1; }
			catch (Exception) { result = -1; }
			if (number == pageNumber) pageStatus = result;
		});
	}

	// Closes the web view; the registered functions stay.
	public static void Destroy()
	{
		pageNumber++;
		pageUrl = null;
		pageStatus = 0;
		scripts.Clear();
	}

	public static void addFunction(string name, callfromjs function) { functions[name] = function; }
	public static void delFunction(string name) { functions.Remove(name); }

	public static void eval(string script) { if (pageUrl != null) scripts.Add(script); }

	public static int getStatus() { return pageStatus; }

	// Whether a page is open and loaded.
	public static bool isReady() { return pageUrl != null && pageStatus > 0; }

	// Host/test: the open page calls one of the registered functions (JavaScript numbers arrive as double).
	public static Hashtable CallFromPage(string name, ArrayList args)
	{
		callfromjs function;
		if (pageUrl == null || !functions.TryGetValue(name, out function) || function == null) return null;
		return function(args ?? new ArrayList());
	}
}
