/*
 * Builds the LoginBonus server call. Create makes an instance whose constructor registers
 * RequestFactory and ResponseFactory as delegates. RequestFactory hands the shared base URL to
 * RequestFactory_Common, which assembles a ServerWebRequest with no parameters. ResponseFactory
 * produces the LoginBonusResponse that receives the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginBonusRequest : ServerWebRequestFunctions
{
	private LoginBonusRequest()
	{
		// Wiring both delegates here is what makes an instance usable, and Create is the only way
		// to construct one because the constructor is private.
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static LoginBonusRequest Create()
	{
		return new LoginBonusRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation adds no separator, so stBaseURL must already end with one.
		string uri = stBaseURL + "LoginBonus.do";
		WWWForm form = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "LoginBonus", funcs);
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
		return new LoginBonusResponse();
	}
}
