/*
 * Builds the "IapConfirmIapUnderAge" call carrying one value, uuid. Create passes uuid to the
 * private constructor, which keeps it in a public field and registers RequestFactory and
 * ResponseFactory as the inherited delegates. RequestFactory uses NetworkContext.commonURL as the
 * base. RequestFactory_Common appends "IapConfirmIapUnderAge.do" and returns a session-flagged
 * ServerWebRequest named "IapConfirmIapUnderAge". ResponseFactory supplies the matching response
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapConfirmIapUnderAgeRequest : ServerWebRequestFunctions
{
	public string uuid;

	private IapConfirmIapUnderAgeRequest(string uuid)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.uuid = uuid;
	}

	public static IapConfirmIapUnderAgeRequest Create(string uuid)
	{
		return new IapConfirmIapUnderAgeRequest(uuid);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapConfirmIapUnderAge.do";
		WWWForm form = new WWWForm();
		// uuid is the only form field and is sent exactly as stored, read at build time rather
		// than at construction.
		form.AddField("uuid", uuid);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapConfirmIapUnderAge", funcs);
		serverWebRequest.sessionExist = true;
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
		return new IapConfirmIapUnderAgeResponse();
	}
}
