/*
 * Builds the "IapCompleteIapPurchaseGoogle" call from seven values held in public fields. Create
 * forwards them to the private constructor, which stores them and sets RequestFactory and
 * ResponseFactory as the inherited delegates. RequestFactory hands NetworkContext.commonURL, not
 * baseURL, to RequestFactory_Common. That method appends "IapCompleteIapPurchaseGoogle.do" and
 * copies the fields into a form in a fixed order. ResponseFactory supplies an
 * IapCompleteIapPurchaseGoogleResponse for the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCompleteIapPurchaseGoogleRequest : ServerWebRequestFunctions
{
	public int lang;

	public int platform;

	public int store;

	public string bundle_id;

	public string transaction_id;

	public string receipt_data;

	public int presentbox;

	private IapCompleteIapPurchaseGoogleRequest(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.lang = lang;
		this.platform = platform;
		this.store = store;
		this.bundle_id = bundle_id;
		this.transaction_id = transaction_id;
		this.receipt_data = receipt_data;
		this.presentbox = presentbox;
	}

	public static IapCompleteIapPurchaseGoogleRequest Create(int lang, int platform, int store, string bundle_id, string transaction_id, string receipt_data, int presentbox)
	{
		return new IapCompleteIapPurchaseGoogleRequest(lang, platform, store, bundle_id, transaction_id, receipt_data, presentbox);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "IapCompleteIapPurchaseGoogle.do";
		WWWForm form = new WWWForm();
		// The field values are taken when the request is built, so a public field changed between
		// Create and building is sent with its new value. Ints are written as decimal text, so
		// presentbox 1 becomes "1".
		form.AddField("lang", lang.ToString());
		form.AddField("platform", platform.ToString());
		form.AddField("store", store.ToString());
		// The three strings bundle_id, transaction_id and receipt_data are put into the form
		// unchanged.
		form.AddField("bundle_id", bundle_id);
		form.AddField("transaction_id", transaction_id);
		form.AddField("receipt_data", receipt_data);
		form.AddField("presentbox", presentbox.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "IapCompleteIapPurchaseGoogle", funcs);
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
		return new IapCompleteIapPurchaseGoogleResponse();
	}
}
