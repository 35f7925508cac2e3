/*
 * Builds the request that buys one ring change shop trade, chosen by trade_id. Create wires
 * RequestFactory and ResponseFactory into the base delegates. RequestFactory supplies
 * NetworkContext.baseURL to RequestFactory_Common, which assembles the ServerWebRequest.
 * ResponseFactory creates the RingChangeShopBuyResponse that receives the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingChangeShopBuyRequest : ServerWebRequestFunctions
{
	public int trade_id;

	private RingChangeShopBuyRequest(int trade_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.trade_id = trade_id;
	}

	public static RingChangeShopBuyRequest Create(int trade_id)
	{
		return new RingChangeShopBuyRequest(trade_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// No separator is inserted, so stBaseURL must already end where the endpoint name can
		// follow; a base ending in a slash gives .../RingChangeShopBuy.do.
		string uri = stBaseURL + "RingChangeShopBuy.do";
		WWWForm form = new WWWForm();
		form.AddField("trade_id", trade_id.ToString());
		// The name passed here is the same string RingChangeShopBuyResponse stores in __type,
		// which pairs this request with its response.
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "RingChangeShopBuy", funcs);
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
		return new RingChangeShopBuyResponse();
	}
}
