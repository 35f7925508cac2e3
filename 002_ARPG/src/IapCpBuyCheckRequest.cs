/*
 * Builds the "IapCpBuyCheck" call from platform, store and product_id. Create hands these to the
 * private constructor, which stores them in public fields and registers RequestFactory and
 * ResponseFactory as the inherited delegates. RequestFactory selects NetworkContext.commonURL.
 * RequestFactory_Common appends "IapCpBuyCheck.do", fills the form and returns a ServerWebRequest
 * named "IapCpBuyCheck". ResponseFactory supplies an IapCpBuyCheckResponse for the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCpBuyCheckRequest : ServerWebRequestFunctions
{
	public int platform;

	public int store;

	public string product_id;

	private IapCpBuyCheckRequest(int platform, int store, string product_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.platform = platform;
		this.store = store;
		this.product_id = product_id;
	}

	public static IapCpBuyCheckRequest Create(int platform, int store, string product_id)
	{
		return new IapCpBuyCheckRequest(platform, store, product_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapCpBuyCheck.do";
		WWWForm form = new WWWForm();
		// platform and store are sent as decimal text, so platform 1 becomes "1", and product_id
		// is sent unchanged. All three are read now, so edits made after Create still take effect.
		form.AddField("platform", platform.ToString());
		form.AddField("store", store.ToString());
		form.AddField("product_id", product_id);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpBuyCheck", funcs);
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
		return new IapCpBuyCheckResponse();
	}
}
