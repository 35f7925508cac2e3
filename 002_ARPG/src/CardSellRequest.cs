/*
 * Builds the CardSell request from an array of card ids and pairs it with CardSellResponse, whose
 * reply holds total_flora and total_rare_stone. Create is the only entry point, and the
 * constructor binds the factory delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardSellRequest : ServerWebRequestFunctions
{
	public long[] card_ids;

	private CardSellRequest(long[] card_ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		// The array is kept by reference, so any changes made to it before the request is built
		// are what get sent.
		this.card_ids = card_ids;
	}

	public static CardSellRequest Create(long[] card_ids)
	{
		return new CardSellRequest(card_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CardSell.do";
		WWWForm form = new WWWForm();
		// Each element becomes one card_ids field in order, so {5, 6, 7} sends three; a null or
		// empty array sends no field, which leaves the form with no entries.
		if (card_ids != null && card_ids.Length > 0) { foreach (long v in card_ids) { form.AddField("card_ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CardSell", funcs);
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
		return new CardSellResponse();
	}
}
