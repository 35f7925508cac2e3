// WIRE FORMAT (what a game-server stand-in must speak):
// Request  GET <url>?<query>; <url> = NetworkContext.baseURL/commonURL/rootURL (ending "/socialsv/") + "X.do"
//          (some "line/..", "galletec/.."); https when a class rewrites the scheme. The query is the request's
//          WWWForm text (name=value&..., values URL-encoded). On the SIM server (encryptParam) it is sent as
//          "param=" + ServerParamsUtil.Encrypt(text, sessionExist): UTF-8 text, XOR the account ID (UTF-8, repeated)
//          only for sessionExist calls once an account ID is set, then Base64, URL-escaped. A server decodes Base64,
//          and if that is not form text, XORs with the session's account ID (or tries its known account IDs: the
//          right key gives form text). URLs containing "/dbg/" and CHAT calls carry the plain form text.
//          Headers: User-Agent per server, Basic auth if NetworkContext.authUser is set; cookies are sent back.
// Response HTTP 200, UTF-8, one JSON object starting with '{' at the first byte (ServerSimpleJSON): integers
//          plain (-> long), decimals with '.' (-> float), no exponents, no null (it reads as true).
//          {"__type":"<the XResponse's __type>","res_code":0, <fields as ServerResponseParseHelper.ParseClass_X reads them>}
//          "__type" is required and must equal the response class's __type, or the call fails as fatal.
//          Error: {"__type":..,"res_code":<code>,"exception":{"state":<s>,"message":"<text shown to the player>"}}
//          s: 0 retry (retry handler), 1 alert and 2 fatal (request's ErrorMessageHandler, else the default error
//          handler, which switches on state as ServerDef.ERROR_TYPE_*), 3 ROM update (ROM-update handler, then the
//          response goes on as a success: send the full data with it), 4 data update, 5 maintenance (their handlers).
//          HTTP 503 = maintenance; any other non-200 status, a body that is not such JSON, a wrong __type or a parse
//          failure = fatal (request's fatal ErrorMessageHandler, else the default fatal handler); no answer or
//          timeout = retry handler (the type's custom one, else the default) with an Action that sends it again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

/// <summary>
/// Request queue of one server (SERVER_TYPE). Hands one ServerWebRequest at a time to its
/// ServerWebAccessControl, builds the response through the request's RespFactoryDelegate, parses
/// it and calls the success, error, retry or fatal handlers. A failed call that waits for a retry
/// decision blocks the queue until its retry Action or Abort is called.
/// </summary>
public class ServerWebAccessManager : MonoBehaviour
{
	/** リクエスト毎のエラー処理: true = 処理済み (デフォルト処理を行わない) */
	public delegate bool ErrorMessageHandler(ServerWebResponse res);
	public delegate void DefaultErrorMessageHandler(Exception exception);
	public delegate void DefaultRetryErrorMessageHandler(Exception exception, bool isRetryCountMax, bool isTimeout, Action retryDelegate);

	public class ConfigParam {
		/// <summary>
		/// 通信内容をログに出すか
		/// </summary>
		public bool verbose;
	}

	private enum Phase {
		Idle,
		Send,
		Wait,
		Parse,
		RetryWait
	}

	// exception の state (ServerDef.ERROR_TYPE_RETRY/ALERT/FATAL = 0/1/2)
	private const int STATE_RETRY = 0;
	private const int STATE_FATAL = 2;
	private const int STATE_ROM_UPDATE = 3;
	private const int STATE_DATA_UPDATE = 4;
	private const int STATE_MAINTENANCE = 5;

	/** これ以上はリトライ上限として通知する */
	private const int RETRY_COUNT_MAX = 3;

	private static Dictionary<SERVER_TYPE, ServerWebAccessManager> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessManager>();

	private SERVER_TYPE serverType;
	private ServerWebAccessControl control;
	private ConfigParam config;
	private List<ServerWebRequest> queue = new List<ServerWebRequest>();
	private ServerWebRequest current;
	private Phase phase = Phase.Idle;
	private int retryCount;
	private ServerWebResponse responseData;

	private DefaultErrorMessageHandler defaultErrorHandler;
	private DefaultRetryErrorMessageHandler defaultRetryHandler;
	private DefaultErrorMessageHandler fatalErrorHandler;
	private DefaultErrorMessageHandler romUpdateHandler;
	private DefaultErrorMessageHandler dataUpdateHandler;
	private DefaultErrorMessageHandler maintenanceHandler;
	private Dictionary<string, DefaultRetryErrorMessageHandler> customRetryHandlers = new Dictionary<string, DefaultRetryErrorMessageHandler>();

	public static ServerWebAccessManager Instance(SERVER_TYPE serverType)
	{
		if (!instanceDic.ContainsKey(serverType)) {
			return null;
		}
		return instanceDic[serverType];
	}

	/// <summary>
	/// 全サーバーの通信を即時破棄 (待ち行列も捨てる)
	/// </summary>
	public static void ForceAbortAll()
	{
		foreach (ServerWebAccessManager manager in new List<ServerWebAccessManager>(instanceDic.Values)) {
			if (manager != null) {
				manager.forceAbort();
			}
		}
	}

	public ServerWebAccessManager Init(SERVER_TYPE serverType, ServerWebAccessControl control, ConfigParam config)
	{
		if (instanceDic.ContainsKey(serverType) && instanceDic[serverType] != null) {
			Destroy(this);
			return null;
		}
		this.serverType = serverType;
		this.control = control;
		this.config = (config != null) ? config : new ConfigParam();
		instanceDic[serverType] = this;
		return this;
	}

	void OnDestroy()
	{
		if (instanceDic.ContainsKey(serverType) && instanceDic[serverType] == this) {
			instanceDic.Remove(serverType);
		}
	}

	public void SetDefaultErrorDelegate(DefaultErrorMessageHandler defaultErrorHandler, DefaultRetryErrorMessageHandler retryErrorHandler)
	{
		this.defaultErrorHandler = defaultErrorHandler;
		this.defaultRetryHandler = retryErrorHandler;
	}

	public void SetDefaultFatalErrorMessageHandler(DefaultErrorMessageHandler fatalErrorHandler, DefaultErrorMessageHandler romUpdateHandler, DefaultErrorMessageHandler dataUpdateHandler, DefaultErrorMessageHandler maintenanceHandler)
	{
		this.fatalErrorHandler = fatalErrorHandler;
		this.romUpdateHandler = romUpdateHandler;
		this.dataUpdateHandler = dataUpdateHandler;
		this.maintenanceHandler = maintenanceHandler;
	}

	public void SetCustomRetryHandler(string requestType, DefaultRetryErrorMessageHandler retryErrorHandler)
	{
		customRetryHandlers[requestType] = retryErrorHandler;
	}

	public void RemoveCustomRetryHandler(string requestType)
	{
		customRetryHandlers.Remove(requestType);
	}

	/// <summary>
	/// 最後に完了したリクエストのレスポンス
	/// </summary>
	public ServerWebResponse GetResponseData()
	{
		return responseData;
	}

	public void AddRequest(ServerWebRequest request)
	{
		queue.Add(request);
	}

	/// <summary>
	/// 実行中 (リトライ待ちを含む) のリクエストを破棄して次へ進む。ハンドラは呼ばない。
	/// </summary>
	public void Abort()
	{
		if (current == null) {
			return;
		}
		if (control != null) {
			control.Abort(current);
		}
		StopAllCoroutines();
		current = null;
		phase = Phase.Idle;
	}

	private void forceAbort()
	{
		queue.Clear();
		if (control != null) {
			control.ForceAbort();
		}
		StopAllCoroutines();
		current = null;
		phase = Phase.Idle;
	}

	void Update()
	{
		if (phase == Phase.Idle && queue.Count > 0) {
			current = queue[0];
			queue.RemoveAt(0);
			retryCount = 0;
			phase = Phase.Send;
		}
		switch (phase) {
			case Phase.Send:
			current.isDone = false;
			current.Exception = null;
			current.stReturn = null;
			if (control != null && control.Receive(current)) {
				if (config.verbose) {
					Debug.Log("ServerWebAccessManager(" + serverType + "): " + current.stRequestType + " <" + current.stURL + ">");
				}
				phase = Phase.Wait;
			}
			break;

			case Phase.Wait:
			if (current.isDone) {
				phase = Phase.Parse;
				StartCoroutine(parse(current));
			} else if (current.Exception != null) {
				failed(current, current.Exception);
			}
			break;
		}
	}

	// 通信失敗 (HTTP応答なし / タイムアウト / 200以外)
	private void failed(ServerWebRequest request, Exception exception)
	{
		StatusCodeException statusException = exception as StatusCodeException;
		if (statusException != null) {
			if (statusException.StatusCode == HttpStatusCode.ServiceUnavailable) {
				finish(request);
				if (maintenanceHandler != null) {
					maintenanceHandler(exception);
				}
			} else {
				fatal(request, makeResponse(request, exception));
			}
			return;
		}
		retry(request, exception, exception is TimeoutException);
	}

	private void retry(ServerWebRequest request, Exception exception, bool isTimeout)
	{
		DefaultRetryErrorMessageHandler handler = null;
		if (request.stRequestType == null || !customRetryHandlers.TryGetValue(request.stRequestType, out handler)) {
			handler = defaultRetryHandler;
		}
		if (handler == null) {
			fatal(request, makeResponse(request, exception));
			return;
		}
		phase = Phase.RetryWait;
		handler(exception, retryCount >= RETRY_COUNT_MAX, isTimeout, () => {
			if (current == request && phase == Phase.RetryWait) {
				retryCount++;
				phase = Phase.Send;
			}
		});
	}

	private IEnumerator parse(ServerWebRequest request)
	{
		if (config.verbose) {
			Debug.Log("ServerWebAccessManager(" + serverType + "): " + request.stRequestType + " => " + request.stReturn);
		}
		ServerWebResponse response = request.funcs.RespFactoryDelegate();
		Dictionary<string, object> dictionary = null;
		try {
			dictionary = new ServerSimpleJSON(request.stReturn, false).parse();
			if (dictionary.ContainsKey("res_code")) {
				response.res_code = Convert.ToInt32(dictionary["res_code"]);
			}
		} catch (Exception e) {
			response.SetException(e);
		}
		int state = -1;
		if (response.exception == null && dictionary.ContainsKey("exception")) {
			Dictionary<string, object> dcException = dictionary["exception"] as Dictionary<string, object>;
			string message = string.Empty;
			state = STATE_FATAL;
			if (dcException != null) {
				if (dcException.ContainsKey("state")) {
					state = Convert.ToInt32(dcException["state"]);
				}
				if (dcException.ContainsKey("message")) {
					message = Convert.ToString(dcException["message"]);
				}
			}
			ServerWebResponseException responseException = new ServerWebResponseException(message, state);
			if (state != STATE_ROM_UPDATE) {
				response.SetException(responseException);
				serverError(request, response, state);
				yield break;
			}
			if (romUpdateHandler != null) {
				romUpdateHandler(responseException);
			}
			if (current != request) {
				yield break;
			}
		}
		if (response.exception == null && !response.CheckType(dictionary)) {
			response.SetException(new Exception("response type mismatch: " + request.stRequestType + " / " + (dictionary.ContainsKey("__type") ? dictionary["__type"] : "")));
		}
		if (response.exception == null) {
			IEnumerator en = response.ParseResponse(dictionary);
			while (true) {
				try {
					if (!en.MoveNext()) {
						break;
					}
				} catch (Exception e) {
					response.SetException(e);
					break;
				}
				yield return null;
			}
		}
		if (current != request) {
			yield break;
		}
		if (response.exception != null) {
			fatal(request, response);
			yield break;
		}
		finish(request);
		responseData = response;
		if (request.rspDelegate != null) {
			request.rspDelegate(serverType);
		}
	}

	// サーバーが返したエラー
	private void serverError(ServerWebRequest request, ServerWebResponse response, int state)
	{
		switch (state) {
			case STATE_RETRY:
			retry(request, response.exception, false);
			return;
			case STATE_DATA_UPDATE:
			finish(request);
			if (dataUpdateHandler != null) {
				dataUpdateHandler(response.exception);
			}
			return;
			case STATE_MAINTENANCE:
			finish(request);
			if (maintenanceHandler != null) {
				maintenanceHandler(response.exception);
			}
			return;
		}
		finish(request);
		responseData = response;
		if (request.rspErrDelegate != null) {
			request.rspErrDelegate(serverType);
		}
		bool handled = (request.errmsgHandler != null) && request.errmsgHandler(response);
		if (!handled && defaultErrorHandler != null) {
			defaultErrorHandler(response.exception);
		}
	}

	private void fatal(ServerWebRequest request, ServerWebResponse response)
	{
		Debug.LogError("ServerWebAccessManager(" + serverType + "): " + request.stRequestType + " failed: " + response.exception.Message);
		finish(request);
		responseData = response;
		if (request.rspErrDelegate != null) {
			request.rspErrDelegate(serverType);
		}
		bool handled = (request.errmsgHandlerFatal != null) && request.errmsgHandlerFatal(response);
		if (!handled && fatalErrorHandler != null) {
			fatalErrorHandler(response.exception);
		}
	}

	private ServerWebResponse makeResponse(ServerWebRequest request, Exception exception)
	{
		ServerWebResponse response = request.funcs.RespFactoryDelegate();
		response.SetException(exception);
		return response;
	}

	// 次のリクエストへ (ハンドラ内から新しいリクエストや Abort が来てもよいように先に空ける)
	private void finish(ServerWebRequest request)
	{
		if (current == request) {
			current = null;
			phase = Phase.Idle;
		}
	}
}
