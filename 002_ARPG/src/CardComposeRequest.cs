/*
 * Builds the CardCompose request from a target card id and an array of material card ids, and
 * pairs it with CardComposeResponse. The private constructor binds both factory delegates, so
 * callers go through Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardComposeRequest : ServerWebRequestFunctions
{
	public long card_id;

	public long[] mat_ids;

	private CardComposeRequest(long card_id, long[] mat_ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.card_id = card_id;
		// The array is kept by reference, so edits to the caller's array before the request is
		// built show up in the form.
		this.mat_ids = mat_ids;
	}

	public static CardComposeRequest Create(long card_id, long[] mat_ids)
	{
		return new CardComposeRequest(card_id, mat_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CardCompose.do";
		WWWForm form = new WWWForm();
		form.AddField("card_id", card_id.ToString());
		// Each material id becomes its own mat_ids field in array order, so {10, 11} sends two
		// entries; a null or empty array sends no mat_ids field, while card_id is always sent.
		if (mat_ids != null && mat_ids.Length > 0) { foreach (long v in mat_ids) { form.AddField("mat_ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CardCompose", funcs);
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
		return new CardComposeResponse();
	}
}
