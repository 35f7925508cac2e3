/*
 * Builds the CommonGetUrl.do request from a check_code string and an int platform. The private
 * constructor, reached through Create, stores both values and wires the two factory delegates.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which adds both form
 * fields and marks the request SERVER_TYPE.SIM with isHttpMethodPOST false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonGetUrlRequest : ServerWebRequestFunctions
{
	public string check_code;

	public int platform;

	private CommonGetUrlRequest(string check_code, int platform)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.check_code = check_code;
		this.platform = platform;
	}

	public static CommonGetUrlRequest Create(string check_code, int platform)
	{
		return new CommonGetUrlRequest(check_code, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CommonGetUrl.do";
		WWWForm form = new WWWForm();
		form.AddField("check_code", check_code);
		// platform is converted to decimal text, so 1 is sent as platform=1.
		form.AddField("platform", platform.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetUrl", funcs);
		// sessionExist is false, so this request is built without the session flag that most
		// requests here set.
		serverWebRequest.sessionExist = false;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CommonGetUrlResponse();
	}
}
