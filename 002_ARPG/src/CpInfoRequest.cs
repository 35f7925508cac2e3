/*
 * Describes the parameterless "CpInfo" call: Create builds an instance whose constructor wires
 * both factory delegates, RequestFactory later turns it into a ServerWebRequest, and
 * ResponseFactory supplies the reply object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CpInfoRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Private, so Create is the only way to build one.
	/// </summary>
	private CpInfoRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static CpInfoRequest Create()
	{
		return new CpInfoRequest();
	}

	/// <summary>
	/// stBaseURL needs its own trailing "/", since none is added: "api/" yields "api/CpInfo.do",
	/// but "api" yields "apiCpInfo.do". The form stays empty.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CpInfo.do";
		WWWForm form = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CpInfo", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Reads NetworkContext.baseURL when this runs, not when Create ran.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CpInfoResponse();
	}
}
