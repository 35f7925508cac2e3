/*
 * Builds the "GetBaseData.do" call from three integers. The Create overloads fill type, lang and
 * platform, and the private constructor binds RequestFactory and ResponseFactory.
 * RequestFactory_Common sends all three as form fields in a session request, and
 * GetBaseDataResponse reads the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetBaseDataRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Only one named value; the int overload of Create accepts any other type number.
	/// </summary>
	public enum RequestType
	{
		ACTOR_PRTS = 11,
	}

	public int type;

	public int lang;

	public int platform;

	private GetBaseDataRequest(int type, int lang, int platform)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.type = type;
		this.lang = lang;
		this.platform = platform;
	}

	public static GetBaseDataRequest Create(int type, int lang, int platform)
	{
		return new GetBaseDataRequest(type, lang, platform);
	}

	/// <summary>
	/// Casts the enum, so ACTOR_PRTS goes out as type "11".
	/// </summary>
	public static GetBaseDataRequest Create(RequestType type, int lang, int platform)
	{
		return new GetBaseDataRequest((int)type, lang, platform);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "GetBaseData.do";
		WWWForm form = new WWWForm();
		// All three fields are always sent as decimal strings, zeros and negatives included.
		form.AddField("type", type.ToString());
		form.AddField("lang", lang.ToString());
		form.AddField("platform", platform.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GetBaseData", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Reads NetworkContext.baseURL each time a request is built and appends the endpoint name
		// directly.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GetBaseDataResponse();
	}
}
