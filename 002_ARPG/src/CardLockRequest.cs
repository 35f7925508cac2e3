/*
 * Builds the CardLock request, which sends a single card_id for the SIM server type, and pairs it
 * with CardLockResponse. Instances come only from Create, and the private constructor binds the
 * factory delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardLockRequest : ServerWebRequestFunctions
{
	public long card_id;

	private CardLockRequest(long card_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.card_id = card_id;
	}

	public static CardLockRequest Create(long card_id)
	{
		return new CardLockRequest(card_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CardLock.do";
		WWWForm form = new WWWForm();
		// card_id is always sent, so a card_id of 0 still goes out as card_id=0.
		form.AddField("card_id", card_id.ToString());
		// The name "CardLock" matches the __type that CardLockResponse sets.
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CardLock", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// RequestFactory passes NetworkContext.baseURL, and RequestFactory_Common appends
		// "CardLock.do" to it without inserting a separator.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CardLockResponse();
	}
}
