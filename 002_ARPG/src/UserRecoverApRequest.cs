/*
 * Builds the UserRecoverAp call carrying one int, is_use_item. Create stores it, and the
 * constructor registers RequestFactory and ResponseFactory with the base class.
 * RequestFactory_Common, given NetworkContext.baseURL by RequestFactory, puts the value in the
 * form and returns a ServerWebRequest for UserRecoverAp.do on the SIM server that needs a session
 * and is not marked POST. ResponseFactory supplies a UserRecoverApResponse with is_success at 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserRecoverApRequest : ServerWebRequestFunctions
{
	public int is_use_item;

	private UserRecoverApRequest(int is_use_item)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.is_use_item = is_use_item;
	}

	public static UserRecoverApRequest Create(int is_use_item)
	{
		return new UserRecoverApRequest(is_use_item);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "UserRecoverAp.do";
		WWWForm form = new WWWForm();
		// Any int is accepted and sent as decimal text, for example 1 as "1"; no range is checked
		// here.
		form.AddField("is_use_item", is_use_item.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "UserRecoverAp", funcs);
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
		return new UserRecoverApResponse();
	}
}
