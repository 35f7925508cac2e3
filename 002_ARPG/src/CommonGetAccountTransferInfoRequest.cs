/*
 * Builds the CommonGetAccountTransferInfo.do request, which sends an empty form. Create calls the
 * private constructor that wires ReqFactoryDelegate and RespFactoryDelegate. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which marks the request SERVER_TYPE.SIM with
 * sessionExist true and isHttpMethodPOST false. Its reply holds a transfer_id and a limit_time,
 * the same names used by the other transfer requests and replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonGetAccountTransferInfoRequest : ServerWebRequestFunctions
{
	private CommonGetAccountTransferInfoRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static CommonGetAccountTransferInfoRequest Create()
	{
		return new CommonGetAccountTransferInfoRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CommonGetAccountTransferInfo.do";
		WWWForm form = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CommonGetAccountTransferInfo", funcs);
		// This request sets sessionExist true, unlike CommonAccountTransferRequest and
		// CommonGetUrlRequest.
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
		return new CommonGetAccountTransferInfoResponse();
	}
}
