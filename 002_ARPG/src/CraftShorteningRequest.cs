/*
 * Describes the "CraftShortening" call, which sends type and consume_type: Create stores both, the
 * constructor wires the two factory delegates, and RequestFactory builds the ServerWebRequest
 * while ResponseFactory supplies a CraftShorteningResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftShorteningRequest : ServerWebRequestFunctions
{
	public int type;

	/// <summary>
	/// Sent beside type as its own form field; neither value is checked here.
	/// </summary>
	public int consume_type;

	private CraftShorteningRequest(int type, int consume_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.type = type;
		this.consume_type = consume_type;
	}

	public static CraftShorteningRequest Create(int type, int consume_type)
	{
		return new CraftShorteningRequest(type, consume_type);
	}

	/// <summary>
	/// Fields go in type then consume_type order; for (4, 1) the form holds type="4",
	/// consume_type="1", addressed to stBaseURL + "CraftShortening.do" with no "/" added.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CraftShortening.do";
		WWWForm form = new WWWForm();
		form.AddField("type", type.ToString());
		form.AddField("consume_type", consume_type.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CraftShortening", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Supplies NetworkContext.baseURL as read on each call.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static so it fits RespFactoryDelegate; returns a new reply per call.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new CraftShorteningResponse();
	}
}
