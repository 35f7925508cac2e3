/*
 * Runs one HTTP request at a time per server type as a Unity component, driven by a state machine
 * that advances each frame. A caller hands a ServerWebRequest to Receive. Update then moves it
 * from Listen through an optional delay to Request, which starts the WebGet coroutine. WebGet
 * builds and sends an HTTP.Request and reports progress through eHTTPPhase and stException, which
 * Update watches until the request completes or fails. Results, response headers or the exception
 * are written back onto the ServerWebRequest, and the slot is cleared for the next request.
 * Cookies from responses are kept and re-added to the shared cookie store before each send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using HTTP;
using UnityEngine;

public class ServerWebAccessControl : MonoBehaviour
{

	/// <summary>
	/// Registry filled by Init and read by Instance, holding one live component per server type;
	/// the entry is set to null when that component is destroyed.
	/// </summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessControl> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessControl>();

	// DEBUG::
	public enum DEBUGConnectionType {
		Default = 0,
		Proxy,
		NotUseSSL
	}

	/// <summary>
	/// ePhase is the outer state advanced by Update, while eHTTPPhase is the inner state written by
	/// WebGet and read by Update, so both are reset to Listen together whenever a request ends.
	/// </summary>
	private Phase ePhase;
	private HTTPPhase eHTTPPhase;
	private ServerWebRequest oWebRequest;
	private Request oRequest;
	/// <summary>
	/// Holds the last response's headers, built by WebGet and copied into the request's
	/// dcResponseHeader on Done.
	/// </summary>
	private Dictionary<string, string> oWebHeaderCollection; // WebResponse
	/// <summary>
	/// Cookies gathered across responses, added back into HTTP.Request.cookies before every send.
	/// </summary>
	private CookieCollection oCookieCollection;
	private HttpStatusCode oHttpStatusCode = HttpStatusCode.OK;
	private Exception stException;
	private string stReturn;

	/** タイムアウトフラグ */
	private bool m_TimeoutFlg;

	/** アクセスウェイト時間[s] */
	protected float m_accessWaitTime;

	/** アクセスウェイトカウンタ */
	protected float m_accessWaitCount;

	private string m_RequestCoroutineName;

	/// <summary>
	/// アクセスウェイト時間を設定する
	/// </summary>
	public void SetAccessWaitTime(int time) {
		// Input is in 30ths of a second: 60 gives 60/30 = 2.0 s, which Update compares against
		// summed deltaTime. A negative value keeps the previous wait time, but the counter is
		// still reset.
		if (time >= 0) {
			m_accessWaitTime = time * 1.0f / 30;
		}
		m_accessWaitCount = (float)0;
	}

	public SERVER_TYPE ServerType { get; set; }
	public ConfigParam Config { get; set; }

	/// <summary>
	/// 実行中のリクエスト情報
	/// </summary>
	public ServerWebRequest CurrentRequest {
		get { return oWebRequest; }
	}

	private bool TimeoutFlg {
		get { return m_TimeoutFlg; }
		set { m_TimeoutFlg = value; }
	}

	void Awake()
	{
	}

	void Start()
	{
		// Both state machines start idle, and Update does nothing until Receive fills the request
		// slot.
		ePhase = Phase.Listen;
		eHTTPPhase = HTTPPhase.Listen;
	}

	void Update()
	{
		switch (ePhase) {
			case Phase.Listen:
			if (oWebRequest != null) {
				ePhase = Phase.RequestWait;
				m_accessWaitCount = (float)0;
			}
			break;
			
			// Delays the send until m_accessWaitTime seconds of frame time have passed since the
			// request was picked up; with 0 the send starts on the next frame. Clearing the
			// exception and timeout flag here keeps a previous request's failure from being read
			// as this one's.
			case Phase.RequestWait:
			m_accessWaitCount += UnityEngine.Time.deltaTime;
			if (m_accessWaitCount < m_accessWaitTime) {
				break;
			}
			stException = null;
			TimeoutFlg = false;
			ePhase = Phase.Request;
			break;

			case Phase.Request:
			// Request(ASYNC)
			m_RequestCoroutineName = "WebGet";
			// The coroutine is started by name so that abort and ForceAbort can stop it through
			// m_RequestCoroutineName.
			StartCoroutine(m_RequestCoroutineName, oWebRequest);

			ePhase = Phase.Requested;

			break;

			// Waits until the coroutine has left Listen before watching for a result.
			case Phase.Requested:
			if (eHTTPPhase != HTTPPhase.Listen) {
				ePhase = Phase.Wait;
			}
			break;

			case Phase.Wait:
			// A recorded exception wins over the HTTP phase; Busy or Done keeps waiting.
			if (stException != null) {
				ePhase = Phase.Error;
				break;
			} 
			if (eHTTPPhase == HTTPPhase.Complete) {
				ePhase = Phase.Done;
			}
			break;

			// Hands results to the caller through the request object and frees the slot so the
			// next Receive succeeds. A new header dictionary is made even when no headers arrived,
			// so dcResponseHeader is set on every success.
			case Phase.Done:
			oWebRequest.isDone = true;
			oWebRequest.Exception = null;
			oWebRequest.stReturn = stReturn;

			oWebRequest.dcResponseHeader = new Dictionary<string, string>();
			if (oWebHeaderCollection != null) {
				foreach (string key in oWebHeaderCollection.Keys) {
					oWebRequest.dcResponseHeader[key] = oWebHeaderCollection[key];
				}
			}

			oWebRequest = null;
			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
			break;

			case Phase.Error:
			if (oWebRequest != null) {
				// When no exception was recorded, a generic one is attached so the caller still
				// sees a failure.
				if (stException != null) {
					oWebRequest.Exception = stException;
				} else {
					oWebRequest.Exception = new Exception("error");
				}
				oWebRequest = null;
			}
			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
			break;
		}
	}

	void OnDestroy()
	{
		// Clears the entry only if it still points at this instance, so destroying a duplicate
		// rejected by Init leaves the live one registered.
		if (instanceDic.ContainsKey(ServerType) && instanceDic[ServerType] == this) {
			instanceDic[ServerType] = null;
		}
	}

	public static ServerWebAccessControl Instance(SERVER_TYPE serverType)
	{
		// Returns null both for a type never registered and for one whose instance was destroyed.
		if (!instanceDic.ContainsKey(serverType)) {
			return null;
		}
		return instanceDic[serverType];
	}

	public static void SetDebugConnectionType(DEBUGConnectionType type)
	{
	}

	// インスタンスの初期化
	public ServerWebAccessControl Init(SERVER_TYPE serverType, ConfigParam config)
	{
		ServerType = serverType;
		Config = config;
		// If another live instance already holds this server type, this whole GameObject is
		// destroyed and null is returned, so callers must check. Otherwise the object is
		// registered and kept across scene loads.
		if (instanceDic.ContainsKey(serverType) && instanceDic[serverType] != null) {
			Destroy(gameObject);
			return null;
		}
		instanceDic[serverType] = this;
		DontDestroyOnLoad(gameObject);
		return this;
	}

	public bool Receive(ServerWebRequest oWebRequest)
	{
		return receive(oWebRequest);
	}

	public void Abort(ServerWebRequest oWebRequest)
	{
		abort(oWebRequest);
	}

	public CookieCollection GetCookieCollection()
	{
		return oCookieCollection;
	}

	private bool receive(ServerWebRequest oWebRequest)
	{
		// Only one request is held at a time; a second Receive while one is in flight returns
		// false.
		if (this.oWebRequest != null) {
			return false;
		}
		this.oWebRequest = oWebRequest;
		return true;
	}

	private void abort(ServerWebRequest oWebRequest)
	{
		// Only the request currently held can be aborted; any other is ignored. The teardown
		// writes no result to the request, so its isDone and Exception stay as they were.
		if (this.oWebRequest != oWebRequest) {
			return; // ignored
		}
		AppDebug.Log("ServerWebAccessControl: aborting ServerWebRequest for <" + this.oWebRequest.stURL + ">");
		if (oRequest != null) {
			AppDebug.Log("abort HTTP.Request");
			oRequest.Abort();
		}
		oRequest = null;

		StopCoroutine(m_RequestCoroutineName);

		eHTTPPhase = HTTPPhase.Listen;
		this.oWebRequest = null;
		ePhase = Phase.Listen;
	}

	public void ForceAbort()
	{
		// Same teardown as abort, but for whatever request is held, without checking which one.
		if (oWebRequest != null ) {
			AppDebug.Log("ServerWebAccessControl: ForceAbort for <" + oWebRequest.stURL + ">");
			if (oRequest != null) {
				AppDebug.Log("abort HTTP.Request");
				oRequest.Abort();
			}
			oRequest = null;

			StopCoroutine(m_RequestCoroutineName);

			eHTTPPhase = HTTPPhase.Listen;
			oWebRequest = null;
			ePhase = Phase.Listen;
		} else {
			AppDebug.Log("ServerWebAccessControl: ForceAbort");
		}
	}

	/// <summary>
	/// Performs the transfer and reports only through eHTTPPhase, stException, stReturn and
	/// oWebHeaderCollection, which Update reads each frame.
	/// </summary>
	IEnumerator WebGet(ServerWebRequest serverWebRequest)
	{
		if (eHTTPPhase != HTTPPhase.Listen) {
			yield return null;
		}

		DateTime now    = DateTime.Now;
		DateTime timeout = now.AddMilliseconds(NetworkContext.timeoutMsec);

		try {
			string stURL = serverWebRequest.stURL;
			// POST sends the form as the body; for GET, the form bytes become the query string.
			if (serverWebRequest.isHttpMethodPOST) {
				oRequest = new Request(stURL, serverWebRequest.oWWWForm);
			} else {
				byte[] abDataForPostData = serverWebRequest.oWWWForm.data;
				if (abDataForPostData.Length > 0) {
					// URLs containing /dbg/ get the raw form text even when encryption is on;
					// otherwise encryption wraps the text as param= plus the encrypted value.
					Match match = Regex.Match(stURL, "/dbg/");
					if (match.Success) {
						stURL = stURL + "?" + Encoding.ASCII.GetString(abDataForPostData);
					} else if (Config.encryptParam) {
						String paramEncoded = "param=" + ServerParamsUtil.Encrypt(Encoding.ASCII.GetString(abDataForPostData), serverWebRequest.sessionExist);
						stURL = stURL + "?" + paramEncoded;
					} else {
						stURL = stURL + "?" + Encoding.ASCII.GetString(abDataForPostData);
					}
				}
				oRequest = new Request("GET", stURL);
			}

			// http_keep_alive
			if (stURL.StartsWith("https:", StringComparison.OrdinalIgnoreCase)) {
				oRequest.enableKeepAlive = false;
			}

			oRequest.connectTimeout = NetworkContext.timeoutMsec;
			// Cookies from earlier responses go back into the library's static cookie store before
			// sending.
			if (oCookieCollection != null) {
				HTTP.Request.cookies.Add(oCookieCollection);
			}
			if (serverWebRequest.isHttpMethodPOST) {
				byte[] abDataForPostData = serverWebRequest.oWWWForm.data;
				if (Config.encryptParam) {
					String paramEncoded = "param=" + ServerParamsUtil.Encrypt(Encoding.ASCII.GetString(abDataForPostData), serverWebRequest.sessionExist);
					oRequest.bytes = Encoding.ASCII.GetBytes(paramEncoded);
				} else {
					oRequest.bytes = abDataForPostData;
				}
			}
			oRequest.headers.Set("User-Agent", Config.stUserAgent);

			// Basic auth value is base64 of user:password in ASCII, added only when a user name is
			// set.
			if (!string.IsNullOrEmpty(NetworkContext.authUser)) {
				Encoding oEncodingASCII = Encoding.ASCII;
				string base64str = System.Convert.ToBase64String(oEncodingASCII.GetBytes(NetworkContext.authUser + ":" + NetworkContext.authPassword));
				oRequest.headers.Set("Authorization", "Basic " + base64str);
			}

			DateTime cur = DateTime.Now;
			// The deadline is recomputed right before Send, so time spent building the request
			// does not count against the timeout.
			timeout = cur.AddMilliseconds(NetworkContext.timeoutMsec);

			oRequest.Send();
			eHTTPPhase = HTTPPhase.Busy;
		} catch (Exception ex) {
			stException = ex;
			eHTTPPhase = HTTPPhase.Error;
			AppDebug.Log(stException.Message);
		}

		if (eHTTPPhase == HTTPPhase.Error) {
			oRequest = null;
			yield break;
		}

		// Polls once per frame. Past the deadline, the request is aborted, TimeoutFlg is set and a
		// TimeoutException is recorded as the error.
		while (!oRequest.isDone) {
			try {
				DateTime rep = DateTime.Now;
				if (rep > timeout) {
					AppDebug.Log("Request time over " + NetworkContext.timeoutMsec + " msec. Aborting...");
					oRequest.Abort();
					TimeoutFlg = true;
					throw new System.TimeoutException("Request Time Out");
				}
			} catch (Exception ex) {
				stException = ex;
				eHTTPPhase = HTTPPhase.Error;
				AppDebug.Log(stException.Message);
			}
			if (eHTTPPhase == HTTPPhase.Error) {
				oRequest = null;
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		try {
			if (oRequest.exception != null) {
				// A transport exception from the library is rethrown so the catch below records
				// it.
				throw oRequest.exception;
			}
			Response oResponse = oRequest.response;
			oWebHeaderCollection = new Dictionary<string, string>();
			foreach (string headerKey in oResponse.headers.Keys) {
				oWebHeaderCollection[headerKey] = oResponse.headers.Get(headerKey);
			}
			// New cookies for this URI are merged into the kept collection, which the first
			// response with cookies creates.
			if (HTTP.Request.cookies.Count > 0) {
				if (oCookieCollection == null) {
					oCookieCollection = HTTP.Request.cookies.GetCookies(oRequest.uri);
				} else {
					oCookieCollection.Add(HTTP.Request.cookies.GetCookies(oRequest.uri));
				}
			}
			oHttpStatusCode = (HttpStatusCode)oResponse.status;
			eHTTPPhase = HTTPPhase.Done;
			// Only 200 OK counts as success: its body is decoded as UTF-8 and the phase set to
			// Complete. Any other status becomes a StatusCodeException carrying the status and
			// message.
			if (oHttpStatusCode == System.Net.HttpStatusCode.OK) {
			  Encoding oEncoding = Encoding.UTF8;
			  stReturn = oEncoding.GetString(oResponse.Bytes);
			  eHTTPPhase = HTTPPhase.Complete;
			} else {
				throw new StatusCodeException(oResponse.message, oHttpStatusCode);
			}
		} catch (Exception ex) {
			stException = ex;
			eHTTPPhase = HTTPPhase.Error;
			AppDebug.Log(stException.Message);
		}

		oRequest = null;
		yield return null;
	}

	/// <summary>
	/// Listen is idle, RequestWait is the pre-send delay, Request starts the coroutine, Requested
	/// waits for it to begin, Wait waits for completion, and Done and Error hand back results.
	/// </summary>
	public enum Phase {
		Listen,
		RequestWait,
		Request,
		Requested,
		Wait,
		Done,
		Error,
		MAX
	}

	/// <summary>
	/// Set by WebGet: Busy after Send, Done once a response is read, Complete only for 200 OK, and
	/// Error on any exception.
	/// </summary>
	public enum HTTPPhase {
		Listen,
		Busy,
		Done,
		Complete,
		Error,
		MAX
	}

	/// <summary>
	/// Per-server settings passed to Init. encryptParam applies to POST bodies and GET query
	/// strings, except GET URLs containing /dbg/.
	/// </summary>
	public class ConfigParam {

		/// <summary>
		/// パラメータを暗号化して送信するか
		/// </summary>
		public bool encryptParam;

		public string stUserAgent;
	}
}
