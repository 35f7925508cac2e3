/*
 * Describes the "EventRankingUserData" call, which sends event_id and user_id: Create stores both,
 * the constructor wires the factory delegates, and RequestFactory later builds a ServerWebRequest
 * whose reply comes from ResponseFactory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingUserDataRequest : ServerWebRequestFunctions
{
	public int event_id;

	/// <summary>
	/// Sent after event_id as its own form field; neither value is validated here.
	/// </summary>
	public int user_id;

	private EventRankingUserDataRequest(int event_id, int user_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.event_id = event_id;
		this.user_id = user_id;
	}

	public static EventRankingUserDataRequest Create(int event_id, int user_id)
	{
		return new EventRankingUserDataRequest(event_id, user_id);
	}

	/// <summary>
	/// For (3, 42) the form holds event_id="3" then user_id="42", addressed to stBaseURL +
	/// "EventRankingUserData.do" with no "/" added.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "EventRankingUserData.do";
		WWWForm form = new WWWForm();
		form.AddField("event_id", event_id.ToString());
		form.AddField("user_id", user_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "EventRankingUserData", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Passes NetworkContext.baseURL as read on this call.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static to suit RespFactoryDelegate; each call makes a fresh reply.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new EventRankingUserDataResponse();
	}
}
