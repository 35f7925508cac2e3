global using SERVER_TYPE = ServerWebRequest.SERVER_TYPE;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One call to the game server, built by a request class's RequestFactory. ServerWebAccessManager
/// queues it and hands it to ServerWebAccessControl, which writes isDone/Exception/stReturn/
/// dcResponseHeader back onto it.
/// </summary>
public class ServerWebRequest
{
	public enum SERVER_TYPE {
		SIM = 0,
		CHAT = 1
	}

	public string stURL;
	public WWWForm oWWWForm;
	/** リクエスト種別 (レスポンスの __type と同じ) */
	public string stRequestType;
	/** ログインセッションが必要か (パラメータ暗号化キーの選択) */
	public bool sessionExist;
	public SERVER_TYPE ServerType;
	public bool isHttpMethodPOST;

	public ServerResponseDelegate rspDelegate;
	public ServerResponseDelegate rspErrDelegate;
	public ServerWebAccessManager.ErrorMessageHandler errmsgHandler;
	public ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal;
	public ServerWebRequestFunctions funcs;

	// ServerWebAccessControl の結果
	public bool isDone;
	public Exception Exception;
	public string stReturn;
	public Dictionary<string, string> dcResponseHeader;

	public ServerWebRequest(string stURL, WWWForm oWWWForm, ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, string stRequestType, ServerWebRequestFunctions funcs)
	{
		this.stURL = stURL;
		this.oWWWForm = oWWWForm;
		this.rspDelegate = rspDelegate;
		this.rspErrDelegate = rspErrDelegate;
		this.errmsgHandler = errmsgHandler;
		this.errmsgHandlerFatal = errmsgHandlerFatal;
		this.stRequestType = stRequestType;
		this.funcs = funcs;
		sessionExist = true;
		ServerType = SERVER_TYPE.SIM;
		isHttpMethodPOST = false;
	}
}
