/*
 * Builds the "ExtendLimit.do" call. Create stores the request id and consume type, and the
 * constructor points the base class factory delegates at RequestFactory and ResponseFactory.
 * RequestFactory_Common then turns the stored values into form fields on a ServerWebRequest, and
 * ExtendLimitResponse reads the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtendLimitRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Create takes only these values, and they go to the server as their numbers, e.g. FRIEND_SLOT
	/// is sent as "3".
	/// </summary>
	public enum RequestID
	{
		EQUIP = 1,
		EQUIP_BOX = 2,
		FRIEND_SLOT = 3,
	}

	public int request_id;

	public int consume_type;

	/// <summary>
	/// Private, so instances come only from Create.
	/// </summary>
	private ExtendLimitRequest(int request_id, int consume_type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.request_id = request_id;
		this.consume_type = consume_type;
	}

	public static ExtendLimitRequest Create(RequestID request_id, int consume_type)
	{
		return new ExtendLimitRequest((int)request_id, consume_type);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ExtendLimit.do";
		WWWForm form = new WWWForm();
		// Both fields are always sent as decimal strings, zero included.
		form.AddField("request_id", request_id.ToString());
		form.AddField("consume_type", consume_type.ToString());
		// The name "ExtendLimit" matches the __type that ExtendLimitResponse sets.
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ExtendLimit", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.baseURL, joined to "ExtendLimit.do" by plain concatenation with no
		// separator added.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ExtendLimitResponse();
	}
}
