/*
 * Builds the "IapCpProductList" call from two ints, platform and store. Create routes them through
 * the private constructor, which stores them and registers RequestFactory and ResponseFactory as
 * the inherited delegates. RequestFactory passes NetworkContext.commonURL to
 * RequestFactory_Common, which appends "IapCpProductList.do" and returns a ServerWebRequest named
 * "IapCpProductList". ResponseFactory supplies an IapCpProductListResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCpProductListRequest : ServerWebRequestFunctions
{
	public int platform;

	public int store;

	private IapCpProductListRequest(int platform, int store)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.platform = platform;
		this.store = store;
	}

	public static IapCpProductListRequest Create(int platform, int store)
	{
		return new IapCpProductListRequest(platform, store);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapCpProductList.do";
		WWWForm form = new WWWForm();
		// Both ints are read at build time and written as decimal text, so store 3 becomes "3".
		form.AddField("platform", platform.ToString());
		form.AddField("store", store.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCpProductList", funcs);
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
		return new IapCpProductListResponse();
	}
}
