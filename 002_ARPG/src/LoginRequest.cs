/*
 * Builds the Login call from six values captured at Create time. Unlike the session calls in this
 * set, RequestFactory uses NetworkContext.commonURL, and RequestFactory_Common marks the request
 * as having no session. The public fields are copied into form entries only when the factory runs,
 * so changes made to them after Create but before that point are what gets sent. ResponseFactory
 * pairs the call with LoginResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginRequest : ServerWebRequestFunctions
{
	public string account_id;

	public string secure_id;

	public string check_code;

	public string uuid;

	public int is_debug;

	public int platform;

	private LoginRequest(string account_id, string secure_id, string check_code, string uuid, int is_debug, int platform)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.account_id = account_id;
		this.secure_id = secure_id;
		this.check_code = check_code;
		this.uuid = uuid;
		this.is_debug = is_debug;
		this.platform = platform;
	}

	public static LoginRequest Create(string account_id, string secure_id, string check_code, string uuid, int is_debug, int platform)
	{
		return new LoginRequest(account_id, secure_id, check_code, uuid, is_debug, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "Login.do";
		WWWForm form = new WWWForm();
		form.AddField("account_id", account_id);
		form.AddField("secure_id", secure_id);
		form.AddField("check_code", check_code);
		form.AddField("uuid", uuid);
		// The int fields are sent as their decimal text, so an is_debug of 1 becomes "1".
		form.AddField("is_debug", is_debug.ToString());
		form.AddField("platform", platform.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "Login", funcs);
		// sessionExist is false here, matching RegistAccount, the other call that builds on
		// commonURL.
		serverWebRequest.sessionExist = false;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL, not baseURL, is the root for this endpoint, so a different base applies than
		// for the session calls.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new LoginResponse();
	}
}
