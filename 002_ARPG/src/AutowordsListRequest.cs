/*
 * Builds the parameterless AutowordsList request for the SIM server type and pairs it with
 * AutowordsListResponse, whose awords array holds the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutowordsListRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The constructor is private, so Create is the only way to get an instance; it binds both
	/// factory delegates so the base type can reach this request and its response.
	/// </summary>
	private AutowordsListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static AutowordsListRequest Create()
	{
		return new AutowordsListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// With a base of "api/", this gives "api/AutowordsList.do", so the base must carry its own
		// trailing separator.
		string uri = stBaseURL + "AutowordsList.do";
		// The form stays empty, and only the URL names what is asked for.
		WWWForm form = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AutowordsList", funcs);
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
		return new AutowordsListResponse();
	}
}
