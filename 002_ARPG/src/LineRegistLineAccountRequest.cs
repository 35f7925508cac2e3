/*
 * Builds the "LineRegistLineAccount" call from line_user_name, line_account_id and friend_max.
 * Create forwards these to the private constructor, which keeps them in public fields and
 * registers RequestFactory and ResponseFactory as the inherited delegates. Unlike the Iap calls,
 * RequestFactory passes NetworkContext.baseURL. RequestFactory_Common appends
 * "LineRegistLineAccount.do", fills the form and returns a session-flagged ServerWebRequest named
 * "LineRegistLineAccount". ResponseFactory supplies a LineRegistLineAccountResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineRegistLineAccountRequest : ServerWebRequestFunctions
{
	public string line_user_name;

	public string line_account_id;

	public int friend_max;

	private LineRegistLineAccountRequest(string line_user_name, string line_account_id, int friend_max)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.line_user_name = line_user_name;
		this.line_account_id = line_account_id;
		this.friend_max = friend_max;
	}

	public static LineRegistLineAccountRequest Create(string line_user_name, string line_account_id, int friend_max)
	{
		return new LineRegistLineAccountRequest(line_user_name, line_account_id, friend_max);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "LineRegistLineAccount.do";
		WWWForm form = new WWWForm();
		// The two strings are sent as stored, and friend_max becomes decimal text, so 50 becomes
		// "50". All three are read at build time, not at construction.
		form.AddField("line_user_name", line_user_name);
		form.AddField("line_account_id", line_account_id);
		form.AddField("friend_max", friend_max.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "LineRegistLineAccount", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new LineRegistLineAccountResponse();
	}
}
