/*
 * Builds the "IapStartIapPurchaseApple" call from lang, platform, store, bundle_id and product_id.
 * Create forwards them to the private constructor, which keeps them in public fields and registers
 * RequestFactory and ResponseFactory. RequestFactory supplies NetworkContext.commonURL.
 * RequestFactory_Common appends "IapStartIapPurchaseApple.do" and copies the fields into a form in
 * a fixed order. ResponseFactory supplies an IapStartIapPurchaseAppleResponse for the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapStartIapPurchaseAppleRequest : ServerWebRequestFunctions
{
	public int lang;

	public int platform;

	public int store;

	public string bundle_id;

	public string product_id;

	private IapStartIapPurchaseAppleRequest(int lang, int platform, int store, string bundle_id, string product_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.bundle_id = bundle_id;
		this.product_id = product_id;
	}

	public static IapStartIapPurchaseAppleRequest Create(int lang, int platform, int store, string bundle_id, string product_id)
	{
		return new IapStartIapPurchaseAppleRequest(lang, platform, store, bundle_id, product_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapStartIapPurchaseApple.do";
		WWWForm form = new WWWForm();
		// Values are taken from the fields when the request is built, not when it was created. The
		// three ints become decimal text, so lang 0 becomes "0".
		form.AddField("lang", lang.ToString());
		form.AddField("platform", platform.ToString());
		form.AddField("store", store.ToString());
		// bundle_id and product_id go into the form unchanged.
		form.AddField("bundle_id", bundle_id);
		form.AddField("product_id", product_id);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapStartIapPurchaseApple", funcs);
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
		return new IapStartIapPurchaseAppleResponse();
	}
}
