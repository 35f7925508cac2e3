/*
 * Builds the BoostItemUse request, which sends one item_std_id for the SIM server type, and pairs
 * it with BoostItemUseResponse. The private constructor binds the factory delegates, so instances
 * come only from Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostItemUseRequest : ServerWebRequestFunctions
{
	public int item_std_id;

	private BoostItemUseRequest(int item_std_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.item_std_id = item_std_id;
	}

	public static BoostItemUseRequest Create(int item_std_id)
	{
		return new BoostItemUseRequest(item_std_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base is concatenated as it is, so "api/" yields "api/BoostItemUse.do".
		string uri = stBaseURL + "BoostItemUse.do";
		WWWForm form = new WWWForm();
		// The id is sent as decimal text, so 12 becomes the form field item_std_id=12.
		form.AddField("item_std_id", item_std_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "BoostItemUse", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory passes NetworkContext.baseURL, and because RequestFactory_Common takes
		// the base as a parameter, the same request can be built against another base.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new BoostItemUseResponse();
	}
}
